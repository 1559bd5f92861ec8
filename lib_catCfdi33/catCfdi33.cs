/*
 * Checks invoice and payment field values against code lists kept in this class and against
 * catalog queries made through cat33SL. Methods that find a problem return false or a message; for
 * the string methods, an empty string means the value passed. The fiscal-regime methods scan the
 * RegimenFiscal rows one by one. valida_tc calls get_moneda_porc for the allowed percentage and
 * get_tc for the reference rate, then accepts a rate only inside that band. Other methods check
 * tax rates, usage codes against RFC length, payment bank fields, customs entry numbers, tariff
 * fractions, postal codes and product keys.
 */
using System;
using System.IO;
using lib_q;
using lib_r;
using lib_00;
using lib_cat33SL;

namespace lib_catCfdi33
{
  public class catCfdi33
  {
    /// <summary>
    /// Each row holds four pipe-separated fields: code, description and two Si/No flags.
    /// RegimenFiscal_desc2 reads the third field as fisica and the fourth as moral. The rows are
    /// not sorted by code, so each lookup scans until it finds a match.
    /// </summary>
    public static string[] RegimenFiscal = new string[]{
      "601|General de Ley Personas Morales|No|Si",
      "603|Personas Morales con Fines no Lucrativos|No|Si",
      "605|Sueldos y Salarios e Ingresos Asimilados a Salarios|Si|No",
      "606|Arrendamiento|Si|No",
      "608|Demás ingresos|Si|No",
      "609|Consolidación|No|Si",
      "610|Residentes en el Extranjero sin Establecimiento Permanente en México|Si|Si",
      "611|Ingresos por Dividendos (socios y accionistas)|Si|No",
      "612|Personas Físicas con Actividades Empresariales y Profesionales|Si|No",
      "614|Ingresos por intereses|Si|No",
      "615|Régimen de los ingresos por obtención de premios|Si|No",
      "616|Sin obligaciones fiscales|Si|No",
      "620|Sociedades Cooperativas de Producción que optan por diferir sus ingresos|No|Si",
      "621|Incorporación Fiscal|Si|No",
      "622|Actividades Agrícolas, Ganaderas, Silvícolas y Pesqueras|Si|Si",
      "623|Opcional para Grupos de Sociedades|No|Si",
      "624|Coordinados|No|Si",
      "628|Hidrocarburos|No|Si",
      "607|Régimen de Enajenación o Adquisición de Bienes|No|Si"   
    };
    public static bool RegimenFiscal_valida(string cve)
    {
      string[] partes=null;
      foreach(string x in RegimenFiscal)
      {
        partes=x.Split('|');
        // Matching is exact and case-sensitive on the first field. A null cve matches no row, so
        // the method returns false.
        if(cve==partes[0]) return true;
      }        
      return false;
    }
    public static string RegimenFiscal_desc(string cve)
    {
      string[] partes=null;
      foreach(string x in RegimenFiscal)
      {
        partes=x.Split('|');
        if(cve==partes[0]) return partes[1];
      }        
      // An unknown code gives an empty description, not null.
      return "";
    }
    /// <summary>
    /// The method returns an empty string both when the code is found and when it is not. A caller
    /// tells a miss from a hit by desc staying empty.
    /// </summary>
    public static string RegimenFiscal_desc2(string cve, out string desc, out string moral, out string fisica)
    {
      desc="";moral="";fisica="";
      string[] partes=null;
      foreach(string x in RegimenFiscal)
      {
        partes=x.Split('|');
        // A row with fewer than four fields stops the scan and returns an error text, even if a
        // later row would match.
        if(partes.Length<4) return "ERR no esta completo";
        // The flag order is reversed in the assignment: the third field goes to fisica and the
        // fourth to moral. For example, 605 gives fisica Si and moral No.
        if(cve==partes[0])
        {desc=partes[1];fisica=partes[2];moral=partes[3];return "";}
      }        
      return "";
    }
    public static string valida_moneda(string mon1)
    {
      // Runs a count of monedas rows with the quoted code in catalog catMon. The currency is
      // accepted when cat33SL.hay returns true for field m; otherwise the message names the code.
      if(lib_cat33SL.cat33SL.hay("catMon","select count(*) as m from monedas where mon_clave="+lib_q.Q.sql(mon1),"m"))
       return "";
      return "No hay Moneda "+mon1;
    }
    
