-- Ventas: libros electrónicos para el SII (libro de ventas del IECV y libro de guías) y el correo de intercambio de
-- un envío DTE. El libro de compras vive en la base Compras (stubs/SqlServer/db/compras_libros.sql).
SET sql_mode = 'MSSQL';

-- Documentos del libro de ventas: facturas y notas con folio, del mes de su fecha. Los no vigentes van anulados.
CREATE OR REPLACE VIEW getLibroVentasDetalle AS
SELECT f.cod_empresa AS [Código Empresa], e.nombre_fantasia AS [Empresa], DATE_FORMAT(f.fecha, '%Y-%m') AS [Periodo],
       f.tipo_dt AS [Tipo Documento], f.numero_factura AS [Número Documento], f.fecha AS [Fecha Documento],
       CONCAT(f.rut_cliente, '-', f.dv_cliente) AS [Rut Receptor], LEFT(f.razon_social_cliente, 50) AS [Razón Social Receptor],
       IF(f.vigente = 1, NULL, 'A') AS [Anulado], IF(COALESCE(f.iva, 0) <> 0, 19, NULL) AS [Tasa Impuesto],
       COALESCE(f.total_exento, 0) AS [Monto Exento], COALESCE(f.neto, 0) AS [Monto Neto], COALESCE(f.iva, 0) AS [Monto IVA],
       COALESCE(f.total, 0) AS [Monto Total]
FROM factura f JOIN empresa e ON e.cod_empresa = f.cod_empresa
WHERE f.numero_factura IS NOT NULL
UNION ALL
SELECT n.cod_empresa, e.nombre_fantasia, DATE_FORMAT(n.fecha_nota, '%Y-%m'), n.tipo_documento, n.numero_nota, n.fecha_nota,
       CONCAT(n.rut_cliente, '-', n.dv_cliente), LEFT(n.razon_social_cliente, 50), IF(n.vigente = 1, NULL, 'A'),
       IF(COALESCE(n.iva, 0) <> 0, 19, NULL), COALESCE(n.total_exento, 0), COALESCE(n.neto, 0), COALESCE(n.iva, 0),
       COALESCE(n.total, 0)
FROM nota n JOIN empresa e ON e.cod_empresa = n.cod_empresa
WHERE n.numero_nota IS NOT NULL;

CREATE TABLE IF NOT EXISTS libro_ventas (
  cod_libro int NOT NULL AUTO_INCREMENT PRIMARY KEY,
  cod_empresa smallint NOT NULL,
  cod_enviodte int NULL,
  periodo date NOT NULL,
  tipo_libro varchar(10) NOT NULL,
  tipo_envio varchar(10) NOT NULL,
  fecha datetime NOT NULL,
  CONSTRAINT fk_libro_ventas_empresa FOREIGN KEY (cod_empresa) REFERENCES empresa (cod_empresa)
);

-- Totales por tipo de documento de cada libro de ventas guardado (los anulados no suman), con su envío.
CREATE OR REPLACE VIEW getLibroVentasResumenPeriodo AS
SELECT l.cod_libro AS [Código Libro], l.cod_empresa AS [Código Empresa], DATE_FORMAT(l.periodo, '%Y-%m') AS [Periodo],
       l.tipo_libro AS [Tipo Libro], l.tipo_envio AS [Tipo Envío], l.cod_enviodte AS [Código EnvioDTE], v.track_id AS [Track ID],
       d.[Tipo Documento], CAST(SUM(d.[Anulado] IS NULL) AS SIGNED) AS [Total Documentos],
       CAST(SUM(d.[Anulado] IS NOT NULL) AS SIGNED) AS [Total Anulados],
       CAST(SUM(IF(d.[Anulado] IS NULL, d.[Monto Exento], 0)) AS SIGNED) AS [Monto Exento],
       CAST(SUM(IF(d.[Anulado] IS NULL, d.[Monto Neto], 0)) AS SIGNED) AS [Monto Neto],
       CAST(SUM(IF(d.[Anulado] IS NULL, d.[Monto IVA], 0)) AS SIGNED) AS [Monto IVA],
       CAST(SUM(IF(d.[Anulado] IS NULL, d.[Monto Total], 0)) AS SIGNED) AS [Monto Total]
