-- Ventas: documentos electrónicos (certificados, empresas emisoras, autorizaciones CAF, folios, envíos DTE).
SET sql_mode = 'MSSQL';

CREATE TABLE IF NOT EXISTS certificado (
  cod_certificado smallint NOT NULL AUTO_INCREMENT PRIMARY KEY,
  nombre_descriptivo varchar(100) NOT NULL,
  numero_serie varchar(50) NOT NULL,
  emitido_para varchar(200) NOT NULL,
  rut_para varchar(10) NOT NULL,
  emitido_por varchar(200) NOT NULL,
  valido_desde datetime NOT NULL,
  valido_hasta datetime NOT NULL,
  certificado longblob NOT NULL,
  contrasena varchar(500) NOT NULL,
  vigente boolean NOT NULL DEFAULT 1
);

CREATE OR REPLACE VIEW getCertificado AS
SELECT c.cod_certificado AS [Código Certificado], c.nombre_descriptivo AS [Nombre Descriptivo],
       c.numero_serie AS [Numero Serie], c.emitido_para AS [Emitido Para], c.rut_para AS [Rut Certificado],
       c.emitido_por AS [Emitido Por], c.valido_desde AS [Válido Desde], c.valido_hasta AS [Válido Hasta],
       c.certificado AS [Certificado], c.contrasena AS [Contraseña Certificado], c.vigente AS [Vigente]
FROM certificado c;

DROP PROCEDURE IF EXISTS setCertificado;
DELIMITER //
CREATE PROCEDURE setCertificado(COD_CERTIFICADO decimal(4,0), NOMBRE_DESCRIPTIVO varchar(100), NUMERO_SERIE varchar(50),
  EMITIDO_PARA varchar(200), RUT_PARA varchar(10), EMITIDO_POR varchar(200), VALIDO_DESDE datetime, VALIDO_HASTA datetime,
  CERTIFICADO longblob, CONTRASENA_CERTIFICADO varchar(500), VIGENTE boolean)
BEGIN
  INSERT INTO certificado (cod_certificado, nombre_descriptivo, numero_serie, emitido_para, rut_para, emitido_por,
    valido_desde, valido_hasta, certificado, contrasena, vigente)
  VALUES (COD_CERTIFICADO, NOMBRE_DESCRIPTIVO, NUMERO_SERIE, EMITIDO_PARA, RUT_PARA, EMITIDO_POR,
    VALIDO_DESDE, VALIDO_HASTA, CERTIFICADO, CONTRASENA_CERTIFICADO, COALESCE(VIGENTE, 1))
  ON DUPLICATE KEY UPDATE nombre_descriptivo = VALUES(nombre_descriptivo), numero_serie = VALUES(numero_serie),
    emitido_para = VALUES(emitido_para), rut_para = VALUES(rut_para), emitido_por = VALUES(emitido_por),
    valido_desde = VALUES(valido_desde), valido_hasta = VALUES(valido_hasta), certificado = VALUES(certificado),
    contrasena = VALUES(contrasena), vigente = VALUES(vigente);
END //
DELIMITER ;

-- Tipos de documento del SII.
CREATE TABLE IF NOT EXISTS tipo_documento (
  cod_tipo smallint NOT NULL PRIMARY KEY,
  descripcion varchar(50) NOT NULL,
  descripcion_larga varchar(100) NOT NULL
);

INSERT IGNORE INTO tipo_documento (cod_tipo, descripcion, descripcion_larga) VALUES
  (30, 'Factura', 'Factura'),
  (32, 'Factura Exenta', 'Factura de Venta de Bienes y Servicios No Afectos o Exentos de IVA'),
  (33, 'Factura Electrónica', 'Factura Electrónica'),
  (34, 'Factura Exenta Electrónica', 'Factura No Afecta o Exenta Electrónica'),
  (50, 'Guía de Despacho', 'Guía de Despacho'),
  (52, 'Guía de Despacho Electrónica', 'Guía de Despacho Electrónica'),
  (55, 'Nota de Débito', 'Nota de Débito'),
  (56, 'Nota de Débito Electrónica', 'Nota de Débito Electrónica'),
  (60, 'Nota de Crédito', 'Nota de Crédito'),
  (61, 'Nota de Crédito Electrónica', 'Nota de Crédito Electrónica');