    public static int decimales_moneda(string mon1)
    {
      string err1="";
      int deci=0;
      err1=cat33SL.leeInt("catMon","select mon_decimal from monedas where mon_clave="+Q.sql(mon1),
              "mon_decimal",out deci);
      // Any read error is logged and the method falls back to 2 decimals instead of failing.
      if(err1!="")
      { R.log3("catCfdi33","decimales_mon "+mon1+"  "+err1+"  v="+deci);return 2;}
      return deci;
    }
    
    public static int get_moneda_porc(string mon1)
    {
      string err1="";
      int variacion=0;
      err1=cat33SL.leeInt("catMon","select mon_variacion from monedas where mon_clave="+Q.sql(mon1),
              "mon_variacion",out variacion);
      // On a read error the method returns 0, and valida_tc treats 0 as a failed check.
      if(err1!="")
      { R.log3("catCfdi33","mon_variacion "+mon1+"  "+err1+"   v="+variacion);return 0;}
      return variacion;
    }
    public static decimal get_tc(string monedaIn, DateTime fecha)
    {
      decimal valida1=0;
      decimal tcSqlite=0;
      string errSqlite="";
      
      // Takes the single newest tc_valor for the currency from tiposcambio in catalog catTC,
      // ordered by tc_fecha descending.
      string sqlite="select tc_valor from tiposcambio where tc_moneda1="+Q.sql(monedaIn)+
                    " order by tc_fecha desc limit 1";
  
        errSqlite = cat33SL.leeDec("catTC",sqlite,"tc_valor",out tcSqlite);
        valida1=tcSqlite;
        // On a read error, MXN falls back to 1 and USD to 19. Any other currency keeps whatever
        // value the read left in tcSqlite.
        if(errSqlite!="")
        {
          R.log3("catCfdi33","get_tc Sqlite mon="+monedaIn+" fch="+Q.editf(fecha,"aaaa-mm-dd")+"  d1="+
           tcSqlite+"   err="+errSqlite);
          if(monedaIn=="MXN") valida1=1;
          if(monedaIn=="USD") valida1=19;
        }
      return valida1;
    }
    public static bool valida_tc(string moneda, DateTime fecha, decimal tc)
    {
      decimal porc=0,d1=0;
      decimal v_max,v_min;

      // A zero or negative rate is rejected before any catalog access.
      if(tc<=0) return false;
      
      porc=get_moneda_porc(moneda);
      if(porc<=0)
      { R.log3("catCfdi33","validaTC getPorc mon="+moneda+" CERO"); return false;}
      // Turns the whole-number percentage into a fraction, so 5 becomes 0.05.
      porc=porc/100;
      
      d1=get_tc(moneda,fecha);
      if(d1<=0)
      {
        R.log3("catCfdi33","validaTC getTC mon="+moneda+"  "+Q.editf(fecha,"aaaa-mm-dd")+"  tc CERO");
        return false;
      }
      
      // Worked example: with a reference rate of 20 and a 5 percent allowance, the band is 19 to
      // 21 inclusive. A rate of 21.5 is rejected and 19.5 is accepted.
      v_max=d1*(1+porc);
      if(tc>v_max) return false;
      v_min=(d1*(1-porc));
      if(d1 > 0 && tc<v_min) return false;
      return true;
    }

