-- Ventas: facturas (encabezado, detalle y guías que referencian), su impresión y la facturación de cierre de mes.
SET sql_mode = 'MSSQL';

-- La tabla factura de 20_dte.sql con el resto del encabezado (cliente, totales, condiciones, transporte, DTE).
ALTER TABLE factura
  ADD COLUMN IF NOT EXISTS cod_cliente int NULL,
  ADD COLUMN IF NOT EXISTS cod_sucursal int NULL,
  ADD COLUMN IF NOT EXISTS cod_punto int NULL,
  ADD COLUMN IF NOT EXISTS giro_cliente varchar(100) NULL,
  ADD COLUMN IF NOT EXISTS telefono_cliente varchar(50) NULL,
  ADD COLUMN IF NOT EXISTS direccion varchar(100) NULL,
  ADD COLUMN IF NOT EXISTS comuna varchar(50) NULL,
  ADD COLUMN IF NOT EXISTS total_exento bigint NULL,
  ADD COLUMN IF NOT EXISTS neto bigint NULL,
  ADD COLUMN IF NOT EXISTS iva bigint NULL,
  ADD COLUMN IF NOT EXISTS ajuste_iva smallint NULL,
  ADD COLUMN IF NOT EXISTS iva_retenido bigint NULL,
  ADD COLUMN IF NOT EXISTS otros_impuestos bigint NULL,
  ADD COLUMN IF NOT EXISTS otros_impuestos_recuperables bigint NULL,
  ADD COLUMN IF NOT EXISTS exenta boolean NOT NULL DEFAULT 0,
  ADD COLUMN IF NOT EXISTS fecha_impresion datetime NULL,
  ADD COLUMN IF NOT EXISTS observacion varchar(500) NULL,
  ADD COLUMN IF NOT EXISTS orden_compra varchar(50) NULL,
  ADD COLUMN IF NOT EXISTS fecha_oc datetime NULL,
  ADD COLUMN IF NOT EXISTS nota_pedido varchar(50) NULL,
  ADD COLUMN IF NOT EXISTS fecha_nota_pedido datetime NULL,
  ADD COLUMN IF NOT EXISTS dte longtext NULL,
  ADD COLUMN IF NOT EXISTS ted longtext NULL,
  ADD COLUMN IF NOT EXISTS tipo_venta smallint NULL,
  ADD COLUMN IF NOT EXISTS indicador_servicio smallint NULL,
  ADD COLUMN IF NOT EXISTS tipo_despacho smallint NULL,
  ADD COLUMN IF NOT EXISTS chofer varchar(100) NULL,
  ADD COLUMN IF NOT EXISTS rut_chofer varchar(15) NULL,
  ADD COLUMN IF NOT EXISTS patente varchar(10) NULL,
  ADD COLUMN IF NOT EXISTS patente_carro varchar(10) NULL,
  ADD COLUMN IF NOT EXISTS rut_transportista varchar(15) NULL,
  ADD COLUMN IF NOT EXISTS fecha_salida datetime NULL,
  ADD COLUMN IF NOT EXISTS fecha_llegada datetime NULL,
  ADD COLUMN IF NOT EXISTS forma_pago smallint NULL,
  ADD COLUMN IF NOT EXISTS dias_credito smallint NULL,
  ADD COLUMN IF NOT EXISTS fecha_vencimiento datetime NULL;

-- La guía facturada apunta a su factura (NULL: sin facturar).
ALTER TABLE guia_despacho ADD COLUMN IF NOT EXISTS cod_factura bigint NULL;