CREATE TABLE IF NOT EXISTS empresa (
  cod_empresa smallint NOT NULL AUTO_INCREMENT PRIMARY KEY,
  cod_certificado smallint NULL,
  rut int NOT NULL,
  dv char(1) NOT NULL,
  razon_social varchar(100) NOT NULL,
  nombre_fantasia varchar(100) NOT NULL,
  giro varchar(100) NULL,
  direccion_facturacion varchar(100) NULL,
  comuna_facturacion varchar(50) NULL,
  facturacion_electronica boolean NOT NULL DEFAULT 0,
  fecha_resolucion_sii datetime NULL,
  numero_resolucion_sii varchar(10) NULL,
  codigo_sucursal_sii varchar(20) NULL,
  nombre_sucursal_sii varchar(50) NULL,
  codigo_actividad_economica varchar(10) NULL,
  sitio_web varchar(100) NULL,
  contacto varchar(100) NULL,
  telefono varchar(20) NULL,
  vigente boolean NOT NULL DEFAULT 1,
  UNIQUE KEY uq_empresa_rut (rut),
  UNIQUE KEY uq_empresa_nombre (nombre_fantasia),
  CONSTRAINT fk_empresa_certificado FOREIGN KEY (cod_certificado) REFERENCES certificado (cod_certificado)
);

CREATE TABLE IF NOT EXISTS direccion_empresa (
  cod_direccion int NOT NULL AUTO_INCREMENT PRIMARY KEY,
  cod_empresa smallint NOT NULL,
  direccion varchar(100) NOT NULL,
  comuna varchar(50) NOT NULL,
  contacto varchar(100) NULL,
  email varchar(100) NULL,
  telefono1 varchar(20) NULL,
  telefono2 varchar(20) NULL,
  fax varchar(20) NULL,
  casilla varchar(20) NULL,
  coordenadas_gps varchar(50) NULL,
  horario varchar(100) NULL,
  referencia varchar(200) NULL,
  sucursal_sii boolean NOT NULL DEFAULT 0,
  casa_matriz boolean NOT NULL DEFAULT 0,
  vigente boolean NOT NULL DEFAULT 1,
  CONSTRAINT fk_direccion_empresa FOREIGN KEY (cod_empresa) REFERENCES empresa (cod_empresa)
);

CREATE TABLE IF NOT EXISTS documento_autorizado (
  cod_empresa smallint NOT NULL,
  cod_tipo smallint NOT NULL,
  PRIMARY KEY (cod_empresa, cod_tipo),
  CONSTRAINT fk_docaut_empresa FOREIGN KEY (cod_empresa) REFERENCES empresa (cod_empresa),
  CONSTRAINT fk_docaut_tipo FOREIGN KEY (cod_tipo) REFERENCES tipo_documento (cod_tipo)
);

-- Empresa emisora de partida (el certificado y la resolución se asignan con setEmpresa).
INSERT IGNORE INTO empresa (cod_empresa, rut, dv, razon_social, nombre_fantasia, giro, direccion_facturacion,
  comuna_facturacion, facturacion_electronica, fecha_resolucion_sii, numero_resolucion_sii, codigo_sucursal_sii,
  nombre_sucursal_sii, codigo_actividad_economica, sitio_web, contacto, telefono)
VALUES (1, 76123456, '0', 'Empresa Demo Limitada', 'Empresa Demo', 'Venta al por mayor de alimentos',
  'Avenida Principal 1234', 'Santiago', 1, '2014-08-22', '0', '0', 'Casa Matriz', '463020',
  'www.empresa.example', 'Ventas', '+56 2 2345 6789');

INSERT IGNORE INTO direccion_empresa (cod_direccion, cod_empresa, direccion, comuna, contacto, email, telefono1,
  sucursal_sii, casa_matriz)
