-- Ventas: usuarios y sus autorizaciones (empresas que pueden emitir, permisos de menú) y la sincronización de
-- empresas desde la base maestra (DatosComunes). Una segunda empresa y un segundo usuario para probarlas.
SET sql_mode = 'MSSQL';

CREATE OR REPLACE VIEW getUsuarios AS
SELECT u.nombre_usuario AS [Nombre Usuario], u.nombre_completo AS [Nombre Completo], u.administrador AS [Administrador],
       u.jefe AS [Jefe], u.telefono AS [Telefono], u.ventas AS [Acceso Ventas], u.facturas AS [Acceso Facturas],
       u.sin_uso AS [Sin uso], u.version AS [Version], u.vigente AS [Vigente]
FROM usuario u;

CREATE OR REPLACE VIEW getUsuariosAutorizados AS
SELECT a.nombre_usuario AS [Nombre Usuario], a.cod_empresa AS [Código Empresa], e.nombre_fantasia AS [Empresa],
       CONCAT(e.rut, '-', e.dv) AS [Rut Empresa], e.razon_social AS [Razón Social Empresa]
FROM usuario_autorizado a JOIN empresa e ON e.cod_empresa = a.cod_empresa;

-- exec dbo.setUsuarioAutorizado @nombre, @codEmpresa (posicional).
DROP PROCEDURE IF EXISTS setUsuarioAutorizado;
DELIMITER //
CREATE PROCEDURE setUsuarioAutorizado(NOMBRE_USUARIO varchar(30), COD_EMPRESA smallint)
BEGIN
  INSERT INTO usuario_autorizado (nombre_usuario, cod_empresa) VALUES (NOMBRE_USUARIO, COD_EMPRESA);
END //
DELIMITER ;

-- Catálogo de permisos (los códigos que lee G_Principal.setAcceso2).
CREATE OR REPLACE VIEW getPermisos AS
SELECT p.cod_permiso AS [Código Permiso], p.descripcion AS [Permiso], p.vigente AS [Vigente]
FROM permiso p;

-- Copia las empresas y sus direcciones de la base maestra; los datos SII de cada empresa (setEmpresa) se conservan.
DROP PROCEDURE IF EXISTS sincroEmpresa;
DELIMITER //
CREATE PROCEDURE sincroEmpresa()
BEGIN
  INSERT INTO empresa (cod_empresa, rut, dv, razon_social, nombre_fantasia, giro, direccion_facturacion,
    comuna_facturacion, contacto, telefono, vigente)
  SELECT m.cod_empresa, m.rut, m.dv, m.razon_social, m.nombre_fantasia, m.giro, m.direccion, m.comuna, m.contacto,
    m.telefono, m.vigente
  FROM DatosComunes.empresa m
  ON DUPLICATE KEY UPDATE rut = VALUES(rut), dv = VALUES(dv), razon_social = VALUES(razon_social),
    nombre_fantasia = VALUES(nombre_fantasia), giro = VALUES(giro), direccion_facturacion = VALUES(direccion_facturacion),
    comuna_facturacion = VALUES(comuna_facturacion), contacto = VALUES(contacto), telefono = VALUES(telefono),
    vigente = VALUES(vigente);
  INSERT INTO direccion_empresa (cod_direccion, cod_empresa, direccion, comuna, contacto, email, telefono1, telefono2,
    fax, casilla, coordenadas_gps, horario, referencia, sucursal_sii, casa_matriz, vigente)
  SELECT d.cod_direccion, d.cod_empresa, d.direccion, d.comuna, d.contacto, d.email, d.telefono1, d.telefono2, d.fax,
    d.casilla, d.coordenadas_gps, d.horario, d.referencia, d.sucursal_sii, d.casa_matriz, d.vigente
  FROM DatosComunes.direccion d
  ON DUPLICATE KEY UPDATE cod_empresa = VALUES(cod_empresa), direccion = VALUES(direccion), comuna = VALUES(comuna),
    contacto = VALUES(contacto), email = VALUES(email), telefono1 = VALUES(telefono1), telefono2 = VALUES(telefono2),
    fax = VALUES(fax), casilla = VALUES(casilla), coordenadas_gps = VALUES(coordenadas_gps), horario = VALUES(horario),
    referencia = VALUES(referencia), sucursal_sii = VALUES(sucursal_sii), casa_matriz = VALUES(casa_matriz),
    vigente = VALUES(vigente);
  -- Una empresa que nadie puede usar aún (getEmpresas muestra sólo las autorizadas) queda para quien sincroniza.
  INSERT INTO usuario_autorizado (nombre_usuario, cod_empresa)
  SELECT SUBSTRING_INDEX(USER(), '@', 1), e.cod_empresa FROM empresa e
  WHERE NOT EXISTS (SELECT 1 FROM usuario_autorizado a WHERE a.cod_empresa = e.cod_empresa);
END //
DELIMITER ;

-- Segunda empresa emisora (también en la base maestra, stubs/SqlServer/db/datoscomunes.sql).
INSERT IGNORE INTO empresa (cod_empresa, rut, dv, razon_social, nombre_fantasia, giro, direccion_facturacion,
  comuna_facturacion, facturacion_electronica, fecha_resolucion_sii, numero_resolucion_sii, codigo_sucursal_sii,
  nombre_sucursal_sii, codigo_actividad_economica, sitio_web, contacto, telefono)
VALUES (2, 77654321, '7', 'Comercial Segunda SpA', 'Comercial Segunda', 'Venta al por menor de alimentos',
  'Calle Secundaria 567', 'Valparaíso', 1, '2016-03-10', '0', '0', 'Casa Matriz', '472101',
  'www.segunda.example', 'Ventas', '+56 32 234 5678');

INSERT IGNORE INTO direccion_empresa (cod_direccion, cod_empresa, direccion, comuna, contacto, email, telefono1,
  sucursal_sii, casa_matriz)
VALUES (2, 2, 'Calle Secundaria 567', 'Valparaíso', 'Ventas', 'ventas@segunda.example', '+56 32 234 5678', 1, 1);

INSERT IGNORE INTO documento_autorizado (cod_empresa, cod_tipo) VALUES (2, 33), (2, 52), (2, 61);

-- Segundo usuario (vendedor / vendedor): búsquedas, ventas y documentos, sólo para la segunda empresa.
CREATE USER IF NOT EXISTS 'vendedor'@'%' IDENTIFIED BY 'vendedor';
GRANT rol_ventas TO 'vendedor'@'%';
SET DEFAULT ROLE rol_ventas FOR 'vendedor'@'%';

INSERT IGNORE INTO usuario (nombre_usuario, nombre_completo, administrador, jefe, ventas, facturas)
VALUES ('vendedor', 'Vendedor de prueba', 0, 0, 1, 1);
INSERT IGNORE INTO acceso (NOMBRE_USUARIO, COD_PERMISO) VALUES ('vendedor', 1), ('vendedor', 2), ('vendedor', 3);
INSERT IGNORE INTO usuario_autorizado (nombre_usuario, cod_empresa)
VALUES ('admin', 1), ('admin', 2), ('ventas', 1), ('ventas', 2), ('vendedor', 2);
