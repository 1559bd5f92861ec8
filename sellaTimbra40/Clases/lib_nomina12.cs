/*
 * Holds fixed code catalogs for payroll receipt fields: bank, resource origin, pay frequency,
 * contract type, deduction, overtime type, disability type, workday type, payroll type, other
 * payment, perception, regime and job risk. Each catalog is a static array of "key|description"
 * strings, and each has a matching validation method and description method. Both kinds of method
 * walk their array in order, split each entry at '|', compare the first part with the given key by
 * exact string equality, and stop at the first match. The only shared state is the static arrays,
 * and no call order is required; bancos_vigencia adds a date rule for three bank keys on top of
 * the bank catalog.
 */
using System;
using System.IO.Compression;
using System.Xml.Serialization;


namespace sellaTimbra40.Clases
{
    /// <summary>
    /// Has no members of its own and only encloses Nomina12, so callers reach every lookup as
    /// lib_nomina12.Nomina12.member.
    /// </summary>
    public class lib_nomina12
    {
        
        /// <summary>
        /// Every member is static, so the catalogs are shared process-wide and the lookups need no
        /// instance.
        /// </summary>
        public class Nomina12
        {
            /// <summary>
            /// Returns true when some entry in bancos has exactly cve as its key part. It does not
            /// trim, pad or change case, so "12" is rejected even though "012" is present.
            /// </summary>
            public static bool bancos_valida(string cve)
            {
                // Declared outside the loop and overwritten for each entry; only the entry
                // currently being compared is kept.
                string[] valor = null;
                foreach (string objeto in bancos)
                {
                    // Each bank entry has exactly one '|', so index 0 is the key and index 1 is
                    // the name.
                    valor = objeto.Split(new char[] { '|' });
                    // String equality here is ordinal and case-sensitive. A null cve equals no
                    // key, so the loop runs to the end and the method returns false instead of
                    // throwing.
                    if (cve == valor[0]) return true;
                }
                // Reached only after every entry has been compared without a match.
                return false;
            }
            /// <summary>
            /// Checks only the date rule, not whether the key is in the catalog. An unknown key
            /// such as "999" returns true, so callers need bancos_valida as well to accept a bank
            /// code.
            /// </summary>
            public static bool bancos_vigencia(string cve,DateTime f)
            {
                // The literal list holds the keys that bancos names IXE, ING and WAL-MART. Every
                // other key skips the date test and falls through to true.
                if (lib_q.Q.dentro(cve, "032,116,134"))
                {
                     // IXE
                     // ING
                     // WAL-MART
                    if (f > new DateTime(2017,08,13)) return false;
                }
                // Reached for every key outside the three-key list, and for those three keys when
                // f is not later than the cutoff. Because the test is strict, an f exactly at the
                // cutoff instant returns true, while one second later returns false. DateTime
                // comparison looks only at ticks, so the Kind of f does not affect the result.
                return true;
            }
            /// <summary>
            /// Returns the name part of the first entry whose key equals cve. For example, "014"
            /// gives "SANTANDER" and "072" gives "BANORTE/IXE", because only '|' splits, never '/'.
            /// </summary>
            public static string bancos_desc(string cve)
            {
                string[] valor = null;
                foreach (string objeto in bancos)
                {
                    valor = objeto.Split(new char[] { '|' });
                    if (cve == valor[0]) return valor[1];
                }
                // No entry has an empty name, so an empty result can only mean the key was not
                // found.
                return "";
            }


            /// <summary>
            /// Keys in this catalog are two uppercase letters, so "IP" passes but "ip" or " IP"
            /// fails, because no case folding or trimming is done.
            /// </summary>
            public static bool origen_recurso_valida(string cve)
            {
                string[] valor = null;
                foreach (string objeto in origen_recurso)
                {
                    valor = objeto.Split(new char[] { '|' });
                    if (cve == valor[0]) return true;
                }
                return false;
            }

            /// <summary>
            /// Same walk as origen_recurso_valida, but returns the text after '|'. For example,
            /// "IM" gives "Ingresos mixtos", and an unknown key gives "".
            /// </summary>
            public static string origen_recurso_desc(string cve)
            {
                string[] valor = null;
                foreach (string objeto in origen_recurso)
                {
                    valor = objeto.Split(new char[] { '|' });
                    if (cve == valor[0]) return valor[1];
                }
                return "";
            }