VALUES (1, 1, 'Avenida Principal 1234', 'Santiago', 'Ventas', 'ventas@empresa.example', '+56 2 2345 6789', 1, 1);

INSERT IGNORE INTO documento_autorizado (cod_empresa, cod_tipo) VALUES (1, 33), (1, 34), (1, 52), (1, 56), (1, 61);

-- Empresas emisoras para las que cada usuario puede emitir documentos.
CREATE TABLE IF NOT EXISTS usuario_autorizado (
  nombre_usuario varchar(30) NOT NULL,
  cod_empresa smallint NOT NULL,
  PRIMARY KEY (nombre_usuario, cod_empresa),
  CONSTRAINT fk_autorizado_usuario FOREIGN KEY (nombre_usuario) REFERENCES usuario (nombre_usuario) ON DELETE CASCADE,
  CONSTRAINT fk_autorizado_empresa FOREIGN KEY (cod_empresa) REFERENCES empresa (cod_empresa)
);

-- Las empresas para las que el login que consulta puede emitir (como registrar, lee el login de USER()).
CREATE OR REPLACE VIEW getEmpresas AS
SELECT e.cod_empresa AS [Código Empresa], e.cod_certificado AS [Código Certificado], e.razon_social AS [Razón Social],
       CONCAT(e.rut, '-', e.dv) AS [Rut Empresa], e.nombre_fantasia AS [Nombre Fantasía], e.giro AS [Giro],
       e.direccion_facturacion AS [Dirección Facturación], e.comuna_facturacion AS [Comuna Facturación],
       e.facturacion_electronica AS [Facturación Electrónica], e.fecha_resolucion_sii AS [Fecha Resolución SII],
       e.numero_resolucion_sii AS [Número Resolución SII], e.codigo_sucursal_sii AS [Código Sucursal SII],
       e.nombre_sucursal_sii AS [Nombre Sucursal SII], e.codigo_actividad_economica AS [Código Actividad Económica],
       e.sitio_web AS [Sitio Web], e.contacto AS [Contacto], e.telefono AS [Teléfono], e.vigente AS [Vigente]
FROM empresa e
WHERE e.cod_empresa IN (SELECT a.cod_empresa FROM usuario_autorizado a WHERE a.nombre_usuario = SUBSTRING_INDEX(USER(), '@', 1));

-- Una fila por dirección de cada empresa; es la tabla "empresa" que reciben GH_Factura, GH_Guia y GH_Nota.
CREATE OR REPLACE VIEW getEmpresasDirecciones AS
SELECT e.cod_empresa AS [Código Empresa], e.cod_certificado AS [Código Certificado], CONCAT(e.rut, '-', e.dv) AS [Rut],
       e.giro AS [Giro], e.razon_social AS [Razón Social], e.nombre_fantasia AS [Nombre Fantasía],
       e.direccion_facturacion AS [Dirección Facturación], e.comuna_facturacion AS [Comuna Facturación],
       e.facturacion_electronica AS [Facturación Electrónica], e.fecha_resolucion_sii AS [Fecha Resolución SII],
       e.numero_resolucion_sii AS [Número Resolución SII], e.codigo_sucursal_sii AS [Código Sucursal SII],
       e.nombre_sucursal_sii AS [Nombre Sucursal SII], e.codigo_actividad_economica AS [Código Actividad Económica],
       e.sitio_web AS [Sitio Web], e.contacto AS [Contacto Empresa], e.telefono AS [Teléfono Empresa],
       e.vigente AS [Empresa Vigente], d.cod_direccion AS [Código Dirección], d.direccion AS [Dirección Sucursal],
       d.comuna AS [Comuna Sucursal], d.contacto AS [Contacto Sucursal], d.email AS [Email Sucursal],
       d.telefono1 AS [Teléfono1 Sucursal], d.telefono2 AS [Teléfono2 Sucursal], d.fax AS [Fax Sucursal],
       d.casilla AS [Casilla Sucursal], d.coordenadas_gps AS [Coordenadas GPS], d.horario AS [Horario Sucursal],
       d.referencia AS [Referencia Sucursal], d.sucursal_sii AS [Sucursal SII], d.casa_matriz AS [Casa Matriz],
       d.vigente AS [Dirección Vigente]
