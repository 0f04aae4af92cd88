-- Stand-in for the production system's database (Produccion) on the SQL Server of the company, for running
-- the program on this machine: only the products and formats that Ventas' dbo.sincroProducto copies.
USE Produccion;
SET sql_mode = 'MSSQL';

CREATE TABLE IF NOT EXISTS producto (
  cod_producto int NOT NULL PRIMARY KEY,
  nombre varchar(100) NOT NULL,
  marca varchar(100) NULL,
  tipo_producto varchar(20) NULL,
  merma decimal(8,6) NULL,
  impuesto decimal(5,2) NULL,
  vigente boolean NOT NULL DEFAULT 1
);

-- Formato de venta de un producto (tamaño, unidad, embalaje); su código es el código de producto en Ventas.
CREATE TABLE IF NOT EXISTS formato (
  cod_formato int NOT NULL PRIMARY KEY,
  cod_producto int NOT NULL,
  descripcion varchar(100) NULL,
  tamano decimal(10,2) NOT NULL,
  unidad_medida varchar(20) NOT NULL,
  medida_popular varchar(10) NULL,
  peso_bruto decimal(10,2) NULL,
  embalaje varchar(20) NULL,
  unidades_embalaje int NULL,
  vigente boolean NOT NULL DEFAULT 1,
  CONSTRAINT fk_formato_producto FOREIGN KEY (cod_producto) REFERENCES producto (cod_producto)
);

-- Guías de despacho de la planta CookChill (su número y tipo de documento), con sus líneas por formato, y los
-- códigos que cada cliente (o punto de consumo) da a los formatos: lo que importa G_GuiaDespachoImportador.
CREATE TABLE IF NOT EXISTS guia_cookchill (
  numero_guia int NOT NULL,
  tipo_dt smallint NOT NULL,
  fecha datetime NOT NULL,
  cod_punto int NULL,
  PRIMARY KEY (numero_guia, tipo_dt)
);

CREATE TABLE IF NOT EXISTS detalle_guia_cookchill (
  numero_guia int NOT NULL,
  tipo_dt smallint NOT NULL,
  linea smallint NOT NULL,
  cod_formato int NOT NULL,
  cantidad decimal(10,2) NOT NULL,
  precio_unitario decimal(12,2) NOT NULL,
  PRIMARY KEY (numero_guia, tipo_dt, linea),
  CONSTRAINT fk_detalle_cookchill_guia FOREIGN KEY (numero_guia, tipo_dt) REFERENCES guia_cookchill (numero_guia, tipo_dt),
  CONSTRAINT fk_detalle_cookchill_formato FOREIGN KEY (cod_formato) REFERENCES formato (cod_formato)
);

CREATE TABLE IF NOT EXISTS codigo_producto_cliente (
  cod_cliente int NOT NULL,
  cod_punto int NULL,
  cod_formato int NOT NULL,
  codigo_producto_cliente varchar(30) NOT NULL,
  UNIQUE KEY uq_codigo_producto_cliente (cod_cliente, cod_punto, cod_formato),
  CONSTRAINT fk_codigo_cliente_formato FOREIGN KEY (cod_formato) REFERENCES formato (cod_formato)
);

CREATE OR REPLACE VIEW getCodigoProductoCliente AS
SELECT c.cod_cliente AS [Código Cliente], c.cod_punto AS [Código Punto], c.cod_formato AS [Código Formato],
       c.codigo_producto_cliente AS [Código Producto Cliente], p.nombre AS [Producto], f.descripcion AS [Formato],
       p.vigente AS [Producto Vigente], f.vigente AS [Formato Vigente]
FROM codigo_producto_cliente c JOIN formato f ON f.cod_formato = c.cod_formato JOIN producto p ON p.cod_producto = f.cod_producto;

-- Vista de Ventas que lee las guías CookChill (BD_Producto.getDetalleCookChill); el formato es el producto de Ventas.
CREATE OR REPLACE VIEW Ventas.getProductosCookChill AS
SELECT g.numero_guia AS [Número Guía], g.tipo_dt AS [Tipo Documento], g.fecha AS [Fecha Guía], g.cod_punto AS [Código Punto],
       d.linea AS [Línea], d.cod_formato AS [Código Producto], d.cod_formato AS [Código SKU Cookchill], p.nombre AS [Producto],
       f.descripcion AS [Descripción], d.cantidad AS [Cantidad], d.precio_unitario AS [Precio Unitario],
       f.tamano AS [Tamaño], f.unidad_medida AS [Unidad Medida], CAST(NULL AS char(20)) AS [Unidad Referencia],
       CAST(NULL AS decimal(12,2)) AS [Cantidad Referencia], CAST(NULL AS decimal(12,2)) AS [Precio Referencia]
FROM guia_cookchill g
JOIN detalle_guia_cookchill d ON d.numero_guia = g.numero_guia AND d.tipo_dt = g.tipo_dt
JOIN formato f ON f.cod_formato = d.cod_formato
JOIN producto p ON p.cod_producto = f.cod_producto;

-- Una guía CookChill de ejemplo, para el punto de consumo 1 (Casino central del cliente 1).
INSERT IGNORE INTO producto (cod_producto, nombre, marca, tipo_producto, merma, impuesto) VALUES
  (1, 'Aceite de oliva', 'Demo', 'Abarrote', 0, 0), (2, 'Arroz grado 1', 'Demo', 'Abarrote', 0, 0);
INSERT IGNORE INTO formato (cod_formato, cod_producto, descripcion, tamano, unidad_medida, medida_popular, peso_bruto,
  embalaje, unidades_embalaje) VALUES
  (1001, 1, 'Botella vidrio', 1.00, 'LT', '1 L', 1.20, 'Caja', 12), (1002, 2, 'Bolsa', 5.00, 'KG', '5 Kg', 5.05, 'Saco', 6);
INSERT IGNORE INTO guia_cookchill (numero_guia, tipo_dt, fecha, cod_punto) VALUES (5001, 52, '2026-12-01', 1);
INSERT IGNORE INTO detalle_guia_cookchill (numero_guia, tipo_dt, linea, cod_formato, cantidad, precio_unitario) VALUES
  (5001, 52, 1, 1001, 12, 5990), (5001, 52, 2, 1002, 6, 4250);
INSERT IGNORE INTO codigo_producto_cliente (cod_cliente, cod_punto, cod_formato, codigo_producto_cliente) VALUES
  (1, 1, 1001, 'AC-01');
