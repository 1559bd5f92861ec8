using System;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using lib_q;
using sellaTimbra40.Clases;

namespace lib_r
{
    /// <summary>
    /// Shared file, XML-text, date and format helpers, the taxpayer-data checks and the stamp
    /// (TimbreFiscalDigital) readers. The stamp readers hand on to timNodo.TN.
    /// </summary>
    public class R
    {
        static readonly CultureInfo inv = CultureInfo.InvariantCulture;

        //---------------- files
        /// <summary>The file's bytes, or null when it cannot be read.</summary>
        public static byte[] file_bytes(string arch)
        {
            try
            {
                return File.ReadAllBytes(arch);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>Writes the bytes; "" when it worked, else the error text.</summary>
        public static string saveFile5(string arch, byte[] buf)
        {
            try
            {
                File.WriteAllBytes(arch, buf);
                return "";
            }
            catch (Exception ex)
            {
                return "Error al grabar archivo " + arch + "  " + ex.Message;
            }
        }

        /// <summary>The file as UTF-8 text (a byte-order mark is dropped); "" when it cannot be read.</summary>
        public static string lee_arch_ut8(string arch)
        {
            try
            {
                return File.ReadAllText(arch, Encoding.UTF8);
            }
            catch (Exception)
            {
                return "";
            }
        }

        public static string ReadAllText(string arch)
        {
            return lee_arch_ut8(arch);
        }

        /// <summary>The bytes without a leading UTF-8 byte-order mark.</summary>
        public static byte[] quita_BOM(byte[] bx)
        {
            if (bx != null && bx.Length >= 3 && bx[0] == 0xEF && bx[1] == 0xBB && bx[2] == 0xBF)
            {
                byte[] r = new byte[bx.Length - 3];
                Array.Copy(bx, 3, r, 0, r.Length);
                return r;
            }
            return bx;
        }

        /// <summary>Appends a timestamped line to log&lt;nombre&gt;&lt;aaaa-mm-dd&gt;.txt.</summary>
        public static void log3(string nombre, string txt)
        {
            Q.appendfile2("log" + nombre + Q.editf("aaaa-mm-dd") + ".txt", Q.editf("hh:mm:ss") + "  " + txt + "\n");
        }

        //---------------- XML text
        /// <summary>
        /// The value of the first attribute of that name in the text ("UUID" or "UUID=" alike);
        /// "" when there is none.
        /// </summary>
        public static string get_xml(string xml, string atrib)
        {
            if (xml == null || atrib == null) return "";
            string n = Regex.Escape(atrib.TrimEnd('='));
            Match m = Regex.Match(xml, "(?<![\\w:.-])" + n + "\\s*=\\s*(\"([^\"]*)\"|'([^']*)')");
            if (!m.Success) return "";
            return m.Groups[2].Success ? m.Groups[2].Value : m.Groups[3].Value;
        }

        /// <summary>The text between the tag given (e.g. "&lt;SignatureValue&gt;") and its closing tag.</summary>
        public static string get_xml_val2(string xml, string tag)
        {
            int i = xml.IndexOf(tag);
            if (i < 0) return "";
            i += tag.Length;
            int f = xml.IndexOf("</" + tag.Substring(1), i);
            if (f < 0) return "";
            return xml.Substring(i, f - i);
        }

        /// <summary>The attribute's value in the node, or "" when it is absent.</summary>
        public static string xml4(string atrib, XmlNode nodo)
        {
            if (nodo == null || nodo.Attributes == null) return "";
            XmlAttribute a = nodo.Attributes[atrib];
            return a == null ? "" : a.Value;
        }

        /// <summary>The text escaped for an XML attribute value.</summary>
        public static string b(string s)
        {
            if (s == null) return "";
            return s.Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;").Replace("\"", "&quot;").Replace("'", "&apos;");
        }

        /// <summary>The reverse of b, including numeric character references.</summary>
        public static string xml_decode(string s)
        {
            if (s == null) return "";
            s = Regex.Replace(s, "&#(x?)([0-9A-Fa-f]+);", m => ((char)Convert.ToInt32(m.Groups[2].Value, m.Groups[1].Value == "x" ? 16 : 10)).ToString());
            return s.Replace("&lt;", "<").Replace("&gt;", ">").Replace("&quot;", "\"").Replace("&apos;", "'").Replace("&amp;", "&");
        }

        /// <summary>Control characters (but line feed and tab) become spaces.</summary>
        public static string cambia_char_malo(string s)
        {
            if (s == null) return "";
            return Regex.Replace(s, "[\\x00-\\x08\\x0B\\x0C\\x0D\\x0E-\\x1F]", " ");
        }

        //---------------- numbers and dates
        /// <summary>How many significant decimals the amount has: 10.50 gives 1, 3.125 gives 3.</summary>
        public static int dec1(decimal d)
        {
            string s = (d / 1.0000000000000000000000000000m).ToString(inv);
            int p = s.IndexOf('.');
            return p < 0 ? 0 : s.Length - p - 1;
        }

        /// <summary>An amount with 2 to 6 decimals, as the t_Importe types take it.</summary>
        public static string t_importe(decimal d)
        {
            return d.ToString("0.00####", inv);
        }

        /// <summary>An amount with 2 decimals.</summary>
        public static string t_valor(decimal d)
        {
            return Math.Round(d, 2, MidpointRounding.AwayFromZero).ToString("0.00", inv);
        }

        /// <summary>aaaa-mm-ddThh:mm:ss.</summary>
        public static string fecha_xml(DateTime f)
        {
            return f.ToString("yyyy-MM-dd'T'HH:mm:ss", inv);
        }

        /// <summary>aaaa-mm-ddThh:mm:ss with the local offset, e.g. 2014-05-01T10:00:00-06:00.</summary>
        public static string fecha_gmt(DateTime f)
        {
            TimeSpan o = TimeZoneInfo.Local.GetUtcOffset(f);
            return fecha_xml(f) + (o < TimeSpan.Zero ? "-" : "+") + o.ToString("hh\\:mm", inv);
        }

        static readonly string[] formatos = { "yyyy-MM-dd'T'HH:mm:ss", "yyyy-MM-dd'T'HH:mm:ss.FFFFFFF", "yyyy-MM-dd HH:mm:ss", "yyyy-MM-dd'T'HH:mm", "yyyy-MM-dd" };

        /// <summary>aaaa-mm-dd[Thh:mm:ss] to a date; 1900-01-01 when the text is not one.</summary>
        public static DateTime str_dt(string s)
        {
            DateTime d;
            if (s != null && DateTime.TryParseExact(s.Trim(), formatos, inv, DateTimeStyles.None, out d)) return d;
            return new DateTime(1900, 1, 1);
        }

        /// <summary>Any date text, also in the machine's own format (as X509 dates come); 1900-01-01 when none.</summary>
        public static DateTime str_dt2(string s)
        {
            DateTime d = str_dt(s);
            if (d != new DateTime(1900, 1, 1) || s == null) return d;
            if (DateTime.TryParse(s, CultureInfo.CurrentCulture, DateTimeStyles.None, out d)) return d;
            if (DateTime.TryParse(s, inv, DateTimeStyles.None, out d)) return d;
            return new DateTime(1900, 1, 1);
        }

        /// <summary>Whole years, months and days from ini to fin; "" when fin is not before ini.</summary>
        public static string DT_dif3(DateTime fin, DateTime ini, out int anios, out int meses, out int dias)
        {
            anios = 0; meses = 0; dias = 0;
            if (fin.Date < ini.Date) return "Fecha final " + fecha_xml(fin) + " menor que la inicial " + fecha_xml(ini);
            int m = (fin.Year - ini.Year) * 12 + fin.Month - ini.Month;
            if (fin.Day < ini.Day) m--;
            DateTime p = ini.Date.AddMonths(m);
            anios = m / 12;
            meses = m % 12;
            dias = (int)(fin.Date - p).TotalDays;
            return "";
        }

        //---------------- checks
        public static bool valida_expReg(string patron, string valor)
        {
            if (valor == null) return false;
            return Regex.IsMatch(valor, "^(?:" + patron + ")$");
        }

        public static bool valida_RFC(string rfc)
        {
            return valida_expReg("[A-ZÑ&]{3,4}[0-9]{2}(0[1-9]|1[012])(0[1-9]|[12][0-9]|3[01])[A-Z0-9]{2}[0-9A]", rfc);
        }

        public static bool valida_CURP(string curp)
        {
            return valida_expReg("[A-Z][AEIOUX][A-Z]{2}[0-9]{2}(0[1-9]|1[012])(0[1-9]|[12][0-9]|3[01])[HM](AS|BC|BS|CC|CS|CH|CL|CM|DF|DG|GT|GR|HG|JC|MC|MN|MS|NT|NL|OC|PL|QT|QR|SP|SL|SR|TC|TS|TL|VZ|YN|ZS|NE)[B-DF-HJ-NP-TV-Z]{3}[0-9A-Z][0-9]", curp);
        }

        public static bool valida_uuid(string uuid)
        {
            return valida_expReg("[a-fA-F0-9]{8}-[a-fA-F0-9]{4}-[a-fA-F0-9]{4}-[a-fA-F0-9]{4}-[a-fA-F0-9]{12}", uuid);
        }

        public static bool valida_email(string email)
        {
            return valida_expReg("[A-Za-z0-9._%+-]+@[A-Za-z0-9-]+(\\.[A-Za-z0-9-]+)*\\.[A-Za-z]{2,}", email);
        }

        /// <summary>18 digits whose last one is the check digit of weights 3, 7, 1.</summary>
        public static bool valida_CLABE(string clabe)
        {
            if (!valida_expReg("[0-9]{18}", clabe)) return false;
            int[] w = { 3, 7, 1 };
            int s = 0;
            for (int i = 0; i < 17; i++) s += (clabe[i] - '0') * w[i % 3] % 10;
            return (10 - s % 10) % 10 == clabe[17] - '0';
        }

        /// <summary>The meaning of a SAT cancellation status code.</summary>
        public static string err_sat(string cod)
        {
            switch ((cod ?? "").Trim())
            {
                case "201": return "Solicitud de cancelacion exitosa";
                case "202": return "Folio Fiscal Previamente Cancelado";
                case "203": return "Folio Fiscal No Correspondiente al Emisor";
                case "204": return "Folio Fiscal No Aplicable a Cancelacion";
                case "205": return "Folio Fiscal No Existente";
                case "206": return "UUID no corresponde a un CFDI del Sector Primario";
                case "207": return "No se especifico el motivo de cancelacion o el motivo no es valido";
                case "208": return "Folio Sustitucion invalido";
                case "209": return "Folio Sustitucion no requerido";
                case "300": return "Usuario No Valido";
                case "301": return "XML Mal Formado";
                case "302": return "Sello Mal Formado";
                case "303": return "Sello no corresponde a RfcEmisor";
                case "304": return "Certificado Revocado o Caduco";
                case "305": return "Certificado Invalido";
                case "310": return "CSD Invalido";
                default: return "Codigo desconocido";
            }
        }

        //---------------- stamp (TimbreFiscalDigital)
        public static string get_nodoTimbre(string xml1, out string nodo_tim)
        {
            return timNodo.TN.get_nodoTimbre(xml1, out nodo_tim);
        }

        public static string get_nodoTimbreRetencion(string xml1, out string nodo_tim)
        {
            return timNodo.TN.get_nodoTimbreRt(xml1, out nodo_tim);
        }

        public static void get_timbre11(string xml1, out string uuid, out DateTime fecha_timbre, out string sello_sat, out string serie_sat, out string sello_orig, out string rfcPac, out string leyenda1)
        {
            timNodo.TN.get_timbre11(xml1, out uuid, out fecha_timbre, out sello_sat, out serie_sat, out sello_orig, out rfcPac, out leyenda1);
        }

        public static string gen_cadena_tim11(string nodo_timbre)
        {
            return timNodo.TN.gen_cadena_tim11(nodo_timbre);
        }

        public static string gen_cadena_tim11(string uuid, DateTime fecha_sat, string rfcPAC, string sello_orig, string serie_sat, string sello_sat, string leyenda1)
        {
            return timNodo.TN.gen_cadena_tim11(uuid, fecha_sat, rfcPAC, sello_orig, serie_sat, sello_sat, leyenda1);
        }

        /// <summary>The original string of a TimbreFiscalDigital 1.0: ||1.0|UUID|Fecha|selloCFD|noCertificadoSAT||.</summary>
        public static string gen_cadena_tim(string uuid, DateTime fecha_sat, string sello_orig, string serie_sat)
        {
            return "||1.0|" + uuid + "|" + fecha_xml(fecha_sat) + "|" + sello_orig + "|" + serie_sat + "||";
        }

        /// <summary>
        /// The stamp data of a whole stamped document of any kind: the TimbreFiscalDigital's fields,
        /// its original string (1.0 or 1.1) and the document's certificate number.
        /// </summary>
        public static void get_timbre(string xml1, out string uuid, out DateTime fecha_timbre, out string sello_sat, out string serie_sat, out string sello_orig, out string cadena, out string num_cert)
        {
            string rfcPac, leyenda;
            num_cert = get_xml(xml1, "NoCertificado");
            if (num_cert == "") num_cert = get_xml(xml1, "NumCert");
            int i = xml1.IndexOf("TimbreFiscalDigital ");
            string tim = i < 0 ? "" : xml1.Substring(i);
            get_timbre11(tim, out uuid, out fecha_timbre, out sello_sat, out serie_sat, out sello_orig, out rfcPac, out leyenda);
            if (get_xml(tim, "Version") == "1.1")
                cadena = gen_cadena_tim11(uuid, fecha_timbre, rfcPac, sello_orig, serie_sat, sello_sat, leyenda);
            else
            {
                if (sello_orig == "") sello_orig = get_xml(tim, "selloCFD");
                if (serie_sat == "") serie_sat = get_xml(tim, "noCertificadoSAT");
                if (sello_sat == "") sello_sat = get_xml(tim, "selloSAT");
                cadena = gen_cadena_tim(uuid, fecha_timbre, sello_orig, serie_sat);
            }
        }

        /// <summary>
        /// The document with the stamp node placed last in its Complemento (made when absent);
        /// a text starting with "@" when the document has no known root.
        /// </summary>
        public static string add_timbre_cfdi(string cfdi, string timbre)
        {
            try
            {
                string tim = Regex.Replace(timbre, "^\\s*(\\uFEFF)?<\\?xml[^>]*\\?>\\s*", "");
                foreach (string p in new string[] { "cfdi:Comprobante", "retenciones:Retenciones" })
                {
                    string pre = p.Substring(0, p.IndexOf(':') + 1);
                    int f = cfdi.LastIndexOf("</" + pre + "Complemento>");
                    if (f >= 0) return cfdi.Substring(0, f) + tim + cfdi.Substring(f);
                    f = cfdi.IndexOf("<" + pre + "Addenda");
                    if (f < 0) f = cfdi.LastIndexOf("</" + p + ">");
                    if (f >= 0) return cfdi.Substring(0, f) + "<" + pre + "Complemento>" + tim + "</" + pre + "Complemento>" + cfdi.Substring(f);
                }
                return "@@@ No hay nodo Comprobante";
            }
            catch (Exception ex)
            {
                return "@@@" + ex.Message;
            }
        }
    }
}
