-- Catalogue c_ClaveProdServ in its plainest form: the keys the programs use.
CREATE TABLE prodServ (cp_clave TEXT PRIMARY KEY);
INSERT INTO prodServ VALUES ('01010101'),('84111505'),('84111506'),('78101800'),('14111500'),('43211500'),('80111600');
