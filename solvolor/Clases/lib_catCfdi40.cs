/*
 * Validates invoice field values in three ways: fixed lists in code, hard-coded rules, and lookups
 * in SQLite catalog files read through lib_cat40SL.SqliteCatalog, with each value passed through
 * Q.sql when the query is built. Each validator either returns a bool, or returns "" on success
 * and a message for the first rule that fails. The numeric helpers decimales_moneda,
 * get_moneda_porc and get_tc never report errors; they write to log and fall back to a default.
 * valida_tc chains get_moneda_porc and get_tc, and the public RegimenFiscal array is the only
 * shared state.
 */
using System;
using System.Text;
using System.IO;
using lib_q;

namespace solvolor.Clases
{
  public class lib_catCfdi40
  {
    public class CfdiCatalog
    {
      /// <summary>
      /// Compares cve exactly with the first |-separated field of each RegimenFiscal line, so "612"
      /// is found, while " 612" or an empty code is not.
      /// </summary>
      public static bool RegimenFiscal_valida(string cve)
      {
        string[] cuales = null;
        foreach (string linea in RegimenFiscal)
        {
          cuales = linea.Split('|');
          if (cve == cuales[0])
            return true;
        }
        return false;
      }
      /// <summary>
      /// Checks dates only for regimes that have a time limit. Every other code passes, including
      /// codes missing from RegimenFiscal, so call RegimenFiscal_valida as well to reject unknown
      /// codes.
      /// </summary>
      public static bool RegimenFiscal_vigencia(string cve, DateTime f1)
      {
        if (cve == "609")
        {
          // DateTime comparison includes the time, so an f1 late on the cutoff day is already
          // greater than that day's midnight and is rejected.
          if (f1 > new DateTime(2019, 12, 31))
            return false;
          return true;
        }
        if (cve == "625")
        {
          if (f1 < new DateTime(2020, 6, 1))
            return false;
          return true;
        }
        if (Q.dentro(cve, "628,629,630"))
        {
          if (f1 < new DateTime(2024, 1, 1))
            return false;
          return true;
        }

        return true; 
      }
      public static string RegimenFiscal_desc(string cve)
      {
        string[] cuales = null;
        foreach (string linea in RegimenFiscal)
        {
          cuales = linea.Split('|');
          if (cve == cuales[0])
            return cuales[1];
        }
        return "";
      }
      /// <summary>
      /// Lines are laid out as code|desc|fisica|moral, so the third field goes to fisica and the
      /// fourth to moral, even though moral comes first among the out parameters. The length check
      /// runs on each line before its code is compared. A code that is not found also returns ""
      /// with all outs empty, so callers must test desc.
      /// </summary>
      public static string RegimenFiscal_desc2(string cve, out string desc, out string moral, out string fisica)
      {
        desc = ""; moral = ""; fisica = "";
        string[] cuales = null;
        foreach (string linea in RegimenFiscal)
        {
          cuales = linea.Split('|');
          if (cuales.Length < 4)
            return "ERR no esta completo";
          if (cve == cuales[0])
          {
            desc = cuales[1];
            fisica = cuales[2];
            moral = cuales[3];
            return "";
          }
        }
        return "";
      }
      public static string valida_moneda(string mon1)
      {
        // Runs one count query on the monedas table of catMon. Any lookup failure reads as an
        // unknown currency.
        if (lib_cat40SL.SqliteCatalog.HasPositiveCount("catMon", "select count(*) as m from monedas where mon_clave=" + Q.sql(mon1), "m"))
          return "";
        return "No hay Moneda " + mon1;
      }
      /// <summary>
      /// Returns 2 when the read fails. A currency with no row still reads successfully with dec
      /// left at 0, so that case returns 0 decimals.
      /// </summary>
      public static int decimales_moneda(string mon1)
      {
        string err = "";
        int dec;
        err = lib_cat40SL.SqliteCatalog.ReadInt("catMon", "select mon_decimal from monedas where mon_clave=" + Q.sql(mon1), "mon_decimal", out dec);
        if (err != "")
        {
          log("decimales_mon " + mon1 + "  " + err + "  v=" + dec.ToString());
          return 2;
        }
        return dec;
      }

