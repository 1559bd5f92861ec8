-- Product keys with the 8% border VAT rate, in their plainest form.
CREATE TABLE ClaveProdServ_EF (ClaveProdServ TEXT PRIMARY KEY);
INSERT INTO ClaveProdServ_EF VALUES ('43211500'),('80111600');
