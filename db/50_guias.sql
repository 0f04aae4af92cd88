-- Ventas: guías de despacho, su detalle y las devoluciones (guía que devuelve otras guías).
-- La tabla guia_despacho existe en su forma mínima en 20_dte.sql; aquí se completa.
SET sql_mode = 'MSSQL';

ALTER TABLE guia_despacho
  ADD COLUMN IF NOT EXISTS cod_sucursal int NULL,
  ADD COLUMN IF NOT EXISTS cod_factura bigint NULL,
  ADD COLUMN IF NOT EXISTS cod_cliente int NULL,
  ADD COLUMN IF NOT EXISTS cod_punto int NULL,
  ADD COLUMN IF NOT EXISTS giro_cliente varchar(100) NULL,
  ADD COLUMN IF NOT EXISTS telefono_cliente varchar(20) NULL,
  ADD COLUMN IF NOT EXISTS direccion_despacho varchar(200) NULL,
  ADD COLUMN IF NOT EXISTS comuna_despacho varchar(50) NULL,
  ADD COLUMN IF NOT EXISTS neto bigint NULL,
  ADD COLUMN IF NOT EXISTS iva bigint NULL,
  ADD COLUMN IF NOT EXISTS otros_impuestos bigint NULL,
  ADD COLUMN IF NOT EXISTS tipo_guia smallint NULL,
  ADD COLUMN IF NOT EXISTS tipo_despacho smallint NULL,
  ADD COLUMN IF NOT EXISTS fecha_impresion datetime NULL,
  ADD COLUMN IF NOT EXISTS observacion varchar(500) NULL,
  ADD COLUMN IF NOT EXISTS chofer varchar(100) NULL,
  ADD COLUMN IF NOT EXISTS rut_chofer varchar(12) NULL,
  ADD COLUMN IF NOT EXISTS patente varchar(10) NULL,
  ADD COLUMN IF NOT EXISTS patente_acoplado varchar(10) NULL,
  ADD COLUMN IF NOT EXISTS rut_transportista varchar(12) NULL,
  ADD COLUMN IF NOT EXISTS fecha_salida datetime NULL,
  ADD COLUMN IF NOT EXISTS fecha_llegada datetime NULL,
  ADD COLUMN IF NOT EXISTS traspaso boolean NOT NULL DEFAULT 0,
  ADD COLUMN IF NOT EXISTS orden_compra varchar(30) NULL,
  ADD COLUMN IF NOT EXISTS fecha_oc datetime NULL,
  ADD COLUMN IF NOT EXISTS nota_pedido varchar(30) NULL,
  ADD COLUMN IF NOT EXISTS fecha_nota_pedido datetime NULL,
  ADD COLUMN IF NOT EXISTS dte longtext NULL,
  ADD COLUMN IF NOT EXISTS ted longtext NULL;

CREATE TABLE IF NOT EXISTS detalle_guia (
  cod_detalle bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
  cod_guia bigint NOT NULL,
  cod_producto int NULL,
  cantidad decimal(12,2) NOT NULL,
  producto varchar(100) NULL,
  descripcion varchar(200) NULL,
  tamano decimal(10,2) NULL,
  unidad_medida varchar(20) NULL,
  precio_unitario decimal(14,2) NULL,
  precio_lista decimal(14,2) NULL,
  peso_bruto decimal(10,2) NULL,
  impuesto decimal(5,2) NULL,
  unidad_referencia varchar(20) NULL,
  cantidad_referencia decimal(12,2) NULL,
  precio_referencia decimal(14,2) NULL,
  CONSTRAINT fk_detalle_guia FOREIGN KEY (cod_guia) REFERENCES guia_despacho (cod_guia) ON DELETE CASCADE
);

