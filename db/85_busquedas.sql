-- Búsquedas e información: registro de actividades (G_Registro) y vistas del Centro de Búsquedas.
SET sql_mode = 'MSSQL';

CREATE OR REPLACE VIEW getRegistro AS
SELECT r.cod_registro AS [Código Registro], r.usuario AS [Usuario], r.fecha AS [Fecha], r.accion AS [Acción],
       r.documento AS [Documento]
FROM registro r;
