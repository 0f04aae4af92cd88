-- Productos de partida de db/50_guias.sql, también en Produccion para que sincroProducto los mantenga vigentes.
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