FROM libro_ventas l
JOIN getLibroVentasDetalle d ON d.[Código Empresa] = l.cod_empresa AND d.[Periodo] = DATE_FORMAT(l.periodo, '%Y-%m')
LEFT JOIN envio_dte v ON v.cod_enviodte = l.cod_enviodte
GROUP BY l.cod_libro, l.cod_empresa, l.periodo, l.tipo_libro, l.tipo_envio, l.cod_enviodte, v.track_id, d.[Tipo Documento];

-- @opcion Guardar: con COD_LIBRO nulo crea el libro, si no lo reemplaza. El detalle son los documentos del periodo.
DROP PROCEDURE IF EXISTS setLibroVentas;
DELIMITER //
CREATE PROCEDURE setLibroVentas(COD_LIBRO decimal(10,0), COD_EMPRESA smallint, COD_ENVIODTE decimal(18,0), PERIODO datetime,
  TIPO_LIBRO varchar(10), TIPO_ENVIO varchar(10), opcion varchar(20))
BEGIN
  DECLARE v_cod int DEFAULT COD_LIBRO;
  IF opcion <> 'Guardar' THEN
    SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'Opción no válida para el libro de ventas';
  END IF;
  IF v_cod IS NULL THEN
    INSERT INTO libro_ventas (cod_empresa, cod_enviodte, periodo, tipo_libro, tipo_envio, fecha)
    VALUES (COD_EMPRESA, COD_ENVIODTE, DATE_FORMAT(PERIODO, '%Y-%m-01'), TIPO_LIBRO, TIPO_ENVIO, NOW());
    SET v_cod = LAST_INSERT_ID();
  ELSE
    UPDATE libro_ventas l SET l.cod_empresa = COD_EMPRESA, l.cod_enviodte = COD_ENVIODTE,
      l.periodo = DATE_FORMAT(PERIODO, '%Y-%m-01'), l.tipo_libro = TIPO_LIBRO, l.tipo_envio = TIPO_ENVIO, l.fecha = NOW()
    WHERE l.cod_libro = v_cod;
  END IF;
  CALL registrar('Guardar libro de ventas', CONCAT('Libro de ventas ', v_cod));
END //
DELIMITER ;

-- Guías electrónicas con folio para el libro de guías. Anulado 2: guía anulada después de emitida.
CREATE OR REPLACE VIEW getLibroGuiasPreDetalle AS
SELECT g.cod_guia AS [Código Guía], g.cod_empresa AS [Código Empresa], e.nombre_fantasia AS [Empresa],
       DATE_FORMAT(g.fecha, '%Y-%m') AS [Periodo], g.numero_guia AS [Número Documento], IF(g.vigente = 1, NULL, 2) AS [Anulado],
       COALESCE(g.tipo_guia, 1) AS [Tipo Guía], g.fecha AS [Fecha Documento], CONCAT(g.rut_cliente, '-', g.dv_cliente) AS [Rut Receptor],
       LEFT(g.razon_social_cliente, 50) AS [Razón Social Receptor], COALESCE(g.neto, 0) AS [Monto Neto],
       IF(COALESCE(g.iva, 0) <> 0, 19, NULL) AS [Tasa Impuesto], COALESCE(g.iva, 0) AS [Monto IVA], COALESCE(g.total, 0) AS [Monto Total]
FROM guia_despacho g JOIN empresa e ON e.cod_empresa = g.cod_empresa
WHERE g.tipo_dt = 52 AND g.numero_guia IS NOT NULL;