            /// <summary>
            /// Keys are two-digit strings with a leading zero, so "04" is accepted and "4" is not.
            /// The catch-all entry uses "99", not "11", after "10".
            /// </summary>
            public static bool periodicidad_valida(string cve)
            {
                string[] valor = null;
                foreach (string objeto in periodicidad)
                {
                    valor = objeto.Split(new char[] { '|' });
                    if (cve == valor[0]) return true;
                }
                return false;
            }
            /// <summary>
            /// Returns the description of the first matching key. For example, "99" gives
            /// "OtraPeriodicidad" and "07" gives "Unidad_obra", with the underscore kept as stored.
            /// </summary>
            public static string periodicidad_desc(string cve)
            {
                string[] valor = null;
                foreach (string objeto in periodicidad)
                {
                    valor = objeto.Split(new char[] { '|' });
                    if (cve == valor[0]) return valor[1];
                }
                return "";
            }

            /// <summary>
            /// Accepts the two-digit keys "01" to "10" plus "99". Any other string, including null
            /// or "", returns false after the full walk.
            /// </summary>
            public static bool tipoContrato_valida(string cve)
            {
                string[] valor = null;
                
                foreach (string objeto in tipoContrato)
                {
                    valor = objeto.Split(new char[] { '|' });
                    if (cve == valor[0]) return true;
                }
                return false;
            }

            /// <summary>
            /// Returns the description of a contract key, or "" when no entry matches. For example,
            /// "10" gives "Jubilación, pensión, retiro"; the commas stay in the text because only
            /// '|' is a separator.
            /// </summary>
            public static string tipoContrato_desc(string cve)
            {
                string[] valor = null;
                foreach (string objeto in tipoContrato)
                {
                    valor = objeto.Split(new char[] { '|' });
                    if (cve == valor[0]) return valor[1];
                }
                return "";
            }

