-- Ventas: notas de crédito y débito (en papel y electrónicas 56/61), su detalle y los documentos a que se refieren.
-- La tabla nota (20_dte.sql) se completa aquí con las columnas que guarda setNota.
SET sql_mode = 'MSSQL';

ALTER TABLE nota
  ADD COLUMN IF NOT EXISTS cod_cliente int NULL,
  ADD COLUMN IF NOT EXISTS giro_cliente varchar(100) NULL,
  ADD COLUMN IF NOT EXISTS telefono varchar(20) NULL,
  ADD COLUMN IF NOT EXISTS debito_credito char(1) NULL,
  ADD COLUMN IF NOT EXISTS direccion varchar(100) NULL,
  ADD COLUMN IF NOT EXISTS comuna varchar(50) NULL,
  ADD COLUMN IF NOT EXISTS total_exento bigint NULL,
  ADD COLUMN IF NOT EXISTS neto bigint NULL,
  ADD COLUMN IF NOT EXISTS iva bigint NULL,
  ADD COLUMN IF NOT EXISTS ajuste_iva smallint NULL,
  ADD COLUMN IF NOT EXISTS exenta boolean NOT NULL DEFAULT 0,
  ADD COLUMN IF NOT EXISTS otros_impuestos bigint NULL,
  ADD COLUMN IF NOT EXISTS otros_impuestos_recuperables bigint NULL,
  ADD COLUMN IF NOT EXISTS observacion varchar(200) NULL,
  ADD COLUMN IF NOT EXISTS dte longtext NULL,
  ADD COLUMN IF NOT EXISTS ted longtext NULL,
  ADD COLUMN IF NOT EXISTS fecha_impresion datetime NULL;

CREATE TABLE IF NOT EXISTS detalle_nota (
  cod_detalle bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
  cod_nota bigint NOT NULL,
  descripcion varchar(100) NOT NULL,
  cantidad decimal(10,2) NOT NULL,
  precio_unitario decimal(16,4) NOT NULL,
  exento boolean NOT NULL DEFAULT 0,
  CONSTRAINT fk_detalle_nota FOREIGN KEY (cod_nota) REFERENCES nota (cod_nota)
);

-- Cada referencia apunta a una factura, a otra nota o a un documento externo (sólo uno de los tres).
CREATE TABLE IF NOT EXISTS nota_referencia (
  cod_nota_ref bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
  cod_nota bigint NOT NULL,
  cod_factura bigint NULL,
  cod_nota_referencia bigint NULL,
  cod_documento_ext varchar(50) NULL,
  cod_referencia_sii smallint NULL,
  tipo_documento smallint NOT NULL,
  folio_referencia decimal(18,0) NULL,
  fecha_documento datetime NULL,
  razon_referencia varchar(80) NULL,
  neto decimal(18,0) NULL,
  iva decimal(18,0) NULL,
  total decimal(18,0) NULL,
  CONSTRAINT fk_nota_referencia FOREIGN KEY (cod_nota) REFERENCES nota (cod_nota)
);

CREATE OR REPLACE VIEW getNota AS
SELECT n.cod_nota AS [Código Nota], n.cod_empresa AS [Código Empresa], e.nombre_fantasia AS [Nombre Empresa],
       n.tipo_documento AS [Tipo Documento], t.descripcion AS [Documento], n.numero_nota AS [Número Nota],
       n.nota_electronica AS [Electrónica], CASE n.debito_credito WHEN 'D' THEN 'Débito' ELSE 'Crédito' END AS [Tipo Nota],
       n.fecha_nota AS [Fecha Nota], n.cod_cliente AS [Código Cliente], CONCAT(n.rut_cliente, '-', n.dv_cliente) AS [Rut Cliente],
       n.razon_social_cliente AS [Razón Social Cliente], n.giro_cliente AS [Giro Cliente], n.telefono AS [Teléfono Cliente],
       n.direccion AS [Dirección], n.comuna AS [Comuna], n.total_exento AS [Total Exento], n.neto AS [Neto], n.iva AS [Iva],
       n.ajuste_iva AS [Ajuste Iva], n.exenta AS [Exenta], n.otros_impuestos AS [Otros Impuestos],
       n.otros_impuestos_recuperables AS [Otros Impuestos Recuperables], n.total AS [Total], n.observacion AS [Observación],
       n.cod_enviodte AS [Código EnvioDTE], n.fecha_impresion AS [Fecha Impresión], n.vigente AS [Vigente]
FROM nota n JOIN empresa e ON e.cod_empresa = n.cod_empresa JOIN tipo_documento t ON t.cod_tipo = n.tipo_documento;