FROM empresa e JOIN direccion_empresa d ON d.cod_empresa = e.cod_empresa;

CREATE OR REPLACE VIEW getDocumentosAutorizados AS
SELECT a.cod_empresa AS [Código Empresa], e.nombre_fantasia AS [Empresa], a.cod_tipo AS [Tipo Documento],
       t.descripcion AS [Descripción], t.descripcion_larga AS [Descripcion Larga]
FROM documento_autorizado a
JOIN empresa e ON e.cod_empresa = a.cod_empresa
JOIN tipo_documento t ON t.cod_tipo = a.cod_tipo;

-- Datos SII de una empresa existente (razón social y RUT no se modifican aquí).
DROP PROCEDURE IF EXISTS setEmpresa;
DELIMITER //
CREATE PROCEDURE setEmpresa(COD_EMPRESA decimal(5,0), COD_CERTIFICADO decimal(4,0), FACTURACION_ELECTRONICA boolean,
  FECHA_RESOLUCION_SII datetime, NUMERO_RESOLUCION_SII varchar(10), CODIGO_SUCURSAL_SII varchar(20),
  NOMBRE_SUCURSAL_SII varchar(50), CODIGO_ACTIVIDAD_ECONOMICA varchar(10), SITIO_WEB varchar(100), opcion varchar(20))
BEGIN
  IF NOT EXISTS (SELECT 1 FROM empresa e WHERE e.cod_empresa = COD_EMPRESA) THEN
    SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'La empresa no existe';
  END IF;
  UPDATE empresa e SET e.cod_certificado = COD_CERTIFICADO, e.facturacion_electronica = COALESCE(FACTURACION_ELECTRONICA, 0),
    e.fecha_resolucion_sii = FECHA_RESOLUCION_SII, e.numero_resolucion_sii = NUMERO_RESOLUCION_SII,
    e.codigo_sucursal_sii = CODIGO_SUCURSAL_SII, e.nombre_sucursal_sii = NOMBRE_SUCURSAL_SII,
    e.codigo_actividad_economica = CODIGO_ACTIVIDAD_ECONOMICA, e.sitio_web = SITIO_WEB
  WHERE e.cod_empresa = COD_EMPRESA;
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS setDocumentosAutorizados;
DELIMITER //
CREATE PROCEDURE setDocumentosAutorizados(COD_EMPRESA smallint, COD_TIPO smallint)
BEGIN
  INSERT IGNORE INTO documento_autorizado (cod_empresa, cod_tipo) VALUES (COD_EMPRESA, COD_TIPO);
END //
DELIMITER ;

-- Autorizaciones de folios del SII (CAF). ultimo_folio es el último folio entregado por obtenerNumeroDTE.
CREATE TABLE IF NOT EXISTS autorizacion (
  cod_autorizacion int NOT NULL AUTO_INCREMENT PRIMARY KEY,
  cod_empresa smallint NOT NULL,
  tipo_dt smallint NOT NULL,
  folio_desde int NOT NULL,
  folio_hasta int NOT NULL,
  fecha datetime NOT NULL,
  [XML] longtext NOT NULL,
  ultimo_folio int NULL,
  vigente boolean NOT NULL DEFAULT 1,
  UNIQUE KEY uq_autorizacion_rango (cod_empresa, tipo_dt, folio_desde),
  CONSTRAINT fk_autorizacion_empresa FOREIGN KEY (cod_empresa) REFERENCES empresa (cod_empresa),
  CONSTRAINT fk_autorizacion_tipo FOREIGN KEY (tipo_dt) REFERENCES tipo_documento (cod_tipo)
);

CREATE OR REPLACE VIEW getAutorizacion AS
SELECT a.cod_autorizacion AS [Código Autorización], a.cod_empresa AS [Código Empresa], a.tipo_dt AS [Tipo DT],
       a.folio_desde AS [Folio Desde], a.folio_hasta AS [Folio Hasta], a.fecha AS [Fecha], a.[XML] AS [XML],
       a.vigente AS [Vigente], CONCAT(e.rut, '-', e.dv) AS [Rut], e.nombre_fantasia AS [Empresa]
