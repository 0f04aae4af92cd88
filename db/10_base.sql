-- Ventas: parámetros, usuarios y permisos (login).
-- Los nombres de tablas van en minúsculas; las vistas y procedimientos con el nombre que usa el programa.
SET sql_mode = 'MSSQL';

CREATE TABLE IF NOT EXISTS parametros (
  PARAMETRO varchar(50) NOT NULL PRIMARY KEY,
  VALOR_NUMERICO decimal(18,4) NULL,
  VALOR_TEXTO varchar(200) NULL
);

INSERT IGNORE INTO parametros (PARAMETRO, VALOR_NUMERICO, VALOR_TEXTO) VALUES
  ('IVA', 0.19, NULL),
  ('CORREO JEFE VENTAS', NULL, 'jefe.ventas@empresa.example');

-- Un registro por login de la base de datos (el login es el usuario del programa).
CREATE TABLE IF NOT EXISTS usuario (
  nombre_usuario varchar(30) NOT NULL PRIMARY KEY,
  nombre_completo varchar(30) NULL,
  telefono varchar(20) NULL,
  administrador boolean NOT NULL DEFAULT 0,
  jefe boolean NOT NULL DEFAULT 0,
  ventas boolean NOT NULL DEFAULT 0,
  facturas boolean NOT NULL DEFAULT 0,
  monto_autorizado int NULL,
  sin_uso boolean NOT NULL DEFAULT 0,
  version varchar(30) NULL,
  vigente boolean NOT NULL DEFAULT 1
);

CREATE TABLE IF NOT EXISTS permiso (
  cod_permiso smallint NOT NULL PRIMARY KEY,
  descripcion varchar(100) NOT NULL,
  vigente boolean NOT NULL DEFAULT 1
);

-- Códigos que prueba G_Principal.setAcceso2.
INSERT IGNORE INTO permiso (cod_permiso, descripcion) VALUES
  (1, 'Búsquedas e información'),
  (2, 'Guías de despacho'),
  (3, 'Documentos'),
  (4, 'Configuración'),
  (5, 'Registro de actividades'),
  (12, 'Cambiar emisor'),
  (13, 'Autorizaciones de usuario');

CREATE TABLE IF NOT EXISTS acceso (
  NOMBRE_USUARIO varchar(30) NOT NULL,
  COD_PERMISO smallint NOT NULL,
  PRIMARY KEY (NOMBRE_USUARIO, COD_PERMISO),
  CONSTRAINT fk_acceso_usuario FOREIGN KEY (NOMBRE_USUARIO) REFERENCES usuario (nombre_usuario) ON DELETE CASCADE,
  CONSTRAINT fk_acceso_permiso FOREIGN KEY (COD_PERMISO) REFERENCES permiso (cod_permiso)
);

-- Permisos vigentes de cada usuario (se lee al conectar, por [Nombre Usuario]).
CREATE OR REPLACE VIEW getPermisosUsuario AS
SELECT a.NOMBRE_USUARIO AS [Nombre Usuario], a.COD_PERMISO AS [Código Permiso], p.descripcion AS [Permiso]
FROM acceso a JOIN permiso p ON p.cod_permiso = a.COD_PERMISO
WHERE p.vigente = 1;

DROP PROCEDURE IF EXISTS setPermisosUsuario;
DELIMITER //
CREATE PROCEDURE setPermisosUsuario(NOMBRE_USUARIO varchar(30), COD_PERMISO decimal(5,0))
BEGIN
  IF NOT EXISTS (SELECT 1 FROM usuario u WHERE u.nombre_usuario = NOMBRE_USUARIO) THEN
    SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'El usuario no existe';
  END IF;
  IF NOT EXISTS (SELECT 1 FROM permiso p WHERE p.cod_permiso = COD_PERMISO) THEN
    SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'El permiso no existe';
  END IF;
  INSERT INTO acceso (NOMBRE_USUARIO, COD_PERMISO) VALUES (NOMBRE_USUARIO, COD_PERMISO);
END //
DELIMITER ;