CREATE OR REPLACE VIEW getNotaCorta AS
SELECT n.numero_nota AS [Número Nota], n.cod_nota AS [Código Nota], e.nombre_fantasia AS [Nombre Empresa],
       n.tipo_documento AS [Tipo Documento], n.fecha_nota AS [Fecha Nota], CONCAT(n.rut_cliente, '-', n.dv_cliente) AS [Rut Cliente],
       n.razon_social_cliente AS [Razón Social Cliente], n.total AS [Total], n.vigente AS [Vigente]
FROM nota n JOIN empresa e ON e.cod_empresa = n.cod_empresa;

CREATE OR REPLACE VIEW getDetalleNota AS
SELECT d.cod_nota AS [Código Nota], d.cod_detalle AS [Código Detalle], d.cantidad AS [Cantidad],
       d.descripcion AS [Descripción], d.precio_unitario AS [Precio Unitario], d.exento AS [Exento]
FROM detalle_nota d;

-- Una fila por línea de la nota (una sola, sin detalle, si no tiene líneas).
CREATE OR REPLACE VIEW getNotaImprime AS
SELECT n.cod_nota AS [Código Nota], n.tipo_documento AS [Tipo Documento],
       CASE n.debito_credito WHEN 'D' THEN 'Débito' ELSE 'Crédito' END AS [Tipo Nota],
       e.nombre_sucursal_sii AS [Nombre Sucursal SII], n.numero_nota AS [Número Nota], n.fecha_nota AS [Fecha Nota],
       e.razon_social AS [Razón Social Empresa], e.giro AS [Giro Empresa], e.direccion_facturacion AS [Dirección Empresa],
       CONCAT(e.rut, '-', e.dv) AS [Rut Empresa], n.neto AS [Neto], n.iva AS [Iva], n.otros_impuestos AS [Otros Impuestos],
       n.otros_impuestos_recuperables AS [Otros Impuestos Recuperables], n.total AS [Total], n.total_exento AS [Total Exento],
       n.exenta AS [Exenta], n.observacion AS [Observación], n.dte AS [DTE], n.ted AS [TED], n.vigente AS [Vigente],
       c.nombre_fantasia AS [Nombre Cliente], n.razon_social_cliente AS [Razón Social Cliente], n.giro_cliente AS [Giro Cliente],
       CONCAT(n.rut_cliente, '-', n.dv_cliente) AS [Rut Cliente], n.direccion AS [Dirección], n.comuna AS [Comuna],
       n.direccion AS [Dirección Cliente], n.comuna AS [Comuna Cliente], n.telefono AS [Teléfono Cliente],
       c.email AS [Email Cliente], d.cantidad AS [Cantidad], d.descripcion AS [Descripción],
       d.precio_unitario AS [Precio Unitario], CAST(ROUND(d.cantidad * d.precio_unitario, 0) AS DECIMAL(18,0)) AS [Total Unitario]
FROM nota n
JOIN empresa e ON e.cod_empresa = n.cod_empresa
LEFT JOIN cliente c ON c.cod_cliente = n.cod_cliente
LEFT JOIN detalle_nota d ON d.cod_nota = n.cod_nota;

-- Los documentos a que se refiere cada nota, con los datos del cliente de la nota (para rehacer la grilla al modificarla).
CREATE OR REPLACE VIEW getNotaReferencias AS
SELECT r.cod_nota AS [Código Nota], COALESCE(r.cod_factura, r.cod_nota_referencia, r.cod_documento_ext) AS [Código Documento],
       r.cod_factura AS [Código Factura], r.cod_nota_referencia AS [Código Nota Referencia],
       r.cod_documento_ext AS [Código Documento Externo], r.tipo_documento AS [Tipo Documento],
       t.descripcion AS [Desc. Tipo Documento], r.folio_referencia AS [Número Documento], r.fecha_documento AS [Fecha Documento],
       r.cod_referencia_sii AS [Código Referencia SII], r.razon_referencia AS [Razón Referencia], r.neto AS [Neto],
       r.iva AS [Iva], r.total AS [Total], n.cod_cliente AS [Código Cliente], CONCAT(n.rut_cliente, '-', n.dv_cliente) AS [Rut Cliente],
       n.razon_social_cliente AS [Razón Social Cliente], n.giro_cliente AS [Giro Cliente], n.telefono AS [Teléfono Cliente],
       n.direccion AS [Dirección], n.comuna AS [Comuna]
FROM nota_referencia r
JOIN nota n ON n.cod_nota = r.cod_nota
LEFT JOIN tipo_documento t ON t.cod_tipo = r.tipo_documento;

