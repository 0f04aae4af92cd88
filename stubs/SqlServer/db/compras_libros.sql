-- Stand-in for the purchasing system's database (Compras) on the SQL Server of the company, for running the
-- program on this machine: only what the purchase book (Libro de CompraVentas) names: the purchase documents,
-- the saved purchase books and their detail, and the user usuario_compras the program reads them as.
USE Compras;
SET sql_mode = 'MSSQL';

-- Documentos tributarios recibidos de proveedores; rut_empresa es el RUT (sin DV) de la empresa compradora.
CREATE TABLE IF NOT EXISTS documento_tributario (
  cod_documento int NOT NULL AUTO_INCREMENT PRIMARY KEY,
  rut_empresa int NOT NULL,
  tipo_documento smallint NOT NULL,
  numero_documento bigint NOT NULL,
  fecha_documento datetime NOT NULL,
  rut_emisor varchar(10) NOT NULL,
  razon_social_emisor varchar(100) NOT NULL,
  anulado char(1) NULL,
  tasa_impuesto decimal(5,2) NULL,
  monto_exento bigint NULL,
  monto_neto bigint NULL,
  monto_iva bigint NULL,
  monto_total bigint NOT NULL,
  tipo_impuesto smallint NULL,
  cod_iva_no_recuperable smallint NULL,
  monto_iva_no_recuperable bigint NULL,
  iva_uso_comun bigint NULL,
  cod_otro_imp_con_credito bigint NULL,
  tasa_otro_imp_con_credito decimal(6,2) NULL,
  monto_otro_imp_con_credito bigint NULL,
  monto_otro_imp_sin_credito bigint NULL,
  monto_activo_fijo bigint NULL,
  monto_iva_activo_fijo bigint NULL,
  iva_no_retenido bigint NULL,
  UNIQUE KEY uq_documento (rut_empresa, tipo_documento, numero_documento, rut_emisor)
);

CREATE TABLE IF NOT EXISTS libro_compras (
  cod_libro int NOT NULL AUTO_INCREMENT PRIMARY KEY,
  cod_empresa smallint NOT NULL,
  cod_enviodte int NULL,
  periodo date NOT NULL,
  tipo_libro varchar(10) NOT NULL,
  tipo_envio varchar(10) NOT NULL,
  fecha datetime NOT NULL
);

CREATE TABLE IF NOT EXISTS detalle_libro_compras (
  cod_libro int NOT NULL,
  tipo_documento smallint NOT NULL,
  numero_documento bigint NOT NULL,
  fecha_documento datetime NOT NULL,
  rut_emisor varchar(10) NOT NULL,
  razon_social_emisor varchar(100) NOT NULL,
  anulado char(1) NULL,
  tasa_impuesto decimal(5,2) NULL,
  monto_exento bigint NULL,
  monto_neto bigint NULL,
  monto_iva bigint NULL,
  monto_total bigint NULL,
  tipo_impuesto smallint NULL,
  cod_iva_no_recuperable smallint NULL,
  monto_iva_no_recuperable bigint NULL,
  iva_uso_comun bigint NULL,
  cod_otro_imp_con_credito bigint NULL,
  tasa_otro_imp_con_credito decimal(6,2) NULL,
  monto_otro_imp_con_credito bigint NULL,
  monto_otro_imp_sin_credito bigint NULL,
  monto_activo_fijo bigint NULL,
  monto_iva_activo_fijo bigint NULL,
  iva_no_retenido bigint NULL,
  PRIMARY KEY (cod_libro, tipo_documento, numero_documento, rut_emisor),
  CONSTRAINT fk_detalle_libro_compras FOREIGN KEY (cod_libro) REFERENCES libro_compras (cod_libro)
);

-- Detalle de los libros de compras guardados.
CREATE OR REPLACE VIEW getLibroCompras AS
SELECT l.cod_libro AS [Código Libro], l.cod_empresa AS [Código Empresa], DATE_FORMAT(l.periodo, '%Y-%m') AS [Periodo],
       l.tipo_libro AS [Tipo Libro], l.tipo_envio AS [Tipo Envío], l.cod_enviodte AS [Código EnvioDTE],
       d.tipo_documento AS [Tipo Documento], d.numero_documento AS [Número Documento], d.fecha_documento AS [Fecha Documento],
       d.rut_emisor AS [Rut Emisor], d.razon_social_emisor AS [Razón Social Emisor], d.anulado AS [Anulado],
       d.tasa_impuesto AS [Tasa Impuesto], d.monto_exento AS [Monto Exento], d.monto_neto AS [Monto Neto],
       d.monto_iva AS [Monto IVA], d.monto_total AS [Monto Total], d.tipo_impuesto AS [Tipo Impuesto],
       d.cod_iva_no_recuperable AS [Código IVA No Recuperable], d.monto_iva_no_recuperable AS [Monto IVA No Recuperable],
       d.iva_uso_comun AS [IVA Uso Común], d.cod_otro_imp_con_credito AS [Código Otro Impuesto],
       d.tasa_otro_imp_con_credito AS [Tasa Otro Impuesto], d.monto_otro_imp_con_credito AS [Monto Otro Impuesto Con Crédito],
       d.monto_otro_imp_sin_credito AS [Monto Otro Impuesto Sin Crédito], d.monto_activo_fijo AS [Monto Activo Fijo],
       d.monto_iva_activo_fijo AS [Monto IVA Activo Fijo], d.iva_no_retenido AS [IVA No Retenido]