    public static bool valida_TasaOCuota(string tipo, string Impuesto, string TipoFactor, string TasaOCuota)
    {
      string[] dig;
      decimal tasa;
      
      // When the SVR_VALDEC marker file exists under the path built from Z.disco, non-exempt
      // values must have exactly one dot and six decimals. For example, "0.160000" passes and
      // "0.16" fails.
      if(File.Exists(Z.disco+"/procesos/SVR_VALDEC") && TipoFactor!="Exento")
      {
        dig=TasaOCuota.Split('.');
        if(dig.Length!=2) return false;
        if(dig[1].Length!=6) return false;
      }
      
      // Decimal equality ignores trailing zeros, so 0.160000 compares equal to 0.16 in the checks
      // below.
      tasa=Q.tod(TasaOCuota);
      // Impuesto 001 is rejected for tipo T. Otherwise it needs factor Tasa with a value from 0 to
      // 0.35 inclusive.
      if(Impuesto=="001")
      {
        if(tipo=="T") return false;
        if(TipoFactor!="Tasa") return false;
        if(tasa<0 || tasa>0.35m) return false;
        return true;
      }
      if(Impuesto=="002")
      {
        // For tipo R, Impuesto 002 takes any Tasa from 0 to 0.16 inclusive. Other tipos are
        // limited to the exact values listed further down.
        if(tipo=="R")
        {
          if(TipoFactor!="Tasa") return false;
          if(tasa>=0 && tasa<=0.16m) return true;
          return false;
        }
        if(TipoFactor=="Exento")
        {
          // Exento requires the text itself to be empty, so it is tested before any numeric value.
          if(TasaOCuota!="") return false;
          return true;
        }
        if(TipoFactor=="Cuota") return false;
        // Outside tipo R, only 0, 0.16 and 0.08 are accepted for 002.
        if(tasa==0 || tasa==0.16m || tasa==0.08m) return true;
        return false;
      }
      if(Impuesto=="003")
      {
        // Impuesto 003 as a Tasa must equal one of the listed values exactly. For example, 0.265
        // passes and 0.26 fails.
        if(TipoFactor=="Tasa")
        {
          if( tasa==0.265m || tasa==0.30m || tasa==0.53m
          || tasa==0.50m || tasa==1.6m
          || tasa==0.304m || tasa==0.25m || tasa==0.09m || tasa==0.08m
          || tasa==0.07m || tasa==0.06m || tasa==0.03m || tasa==0)
          {
            return true;
          }
          return false;
        }
        if(TipoFactor=="Cuota")
        {
          // An 003 Cuota may be any amount from 0 to 43.77 inclusive.
          if(tasa>=0 && tasa<=43.77m) return true;
          return false;
        }      
        if(TipoFactor=="Exento")
        {
          if(TasaOCuota!="") return false;//no aplica para el IEPS, cuando exento, tasa=vacio
          return true;
        }
        return false;
      }
      // Any Impuesto code other than 001, 002 or 003 is rejected.
      return false;
    }
    public static bool valida_UsoCfdi(string rfc,string uso)
    {
      if(rfc.Length==12)
      {
        if(uso.dentro("G01,G02,G03,I01,I02,I03,I04,I05,I06,I07,I08,P01"))
         return true;
        return false;        
      }
      if(rfc.Length==13)
      {
        if(uso.dentro("G01,G02,G03,I01,I02,I03,I04,I05,I06,I07,I08,D01,D02,D03,D04,D05,D06,D07,D08,D09,D10,P01"))
         return true;
        return false;        
      }
      return false;
    }
    public static string valida_Bancarizado(string Fpago,
    string RfcEmisorCtaOrd, string NomBancoOrdExt, string CtaOrdenante,
    string RfcEmisorCtaBen, string CtaBeneficiario, string TipoCadPago)
    {
    //01 Efectivo. 02 Cheque nominativo. 03 Transferencia electrónica de fondos.
    //04 Tarjeta de crédito. 05 Monedero electrónico. 06 Dinero electrónico.
    //08 Vales de despensa. 12 Dación en pago. 13 Pago por subrogación.
    //14 Pago por consignación. 15 Condonación. 17 Compensación. 23 Novación.
    //24 Confusión. 25 Remisión de deuda. 26 Prescripción o  caducidad.
    //27 A satisfacción del acreedor. 28 Tarjeta de débito.
    //29 Tarjeta de servicios. 99 Por definir.

        if(Fpago=="99") return "";
        // Only form 03 may carry TipoCadPago. Form 99 never gets this far because of the early
        // return above.
        if(Fpago!="03")
        {
          if(TipoCadPago!="") return "CRP216 El campo TipoCadPago no se debe registrar.";
        }
        
        // The foreign generic RFC needs the bank name, except for forms 05 and 06, which forbid it.
        if(RfcEmisorCtaOrd=="XEXX010101000" && !Fpago.dentro("05,06"))
        { if(NomBancoOrdExt=="") return "CRP211 El campo NomBancoOrdExt se debe registrar.";}

        // For these forms every ordering and beneficiary field must be empty. The first filled
        // field decides which message is returned.
        if(Fpago.dentro("01,08,12,13,14,15,17,23,24,25,26,27"))
        {
          if(RfcEmisorCtaOrd!="") return "CRP238 El campo RfcEmisorCtaOrd no se debe registrar.";
          if(NomBancoOrdExt!="") return "CRP999 El campo NomBancoOrdExt no se debe registrar.";
          if(CtaOrdenante!="") return "CRP212 El campo CtaOrdenante no se debe registrar.";
          if(RfcEmisorCtaBen!="") return "CRP214 El campo RfcEmisorCtaBen no se debe registrar.";
          if(CtaBeneficiario!="") return "CRP215 El campo CtaBeneficiario no se debe registrar.";
        }
        // Account-number checks run only when CtaOrdenante is filled.
        if(Fpago.dentro("02,03,04,05,06,28,29,99") && CtaOrdenante!="")
        {
          if(Fpago=="02"){
            if(!Q.es_num(CtaOrdenante)) return "CRP213 El campo CtaOrdenante no cumple con el patrón requerido, no es numerico";
            // Form 02 accepts an all-numeric value of 11 or 18 characters.
            if(CtaOrdenante.Length!=11 && CtaOrdenante.Length!=18) return "CRP213 El campo CtaOrdenante no cumple con el patrón requerido, long solo 10,16,18";
          }
          if(Fpago=="03"){
            if(!Q.es_num(CtaOrdenante)) return "CRP213 El campo CtaOrdenante no cumple con el patrón requerido, no es numerico";
            // Form 03 accepts an all-numeric value of 10, 16 or 18 characters.
            if(CtaOrdenante.Length!=10  && CtaOrdenante.Length!=16 && CtaOrdenante.Length!=18) return "CRP213 El campo CtaOrdenante no cumple con el patrón requerido, long solo 10,16,18";
          }

          // R.valida_expReg takes the pattern first and the value second, as in every check below.
          if(Fpago=="04" && !R.valida_expReg("[0-9]{16}",CtaOrdenante))
           return "CRP213 El campo CtaOrdenante no cumple con el patrón requerido.";

          if(Fpago=="05" && !R.valida_expReg("[0-9]{10,11}|[0-9]{15,16}|[0-9]{18}|[A-Z0-9_]{10,50}",CtaOrdenante))
           return "CRP213 El campo CtaOrdenante no cumple con el patrón requerido.";

          if(Fpago=="06" && !R.valida_expReg("[0-9]{10}",CtaOrdenante))
           return "CRP213 El campo CtaOrdenante no cumple con el patrón requerido.";

          if(Fpago=="28" && !R.valida_expReg("[0-9]{16}",CtaOrdenante))
           return "CRP213 El campo CtaOrdenante no cumple con el patrón requerido.";

          if(Fpago=="29" && !R.valida_expReg("[0-9]{15,16}",CtaOrdenante))
           return "CRP213 El campo CtaOrdenante no cumple con el patrón requerido.";
        }
        // Form 06 must not carry any beneficiary RFC or beneficiary account.
        if(Fpago=="06")
        {
          if(RfcEmisorCtaBen!="" || CtaBeneficiario!="")
            return "CRP999 Para FormaDePago 06 no se debe registrar RfcEmisorCtaBen, ni CtaBeneficiario";
        }            
        if(CtaBeneficiario!="")
        {
          // Form 03 beneficiary accounts must be numeric with 10 or 18 characters. Every other
          // form uses the broader alternative pattern.
          if(Fpago=="03")
          {
            if(!Q.es_num(CtaBeneficiario)) return "CRP239 El campo CtaBeneficiario no cumple con el patrón requerido.";
            if(CtaBeneficiario.Length!=10 && CtaBeneficiario.Length!=18) return "CRP239 El campo CtaBeneficiario no cumple con el patrón requerido.";
          }
          else
          {
            if(!R.valida_expReg("[0-9]{10,11}|[0-9]{15,16}|[0-9]{18}|[A-Z0-9_]{10,50}",CtaBeneficiario))
             return "CRP239 El campo CtaBeneficiario no cumple con el patrón requerido.";
          }
        }
        // Forms 05 and 06 must not carry a bank name. For other forms, the generic foreign RFC
        // requires one.
        if(Fpago.dentro("05,06"))
        { if(NomBancoOrdExt!="") return "CRP999 Pago:NomBancoOrdExt no se debe registrar para FormaDePago 05 y 06";}
        else
        {
          if(RfcEmisorCtaOrd=="XEXX010101000")
          { if(NomBancoOrdExt=="") return "CRP211 El campo NomBancoOrdExt se debe registrar.";}          
        }
      return "";
    }
    