            /// <summary>
            /// Uses the same first-match walk as the other validations, written with a braced
            /// block; it returns true as soon as the key part of an entry equals cve.
            /// </summary>
            public static bool deduccion_valida(string cve)
            {
                string[] valor = null;
                foreach (string objeto in deduccion)
                {
                    valor = objeto.Split(new char[] { '|' });
                    // The comparison is exact, so three digits are required: "002" matches and "2"
                    // does not.
                    if (cve == valor[0])
                    {
                        return true;
                    }
                }
                return false;
            }
            /// <summary>
            /// Returns the deduction description. For example, "002" gives "ISR" and "101" gives
            /// "ISR Retenido de ejercicio anterior"; a miss gives "".
            /// </summary>
            public static string deduccion_desc(string cve)
            {
                string[] valor = null;
                foreach (string objeto in deduccion)
                {
                    valor = objeto.Split(new char[] { '|' });
                    if (cve == valor[0]) return valor[1];
                }
                return "";
            }
            /// <summary>
            /// Checks the overtime-type key against three entries. The array order is not the order
            /// of the descriptions' meaning, but lookups do not depend on order because each key
            /// appears once.
            /// </summary>
            public static bool tipoHoras_valida(string cve)
            {
                string[] valor = null;
                foreach (string objeto in tipoHoras)
                {
                    valor = objeto.Split(new char[] { '|' });
                    if (cve == valor[0]) return true;
                }
                return false;
            }
            /// <summary>
            /// Returns the overtime-type description. For example, "03" gives "Simples", "01" gives
            /// "Dobles", and an unknown key gives "".
            /// </summary>
            public static string tipoHoras_desc(string cve)
            {
                string[] valor = null;
                foreach (string objeto in tipoHoras)
                {
                    valor = objeto.Split(new char[] { '|' });
                    if (cve == valor[0]) return valor[1];
                }
                return "";
            }
            /// <summary>
            /// Accepts only the four two-digit disability keys "01" to "04". The walk stops at the
            /// first match, so a matched key costs at most four splits.
            /// </summary>
            public static bool tipoIncapacidad_valida(string cve)
            {
                string[] valor = null;
                foreach (string objeto in tipoIncapacidad)
                {
                    valor = objeto.Split(new char[] { '|' });
                    if (cve == valor[0]) return true;
                }
                return false;
            }
            /// <summary>
            /// Returns the disability-type description. For example, "03" gives "Maternidad", and
            /// an unknown key gives "".
            /// </summary>
            public static string tipoIncapacidad_desc(string cve)
            {
                string[] valor = null;
                foreach (string objeto in tipoIncapacidad)
                {
                    valor = objeto.Split(new char[] { '|' });
                    if (cve == valor[0]) return valor[1];
                }
                return "";
            }
            /// <summary>
            /// Accepts "01" to "08" and "99"; anything between them, such as "09", returns false.
            /// </summary>
            public static bool tipoJornada_valida(string cve)
            {
                string[] valor = null;
                foreach (string objeto in tipoJornada)
                {
                    valor = objeto.Split(new char[] { '|' });
                    if (cve == valor[0]) return true;
                }
                return false;
            }
            /// <summary>
            /// Returns the workday-type description. For example, "99" gives "OtraJornada" and "04"
            /// gives "Por hora".
            /// </summary>
            public static string tipoJornada_desc(string cve)
            {
                string[] valor = null;
                foreach (string objeto in tipoJornada)
                {
                    valor = objeto.Split(new char[] { '|' });
                    if (cve == valor[0]) return valor[1];
                }
                return "";
            }
            /// <summary>
            /// Keys here are single uppercase letters, so "O" and "E" pass, while the digit "0" or
            /// a lowercase "o" fails.
            /// </summary>
            public static bool tipoNomina_valida(string cve)
            {
                string[] valor = null;
                foreach (string objeto in tipoNomina)
                {
                    valor = objeto.Split(new char[] { '|' });
                    if (cve == valor[0]) return true;
                }
                return false;
            }
            /// <summary>
            /// Returns the payroll-type description. For example, "E" gives "Nómina
            /// extraordinaria", and an unknown key gives "".
            /// </summary>
            public static string tipoNomina_desc(string cve)
            {
                string[] valor = null;
                foreach (string objeto in tipoNomina)
                {
                    valor = objeto.Split(new char[] { '|' });
                    if (cve == valor[0]) return valor[1];
                }
                return "";
            }
            /// <summary>
            /// Accepts the keys "001" to "009" and "999". Every key has three digits, so "9" or
            /// "99" returns false.
            /// </summary>
            public static bool tipoOtroPago_valida(string cve)
            {
                string[] valor = null;
                foreach (string objeto in tipoOtroPago)
                {
                    valor = objeto.Split(new char[] { '|' });
                    if (cve == valor[0]) return true;
                }
                return false;
            }
            /// <summary>
            /// Returns the other-payment description. Some descriptions contain periods and
            /// parentheses, and they are returned whole because the split is only at '|'.
            /// </summary>
            public static string tipoOtroPago_desc(string cve)
            {
                string[] valor = null;
                foreach (string objeto in tipoOtroPago)
                {
                    valor = objeto.Split(new char[] { '|' });
                    if (cve == valor[0]) return valor[1];
                }
                return "";
            }
            /// <summary>
            /// Perception keys are three digits and not contiguous. For example, "007", "008",
            /// "016" and "040" are absent, so this method returns false for them even though
            /// neighbouring keys pass.
            /// </summary>
            public static bool tipoPercepcion_valida(string cve)
            {
                string[] valor = null;
                foreach (string objeto in tipoPercepcion)
                {
                    valor = objeto.Split(new char[] { '|' });
                    if (cve == valor[0]) return true;
                }
                return false;
            }
            /// <summary>
            /// Returns the perception description. For example, "019" gives "Horas extra", and the
            /// double space inside the "001" description is returned as stored.
            /// </summary>
            public static string tipoPercepcion_desc(string cve)
            {
                string[] valor = null;
                foreach (string objeto in tipoPercepcion)
                {
                    valor = objeto.Split(new char[] { '|' });
                    if (cve == valor[0]) return valor[1];
                }
                return "";
            }
            /// <summary>
            /// The regime catalog has no "01" entry, so "01" returns false while "02" to "13" and
            /// "99" return true.
            /// </summary>
            public static bool tipoRegimen_valida(string cve)
            {
                string[] valor = null;
                foreach (string objeto in tipoRegimen)
                {
                    valor = objeto.Split(new char[] { '|' });
                    if (cve == valor[0]) return true;
                }
                return false;
            }
            /// <summary>
            /// Returns the regime description. For example, "03" gives "Jubilados", and an unknown
            /// key gives "".
            /// </summary>
            public static string tipoRegimen_desc(string cve)
            {
                string[] valor = null;
                foreach (string objeto in tipoRegimen)
                {
                    valor = objeto.Split(new char[] { '|' });
                    if (cve == valor[0]) return valor[1];
                }
                return "";
            }
            /// <summary>
            /// Job-risk keys are not zero-padded: "1" to "5" match, but "01" does not. The key "99"
            /// is the only two-character one.
            /// </summary>
            public static bool riesgoPuesto_valida(string cve)
            {
                string[] valor = null;
                foreach (string objeto in riesgoPuesto)
                {
                    valor = objeto.Split(new char[] { '|' });
                    if (cve == valor[0]) return true;
                }
                return false;
            }
            /// <summary>
            /// Returns the job-risk description. For example, "3" gives "Clase III" and "99" gives
            /// "No Aplica".
            /// </summary>
            public static string riesgoPuesto_desc(string cve)
            {
                string[] valor = null;
                foreach (string objeto in riesgoPuesto)
                {
                    valor = objeto.Split(new char[] { '|' });
                    if (cve == valor[0]) return valor[1];
                }
                return "";
            }

