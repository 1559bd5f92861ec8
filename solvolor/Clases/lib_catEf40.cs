/*
 * Holds fixed catalogs as arrays of "code|description" strings and answers two questions about
 * each: whether a code exists, and what text to show for it. Every public pair of methods forwards
 * to the shared Desc and Valida. Both split each entry on '|' and compare the first field exactly,
 * case included, and both skip entries with fewer than two fields.
 */
using System;

namespace solvolor.Clases
{
  public class lib_catEf40
  {
    /// <summary>
    /// Returns the code and description joined by a dash, so FormaPago with "03" gives
    /// "03-Transferencia electrónica de fondos". A missing code such as "07" gives "07-no hay
    /// descripcion", so the result is never empty and cannot signal absence; use Valida for that.
    /// </summary>
    static string Desc(string[] lista, string cve)
    {
      string[] noms;
      foreach (string d in lista)
      {
        noms = d.Split('|');
        if (noms.Length < 2)
          continue;
        if (noms[0] == cve)
          return noms[0] + "-" + noms[1];
      }
      return cve + "-no hay descripcion";
    }
    /// <summary>
    /// Public, so callers can check a code against any array in this layout. Only the first field
    /// is matched, so "pue" fails for MetodoPago while "PUE" passes.
    /// </summary>
    public static bool Valida(string[] lista, string cve)
    {
      string[] noms;
      foreach (string d in lista)
      {
        noms = d.Split('|');
        if (noms.Length < 2)
          continue;
        if (noms[0] == cve)
          return true;
      }
      return false;
    }
    /// <summary>
    /// Each Desc and Valida wrapper is bound to one catalog array, so a new catalog needs its own
    /// array plus a matching pair of wrappers.
    /// </summary>
    public static string TipoDeComprobanteDesc(string cve)
    {
      return Desc(TipoDeComprobante, cve);
    }
    public static bool TipoDeComprobanteValida(string cve)
    {
      return Valida(TipoDeComprobante, cve);
    }
    public static string ImpuestoDesc(string cve)
    {
      return Desc(Impuesto, cve);
    }
    public static bool ImpuestoValida(string cve)
    {
      return Valida(Impuesto, cve);
    }
    public static string RegimenFiscalDesc(string cve)
    {
      return Desc(RegimenFiscal, cve);
    }
    public static bool RegimenFiscalValida(string cve)
    {
      return Valida(RegimenFiscal, cve);
    }
    public static string FormaPagoDesc(string cve)
    {
      return Desc(FormaPago, cve);
    }
    public static bool FormaPagoValida(string cve)
    {
      return Valida(FormaPago, cve);
    }
    public static string MetodoPagoDesc(string cve)
    {
      return Desc(MetodoPago, cve);
    }
    public static bool MetodoPagoValida(string cve)
    {
      return Valida(MetodoPago, cve);
    }
    public static string TipoRelacionDesc(string cve)
    {
      return Desc(TipoRelacion, cve);
    }
    public static bool TipoRelacionValida(string cve)
    {
      return Valida(TipoRelacion, cve);
    }
    public static string UsoCfdiDesc(string cve)
    {
      return Desc(UsoCfdi, cve);
    }
    public static bool UsoCfdiValida(string cve)
    {
      return Valida(UsoCfdi, cve);
    }

    /// <summary>
    /// The arrays are public, static and writable, so every caller shares the same instances and a
    /// change made anywhere is seen by all lookups.
    /// </summary>
    public static string[] TipoDeComprobante = new string[] {"I|Ingreso",
"E|Egreso",
"N|Nomina",
"T|Traslado",
"P|Pago"};
    public static string[] Impuesto = new string[] {"001|ISR",
"002|IVA",
"003|IEPS"};
    /// <summary>
    /// Desc and Valida use only the first two fields. The Si or No flags in the third and fourth
    /// places are carried along but never read by this class.
    /// </summary>
    public static string[] RegimenFiscal = new string[] {"601|General de Ley Personas Morales|No|Si",
"603|Personas Morales con Fines no Lucrativos|No|Si",
"605|Sueldos y Salarios e Ingresos Asimilados a Salarios|Si|No",
"606|Arrendamiento|Si|No",
"607|Régimen de Enajenación o Adquisición de Bienes|No|Si",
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
"625|Regimen Actividades Empresariales con ingresos de Plataformas Tecnologicas|Si|No",
"628|Hidrocarburos|No|Si",
"629|De los Regímenes Fiscales Preferentes y de las Empresas Multinacionales|Si|No",
"630|Enajenación de acciones en bolsa de valores|Si|No"
};
    /// <summary>
    /// Codes are two-digit strings with leading zeros, so "3" does not match "03".
    /// </summary>
    public static string[] FormaPago = new string[] {"01|Efectivo",
"02|Cheque nominativo",
"03|Transferencia electrónica de fondos",
"04|Tarjeta de crédito",
"05|Monedero electrónico",
"06|Dinero electrónico",
"08|Vales de despensa",
"12|Dación en pago",
"13|Pago por subrogación",
"14|Pago por consignación",
"15|Condonación",
"17|Compensación",
"23|Novación",
"24|Confusión",
"25|Remisión de deuda",
"26|Prescripción o caducidad",
"27|A satisfacción del acreedor",
"28|Tarjeta de débito",
"29|Tarjeta de servicios",
"30|Aplicación de anticipos",
"31|Intermediario pagos",
"99|Por definir"
};
    /// <summary>
    /// Codes here are three letters rather than digits, and they match only in upper case.
    /// </summary>
    public static string[] MetodoPago = new string[] {"PUE|Pago en una sola exhibición",
"PPD|Pago en parcialidades o diferido"
};
    public static string[] TipoRelacion = new string[] {"01|Nota de crédito de los documentos relacionados",
"02|Nota de débito de los documentos relacionados",
"03|Devolución de mercancía sobre facturas o traslados previos",
"04|Sustitución de los CFDI previos",
"05|Traslados de mercancias facturados previamente",
"06|Factura generada por los traslados previos",
"07|CFDI por aplicación de anticipo",
"08|Factura generada por pagos en parcialidades",
"09|Factura generada por pagos diferidos"
};
    /// <summary>
    /// UsoCfdiDesc("G03") returns "G03-Gastos en general". Trailing periods in some descriptions
    /// come back unchanged.
    /// </summary>
    public static string[] UsoCfdi = new string[] {"G01|Adquisición de mercancias",
"G02|Devoluciones, descuentos o bonificaciones",
"G03|Gastos en general",
"I01|Construcciones",
"I02|Mobilario y equipo de oficina por inversiones",
"I03|Equipo de transporte",
"I04|Equipo de computo y accesorios",
"I05|Dados, troqueles, moldes, matrices y herramental",
"I06|Comunicaciones telefónicas",
"I07|Comunicaciones satelitales",
"I08|Otra maquinaria y equipo",
"D01|Honorarios médicos, dentales y gastos hospitalarios.",
"D02|Gastos médicos por incapacidad o discapacidad",
"D03|Gastos funerales.",
"D04|Donativos.",
"D05|Intereses reales efectivamente pagados por créditos hipotecarios (casa habitación).",
"D06|Aportaciones voluntarias al SAR.",
"D07|Primas por seguros de gastos médicos.",
"D08|Gastos de transportación escolar obligatoria.",
"D09|Depósitos en cuentas para el ahorro, primas que tengan como base planes de pensiones.",
"D10|Pagos por servicios educativos (colegiaturas)",
"P01|Por definir"
};
  }
}