      /// <summary>
      /// Returns the allowed variation as a whole percentage. A failure or a missing row gives 0,
      /// which makes valida_tc reject every rate for that currency.
      /// </summary>
      public static int get_moneda_porc(string mon1)
      {
        string err = "";
        int dec;
        err = lib_cat40SL.SqliteCatalog.ReadInt("catMon", "select mon_variacion from monedas where mon_clave=" + Q.sql(mon1), "mon_variacion", out dec);
        if (err != "")
        {
          log("mon_variacion " + mon1 + "  " + err + "   v=" + dec.ToString());
          return 0;
        }
        return dec;
      }

      /// <summary>
      /// Takes the row with the latest tc_fecha for the currency; fecha appears only in the log
      /// text. If the read fails, MXN gives 1, USD gives 19, and any other currency gives the 0
      /// left by leeDec. A currency with no row returns 0 without logging.
      /// </summary>
      public static decimal get_tc(string monedaIn, DateTime fecha)
      {
        decimal tcOut = 0;
        decimal val;
        String err = "";

        String sql;
        sql = "select tc_valor from tiposcambio where tc_moneda1=" + Q.sql(monedaIn) + " order by tc_fecha desc limit 1";
        err = lib_cat40SL.SqliteCatalog.leeDec("catTC", sql, "tc_valor", out val);
        tcOut = val;

        if (err != "")
        {
          log("get_tc Sqlite mon=" + monedaIn + " fch=" + Q.editf(fecha, "aaaa-mm-dd") + "  d1=" + val.ToString() + "   err=" + err);
          if (monedaIn == "MXN") tcOut = 1;
          if (monedaIn == "USD") tcOut = 19;
        }
        return tcOut;
      }
      /// <summary>
      /// Accepts tc within plus or minus mon_variacion percent of the rate from get_tc. With a
      /// variation of 5 and a rate of 20, porc becomes 0.05, mas 21 and menos 19, so 19.5 passes
      /// and 21.5 fails. A tc of zero or less, a missing variation or a missing rate all return
      /// false.
      /// </summary>
      public static bool valida_tc(string moneda, DateTime fecha, decimal tc)
      {

        if (tc <= 0)
          return false;
        decimal porc = get_moneda_porc(moneda);
        if (porc <= 0)
        {
          log("validaTC getPorc mon=" + moneda + " CERO");
          return false;
        }

        porc = porc / 100;
        decimal tca = get_tc(moneda, fecha);
        if (tca <= 0)
        {
          log("validaTC getTC mon=" + moneda + "  " + Q.editf(fecha, "aaaa-mm-dd") + "  tc CERO");
          return false;
        }
        decimal mas = tca * (1 + porc);
        if (tc > mas) return false;
        decimal menos = tca * (1 - porc);
        // When porc is 1 or more, menos is zero or negative, and only the upper limit applies.
        if (menos > 0 && tc < menos) return false;
        return true; // valores correctos
      }
      /// <summary>
      /// Impuesto 001, 002 and 003 each have their own rules, and any other code returns false.
      /// tipo is compared with "T" under 001 and with "R" under 002. Exento passes only with an
      /// empty TasaOCuota.
      /// </summary>
      public static bool valida_TasaOCuota(string tipo, string Impuesto, string TipoFactor, string TasaOCuota)
      {
        decimal dec;
        // While the SVR_VALDEC file exists under the procesos folder, non-exempt values need
        // exactly one dot and six decimals: "0.160000" passes, while "0.16" and "16" fail.
        if (File.Exists(lib_00.Z.disco + "/procesos/SVR_VALDEC") && TipoFactor != "Exento")
        {
          var vv = TasaOCuota.Split('.');
          if (vv.Length != 2)
            return false;
          if (vv[1].Length != 6)
            return false;
        }
        // From here on the value from Q.tod is compared as a decimal. Decimal equality ignores
        // trailing zeros, so a value of 0.160000 equals 0.16M.
        dec = Q.tod(TasaOCuota);
        if (Impuesto == "001") // ISR
        {
          if (tipo == "T")
            return false;
          if (TipoFactor != "Tasa")
            return false;
          if (dec < 0 || dec > 0.35M)
            return false;
          return true;
        }
        if (Impuesto == "002") // IVA
        {
          // With tipo R only Tasa is accepted, at any value from 0 through 0.16 inclusive. An
          // Exento with tipo R is therefore rejected here, before the Exento branch below.
          if (tipo == "R")
          {
            if (TipoFactor != "Tasa")
              return false;
            if (dec >= 0 && dec <= 0.16M)
              return true;
            return false;
          }
          if (TipoFactor == "Exento")
          {
            if (TasaOCuota != "")
              return false;
            return true;
          }
          if (TipoFactor == "Cuota")
            return false;

          // Any TipoFactor other than Exento or Cuota reaches this exact-value test, which accepts
          // only 0, 0.16 or 0.08.
          if (dec == 0 || dec == 0.16M || dec == 0.08M)
            return true;
          return false;
        }
        if (Impuesto == "003") // IEPS
        {

          if (TipoFactor == "Tasa")
          {
            if (dec == 0.265M || dec == 0.30M || dec == 0.53M || dec == 0.50M || dec == 1.60M
          || dec == 0.304M || dec == 0.250M || dec == 0.090M || dec == 0.080M || dec == 0.070M
          || dec == 0.060M || dec == 0.030M || dec == 0)
            {
              return true;
            }
            return false;
          }
          if (TipoFactor == "Cuota")
          {
            // The Cuota ceiling depends on the year of the current clock, not on a date in the
            // document. Before the year in the code the ceiling is 50.32.
            Decimal fin2021 = 55.0852M;
            if (DateTime.Now.Year < 2021)
              fin2021 = 50.32M;
            if (dec >= 0 && dec <= fin2021)
              return true;
            return false;
          }
          if (TipoFactor == "Exento")
          {
            if (TasaOCuota != "")
              return false;
            return true;
          }
          return false;
        }
        return false;
      }
      /// <summary>
      /// The list depends on the length of rfc. 12 characters get the shorter list; 13 get the
      /// longer one, which adds the D codes and CN01. Any other length, empty included, returns
      /// false.
      /// </summary>
      public static bool valida_UsoCfdi(string rfc, string uso)
      {
        if (rfc.Length == 12)
        {
          if (Q.dentro(uso, "G01,G02,G03,I01,I02,I03,I04,I05,I06,I07,I08,CP01,S01"))
            return true;
          return false;
        }
        if (rfc.Length == 13)
        {
          if (Q.dentro(uso, "G01,G02,G03,I01,I02,I03,I04,I05,I06,I07,I08,D01,D02,D03,D04,D05,D06,D07,D08,D09,D10,CP01,CN01,S01"))
            return true;
          return false;
        }
        return false;
      }

