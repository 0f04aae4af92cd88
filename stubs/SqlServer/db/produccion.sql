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
