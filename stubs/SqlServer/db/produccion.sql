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

-- Algunos productos y sus formatos, como los tiene el sistema de producción: pesos en KG y GR, volúmenes en LT
-- y productos por unidad (UN). Configuración > Sincronizar Productos... los copia a Ventas.
INSERT IGNORE INTO producto (cod_producto, nombre, marca, tipo_producto, merma, impuesto) VALUES
  (101, 'Harina', 'Selecta', 'Abarrote', 0.02, 19),
  (102, 'Azúcar granulada', 'Dulzura', 'Abarrote', 0.01, 19),
  (103, 'Aceite vegetal', 'Campo Sur', 'Abarrote', 0, 19),
  (104, 'Pan de molde', 'Horno Real', 'Panadería', 0.05, 19),
  (105, 'Huevos', 'Granja Los Robles', 'Fresco', 0.03, 19);

INSERT IGNORE INTO formato (cod_formato, cod_producto, descripcion, tamano, unidad_medida, medida_popular, peso_bruto,
  embalaje, unidades_embalaje) VALUES
  (1011, 101, 'Saco 25 kg', 25, 'KG', 'Saco', 25.20, 'Saco', 1),
  (1012, 101, 'Bolsa 1 kg', 1, 'KG', 'Kilo', 1.02, 'Fardo', 10),
  (1021, 102, 'Bolsa 1 kg', 1, 'KG', 'Kilo', 1.01, 'Fardo', 10),
  (1022, 102, 'Sobre 500 gr', 500, 'GR', 'Medio kilo', 0.51, 'Caja', 20),
  (1031, 103, 'Botella 1 lt', 1, 'LT', 'Litro', 0.98, 'Caja', 12),
  (1041, 104, 'Bolsa 750 gr', 750, 'GR', NULL, 0.76, 'Bandeja', 8),
  (1051, 105, 'Bandeja 30 unidades', 30, 'UN', 'Bandeja', 1.90, 'Caja', 6),
  (1052, 105, 'Caja 12 unidades', 12, 'UN', 'Docena', 0.78, 'Caja', 10);