FROM autorizacion a JOIN empresa e ON e.cod_empresa = a.cod_empresa;

-- exec dbo.setAutorizacion @caut,@cemp,@tipo,@fold,@folh,@fech,@xml,@vig (posicional).
DROP PROCEDURE IF EXISTS setAutorizacion;
DELIMITER //
CREATE PROCEDURE setAutorizacion(caut decimal(10,0), cemp smallint, tipo smallint, fold int, folh int, fech datetime,
  [xml] longtext, vig boolean)
BEGIN
  IF fold IS NULL OR folh IS NULL OR fold > folh THEN
    SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'El rango de folios de la autorización no es válido';
  END IF;
  INSERT INTO autorizacion (cod_autorizacion, cod_empresa, tipo_dt, folio_desde, folio_hasta, fecha, [XML], vigente)
  VALUES (caut, cemp, tipo, fold, folh, COALESCE(fech, NOW()), [xml], COALESCE(vig, 1))
  ON DUPLICATE KEY UPDATE cod_empresa = VALUES(cod_empresa), tipo_dt = VALUES(tipo_dt), folio_desde = VALUES(folio_desde),
    folio_hasta = VALUES(folio_hasta), fecha = VALUES(fecha), [XML] = VALUES([XML]), vigente = VALUES(vigente);
END //
DELIMITER ;

-- Documentos: sólo las columnas que usan los folios electrónicos y los envíos DTE.
CREATE TABLE IF NOT EXISTS factura (
  cod_factura bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
  cod_empresa smallint NOT NULL,
  tipo_dt smallint NOT NULL,
  numero_factura bigint NULL,
  electronica boolean NOT NULL DEFAULT 0,
  fecha datetime NOT NULL,
  rut_cliente int NULL,
  dv_cliente char(1) NULL,
  razon_social_cliente varchar(100) NULL,
  total bigint NULL,
  cod_enviodte int NULL,
  vigente boolean NOT NULL DEFAULT 1,
  UNIQUE KEY uq_factura_numero (cod_empresa, tipo_dt, numero_factura)
);

CREATE TABLE IF NOT EXISTS nota (
  cod_nota bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
  cod_empresa smallint NOT NULL,
  tipo_documento smallint NOT NULL,
  numero_nota int NULL,
  nota_electronica boolean NOT NULL DEFAULT 0,
  fecha_nota datetime NOT NULL,
  rut_cliente int NULL,
  dv_cliente char(1) NULL,
  razon_social_cliente varchar(100) NULL,
  total bigint NULL,
  cod_enviodte int NULL,
  vigente boolean NOT NULL DEFAULT 1,
  UNIQUE KEY uq_nota_numero (cod_empresa, tipo_documento, numero_nota)
);

CREATE TABLE IF NOT EXISTS guia_despacho (
  cod_guia bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
  cod_empresa smallint NOT NULL,
  tipo_dt smallint NOT NULL,
  numero_guia bigint NULL,
  electronica boolean NOT NULL DEFAULT 0,
  fecha datetime NOT NULL,
  rut_cliente int NULL,
  dv_cliente char(1) NULL,
  razon_social_cliente varchar(100) NULL,
  total bigint NULL,
  cod_enviodte int NULL,
  vigente boolean NOT NULL DEFAULT 1,
  UNIQUE KEY uq_guia_numero (cod_empresa, tipo_dt, numero_guia)
);