FROM libro_compras l JOIN detalle_libro_compras d ON d.cod_libro = l.cod_libro;

-- Totales por tipo de documento de cada libro de compras guardado (los anulados no suman).
CREATE OR REPLACE VIEW getLibroComprasResumenPeriodo AS
SELECT l.cod_libro AS [Código Libro], l.cod_empresa AS [Código Empresa], DATE_FORMAT(l.periodo, '%Y-%m') AS [Periodo],
       l.tipo_libro AS [Tipo Libro], l.tipo_envio AS [Tipo Envío], l.cod_enviodte AS [Código EnvioDTE],
       d.tipo_documento AS [Tipo Documento], CAST(SUM(d.anulado IS NULL) AS SIGNED) AS [Total Documentos],
       CAST(SUM(d.anulado IS NOT NULL) AS SIGNED) AS [Total Anulados],
       CAST(SUM(IF(d.anulado IS NULL, COALESCE(d.monto_exento, 0), 0)) AS SIGNED) AS [Monto Exento],
       CAST(SUM(IF(d.anulado IS NULL, COALESCE(d.monto_neto, 0), 0)) AS SIGNED) AS [Monto Neto],
       CAST(SUM(IF(d.anulado IS NULL, COALESCE(d.monto_iva, 0), 0)) AS SIGNED) AS [Monto IVA],
       CAST(SUM(IF(d.anulado IS NULL, COALESCE(d.monto_iva_no_recuperable, 0), 0)) AS SIGNED) AS [Monto IVA No Recuperable],
       CAST(SUM(IF(d.anulado IS NULL, COALESCE(d.monto_otro_imp_con_credito, 0), 0)) AS SIGNED) AS [Monto Otro Impuesto],
       CAST(SUM(IF(d.anulado IS NULL, COALESCE(d.monto_total, 0), 0)) AS SIGNED) AS [Monto Total]
FROM libro_compras l JOIN detalle_libro_compras d ON d.cod_libro = l.cod_libro
GROUP BY l.cod_libro, l.cod_empresa, l.periodo, l.tipo_libro, l.tipo_envio, l.cod_enviodte, d.tipo_documento;

-- @opcion Guardar: crea el libro (o reemplaza uno existente, borrando su detalle) y devuelve su código.
DROP PROCEDURE IF EXISTS setLibroCompras;
DELIMITER //
CREATE PROCEDURE setLibroCompras(COD_LIBRO decimal(10,0), COD_EMPRESA smallint, COD_ENVIODTE decimal(18,0), PERIODO datetime,
  TIPO_LIBRO varchar(10), TIPO_ENVIO varchar(10), opcion varchar(20))
BEGIN
  DECLARE v_cod int DEFAULT COD_LIBRO;
  IF opcion <> 'Guardar' THEN
    SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'Opción no válida para el libro de compras';
  END IF;
  IF v_cod IS NULL THEN
    INSERT INTO libro_compras (cod_empresa, cod_enviodte, periodo, tipo_libro, tipo_envio, fecha)
    VALUES (COD_EMPRESA, COD_ENVIODTE, DATE_FORMAT(PERIODO, '%Y-%m-01'), TIPO_LIBRO, TIPO_ENVIO, NOW());
    SET v_cod = LAST_INSERT_ID();
  ELSE
    UPDATE libro_compras l SET l.cod_empresa = COD_EMPRESA, l.cod_enviodte = COD_ENVIODTE,
      l.periodo = DATE_FORMAT(PERIODO, '%Y-%m-01'), l.tipo_libro = TIPO_LIBRO, l.tipo_envio = TIPO_ENVIO, l.fecha = NOW()
    WHERE l.cod_libro = v_cod;
    DELETE FROM detalle_libro_compras WHERE detalle_libro_compras.cod_libro = v_cod;
  END IF;
  CALL Ventas.registrar('Guardar libro de compras', CONCAT('Libro de compras ', v_cod));
  SELECT v_cod AS [Código Libro];
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS setDetalleLibroCompras;
DELIMITER //
CREATE PROCEDURE setDetalleLibroCompras(COD_LIBRO decimal(10,0), TIPO_DOCUMENTO smallint, NUMERO_DOCUMENTO decimal(18,0),
  FECHA_DOCUMENTO datetime, RUT_EMISOR varchar(10), RAZON_SOCIAL_EMISOR varchar(100), ANULADO varchar(1), TASA_IMPUESTO decimal(5,2),
  MONTO_EXENTO bigint, MONTO_NETO bigint, MONTO_IVA bigint, MONTO_TOTAL bigint, TIPO_IMPUESTO smallint,
  COD_IVA_NO_RECUPERABLE smallint, MONTO_IVA_NO_RECUPERABLE bigint, IVA_USO_COMUN bigint, COD_OTRO_IMP_CON_CREDITO bigint,
  TASA_OTRO_IMP_CON_CREDITO decimal(6,2), MONTO_OTRO_IMP_CON_CREDITO bigint, MONTO_OTRO_IMP_SIN_CREDITO bigint,
  MONTO_ACTIVO_FIJO bigint, MONTO_IVA_ACTIVO_FIJO bigint, IVA_NO_RETENIDO bigint)
