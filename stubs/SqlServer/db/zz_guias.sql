-- Datos de partida de db/50_guias.sql en las otras bases: productos en Produccion (sincroProducto los mantiene vigentes).
USE Produccion;
SET sql_mode = 'MSSQL';

INSERT IGNORE INTO producto (cod_producto, nombre, marca, tipo_producto, merma, impuesto) VALUES
  (1001, 'Aceite de oliva', 'Demo', 'Abarrote', 0, 0),
  (1002, 'Arroz grado 1', 'Demo', 'Abarrote', 0, 0),
  (1003, 'Jugo de naranja', 'Demo', 'Bebida', 0, 10);

INSERT IGNORE INTO formato (cod_formato, cod_producto, descripcion, tamano, unidad_medida, medida_popular, peso_bruto,
  embalaje, unidades_embalaje) VALUES
  (1001, 1001, 'Botella vidrio', 1.00, 'LT', '1 L', 1.20, 'Caja', 12),
  (1002, 1002, 'Bolsa', 5.00, 'KG', '5 Kg', 5.05, 'Saco', 6),
  (1003, 1003, 'Caja tetra', 200.00, 'CC', '200 cc', 0.22, 'Pack', 24);

-- El cliente de partida como contribuyente electrónico, para que reciba por correo sus guías electrónicas.
USE DatosComunes;
INSERT IGNORE INTO contribuyente_electronico (rut, dv, razon_social, numero_resolucion, fecha_resolucion, email_intercambio)
VALUES (77777777, '7', 'Comercial Los Andes SpA', '0', '2014-08-22', 'dte@losandes.example');
