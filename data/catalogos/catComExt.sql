-- Tariff fractions with their unit and validity, in their plainest form.
CREATE TABLE fracciones (frac_num TEXT PRIMARY KEY, frac_um TEXT, frac_inicia TEXT, frac_fin TEXT);
INSERT INTO fracciones VALUES ('8471300100','06','2020-12-28',NULL),('4820100100','01','2020-12-28','2100-01-01');
