-- Ventas: resúmenes mensuales de boletas y cesiones de facturas electrónicas (AEC).
SET sql_mode = 'MSSQL';

-- Boletas: tipos del resumen (la descripción para la vista).
INSERT IGNORE INTO tipo_documento (cod_tipo, descripcion, descripcion_larga) VALUES
  (35, 'Boleta', 'Boleta'),
  (38, 'Boleta Exenta', 'Boleta Exenta'),
  (39, 'Boleta Electrónica', 'Boleta Electrónica'),
  (41, 'Boleta Exenta Electrónica', 'Boleta Exenta Electrónica');

CREATE TABLE IF NOT EXISTS boleta_resumen (
  cod_boleta_resumen int NOT NULL AUTO_INCREMENT PRIMARY KEY,
  cod_empresa smallint NOT NULL,
  periodo datetime NOT NULL,
  tipo_dt smallint NOT NULL,
  cantidad_boletas int NOT NULL,
  cantidad_boletas_anuladas int NULL,
  tasa_iva decimal(4,2) NOT NULL,
  total_exento bigint NULL,
  total_neto bigint NULL,
  total_iva bigint NULL,
  total bigint NOT NULL,
  ajuste_iva smallint NULL,
  observacion varchar(1000) NULL,
  UNIQUE KEY uq_boleta_resumen_periodo (cod_empresa, periodo, tipo_dt),
  CONSTRAINT fk_boleta_resumen_empresa FOREIGN KEY (cod_empresa) REFERENCES empresa (cod_empresa)
);

CREATE OR REPLACE VIEW getBoletasResumen AS
SELECT b.cod_boleta_resumen AS [Código Boleta Resumen], b.cod_empresa AS [Código Empresa], e.nombre_fantasia AS [Empresa],
       b.periodo AS [Periodo], b.tipo_dt AS [Tipo DT], t.descripcion AS [Tipo Documento],
       b.cantidad_boletas AS [Cantidad Boletas], b.cantidad_boletas_anuladas AS [Cantidad Boletas Anuladas],
       b.tasa_iva AS [Tasa IVA], b.total_exento AS [Total Exento], b.total_neto AS [Total Neto],
       b.total_iva AS [Total IVA], b.total AS [Total], b.ajuste_iva AS [Ajuste IVA], b.observacion AS [Observación]
FROM boleta_resumen b
JOIN empresa e ON e.cod_empresa = b.cod_empresa
LEFT JOIN tipo_documento t ON t.cod_tipo = b.tipo_dt;

-- Sin código inserta; con código actualiza; con ELIMINAR borra el resumen. El mismo periodo y tipo de la empresa
-- dos veces es una clave repetida ("La boleta ya existe!").
DROP PROCEDURE IF EXISTS setBoletaResumen;
DELIMITER //
CREATE PROCEDURE setBoletaResumen(COD_BOLETA_RESUMEN decimal(18,0), COD_EMPRESA decimal(5,0), PERIODO datetime,
  TIPO_DT smallint, CANTIDAD_BOLETAS int, CANTIDAD_BOLETAS_ANULADAS int, TASA_IVA decimal(4,2), TOTAL_EXENTO bigint,
  TOTAL_NETO bigint, TOTAL_IVA bigint, TOTAL bigint, AJUSTE_IVA smallint, OBSERVACION varchar(1000), ELIMINAR boolean)
BEGIN
  IF COALESCE(ELIMINAR, 0) = 1 THEN
    DELETE FROM boleta_resumen WHERE boleta_resumen.cod_boleta_resumen = COD_BOLETA_RESUMEN;
    CALL registrar('Eliminar resumen de boletas', CONCAT('Resumen de boletas ', COD_BOLETA_RESUMEN));
  ELSEIF COD_BOLETA_RESUMEN IS NULL THEN
    INSERT INTO boleta_resumen (cod_empresa, periodo, tipo_dt, cantidad_boletas, cantidad_boletas_anuladas, tasa_iva,
      total_exento, total_neto, total_iva, total, ajuste_iva, observacion)
    VALUES (COD_EMPRESA, PERIODO, TIPO_DT, CANTIDAD_BOLETAS, CANTIDAD_BOLETAS_ANULADAS, TASA_IVA,
      TOTAL_EXENTO, TOTAL_NETO, TOTAL_IVA, TOTAL, AJUSTE_IVA, OBSERVACION);
    CALL registrar('Registrar resumen de boletas', CONCAT('Resumen de boletas ', LAST_INSERT_ID()));
  ELSE
    IF NOT EXISTS (SELECT 1 FROM boleta_resumen b WHERE b.cod_boleta_resumen = COD_BOLETA_RESUMEN) THEN
      SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'El resumen de boletas no existe';
    END IF;
    UPDATE boleta_resumen b SET b.cod_empresa = COD_EMPRESA, b.periodo = PERIODO, b.tipo_dt = TIPO_DT,
      b.cantidad_boletas = CANTIDAD_BOLETAS, b.cantidad_boletas_anuladas = CANTIDAD_BOLETAS_ANULADAS,
      b.tasa_iva = TASA_IVA, b.total_exento = TOTAL_EXENTO, b.total_neto = TOTAL_NETO, b.total_iva = TOTAL_IVA,
      b.total = TOTAL, b.ajuste_iva = AJUSTE_IVA, b.observacion = OBSERVACION
    WHERE b.cod_boleta_resumen = COD_BOLETA_RESUMEN;
    CALL registrar('Modificar resumen de boletas', CONCAT('Resumen de boletas ', COD_BOLETA_RESUMEN));
  END IF;
