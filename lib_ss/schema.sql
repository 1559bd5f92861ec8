-- Schema of the tables that ef33gr (016) and lib_reten.Retencion.GrabaGalera/GrabaLocal (026)
-- read and write, in its plainest working form.
CREATE DATABASE IF NOT EXISTS efact33xf CHARACTER SET utf8mb4;
CREATE TABLE IF NOT EXISTS efact33xf.comprobantes (
  cm_id INT AUTO_INCREMENT PRIMARY KEY,
  cm_user VARCHAR(20),
  cm_tipo VARCHAR(5),
  cm_serie VARCHAR(25),
  cm_folio VARCHAR(40),
  cm_fecha DATETIME,
  cm_total DECIMAL(20,6),
  cm_moneda VARCHAR(3),
  cm_emisor_rfc VARCHAR(13),
  cm_receptor_rfc VARCHAR(13),
  cm_emisor_nom VARCHAR(300),
  cm_receptor_nom VARCHAR(300),
  cm_datos TEXT,
  cm_status VARCHAR(2),
  ti_uuid VARCHAR(36),
  ti_fecha DATETIME,
  ti_serie VARCHAR(20),
  ff_factura INT,
  xa_acuse MEDIUMTEXT,
  xa_fecha DATETIME,
  cm_tipo_fact VARCHAR(40)
);
CREATE DATABASE IF NOT EXISTS efact CHARACTER SET utf8mb4;
CREATE TABLE IF NOT EXISTS efact.comprobantes (
  cm_id INT AUTO_INCREMENT PRIMARY KEY,
  cm_emp_id VARCHAR(20),
  cm_tipo VARCHAR(5),
  cm_serie VARCHAR(25),
  cm_folio VARCHAR(40),
  cm_fecha DATETIME,
  cm_total DECIMAL(20,6),
  cm_moneda VARCHAR(3),
  cm_emisor_rfc VARCHAR(13),
  cm_emisor_nom VARCHAR(300),
  cm_receptor_rfc VARCHAR(13),
  cm_receptor_nom VARCHAR(300),
  cm_num_cert VARCHAR(20),
  ti_uuid VARCHAR(36),
  ti_fecha DATETIME,
  ti_serie VARCHAR(20),
  ff_factura INT,
  cm_status VARCHAR(2),
  cm_ip VARCHAR(45),
  cm_tiempo DECIMAL(12,6),
  cm_server VARCHAR(40),
  cm_hash VARCHAR(100)
);