            /// <summary>
            /// Bank catalog read by bancos_valida and bancos_desc. Keys are three-digit strings.
            /// Two keys, 623 and 649, share the name SKANDIA, so a name does not identify a single
            /// key. The field is public and not readonly, so every lookup reads whatever array it
            /// holds at call time.
            /// </summary>
            public static string[] bancos = new string[] {
                    "002|BANAMEX",
                    "006|BANCOMEXT",
                    "009|BANOBRAS",
                    "012|BBVA BANCOMER",
                    "014|SANTANDER",
                    "019|BANJERCITO",
                    "021|HSBC",
                    "030|BAJIO",
                    "032|IXE",
                    "036|INBURSA",
                    "037|INTERACCIONES",
                    "042|MIFEL",
                    "044|SCOTIABANK",
                    "058|BANREGIO",
                    "059|INVEX",
                    "060|BANSI",
                    "062|AFIRME",
                    "072|BANORTE/IXE",
                    "102|THE ROYAL BANK",
                    "103|AMERICAN EXPRESS",
                    "106|BAMSA",
                    "108|TOKYO",
                    "110|JP MORGAN",
                    "112|BMONEX",
                    "113|VE POR MAS",
                    "116|ING",
                    "124|DEUTSCHE",
                    "126|CREDIT SUISSE",
                    "127|AZTECA",
                    "128|AUTOFIN",
                    "129|BARCLAYS",
                    "130|COMPARTAMOS",
                    "131|BANCO FAMSA",
                    "132|BMULTIVA",
                    "133|ACTINVER",
                    "134|WAL-MART",
                    "135|NAFIN",
                    "136|INTERCAM",
                    "137|BANCOPPEL",
                    "138|ABC CAPITAL",
                    "139|UBS BANK",
                    "140|CONSUBANCO",
                    "141|VOLKSWAGEN",
                    "143|CIBANCO",
                    "145|BBASE",
                    "147|BANKAOOL",
                    "148|PAGATODO",
                    "149|FORJADORES",
                    "150|INMOBILIARIO",
                    "151|DONDÉ",
                    "152|BANCREA",
                    "153|PROGRESO",
                    "154|FINTERRA",
                    "155|ICBC",
                    "156|SABADELL",
                    "157|SHINHAN",
                    "158|MIZUHO BANK",
                    "159|BANK OF CHINA",
                    "160|BANCO S3",
                    "166|BANSEFI",
                    "168|HIPOTECARIA FEDERAL",
                    "600|MONEXCB",
                    "601|GBM",
                    "602|MASARI",
                    "605|VALUE",
                    "606|ESTRUCTURADORES",
                    "607|TIBER",
                    "608|VECTOR",
                    "610|B&B",
                    "614|ACCIVAL",
                    "615|MERRILL LYNCH",
                    "616|FINAMEX",
                    "617|VALMEX",
                    "618|UNICA",
                    "619|MAPFRE",
                    "620|PROFUTURO",
                    "621|CB ACTINVER",
                    "622|OACTIN",
                    "623|SKANDIA",
                    "626|CBDEUTSCHE",
                    "627|ZURICH",
                    "628|ZURICHVI",
                    "629|SU CASITA",
                    "630|CB INTERCAM",
                    "631|CI BOLSA",
                    "632|BULLTICK CB",
                    "633|STERLING",
                    "634|FINCOMUN",
                    "636|HDI SEGUROS",
                    "637|ORDER",
                    "638|AKALA",
                    "640|CB JPMORGAN",
                    "642|REFORMA",
                    "646|STP",
                    "647|TELECOMM",
                    "648|EVERCORE",
                    "649|SKANDIA",
                    "651|SEGMTY",
                    "652|ASEA",
                    "653|KUSPIT",
                    "655|SOFIEXPRESS",
                    "656|UNAGRA",
                    "659|OPCIONES EMPRESARIALES DEL NOROESTE",
                    "670|LIBERTAD",
                    "901|CLS",
                    "902|INDEVAL"
                };