CREATE TABLE IF NOT EXISTS libro_guias (
  cod_libro int NOT NULL AUTO_INCREMENT PRIMARY KEY,
  cod_empresa smallint NOT NULL,
  cod_enviodte int NULL,
  periodo date NOT NULL,
  tipo_libro varchar(10) NOT NULL,
  tipo_envio varchar(10) NOT NULL,
  rut_receptor varchar(10) NULL,
  tipo_guia smallint NULL,
  fecha_desde datetime NOT NULL,
  fecha_hasta datetime NOT NULL,
  numero_notificacion smallint NULL,
  fecha datetime NOT NULL,
  CONSTRAINT fk_libro_guias_empresa FOREIGN KEY (cod_empresa) REFERENCES empresa (cod_empresa)
);

-- Guías de cada libro guardado: las de la empresa entre sus fechas, del tipo y receptor del libro si los indica.
CREATE OR REPLACE VIEW getLibroGuiasDetalle AS
SELECT l.cod_libro AS [Código Libro], p.*
FROM libro_guias l
JOIN getLibroGuiasPreDetalle p ON p.[Código Empresa] = l.cod_empresa
  AND p.[Fecha Documento] >= l.fecha_desde AND p.[Fecha Documento] < l.fecha_hasta + INTERVAL 1 DAY
  AND (l.tipo_guia IS NULL OR p.[Tipo Guía] = l.tipo_guia) AND (l.rut_receptor IS NULL OR p.[Rut Receptor] = l.rut_receptor);

CREATE OR REPLACE VIEW getLibroGuiasResumenPeriodo AS
SELECT l.cod_libro AS [Código Libro], l.cod_empresa AS [Código Empresa], DATE_FORMAT(l.periodo, '%Y-%m') AS [Periodo],
       l.tipo_libro AS [Tipo Libro], l.tipo_envio AS [Tipo Envío], l.fecha_desde AS [Fecha Desde], l.fecha_hasta AS [Fecha Hasta],
       l.tipo_guia AS [Tipo Guía], l.rut_receptor AS [Rut Receptor], l.numero_notificacion AS [Número Notificación],
       l.cod_enviodte AS [Código EnvioDTE], v.track_id AS [Track ID],
       CAST(COUNT(d.[Código Guía]) AS SIGNED) AS [Total Guías], CAST(COALESCE(SUM(d.[Anulado] IS NOT NULL), 0) AS SIGNED) AS [Guías Anuladas],
       CAST(COALESCE(SUM(d.[Anulado] IS NULL AND d.[Tipo Guía] = 1), 0) AS SIGNED) AS [Guías Venta],
       CAST(COALESCE(SUM(IF(d.[Anulado] IS NULL AND d.[Tipo Guía] = 1, d.[Monto Total], 0)), 0) AS SIGNED) AS [Monto Guías Venta],
       CAST(COALESCE(SUM(IF(d.[Anulado] IS NULL, d.[Monto Total], 0)), 0) AS SIGNED) AS [Monto Total]
FROM libro_guias l
LEFT JOIN getLibroGuiasDetalle d ON d.[Código Libro] = l.cod_libro
LEFT JOIN envio_dte v ON v.cod_enviodte = l.cod_enviodte
GROUP BY l.cod_libro, l.cod_empresa, l.periodo, l.tipo_libro, l.tipo_envio, l.fecha_desde, l.fecha_hasta, l.tipo_guia,
  l.rut_receptor, l.numero_notificacion, l.cod_enviodte, v.track_id;

-- @PERIODO: aaaa-mm-dd o dd-mm-aaaa (texto); sin fechas, el libro cubre el mes. Devuelve el código del libro.
DROP PROCEDURE IF EXISTS setLibroGuias;
DELIMITER //
CREATE PROCEDURE setLibroGuias(COD_LIBRO decimal(10,0), COD_EMPRESA smallint, COD_ENVIODTE varchar(20), PERIODO varchar(20),
  TIPO_LIBRO varchar(10), TIPO_ENVIO varchar(10), RUT_RECEPTOR varchar(10), TIPO_GUIA smallint, FECHA_DESDE datetime,
  FECHA_HASTA datetime, NUMERO_NOTIFICACION smallint, opcion varchar(20))
