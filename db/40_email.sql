-- Tokens OAuth2 de las cuentas de correo del programa (Util.Email): una fila por cuenta, escrita al iniciar
-- sesión y al renovar; "Restablecer logins de emails" las borra todas. rol_ventas la alcanza por Ventas.*.
SET sql_mode = 'MSSQL';

CREATE TABLE IF NOT EXISTS email_token (
  usuario varchar(100) NOT NULL PRIMARY KEY,
  access_token varchar(2048) NOT NULL,
  refresh_token varchar(512) NULL,
  expira datetime NOT NULL
);