-- Documentos a los que una nota puede referirse: facturas y notas con folio.
CREATE OR REPLACE VIEW getNotasFacturas AS
SELECT f.cod_factura AS [Código Documento], f.cod_empresa AS [Código Empresa], e.nombre_fantasia AS [Nombre Empresa],
       f.tipo_dt AS [Tipo Documento], t.descripcion AS [Desc. Tipo Documento], f.numero_factura AS [Número Documento],
       f.fecha AS [Fecha Documento], f.cod_cliente AS [Código Cliente], CONCAT(f.rut_cliente, '-', f.dv_cliente) AS [Rut Cliente],
       f.razon_social_cliente AS [Razón Social Cliente], f.giro_cliente AS [Giro Cliente], f.telefono_cliente AS [Teléfono Cliente],
       f.direccion AS [Dirección], f.comuna AS [Comuna], f.neto AS [Neto], f.iva AS [Iva], f.total AS [Total], f.vigente AS [Vigente]
FROM factura f
JOIN empresa e ON e.cod_empresa = f.cod_empresa
JOIN tipo_documento t ON t.cod_tipo = f.tipo_dt
WHERE f.numero_factura IS NOT NULL
UNION ALL
SELECT n.cod_nota, n.cod_empresa, e.nombre_fantasia, n.tipo_documento, t.descripcion, n.numero_nota, n.fecha_nota,
       n.cod_cliente, CONCAT(n.rut_cliente, '-', n.dv_cliente), n.razon_social_cliente, n.giro_cliente, n.telefono,
       n.direccion, n.comuna, n.neto, n.iva, n.total, n.vigente
FROM nota n
JOIN empresa e ON e.cod_empresa = n.cod_empresa
JOIN tipo_documento t ON t.cod_tipo = n.tipo_documento
WHERE n.numero_nota IS NOT NULL;

-- @opcion: Insertar (devuelve el código nuevo), Actualizar/Guardar (sólo una nota vigente que no se imprimió hace más de
-- una hora; el detalle y las referencias se borran porque el programa los envía de nuevo), Anular (deja de estar vigente).
DROP PROCEDURE IF EXISTS setNota;
DELIMITER //
CREATE PROCEDURE setNota(COD_NOTA decimal(18,0), COD_ENVIODTE decimal(18,0), COD_EMPRESA smallint, COD_CLIENTE decimal(10,0),
  RUT_CLIENTE decimal(10,0), DV_CLIENTE char(1), RAZON_SOCIAL_CLIENTE varchar(100), GIRO_CLIENTE varchar(100),
  TELEFONO varchar(20), TIPO_DOCUMENTO smallint, NUMERO_NOTA int, NOTA_ELECTRONICA boolean, DEBITO_CREDITO char(1),
  FECHA_NOTA datetime, DIRECCION varchar(100), COMUNA varchar(50), TOTAL_EXENTO bigint, NETO bigint, IVA bigint,
  AJUSTE_IVA smallint, EXENTA boolean, OTROS_IMPUESTOS bigint, OTROS_IMPUESTOS_RECUPERABLES bigint, TOTAL bigint,
  OBSERVACION varchar(200), DTE longtext, TED longtext, fecha_impresion datetime, VIGENTE boolean, opcion varchar(20))