BEGIN
  DECLARE v_cod int DEFAULT COD_LIBRO;
  DECLARE v_periodo date;
  IF opcion <> 'Guardar' THEN
    SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'Opción no válida para el libro de guías';
  END IF;
  SET v_periodo = DATE_FORMAT(IF(PERIODO LIKE '____-%', STR_TO_DATE(LEFT(PERIODO, 10), '%Y-%m-%d'),
    STR_TO_DATE(LEFT(PERIODO, 10), '%d-%m-%Y')), '%Y-%m-01');
  IF v_periodo IS NULL THEN
    SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'El periodo del libro de guías no es una fecha válida';
  END IF;
  SET FECHA_DESDE = COALESCE(FECHA_DESDE, v_periodo), FECHA_HASTA = COALESCE(FECHA_HASTA, LAST_DAY(v_periodo));
  IF FECHA_DESDE > FECHA_HASTA THEN
    SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'La fecha desde del libro de guías es posterior a la fecha hasta';
  END IF;
  IF v_cod IS NULL THEN
    INSERT INTO libro_guias (cod_empresa, cod_enviodte, periodo, tipo_libro, tipo_envio, rut_receptor, tipo_guia, fecha_desde,
      fecha_hasta, numero_notificacion, fecha)
    VALUES (COD_EMPRESA, NULLIF(COD_ENVIODTE, ''), v_periodo, TIPO_LIBRO, TIPO_ENVIO, NULLIF(RUT_RECEPTOR, ''), TIPO_GUIA,
      FECHA_DESDE, FECHA_HASTA, NUMERO_NOTIFICACION, NOW());
    SET v_cod = LAST_INSERT_ID();
  ELSE
    UPDATE libro_guias l SET l.cod_empresa = COD_EMPRESA, l.cod_enviodte = NULLIF(COD_ENVIODTE, ''), l.periodo = v_periodo,
      l.tipo_libro = TIPO_LIBRO, l.tipo_envio = TIPO_ENVIO, l.rut_receptor = NULLIF(RUT_RECEPTOR, ''), l.tipo_guia = TIPO_GUIA,
      l.fecha_desde = FECHA_DESDE, l.fecha_hasta = FECHA_HASTA, l.numero_notificacion = NUMERO_NOTIFICACION, l.fecha = NOW()
    WHERE l.cod_libro = v_cod;
  END IF;
  CALL registrar('Guardar libro de guías', CONCAT('Libro de guías ', v_cod));
  SELECT v_cod AS [Código Libro];
END //
DELIMITER ;

-- Corrige el correo de intercambio de un envío DTE y el del contribuyente @RUT en el registro del SII (DatosComunes).
DROP PROCEDURE IF EXISTS setEmailIntercambio;
DELIMITER //
CREATE PROCEDURE setEmailIntercambio(EMAIL varchar(100), COD_ENVIODTE decimal(18,0), RUT varchar(12))
BEGIN
  IF COALESCE(EMAIL, '') NOT LIKE '%_@_%' THEN
    SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'El email de intercambio no es válido';
  END IF;
  UPDATE envio_dte e SET e.email_cliente = EMAIL WHERE e.cod_enviodte = COD_ENVIODTE;
  UPDATE DatosComunes.contribuyente_electronico c SET c.email_intercambio = EMAIL
  WHERE CONCAT(c.rut, '-', c.dv) = REPLACE(RUT, '.', '');
  CALL registrar('Cambiar email de intercambio', CONCAT('Envío DTE ', COD_ENVIODTE));
END //
DELIMITER ;
