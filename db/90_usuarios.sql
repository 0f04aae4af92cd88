-- Logins del programa = usuarios de MariaDB, con el rol rol_ventas como rol por omisión.
-- Otro login: CREATE USER 'nombre'@'%' IDENTIFIED BY '...'; GRANT rol_ventas TO 'nombre'@'%';
-- SET DEFAULT ROLE rol_ventas FOR 'nombre'@'%'; más su fila en usuario y sus permisos en acceso.
SET sql_mode = 'MSSQL';

-- Las cuentas anónimas de la instalación ocultarían los logins 'nombre'@'%' desde este equipo.
DELIMITER //
BEGIN NOT ATOMIC
  FOR a IN (SELECT u.Host AS h FROM mysql.global_priv u WHERE u.User = '') DO
    EXECUTE IMMEDIATE CONCAT('DROP USER ''''@', QUOTE(a.h));
  END FOR;
END //
DELIMITER ;

CREATE ROLE IF NOT EXISTS rol_ventas;
GRANT SELECT, INSERT, UPDATE, DELETE, EXECUTE ON Ventas.* TO rol_ventas;
GRANT SELECT ON Compras.* TO rol_ventas;
GRANT SELECT ON Produccion.* TO rol_ventas;
GRANT SELECT ON DatosComunes.* TO rol_ventas;

-- Usuario para probar el programa (ventas / ventas) con todos los permisos de menú.
CREATE USER IF NOT EXISTS 'ventas'@'%' IDENTIFIED BY 'ventas';
GRANT rol_ventas TO 'ventas'@'%';
SET DEFAULT ROLE rol_ventas FOR 'ventas'@'%';

INSERT IGNORE INTO usuario (nombre_usuario, nombre_completo, administrador, jefe, ventas, facturas)
VALUES ('ventas', 'Usuario de ventas', 1, 0, 1, 1);
INSERT IGNORE INTO acceso (NOMBRE_USUARIO, COD_PERMISO) SELECT 'ventas', p.cod_permiso FROM permiso p;