-- Una fila por línea; cod_guia es la guía de la que viene la línea (o la devolución que descuenta).
CREATE TABLE IF NOT EXISTS detalle_factura (
  cod_detalle bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
  cod_factura bigint NOT NULL,
  cod_guia bigint NULL,
  cod_producto int NULL,
  descripcion varchar(200) NOT NULL,
  cantidad decimal(18,2) NOT NULL,
  precio_neto decimal(18,2) NOT NULL,
  exento boolean NOT NULL DEFAULT 0,
  tamano decimal(10,2) NULL,
  unidad_medida varchar(20) NULL,
  unidad_referencia varchar(20) NULL,
  cantidad_referencia decimal(18,2) NULL,
  precio_referencia decimal(18,2) NULL,
  KEY ix_detalle_factura (cod_factura),
  KEY ix_detalle_factura_guia (cod_guia),
  CONSTRAINT fk_detalle_factura FOREIGN KEY (cod_factura) REFERENCES factura (cod_factura)
);

CREATE OR REPLACE VIEW getFactura AS
SELECT f.cod_factura AS [Código Factura], f.cod_empresa AS [Código Empresa], e.nombre_fantasia AS [Nombre Empresa],
       f.tipo_dt AS [Tipo Documento], t.descripcion AS [Documento], f.numero_factura AS [Número Factura],
       f.electronica AS [Electrónica], f.fecha AS [Fecha Factura], f.cod_cliente AS [Código Cliente],
       f.cod_sucursal AS [Código Sucursal], f.cod_punto AS [Código Punto], CONCAT(f.rut_cliente, '-', f.dv_cliente) AS [Rut Cliente],
       f.razon_social_cliente AS [Razón Social Cliente], f.giro_cliente AS [Giro Cliente], f.telefono_cliente AS [Teléfono],
       f.direccion AS [Dirección], f.comuna AS [Comuna], f.total_exento AS [Total Exento], f.neto AS [Neto], f.iva AS [Iva],
       f.ajuste_iva AS [Ajuste Iva], f.iva_retenido AS [Iva Retenido], f.otros_impuestos AS [Otros Impuestos],
       f.otros_impuestos_recuperables AS [Otros Impuestos Recuperables], f.total AS [Total], f.exenta AS [Exenta],
       f.fecha_impresion AS [Fecha Impresión], f.observacion AS [Observación], f.orden_compra AS [Orden Compra],
       f.fecha_oc AS [Fecha OC], f.nota_pedido AS [Nota Pedido], f.fecha_nota_pedido AS [Fecha Nota Pedido],
       f.cod_enviodte AS [Código EnvioDTE], f.tipo_venta AS [Tipo Venta], f.indicador_servicio AS [Indicador Servicio],
       f.tipo_despacho AS [Tipo Despacho], f.chofer AS [Chofer], f.rut_chofer AS [Rut Chofer], f.patente AS [Patente],
       f.patente_carro AS [Patente Carro], f.rut_transportista AS [Rut Transportista], f.fecha_salida AS [Fecha Salida],
       f.fecha_llegada AS [Fecha Llegada], f.forma_pago AS [Forma Pago], f.dias_credito AS [Días Crédito],
       f.fecha_vencimiento AS [Fecha Vencimiento], f.dte AS [DTE], f.ted AS [TED], f.vigente AS [Vigente]
FROM factura f JOIN empresa e ON e.cod_empresa = f.cod_empresa JOIN tipo_documento t ON t.cod_tipo = f.tipo_dt;

CREATE OR REPLACE VIEW getFacturaCorta AS
SELECT f.cod_factura AS [Código Factura], f.numero_factura AS [Número Factura], f.tipo_dt AS [Tipo Documento],
       t.descripcion AS [Documento], f.fecha AS [Fecha Factura], e.nombre_fantasia AS [Nombre Empresa],
       CONCAT(f.rut_cliente, '-', f.dv_cliente) AS [Rut Cliente], f.razon_social_cliente AS [Razón Social Cliente],
       f.neto AS [Neto], f.iva AS [Iva], f.total AS [Total], f.fecha_impresion AS [Fecha Impresión], f.vigente AS [Vigente]
FROM factura f JOIN empresa e ON e.cod_empresa = f.cod_empresa JOIN tipo_documento t ON t.cod_tipo = f.tipo_dt;

