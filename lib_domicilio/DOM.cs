using System;
using System.IO;
using lib_00;

namespace lib_domicilio
{
    /// <summary>
    /// Address checks over the SAT catalogues c_Pais and c_CodigoPostal, kept as text files under
    /// Z.disco/catalogos: c_Pais.txt a country code a line, c_CodigoPostal.txt "first|last" ranges.
    /// </summary>
    public class DOM
    {
        static string[] lineas(string cat)
        {
            return File.ReadAllText(Path.Combine(Z.disco, "catalogos", cat + ".txt")).Replace("\r", "").Split('\n');
        }

        /// <summary>"" when the code is in c_Pais, else the error text.</summary>
        public static string valida_pais(string pais)
        {
            try
            {
                foreach (string l in lineas("c_Pais"))
                {
                    if (l.Trim() != "" && l.Trim() == pais) return "";
                }
                return "Pais " + pais + " no existe en el catalogo c_Pais";
            }
            catch (Exception ex)
            {
                return "Error leer catalogo c_Pais " + ex.Message;
            }
        }

        /// <summary>True when the five-digit postal code falls in a range of c_CodigoPostal.</summary>
        public static bool valida_cp2(string cp)
        {
            int n;
            if (cp == null || cp.Length != 5 || !int.TryParse(cp, out n)) return false;
            try
            {
                foreach (string l in lineas("c_CodigoPostal"))
                {
                    string[] r = l.Split('|');
                    if (r.Length == 2 && n >= int.Parse(r[0]) && n <= int.Parse(r[1])) return true;
                }
            }
            catch (Exception)
            {
            }
            return false;
        }
    }
}