    public static string validaProdServ(string cveProdServ, out string lleva_iva, out string lleva_ieps, 
        out string lleva_compl, out bool compl_opcional)
    {
      // Every key starts as opcional with no complement and an optional complement. Only the two
      // keys in the switch mark VAT as required, and the returned string is always empty.
      lleva_iva="opcional";lleva_ieps="opcional";
      lleva_compl="";compl_opcional=true;
      
      switch(cveProdServ)
      {
        case "84121603" : lleva_iva="si";break;
        case "84121604" : lleva_iva="si";break;
      }
      return "";
    }
    public static string validaPedimento(string ped1)
    {
      // The value must be two digits, two spaces, two digits, two spaces, four digits, two spaces
      // and seven digits, for example "23  47  3420  3001234".
      if(!R.valida_expReg("[0-9]{2}  [0-9]{2}  [0-9]{4}  [0-9]{7}",ped1))
      return "No cumple con Patron de Pedimento";
    
      string yy="",adu="",pat="",sec="",contador="";
      int anio1;
      
      // Fixed offsets follow that layout: year at 0, customs office at 4, patent at 8, then the
      // first of the seven digits and the rest.
      yy=ped1.Substring(0,2);adu=ped1.Substring(4,2);
      pat=ped1.Substring(8,4);sec=ped1.Substring(14,1);
      contador=ped1.Substring(15);
      
      anio1=yy.toi();
      // The two-digit year must fall between the current two-digit year minus 10 and the current
      // two-digit year. When the year ends in 25, that means 15 through 25.
      if(anio1>DateTime.Now.Year%100)
       return "Anio no es menor igual a 2 digitos de "+DateTime.Now.Year;
      anio1=DateTime.Now.Year%100-10;
      if(anio1>yy.toi())
       return "Anio no es mayor igual a 2 digitos de "+DateTime.Now.Year+" menos 10";      
      // The catalog lookup uses yy plus 2000 as pa_ejer, so 23 is looked up as 2023.
      anio1=yy.toi()+2000;

      if(!cat33SL.hay("catPatAdu","select count(*) as m from patAdu where pa_aduana="+adu.sql()+
       " and pa_patente="+pat.sql()+
       " and pa_ejer="+anio1.sql(),"m"))
        return "No hay registro de Aduana="+adu+"  Patente="+pat+"  en "+anio1;
        
      return "";
    }
    