      /// <summary>
      /// Returns "" when the payment fields fit Fpago, and otherwise the message of the first
      /// failed rule, prefixed with its code. Fpago 99 leaves at once, so none of the later checks
      /// run for it, even where a list below includes 99.
      /// </summary>
      public static string valida_Bancarizado(string Fpago, string RfcEmisorCtaOrd, string NomBancoOrdExt, string CtaOrdenante,
                                            string  RfcEmisorCtaBen, string CtaBeneficiario, string TipoCadPago )
      {
        if (Fpago == "99")
          return "";
        if (Fpago!="03")
        {
          if (TipoCadPago != "")
            return "CRP216 El campo TipoCadPago no se debe registrar.";
        }
        if (RfcEmisorCtaOrd == "XEXX010101000" && !Q.dentro(Fpago, "05,06"))
        {
          if (NomBancoOrdExt == "")
            return "CRP211 El campo NomBancoOrdExt se debe registrar.";
        }

        // For these forms of payment every bank field must be empty. The first filled one, in this
        // order, is the one reported.
        if (Q.dentro(Fpago, "01,08,12,13,14,15,17,23,24,25,26,27"))
        {
          if (RfcEmisorCtaOrd != "")
            return "CRP238 El campo RfcEmisorCtaOrd no se debe registrar.";
          if (NomBancoOrdExt != "")
            return "CRP999 El campo NomBancoOrdExt no se debe registrar.";
          if (CtaOrdenante != "")
            return "CRP212 El campo CtaOrdenante no se debe registrar.";
          if (RfcEmisorCtaBen != "")
            return "CRP214 El campo RfcEmisorCtaBen no se debe registrar.";
          if (CtaBeneficiario != "")
            return "CRP215 El campo CtaBeneficiario no se debe registrar.";
        }
        if (Q.dentro(Fpago, "02,03,04,05,06,28,29,99") && CtaOrdenante != "")
        {
          // For 02 the value must pass Q.es_num and be 11 or 18 characters long. An 11-digit value
          // passes the length test, while a 10-digit one fails with CRP213.
          if (Fpago == "02")
          {
            if (!Q.es_num(CtaOrdenante))
              return "CRP213 El campo CtaOrdenante no cumple con el patrón requerido, no es numerico";
            if (CtaOrdenante.Length != 11 && CtaOrdenante.Length != 18)
              return "CRP213 El campo CtaOrdenante no cumple con el patrón requerido, long solo 10,16,18";
          }
          if (Fpago == "03")
          {
            if (!Q.es_num(CtaOrdenante))
              return "CRP213 El campo CtaOrdenante no cumple con el patrón requerido, no es numerico";
            if (CtaOrdenante.Length != 10 && CtaOrdenante.Length != 16 && CtaOrdenante.Length != 18)
              return "CRP213 El campo CtaOrdenante no cumple con el patrón requerido, long solo 10,16,18";
          }
          if (Fpago == "04" && !lib_r.R.valida_expReg("[0-9]{16}", CtaOrdenante))
            return "CRP213 El campo CtaOrdenante no cumple con el patrón requerido.";

          if (Fpago == "05" && !lib_r.R.valida_expReg("[0-9]{10,11}|[0-9]{15,16}|[0-9]{18}|[A-Z0-9_]{10,50}", CtaOrdenante))
            return "CRP213 El campo CtaOrdenante no cumple con el patrón requerido.";

          if (Fpago == "06" && !lib_r.R.valida_expReg("[0-9]{10}", CtaOrdenante))
            return "CRP213 El campo CtaOrdenante no cumple con el patrón requerido.";

          if (Fpago == "28" && !lib_r.R.valida_expReg("[0-9]{16}", CtaOrdenante))
            return "CRP213 El campo CtaOrdenante no cumple con el patrón requerido.";
          if (Fpago == "29" && !lib_r.R.valida_expReg("[0-9]{15,16}", CtaOrdenante))
            return "CRP213 El campo CtaOrdenante no cumple con el patrón requerido.";
        }

        if (Fpago == "06")
        {
          if (RfcEmisorCtaBen != "" || CtaBeneficiario != "")
            return "CRP999 Para FormaDePago 06 no se debe registrar RfcEmisorCtaBen, ni CtaBeneficiario";
        }

        // For 03 the beneficiary account must pass Q.es_num and be 10 or 18 characters long. Every
        // other form checks it with the mixed numeric or [A-Z0-9_] pattern.
        if (CtaBeneficiario != "")
        {
          if (Fpago == "03" )
          {
            if (!Q.es_num(CtaBeneficiario))
              return "CRP239 El campo CtaBeneficiario no cumple con el patrón requerido.";
            if (CtaBeneficiario.Length!=10 && CtaBeneficiario.Length != 18)
              return "CRP239 El campo CtaBeneficiario no cumple con el patrón requerido.";
          }
          else
          {
            if (!lib_r.R.valida_expReg("[0-9]{10,11}|[0-9]{15,16}|[0-9]{18}|[A-Z0-9_]{10,50}", CtaBeneficiario))
              return "CRP239 El campo CtaBeneficiario no cumple con el patrón requerido.";
          }
        }

        // For 05 and 06 NomBancoOrdExt must be empty. For the other forms, an RfcEmisorCtaOrd of
        // XEXX010101000 requires it.
        if (Q.dentro(Fpago, "05,06"))
        {
          if (NomBancoOrdExt != "")
            return "CRP999 Pago:NomBancoOrdExt no se debe registrar para FormaDePago 05 y 06";
        }
        else
        {
          if (RfcEmisorCtaOrd == "XEXX010101000")
          {
            if (NomBancoOrdExt == "")
              return "CRP211 El campo NomBancoOrdExt se debe registrar.";
          }
        }
          return "";
      }
      /// <summary>
      /// Returns a message when cveProdServ has no row in the prodServ table of catProd. On success
      /// lleva_iva stays "opcional" except for the listed keys, which set "si". lleva_ieps,
      /// lleva_compl and compl_opcional always keep their initial values in this method.
      /// </summary>
      public static string validaProdServ(string cveProdServ, out string lleva_iva, out string lleva_ieps, out string lleva_compl, out bool compl_opcional)
      {
        lleva_iva = "opcional";
        lleva_ieps = "opcional";
        lleva_compl = "";
        compl_opcional = true;
        bool existe = lib_cat40SL.SqliteCatalog.HasPositiveCount("catProd", "select count(*) as m from prodServ where cp_clave=" + Q.sql(cveProdServ), "m");
        if (!existe)
          return "no hay producto " + cveProdServ;

        switch (cveProdServ)
        {
          case "15101514":
          case "15101515":
          case "15111512":
          case "80111700":
          case "80111701":
          case "84121603":
          case "84121604":
            lleva_iva = "si";
            break;
        }
        return "";
      }
      /// <summary>
      /// The pattern is two digits, two spaces, two digits, two spaces, four digits, two spaces and
      /// seven digits, 21 characters in all. So the substrings starting at 0, 4 and 8 pick out the
      /// year, aduana and patente.
      /// </summary>
      public static string validaPedimento(string ped1)
      {
        if (!lib_r.R.valida_expReg("[0-9]{2}  [0-9]{2}  [0-9]{4}  [0-9]{7}", ped1))
          return "No cumple con Patron de Pedimento";

        string anio = "";
        string aduana = "";
        string patente = "";
        anio = ped1.Substring(0, 2);
        aduana = ped1.Substring(4, 2);
        patente = ped1.Substring(8, 4);

        int ejer = Q.toi(anio);
        int actual = DateTime.Now.Year;
        // The two-digit year must lie between the current year minus ten and the current year,
        // both taken mod 100. With a current year ending in 25, ejer must be 15 through 25.
        if (ejer > actual % 100)
          return "Anio no es menor igual a 2 digitos de " + DateTime.Now.Year.ToString();
        actual -= 10;
        if (ejer < actual % 100)
          return "Anio no es mayor igual a 2 digitos de " + DateTime.Now.Year.ToString() + " menos 10";

        // The catalog keys pa_ejer by the full year, so the two digits are turned back into 20xx
        // before the lookup.
        ejer = Q.toi(anio) + 2000;
        if (!lib_cat40SL.SqliteCatalog.HasPositiveCount("catPatAdu", "select count(*) as m from patAdu where pa_aduana=" + Q.sql(aduana) + " and pa_patente=" + Q.sql(patente) + " and pa_ejer=" + Q.sql(ejer), "m"))
        {
          return "No hay registro de Aduana=" + aduana + "  Patente=" + patente + "  en " + ejer.ToString();
        }
        return "";
      }
      /// <summary>
      /// Returns true only when the fraction exists and has a usable start date, and each field
      /// comes from its own query. Both dates start at a placeholder, and a parsed start whose year
      /// matches that placeholder's is taken as a parse failure.
      /// </summary>
      public static bool valida_fracc(string fracc1, out DateTime fechaIni, out DateTime fechaFin, out string um1)
      {
        fechaIni = new DateTime(1900, 1, 1);
        fechaFin = new DateTime(1900, 1, 1);
        um1 = "";
        if (!lib_cat40SL.SqliteCatalog.HasPositiveCount("catComExt", "select count(*) as m from fracciones where frac_num=" + Q.sql(fracc1), "m"))
          return false;

        string err = "";
        string fch = "";
        err = lib_cat40SL.SqliteCatalog.leeStr("catComExt", "select frac_um from fracciones where frac_num=" + Q.sql(fracc1), "frac_um", out um1);
        if (err != "")
          return false;

        err = lib_cat40SL.SqliteCatalog.leeStr("catComExt", "select frac_inicia from fracciones where frac_num=" + Q.sql(fracc1), "frac_inicia", out fch);
        if (err != "" || fch == "")
          return false;

        fechaIni = Q.str_dt(fch);
        if (fechaIni.Year == 1900)
          return false;

        // An empty or unreadable end date means the fraction has no end and becomes a far-future
        // date. A real end date gets 23:59:59 appended so that the whole last day counts.
        err = lib_cat40SL.SqliteCatalog.leeStr("catComExt", "select frac_fin from fracciones where frac_num=" + Q.sql(fracc1), "frac_fin", out fch);
        if (err != "" || fch.Trim() == "")
          fechaFin = new DateTime(2100, 1, 1);
        else
          fechaFin = lib_r.R.str_dt2(fch + " 23:59:59");
        if (fechaFin.Year == 1900)
          fechaFin = new DateTime(2100, 1, 1);
        return true;
      }
      /// <summary>
      /// Returns "1" when cp falls in rangosNorte, "2" when it falls in rangosSur, and ""
      /// otherwise; rangosNorte is checked first. Ranges include both ends. "32500" lies in
      /// 32000-32799 and gives "1", while "22768" lies between two rangosNorte entries and in no
      /// rangosSur entry, so it gives "".
      /// </summary>
      public static string CodigoPostalIva8(string cp)
      {
        string[] rangosNorte = new string[] {"21000-22767", "22769-22796", "22798-22804", "22806-22823", "22825-22826",
"22828-22833", "22835-22861", "22863-22863", "22865-22876", "22878-22905", "22907-22935", "22938-22941",
"22944-22947", "22949-22952", "22954-22955", "22957-22965", "22967-22971", "22973-22975", "22977-22978",
"22980-22982", "22984-22991", "22993-22999", "31820-31849", "32000-32799", "32850-32899", "32980-32999",
"26000-26339", "26400-26499", "26640-26699", "27500-27549", "65000-65069", "83400-83799", "83860-83899",
"84000-84119", "84140-84159", "84180-84319", "84620-84639", "87300-87599", "88000-88879", "88900-88999"};
        string[] rangosSur = new string[] {"24330-24349", "24640-24659", "29933-29939", "29950-29969", "30140-30169",
"30180-30189", "30230-30299", "30700-30949", "77000-77099", "77950-77999", "86900-86979"};
        string[] lim;
        int ini, fin;
        int num = Q.toi(cp);
        foreach (string rango in rangosNorte)
        {
          lim = rango.Split('-');
          if (lim.Length < 2)
            continue;
          ini = Q.toi(lim[0]);
          fin = Q.toi(lim[1]);
          if (ini > num)
            continue;
          if (fin < num)
            continue;
          return "1";
        }
        foreach (string rango in rangosSur)
        {
          lim = rango.Split('-');
          if (lim.Length < 2)
            continue;
          ini = Q.toi(lim[0]);
          fin = Q.toi(lim[1]);
          if (ini > num)
            continue;
          if (fin < num)
            continue;
          return "2";
        }
        return "";
      }
      public static bool ProdServIva8(string ClaveProdServ)
      {
        return lib_cat40SL.SqliteCatalog.HasPositiveCount("ClaveProdServ_EF", "select count(*) as m from ClaveProdServ_EF where ClaveProdServ=" + Q.sql(ClaveProdServ), "m");
      }
      /// <summary>
      /// The file name has no folder, so the log goes to the process's current directory.
      /// </summary>
      static void log(string buf)
      {
        string fn = "logCatCfdi33" + Q.editf("aaaa-mm-dd") + ".txt";
        savelog(fn, buf);
      }
      /// <summary>
      /// Appends one line per call. Every exception is swallowed, so a logging failure never
      /// reaches the caller.
      /// </summary>
      static void savelog(string fn, string buf)
      {
        try
        {
          string linea = Q.editf("hh:mm:ss") + "  " + buf + "\n";
          byte[] bytes = Encoding.UTF8.GetBytes(linea);
          FileStream fs = new FileStream(fn, FileMode.Append, FileAccess.Write, FileShare.Write);
          fs.Write(bytes, 0, bytes.Length);
          fs.Close();
        }
        catch (Exception)
        {
        }
      }

