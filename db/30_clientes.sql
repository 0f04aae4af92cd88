-- Ventas: clientes, sucursales, puntos de consumo, listas de precio, productos, precios y unidades.
--
-- getPrecioProductos(@codLista) es una función de tabla en SQL Server. Aquí es la vista getPrecioProductos, una fila
-- por producto y lista, cuya primera columna es el parámetro ([Código Lista]); el stand-in traduce
--   from getPrecioProductos(<arg>)  →  from (select * from getPrecioProductos where [Código Lista] <=> <arg>) getPrecioProductos
SET sql_mode = 'MSSQL';

-- Texto de fecha es-CL (dd-MM-yyyy [H:mm:ss]) o ISO → datetime; NULL si viene vacío.
DROP FUNCTION IF EXISTS fechaTexto;
CREATE FUNCTION fechaTexto(t varchar(40)) RETURNS datetime DETERMINISTIC
RETURN CASE WHEN t IS NULL OR TRIM(t) = '' THEN NULL
  ELSE COALESCE(STR_TO_DATE(TRIM(t), '%d-%m-%Y %H:%i:%s'), STR_TO_DATE(TRIM(t), '%d-%m-%Y'),
                STR_TO_DATE(TRIM(t), '%d/%m/%Y %H:%i:%s'), STR_TO_DATE(TRIM(t), '%d/%m/%Y'),
                STR_TO_DATE(TRIM(t), '%Y-%m-%d %H:%i:%s'), STR_TO_DATE(TRIM(t), '%Y-%m-%d')) END;

CREATE TABLE IF NOT EXISTS lista_precio (
  cod_lista int NOT NULL AUTO_INCREMENT PRIMARY KEY,
  descripcion varchar(50) NOT NULL,
  vigente boolean NOT NULL DEFAULT 1,
  UNIQUE KEY uq_lista_descripcion (descripcion)
);

CREATE TABLE IF NOT EXISTS cliente (
  cod_cliente int NOT NULL AUTO_INCREMENT PRIMARY KEY,
  cod_lista int NULL,
  rut int NOT NULL,
  dv char(1) NOT NULL,
  razon_social varchar(100) NOT NULL,
  giro varchar(100) NULL,
  nombre_fantasia varchar(100) NULL,
  direccion_facturacion varchar(100) NULL,
  comuna_facturacion varchar(50) NULL,
  ciudad_facturacion varchar(50) NULL,
  telefono varchar(20) NULL,
  email varchar(100) NULL,
  factor_precio decimal(4,3) NULL,
  vigente boolean NOT NULL DEFAULT 1,
  UNIQUE KEY uq_cliente_rut (rut),
  CONSTRAINT fk_cliente_lista FOREIGN KEY (cod_lista) REFERENCES lista_precio (cod_lista)
);

CREATE TABLE IF NOT EXISTS sucursal (
  cod_sucursal int NOT NULL AUTO_INCREMENT PRIMARY KEY,
  cod_cliente int NOT NULL,
  nombre_sucursal varchar(100) NOT NULL,
  direccion varchar(100) NULL,
  comuna varchar(50) NULL,
  telefono1 varchar(20) NULL,
  telefono2 varchar(20) NULL,
  fax varchar(20) NULL,
  email varchar(100) NULL,
  vigente boolean NOT NULL DEFAULT 1,
  UNIQUE KEY uq_sucursal_nombre (cod_cliente, nombre_sucursal),
  CONSTRAINT fk_sucursal_cliente FOREIGN KEY (cod_cliente) REFERENCES cliente (cod_cliente)
);

CREATE TABLE IF NOT EXISTS punto_consumo (
  cod_punto int NOT NULL AUTO_INCREMENT PRIMARY KEY,
  cod_cliente int NOT NULL,
  nombre varchar(100) NOT NULL,
  direccion varchar(100) NULL,
  comuna varchar(50) NULL,
  observacion varchar(200) NULL,
  vigente boolean NOT NULL DEFAULT 1,
  UNIQUE KEY uq_punto_nombre (cod_cliente, nombre),
  CONSTRAINT fk_punto_cliente FOREIGN KEY (cod_cliente) REFERENCES cliente (cod_cliente)
);

