/*
 * Turns one pipe-delimited payroll file into one signed CFDI payroll document per employee. It
 * then either writes the documents to disk or sends each one to a stamping web service. Main reads
 * the file in three passes over the same line array: header records up to INI, employee blocks
 * from E01 to F01 until FIN, and then a totals check. Only after that does it generate, sign and
 * stamp. The static flag hay_error is set through err and checked between phases, so every
 * employee problem is logged before the run stops and no XML is produced. Stamping results go to
 * per-receipt .xml, .pdf and .sat files and to a .folios list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using lib_catCfdi33;
using static sellaTimbra40.Clases.lib_certs;
using static sellaTimbra40.Clases.lib_complemento;
using lib_complemento = sellaTimbra40.Clases.lib_complemento;
using lib_q;
using lib_r;
using lib_ef33;
using lib_ef33gen;
using lib_cfdi33Xslt;
using lib_sella;
using lib_wsV5;
using cte_tim5;
using lib_ef33pdf;
using System.Web;

/// <summary>
/// Holds the whole run as static state plus helpers; the fields below are set while the header is
/// read and are then consulted by later phases of Main.
/// </summary>
public class PayrollStamper
{
    /// <summary>
    /// Set to true by err and never cleared, so one failed receipt check blocks XML generation for
    /// the whole file at the checks after parsing and after totals validation.
    /// </summary>
    public static bool hay_error = false;
    /// <summary>
    /// Only the exact value "SI" produces PDFs; the fourth command-line argument replaces it, so
    /// any other text such as "NO" turns PDF output off.
    /// </summary>
    public static string genPdf = "SI";
    /// <summary>
    /// Turned on by a REV header record; when it is on, each employee RFC is checked through
    /// revisa_rfc while the employee blocks are parsed.
    /// </summary>
    public static bool rev_rfc = false;
    /// <summary>
    /// Turned on by an ADD header record; it decides whether per-employee addenda text is wrapped
    /// in a cfdi:Addenda element, or whether an empty one is appended.
    /// </summary>
    public static bool lleva_adenda = false;

    /// <summary>
    /// Takes the input file path, an optional host, an optional output directory and an optional
    /// PDF flag. Every fatal problem is logged and ends the method with a plain return, and the
    /// outer catch turns any unexpected exception into a logged message.
    /// </summary>
    public static void Main(string[] args)
    {
        if (args.Length < 1)
        {
            log("Uso:  norlanor  archivo [host]  [directorio_dejar_xml] [pdf:NO]");
            return;
        }
        // The input path is reused later as the prefix for output and .folios file names, so a
        // path with directories places those files relative to it.
        string arch_enc = args[0];
        if (!File.Exists(arch_enc))
        {
            log("No hay archivo " + arch_enc);
            return;
        }
        // Without a second argument the default test host is used; the balance check further down
        // still runs for it, because it is not the exact host skipped there.
        string host = "pruebas5.stamp-service.example";
        if (args.Length >= 2)
        {
            // A host longer than 8 characters that starts with "10." is used as given, and so is
            // "localhost". Any other word gets the fixed domain suffix appended, so "pruebas"
            // becomes "pruebas" plus that suffix.
            if (args[1].Length > 8
                && args[1].Substring(0, 3) == "10.")
                host = args[1];
            else if (args[1] == "localhost")
                host = args[1];
            else
                host = args[1] + ".stamp-service.example";
        }
        log(host);

        string dir_xml = "";
        if (args.Length >= 3)
        {
            // A slash is appended so the directory can be concatenated directly in front of file
            // names; when no directory is given the value stays empty and files are written
            // relative to the working directory.
            dir_xml = args[2] + "/";
            if (!Directory.Exists(dir_xml))
            {
                log("No existe directorio= " + dir_xml);
                return;
            }
        }

        if (args.Length >= 4)
            genPdf = args[3];

        string RFC = ""; string LR = ""; string RP = ""; string curp2 = "";
        string cer_pem = ""; string key_pem = ""; string llave_pem = ""; string arch_enc2 = "";
        string reg_patronal = ""; string Fecha1 = ""; string Fecha2 = ""; string Fecha3 = ""; string tipo_nom = "";
        string keyPasswd = "";
        string pac1 = ""; string wsUsr = ""; string wsPwd = ""; string result = "";
        decimal gral_tp = 0; decimal gral_td = 0; decimal gral_top = 0;
        int gral_recibos = 0;
        string lugar_exp = ""; string serie = ""; string folio = ""; string obs_nomina = ""; string ext = "";
        DateTime fecha_archivo = DateTime.Now;
        string[] lineas = null;
        byte[] cer = null; byte[] key = null;
        // Receipts are kept in file order; both later loops use a 1-based counter i and read
        // recibos[i - 1], and i also appears in NOTIMBRE file names.
        List<Nomina12> recibos = new List<Nomina12>();
        // Maps an employee number to the text of field 26 of its E01 line; that text later becomes
        // a related-document entry for that employee's CFDI.
        Dictionary<string, string> hs_relacionados = new Dictionary<string, string>();

        string foto = ""; string ext_foto = ""; byte[] bytesFoto = null;

        try
        {

        // The file is read with the system default encoding unless a marker file named
        // ENCODING_UTF8 exists in the working directory; because BOM detection is enabled, a
        // byte-order mark in the file still takes precedence.
        var codigo = Encoding.Default;
        if (File.Exists("ENCODING_UTF8"))
            codigo = Encoding.UTF8;
        using (StreamReader sr = new StreamReader(arch_enc, codigo, true))
        {
            arch_enc2 = sr.ReadToEnd();
        }
        if (arch_enc2 == null || arch_enc2 == "")
        {
            log("Archivo " + arch_enc + " esta vacio");
            return;
        }
        // Carriage returns are removed so that files with CRLF and LF line endings split into the
        // same lines.
        arch_enc2 = arch_enc2.Replace("\r", "");
        lineas = arch_enc2.Split('\n');
        // A file with fewer than 10 lines is rejected outright.
        if (lineas == null || lineas.Length < 10)
        {
            log("Archivo " + arch_enc + " invalido");
            return;
        }

        // x holds the current line's fields and y the index of the current line; y starts at -1
        // because it is incremented before the INI test, so after the loop it points at the INI
        // line.
        string[] x = null; int y = -1;
        foreach (string reg in lineas)
        {
            // Lines starting with PVE and WS0 are kept out of the log. Logging depends on wsUsr,
            // which is only known once the WS0 line has been read, so header lines before it are
            // always logged.
            if (wsUsr != "NOTIMBRE" && !reg.StartsWith("PVE") && !reg.StartsWith("WS0"))
              log(reg);
            // Header lines must have at least 4 characters, so a blank line before INI ends the
            // run.
            if (reg.Length < 4)
            {
                log("archivo " + arch_enc + " linea= " + reg + "  invalida");
                return;
            }
            // Header fields are split on '|' and trimmed; a record with fewer fields than its case
            // reads throws an index exception, which is caught by the outer handler.
            x = reg.Split('|');
            for (int k = 0; k < x.Length; k++)
                x[k] = x[k].Trim();
            y++;
            if (x[0] == "INI")
                break;
            // Each header tag fills run-wide values. Any tag not listed, including a detail tag
            // placed before INI, is a format error.
            switch (x[0])
            {
                case "EMP":
                    // RFC is the issuer RFC, compared to the certificate; LR becomes the issuer
                    // name and RP the fiscal regime of every CFDI. pac1 is copied into
                    // RfcPatronOrigen of each receipt.
                    RFC = x[1];
                    LR = x[2];
                    RP = x[3];
                    curp2 = x[4];
                    pac1 = x[5];
                    tipo_nom = x[6];
                    break;
                case "KEY":
                    key_pem = x[1];
                    break;
                case "CER":
                    cer_pem = x[1];
                    break;
                case "PVE":
                    keyPasswd = x[1];
                    break;
                case "WS0":
                    wsUsr = x[1];
                    wsPwd = x[2];
                    break;
                case "NOM":
                    reg_patronal = x[1];
                    Fecha1 = x[2];      // pago
                    Fecha2 = x[3];      // inicial
                    Fecha3 = x[4];      // fin
                    break;
                case "CFD":
                    serie = x[1];
                    folio = x[2];
                    lugar_exp = x[3];
                    // A parsed date of 1 Jan 1900 is treated further down as "no date" and
                    // replaced by the current time.
                    fecha_archivo = R.str_dt2(x[4]);
                    break;
                case "TOT":
                    // These control totals are compared against the count of receipts and the sums
                    // of all receipts once they have been validated.
                    gral_tp = Q.tod(x[1]);
                    gral_td = Q.tod(x[2]);
                    gral_recibos = Q.toi(x[3]);
                    gral_top = Q.tod(x[4]);
                    break;
                case "OBS":
                    obs_nomina = x[1];
                    break;
                case "REV":
                    rev_rfc = true;
                    break;
                case "ADD":
                    lleva_adenda = true;
                    break;
                default:
                    log("Error en formato archivo");
                    return;
            }
        } // fin foreach

        // If INI was never found, y ends on the last line read, which is not "INI|", so this
        // reports the missing INI.
        if (lineas[y] != "INI|")
        {
            log("Error formato archivo , no viene INI  " + lineas[y]);
            return;
        }
        if (!File.Exists(cer_pem))
        {
            log("No hay archivo " + cer_pem);
            return;
        }
        if (!File.Exists(key_pem))
        {
            log("No hay archivo " + key_pem);
            return;
        }
        // Both files must exist and read as non-empty; the key bytes are decrypted only after the
        // certificate has passed its checks.
        cer = R.file_bytes(cer_pem);
        if (cer == null || cer.Length <= 0)
        {
            log("Error al leer archivo " + cer_pem);
            return;
        }
        key = R.file_bytes(key_pem);
        if (key == null || key.Length <= 0)
        {
            log("Error al leer archivo " + key_pem);
            return;
        }
        if (keyPasswd == "")
        {
            log("No hay Contrasena de archivo KEY");
            return;
        }
        if (wsUsr == "" || wsPwd == "")
        {
            log("NO hay Usuario de web service");
            return;
        }
        if (RFC == "" || LR == "" || RP == "")
        {
            log("No vienen registro EMP");
            return;
        }
        // The regime key from EMP must pass the catalog check before anything else about the
        // receipts is examined.
        if( !catCfdi33.RegimenFiscal_valida( RP ))
        {
            log("Regimen CFDI invalido, debe ser clave 3 digitos");
            return;
        }
        // All three NOM dates must be valid; they are the default payment, start and end dates for
        // every receipt.
        if ( !Q.es_fecha( Fecha1) || !Q.es_fecha( Fecha2 ) || !Q.es_fecha(Fecha3))
        {
            log("Error en registro NOM");
            return;
        }
        if (!Q.es_num(folio))
        {
            log("Folio inicial del CFDI debe ser numerico");
            return;
        }
        // folio1 is incremented before each CFDI is built, so an initial folio of 100 gives the
        // first receipt folio 101 and the second 102.
        int folio1 = Q.toi(folio);
        // A TOT count of zero or less is rejected here; later the count must equal the number of
        // E01 blocks that were read.
        if (!(gral_recibos > 0))
        {
            log("Total de recibos de nomina CEROS");
            return;
        }
        if (lugar_exp == "")
        {
            log("Lugar Exp vacio ");
            return;
        }
        // The place of issue must be exactly five digits, for example "01000".
        if (lugar_exp.Length != 5 || !Q.es_num(lugar_exp))
        {
            log("Lugar Expedicion debe ser solo el codigo postal");
            return;
        }
        // A missing CFD date makes every CFDI in this run carry the time of the run.
        if (fecha_archivo == new DateTime(1900, 1, 1))
            fecha_archivo = DateTime.Now;
        DateTime Fpago, Falta, Fbaja;
        Fpago = Q.str_dt(Fecha1);
        Falta = Q.str_dt(Fecha2);
        Fbaja = Q.str_dt(Fecha3);
        // ----------- verificar certificado de sello digital -----------

        string CER_EncodedString = System.Convert.ToBase64String(cer);
        // The Base64 certificate is kept for the whole run and is embedded in every CFDI as
        // cfd.cert.
        if (CER_EncodedString == null ||
            CER_EncodedString == "")
        {
            log("Certificado no se convirtio a Base64");
            return;
        }
        string KEY_EncodedString = System.Convert.ToBase64String(key);
        if (KEY_EncodedString == null ||
            KEY_EncodedString == "")
        {
            log("Certificado KEY no se convirtio a Base64");
            return;
        }
        string certNo = ""; DateTime cerValFrom = default(DateTime), cerValTo = default(DateTime); string serial = "", rfc = "";
        // cert_data returns a non-empty message on failure; certNo later becomes cfd.num_cert of
        // every receipt.
        result = certs.cert_data(CER_EncodedString, out certNo, out cerValTo,
              out cerValFrom, out serial, out rfc);
        if (result != "")
        {
            log("No es Válido Certificado Público, " + result);
            return;
        }
        // result is reset so that every failed date check adds its own line. Each "\\n" produces a
        // backslash followed by n in the logged text, not a line break.
        result = "";
        // A year of 1900 in either validity date is treated as "no date".
        if (cerValTo.Year == 1900)
            result += "Fecha Expiración Certificado inválida \\n";
        if (cerValFrom.Year == 1900)
            result += "Fecha Inicio del Certificado inválida \\n";
        if (cerValFrom > DateTime.Now)
            result += "Fecha Inicio Certificado es futura  "
              + Q.editf(cerValFrom, "aaaa-mm-dd") + " \\n";
        // The certificate must still be valid on the header payment date; for example, a
        // certificate ending before Fpago stops the run.
        if (cerValTo < Fpago)
            result += "Fecha Expiración del Certificado " + Q.editf(cerValTo, "aaaa-mm-dd")
              + " es anterior a fecha a sellar: " + Fpago.ToString() + " \\n";
        if (result != "")
        {
            log(result);
            return;
        }
        // The serial output of cert_data must equal the EMP RFC. The mismatch is tolerated only
        // when the host contains "pruebas.", which the default host does not.
        if (serial != RFC)
        {
            if (!host.Contains("pruebas."))
            {
                log("Certificado no es del RFC Emisor; rfc cert=" + serial + "   rfc emisor=" + RFC + " \\n");
                return;
            }
        }

        // ----------- foto -------
        foto = "./" + RFC + ".jpg";
        // An optional JPG named after the issuer RFC in the working directory is loaded once and
        // passed to every PDF.
        if (File.Exists(foto))
        {
            bytesFoto = R.file_bytes(foto);
            ext_foto = "JPG";
        }

        // The private key is decrypted into PEM once here, and that PEM signs every receipt in the
        // generation loop.
        result = sellaTimbra40.Clases.lib_sella.key_to_pem(key, keyPasswd, out llave_pem);
        if (result != "")
        {
            log("Error desencriptar llave privada " + result);
            return;
        }

        // --- vienen empleados ---
        string total_a_pagar = "";
        // observaciones holds field 26 of the current E01 line and is replaced by each new
        // employee line.
        string observaciones = "";
        // y moves past the INI line so the body loop starts at the first employee line.
        y++;
        for (; y < lineas.Length; y++)
        {
            if (wsUsr != "NOTIMBRE")
                log(lineas[y]);
            // Blank lines are skipped in the body, unlike in the header; a non-blank line shorter
            // than 4 characters makes Substring throw.
            if (lineas[y] == "")
                continue;
            // result keeps this 4-character tag. After the loop it is "FIN|" only when the loop
            // ended at the FIN break, which the check after the loop relies on.
            result = lineas[y].Substring(0, 4);
            if (result == "FIN|")
                break;
            if (result != "E01|")
            {
                log("Archivo invalido secuencia recibos");
                return;
            }
            Nomina12 n1 = new Nomina12();
            x = lineas[y].Split('|');
            // An E01 line needs at least 27 fields, indices 0 to 26, since field 26 is read below.
            if (x.Length < 27)
            {
                log("linea " + lineas[y] + "   invalida, no tiene 27 campos");
                return;
            }
            // err only logs and sets hay_error without stopping, so every bad field of every
            // employee is reported before the run stops.
            if (!Q.es_num(x[23]))
                err(n1, "Total Percepcion del recibo debe numerico");
            if (!Q.es_num(x[24]))
                err(n1, "Total Deducciones del recibo debe ser numerico");
            if (!Q.es_num(x[25]))
                err(n1, "Total OtrosPagos del recibo debe ser numerico");

            if (x[19] != "" && !Q.es_num(x[19]))
                err(n1, "Salario diario intergrado debe ser numerico");
            if (x[17] != "" && !Q.es_num(x[17]))
                err(n1, "Salario Base Cot Apor debe ser numerico");
            if (x[10] != "" && !Q.es_num(x[10]))
                err(n1, "Banco debe ser una clave numerica");

            // When Dias Pagados is not numeric, nothing else of this E01 is loaded and its detail
            // lines are not consumed. The outer loop then reaches them next and stops with the
            // sequence error.
            if (!Q.es_num(x[7]))
                err(n1, "Dias Pagados debe ser numerico");
            else
            {
                // Header values are copied into each receipt; an N01 detail line can later replace
                // the three dates for this employee only.
                n1.let_recibo = obs_nomina;
                n1.TipoNomina = tipo_nom;
                n1.FechaPago = Fpago;
                n1.FechaInicialPago = Falta;
                n1.FechaFinalPago = Fbaja;
                n1.NumDiasPagados = Q.tod(x[7]);

                n1.EmisorCurp = curp2;
                n1.RegistroPatronal = reg_patronal;
                n1.RfcPatronOrigen = pac1;

                n1.NumEmpleado = x[1];
                n1.nombre = x[2];
                n1.rfc = x[3];
                n1.CURP = x[4];
                n1.TipoRegimen = x[5];
                n1.NumSeguridadSocial = x[6];
                n1.Departamento = x[8];
                n1.CuentaBancaria = x[9];
                n1.Banco = x[10];
                // ant1 holds field 12, which chooses how seniority is written; it is kept so that
                // an N01 line can recompute seniority with the same mode.
                string ant1 = "";
                if (x[11].Trim() != "")
                {
                    // An invalid start date is reported, but it is still parsed and used for
                    // seniority in this pass; hay_error stops the run later.
                    if (!Q.es_fecha(x[11]))
                    {
                        err(n1, "Fecha Inicio relacion Laboral invalida, aaaa-mm-dd");
                    }
                    ant1 = x[12];
                    n1.FechaInicioRelLaboral = Q.str_dt(x[11]);
                    n1.Antiguedad = Calc_Antiguedad(x[12], n1.FechaInicioRelLaboral,
                        n1.FechaFinalPago);
                }
                else
                {
                    // The 1900-01-01 date marks "no employment start date", so the N01 handling
                    // skips recomputing seniority for this receipt.
                    n1.FechaInicioRelLaboral = new DateTime( 1900,1,1);
                    n1.Antiguedad = "";
                }
                n1.Puesto = x[13];
                n1.TipoContrato = x[14];
                n1.TipoJornada = x[15];
                n1.PeriodicidadPago = x[16];
                n1.SalarioBaseCotApor = Q.tod(x[17]);
                n1.RiesgoPuesto = x[18];
                n1.SalarioDiarioIntegrado = Q.tod(x[19]);
                n1.Sindicalizado = x[20];
                // Only the spellings "Si", "SI" and "si" become "Sí", and only "NO" becomes "No";
                // any other value is kept as written.
                if (n1.Sindicalizado == "Si" ||
                    n1.Sindicalizado == "SI" ||
                    n1.Sindicalizado == "si")
                    n1.Sindicalizado = "Sí";
                if (n1.Sindicalizado == "NO")
                    n1.Sindicalizado = "No";
                n1.ClaveEntFed = x[21];
                n1.email = x[22];
                n1.TotalPercepciones = Q.tod(x[23]);
                n1.TotalDeducciones = Q.tod(x[24]);
                n1.TotalOtrosPagos = Q.tod(x[25]);
                observaciones = x[26];

                // These subtotals are zeroed and then recomputed from the detail lines during
                // validation.
                n1.TotalSueldos = 0;
                n1.TotalSeparacionIndemnizacion = 0;
                n1.TotalJubiliacionPensionRetiro = 0;
                n1.Deduc_TotalImpuestosRetenidos = 0;
                n1.Deduc_TotalOtrasDeducciones = 0;

                if (n1.NumEmpleado == "")
                {
                    err(n1, "Numero empleado vacio");
                }
                if (n1.nombre == "")
                {
                    err(n1, "Nombre empleado vacio");
                }
                // A blank RFC is replaced by a fixed 13-character generic RFC, so it passes the
                // length check that follows.
                if ( n1.rfc == "")
                    n1.rfc = "XAXX010101000"; 
                if ( n1.rfc.Length != 13 ) 
                {
                    err(n1, "RFC debe ser de 13 caracteres para persona fisica");
                }

                // The receipt is added even if errors were flagged, so the count check and error
                // messages still cover it; hay_error blocks generation.
                recibos.Add(n1);
                if (observaciones != "")
                {
                    // Dictionary.Add throws when the same employee number appears twice with
                    // observations. The outer catch then ends the run.
                    hs_relacionados.Add(n1.NumEmpleado, observaciones);
                }
                // In NOTIMBRE mode both this summary line and the RFC list check are skipped.
                if( wsUsr != "NOTIMBRE")
                {
                log(n1.NumEmpleado +
                  "   TP=" + n1.TotalPercepciones + "  TD="
                  + n1.TotalDeducciones + "  TOP="
                  + n1.TotalOtrosPagos + " edo="
                  + n1.ClaveEntFed + "  email="
                  + n1.email);
                if (rev_rfc)
                {
                    // revisa_rfc returns 0 when the RFC is found, 1 when it is not, and 3 when the
                    // lookup itself failed, which gets its own message.
                    int rc = revisa_rfc( n1.rfc);
                    if (rc != 0)
                    {
                        result = n1.rfc + " RFC no eta en lista del SAT" ;
                        if (rc == 3)
                            result = "ERR conexion a web service validacion RFC"; 
                        err(n1, result);
                    }
                }
                }
                // The inner loop reads this employee's detail lines up to F01; the outer loop's
                // own y++ then moves past the F01 line. If no F01 follows, indexing past the end
                // throws and the outer catch ends the run.
                y++;
                for (; true; y++)
                {
                    // Detail lines are split but not trimmed, unlike header lines, so spaces
                    // around values stay in the fields.
                    x = lineas[y].Split('|');
                    if (x[0] == "F01")
                        break;
                    // In every case a failed check uses break, which leaves only the switch, so
                    // the bad line is skipped and reading continues with the next detail line.
                    switch (x[0])
                    {
                        case "E04":
                            n1.obs = x[1];
                            break;
                        case "SCO":
                            if (n1.subcontratacion == null)
                                n1.subcontratacion = new List<eSubContratacion12>();
                            eSubContratacion12 su1 = new eSubContratacion12();
                            su1.RfcLabora = x[1];
                            su1.PorcentajeTiempo = Q.tod(x[2]);
                            n1.subcontratacion.Add(su1);
                            break;
                        case "SNC":
                            n1.SNCF_OrigenRecurso = x[1];
                            n1.SNCF_MontoRecursoPropio = Q.tod(x[2]);
                            break;
                        case "P01":
                            if (n1.percepcion == null)
                                n1.percepcion = new List<ePercepcion12>();
                            // Field layout of P01 is type, key, concept, taxed amount, exempt
                            // amount, then optional overtime fields 6 to 9. The key must be 3 to
                            // 15 characters and the concept at most 100.
                            if (!Q.es_num(x[4]))
                            {
                                err(n1, "Percepcion " + x[4] + "  ImporteGravado no es numerico");
                                break;
                            }
                            if (!Q.es_num(x[5]))
                            {
                                err(n1, "Percepcion " + x[5] + "  ImporteExcento no es numerico");
                                break;
                            }
                            if (x[2].Length < 3 || x[2].Length > 15)
                            {
                                err(n1, "Percepcion Clave " +x[2] +"  deber ser 3 caracteres minimo, maximo 15 ");
                                break;
                            }
                            if (x[3].Length > 100)
                            {
                                err(n1, "Percepcion Concepto " + x[3] + "  deber ser maximo 100 caracteres ");
                                break;
                            }
                            if( x[1] == "045")
                            {
                                   err(n1, "Percepcion 045 no se acepta en este programa" );
                                   break;
                            }
                            ePercepcion12 p1 = new ePercepcion12();
                            p1.TipoPercepcion = x[1];
                            p1.Clave = x[2];
                            p1.Concepto = x[3];
                            p1.ImporteGravado = Q.tod(x[4]);
                            p1.ImporteExento = Q.tod(x[5]);
                            n1.percepcion.Add(p1);
                            // Overtime is attached only when field 6 is non-empty; then fields 7
                            // to 9 must exist, or the index exception ends the run.
                            if (x[6] != "")
                            {
                                eHorasExtra12 h1 = new eHorasExtra12();
                                h1.Dias = Q.toi(x[6]);
                                h1.TipoHoras = x[7];
                                h1.HorasExtra = Q.tod(x[8]);
                                h1.ImportePagado = Q.tod(x[9]);
                                if (p1.horasExtra == null)
                                    p1.horasExtra = new List<eHorasExtra12>();
                                p1.horasExtra.Add(h1);
                            }
                            break;
                        case "J01":
                            if (!Q.es_num(x[1]))
                            {
                                err(n1, "Jubilacion: TotalUnaExhibicion no es numerico");
                                break;
                            }
                            if (!Q.es_num(x[2]))
                            {
                                err(n1, "Jubilacion: TotalParcialidad no es numerico");
                                break;
                            }
                            if (!Q.es_num(x[3]))
                            {
                                err(n1, "Jubilacion: MontoDiario no es numerico");
                                break;
                            }
                            if (!Q.es_num(x[4]))
                            {
                                err(n1, "Jubilacion: IngresoAcumulable no es numerico");
                                break;
                            }
                            if (!Q.es_num(x[5]))
                            {
                                err(n1, "Jubilacion: IngresoNoAcumulable no es numerico");
                                break;
                            }
                            // J01 and S01 entries are appended only after all five amounts have
                            // been checked, so a partly valid line adds nothing.
                            if (n1.jubilacion == null)
                                n1.jubilacion = new List<eJubilacionPensionRetiro12>();
                            eJubilacionPensionRetiro12 j1 = new eJubilacionPensionRetiro12();
                            j1.TotalUnaExhibicion = Q.tod(x[1]);
                            j1.TotalParcialidad = Q.tod(x[2]);
                            j1.MontoDiario = Q.tod(x[3]);
                            j1.IngresoAcumulable = Q.tod(x[4]);
                            j1.IngresoNoAcumulable = Q.tod(x[5]);
                            n1.jubilacion.Add(j1);
                            break;
                        case "S01":
                            if (!Q.es_num(x[1]))
                            {
                                err(n1, "Separacion: TotalPagado no es numerico");
                                break;
                            }
                            if (!Q.es_num(x[2]))
                            {
                                err(n1, "Separacion: NumAñosServicio no es numerico");
                                break;
                            }
                            if (!Q.es_num(x[3]))
                            {
                                err(n1, "Separacion: UltimoSueldoMensOrd no es numerico");
                                break;
                            }
                            if (!Q.es_num(x[4]))
                            {
                                err(n1, "Separacion: IngresoAcumulable no es numerico");
                                break;
                            }
                            if (!Q.es_num(x[5]))
                            {
                                err(n1, "Separacion: IngresoNoAcumulable no es numerico");
                                break;
                            }
                            if (n1.separacion == null)
                                n1.separacion = new List<eSeparacionIndemnizacion12>();
                            eSeparacionIndemnizacion12 si1 = new eSeparacionIndemnizacion12();
                            si1.TotalPagado = Q.tod(x[1]);
                            si1.NumAnosServicio = Q.toi(x[2]);
                            si1.UltimoSueldoMensOrd = Q.tod(x[3]);
                            si1.IngresoAcumulable = Q.tod(x[4]);
                            si1.IngresoNoAcumulable = Q.tod(x[5]);
                            n1.separacion.Add(si1);
                            break;
                        // The key length (3 to 15) and the concept length (at most 100) checked
                        // here are the same limits used for perceptions.
                        case "D01":
                            if (!Q.es_num(x[4]))
                            {
                                err(n1, "Deduccion " + x[4] + "  Importe no es numerico");
                                break;
                            }
                            if (x[2].Length < 3 || x[2].Length > 15)
                            {
                                err(n1, "Deduccion Clave " + x[2] + "  deber ser 3 caracteres minimo, maximo 15 ");
                                break;
                            }
                            if (x[3].Length > 100)
                            {
                                err(n1, "Deduccion Concepto " + x[3] + "  deber ser maximo 100 caracteres ");
                                break;
                            }
                            eDeduccion12 dd = new eDeduccion12();
                            dd.TipoDeduccion = x[1];
                            dd.Clave = x[2];
                            dd.Concepto = x[3];
                            dd.Importe = Q.tod(x[4]);
                            if (n1.deduccion == null)
                                n1.deduccion = new List<eDeduccion12>();
                            n1.deduccion.Add(dd);
                            break;
                        case "OTP":
                            if (!Q.es_num(x[4]))
                            {
                                err(n1, "OtroPago " + x[1] + "  importe no es numerico");
                                break;
                            }
                            if (n1.otrosPagos == null)
                                n1.otrosPagos = new List<eOtrosPagos12>();
                            eOtrosPagos12 o1 = new eOtrosPagos12();
                            o1.TipoOtroPago = x[1];
                            o1.Clave = x[2];
                            o1.Concepto = x[3];
                            o1.Importe = Q.tod(x[4]);
                            // Only the exact strings "" and "0" skip the subsidy and balance
                            // nodes; "0.00" still creates a subsidy node whose amount is zero.
                            if (x[5] != "" && x[5] != "0")
                            {
                                o1.subsidio = new List<eSubsidioAlEmpleo12>();
                                eSubsidioAlEmpleo12 s1 = new eSubsidioAlEmpleo12();
                                s1.SubsidioCausado = Q.tod(x[5]);
                                o1.subsidio.Add(s1);
                            }
                            if (x[6] != "" && x[6] != "0")
                            {
                                o1.saldoFavor = new List<eCompensacionSaldosAFavor12>();
                                eCompensacionSaldosAFavor12 s2 = new eCompensacionSaldosAFavor12();
                                s2.SaldoAFavor = Q.tod(x[6]);
                                s2.Ano = Q.toi(x[7]);
                                s2.RemanenteSalFav = Q.tod(x[8]);
                                o1.saldoFavor.Add(s2);
                            }
                            n1.otrosPagos.Add(o1);
                            break;
                        case "I01":
                            if (!Q.es_num(x[1]))
                            {
                                err(n1, "Incapacidad " + x[1] + ", Dias no es numerica");
                                break;
                            }
                            if (!Q.es_num(x[3]))
                            {
                                err(n1, "Incapacidad " + x[3] + ", ImporteMonetario no es numerico");
                                break;
                            }
                            if (n1.incapacidades == null)
                                n1.incapacidades = new List<eIncapacidad12>();
                            eIncapacidad12 i1 = new eIncapacidad12();
                            i1.DiasIncapacidad = Q.toi(x[1]);
                            i1.TipoIncapacidad = x[2];
                            i1.ImporteMonetario = Q.tod(x[3]);
                            // Days of zero or less are rejected, but only after the incapacity
                            // list has been created for this receipt.
                            if (i1.DiasIncapacidad <= 0)
                            {
                                err(n1, "DiasIncapacidad CERO");
                                break;
                            }
                            n1.incapacidades.Add(i1);
                            break;
                        case "N01":
                            string fecPago = x[1];
                            string fecIni = x[2];
                            string fecFin = x[3];
                            if (!Q.es_fecha(fecPago))
                            {
                                err(n1, "FechaPago por Empleado invalida");
                                break;
                            }
                            if (!Q.es_fecha(fecIni))
                            {
                                err(n1, "FechaInicio  por Empleado invalida");
                                break;
                            }
                            if (!Q.es_fecha(fecFin))
                            {
                                err(n1, "FechaFin por Empleado  invalida");
                                break;
                            }
                            // These dates replace the header dates for this employee only.
                            // Seniority is recomputed because it depends on the final payment
                            // date.
                            n1.FechaPago = Q.str_dt(fecPago);
                            n1.FechaInicialPago = Q.str_dt(fecIni);
                            n1.FechaFinalPago = Q.str_dt(fecFin);
                            if (n1.FechaInicioRelLaboral.Year != 1900)
                            {

                                n1.Antiguedad = Calc_Antiguedad(ant1, n1.FechaInicioRelLaboral,
                                  n1.FechaFinalPago);
                            }
                            break;
                        case "OBS":
                            n1.obs = x[1];
                            break;
                        case "ADD":
                            n1.addenda = x[1];
                            break;
                        // An unknown detail tag is logged but not passed to err, so it does not
                        // set hay_error and the line is ignored.
                        default:
                            log("Error numEmp=" + n1.NumEmpleado + " en secuencia registros, " + lineas[y]);
                            break;
                    }  // fin switch
                } // for de empleado
            } // if de registro de empleado
        } // for de todo el archivo
        // Any exit from the body loop other than the FIN break leaves result holding another tag,
        // for example "E01|".
        if (result != "FIN|")
        {
            log("Mal estructura archivo, no termina con FIN");
            return;
        }
        if (hay_error)
        {
            log("Hay errores, no se generan XML");
            return;
        }
        if (!(recibos.Count > 0))
        {
            log("No se cargaron Recibos de Nomina");
            return;
        }
        // The number of E01 blocks must equal the count in TOT; for example, TOT with 10 and 9
        // blocks read stops here.
        if (!(recibos.Count == gral_recibos))
        {
            log("No vienen " + gral_recibos + " Recibos de Nomina, solo hay " + recibos.Count);
            return;
        }
        decimal suma_tp = 0; decimal suma_td = 0; decimal suma_top = 0;
        decimal tmp = 0;
        log("Validando recibos son=" + recibos.Count);
        // The second pass derives each receipt's subtotals from its detail lists and then checks
        // them against the declared E01 totals.
        foreach (Nomina12 n1 in recibos)
        {
            log("empl=" + n1.NumEmpleado + "  " + Q.editf(n1.FechaPago, "aaaa-mm-dd"));
            tmp = 0;
            n1.TotalSueldos = 0;
            n1.TotalSeparacionIndemnizacion = 0;
            n1.TotalJubiliacionPensionRetiro = 0;
            n1.Deduc_TotalImpuestosRetenidos = 0;
            n1.Deduc_TotalOtrasDeducciones = 0;
            if (n1.percepcion != null &&
                n1.percepcion.Count > 0)
            {
                foreach (ePercepcion12 p1 in n1.percepcion)
                {
                    n1.Perc_TotalGravado += p1.ImporteGravado;
                    n1.Perc_TotalExento += p1.ImporteExento;
                    // Perception types 022, 023 and 025 go to separation and 039 and 044 to
                    // retirement, with all others going to TotalSueldos. For example, type 001
                    // with 1000 taxed and 200 exempt adds 1200 to TotalSueldos.
                    if (!Q.dentro(p1.TipoPercepcion, "022,023,025,039,044"))
                    {
                        n1.TotalSueldos += p1.ImporteGravado + p1.ImporteExento;
                        continue;
                    }
                    if (Q.dentro(p1.TipoPercepcion, "022,023,025"))
                        n1.TotalSeparacionIndemnizacion +=
                          p1.ImporteGravado + p1.ImporteExento;
                    if (Q.dentro(p1.TipoPercepcion, "039,044"))
                        n1.TotalJubiliacionPensionRetiro +=
                          p1.ImporteGravado + p1.ImporteExento;
                }
            }
            if (n1.deduccion != null &&
                n1.deduccion.Count > 0)
            {
                foreach (eDeduccion12 d1 in n1.deduccion)
                {
                    // Deduction type 002 counts as withheld taxes; every other type counts as
                    // other deductions.
                    if (d1.TipoDeduccion == "002")
                        n1.Deduc_TotalImpuestosRetenidos += d1.Importe;
                    else
                        n1.Deduc_TotalOtrasDeducciones += d1.Importe;
                }
            }
            if (n1.otrosPagos != null &&
                n1.otrosPagos.Count > 0)
            {
                foreach (eOtrosPagos12 o1 in n1.otrosPagos)
                {
                    tmp += o1.Importe;
                }
            }

            decimal tp_calc1 = n1.TotalSueldos +
                n1.TotalJubiliacionPensionRetiro +
                n1.TotalSeparacionIndemnizacion;
            // For example, 1000 in salaries plus 200 in separation gives 1200, which must equal
            // field 23. The first failed check skips the rest of this receipt, so its amounts are
            // left out of the file sums.
            if (n1.TotalPercepciones != tp_calc1)
            {
                err(n1, " No coinciden total percecpciones con TSueldos+TJubila+TSeparacion" +
                    "   1=" + n1.TotalPercepciones + "   2=" + tp_calc1 + "  " + n1.FechaPago);
                continue;
            }
            tp_calc1 = n1.Perc_TotalGravado + n1.Perc_TotalExento;
            if (n1.TotalPercepciones != tp_calc1)
            {
                err(n1, " No coinciden total percecpciones con Gravado+Exento" +
                    "  1=" + n1.TotalPercepciones + "   2=" + tp_calc1 + "  " + n1.FechaPago);
                continue;
            }
            // The two deduction subtotals must add up to field 24, and the sum of other-payment
            // amounts must equal field 25.
            tp_calc1 = n1.Deduc_TotalOtrasDeducciones + n1.Deduc_TotalImpuestosRetenidos;
            if (n1.TotalDeducciones != tp_calc1)
            {
                err(n1, " No coinciden total deduciones" +
                    "   1=" + n1.TotalDeducciones + "   2=" + tp_calc1 + "  " + n1.FechaPago);
                continue;
            }
            if (n1.TotalOtrosPagos != tmp)
            {
                err(n1, " No coinciden total otrosPagos" +
                    "  1=" + n1.TotalOtrosPagos + "   2=" + tmp + "  " + n1.FechaPago);
                continue;
            }
            suma_tp += n1.TotalPercepciones;
            suma_td += n1.TotalDeducciones;
            suma_top += n1.TotalOtrosPagos;

            // Net pay is perceptions plus other payments minus deductions; for example, 1200 + 0 −
            // 150 gives 1050.
            n1.total_a_pagar = n1.TotalPercepciones + n1.TotalOtrosPagos -
                n1.TotalDeducciones;

            // A non-empty message from CC.valida is treated as a receipt error, just like the
            // total mismatches above.
            result = CC.valida(n1);
            if (result != "")
            {
                err(n1, "" + result + "  " + n1.FechaPago);
                continue;
            }
        } // fin foreach de validacion
        if (hay_error)
        {
            log("Hay errores, no se generan XML");
            return;
        }
        // The sums of the receipts that passed validation must equal the TOT totals exactly, as
        // decimals.
        if (gral_tp != suma_tp)
        {
            log("NO coinciden total Percecpiones con suma de empleados regE00="
              + gral_tp + "   suma=" + suma_tp);
            return;
        }
        if (gral_td != suma_td)
        {
            log("NO coinciden total Deducciones con suma de empleados regE00="
              + gral_td + "   suma=" + suma_td);
            return;
        }
        if (gral_top != suma_top)
        {
            log("NO Coinciden total OtrosPagos con suma de empleados en regE00="
              + gral_top + "   suma=" + suma_top);
            return;
        }
        string cadena_orig = ""; string sello_orig = "";
        eComprobante33 cfd = null;
        string uuid_relac = "";
        string ns_nom = "";
        string ns_sat = "";
        string cadena_timbre_sat = "";
        string metTimbre = "";
        string sello_cfdi = ""; string cert_sat = "";
        // The time of the run, as hhmmss, goes into every output name. arch_fold joins the output
        // directory, input path, file date and time, and ends in "_" so the employee number can
        // follow.
        string fecha_time = Q.editf("hhmmss");
        string arch_fold = dir_xml + arch_enc + "_" + Q.editf( fecha_archivo,"aaaa-mm-dd") 
          + "_" + fecha_time + "_";
        log("Generando XML " + recibos.Count);
        int i;
        // First loop: build, verify, serialize and sign every receipt and keep the signed XML in
        // n1.xml. Stamping happens only after all of them succeed.
        for (i = 1; i <= recibos.Count; i++)
        {
            Nomina12 n1 = recibos[i - 1];
            // A progress line is printed every 500 receipts. With fewer than 500 receipts, each
            // employee number is printed instead.
            if ((i % 500) == 0)
                Console.WriteLine("i=" + i);
            if (recibos.Count < 500)
                Console.WriteLine(n1.NumEmpleado);
            cfd = new eComprobante33();
            cfd.tipo = "N";
            cfd.serie = serie;
            folio1++;
            cfd.folio = folio1.ToString();
            cfd.fecha = fecha_archivo;
            // Payment form, method, currency and use are fixed for all receipts. For example,
            // perceptions 1200, other payments 0 and deductions 150 give subtotal 1200, discount
            // 150 and total 1050.
            cfd.forma_pago = "99";
            cfd.metodo_pago = "PUE";
            cfd.moneda = "MXN";
            cfd.tipo_cambio = 0;
            cfd.subtotal = n1.TotalPercepciones + n1.TotalOtrosPagos;
            cfd.descuento = n1.TotalDeducciones;
            cfd.total = cfd.subtotal - cfd.descuento;
            cfd.emisor_rfc = RFC;
            cfd.emisor_nombre = LR;
            cfd.receptor_rfc = n1.rfc;
            cfd.receptor_nombre = n1.nombre;
            cfd.receptor_UsoCFDI = "P01";
            cfd.lugar_expedicion = lugar_exp;
            cfd.emisor_regimen = RP;
            cfd.observaciones = obs_nomina;

            // Because the dictionary keys are unique, at most one relation of type 04 is added,
            // holding this employee's field 26 text.
            foreach (var kh in hs_relacionados)
            {
                if (kh.Key != n1.NumEmpleado)
                    continue;
                eCfdiRelacionados33 rel1 = new eCfdiRelacionados33();
                rel1.TipoRelacion = "04";
                rel1.lrel.Add(kh.Value);
                cfd.relacionados.Add(rel1);
            }

            cfd.nominas12 = new List<Nomina12>();
            cfd.nominas12.Add(n1);

            // A single concept line carries the whole amount with a fixed product key and unit;
            // its discount equals the deductions.
            eConcepto33 c1 = new eConcepto33();
            c1.partida = 1;
            c1.Cantidad = 1;
            c1.Unidad = "";
            c1.NoIdentificacion = "";
            c1.ClaveProdServ = "84111505";
            c1.ClaveUnidad = "ACT";
            c1.Descripcion = "Pago de n\u00f3mina";
            c1.ValorUnitario = n1.TotalPercepciones + n1.TotalOtrosPagos;
            c1.Importe = c1.ValorUnitario;
            c1.Descuento = n1.TotalDeducciones;
            cfd.conceptos.Add(c1);

            result = ef33gen.verifica(cfd, false);
            if (result != "")
            {
                log("Error Verifica Empleado " + n1.NumEmpleado + "  " + result);
                return;
            }
            cfd.num_cert = certNo;
            cfd.cert = CER_EncodedString;

            // total_a_pagar is reused here to hold the generated XML text; an empty result, or one
            // starting with '@', is treated as a generation error.
            total_a_pagar = ef33gen.genera_xml(cfd);
            if (total_a_pagar == "" || total_a_pagar[0] == '@')
            {
                log("Error genXml Empleado " + n1.NumEmpleado
                  + " al generar xml " + total_a_pagar);
                return;
            }
            // The original string is computed from the XML and signed with the PEM key. The
            // signature bytes are returned in cer, replacing the certificate bytes, whose Base64
            // form is already kept.
            cfd.cadena_orig = cfdi33Xslt.calc_cadena_orig(total_a_pagar, out result);
            if (result != "")
            {
                log("Error CadenaOrig Empleado " + n1.NumEmpleado
                  + " al crear cadena original " + result + "\n");
                return;
            }
            result = Sella.sellar256_pem(System.Text.Encoding.UTF8.GetBytes(cfd.cadena_orig),
              llave_pem, out cer);
            if (result != "")
            {
                log("Error Sellar Empleado " + n1.NumEmpleado + "  Generar Sello Orignal de este CFDI= " + result);
                return;
            }
            try
            {
                sello_orig = System.Convert.ToBase64String(cer);
            }
            catch (Exception e)
            {
                log("Error Sellar Empleado " + n1.NumEmpleado + "  conv a Base64= " + e.ToString());
                return;
            }
            cfd.sello_orig = sello_orig;
            // The seal is placed into an existing empty Sello attribute if there is one; otherwise
            // it is inserted as the first attribute of the cfdi:Comprobante element.
            if (total_a_pagar.Contains("Sello=\""))
            {
                total_a_pagar = total_a_pagar.Replace("Sello=\"\"", "Sello=\"" + sello_orig + "\"");
            }
            else
            {
                total_a_pagar = total_a_pagar.Replace("<cfdi:Comprobante ", "<cfdi:Comprobante Sello=\"" + sello_orig + "\" ");
            }
            n1.xml = total_a_pagar;

            // In NOTIMBRE mode each signed XML is written as RN<time>_<employee>_<i>.xml in the
            // output directory. A valid email adds a leading XML comment with the email and
            // observations, and the loop goes straight to the next receipt.
            if (wsUsr == "NOTIMBRE" && wsPwd == "NOTIMBRE")
            {
                ns_nom = n1.NumEmpleado;
                ext = dir_xml + "RN" + fecha_time + "_" + ns_nom + "_" + (i) + ".xml";
                if (File.Exists(ext))
                {
                    log(ext + " ya existe, se borro y se puso nuevo");
                    File.Delete(ext);
                }
                if (n1.email != "" && R.valida_email(n1.email))
                {
                    string obs_comprob = obs_nomina;
                    if (n1.obs != "")
                        obs_comprob += "@@LF@@" + n1.obs;
                    total_a_pagar = "<!-- |email|" + n1.email + "|obs|" + obs_comprob +
                        "| -->\n" + total_a_pagar;
                }
                byte[] bytesXml = System.Text.Encoding.UTF8.GetBytes(total_a_pagar);
                result = R.saveFile5(ext, bytesXml);
                if (result != "")
                {
                    ns_sat = "Error grabar XML " + ext + "   " + result;
                    log(ns_sat);
                }
                continue;
            }

        } // terminan empleados
        // --- llamar a webservices de timbrado
        if (wsUsr == "NOTIMBRE" && wsPwd == "NOTIMBRE")
            return;

        // In NOTIMBRE mode the method has already returned just above, so stamping starts here.
        // The balance check is skipped for the one exact test host, for localhost and for hosts
        // containing "10.".
        log("Pidiendo Saldo");
        int msg_id = 0; int msg1 = 0; string msg2 = "";
        if (host != "pruebas.stamp-service.example")
        {
            if (host != "localhost" && !host.Contains("10."))
            {
                wsV5.getSaldo(wsUsr, wsPwd, out msg1, out msg2, out msg_id);
                if (msg1 != 0)
                {
                    log("Error al pedir saldo de timbres  " + msg1 + "  " + msg2);
                    return;
                }
                // msg_id returns the available stamp balance, which must cover every receipt; for
                // example, 40 available for 50 receipts stops the run.
                if (msg_id < recibos.Count)
                {
                    log("Error no hay suficiente saldo de timbres, hay=" + msg_id + "   se necesitan=" +
                      recibos.Count);
                    return;
                }
            } // no es localhost
        } // no es pruebas
           
        byte[] ret_bytes = null; 
        // Each stamped receipt appends one RES line to <input file>.folios; the file is only
        // appended to, never cleared here.
        string arch_nom_fold = arch_enc + ".folios";

        // --- enviamos a timbrar por producción
        int Codigo_Mens2 = 0;
        // Codigo_Mens2, declared just above, counts successful stamps in this run. It decides
        // whether a service error stops the run and is also the numeric suffix of stamped file
        // names.
        int timbre1 = 0;
        log("Enviando XML a Timbrar");
        // Service codes in this list are treated as user or password errors.
        int[] lista_usr_ws = { 700, 701, 702, 703, 704, 803, 804, 805 };
        for (i = 1; i <= recibos.Count; i++)
        {
            Nomina12 n1 = recibos[i - 1];
            if ((i % 500) == 0)
                Console.WriteLine("i=" + i);
            if (recibos.Count < 500)
                Console.WriteLine(n1.NumEmpleado);
            ns_nom = n1.NumEmpleado;
            cfd = new eComprobante33();
            // The signed XML is read back into a fresh comprobante; its fields feed the log
            // messages, the timbre data and the PDF.
            result = eComprobante33.lee_xml(cfd, "USR", n1.xml);
            if (result != "")
            {
                cadena_orig = "Error leer XML Emp=" + n1.NumEmpleado + "   " + result
                    + "\n"  + n1.xml + "\n";
                log(cadena_orig);
                total_a_pagar = "2\n" + cadena_orig;
            }
            else
            {
                if (cfd.nominas12.Count == 0)
                {
                    log("no hay nomina para " + n1.NumEmpleado);
                    continue;
                }
                // Until a stamp succeeds, the base name ends in "_00", so error .sat files are
                // named <prefix><employee>_00.sat.
                ext = arch_fold + ns_nom + "_00";
                if( recibos.Count < 500 )
                      log("Timbrando: " + ext + "   " + host );
                else if( i == 1 )
                      log("Timbrando: " + ext + "   " + host );

                string observaciones_tim = obs_nomina;
                if (n1.obs != "")
                    observaciones_tim += "@@LF@@" + n1.obs;
                // A missing or invalid email clears both the email and the observations sent with
                // the request.
                if (!R.valida_email(n1.email))
                {
                    n1.email = "";
                    observaciones_tim = "";
                }

                // The addenda goes just before the closing cfdi:Comprobante tag, wrapped in a
                // cfdi:Addenda element only when an ADD header was present.
                if (n1.addenda != "")
                {
                    int iz1 = n1.xml.IndexOf("</cfdi:Comprobante>");
                    string tmp1 = n1.xml.Substring(0, iz1); string adenda_xml = n1.addenda;
                    if (lleva_adenda == true)
                        adenda_xml = "<cfdi:Addenda>" + n1.addenda + "</cfdi:Addenda>";
                    tmp1 += adenda_xml + "\n</cfdi:Comprobante>";
                    n1.xml = tmp1;
                }
                else if (lleva_adenda == true)
                {
                    int iz1 = n1.xml.IndexOf("</cfdi:Comprobante>");
                    string tmp1 = n1.xml.Substring(0, iz1);
                    tmp1 += n1.addenda + "\n<cfdi:Addenda></cfdi:Addenda>\n</cfdi:Comprobante>";
                    n1.xml = tmp1;
                }

                // When the service answers 771, the call is repeated without the email and
                // observations; any other answer ends the loop.
                while (true)
                {
                    T5.timbrarV5Xml( host,
                        wsUsr, wsPwd, "XML",
                        System.Text.Encoding.UTF8.GetBytes(n1.xml),
                        n1.email,
                        observaciones_tim,
                        out msg_id, out msg2, out cadena_timbre_sat, out uuid_relac, out timbre1, out metTimbre);
                    if (msg_id == 0) break;
                    if (msg_id != 771) break; // msg de mail
                    n1.email = "";
                    observaciones_tim = "";
                }
                // A credentials error or any other service error before the first success ends the
                // whole run. After at least one success, the error is recorded in this receipt's
                // .sat file and stamping continues with the next receipt.
                if (iDentro(msg_id, lista_usr_ws))
                {
                    log("Empleado: " + ns_nom + "  " + msg_id + "  " + msg2);
                    if (Codigo_Mens2 == 0)
                        return;
                    total_a_pagar = "2\nError Usuario - Password timbrado";
                }
                else if (msg_id != 0)
                {
                    ns_nom = "Empleado: " + ns_nom + "  " + cfd.receptor_rfc + "  "
                      + cfd.serie + cfd.folio + "  codigo=" + msg_id + "   " + msg2;
                    log(ns_nom);
                    if (cadena_timbre_sat != "")
                        log("\n\n" + cadena_timbre_sat + "\n");
                    else
                        log("\n\n" + n1.xml + "\n");
                    if (Codigo_Mens2 == 0)
                        return;
                    total_a_pagar = "2\n" + ns_nom;
                }
                else
                {
                    // --- grabar XML del SAT directo 

                    Codigo_Mens2++;
                    // The success counter makes names unique within the run; for example, the
                    // third successful stamp, for employee 15, is saved as <prefix>15_3.xml.
                    ext = arch_fold + ns_nom + "_" + Codigo_Mens2.ToString();
                    string file2 = ext + ".xml";
                    if (File.Exists(file2))
                        File.Delete(file2);
                    // The stamped XML returned by the service is saved as is, before its timbre
                    // node is parsed.
                    ret_bytes = System.Text.Encoding.UTF8.GetBytes(cadena_timbre_sat);
                    result = R.saveFile5(file2, ret_bytes);
                    if (result != "")
                    {
                        ns_sat = "Error grabar XML de " + cfd.nominas12[0].NumEmpleado +
                          "  arch=" + file2 + "   " + result;
                        log(ns_sat);
                        total_a_pagar = "2\n" + ns_sat;
                    }
                    else
                    {
                        string nodo = "";
                        // The timbre node must be found and non-empty; its fields are read into
                        // the comprobante, and its UUID must match the one returned with the HTTP
                        // response.
                        result = R.get_nodoTimbre(cadena_timbre_sat, out nodo);
                        if (result != "" || nodo == "")
                        {
                            ns_sat = "Error nodo timbre de " + cfd.nominas12[0].NumEmpleado +
                              "  arch=" + file2 + "   " + result;
                            log(ns_sat);
                            total_a_pagar = "2\n" + ns_sat;
                        }
                        else
                        {
                            // --------------------------------------------------------
                            R.get_timbre11(nodo, out cfd.uuid,
                              out cfd.fecha_timbre, out cfd.sello_sat, out cfd.serie_sat,
                              out sello_cfdi, out cfd.rfcPAC, out cert_sat);
                            if (cfd.uuid != uuid_relac)
                            {
                                ns_sat = "Error UUID distintas en XML y Peticion Timbradoe " +
                                  cfd.nominas12[0].NumEmpleado +
                                  "   uuidXml=" + cfd.uuid + "   uuidHttp=" + uuid_relac;
                                log(ns_sat);
                                total_a_pagar = "2\n" + ns_sat;
                            }
                            else
                            {
                                // For the PDF, @@LF@@ markers in the header observations become
                                // line breaks, and the employee's own observations are added on a
                                // new line.
                                cfd.observaciones = obs_nomina.Replace("@@LF@@", "\n");
                                if (n1.obs != "")
                                    cfd.observaciones += "\n" + n1.obs;
                                // borrar la cadena timbre
                                cfd.cadena_timbre = "";
                                // --------------------------------------------------------
                                if (genPdf == "SI")
                                {
                                    // A PDF error is only logged; the bytes that crea_pdf returned
                                    // are still written to the .pdf file.
                                    ef33pdf pdf33 = new ef33pdf();
                                    result = pdf33.crea_pdf(cfd, out ret_bytes, bytesFoto, ext_foto);
                                    if( result != "" )
                                    {
                                        log("Error gen PDF empleado=" + ns_nom + "    " + result );
                                    }

                                    file2 = ext + ".pdf";
                                    if (File.Exists(file2))
                                        File.Delete(file2);
                                    result = R.saveFile5(file2, ret_bytes);
                                    if (result != "")
                                    {
                                        log("Error grabar PDF de " + cfd.nominas12[0].NumEmpleado +
                                          "  arch=" + file2 + "   " + result);
                                    }
                                } // PDF 

                                // When PDFs are off, file2 still holds the .xml path, so arch_pdf
                                // receives that path.
                                n1.arch_xml = ext + ".xml";
                                n1.arch_pdf = file2;

                                // RES lines hold the employee number, UUID, stamp date and service
                                // certificate serial, separated by '|'.
                                result = "RES|" + n1.NumEmpleado + "|" + cfd.uuid + "|"
                                  + R.fecha_xml(cfd.fecha_timbre) + "|" + cfd.serie_sat + "|\n";
                                Q.appendfile2(arch_nom_fold, result);

                                // A status of 1 on the first line of the .sat text marks success;
                                // the error branches above start with 2.
                                total_a_pagar = "1\nUUID=" + cfd.uuid +
                                  "\nFECHA-TIMBRE=" + R.fecha_xml(cfd.fecha_timbre) +
                                  "\nSERIE-SAT=" + cfd.serie_sat +
                                  "\nSELLO-SAT=" + cfd.sello_sat +
                                  "\nSERIE-CER=" + cfd.num_cert +
                                  "\nSELLO-ORIG=" + cfd.sello_orig +
                                  "\n";
                            }
                        }
                    }
                }
            } // generados y timbrados por wsTimbrarV5Xml

            // Each receipt that reaches this point gets a .sat file, whether it succeeded or
            // failed; a receipt skipped because it has no payroll node does not get one.
            ns_sat = ext + ".sat";
            if (File.Exists(ns_sat))
                File.Delete(ns_sat);
            ret_bytes = System.Text.Encoding.UTF8.GetBytes(total_a_pagar);
            result = R.saveFile5(ns_sat, ret_bytes);
            if (result != "")
            {
                log("Error grabar SAT de " + cfd.nominas12[0].NumEmpleado +
                  "  arch=" + ns_sat + "   " + total_a_pagar);
            }
        } // for por empleado +++++++++++++++++++++

        } // primer try 
        catch (Exception e)
        {
            // Any exception anywhere in the run, such as a short line, a duplicate key or a
            // missing closing tag, is logged with its stack trace and ends Main.
            log("Error " + e.ToString());
            return;
        }
    }
    // --------------------------------------------- log
    public static void log(string s)
    {
        Console.WriteLine(s);
        // Every message goes both to the console and, timestamped, to norlanor.log in the working
        // directory, so the log file grows across runs and is never truncated here.
        Q.appendfile2("norlanor.log", Q.editf("aaaa-mm-dd hh:mm:ss") + "   " + s + "\n");
    }
    /// <summary>
    /// Prefixes the message with the employee number, logs it and sets hay_error. The returned
    /// empty string is ignored by every caller in this file.
    /// </summary>
    public static string err(Nomina12 n1, string txt)
    {
        string s1 = "Error Empleado=" + n1.NumEmpleado + "   " + txt;
        log(s1);
        hay_error = true;
        return "";
    }
    /// <summary>
    /// A linear search over the list; it is used to match stamping response codes against the
    /// credential error codes.
    /// </summary>
    public static bool iDentro(int i1, int[] lista)
    {
        foreach (int f in lista)
        {
            if (i1 == f) return true;
        }
        return false;
    }

    /// <summary>
    /// For mode "" or "IMSS", seniority is the whole weeks in the inclusive day span. For example,
    /// a start and end 13 days apart count as 14 days, which gives "P2W".
    /// </summary>
    public static string Calc_Antiguedad(string ant1, DateTime FechaInicioRelLaboral,
      DateTime FechaFinalPago)
    {
        if (ant1 == "" || ant1 == "IMSS")
        {
            TimeSpan tsp = FechaFinalPago.Subtract(FechaInicioRelLaboral);
            int di = (int)tsp.TotalDays + 1;
            di /= 7;
            return "P" + di + "W";
        }
        // In other modes, years, months and days come from R.DT_dif3. Zero years and months are
        // omitted, but days are always written, so 2 years, 0 months and 5 days give "P2Y5D" and
        // equal dates give "P0D". On error it returns "".
        int anios = 0; int meses = 0; int dias = 0;
        string result = "";
        result = R.DT_dif3(FechaFinalPago, FechaInicioRelLaboral, out anios,
            out meses, out dias);
        if (result != "")
        {
            log("ERR calc antiguedad dias:  " + result);
            return "";
        }
        result = "P";
        if (anios > 0) result += anios + "Y";
        if (meses > 0) result += meses + "M";
        if (dias >= 0) result += dias + "D";
        return result;
    }

    /// <summary>
    /// Returns 0 when the lookup response contains "SNCF" and 1 for any other response. It returns
    /// 3 for a non-OK HTTP status or any exception, including the 3-second timeout.
    /// </summary>
    public static int revisa_rfc(string rfc)
    {
        HttpWebRequest request1 = null;
        HttpWebResponse response1 = null;
        // The RFC is URL-encoded and then upper-cased before being placed in the query string.
        rfc = HttpUtility.UrlEncode(rfc).ToUpper();

        HttpStatusCode resultado;
        string url1 = "https://acciones.stamp-service.example/validador/rfcValido?u=AAA010101AAA&p=PWD&rfc=" + rfc;
        try
        {
            request1 = (HttpWebRequest)WebRequest.Create(url1);

            request1.Method = "GET";
            request1.ContentType = "text/plain";
            request1.Timeout = 3000;
            request1.ContentLength = 0;

            response1 = (HttpWebResponse)request1.GetResponse();
            resultado = response1.StatusCode;
            if (resultado != HttpStatusCode.OK)
                return 3;
            StreamReader sr = new StreamReader(response1.GetResponseStream());
            string s1 = sr.ReadToEnd();
            sr.Close();
            if (s1.Contains("SNCF"))
                return 0;
            return 1;
        }
        catch (Exception)
        {
            return 3;
        }
    }
} //  fin clase ===========================================