-- Las columnas de Obj_Factura.getDTDetalleFactura; [Precio] es [Precio Neto] con el nombre de GH_Factura.
CREATE OR REPLACE VIEW getDetalleFactura AS
SELECT d.cod_factura AS [Código Factura], d.cod_detalle AS [Código Detalle], d.cod_guia AS [Código Guía],
       g.tipo_dt AS [Tipo Documento], g.numero_guia AS [Número Guía], g.fecha AS [Fecha Guía],
       f.cod_cliente AS [Código Cliente], f.cod_sucursal AS [Código Sucursal], f.cod_punto AS [Código Punto],
       CONCAT(f.rut_cliente, '-', f.dv_cliente) AS [Rut Cliente], d.cod_producto AS [Código Producto],
       d.descripcion AS [Descripción], d.cantidad AS [Cantidad], d.precio_neto AS [Precio Neto], d.precio_neto AS [Precio],
       d.exento AS [Exento], d.tamano AS [Tamaño], d.unidad_medida AS [Unidad Medida],
       d.unidad_referencia AS [Unidad Referencia], d.cantidad_referencia AS [Cantidad Referencia],
       d.precio_referencia AS [Precio Referencia], ROUND(d.cantidad * d.precio_neto, 0) AS [SubTotal]
FROM detalle_factura d JOIN factura f ON f.cod_factura = d.cod_factura
LEFT JOIN guia_despacho g ON g.cod_guia = d.cod_guia;

-- Las guías que referencia cada factura (una fila por guía de sus líneas).
CREATE OR REPLACE VIEW getReferenciasFactura AS
SELECT DISTINCT d.cod_factura AS [Código Factura], g.cod_guia AS [Código Guía], g.tipo_dt AS [Tipo Documento],
       g.numero_guia AS [Número Guía], g.fecha AS [Fecha Guía]
FROM detalle_factura d JOIN guia_despacho g ON g.cod_guia = d.cod_guia;

-- Una fila por línea con el encabezado repetido, para P_Factura, P_FacturaProforma y el DTE impreso.
CREATE OR REPLACE VIEW getFacturaImprime AS
SELECT f.cod_factura AS [Código Factura], f.tipo_dt AS [Tipo Documento], e.nombre_sucursal_sii AS [Nombre Sucursal SII],
       f.numero_factura AS [Número Factura], f.fecha AS [Fecha Factura], e.razon_social AS [Razón Social Empresa],
       e.giro AS [Giro Empresa], e.direccion_facturacion AS [Dirección Empresa], CONCAT(e.rut, '-', e.dv) AS [Rut Empresa],
       f.neto AS [Neto], f.iva AS [Iva], f.otros_impuestos AS [Otros Impuestos],
       f.otros_impuestos_recuperables AS [Otros Impuestos Recuperables], f.total AS [Total], f.total_exento AS [Total Exento],
       f.exenta AS [Exenta], f.observacion AS [Observación], f.fecha_vencimiento AS [Fecha Vencimiento],
       f.orden_compra AS [Orden Compra], f.nota_pedido AS [Nota Pedido], f.dte AS [DTE], f.ted AS [TED],
       f.vigente AS [Vigente], c.nombre_fantasia AS [Nombre Cliente], f.razon_social_cliente AS [Razón Social Cliente],
       f.giro_cliente AS [Giro Cliente], CONCAT(f.rut_cliente, '-', f.dv_cliente) AS [Rut Cliente],
       COALESCE(f.direccion, c.direccion_facturacion) AS [Dirección Facturación],
       COALESCE(f.comuna, c.comuna_facturacion) AS [Comuna Facturación], f.telefono_cliente AS [Teléfono],
       c.email AS [Email],
       CASE f.forma_pago WHEN 1 THEN 'Contado' WHEN 2 THEN CONCAT('Crédito ', COALESCE(f.dias_credito, 0), ' días')
                         WHEN 3 THEN 'Sin costo' ELSE '' END AS [Condiciones Venta],
       f.chofer AS [Chofer], f.rut_chofer AS [Rut Chofer], f.patente AS [Patente], f.patente_carro AS [Patente Carro],
       f.rut_transportista AS [Rut Transportista], f.fecha_salida AS [Fecha Salida], f.fecha_llegada AS [Fecha Llegada],
       d.cod_guia AS [Código Guía], g.numero_guia AS [Número Guía], g.fecha AS [Fecha Guía], d.cantidad AS [Cantidad],
       d.descripcion AS [Descripción], d.precio_neto AS [Precio Neto], ROUND(d.cantidad * d.precio_neto, 0) AS [Total Unitario],
       d.cantidad_referencia AS [Cantidad Referencia], d.unidad_referencia AS [Unidad Referencia],
       d.precio_referencia AS [Precio Referencia]
