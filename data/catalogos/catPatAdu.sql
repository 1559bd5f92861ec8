-- Customs offices with their brokers' licences per year, in their plainest form.
CREATE TABLE patAdu (pa_aduana TEXT, pa_patente TEXT, pa_ejer INT);
INSERT INTO patAdu VALUES ('24','3420',2026),('24','3420',2025),('47','1234',2026),('16','5678',2026);