            /// <summary>
            /// Resource-origin catalog read by origen_recurso_valida and origen_recurso_desc. It
            /// has three entries keyed by two-letter codes.
            /// </summary>
            public static string[] origen_recurso = new string[]
                {
                    "IP|Ingresos propios",
                    "IF|Ingreso federales",
                    "IM|Ingresos mixtos"
                };

            /// <summary>
            /// Pay-frequency catalog read by periodicidad_valida and periodicidad_desc. Keys are
            /// two-digit strings, and the descriptions keep underscores as stored.
            /// </summary>
            public static string[] periodicidad = new string[]{
                    "01|Diario",
                    "02|Semanal",
                    "03|Catorcenal",
                    "04|Quincenal",
                    "05|Mensual",
                    "06|Bimestral",
                    "07|Unidad_obra",
                    "08|Comisión",
                    "09|Precio_alzado",
                    "10|Decenal",
                    "99|OtraPeriodicidad"
                    };

            /// <summary>
            /// Contract-type catalog read by tipoContrato_valida and tipoContrato_desc. Keys are
            /// "01" to "10" plus "99".
            /// </summary>
            public static string[] tipoContrato = new string[]
                    {
                        "01|Contrato de trabajo por tiempo indeterminado",
                        "02|Contrato de trabajo para obra determinada",
                        "03|Contrato de trabajo por tiempo determinado",
                        "04|Contrato de trabajo por temporada",
                        "05|Contrato de trabajo sujeto a prueba",
                        "06|Contrato de trabajo con capacitación inicial",
                        "07|Modalidad de contratación por pago de hora laborada",
                        "08|Modalidad de trabajo por comisión laboral",
                        "09|Modalidades de contratación donde no existe relación de trabajo",
                        "10|Jubilación, pensión, retiro",
                        "99|Otro contrato"
                    };