CREATE TABLE IF NOT EXISTS unidad_medida (
  unidad_medida varchar(20) NOT NULL PRIMARY KEY,
  descripcion varchar(50) NOT NULL
);

INSERT IGNORE INTO unidad_medida (unidad_medida, descripcion) VALUES
  ('UN', 'Unidad'), ('KG', 'Kilogramo'), ('GR', 'Gramo'), ('LT', 'Litro'), ('CC', 'Centímetro cúbico'), ('ML', 'Mililitro');

CREATE TABLE IF NOT EXISTS conversion (
  unidad_medida varchar(20) NOT NULL,
  uni_unidad_medida varchar(20) NOT NULL,
  Operando char(1) NOT NULL,
  Factor decimal(17,5) NOT NULL,
  PRIMARY KEY (unidad_medida, uni_unidad_medida),
  CONSTRAINT fk_conversion_desde FOREIGN KEY (unidad_medida) REFERENCES unidad_medida (unidad_medida),
  CONSTRAINT fk_conversion_hasta FOREIGN KEY (uni_unidad_medida) REFERENCES unidad_medida (unidad_medida)
);

INSERT IGNORE INTO conversion (unidad_medida, uni_unidad_medida, Operando, Factor) VALUES
  ('GR', 'KG', '/', 1000), ('CC', 'LT', '/', 1000), ('ML', 'LT', '/', 1000);

-- Productos de venta (un formato de Produccion cada uno), copiados por sincroProducto.
CREATE TABLE IF NOT EXISTS producto (
  cod_producto int NOT NULL PRIMARY KEY,
  producto varchar(100) NOT NULL,
  descripcion varchar(100) NULL,
  marca varchar(100) NULL,
  tipo_producto varchar(20) NULL,
  tamano decimal(10,2) NOT NULL,
  unidad_medida varchar(20) NOT NULL,
  medida_popular varchar(10) NULL,
  peso_bruto decimal(10,2) NULL,
  merma decimal(8,6) NULL,
  impuesto decimal(5,2) NULL,
  embalaje varchar(20) NULL,
  unidades_embalaje int NULL,
  vigente boolean NOT NULL DEFAULT 1
);

CREATE TABLE IF NOT EXISTS precio (
  cod_producto int NOT NULL,
  cod_lista int NOT NULL,
  descripcion varchar(100) NULL,
  precio decimal(10,2) NOT NULL,
  fecha_precio datetime NULL,
  PRIMARY KEY (cod_producto, cod_lista),
  CONSTRAINT fk_precio_producto FOREIGN KEY (cod_producto) REFERENCES producto (cod_producto),
  CONSTRAINT fk_precio_lista FOREIGN KEY (cod_lista) REFERENCES lista_precio (cod_lista) ON DELETE CASCADE
);

CREATE OR REPLACE VIEW getClientes AS
SELECT c.cod_cliente AS [Código Cliente], c.cod_lista AS [Código Lista], l.descripcion AS [Lista Precios],
       c.razon_social AS [Razón Social], c.giro AS [Giro], c.nombre_fantasia AS [Nombre Fantasía], c.rut AS [Rut],
       c.dv AS [Dv], c.direccion_facturacion AS [Dirección Facturación], c.comuna_facturacion AS [Comuna Facturación],
       c.ciudad_facturacion AS [Ciudad Facturación], c.telefono AS [Teléfono], c.email AS [Email],
       c.factor_precio AS [Factor Precio], c.vigente AS [Vigente]
FROM cliente c LEFT JOIN lista_precio l ON l.cod_lista = c.cod_lista;

CREATE OR REPLACE VIEW getSucursales AS
SELECT s.cod_sucursal AS [Código Sucursal], s.cod_cliente AS [Código Cliente], s.nombre_sucursal AS [Nombre Sucursal],
       s.direccion AS [Dirección], s.comuna AS [Comuna], s.telefono1 AS [Teléfono1], s.telefono2 AS [Teléfono2],
       s.fax AS [Fax], s.email AS [Email], s.vigente AS [Vigente]