-- cod_guia: la guía de devolución; cod_guia_devuelta: la guía cuyos productos vuelven.
CREATE TABLE IF NOT EXISTS devolucion (
  cod_guia bigint NOT NULL,
  cod_guia_devuelta bigint NOT NULL,
  numero_guia_devuelta bigint NULL,
  fecha_devolucion datetime NULL,
  motivo varchar(200) NULL,
  PRIMARY KEY (cod_guia, cod_guia_devuelta),
  CONSTRAINT fk_devolucion_guia FOREIGN KEY (cod_guia) REFERENCES guia_despacho (cod_guia),
  CONSTRAINT fk_devolucion_devuelta FOREIGN KEY (cod_guia_devuelta) REFERENCES guia_despacho (cod_guia)
);

-- [Rut Cliente] sin dígito verificador (G_FacturaManual lo compara con [Rut] de getClientes).
-- [Impuesto] son los otros impuestos; [Código Factura] es NULL mientras la guía no se factura.
CREATE OR REPLACE VIEW getGuiaDespacho AS
SELECT g.cod_guia AS [Código Guía], g.tipo_dt AS [Tipo Documento], g.numero_guia AS [Número Guía],
       g.fecha AS [Fecha Guía], g.cod_cliente AS [Código Cliente], g.cod_sucursal AS [Código Sucursal],
       g.cod_punto AS [Código Punto Consumo], g.cod_empresa AS [Código Empresa], e.nombre_fantasia AS [Nombre Empresa],
       g.rut_cliente AS [Rut Cliente], g.dv_cliente AS [Dv Cliente], g.razon_social_cliente AS [Razón Social Cliente],
       g.direccion_despacho AS [Dirección Despacho], g.comuna_despacho AS [Comuna Despacho],
       g.neto AS [Neto], g.iva AS [Iva], g.otros_impuestos AS [Impuesto], g.total AS [Total],
       g.cod_factura AS [Código Factura], g.electronica AS [Eléctronica], g.tipo_guia AS [Tipo Guía],
       g.tipo_despacho AS [Tipo Despacho], g.fecha_impresion AS [Fecha Impresión], g.observacion AS [Observación],
       g.chofer AS [Chofer], g.rut_chofer AS [Rut Chofer], g.patente AS [Patente],
       g.patente_acoplado AS [Patente Acoplado], g.rut_transportista AS [Rut Transportista],
       g.fecha_salida AS [Fecha Salida], g.fecha_llegada AS [Fecha Llegada], g.orden_compra AS [Orden Compra],
       g.fecha_oc AS [Fecha OC], g.nota_pedido AS [Nota Pedido], g.fecha_nota_pedido AS [Fecha Nota Pedido],
       g.cod_enviodte AS [Código EnvioDTE], g.traspaso AS [Traspaso], g.vigente AS [Vigente]
FROM guia_despacho g JOIN empresa e ON e.cod_empresa = g.cod_empresa;

CREATE OR REPLACE VIEW getDetalleGuia AS
SELECT d.cod_guia AS [Código Guía], d.cod_detalle AS [Línea], d.cod_producto AS [Código Producto],
       d.producto AS [Producto], d.descripcion AS [Descripción], d.tamano AS [Tamaño],
       d.unidad_medida AS [Unidad Medida], p.tipo_producto AS [Tipo Producto], d.cantidad AS [Cantidad],
       d.precio_unitario AS [Precio Unitario],
       CAST(ROUND(d.cantidad * d.precio_unitario, 0) AS decimal(14,0)) AS [Precio Total],
       d.impuesto AS [Impuesto],
       CAST(ROUND(d.cantidad * d.precio_unitario * COALESCE(d.impuesto, 0) / 100, 0) AS decimal(14,0)) AS [Valor Impuesto],
       d.precio_lista AS [Precio Lista], d.peso_bruto AS [Peso Bruto], d.unidad_referencia AS [Unidad Referencia],
       d.cantidad_referencia AS [Cantidad Referencia], d.precio_referencia AS [Precio Referencia]
FROM detalle_guia d LEFT JOIN producto p ON p.cod_producto = d.cod_producto;