            /// <summary>
            /// Deduction catalog read by deduccion_valida and deduccion_desc. Many descriptions
            /// contain commas, periods and parentheses, which are safe because lookups split only
            /// at '|'; an added entry with a second '|' would have its description cut at that
            /// character.
            /// </summary>
            public static string[] deduccion = new string[]
                    {
                        "001|Seguridad social",
                        "002|ISR",
                        "003|Aportaciones a retiro, cesantía en edad avanzada y vejez",
                        "004|Otros",
                        "005|Aportaciones a Fondo de vivienda",
                        "006|Descuento por incapacidad",
                        "007|Pensión alimenticia",
                        "008|Renta",
                        "009|Préstamos provenientes del Fondo Nacional de la Vivienda para los Trabajadores",
                        "010|Pago por crédito de vivienda",
                        "011|Pago de abonos INFONACOT",
                        "012|Anticipo de salarios",
                        "013|Pagos hechos con exceso al trabajador",
                        "014|Errores",
                        "015|Pérdidas",
                        "016|Averías",
                        "017|Adquisición de artículos producidos por la empresa o establecimiento",
                        "018|Cuotas para la constitución y fomento de sociedades cooperativas y de cajas de ahorro",
                        "019|Cuotas sindicales",
                        "020|Ausencia (Ausentismo)",
                        "021|Cuotas obrero patronales",
                        "022|Impuestos Locales",
                        "023|Aportaciones voluntarias",
                        "024|Ajuste en Gratificación Anual (Aguinaldo) Exento",
                        "025|Ajuste en Gratificación Anual (Aguinaldo) Gravado",
                        "026|Ajuste en Participación de los Trabajadores en las Utilidades PTU Exento",
                        "027|Ajuste en Participación de los Trabajadores en las Utilidades PTU Gravado",
                        "028|Ajuste en Reembolso de Gastos Médicos Dentales y Hospitalarios Exento",
                        "029|Ajuste en Fondo de ahorro Exento",
                        "030|Ajuste en Caja de ahorro Exento",
                        "031|Ajuste en Contribuciones a Cargo del Trabajador Pagadas por el Patrón Exento",
                        "032|Ajuste en Premios por puntualidad Gravado",
                        "033|Ajuste en Prima de Seguro de vida Exento",
                        "034|Ajuste en Seguro de Gastos Médicos Mayores Exento",
                        "035|Ajuste en Cuotas Sindicales Pagadas por el Patrón Exento",
                        "036|Ajuste en Subsidios por incapacidad Exento",
                        "037|Ajuste en Becas para trabajadores y/o hijos Exento",
                        "038|Ajuste en Horas extra Exento",
                        "039|Ajuste en Horas extra Gravado",
                        "040|Ajuste en Prima dominical Exento",
                        "041|Ajuste en Prima dominical Gravado",
                        "042|Ajuste en Prima vacacional Exento",
                        "043|Ajuste en Prima vacacional Gravado",
                        "044|Ajuste en Prima por antigüedad Exento",
                        "045|Ajuste en Prima por antigüedad Gravado",
                        "046|Ajuste en Pagos por separación Exento",
                        "047|Ajuste en Pagos por separación Gravado",
                        "048|Ajuste en Seguro de retiro Exento",
                        "049|Ajuste en Indemnizaciones Exento",
                        "050|Ajuste en Indemnizaciones Gravado",
                        "051|Ajuste en Reembolso por funeral Exento",
                        "052|Ajuste en Cuotas de seguridad social pagadas por el patrón Exento",
                        "053|Ajuste en Comisiones Gravado",
                        "054|Ajuste en Vales de despensa Exento",
                        "055|Ajuste en Vales de restaurante Exento",
                        "056|Ajuste en Vales de gasolina Exento",
                        "057|Ajuste en Vales de ropa Exento",
                        "058|Ajuste en Ayuda para renta Exento",
                        "059|Ajuste en Ayuda para artículos escolares Exento",
                        "060|Ajuste en Ayuda para anteojos Exento",
                        "061|Ajuste en Ayuda para transporte Exento",
                        "062|Ajuste en Ayuda para gastos de funeral Exento",
                        "063|Ajuste en Otros ingresos por salarios Exento",
                        "064|Ajuste en Otros ingresos por salarios Gravado",
                        "065|Ajuste en Jubilaciones, pensiones o haberes de retiro Exento",
                        "066|Ajuste en Jubilaciones, pensiones o haberes de retiro Gravado",
                        "067|Ajuste en Pagos por separación Acumulable",
                        "068|Ajuste en Pagos por separación No acumulable",
                        "069|Ajuste en Jubilaciones, pensiones o haberes de retiro Acumulable",
                        "070|Ajuste en Jubilaciones, pensiones o haberes de retiro No acumulable",
                        "071|Ajuste en Subsidio para el empleo (efectivamente entregado al trabajador)",
                        "072|Ajuste en Ingresos en acciones o títulos valor que representan bienes Exento",
                        "073|Ajuste en Ingresos en acciones o títulos valor que representan bienes Gravado",
                        "074|Ajuste en Alimentación Exento",
                        "075|Ajuste en Alimentación Gravado",
                        "076|Ajuste en Habitación Exento",
                        "077|Ajuste en Habitación Gravado",
                        "078|Ajuste en Premios por asistencia",
                        "079|Ajuste en Pagos distintos a los listados y que no deben considerarse como ingreso por sueldos, salarios o ingresos asimilados.",
                        "080|Ajuste en Viáticos no comprobados",
                        "081|Ajuste en Viáticos anticipados",
                        "082|Ajuste en Fondo de ahorro Gravado",
                        "083|Ajuste en Caja de ahorro Gravado",
                        "084|Ajuste en Prima de Seguro de vida Gravado",
                        "085|Ajuste en Seguro de Gastos Médicos Mayores Gravado",
                        "086|Ajuste en Subsidios por incapacidad Gravado",
                        "087|Ajuste en Becas para trabajadores y/o hijos Gravado",
                        "088|Ajuste en Seguro de retiro Gravado",
                        "089|Ajuste en Vales de despensa Gravado",
                        "090|Ajuste en Vales de restaurante Gravado",
                        "091|Ajuste en Vales de gasolina Gravado",
                        "092|Ajuste en Vales de ropa Gravado",
                        "093|Ajuste en Ayuda para renta Gravado",
                        "094|Ajuste en Ayuda para artículos escolares Gravado",
                        "095|Ajuste en Ayuda para anteojos Gravado",
                        "096|Ajuste en Ayuda para transporte Gravado",
                        "097|Ajuste en Ayuda para gastos de funeral Gravado",
                        "098|Ajuste a ingresos asimilados a salarios gravados",
                        "099|Ajuste a ingresos por sueldos y salarios gravados",
                        "100|Ajuste en Viáticos exentos",
                        "101|ISR Retenido de ejercicio anterior",
                        "102|Ajuste a pagos por gratificaciones, primas, compensaciones, recomensas, otros a exTrabajadores jubilacion parcialidades gravados",
                        "103|Ajuste a pagos que se realicen a extrabajadores que obtengan una jubilación en parcialidades derivados de la ejecución de una resolución judicial o de un laudo gravados",
                        "104|Ajuste a pagos que se realicen a extrabajadores que obtengan una jubilación en parcialidades derivados de la ejecución de una resolución judicial o de un laudo exentos",
                        "105|Ajuste a pagos que se realicen a extrabajadores que obtengan una jubilación en una sola exhibición derivados de la ejecución de una resolución judicial o de un laudo gravados",
                        "106|Ajuste a pagos que se realicen a extrabajadores que obtengan una jubilación en una sola exhibición derivados de la ejecución de una resolución judicial o de un laudo exentos",
                        "107|Ajuste al SubsidioCausado"
                    };