FROM sucursal s;

-- Cada cliente con cada sucursal vigente; [Código Sucursal] es NULL para el cliente sin sucursales.
CREATE OR REPLACE VIEW getClienteSucursal AS
SELECT c.cod_cliente AS [Código Cliente], c.razon_social AS [Razón Social], c.nombre_fantasia AS [Nombre Fantasía],
       c.rut AS [Rut], c.dv AS [Dv], c.giro AS [Giro], c.cod_lista AS [Código Lista], l.descripcion AS [Lista Precios],
       c.factor_precio AS [Factor Precio], c.direccion_facturacion AS [Dirección Facturación],
       c.comuna_facturacion AS [Comuna Facturación], c.ciudad_facturacion AS [Ciudad Facturación],
       c.telefono AS [Teléfono], c.email AS [Email], s.cod_sucursal AS [Código Sucursal],
       s.nombre_sucursal AS [Nombre Sucursal], s.direccion AS [Dirección Sucursal], s.comuna AS [Comuna Sucursal],
       c.vigente AS [Vigente]
FROM cliente c
LEFT JOIN lista_precio l ON l.cod_lista = c.cod_lista
LEFT JOIN sucursal s ON s.cod_cliente = c.cod_cliente AND s.vigente = 1;

CREATE OR REPLACE VIEW getPuntoConsumo AS
SELECT p.cod_punto AS [Código Punto], p.cod_cliente AS [Código Cliente], c.razon_social AS [Razón Social],
       p.nombre AS [Nombre Punto], p.direccion AS [Dirección], p.comuna AS [Comuna], p.observacion AS [Observación],
       p.vigente AS [Vigente]
FROM punto_consumo p JOIN cliente c ON c.cod_cliente = p.cod_cliente;

CREATE OR REPLACE VIEW getListasPrecio AS
SELECT l.cod_lista AS [Código Lista], l.descripcion AS [Descripción Lista], l.vigente AS [Vigente]
FROM lista_precio l;

CREATE OR REPLACE VIEW getProductos AS
SELECT p.cod_producto AS [Código Producto], p.producto AS [Producto], p.descripcion AS [Descripción], p.marca AS [Marca],
       p.tipo_producto AS [Tipo Producto], p.tamano AS [Tamaño], p.unidad_medida AS [Unidad Medida],
       p.medida_popular AS [Medida Popular], p.peso_bruto AS [Peso Bruto], p.merma AS [Merma], p.impuesto AS [Impuesto],
       p.embalaje AS [Embalaje], p.unidades_embalaje AS [Unidades Embalaje], p.vigente AS [Vigente],
       CAST(NULL AS char(20)) AS [Código Cookchill]
FROM producto p;

CREATE OR REPLACE VIEW getPrecioProductos AS
SELECT pr.cod_lista AS [Código Lista], pr.cod_producto AS [Código Producto], l.descripcion AS [Lista Precio],
       p.producto AS [Producto], pr.descripcion AS [Descripción], p.tipo_producto AS [Tipo Producto],
       p.tamano AS [Tamaño], p.unidad_medida AS [Unidad Medida], pr.precio AS [Precio], pr.fecha_precio AS [Fecha Precio],
       p.medida_popular AS [Medida Popular], p.peso_bruto AS [Peso Bruto], p.merma AS [Merma], p.impuesto AS [Impuesto],
       p.vigente AS [Vigente]
FROM precio pr
JOIN producto p ON p.cod_producto = pr.cod_producto
JOIN lista_precio l ON l.cod_lista = pr.cod_lista;