BEGIN
  INSERT INTO detalle_libro_compras (cod_libro, tipo_documento, numero_documento, fecha_documento, rut_emisor,
    razon_social_emisor, anulado, tasa_impuesto, monto_exento, monto_neto, monto_iva, monto_total, tipo_impuesto,
    cod_iva_no_recuperable, monto_iva_no_recuperable, iva_uso_comun, cod_otro_imp_con_credito, tasa_otro_imp_con_credito,
    monto_otro_imp_con_credito, monto_otro_imp_sin_credito, monto_activo_fijo, monto_iva_activo_fijo, iva_no_retenido)
  VALUES (COD_LIBRO, TIPO_DOCUMENTO, NUMERO_DOCUMENTO, FECHA_DOCUMENTO, RUT_EMISOR, RAZON_SOCIAL_EMISOR, NULLIF(ANULADO, ''),
    TASA_IMPUESTO, MONTO_EXENTO, MONTO_NETO, MONTO_IVA, MONTO_TOTAL, TIPO_IMPUESTO, COD_IVA_NO_RECUPERABLE,
    MONTO_IVA_NO_RECUPERABLE, IVA_USO_COMUN, COD_OTRO_IMP_CON_CREDITO, TASA_OTRO_IMP_CON_CREDITO, MONTO_OTRO_IMP_CON_CREDITO,
    MONTO_OTRO_IMP_SIN_CREDITO, MONTO_ACTIVO_FIJO, MONTO_IVA_ACTIVO_FIJO, IVA_NO_RETENIDO);
END //
DELIMITER ;

-- Vista de Ventas sobre los documentos de Compras (BD_Estadistica.getDocumentosTributariosCompras, leída como
-- usuario_compras). Va aquí porque Compras se carga después de db/.
CREATE OR REPLACE VIEW Ventas.getDocumentosTributariosCompras AS
SELECT d.cod_documento AS [Código Documento], e.cod_empresa AS [Código Empresa], e.nombre_fantasia AS [Empresa],
       DATE_FORMAT(d.fecha_documento, '%Y-%m') AS [Periodo], d.tipo_documento AS [Tipo Documento],
       d.numero_documento AS [Número Documento], d.fecha_documento AS [Fecha Documento], d.rut_emisor AS [Rut Emisor],
       LEFT(d.razon_social_emisor, 50) AS [Razón Social Emisor], d.anulado AS [Anulado], d.tasa_impuesto AS [Tasa Impuesto],
       d.monto_exento AS [Monto Exento], d.monto_neto AS [Monto Neto], d.monto_iva AS [Monto IVA], d.monto_total AS [Monto Total],
       d.tipo_impuesto AS [Tipo Impuesto], d.cod_iva_no_recuperable AS [Código IVA No Recuperable],
       d.monto_iva_no_recuperable AS [Monto IVA No Recuperable], d.iva_uso_comun AS [IVA Uso Común],
       d.cod_otro_imp_con_credito AS [Código Otro Impuesto], d.tasa_otro_imp_con_credito AS [Tasa Otro Impuesto],
       d.monto_otro_imp_con_credito AS [Monto Otro Impuesto Con Crédito], d.monto_otro_imp_sin_credito AS [Monto Otro Impuesto Sin Crédito],
       d.monto_activo_fijo AS [Monto Activo Fijo], d.monto_iva_activo_fijo AS [Monto IVA Activo Fijo],
       d.iva_no_retenido AS [IVA No Retenido]
FROM Compras.documento_tributario d JOIN Ventas.empresa e ON e.rut = d.rut_empresa;

-- El programa lee las compras como usuario_compras (execute as user) y guarda los libros con los permisos de rol_ventas.
CREATE ROLE IF NOT EXISTS usuario_compras;
GRANT SELECT ON Compras.* TO usuario_compras;
GRANT SELECT ON Ventas.getDocumentosTributariosCompras TO usuario_compras;
GRANT usuario_compras TO 'ventas'@'%';
GRANT EXECUTE ON Compras.* TO rol_ventas;