            /// <summary>
            /// Overtime-type catalog read by tipoHoras_valida and tipoHoras_desc. It has three
            /// two-digit keys.
            /// </summary>
            public static string[] tipoHoras = new string[] {
                            "01|Dobles",
                            "02|Triples",
                            "03|Simples"
                    };

            /// <summary>
            /// Disability-type catalog read by tipoIncapacidad_valida and tipoIncapacidad_desc. It
            /// has four two-digit keys.
            /// </summary>
            public static string[] tipoIncapacidad = new string[] {
                            "01|Riesgo de trabajo",
                            "02|Enfermedad en general",
                            "03|Maternidad",
                            "04|Licencia por cuidados médicos de hijos diagnosticados con cáncer"
                    };

            /// <summary>
            /// Workday-type catalog read by tipoJornada_valida and tipoJornada_desc. Keys are "01"
            /// to "08" plus "99".
            /// </summary>
            public static string[] tipoJornada = new string[] {
                            "01|Diurna",
                            "02|Nocturna",
                            "03|Mixta",
                            "04|Por hora",
                            "05|Reducida",
                            "06|Continuada",
                            "07|Partida",
                            "08|Por turnos",
                            "99|OtraJornada"
                    };

            /// <summary>
            /// Payroll-type catalog read by tipoNomina_valida and tipoNomina_desc. It is the only
            /// catalog keyed by single letters.
            /// </summary>
            public static string[] tipoNomina = new string[] {
                            "O|Nómina ordinaria",
                            "E|Nómina extraordinaria"
                    };

            /// <summary>
            /// Other-payment catalog read by tipoOtroPago_valida and tipoOtroPago_desc. Keys are
            /// "001" to "009" plus "999".
            /// </summary>
            public static string[] tipoOtroPago = new string[] {
                            "001|Devolución de ISR",
                            "002|Subsidio efectivamente entregado al trabajador",
                            "003|Viáticos",
                            "004|Aplicación de saldo a favor por compensación anual",
                            "005|Reintegro de ISR retenido en exceso de ejercicio anterior (siempre que no haya sido enterado al SAT).",
                            "006|Alimentos en bienes (Servicios de comedor y comida) Art 94 último párrafo LISR",
                            "007|ISR ajustado por subsidio",
                            "008|Subsidio efectivamente entregado que no correspondía (Aplica sólo cuando haya ajuste al cierre de mes en relación con el Apéndice 7 de la guía de llenado de nómina)",
                            "009|Reembolso de descuentos efectuados para el crédito de vivienda.",
                            "999|Pagos distintos a los listados y que no deben considerarse como ingreso por sueldos, salarios o ingresos asimilados"
                    };