-- @opcion: Insertar, Actualizar/Guardar, Anular (deja de estar vigente), Eliminar.
DROP PROCEDURE IF EXISTS setCliente;
DELIMITER //
CREATE PROCEDURE setCliente(COD_CLIENTE decimal(5,0), RAZON_SOCIAL varchar(100), GIRO varchar(100),
  NOMBRE_FANTASIA varchar(100), RUT varchar(12), DV varchar(1), DIRECCION_FACTURACION varchar(100),
  COMUNA_FACTURACION varchar(50), CIUDAD_FACTURACION varchar(50), TELEFONO varchar(20), EMAIL varchar(100),
  FACTOR_PRECIO decimal(4,3), VIGENTE boolean, DESCRIPCION_LISTA varchar(50), opcion varchar(20))
BEGIN
  DECLARE v_lista int;
  IF opcion = 'Eliminar' THEN
    DELETE FROM cliente WHERE cliente.cod_cliente = COD_CLIENTE;
  ELSEIF opcion = 'Anular' THEN
    UPDATE cliente c SET c.vigente = 0 WHERE c.cod_cliente = COD_CLIENTE;
  ELSEIF opcion IN ('Insertar', 'Actualizar', 'Guardar') THEN
    IF NULLIF(DESCRIPCION_LISTA, '') IS NOT NULL THEN
      SET v_lista = (SELECT l.cod_lista FROM lista_precio l WHERE l.descripcion = DESCRIPCION_LISTA);
      IF v_lista IS NULL THEN
        SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'La lista de precios del cliente no existe';
      END IF;
    END IF;
    IF opcion = 'Insertar' OR COD_CLIENTE IS NULL THEN
      INSERT INTO cliente (cod_cliente, cod_lista, rut, dv, razon_social, giro, nombre_fantasia, direccion_facturacion,
        comuna_facturacion, ciudad_facturacion, telefono, email, factor_precio, vigente)
      VALUES (COD_CLIENTE, v_lista, CAST(RUT AS UNSIGNED), DV, RAZON_SOCIAL, GIRO, NOMBRE_FANTASIA, DIRECCION_FACTURACION,
        COMUNA_FACTURACION, CIUDAD_FACTURACION, TELEFONO, EMAIL, FACTOR_PRECIO, COALESCE(VIGENTE, 1));
    ELSE
      IF NOT EXISTS (SELECT 1 FROM cliente c WHERE c.cod_cliente = COD_CLIENTE) THEN
        SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'El cliente no existe';
      END IF;
      UPDATE cliente c SET c.cod_lista = v_lista, c.rut = CAST(RUT AS UNSIGNED), c.dv = DV, c.razon_social = RAZON_SOCIAL,
        c.giro = GIRO, c.nombre_fantasia = NOMBRE_FANTASIA, c.direccion_facturacion = DIRECCION_FACTURACION,
        c.comuna_facturacion = COMUNA_FACTURACION, c.ciudad_facturacion = CIUDAD_FACTURACION, c.telefono = TELEFONO,
        c.email = EMAIL, c.factor_precio = FACTOR_PRECIO, c.vigente = COALESCE(VIGENTE, c.vigente)
      WHERE c.cod_cliente = COD_CLIENTE;
    END IF;
  ELSE
    SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'Opción no válida para el cliente';
  END IF;
END //
DELIMITER ;

-- exec dbo.setSucursal @codSu,@codCl,@nomb,@dir,@com,@tel1,@tel2,@fax,@email,@vig,@opcion (posicional).
DROP PROCEDURE IF EXISTS setSucursal;
DELIMITER //
CREATE PROCEDURE setSucursal(codSu decimal(6,0), codCl decimal(5,0), nomb varchar(100), dir varchar(100), com varchar(50),
  tel1 varchar(20), tel2 varchar(20), fax varchar(20), email varchar(100), vig boolean, opcion varchar(20))
