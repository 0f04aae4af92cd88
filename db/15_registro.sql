-- Registro de actividades: los procedimientos que guardan documentos (guías, facturas, notas, envíos) escriben
-- una fila con CALL registrar('acción', 'documento'); el usuario es el login que los llama.
SET sql_mode = 'MSSQL';

CREATE TABLE IF NOT EXISTS registro (
  cod_registro bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
  usuario varchar(30) NOT NULL,
  fecha datetime NOT NULL,
  accion varchar(100) NOT NULL,
  documento varchar(100) NULL
);

DROP PROCEDURE IF EXISTS registrar;
DELIMITER //
CREATE PROCEDURE registrar(accion varchar(100), documento varchar(100))
BEGIN
  INSERT INTO registro (usuario, fecha, accion, documento)
  VALUES (SUBSTRING_INDEX(USER(), '@', 1), NOW(), accion, documento);
END //
DELIMITER ;