-- Siguiente folio de un CAF vigente de la empresa (por nombre de fantasía) y tipo; lo escribe en el documento
-- @CODIGO (factura, nota o guía según el tipo). Un documento que ya tiene folio lo conserva.
DROP PROCEDURE IF EXISTS obtenerNumeroDTE;
DELIMITER //
CREATE PROCEDURE obtenerNumeroDTE(CODIGO decimal(18,0), TIPO_DT smallint, EMPRESA varchar(100))
proc: BEGIN
  DECLARE v_emp smallint;
  DECLARE v_aut int;
  DECLARE v_num bigint;
  DECLARE v_doc varchar(10);
  DECLARE v_msg varchar(200);
  DECLARE CONTINUE HANDLER FOR NOT FOUND SET v_aut = NULL;

  SET v_doc = CASE WHEN TIPO_DT IN (30, 32, 33, 34, 46) THEN 'factura'
                   WHEN TIPO_DT IN (55, 56, 60, 61) THEN 'nota'
                   WHEN TIPO_DT IN (50, 52) THEN 'guia' END;
  IF v_doc IS NULL THEN
    SET v_msg = CONCAT('El tipo de documento ', COALESCE(TIPO_DT, ''), ' no tiene folios electrónicos');
    SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = v_msg;
  END IF;
  SET v_emp = (SELECT e.cod_empresa FROM empresa e WHERE e.nombre_fantasia = EMPRESA);
  IF v_emp IS NULL THEN
    SET v_msg = CONCAT('La empresa ', COALESCE(EMPRESA, ''), ' no existe');
    SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = v_msg;
  END IF;

  IF CODIGO IS NOT NULL THEN
    SET v_num = CASE v_doc
      WHEN 'factura' THEN (SELECT f.numero_factura FROM factura f WHERE f.cod_factura = CODIGO)
      WHEN 'nota' THEN (SELECT n.numero_nota FROM nota n WHERE n.cod_nota = CODIGO)
      ELSE (SELECT g.numero_guia FROM guia_despacho g WHERE g.cod_guia = CODIGO) END;
    IF v_num IS NOT NULL THEN
      SELECT v_num AS [Número DTE];
      LEAVE proc;
    END IF;
  END IF;

  SELECT a.cod_autorizacion, GREATEST(a.folio_desde, COALESCE(a.ultimo_folio, 0) + 1) INTO v_aut, v_num
  FROM autorizacion a
  WHERE a.cod_empresa = v_emp AND a.tipo_dt = TIPO_DT AND a.vigente = 1
    AND COALESCE(a.ultimo_folio, a.folio_desde - 1) < a.folio_hasta
  ORDER BY a.folio_desde
  LIMIT 1
  FOR UPDATE;
  IF v_aut IS NULL THEN
    SET v_msg = CONCAT('No quedan folios autorizados por el SII (CAF) para el tipo de documento ', TIPO_DT,
                       ' de la empresa ', EMPRESA);
    SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = v_msg;
  END IF;

  UPDATE autorizacion a SET a.ultimo_folio = v_num WHERE a.cod_autorizacion = v_aut;
  IF v_doc = 'factura' THEN
    UPDATE factura f SET f.numero_factura = v_num WHERE f.cod_factura = CODIGO;
  ELSEIF v_doc = 'nota' THEN
    UPDATE nota n SET n.numero_nota = v_num WHERE n.cod_nota = CODIGO;
  ELSE
    UPDATE guia_despacho g SET g.numero_guia = v_num WHERE g.cod_guia = CODIGO;
  END IF;
  SELECT v_num AS [Número DTE];
END //
DELIMITER ;

-- Envíos DTE al SII y sus resultados.
CREATE TABLE IF NOT EXISTS envio_dte (
  cod_enviodte int NOT NULL AUTO_INCREMENT PRIMARY KEY,
  rut_emisor varchar(10) NULL,
  razon_social_emisor varchar(100) NULL,
  rut_envia varchar(10) NULL,
  rut_receptor varchar(10) NULL,
  razon_social_receptor varchar(100) NULL,
  rut_cliente varchar(10) NULL,
  razon_social_cliente varchar(100) NULL,
  email_cliente varchar(100) NULL,
  fecha_envio datetime NULL,
  enviodte longtext NULL,
  recepcion longtext NULL,
  status varchar(10) NULL,
  track_id varchar(20) NULL,
  resultado longtext NULL,
  resultado_xml longtext NULL,
  factor_aceptacion decimal(9,4) NULL,
  fecha_resultado datetime NULL,
  vigente boolean NOT NULL DEFAULT 1
);