BEGIN
  IF opcion = 'Eliminar' THEN
    DELETE FROM sucursal WHERE sucursal.cod_sucursal = codSu;
  ELSEIF opcion = 'Anular' THEN
    UPDATE sucursal s SET s.vigente = 0 WHERE s.cod_sucursal = codSu;
  ELSEIF opcion = 'Insertar' OR (opcion IN ('Actualizar', 'Guardar') AND codSu IS NULL) THEN
    INSERT INTO sucursal (cod_sucursal, cod_cliente, nombre_sucursal, direccion, comuna, telefono1, telefono2, fax, email, vigente)
    VALUES (codSu, codCl, nomb, dir, com, tel1, tel2, fax, email, COALESCE(vig, 1));
  ELSEIF opcion IN ('Actualizar', 'Guardar') THEN
    IF NOT EXISTS (SELECT 1 FROM sucursal s WHERE s.cod_sucursal = codSu) THEN
      SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'La sucursal no existe';
    END IF;
    UPDATE sucursal s SET s.cod_cliente = codCl, s.nombre_sucursal = nomb, s.direccion = dir, s.comuna = com,
      s.telefono1 = tel1, s.telefono2 = tel2, s.fax = fax, s.email = email, s.vigente = COALESCE(vig, s.vigente)
    WHERE s.cod_sucursal = codSu;
  ELSE
    SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'Opción no válida para la sucursal';
  END IF;
END //
DELIMITER ;

-- @VIGENTE llega como texto ('True'/'False').
DROP PROCEDURE IF EXISTS setPuntoConsumo;
DELIMITER //
CREATE PROCEDURE setPuntoConsumo(COD_PUNTO decimal(5,0), COD_CLIENTE decimal(5,0), NOMBRE varchar(100),
  DIRECCION varchar(100), COMUNA varchar(50), OBSERVACION varchar(200), VIGENTE varchar(5), opcion varchar(20))
BEGIN
  DECLARE v_vig boolean DEFAULT CASE WHEN VIGENTE IS NULL THEN NULL WHEN VIGENTE IN ('True', '1') THEN 1 ELSE 0 END;
  IF opcion = 'Eliminar' THEN
    DELETE FROM punto_consumo WHERE punto_consumo.cod_punto = COD_PUNTO;
  ELSEIF opcion = 'Anular' THEN
    UPDATE punto_consumo p SET p.vigente = 0 WHERE p.cod_punto = COD_PUNTO;
  ELSEIF opcion = 'Insertar' OR (opcion IN ('Actualizar', 'Guardar') AND COD_PUNTO IS NULL) THEN
    INSERT INTO punto_consumo (cod_punto, cod_cliente, nombre, direccion, comuna, observacion, vigente)
    VALUES (COD_PUNTO, COD_CLIENTE, NOMBRE, DIRECCION, COMUNA, OBSERVACION, COALESCE(v_vig, 1));
  ELSEIF opcion IN ('Actualizar', 'Guardar') THEN
    IF NOT EXISTS (SELECT 1 FROM punto_consumo p WHERE p.cod_punto = COD_PUNTO) THEN
      SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'El punto de consumo no existe';
    END IF;
    UPDATE punto_consumo p SET p.cod_cliente = COD_CLIENTE, p.nombre = NOMBRE, p.direccion = DIRECCION,
      p.comuna = COMUNA, p.observacion = OBSERVACION, p.vigente = COALESCE(v_vig, p.vigente)
    WHERE p.cod_punto = COD_PUNTO;
  ELSE
    SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'Opción no válida para el punto de consumo';
  END IF;
END //
DELIMITER ;

-- @opcion: Insertar, Actualizar/Guardar (renombrar o retirar con @VIGENTE=0), Eliminar (con sus precios).
DROP PROCEDURE IF EXISTS setListaPrecio;
DELIMITER //
CREATE PROCEDURE setListaPrecio(COD_LISTA decimal(10,0), DESCRIPCION varchar(50), VIGENTE boolean, opcion varchar(20))
BEGIN
  IF opcion = 'Eliminar' THEN
    DELETE FROM lista_precio WHERE lista_precio.cod_lista = COD_LISTA;
  ELSEIF opcion = 'Insertar' OR (opcion IN ('Actualizar', 'Guardar') AND COD_LISTA IS NULL) THEN
    INSERT INTO lista_precio (cod_lista, descripcion, vigente) VALUES (COD_LISTA, DESCRIPCION, COALESCE(VIGENTE, 1));
  ELSEIF opcion IN ('Actualizar', 'Guardar') THEN
    IF NOT EXISTS (SELECT 1 FROM lista_precio l WHERE l.cod_lista = COD_LISTA) THEN
      SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'La lista de precios no existe';
    END IF;
    UPDATE lista_precio l SET l.descripcion = DESCRIPCION, l.vigente = COALESCE(VIGENTE, l.vigente)
    WHERE l.cod_lista = COD_LISTA;
  ELSE
    SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'Opción no válida para la lista de precios';
  END IF;
