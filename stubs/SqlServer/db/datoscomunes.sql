-- Stand-in for the shared-data database (DatosComunes) on the SQL Server of the company, for running the
-- program on this machine: the SII register of electronic taxpayers and their DTE exchange e-mail.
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