FROM factura f JOIN empresa e ON e.cod_empresa = f.cod_empresa
LEFT JOIN cliente c ON c.cod_cliente = f.cod_cliente
LEFT JOIN detalle_factura d ON d.cod_factura = f.cod_factura
LEFT JOIN guia_despacho g ON g.cod_guia = d.cod_guia;

-- @opcion: Insertar (nueva; la de papel, 30 o 32, recibe el número siguiente de su empresa y tipo), Actualizar (reemplaza el
-- encabezado; el programa vuelve a mandar todas las líneas), Anular (no vigente, sus guías quedan sin facturar) e
-- Imprimir (marca la fecha de impresión). Devuelve el código de la factura.
DROP PROCEDURE IF EXISTS setFactura;
DELIMITER //
CREATE PROCEDURE setFactura(COD_FACTURA decimal(18,0), NOMBRE_EMPRESA varchar(100), COD_CLIENTE decimal(10,0),
  COD_SUCURSAL decimal(10,0), COD_PUNTO decimal(10,0), RUT_CLIENTE decimal(10,0), DV_CLIENTE varchar(1),
  RAZON_SOCIAL_CLIENTE varchar(100), GIRO varchar(100), TELEFONO varchar(50), TIPO_DT smallint,
  NUMERO_FACTURA decimal(18,0), ELECTRONICA boolean, FECHA datetime, DIRECCION varchar(100), COMUNA varchar(50),
  TOTAL_EXENTO bigint, NETO bigint, IVA bigint, AJUSTE_IVA smallint, IVA_RETENIDO bigint, OTROS_IMPUESTOS bigint,
  OTROS_IMPUESTOS_RECUPERABLES bigint, TOTAL bigint, EXENTA boolean, FECHA_IMPRESION datetime, OBSERVACION varchar(500),
  ORDEN_COMPRA varchar(50), FECHA_OC datetime, NOTA_PEDIDO varchar(50), FECHA_NOTA_PEDIDO datetime, DTE longtext,
  TED longtext, COD_ENVIODTE decimal(18,0), TIPO_VENTA smallint, VIGENTE boolean, opcion varchar(20),
  INDICADOR_SERVICIO smallint, TIPO_DESPACHO smallint, CHOFER varchar(100), RUT_CHOFER varchar(15), PATENTE varchar(10),
  PATENTE_CARRO varchar(10), RUT_TRANSPORTISTA varchar(15), FECHA_SALIDA datetime, FECHA_LLEGADA datetime,
  FORMA_PAGO smallint, DIAS_CREDITO smallint, FECHA_VENCIMIENTO datetime)
