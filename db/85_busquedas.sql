-- Búsquedas e información: registro de actividades (G_Registro) y vistas del Centro de Búsquedas.
SET sql_mode = 'MSSQL';

CREATE OR REPLACE VIEW getRegistro AS
SELECT r.cod_registro AS [Código Registro], r.usuario AS [Usuario], r.fecha AS [Fecha], r.accion AS [Acción],
       r.documento AS [Documento]
FROM registro r;

-- Productos vendidos: una fila por línea con producto de una guía vigente (BD_Estadistica.getProductosVendidos y
-- su totalizado) o de una factura vigente (getProductosVendidosFactura).
CREATE OR REPLACE VIEW getProductosVendidos AS
SELECT g.cod_empresa AS [Código Empresa], e.nombre_fantasia AS [Empresa Emisora],
       CONCAT(e.rut, '-', e.dv) AS [Rut Empresa Emisora], d.cod_producto AS [Código Producto], d.producto AS [Producto],
       d.descripcion AS [Descripción], d.tamano AS [Tamaño], d.unidad_medida AS [Unidad Medida],
       d.cantidad AS [Cantidad Producto], d.precio_unitario AS [Precio Unitario], d.precio_lista AS [Precio Lista],
       g.cod_guia AS [Código Guía], g.numero_guia AS [Número Guía], g.fecha AS [Fecha Guía],
       g.razon_social_cliente AS [Cliente], CONCAT(g.rut_cliente, '-', g.dv_cliente) AS [Rut Cliente]
FROM detalle_guia d JOIN guia_despacho g ON g.cod_guia = d.cod_guia JOIN empresa e ON e.cod_empresa = g.cod_empresa
WHERE g.vigente = 1 AND d.cod_producto IS NOT NULL;

CREATE OR REPLACE VIEW getProductosVendidosFactura AS
SELECT f.cod_empresa AS [Código Empresa], e.nombre_fantasia AS [Empresa Emisora],
       CONCAT(e.rut, '-', e.dv) AS [Rut Empresa Emisora], d.cod_producto AS [Código Producto], p.producto AS [Producto],
       d.descripcion AS [Descripción], d.tamano AS [Tamaño], d.unidad_medida AS [Unidad Medida],
       d.cantidad AS [Cantidad Producto], d.precio_neto AS [Precio Unitario], f.cod_factura AS [Código Factura],
       f.numero_factura AS [Número Factura], f.fecha AS [Fecha Factura], f.razon_social_cliente AS [Cliente],
       CONCAT(f.rut_cliente, '-', f.dv_cliente) AS [Rut Cliente]
FROM detalle_factura d JOIN factura f ON f.cod_factura = d.cod_factura JOIN empresa e ON e.cod_empresa = f.cod_empresa
LEFT JOIN producto p ON p.cod_producto = d.cod_producto
WHERE f.vigente = 1 AND d.cod_producto IS NOT NULL;