-- Una fila por línea de la guía, con la cabecera repetida (GH_Guia.getDatosImprime).
CREATE OR REPLACE VIEW getGuiaImprime AS
SELECT g.cod_guia AS [Código Guía], g.tipo_dt AS [Tipo Documento], g.tipo_guia AS [Tipo Guia],
       e.nombre_sucursal_sii AS [Nombre Sucursal SII], g.numero_guia AS [Número Guia], g.fecha AS [Fecha Guia],
       e.razon_social AS [Razón Social Empresa], e.giro AS [Giro Empresa],
       CONCAT(e.direccion_facturacion, ', ', e.comuna_facturacion) AS [Dirección Empresa],
       CONCAT(e.rut, '-', e.dv) AS [Rut Empresa], g.neto AS [Neto], g.iva AS [IVA],
       g.otros_impuestos AS [Otros Impuestos], g.total AS [Total], g.observacion AS [Observación],
       g.nota_pedido AS [Nota Pedido], g.dte AS [DTE], g.ted AS [TED], g.vigente AS [Vigente],
       c.nombre_fantasia AS [Nombre Cliente], g.razon_social_cliente AS [Razón Social Cliente],
       g.giro_cliente AS [Giro Cliente], CONCAT(g.rut_cliente, '-', g.dv_cliente) AS [Rut Cliente],
       c.direccion_facturacion AS [Dirección Facturación], c.comuna_facturacion AS [Comuna Facturación],
       g.telefono_cliente AS [Teléfono Cliente], c.email AS [Email Cliente], g.chofer AS [Chofer],
       g.rut_chofer AS [Rut Chofer], g.patente AS [Patente], g.patente_acoplado AS [Patente Acoplado],
       g.rut_transportista AS [Rut Transportista], g.fecha_salida AS [Fecha Salida], g.fecha_llegada AS [Fecha Llegada],
       d.cantidad AS [Cantidad], d.producto AS [Producto], d.descripcion AS [Descripción],
       d.precio_unitario AS [Precio Unitario],
       CAST(ROUND(d.cantidad * d.precio_unitario, 0) AS decimal(14,0)) AS [Total Unitario],
       d.cantidad_referencia AS [Cantidad Referencia], d.unidad_referencia AS [Unidad Referencia],
       d.precio_referencia AS [Precio Referencia], pc.nombre AS [Punto Consumo]
FROM guia_despacho g
JOIN empresa e ON e.cod_empresa = g.cod_empresa
LEFT JOIN cliente c ON c.cod_cliente = g.cod_cliente
LEFT JOIN punto_consumo pc ON pc.cod_punto = g.cod_punto
LEFT JOIN detalle_guia d ON d.cod_guia = g.cod_guia;

-- Una fila por guía devuelta; [Código Guía] y los datos de despacho son los de la guía de devolución.
CREATE OR REPLACE VIEW getDevoluciones AS
SELECT g.cod_guia AS [Código Guía], g.numero_guia AS [Número Guía], g.fecha AS [Fecha Guía],
       e.nombre_fantasia AS [Nombre Empresa], g.rut_cliente AS [Rut Cliente],
       g.razon_social_cliente AS [Razón Social Cliente], g.direccion_despacho AS [Dirección Despacho],
       g.comuna_despacho AS [Comuna Despacho], v.cod_guia_devuelta AS [Código Guía Devuelta],
       v.numero_guia_devuelta AS [Número Guía Devuelta], v.fecha_devolucion AS [Fecha Devolución],
       v.motivo AS [Motivo], g.vigente AS [Vigente]
FROM devolucion v
JOIN guia_despacho g ON g.cod_guia = v.cod_guia
JOIN empresa e ON e.cod_empresa = g.cod_empresa;