BEGIN
  DECLARE v_cod bigint DEFAULT COD_FACTURA;
  DECLARE v_emp smallint;
  DECLARE v_num bigint DEFAULT NUMERO_FACTURA;
  DECLARE v_impresa datetime;

  IF opcion IN ('Anular', 'Imprimir', 'Actualizar') THEN
    IF NOT EXISTS (SELECT 1 FROM factura f WHERE f.cod_factura = v_cod) THEN
      SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'La factura no existe';
    END IF;
  END IF;

  IF opcion = 'Anular' THEN
    UPDATE factura f SET f.vigente = 0 WHERE f.cod_factura = v_cod;
    UPDATE guia_despacho g SET g.cod_factura = NULL WHERE g.cod_factura = v_cod;
  ELSEIF opcion = 'Imprimir' THEN
    UPDATE factura f SET f.fecha_impresion = COALESCE(FECHA_IMPRESION, NOW()) WHERE f.cod_factura = v_cod;
  ELSEIF opcion IN ('Insertar', 'Actualizar') THEN
    SET v_emp = (SELECT e.cod_empresa FROM empresa e WHERE e.nombre_fantasia = NOMBRE_EMPRESA);
    IF v_emp IS NULL THEN
      SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'La empresa emisora no existe';
    END IF;
    IF opcion = 'Actualizar' THEN
      -- Una factura impresa sólo se corrige dentro de la hora siguiente a su impresión.
      SET v_impresa = (SELECT f.fecha_impresion FROM factura f WHERE f.cod_factura = v_cod);
      IF v_impresa IS NOT NULL AND v_impresa < NOW() - INTERVAL 1 HOUR THEN
        SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'La factura ya fue impresa y no se puede modificar';
      END IF;
      SET v_num = COALESCE(v_num, (SELECT f.numero_factura FROM factura f WHERE f.cod_factura = v_cod));
    END IF;
    IF v_num IS NULL AND TIPO_DT IN (30, 32) THEN
      SET v_num = (SELECT COALESCE(MAX(f.numero_factura), 0) + 1 FROM factura f
                   WHERE f.cod_empresa = v_emp AND f.tipo_dt = TIPO_DT);
    END IF;
    IF opcion = 'Insertar' THEN
      INSERT INTO factura (cod_empresa, tipo_dt, fecha) VALUES (v_emp, TIPO_DT, COALESCE(FECHA, NOW()));
      SET v_cod = LAST_INSERT_ID();
    ELSE
      DELETE FROM detalle_factura WHERE detalle_factura.cod_factura = v_cod;
    END IF;
    UPDATE factura f SET f.cod_empresa = v_emp, f.tipo_dt = TIPO_DT, f.numero_factura = v_num,
      f.electronica = COALESCE(ELECTRONICA, 0), f.fecha = COALESCE(FECHA, f.fecha), f.cod_cliente = COD_CLIENTE,
      f.cod_sucursal = COD_SUCURSAL, f.cod_punto = COD_PUNTO, f.rut_cliente = RUT_CLIENTE, f.dv_cliente = DV_CLIENTE,
      f.razon_social_cliente = RAZON_SOCIAL_CLIENTE, f.giro_cliente = GIRO, f.telefono_cliente = TELEFONO,
      f.direccion = DIRECCION, f.comuna = COMUNA, f.total_exento = TOTAL_EXENTO, f.neto = NETO, f.iva = IVA,
      f.ajuste_iva = AJUSTE_IVA, f.iva_retenido = IVA_RETENIDO, f.otros_impuestos = OTROS_IMPUESTOS,
      f.otros_impuestos_recuperables = OTROS_IMPUESTOS_RECUPERABLES, f.total = TOTAL, f.exenta = COALESCE(EXENTA, 0),
      f.fecha_impresion = FECHA_IMPRESION, f.observacion = OBSERVACION, f.orden_compra = ORDEN_COMPRA,
      f.fecha_oc = FECHA_OC, f.nota_pedido = NOTA_PEDIDO, f.fecha_nota_pedido = FECHA_NOTA_PEDIDO,
      f.dte = DTE, f.ted = TED, f.cod_enviodte = COD_ENVIODTE, f.tipo_venta = TIPO_VENTA,
      f.vigente = COALESCE(VIGENTE, 1), f.indicador_servicio = INDICADOR_SERVICIO, f.tipo_despacho = TIPO_DESPACHO,
      f.chofer = CHOFER, f.rut_chofer = RUT_CHOFER, f.patente = PATENTE, f.patente_carro = PATENTE_CARRO,
      f.rut_transportista = RUT_TRANSPORTISTA, f.fecha_salida = FECHA_SALIDA, f.fecha_llegada = FECHA_LLEGADA,
      f.forma_pago = FORMA_PAGO, f.dias_credito = DIAS_CREDITO, f.fecha_vencimiento = FECHA_VENCIMIENTO
    WHERE f.cod_factura = v_cod;
  ELSE
    SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'Opción no válida para la factura';
  END IF;
  CALL registrar(opcion, CONCAT('Factura ', v_cod));
  SELECT v_cod AS [Código Factura];
