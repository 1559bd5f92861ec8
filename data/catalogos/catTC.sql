-- Exchange rates in their plainest form: currency, rate to MXN, date.
CREATE TABLE tiposcambio (tc_moneda1 TEXT, tc_valor DECIMAL, tc_fecha TEXT);
INSERT INTO tiposcambio VALUES ('USD',17.5000,'2026-12-01'),('EUR',19.2000,'2026-12-01'),('CAD',12.9000,'2026-12-01');