            /// <summary>
            /// Perception catalog read by tipoPercepcion_valida and tipoPercepcion_desc. Keys
            /// increase but skip values, so only listed keys validate. Adding a key means adding an
            /// entry here in "key|description" form.
            /// </summary>
            public static string[] tipoPercepcion = new string[] {
                            "001|Sueldos, Salarios  Rayas y Jornales",
                            "002|Gratificación Anual (Aguinaldo)",
                            "003|Participación de los Trabajadores en las Utilidades PTU",
                            "004|Reembolso de Gastos Médicos Dentales y Hospitalarios",
                            "005|Fondo de Ahorro",
                            "006|Caja de ahorro",
                            "009|Contribuciones a Cargo del Trabajador Pagadas por el Patrón",
                            "010|Premios por puntualidad",
                            "011|Prima de Seguro de vida",
                            "012|Seguro de Gastos Médicos Mayores",
                            "013|Cuotas Sindicales Pagadas por el Patrón",
                            "014|Subsidios por incapacidad",
                            "015|Becas para trabajadores y/o hijos",
                            "019|Horas extra",
                            "020|Prima dominical",
                            "021|Prima vacacional",
                            "022|Prima por antigüedad",
                            "023|Pagos por separación",
                            "024|Seguro de retiro",
                            "025|Indemnizaciones",
                            "026|Reembolso por funeral",
                            "027|Cuotas de seguridad social pagadas por el patrón",
                            "028|Comisiones",
                            "029|Vales de despensa",
                            "030|Vales de restaurante",
                            "031|Vales de gasolina",
                            "032|Vales de ropa",
                            "033|Ayuda para renta",
                            "034|Ayuda para artículos escolares",
                            "035|Ayuda para anteojos",
                            "036|Ayuda para transporte",
                            "037|Ayuda para gastos de funeral",
                            "038|Otros ingresos por salarios",
                            "039|Jubilaciones, pensiones o haberes de retiro",
                            "044|Jubilaciones, pensiones o haberes de retiro en parcialidades",
                            "045|Ingresos en acciones o títulos valor que representan bienes",
                            "046|Ingresos asimilados a salarios",
                            "047|Alimentación diferentes a los establecidos en el Art 94 último párrafo LISR",
                            "048|habitacion",
                            "049|Premios por asistencia",
                            "050|Viáticos no comprobados",
                            "051|Pagos por gratificaciones,primas,compensaciones,recompensas,otros a exTrabajadores por jubilacion en parcialidades",
                            "052|Pagos que se realizan a exTrabajadores obtengan jubilacion parcialidades derivado ejecucion resolucion judicial o laudo",
                            "053|Pagos que se realizan a exTrabajadores obtengan jubilacion una sola exhibicion derivado ejecucion resolucion judicial o laudo"
                    };

            /// <summary>
            /// Regime catalog read by tipoRegimen_valida and tipoRegimen_desc. Keys start at "02"
            /// and end with "99".
            /// </summary>
            public static string[] tipoRegimen = new string[] {
                            "02|Sueldos (Incluye ingresos señalados en la fracción I del artículo 94 de LISR)",
                            "03|Jubilados",
                            "04|Pensionados",
                            "05|Asimilados Miembros Sociedades Cooperativas Produccion",
                            "06|Asimilados Integrantes Sociedades Asociaciones Civiles",
                            "07|Asimilados Miembros consejos",
                            "08|Asimilados comisionistas",
                            "09|Asimilados Honorarios",
                            "10|Asimilados acciones",
                            "11|Asimilados otros",
                            "12|Jubilaciones",
                            "13|Indemnizacion o Separacion",
                            "99|Otro Regimen"
                    };

            /// <summary>
            /// Job-risk catalog read by riesgoPuesto_valida and riesgoPuesto_desc. Keys are one
            /// digit for the classes and "99" for the not-applicable entry, so callers must pass
            /// them without padding.
            /// </summary>
            public static string[] riesgoPuesto = new string[] {
                            "1|Clase I",
                            "2|Clase II",
                            "3|Clase III",
                            "4|Clase IV",
                            "5|Clase V",
                            "99|No Aplica"
                    };
        }
    }
    
}