END //
DELIMITER ;

-- Una línea; la guía de la línea queda facturada por esta factura.
DROP PROCEDURE IF EXISTS setDetalleFactura;
DELIMITER //
CREATE PROCEDURE setDetalleFactura(COD_FACTURA decimal(18,0), COD_GUIA decimal(18,0), DESCRIPCION varchar(200),
  CANTIDAD decimal(18,2), PRECIO_NETO decimal(18,2), EXENTO decimal(1,0), COD_PRODUCTO decimal(10,0), TAMANO decimal(10,2),
  UNIDAD_MEDIDA varchar(20), UNIDAD_REFERENCIA varchar(20), CANTIDAD_REFERENCIA decimal(18,2), PRECIO_REFERENCIA decimal(18,2))
BEGIN
  INSERT INTO detalle_factura (cod_factura, cod_guia, cod_producto, descripcion, cantidad, precio_neto, exento, tamano,
    unidad_medida, unidad_referencia, cantidad_referencia, precio_referencia)
  VALUES (COD_FACTURA, COD_GUIA, COD_PRODUCTO, DESCRIPCION, COALESCE(CANTIDAD, 0), COALESCE(PRECIO_NETO, 0),
    COALESCE(EXENTO, 0), TAMANO, UNIDAD_MEDIDA, NULLIF(UNIDAD_REFERENCIA, ''), CANTIDAD_REFERENCIA, PRECIO_REFERENCIA);
  IF COD_GUIA IS NOT NULL THEN
    UPDATE guia_despacho g SET g.cod_factura = COD_FACTURA WHERE g.cod_guia = COD_GUIA;
  END IF;
END //
DELIMITER ;

