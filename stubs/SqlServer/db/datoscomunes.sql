-- Stand-in for the shared-data database (DatosComunes) on the SQL Server of the company, for running the
-- program on this machine: the SII register of electronic taxpayers and their DTE exchange e-mail, and the master of the group's companies.
USE DatosComunes;
SET sql_mode = 'MSSQL';

CREATE TABLE IF NOT EXISTS contribuyente_electronico (
  rut int NOT NULL PRIMARY KEY,
  dv char(1) NOT NULL,
  razon_social varchar(100) NOT NULL,
  numero_resolucion varchar(10) NULL,
  fecha_resolucion datetime NULL,
  email_intercambio varchar(100) NULL
);

CREATE OR REPLACE VIEW getContribuyentesElectronicos AS
SELECT CONCAT(c.rut, '-', c.dv) AS [Rut], c.razon_social AS [Razón Social], c.numero_resolucion AS [Número Resolución],
       c.fecha_resolucion AS [Fecha Resolución], c.email_intercambio AS [Email Intercambio]
FROM contribuyente_electronico c;

INSERT IGNORE INTO contribuyente_electronico (rut, dv, razon_social, numero_resolucion, fecha_resolucion, email_intercambio) VALUES
  (76123456, '0', 'Empresa Demo Limitada', '0', '2014-08-22', 'dte@empresa.example'),
  (77654321, '7', 'Comercial Segunda SpA', '0', '2016-03-10', 'dte@segunda.example'),
  (76543210, '3', 'Distribuidora del Sur Limitada', '80', '2015-05-12', 'intercambio@delsur.example');

-- Maestro de empresas del grupo y sus direcciones, que Ventas copia con dbo.sincroEmpresa.
CREATE TABLE IF NOT EXISTS empresa (
  cod_empresa smallint NOT NULL PRIMARY KEY,
  rut int NOT NULL,
  dv char(1) NOT NULL,
  razon_social varchar(100) NOT NULL,
  nombre_fantasia varchar(100) NOT NULL,
  giro varchar(100) NULL,
  direccion varchar(100) NULL,
  comuna varchar(50) NULL,
  contacto varchar(100) NULL,
  telefono varchar(20) NULL,
  vigente boolean NOT NULL DEFAULT 1
);

CREATE TABLE IF NOT EXISTS direccion (
  cod_direccion int NOT NULL PRIMARY KEY,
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

INSERT IGNORE INTO empresa (cod_empresa, rut, dv, razon_social, nombre_fantasia, giro, direccion, comuna, contacto, telefono) VALUES
  (1, 76123456, '0', 'Empresa Demo Limitada', 'Empresa Demo', 'Venta al por mayor de alimentos', 'Avenida Principal 1234',
   'Santiago', 'Ventas', '+56 2 2345 6789'),
  (2, 77654321, '7', 'Comercial Segunda SpA', 'Comercial Segunda', 'Venta al por menor de alimentos', 'Calle Secundaria 567',
   'Valparaíso', 'Ventas', '+56 32 234 5678');

INSERT IGNORE INTO direccion (cod_direccion, cod_empresa, direccion, comuna, contacto, email, telefono1, sucursal_sii, casa_matriz) VALUES
  (1, 1, 'Avenida Principal 1234', 'Santiago', 'Ventas', 'ventas@empresa.example', '+56 2 2345 6789', 1, 1),
  (2, 2, 'Calle Secundaria 567', 'Valparaíso', 'Ventas', 'ventas@segunda.example', '+56 32 234 5678', 1, 1);