END //
DELIMITER ;

-- @opcion: Guardar (precio del producto en la lista) o Eliminar. @FECHA_PRECIO es texto de fecha es-CL.
DROP PROCEDURE IF EXISTS setPrecioProducto;
DELIMITER //
CREATE PROCEDURE setPrecioProducto(COD_PRODUCTO decimal(8,0), COD_LISTA decimal(10,0), DESCRIPCION varchar(100),
  PRECIO decimal(10,2), FECHA_PRECIO varchar(40), opcion varchar(20))
BEGIN
  DECLARE v_msg varchar(200);
  IF opcion = 'Eliminar' THEN
    DELETE FROM precio WHERE precio.cod_producto = COD_PRODUCTO AND precio.cod_lista = COD_LISTA;
  ELSEIF opcion = 'Guardar' THEN
    IF PRECIO IS NULL THEN
      SET v_msg = CONCAT('Debe ingresar el precio del producto ', COALESCE(COD_PRODUCTO, ''));
      SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = v_msg;
    END IF;
    INSERT INTO precio (cod_producto, cod_lista, descripcion, precio, fecha_precio)
    VALUES (COD_PRODUCTO, COD_LISTA, NULLIF(DESCRIPCION, ''), PRECIO, COALESCE(fechaTexto(FECHA_PRECIO), NOW()))
    ON DUPLICATE KEY UPDATE descripcion = VALUES(descripcion), precio = VALUES(precio), fecha_precio = VALUES(fecha_precio);
  ELSE
    SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'Opción no válida para el precio';
  END IF;
END //
DELIMITER ;

-- Copia una lista (por descripción) con sus precios en una lista nueva.
DROP PROCEDURE IF EXISTS clonarLista;
DELIMITER //
CREATE PROCEDURE clonarLista(lista varchar(50), listaNueva varchar(50))
BEGIN
  DECLARE v_origen int;
  DECLARE v_nueva int;
  SET v_origen = (SELECT l.cod_lista FROM lista_precio l WHERE l.descripcion = lista);
  IF v_origen IS NULL THEN
    SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'La lista de precios a clonar no existe';
  END IF;
  IF NULLIF(TRIM(listaNueva), '') IS NULL THEN
    SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'Debe indicar el nombre de la lista nueva';
  END IF;
  INSERT INTO lista_precio (descripcion, vigente) VALUES (TRIM(listaNueva), 1);
  SET v_nueva = LAST_INSERT_ID();
  INSERT INTO precio (cod_producto, cod_lista, descripcion, precio, fecha_precio)
  SELECT p.cod_producto, v_nueva, p.descripcion, p.precio, p.fecha_precio FROM precio p WHERE p.cod_lista = v_origen;
END //
DELIMITER ;

-- Lista consolidada: un producto por fila y una columna de precio por lista vigente.
DROP PROCEDURE IF EXISTS getSuperListaPrecio;
DELIMITER //
CREATE PROCEDURE getSuperListaPrecio()
BEGIN
  DECLARE v_columnas text;
  SET SESSION group_concat_max_len = 1000000;
  SELECT GROUP_CONCAT(CONCAT(', MAX(CASE WHEN pr.cod_lista = ', l.cod_lista, ' THEN pr.precio END) AS `',
                             REPLACE(l.descripcion, '`', '``'), '`') ORDER BY l.descripcion SEPARATOR '')
    INTO v_columnas FROM lista_precio l WHERE l.vigente = 1;
  SET @sql_superlista = CONCAT('SELECT p.cod_producto AS [Código Producto], p.producto AS [Producto], ',
    'p.tamano AS [Tamaño], p.unidad_medida AS [Unidad Medida]', COALESCE(v_columnas, ''),
    ' FROM producto p JOIN precio pr ON pr.cod_producto = p.cod_producto JOIN lista_precio l ON l.cod_lista = pr.cod_lista',
    ' WHERE p.vigente = 1 AND l.vigente = 1 GROUP BY p.cod_producto, p.producto, p.tamano, p.unidad_medida',
    ' ORDER BY p.producto, p.tamano');
  PREPARE st FROM @sql_superlista;
  EXECUTE st;
  DEALLOCATE PREPARE st;
