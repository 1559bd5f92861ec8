using System;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

namespace lib_q
{
    /// <summary>
    /// Conversions, masks and checks shared by every part: text to number and date, number and
    /// date masks, list membership, SQL literals and the append-to-file log helper.
    /// </summary>
    public static class Q
    {
        static readonly CultureInfo inv = CultureInfo.InvariantCulture;

        /// <summary>Text to decimal; anything that is not a number gives 0.</summary>
        public static decimal tod(this string s)
        {
            decimal d;
            if (s == null) return 0;
            if (decimal.TryParse(s.Trim(), NumberStyles.Number | NumberStyles.AllowExponent, inv, out d)) return d;
            return 0;
        }

        /// <summary>Text to int; decimals are truncated and anything else gives 0.</summary>
        public static int toi(this string s)
        {
            int i;
            if (s == null) return 0;
            s = s.Trim();
            if (int.TryParse(s, NumberStyles.Integer, inv, out i)) return i;
            decimal d = tod(s);
            if (d > int.MaxValue || d < int.MinValue) return 0;
            return (int)decimal.Truncate(d);
        }

        public static int char_to_num(string s)
        {
            return toi(s);
        }

        /// <summary>True for digits with an optional sign and decimal point, e.g. "000" or "-12.50".</summary>
        public static bool es_num(string s)
        {
            if (s == null) return false;
            return Regex.IsMatch(s.Trim(), @"^[+-]?([0-9]+(\.[0-9]*)?|\.[0-9]+)$");
        }

        /// <summary>True for a date written aaaa-mm-dd (optionally followed by a time).</summary>
        public static bool es_fecha(string s)
        {
            if (s == null || !Regex.IsMatch(s.Trim(), @"^[0-9]{4}-[0-9]{2}-[0-9]{2}([T ][0-9]{2}:[0-9]{2}(:[0-9]{2})?)?$")) return false;
            return str_dt(s) != new DateTime(1900, 1, 1);
        }

        /// <summary>Text aaaa-mm-dd or aaaa-mm-ddThh:mm:ss to a date; 1900-01-01 when it is not one.</summary>
        public static DateTime str_dt(this string s)
        {
            return lib_r.R.str_dt(s);
        }

        /// <summary>The decimal as plain invariant text, keeping its scale: 1234.50 gives "1234.50".</summary>
        public static string dToStr(decimal d)
        {
            return d.ToString(inv);
        }

        /// <summary>True when v is one of the comma-separated items of lista.</summary>
        public static bool dentro(this string v, string lista)
        {
            if (v == null || lista == null) return false;
            foreach (string e in lista.Split(','))
            {
                if (e == v) return true;
            }
            return false;
        }

        /// <summary>The current time through the mask of editf(DateTime, string).</summary>
        public static string editf(string mascara)
        {
            return editf(DateTime.Now, mascara);
        }

        /// <summary>The date that the text holds (aaaa-mm-dd...) through the mask.</summary>
        public static string editf(string fecha, string mascara)
        {
            return editf(str_dt(fecha), mascara);
        }

        /// <summary>
        /// Date mask: aaaa year, aa two-digit year, mm month (minutes once an hour has been seen),
        /// dd day, hh or h hour (0-23), ss seconds; any other character is copied.
        /// "aaaa-mm-dd hh:mm:ss" gives "2024-03-05 14:07:09".
        /// </summary>
        public static string editf(DateTime f, string mascara)
        {
            StringBuilder sb = new StringBuilder();
            bool hora = false;
            int i = 0;
            while (i < mascara.Length)
            {
                string r = mascara.Substring(i);
                if (r.StartsWith("aaaa")) { sb.Append(f.Year.ToString("0000")); i += 4; }
                else if (r.StartsWith("aa")) { sb.Append((f.Year % 100).ToString("00")); i += 2; }
                else if (r.StartsWith("mm")) { sb.Append((hora ? f.Minute : f.Month).ToString("00")); i += 2; }
                else if (r.StartsWith("dd")) { sb.Append(f.Day.ToString("00")); i += 2; }
                else if (r.StartsWith("hh")) { sb.Append(f.Hour.ToString("00")); hora = true; i += 2; }
                else if (r.StartsWith("h")) { sb.Append(f.Hour.ToString()); hora = true; i += 1; }
                else if (r.StartsWith("ss")) { sb.Append(f.Second.ToString("00")); i += 2; }
                else { sb.Append(mascara[i]); i++; }
            }
            return sb.ToString();
        }