BEGIN
  DECLARE v_cod bigint DEFAULT COD_NOTA;

  IF opcion IN ('Actualizar', 'Guardar', 'Anular') AND v_cod IS NOT NULL THEN
    IF NOT EXISTS (SELECT 1 FROM nota n WHERE n.cod_nota = v_cod) THEN
      SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'La nota no existe';
    END IF;
  END IF;

  IF opcion = 'Anular' THEN
    UPDATE nota n SET n.vigente = 0 WHERE n.cod_nota = v_cod;
  ELSEIF opcion = 'Insertar' OR (opcion IN ('Actualizar', 'Guardar') AND v_cod IS NULL) THEN
    INSERT INTO nota (cod_empresa, tipo_documento, numero_nota, nota_electronica, fecha_nota, cod_cliente, rut_cliente,
      dv_cliente, razon_social_cliente, giro_cliente, telefono, debito_credito, direccion, comuna, total_exento, neto, iva,
      ajuste_iva, exenta, otros_impuestos, otros_impuestos_recuperables, total, observacion, dte, ted, cod_enviodte,
      fecha_impresion, vigente)
    VALUES (COD_EMPRESA, TIPO_DOCUMENTO, NUMERO_NOTA, COALESCE(NOTA_ELECTRONICA, 0), FECHA_NOTA, COD_CLIENTE, RUT_CLIENTE,
      DV_CLIENTE, RAZON_SOCIAL_CLIENTE, GIRO_CLIENTE, TELEFONO, DEBITO_CREDITO, DIRECCION, COMUNA, TOTAL_EXENTO, NETO, IVA,
      AJUSTE_IVA, COALESCE(EXENTA, 0), OTROS_IMPUESTOS, OTROS_IMPUESTOS_RECUPERABLES, TOTAL, OBSERVACION, DTE, TED,
      COD_ENVIODTE, fecha_impresion, COALESCE(VIGENTE, 1));
    SET v_cod = LAST_INSERT_ID();
  ELSEIF opcion IN ('Actualizar', 'Guardar') THEN
    IF EXISTS (SELECT 1 FROM nota n WHERE n.cod_nota = v_cod AND n.vigente = 0) THEN
      SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'La nota está anulada y no se puede modificar';
    END IF;
    IF EXISTS (SELECT 1 FROM nota n WHERE n.cod_nota = v_cod AND n.fecha_impresion < NOW() - INTERVAL 1 HOUR) THEN
      SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'La nota se imprimió hace más de una hora y no se puede modificar';
    END IF;
    UPDATE nota n SET n.cod_empresa = COD_EMPRESA, n.tipo_documento = TIPO_DOCUMENTO,
      n.numero_nota = COALESCE(NUMERO_NOTA, n.numero_nota), n.nota_electronica = COALESCE(NOTA_ELECTRONICA, 0),
      n.fecha_nota = FECHA_NOTA, n.cod_cliente = COD_CLIENTE, n.rut_cliente = RUT_CLIENTE, n.dv_cliente = DV_CLIENTE,
      n.razon_social_cliente = RAZON_SOCIAL_CLIENTE, n.giro_cliente = GIRO_CLIENTE, n.telefono = TELEFONO,
      n.debito_credito = DEBITO_CREDITO, n.direccion = DIRECCION, n.comuna = COMUNA, n.total_exento = TOTAL_EXENTO,
      n.neto = NETO, n.iva = IVA, n.ajuste_iva = AJUSTE_IVA, n.exenta = COALESCE(EXENTA, 0), n.otros_impuestos = OTROS_IMPUESTOS,
      n.otros_impuestos_recuperables = OTROS_IMPUESTOS_RECUPERABLES, n.total = TOTAL, n.observacion = OBSERVACION,
      n.dte = DTE, n.ted = TED, n.cod_enviodte = COD_ENVIODTE, n.fecha_impresion = fecha_impresion
    WHERE n.cod_nota = v_cod;
    DELETE FROM detalle_nota WHERE detalle_nota.cod_nota = v_cod;
    DELETE FROM nota_referencia WHERE nota_referencia.cod_nota = v_cod;
  ELSE
    SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'Opción no válida para la nota';
  END IF;
  CALL registrar(opcion, CONCAT('Nota ', v_cod));
  SELECT v_cod AS [Código Nota];
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS setDetalleNota;
DELIMITER //
CREATE PROCEDURE setDetalleNota(COD_NOTA decimal(18,0), DESCRIPCION varchar(100), CANTIDAD decimal(10,2),
  PRECIO_UNITARIO decimal(16,4), EXENTO boolean)
BEGIN
  INSERT INTO detalle_nota (cod_nota, descripcion, cantidad, precio_unitario, exento)
  VALUES (COD_NOTA, DESCRIPCION, CANTIDAD, PRECIO_UNITARIO, COALESCE(EXENTO, 0));
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS setNotaReferencia;
DELIMITER //
CREATE PROCEDURE setNotaReferencia(COD_NOTA decimal(18,0), COD_FACTURA decimal(18,0), COD_NOTA_REFERENCIA decimal(18,0),
  COD_REFERENCIA_SII smallint, COD_DOCUMENTO_EXT varchar(50), TIPO_DOCUMENTO smallint, FOLIO_REFERENCIA decimal(18,0),
  FECHA_DOCUMENTO datetime, RAZON_REFERENCIA varchar(80), NETO_REFERENCIA decimal(18,0), IVA_REFERENCIA decimal(18,0),
  TOTAL_REFERENCIA decimal(18,0))
BEGIN
  INSERT INTO nota_referencia (cod_nota, cod_factura, cod_nota_referencia, cod_documento_ext, cod_referencia_sii,
    tipo_documento, folio_referencia, fecha_documento, razon_referencia, neto, iva, total)
  VALUES (COD_NOTA, COD_FACTURA, COD_NOTA_REFERENCIA, COD_DOCUMENTO_EXT, COD_REFERENCIA_SII, TIPO_DOCUMENTO,
    FOLIO_REFERENCIA, FECHA_DOCUMENTO, RAZON_REFERENCIA, NETO_REFERENCIA, IVA_REFERENCIA, TOTAL_REFERENCIA);
END //
DELIMITER ;