CREATE OR REPLACE VIEW getEnvioDTE AS
SELECT e.cod_enviodte AS [Código EnvioDTE], e.rut_emisor AS [Rut Emisor], e.razon_social_emisor AS [Razón Social Emisor],
       e.rut_envia AS [Rut Envía], e.rut_receptor AS [Rut Receptor], e.razon_social_receptor AS [Razón Social Receptor],
       e.rut_cliente AS [Rut Cliente], e.razon_social_cliente AS [Razón Social Cliente], e.email_cliente AS [Email Cliente],
       e.fecha_envio AS [Fecha Envío], e.enviodte AS [EnvioDTE], e.recepcion AS [Recepción], e.status AS [Status],
       e.track_id AS [Track ID], e.resultado AS [Resultado], e.resultado_xml AS [Resultado XML],
       e.factor_aceptacion AS [Factor Aceptación], e.fecha_resultado AS [Fecha Resultado], e.vigente AS [Vigente]
FROM envio_dte e;

-- @opcion: Guardar (crea o reemplaza el envío), Recepcion/Respuesta (respuesta del SII a la subida: STATUS,
-- TRACKID y TIMESTAMP se toman del XML si no vienen; el resultado de una subida anterior se borra), Resultado
-- (resultado del SII recibido por correo). Siempre devuelve el código del envío.
DROP PROCEDURE IF EXISTS setEnvioDTE;
DELIMITER //
CREATE PROCEDURE setEnvioDTE(COD_ENVIODTE decimal(18,0), RUT_EMISOR varchar(10), RAZON_SOCIAL_EMISOR varchar(100),
  RUT_ENVIA varchar(10), RUT_RECEPTOR varchar(10), RAZON_SOCIAL_RECEPTOR varchar(100), RUT_CLIENTE varchar(10),
  RAZON_SOCIAL_CLIENTE varchar(100), EMAIL_CLIENTE varchar(100), FECHA_ENVIO datetime, ENVIODTE longtext,
  RECEPCION longtext, STATUS varchar(10), TRACK_ID varchar(20), RESULTADO longtext, RESULTADO_XML longtext,
  FACTOR_ACEPTACION decimal(9,4), FECHA_RESULTADO datetime, VIGENTE boolean, opcion varchar(20))