END //
DELIMITER ;

-- Cesiones (factoring) de facturas electrónicas: carátula, cesión, deudor y el AEC firmado.
CREATE TABLE IF NOT EXISTS cesion (
  cod_cesion int NOT NULL AUTO_INCREMENT PRIMARY KEY,
  cod_factura bigint NOT NULL,
  fecha_cesion datetime NOT NULL,
  nombre_contacto varchar(100) NULL,
  fono_contacto varchar(40) NULL,
  email_contacto varchar(80) NULL,
  secuencia_cesion smallint NOT NULL,
  tipo_dte smallint NOT NULL,
  rut_emisor_dte varchar(10) NOT NULL,
  rut_receptor_dte varchar(10) NOT NULL,
  folio_dte bigint NOT NULL,
  fecha_dte datetime NOT NULL,
  monto_dte decimal(18,0) NOT NULL,
  rut_cedente varchar(10) NOT NULL,
  nombre_cedente varchar(100) NOT NULL,
  direccion_cedente varchar(80) NULL,
  email_cedente varchar(80) NULL,
  rut_autorizado varchar(10) NULL,
  nombre_autorizado varchar(100) NULL,
  rut_cesionario varchar(10) NOT NULL,
  nombre_cesionario varchar(100) NOT NULL,
  direccion_cesionario varchar(80) NULL,
  email_cesionario varchar(80) NULL,
  declaracion_jurada varchar(1000) NULL,
  monto_cesion decimal(18,0) NOT NULL,
  ultimo_vencimiento datetime NULL,
  otras_condiciones varchar(1000) NULL,
  nombre_deudor varchar(100) NULL,
  rut_deudor varchar(10) NULL,
  email_deudor varchar(80) NULL,
  xml_cesion longtext NULL,
  UNIQUE KEY uq_cesion_secuencia (cod_factura, secuencia_cesion),
  CONSTRAINT fk_cesion_factura FOREIGN KEY (cod_factura) REFERENCES factura (cod_factura)
);

CREATE OR REPLACE VIEW getCesion AS
SELECT c.cod_cesion AS [Código Cesion], c.cod_factura AS [Código Factura], c.fecha_cesion AS [Fecha Cesión],
       c.tipo_dte AS [Tipo DTE], c.folio_dte AS [Folio], c.fecha_dte AS [Fecha DTE], c.monto_dte AS [Monto DTE],
       c.rut_emisor_dte AS [Rut Emisor], c.rut_receptor_dte AS [Rut Receptor], c.secuencia_cesion AS [Secuencia],
       c.rut_cedente AS [Rut Cedente], c.nombre_cedente AS [Cedente], c.direccion_cedente AS [Dirección Cedente],
       c.email_cedente AS [Email Cedente], c.rut_autorizado AS [Rut Autorizado], c.nombre_autorizado AS [Nombre Autorizado],
       c.rut_cesionario AS [Rut Cesionario], c.nombre_cesionario AS [Cesionario],
       c.direccion_cesionario AS [Dirección Cesionario], c.email_cesionario AS [Email Cesionario],
       c.monto_cesion AS [Monto Cesión], c.ultimo_vencimiento AS [Último Vencimiento],
       c.otras_condiciones AS [Otras Condiciones], c.declaracion_jurada AS [Declaración Jurada],
       c.rut_deudor AS [Rut Deudor], c.nombre_deudor AS [Deudor], c.email_deudor AS [Email Deudor],
       c.nombre_contacto AS [Contacto], c.fono_contacto AS [Teléfono Contacto], c.email_contacto AS [Email Contacto],
       c.xml_cesion AS [XML Cesion]
FROM cesion c;