-- @opcion: Insertar (devuelve el código nuevo), Actualizar (reemplaza la cabecera; las líneas se borran y
-- vuelven con setDetalleGuia), Anular (deja la guía no vigente). Una guía facturada no se modifica ni se
-- anula; una guía impresa se modifica sólo durante la hora siguiente a su impresión.
DROP PROCEDURE IF EXISTS setGuiaDespacho;
DELIMITER //
CREATE PROCEDURE setGuiaDespacho(COD_GUIA decimal(18,0), COD_EMPRESA smallint, COD_SUCURSAL decimal(10,0),
  COD_FACTURA decimal(18,0), COD_CLIENTE decimal(10,0), COD_PUNTO decimal(10,0), COD_ENVIODTE decimal(18,0),
  TIPO_DT smallint, NUMERO_GUIA decimal(18,0), FECHA datetime, DIRECCION_DESPACHO varchar(200),
  COMUNA_DESPACHO varchar(50), NETO bigint, IVA bigint, OTROS_IMPUESTOS bigint, TOTAL bigint, TIPO_GUIA varchar(5),
  TIPO_DESPACHO smallint, FECHA_IMPRESION datetime, OBSERVACION varchar(500), CHOFER varchar(100),
  RUT_CHOFER varchar(12), PATENTE varchar(10), PATENTE_ACOPLADO varchar(10), RUT_TRANSPORTISTA varchar(12),
  FECHA_SALIDA datetime, FECHA_LLEGADA datetime, TRASPASO boolean, RUT_CLIENTE decimal(10,0), DV_CLIENTE varchar(1),
  RAZON_SOCIAL_CLIENTE varchar(100), GIRO_CLIENTE varchar(100), TELEFONO_CLIENTE varchar(20),
  ORDEN_COMPRA varchar(30), FECHA_OC datetime, NOTA_PEDIDO varchar(30), FECHA_NOTA_PEDIDO datetime,
  DTE longtext, TED longtext, VIGENTE boolean, opcion varchar(20))