-- Cierre de mes (@periodo 'aaaa-mm', @codEmpresa): una factura de papel (30) por cliente con sus guías de venta
-- (tipos 1, 2, 3 y 9) del período aún sin facturar, una línea por guía, menos las devoluciones de esas guías como
-- lo hace GH_Factura.agregaDevolucion. Quedan pendientes de impresión.
DROP PROCEDURE IF EXISTS calcula_factura;
DELIMITER //
CREATE PROCEDURE calcula_factura(periodo varchar(10), codEmpresa varchar(10))
BEGIN
  DECLARE v_desde date;
  DECLARE v_hasta date;
  DECLARE v_emp smallint;
  DECLARE v_cliente int;
  DECLARE v_cod bigint;
  DECLARE v_neto bigint;
  DECLARE fin boolean DEFAULT 0;
  DECLARE clientes CURSOR FOR
    SELECT DISTINCT g.cod_cliente FROM guia_despacho g
    WHERE g.cod_empresa = v_emp AND g.vigente = 1 AND g.cod_factura IS NULL AND g.numero_guia IS NOT NULL
      AND g.tipo_guia IN (1, 2, 3, 9) AND g.cod_cliente IS NOT NULL AND g.fecha >= v_desde AND g.fecha < v_hasta;
  DECLARE CONTINUE HANDLER FOR NOT FOUND SET fin = 1;

  SET v_desde = STR_TO_DATE(CONCAT(periodo, '-01'), '%Y-%m-%d');
  IF v_desde IS NULL THEN
    SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'El período debe tener la forma aaaa-mm';
  END IF;
  SET v_hasta = v_desde + INTERVAL 1 MONTH;
  SET v_emp = (SELECT e.cod_empresa FROM empresa e WHERE e.cod_empresa = codEmpresa);
  IF v_emp IS NULL THEN
    SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'La empresa emisora no existe';
  END IF;

  OPEN clientes;
  lazo: LOOP
    FETCH clientes INTO v_cliente;
    IF fin THEN
      LEAVE lazo;
    END IF;
    INSERT INTO factura (cod_empresa, tipo_dt, numero_factura, electronica, fecha, cod_cliente, rut_cliente, dv_cliente,
      razon_social_cliente, giro_cliente, telefono_cliente, direccion, comuna, total_exento, ajuste_iva, iva_retenido,
      otros_impuestos, otros_impuestos_recuperables, exenta, forma_pago, dias_credito, tipo_venta, observacion, vigente)
    SELECT v_emp, 30, (SELECT COALESCE(MAX(f.numero_factura), 0) + 1 FROM factura f WHERE f.cod_empresa = v_emp AND f.tipo_dt = 30),
      0, v_hasta - INTERVAL 1 DAY, c.cod_cliente, c.rut, c.dv, c.razon_social, c.giro, c.telefono, c.direccion_facturacion,
      c.comuna_facturacion, 0, 0, 0, 0, 0, 0, 1, 0, 1, CONCAT('Facturación del período ', periodo), 1
    FROM cliente c WHERE c.cod_cliente = v_cliente;
    SET v_cod = LAST_INSERT_ID();
    INSERT INTO detalle_factura (cod_factura, cod_guia, descripcion, cantidad, precio_neto, exento, tamano, unidad_medida)
    SELECT v_cod, g.cod_guia, CONCAT('Venta según guía de despacho número: ', g.numero_guia), 1, COALESCE(g.neto, 0), 0, 1, 'UNIDAD'
    FROM guia_despacho g
    WHERE g.cod_empresa = v_emp AND g.cod_cliente = v_cliente AND g.vigente = 1 AND g.cod_factura IS NULL
      AND g.numero_guia IS NOT NULL AND g.tipo_guia IN (1, 2, 3, 9) AND g.fecha >= v_desde AND g.fecha < v_hasta
    ORDER BY g.numero_guia;
    INSERT INTO detalle_factura (cod_factura, cod_guia, descripcion, cantidad, precio_neto, exento)
    SELECT DISTINCT v_cod, r.cod_guia, CONCAT('Menos devolución según guía de despacho número: ', r.numero_guia), 1,
      -COALESCE(r.neto, 0), 0
    FROM devolucion v
    JOIN guia_despacho r ON r.cod_guia = v.cod_guia
    JOIN detalle_factura d ON d.cod_guia = v.cod_guia_devuelta AND d.cod_factura = v_cod
    WHERE r.vigente = 1 AND r.cod_factura IS NULL;
    UPDATE guia_despacho g JOIN detalle_factura d ON d.cod_guia = g.cod_guia SET g.cod_factura = v_cod
    WHERE d.cod_factura = v_cod;
    SET v_neto = (SELECT SUM(ROUND(d.cantidad * d.precio_neto, 0)) FROM detalle_factura d WHERE d.cod_factura = v_cod);
    UPDATE factura f SET f.neto = v_neto,
      f.iva = ROUND(v_neto * (SELECT p.VALOR_NUMERICO FROM parametros p WHERE p.PARAMETRO = 'IVA'), 0),
      f.total = v_neto + ROUND(v_neto * (SELECT p.VALOR_NUMERICO FROM parametros p WHERE p.PARAMETRO = 'IVA'), 0)
    WHERE f.cod_factura = v_cod;
    CALL registrar('Insertar', CONCAT('Factura ', v_cod, ' del cierre de ', periodo));
  END LOOP;
  CLOSE clientes;
END //
DELIMITER ;