    public static bool valida_fracc(string fracc1, out DateTime fechaIni, 
      out DateTime fechaFin, out string um1)
    {
      string err1="",fecha1="";
      // Year 1900 marks the date outputs as unset until the catalog reads succeed.
      fechaIni=new DateTime(1900,1,1);fechaFin=new DateTime(1900,1,1);
      um1="";
      
      // Existence, unit, start and end are read with separate queries on the fracciones table in
      // catalog catComExt.
      if(!cat33SL.hay("catComExt","select count(*) as m from fracciones where frac_num="+Q.sql(fracc1),"m"))
         return false;

      err1="";
      err1=cat33SL.leeStr("catComExt","select frac_um from fracciones where frac_num="+Q.sql(fracc1),
      "frac_um",out um1);
      if(err1!="") return false;

      err1=cat33SL.leeStr("catComExt","select frac_inicia from fracciones where frac_num="+Q.sql(fracc1),
      "frac_inicia",out fecha1);
      // A missing start date, or one whose parsed year is 1900, makes the fraction invalid.
      if(err1!="" || fecha1=="") return false;
      fechaIni=fecha1.str_dt();
      if(fechaIni.Year==1900) return false;
      
      err1=cat33SL.leeStr("catComExt","select frac_fin from fracciones where frac_num="+Q.sql(fracc1),
      "frac_fin",out fecha1);
      // A blank or unreadable end, or one that parses to year 1900, becomes year 2100, which
      // leaves the fraction open-ended.
      if(err1!="" || fecha1.Trim() == "") fechaFin=new DateTime(2100,1,1);
      else fechaFin=fecha1.str_dt();
      if(fechaFin.Year==1900) fechaFin=new DateTime(2100,1,1);

      return true;
    }
    