BEGIN
  DECLARE v_cod bigint DEFAULT COD_GUIA;
  DECLARE v_impresa datetime;
  DECLARE v_factura bigint;

  IF opcion = 'Insertar' THEN
    INSERT INTO guia_despacho (cod_empresa, cod_sucursal, cod_factura, cod_cliente, cod_punto, cod_enviodte, tipo_dt,
      numero_guia, electronica, fecha, direccion_despacho, comuna_despacho, neto, iva, otros_impuestos, total,
      tipo_guia, tipo_despacho, fecha_impresion, observacion, chofer, rut_chofer, patente, patente_acoplado,
      rut_transportista, fecha_salida, fecha_llegada, traspaso, rut_cliente, dv_cliente, razon_social_cliente,
      giro_cliente, telefono_cliente, orden_compra, fecha_oc, nota_pedido, fecha_nota_pedido, dte, ted, vigente)
    VALUES (COD_EMPRESA, COD_SUCURSAL, COD_FACTURA, COD_CLIENTE, COD_PUNTO, COD_ENVIODTE, TIPO_DT,
      NUMERO_GUIA, TIPO_DT IN (52), COALESCE(FECHA, NOW()), DIRECCION_DESPACHO, COMUNA_DESPACHO, NETO, IVA,
      OTROS_IMPUESTOS, TOTAL, TIPO_GUIA, TIPO_DESPACHO, FECHA_IMPRESION, OBSERVACION, CHOFER, RUT_CHOFER, PATENTE,
      PATENTE_ACOPLADO, RUT_TRANSPORTISTA, FECHA_SALIDA, FECHA_LLEGADA, COALESCE(TRASPASO, 0), RUT_CLIENTE,
      DV_CLIENTE, RAZON_SOCIAL_CLIENTE, GIRO_CLIENTE, TELEFONO_CLIENTE, ORDEN_COMPRA, FECHA_OC, NOTA_PEDIDO,
      FECHA_NOTA_PEDIDO, DTE, TED, COALESCE(VIGENTE, 1));
    SET v_cod = LAST_INSERT_ID();
  ELSE
    IF NOT EXISTS (SELECT 1 FROM guia_despacho g WHERE g.cod_guia = v_cod) THEN
      SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'La guía de despacho no existe';
    END IF;
    SELECT g.fecha_impresion, g.cod_factura INTO v_impresa, v_factura FROM guia_despacho g WHERE g.cod_guia = v_cod;
    IF v_factura IS NOT NULL THEN
      SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'La guía de despacho está asociada a una factura; desasóciela primero';
    END IF;
    IF opcion = 'Anular' THEN
      UPDATE guia_despacho g SET g.vigente = 0 WHERE g.cod_guia = v_cod;
    ELSEIF opcion = 'Actualizar' THEN
      IF v_impresa IS NOT NULL AND v_impresa < NOW() - INTERVAL 1 HOUR THEN
        SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'La guía de despacho fue impresa hace más de una hora y ya no se puede modificar';
      END IF;
      UPDATE guia_despacho g SET g.cod_empresa = COD_EMPRESA, g.cod_sucursal = COD_SUCURSAL,
        g.cod_cliente = COD_CLIENTE, g.cod_punto = COD_PUNTO, g.cod_enviodte = COALESCE(COD_ENVIODTE, g.cod_enviodte),
        g.tipo_dt = TIPO_DT, g.numero_guia = COALESCE(NUMERO_GUIA, g.numero_guia), g.electronica = TIPO_DT IN (52),
        g.fecha = COALESCE(FECHA, g.fecha), g.direccion_despacho = DIRECCION_DESPACHO,
        g.comuna_despacho = COMUNA_DESPACHO, g.neto = NETO, g.iva = IVA, g.otros_impuestos = OTROS_IMPUESTOS,
        g.total = TOTAL, g.tipo_guia = TIPO_GUIA, g.tipo_despacho = TIPO_DESPACHO,
        g.fecha_impresion = COALESCE(FECHA_IMPRESION, g.fecha_impresion), g.observacion = OBSERVACION,
        g.chofer = CHOFER, g.rut_chofer = RUT_CHOFER, g.patente = PATENTE, g.patente_acoplado = PATENTE_ACOPLADO,
        g.rut_transportista = RUT_TRANSPORTISTA, g.fecha_salida = FECHA_SALIDA, g.fecha_llegada = FECHA_LLEGADA,
        g.traspaso = COALESCE(TRASPASO, 0), g.rut_cliente = RUT_CLIENTE, g.dv_cliente = DV_CLIENTE,
        g.razon_social_cliente = RAZON_SOCIAL_CLIENTE, g.giro_cliente = GIRO_CLIENTE,
        g.telefono_cliente = TELEFONO_CLIENTE, g.orden_compra = ORDEN_COMPRA, g.fecha_oc = FECHA_OC,
        g.nota_pedido = NOTA_PEDIDO, g.fecha_nota_pedido = FECHA_NOTA_PEDIDO, g.dte = COALESCE(DTE, g.dte),
        g.ted = COALESCE(TED, g.ted), g.vigente = COALESCE(VIGENTE, 1)
      WHERE g.cod_guia = v_cod;
      DELETE d FROM detalle_guia d WHERE d.cod_guia = v_cod;
    ELSE
      SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'Opción no válida para la guía de despacho';
    END IF;
  END IF;
  CALL registrar(opcion, CONCAT('Guía de despacho ', v_cod));
  SELECT v_cod AS [Código Guía];
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS setDetalleGuia;
DELIMITER //
CREATE PROCEDURE setDetalleGuia(COD_GUIA decimal(18,0), COD_PRODUCTO decimal(10,0), CANTIDAD decimal(12,2),
  PRODUCTO varchar(100), DESCRIPCION varchar(200), TAMANO decimal(10,2), UNIDAD_MEDIDA varchar(20),
  PRECIO_UNITARIO decimal(14,2), PRECIO_LISTA decimal(14,2), PESO_BRUTO decimal(10,2), IMPUESTO decimal(5,2),
  UNIDAD_REFERENCIA varchar(20), CANTIDAD_REFERENCIA decimal(12,2), PRECIO_REFERENCIA decimal(14,2))
BEGIN
  INSERT INTO detalle_guia (cod_guia, cod_producto, cantidad, producto, descripcion, tamano, unidad_medida,
    precio_unitario, precio_lista, peso_bruto, impuesto, unidad_referencia, cantidad_referencia, precio_referencia)
  VALUES (COD_GUIA, COD_PRODUCTO, CANTIDAD, PRODUCTO, DESCRIPCION, TAMANO, UNIDAD_MEDIDA, PRECIO_UNITARIO,
    PRECIO_LISTA, PESO_BRUTO, IMPUESTO, UNIDAD_REFERENCIA, CANTIDAD_REFERENCIA, PRECIO_REFERENCIA);
