-- Login del atajo Ayuda > Admin (G_Principal.adminToolStripMenuItem_Click, visible solo en el equipo
-- DEV-WORKSTATION): admin en localhost/Ventas con la contraseña que tiene G_Principal, administrador
-- con todos los permisos de menú (como ventas en 90_usuarios.sql).
SET sql_mode = 'MSSQL';

CREATE USER IF NOT EXISTS 'admin'@'%' IDENTIFIED BY '<ADMIN_PASSWORD>';
GRANT rol_ventas TO 'admin'@'%';
SET DEFAULT ROLE rol_ventas FOR 'admin'@'%';

INSERT IGNORE INTO usuario (nombre_usuario, nombre_completo, administrador, jefe, ventas, facturas)
VALUES ('admin', 'Administrador', 1, 0, 1, 1);
INSERT IGNORE INTO acceso (NOMBRE_USUARIO, COD_PERMISO) SELECT 'admin', p.cod_permiso FROM permiso p;