-- Sin código inserta; con código reemplaza los datos de la cesión. Devuelve el código.
DROP PROCEDURE IF EXISTS setCesion;
DELIMITER //
CREATE PROCEDURE setCesion(COD_CESION decimal(18,0), COD_FACTURA decimal(18,0), NOMBRE_CONTACTO varchar(100),
  FONO_CONTACTO varchar(40), EMAIL_CONTACTO varchar(80), SECUENCIA_CESION smallint, TIPO_DTE smallint,
  RUT_EMISOR_DTE varchar(10), RUT_RECEPTOR_DTE varchar(10), FOLIO_DTE decimal(18,0), FECHA_DTE datetime,
  MONTO_DTE decimal(18,0), RUT_CEDENTE varchar(10), NOMBRE_CEDENTE varchar(100), DIRECCION_CEDENTE varchar(80),
  EMAIL_CEDENTE varchar(80), RUT_AUTORIZADO varchar(10), NOMBRE_AUTORIZADO varchar(100), RUT_CESIONARO varchar(10),
  NOMBRE_CESIONARIO varchar(100), DIRECCION_CESIONARIO varchar(80), EMAIL_CESIONARIO varchar(80),
  DECL_JURADA varchar(1000), MONTO_CESION decimal(18,0), ULTIMO_VENC datetime, OTRAS_CONDICIONES varchar(1000),
  NOMBRE_DEUDOR varchar(100), RUT_DEUDOR varchar(10), EMAIL_DEUDOR varchar(80), XML_CESION longtext)
BEGIN
  DECLARE v_cod int DEFAULT COD_CESION;
  IF MONTO_CESION > MONTO_DTE THEN
    SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'El monto de la cesión no puede ser mayor que el monto del documento';
  END IF;
  IF v_cod IS NULL THEN
    INSERT INTO cesion (cod_factura, fecha_cesion, nombre_contacto, fono_contacto, email_contacto, secuencia_cesion,
      tipo_dte, rut_emisor_dte, rut_receptor_dte, folio_dte, fecha_dte, monto_dte, rut_cedente, nombre_cedente,
      direccion_cedente, email_cedente, rut_autorizado, nombre_autorizado, rut_cesionario, nombre_cesionario,
      direccion_cesionario, email_cesionario, declaracion_jurada, monto_cesion, ultimo_vencimiento, otras_condiciones,
      nombre_deudor, rut_deudor, email_deudor, xml_cesion)
    VALUES (COD_FACTURA, NOW(), NOMBRE_CONTACTO, FONO_CONTACTO, EMAIL_CONTACTO, SECUENCIA_CESION,
      TIPO_DTE, RUT_EMISOR_DTE, RUT_RECEPTOR_DTE, FOLIO_DTE, FECHA_DTE, MONTO_DTE, RUT_CEDENTE, NOMBRE_CEDENTE,
      DIRECCION_CEDENTE, EMAIL_CEDENTE, RUT_AUTORIZADO, NOMBRE_AUTORIZADO, RUT_CESIONARO, NOMBRE_CESIONARIO,
      DIRECCION_CESIONARIO, EMAIL_CESIONARIO, DECL_JURADA, MONTO_CESION, ULTIMO_VENC, OTRAS_CONDICIONES,
      NOMBRE_DEUDOR, RUT_DEUDOR, EMAIL_DEUDOR, XML_CESION);
    SET v_cod = LAST_INSERT_ID();
    CALL registrar('Registrar cesión', CONCAT('Cesión ', v_cod, ' de factura folio ', FOLIO_DTE));
  ELSE
    IF NOT EXISTS (SELECT 1 FROM cesion c WHERE c.cod_cesion = v_cod) THEN
      SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'La cesión no existe';
    END IF;
    UPDATE cesion c SET c.cod_factura = COD_FACTURA, c.nombre_contacto = NOMBRE_CONTACTO,
      c.fono_contacto = FONO_CONTACTO, c.email_contacto = EMAIL_CONTACTO, c.secuencia_cesion = SECUENCIA_CESION,
      c.tipo_dte = TIPO_DTE, c.rut_emisor_dte = RUT_EMISOR_DTE, c.rut_receptor_dte = RUT_RECEPTOR_DTE,
      c.folio_dte = FOLIO_DTE, c.fecha_dte = FECHA_DTE, c.monto_dte = MONTO_DTE, c.rut_cedente = RUT_CEDENTE,
      c.nombre_cedente = NOMBRE_CEDENTE, c.direccion_cedente = DIRECCION_CEDENTE, c.email_cedente = EMAIL_CEDENTE,
      c.rut_autorizado = RUT_AUTORIZADO, c.nombre_autorizado = NOMBRE_AUTORIZADO, c.rut_cesionario = RUT_CESIONARO,
      c.nombre_cesionario = NOMBRE_CESIONARIO, c.direccion_cesionario = DIRECCION_CESIONARIO,
      c.email_cesionario = EMAIL_CESIONARIO, c.declaracion_jurada = DECL_JURADA, c.monto_cesion = MONTO_CESION,
      c.ultimo_vencimiento = ULTIMO_VENC, c.otras_condiciones = OTRAS_CONDICIONES, c.nombre_deudor = NOMBRE_DEUDOR,
      c.rut_deudor = RUT_DEUDOR, c.email_deudor = EMAIL_DEUDOR, c.xml_cesion = XML_CESION
    WHERE c.cod_cesion = v_cod;
    CALL registrar('Modificar cesión', CONCAT('Cesión ', v_cod, ' de factura folio ', FOLIO_DTE));
  END IF;
  SELECT v_cod AS [Código Cesion];
END //
DELIMITER ;
