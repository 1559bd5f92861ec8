-- Catalogue c_Moneda in its plainest form: the currency, its decimals, its allowed variation (%).
CREATE TABLE monedas (mon_clave TEXT PRIMARY KEY, mon_decimal INT, mon_variacion INT);
INSERT INTO monedas VALUES ('MXN',2,0),('USD',2,35),('EUR',2,35),('CAD',2,35),('GBP',2,35),('CHF',2,35),('JPY',0,35),
 ('CNY',2,35),('BRL',2,35),('ARS',2,35),('CLP',0,35),('COP',2,35),('PEN',2,35),('GTQ',2,35),('XXX',0,0);