      /// <summary>
      /// Each line is code|description|fisica|moral with Si or No flags, the layout
      /// RegimenFiscal_desc2 reads. The array is public and static, so a change made by any caller
      /// affects every lookup.
      /// </summary>
      public static string[] RegimenFiscal = new string[] {"601|General de Ley Personas Morales|No|Si",
"603|Personas Morales con Fines no Lucrativos|No|Si",
"605|Sueldos y Salarios e Ingresos Asimilados a Salarios|Si|No",
"606|Arrendamiento|Si|No",
"607|Régimen de Enajenación o Adquisición de Bienes|No|Si",
"608|Demás ingresos|Si|No",
"610|Residentes en el Extranjero sin Establecimiento Permanente en México|Si|Si",
"611|Ingresos por Dividendos (socios y accionistas)|Si|No",
"612|Personas Físicas con Actividades Empresariales y Profesionales|Si|No",
"614|Ingresos por intereses|Si|No",
"615|Régimen de los ingresos por obtención de premios|Si|No",
"616|Sin obligaciones fiscales|Si|No",
"620|Sociedades Cooperativas de Producción que optan por diferir sus ingresos|No|Si",
"621|Incorporación Fiscal|Si|No",
"622|Actividades Agrícolas, Ganaderas, Silvícolas y Pesqueras|No|Si",
"623|Opcional para Grupos de Sociedades|No|Si",
"624|Coordinados|No|Si",
"625|Regimen Actividades Empresariales con ingresos de Plataformas Tecnologicas|Si|No",
"626|Régimen Simplificado de Confianza|Si|Si"
};
    }
  }
}