END //
DELIMITER ;

-- exec dbo.setDevolucion @codGuia,@codGuiaDev,@numeroGuia,@fecha,@motivo (texto; fecha como fecha).
DROP PROCEDURE IF EXISTS setDevolucion;
DELIMITER //
CREATE PROCEDURE setDevolucion(codGuia varchar(20), codGuiaDev varchar(20), numeroGuia varchar(20),
  fecha datetime, motivo varchar(200))
BEGIN
  IF codGuia = codGuiaDev THEN
    SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'Una guía no puede devolverse a sí misma';
  END IF;
  INSERT INTO devolucion (cod_guia, cod_guia_devuelta, numero_guia_devuelta, fecha_devolucion, motivo)
  VALUES (CAST(codGuia AS decimal(18,0)), CAST(codGuiaDev AS decimal(18,0)), NULLIF(TRIM(numeroGuia), ''),
    fecha, NULLIF(motivo, ''));
  CALL registrar('Devolución', CONCAT('Guía de despacho ', codGuia, ' devuelve ', codGuiaDev));
END //
DELIMITER ;

-- Datos de partida para probar las guías: guía en papel (50) y electrónica (52) para la empresa 1,
-- una lista de precios, productos con precio y un cliente con una sucursal y un punto de consumo.
INSERT IGNORE INTO documento_autorizado (cod_empresa, cod_tipo) VALUES (1, 50), (1, 52);

INSERT IGNORE INTO lista_precio (cod_lista, descripcion) VALUES (1, 'Lista General');

INSERT IGNORE INTO producto (cod_producto, producto, descripcion, marca, tipo_producto, tamano, unidad_medida,
  medida_popular, peso_bruto, merma, impuesto, embalaje, unidades_embalaje) VALUES
  (1001, 'Aceite de oliva', 'Botella vidrio', 'Demo', 'Abarrote', 1.00, 'LT', '1 L', 1.20, 0, 0, 'Caja', 12),
  (1002, 'Arroz grado 1', 'Bolsa', 'Demo', 'Abarrote', 5.00, 'KG', '5 Kg', 5.05, 0, 0, 'Saco', 6),
  (1003, 'Jugo de naranja', 'Caja tetra', 'Demo', 'Bebida', 200.00, 'CC', '200 cc', 0.22, 0, 10, 'Pack', 24);

INSERT IGNORE INTO precio (cod_producto, cod_lista, descripcion, precio, fecha_precio) VALUES
  (1001, 1, 'Botella vidrio', 5990, '2026-01-01'), (1002, 1, 'Bolsa', 4250, '2026-01-01'),
  (1003, 1, 'Caja tetra', 390, '2026-01-01');

INSERT IGNORE INTO cliente (cod_cliente, cod_lista, rut, dv, razon_social, giro, nombre_fantasia,
  direccion_facturacion, comuna_facturacion, ciudad_facturacion, telefono, email) VALUES
  (1, 1, 77777777, '7', 'Comercial Los Andes SpA', 'Almacén de abarrotes', 'Almacén Los Andes',
   'Calle Los Aromos 456', 'Providencia', 'Santiago', '+56 2 2222 3333', 'compras@losandes.example');

INSERT IGNORE INTO sucursal (cod_sucursal, cod_cliente, nombre_sucursal, direccion, comuna, telefono1, email) VALUES
  (1, 1, 'Bodega Maipú', 'Camino a Melipilla 9000', 'Maipú', '+56 2 2444 5555', 'bodega@losandes.example');

INSERT IGNORE INTO punto_consumo (cod_punto, cod_cliente, nombre, direccion, comuna) VALUES
  (1, 1, 'Casino central', 'Calle Los Aromos 456', 'Providencia');