END //
DELIMITER ;

-- Búsqueda de @buscarTermino en todas las columnas de la vista @tabla. @vigente, @filtrosAdicionales y @orderBy
-- son fragmentos SQL ya traducidos por el stand-in (@vigente es ' and Vigente=1' o '').
DROP PROCEDURE IF EXISTS BuscarCualquierColumna;
DELIMITER //
CREATE PROCEDURE BuscarCualquierColumna(buscarTermino varchar(200), tabla varchar(64), vigente varchar(200),
  filtrosAdicionales text, top200 boolean, orderBy text)
BEGIN
  DECLARE v_condicion text;
  SET SESSION group_concat_max_len = 1000000;
  SELECT GROUP_CONCAT(CONCAT('CAST(`', REPLACE(c.COLUMN_NAME, '`', '``'), '` AS char) LIKE ',
                             QUOTE(CONCAT('%', COALESCE(buscarTermino, ''), '%')))
                      ORDER BY c.ORDINAL_POSITION SEPARATOR ' OR ')
    INTO v_condicion
  FROM information_schema.COLUMNS c
  WHERE c.TABLE_SCHEMA = DATABASE() AND c.TABLE_NAME = tabla;
  IF v_condicion IS NULL THEN
    SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'La tabla de búsqueda no existe';
  END IF;
  SET @sql_buscar = CONCAT('SELECT * FROM `', tabla, '` WHERE (', v_condicion, ') ', COALESCE(vigente, ''), ' ',
    COALESCE(filtrosAdicionales, ''), ' ', COALESCE(orderBy, ''), IF(top200, ' LIMIT 200', ''));
  PREPARE st FROM @sql_buscar;
  EXECUTE st;
  DEALLOCATE PREPARE st;
END //
DELIMITER ;

-- Copia productos y formatos del sistema de producción (base Produccion): un producto de venta por formato.
-- Los que ya no están en Produccion dejan de estar vigentes.
DROP PROCEDURE IF EXISTS sincroProducto;
DELIMITER //
CREATE PROCEDURE sincroProducto()
BEGIN
  INSERT INTO producto (cod_producto, producto, descripcion, marca, tipo_producto, tamano, unidad_medida, medida_popular,
    peso_bruto, merma, impuesto, embalaje, unidades_embalaje, vigente)
  SELECT f.cod_formato, p.nombre, f.descripcion, p.marca, p.tipo_producto, f.tamano, f.unidad_medida, f.medida_popular,
    f.peso_bruto, p.merma, p.impuesto, f.embalaje, f.unidades_embalaje, p.vigente AND f.vigente
  FROM Produccion.formato f JOIN Produccion.producto p ON p.cod_producto = f.cod_producto
  ON DUPLICATE KEY UPDATE producto = VALUES(producto), descripcion = VALUES(descripcion), marca = VALUES(marca),
    tipo_producto = VALUES(tipo_producto), tamano = VALUES(tamano), unidad_medida = VALUES(unidad_medida),
    medida_popular = VALUES(medida_popular), peso_bruto = VALUES(peso_bruto), merma = VALUES(merma),
    impuesto = VALUES(impuesto), embalaje = VALUES(embalaje), unidades_embalaje = VALUES(unidades_embalaje),
    vigente = VALUES(vigente);
  UPDATE producto v SET v.vigente = 0
  WHERE NOT EXISTS (SELECT 1 FROM Produccion.formato f WHERE f.cod_formato = v.cod_producto);
END //
DELIMITER ;