    //rango de CP para requerido aduanero
    public static bool CodigoPostalIva8(string cp)
    {
        //rangos validos para apartado 20 ifaucf1
        string[] min_max = 
        {
            "21000-22767", "22769-22796", "22798-22804", "22806-22823",
            "22825-22826", "22828-22833", "22835-22861", "22863-22863",
            "22865-22876", "22878-22905", "22907-22935", "22938-22941",
            "22944-22947", "22949-22952", "22954-22955", "22957-22965",
            "22967-22971", "22973-22975", "22977-22978", "22980-22982",
            "22984-22991", "22993-22999",
            "31820-31849", "32000-32799", "32850-32899", "32980-32999",
            "26000-26339", "26400-26499", "26640-26699", "27500-27549",
            "65000-65069", "83400-83799", "83860-83899", "84000-84119",
            "84140-84159", "84180-84319", "84620-84639", "87300-87599",
            "88000-88879", "88900-88999"
        };

        int mny, mxy, cpZ;
        // Each range is inclusive and checked in turn. For example, 22768 matches no range, while
        // 22769 matches 22769-22796.
        foreach(string rangos in min_max)
        {
            string[] rng = rangos.Split('-');
            // Entries without a dash are skipped.
            if (rng.Length < 2) continue;//basura
            mny = rng[0].toi();//por alguna razon es un string
            mxy = rng[1].toi();
            cpZ = cp.toi();
            
            if (mny > cpZ) continue;//si Y no es mayor igual que X
            if (mxy < cpZ) continue;//si Y no es menor igual que X
            
            return true;
        }
        return false;
    }
    //clave producto   con patron en  IFAUCF8.lookup
    public static bool ProdServIva8(string ClaveProdServ)
    {
        // The product key is accepted when cat33SL.hay returns true for the count query on
        // ClaveProdServ_EF in the catalog of the same name.
        return cat33SL.hay("ClaveProdServ_EF","select count(*) as m from ClaveProdServ_EF where ClaveProdServ="+ClaveProdServ.sql() ,"m");
    }
  }
}