        /// <summary>editn of the number that the text holds.</summary>
        public static string editn(string v, string mascara)
        {
            return editn(tod(v), mascara);
        }

        /// <summary>
        /// Number mask: 9 a digit, z a digit shown as a space while it is a leading zero, $ a
        /// floating currency sign, ',' a thousands separator (a space among leading blanks),
        /// '.' the decimal point, and c(n) n times c. The value is rounded to the decimals of the
        /// mask. "zzzz,zzz.99" gives "   1,234.50" for 1234.5; "9(4)" gives "0012" for 12.
        /// </summary>
        public static string editn(decimal v, string mascara)
        {
            string m = Regex.Replace(mascara, @"(.)\(([0-9]+)\)", x => new string(x.Groups[1].Value[0], int.Parse(x.Groups[2].Value)));
            int p = m.IndexOf('.');
            string mi = p < 0 ? m : m.Substring(0, p);
            string md = p < 0 ? "" : m.Substring(p + 1);
            bool neg = v < 0;
            decimal a = Math.Round(Math.Abs(v), md.Length, MidpointRounding.AwayFromZero);
            string txt = a.ToString("F" + md.Length, inv);
            string ent = md.Length > 0 ? txt.Substring(0, txt.IndexOf('.')) : txt;
            string dec = md.Length > 0 ? txt.Substring(txt.IndexOf('.') + 1) : "";
            ent = ent.TrimStart('0');
            if (ent == "" && md.Length > 0) ent = "0";
            char[] res = new char[mi.Length];
            int d = ent.Length - 1;
            int ultimo = -1;
            for (int i = mi.Length - 1; i >= 0; i--)
            {
                char c = mi[i];
                if (c == ',')
                {
                    res[i] = d >= 0 || (i > 0 && mi.Substring(0, i).IndexOf('9') >= 0) ? ',' : ' ';
                    continue;
                }
                if (d >= 0) { res[i] = ent[d--]; ultimo = i; }
                else if (c == '9') { res[i] = '0'; ultimo = i; }
                else res[i] = ' ';
            }
            string s = new string(res);
            if (d >= 0) s = ent.Substring(0, d + 1) + s;
            if (mi.IndexOf('$') >= 0)
            {
                int k = ultimo < 0 ? s.Length : ultimo;
                s = s.Substring(0, k).Replace(',', ' ') + s.Substring(k);
                if (k > 0) s = s.Substring(1, k - 1) + "$" + s.Substring(k); else s = "$" + s;
            }
            if (neg && a != 0)
            {
                int k = s.Length - s.TrimStart(' ').Length;
                s = k > 0 ? s.Substring(0, k - 1) + "-" + s.Substring(k) : "-" + s;
            }
            if (md.Length > 0) s = s + "." + dec;
            return s;
        }

        /// <summary>Character mask x(n): the text cut or padded with spaces to n characters.</summary>
        public static string editc(string v, string mascara)
        {
            string m = Regex.Replace(mascara, @"(.)\(([0-9]+)\)", x => new string(x.Groups[1].Value[0], int.Parse(x.Groups[2].Value)));
            if (v == null) v = "";
            return v.Length >= m.Length ? v.Substring(0, m.Length) : v.PadRight(m.Length);
        }