BEGIN
  DECLARE v_cod int DEFAULT COD_ENVIODTE;

  IF opcion = 'Guardar' THEN
    INSERT INTO envio_dte (cod_enviodte, rut_emisor, razon_social_emisor, rut_envia, rut_receptor, razon_social_receptor,
      rut_cliente, razon_social_cliente, email_cliente, fecha_envio, enviodte, recepcion, status, track_id, resultado,
      resultado_xml, factor_aceptacion, fecha_resultado, vigente)
    VALUES (v_cod, RUT_EMISOR, RAZON_SOCIAL_EMISOR, RUT_ENVIA, RUT_RECEPTOR, RAZON_SOCIAL_RECEPTOR,
      RUT_CLIENTE, RAZON_SOCIAL_CLIENTE, EMAIL_CLIENTE, FECHA_ENVIO, ENVIODTE, RECEPCION, STATUS, TRACK_ID, RESULTADO,
      RESULTADO_XML, FACTOR_ACEPTACION, FECHA_RESULTADO, COALESCE(VIGENTE, 1))
    ON DUPLICATE KEY UPDATE rut_emisor = VALUES(rut_emisor), razon_social_emisor = VALUES(razon_social_emisor),
      rut_envia = VALUES(rut_envia), rut_receptor = VALUES(rut_receptor),
      razon_social_receptor = VALUES(razon_social_receptor), rut_cliente = VALUES(rut_cliente),
      razon_social_cliente = VALUES(razon_social_cliente), email_cliente = VALUES(email_cliente),
      fecha_envio = VALUES(fecha_envio), enviodte = VALUES(enviodte), recepcion = VALUES(recepcion),
      status = VALUES(status), track_id = VALUES(track_id), resultado = VALUES(resultado),
      resultado_xml = VALUES(resultado_xml), factor_aceptacion = VALUES(factor_aceptacion),
      fecha_resultado = VALUES(fecha_resultado), vigente = VALUES(vigente);
    IF v_cod IS NULL THEN
      SET v_cod = LAST_INSERT_ID();
    END IF;
  ELSE
    IF NOT EXISTS (SELECT 1 FROM envio_dte e WHERE e.cod_enviodte = v_cod) THEN
      SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'El envio DTE no existe';
    END IF;
    IF opcion IN ('Recepcion', 'Respuesta') THEN
      UPDATE envio_dte e SET e.recepcion = RECEPCION,
        e.status = COALESCE(STATUS, NULLIF(ExtractValue(RECEPCION, '//STATUS'), '')),
        e.track_id = COALESCE(TRACK_ID, NULLIF(ExtractValue(RECEPCION, '//TRACKID'), '')),
        e.fecha_envio = COALESCE(FECHA_ENVIO,
          STR_TO_DATE(NULLIF(ExtractValue(RECEPCION, '//TIMESTAMP'), ''), '%Y-%m-%d %H:%i:%s'), NOW()),
        e.resultado = NULL, e.resultado_xml = NULL, e.factor_aceptacion = NULL, e.fecha_resultado = NULL
      WHERE e.cod_enviodte = v_cod;
    ELSEIF opcion = 'Resultado' THEN
      UPDATE envio_dte e SET e.resultado = RESULTADO, e.resultado_xml = RESULTADO_XML,
        e.factor_aceptacion = FACTOR_ACEPTACION, e.fecha_resultado = COALESCE(FECHA_RESULTADO, NOW())
      WHERE e.cod_enviodte = v_cod;
    ELSE
      SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'Opción no válida para el envio DTE';
    END IF;
  END IF;
  CALL registrar(opcion, CONCAT('Envío DTE ', v_cod));
  SELECT v_cod AS [Código EnvioDTE];
END //
DELIMITER ;

-- Documentos electrónicos, para armar o revisar un envío (BD_EnvioDTE.getDTE).
CREATE OR REPLACE VIEW getDTE AS
SELECT f.cod_factura AS [Código Documento], f.tipo_dt AS [Tipo Documento], t.descripcion AS [Documento],
       f.numero_factura AS [Número Documento], f.fecha AS [Fecha], f.cod_empresa AS [Código Empresa],
       e.nombre_fantasia AS [Empresa], CONCAT(f.rut_cliente, '-', f.dv_cliente) AS [Rut Cliente],
       f.razon_social_cliente AS [Razón Social Cliente], f.total AS [Total], f.cod_enviodte AS [Código EnvioDTE],
       f.vigente AS [Vigente]
FROM factura f JOIN empresa e ON e.cod_empresa = f.cod_empresa JOIN tipo_documento t ON t.cod_tipo = f.tipo_dt
WHERE f.electronica = 1
UNION ALL
SELECT n.cod_nota, n.tipo_documento, t.descripcion, n.numero_nota, n.fecha_nota, n.cod_empresa, e.nombre_fantasia,
       CONCAT(n.rut_cliente, '-', n.dv_cliente), n.razon_social_cliente, n.total, n.cod_enviodte, n.vigente
FROM nota n JOIN empresa e ON e.cod_empresa = n.cod_empresa JOIN tipo_documento t ON t.cod_tipo = n.tipo_documento
WHERE n.nota_electronica = 1
UNION ALL
SELECT g.cod_guia, g.tipo_dt, t.descripcion, g.numero_guia, g.fecha, g.cod_empresa, e.nombre_fantasia,
       CONCAT(g.rut_cliente, '-', g.dv_cliente), g.razon_social_cliente, g.total, g.cod_enviodte, g.vigente
FROM guia_despacho g JOIN empresa e ON e.cod_empresa = g.cod_empresa JOIN tipo_documento t ON t.cod_tipo = g.tipo_dt
WHERE g.electronica = 1;