        static readonly string[] unidades = { "", "uno", "dos", "tres", "cuatro", "cinco", "seis", "siete", "ocho", "nueve",
            "diez", "once", "doce", "trece", "catorce", "quince", "dieciseis", "diecisiete", "dieciocho", "diecinueve",
            "veinte", "veintiuno", "veintidos", "veintitres", "veinticuatro", "veinticinco", "veintiseis", "veintisiete", "veintiocho", "veintinueve" };
        static readonly string[] decenas = { "", "", "", "treinta", "cuarenta", "cincuenta", "sesenta", "setenta", "ochenta", "noventa" };
        static readonly string[] centenas = { "", "ciento", "doscientos", "trescientos", "cuatrocientos", "quinientos", "seiscientos", "setecientos", "ochocientos", "novecientos" };

        static string letras999(int n)
        {
            if (n == 100) return "cien";
            string s = centenas[n / 100];
            int r = n % 100;
            string t = r < 30 ? unidades[r] : decenas[r / 10] + (r % 10 > 0 ? " y " + unidades[r % 10] : "");
            return (s + " " + t).Trim();
        }

        static string letras(long n)
        {
            if (n == 0) return "cero";
            string s = "";
            long millones = n / 1000000;
            int miles = (int)(n / 1000 % 1000), resto = (int)(n % 1000);
            if (millones > 0) s = millones == 1 ? "un millon" : letras(millones).Replace("uno", "un") + " millones";
            if (miles > 0) s += (miles == 1 ? " mil" : " " + Regex.Replace(letras999(miles), "uno$", "un") + " mil");
            if (resto > 0) s += " " + letras999(resto);
            return s.Trim();
        }

        /// <summary>
        /// The amount in Spanish words ("E") with its currency and cents:
        /// ("E","MXN","1234.50") gives "mil doscientos treinta y cuatro pesos 50/100".
        /// </summary>
        public static string num_to_letter(string idioma, string moneda, string importe)
        {
            decimal v = Math.Round(Math.Abs(tod(importe)), 2, MidpointRounding.AwayFromZero);
            long ent = (long)decimal.Truncate(v);
            int cen = (int)((v - ent) * 100);
            string mon = moneda;
            switch (moneda)
            {
                case "MXN": mon = "pesos"; break;
                case "USD": mon = "dolares"; break;
                case "EUR": mon = "euros"; break;
            }
            string txt = Regex.Replace(letras(ent), "uno$", "un");
            if (ent == 1 && mon.EndsWith("s")) mon = mon.Substring(0, mon.Length - 1);
            if (ent >= 1000000 && ent % 1000000 == 0) txt += " de";
            return txt + " " + mon + " " + cen.ToString("00") + "/100";
        }

        /// <summary>Appends the text to the file (created when missing); errors are ignored.</summary>
        public static void appendfile2(string arch, string txt)
        {
            try
            {
                File.AppendAllText(arch, txt, new UTF8Encoding(false));
            }
            catch (Exception)
            {
            }
        }

        /// <summary>True when the text holds a quote, a comment, a statement separator or an SQL keyword.</summary>
        public static bool checkForSQLInjection(string s)
        {
            if (s == null) return false;
            string t = s.ToLower();
            foreach (string x in new string[] { "'", "\"", "--", "/*", "*/", ";", "xp_", "\\" })
            {
                if (t.Contains(x)) return true;
            }
            return Regex.IsMatch(t, @"\b(select|insert|update|delete|drop|union|exec|execute|alter|create|truncate)\b");
        }

        /// <summary>SQL text literal: 'O''Brien'.</summary>
        public static string sql(this string s)
        {
            return "'" + (s ?? "").Replace("'", "''") + "'";
        }

        public static string sql(this int i)
        {
            return i.ToString(inv);
        }

        public static string sql(decimal d)
        {
            return d.ToString(inv);
        }

        /// <summary>Escapes the backslash, which MySQL reads as an escape character inside a literal.</summary>
        public static string sql_encode(string s)
        {
            return (s ?? "").Replace("\\", "\\\\");
        }

        /// <summary>sql of sql_encode: a literal safe for MySQL.</summary>
        public static string sql2(string s)
        {
            return sql(sql_encode(s));
        }
    }
}
