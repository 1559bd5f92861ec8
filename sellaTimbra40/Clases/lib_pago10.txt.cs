/*
 * Holds the data of a version 1.0 payment complement: a list of payments, each with the documents
 * it pays. Three static methods work on that list: txt builds a readable text summary, genXML
 * builds the pago10 XML fragment, and valida checks the payments against amount and currency
 * rules. getNS supplies the namespace declaration or the schema-location pair that goes with the
 * fragment. Every one of these methods returns an empty string for a null or empty list. valida
 * also returns an empty string when all checks pass, so a caller cannot tell a missing list from a
 * valid one by the result alone.
 */
using System;
using System.Collections.Generic;
using lib_q;
using System.Text;
using System.Security;
using static solvolor.Clases.lib_catCfdi40;
using lib_r;

namespace sellaTimbra40.Clases
{
    public class lib_pago10
    {
        public lib_pago10()
        {

        }

        /// <summary>
        /// One document paid by a payment. Its numeric fields default to 0; genXML leaves most of
        /// them out at 0, and valida rejects zero amounts.
        /// </summary>
        public class eDoctoRelacionado
        {
            public string IdDocumento = "";
            public string Serie = "";
            public string Folio = "";
            public string MonedaDR = "";

            public string MetodoDePagoDR = "";
            /// <summary>
            /// 0 means not given: genXML omits the attribute, and valida rejects 0 when
            /// MetodoDePagoDR is PIP or PPD.
            /// </summary>
            public int NumParcialidad = 0;
            /// <summary>
            /// 0 means no exchange rate. A rate is only written, and only allowed by valida, when
            /// MonedaDR differs from the payment's MonedaP.
            /// </summary>
            public Decimal TipoCambioDR = 0;
            public Decimal ImpSaldoAnt = 0;
            public Decimal ImpPagado = 0;
            public Decimal ImpSaldoInsoluto = 0;

            public eDoctoRelacionado()
            {

            }
        }

        /// <summary>
        /// One payment. Optional string fields stay "" when unused, and both txt and genXML skip a
        /// field whose value is exactly "".
        /// </summary>
        public class ePago10
        {
            /// <summary>
            /// valida does not check the date, so a payment that never sets it is written with this
            /// 1900 default.
            /// </summary>
            public DateTime FechaPago = new DateTime(1900, 1, 1);
            public string FormaDePagoP = "";
            public string MonedaP = "";
            public Decimal TipoCambioP = 0;
            public Decimal Monto = 0;
            public string NumOperacion = "";
            public string RfcEmisorCtaOrd = "";
            public string NomBancoOrdExt = "";
            public string CtaOrdenante = "";
            public string RfcEmisorCtaBen = "";
            public string CtaBeneficiario = "";
            public string TipoCadPago = "";
            public string CertPago = "";
            public string CadPago = "";
            public string SelloPago = "";
            /// <summary>
            /// Created non-null, so the document loops in txt, genXML and valida can run without a
            /// null check unless a caller assigns null.
            /// </summary>
            public List<eDoctoRelacionado> listaDocRel = new List<eDoctoRelacionado>();

            public ePago10()
            {

            }

            /// <summary>
            /// This is a shared, writable static. Changing it changes the line breaks in txt for
            /// every caller, while txt's heading and all of genXML keep a literal "\n".
            /// </summary>
            public static string lf = "\n";

            /// <summary>
            /// Concatenates strings payment by payment. Optional payment fields are left out when
            /// empty, but every document field is printed even when blank or 0. TipoCambio is
            /// printed whenever it is positive, whatever the currency.
            /// </summary>
            public static string txt(List<ePago10> p1)
            {
                if (p1 == null) return "";
                if (p1.Count <= 0) return "";

                string r = "";
                r += "Complemento de Pago 1.0\n\n";

                // For example, one payment with one document produces the heading, three payment
                // lines, a blank line, the DoctoRelacionado title and eight document lines.
                foreach (ePago10 x in p1)
                {
                    r = r + "FechaPago   = " + Q.editf(x.FechaPago, "aaaa-mm-dd hh:mm:ss") + lf;
                    r = r + "FormaDePago = " + x.FormaDePagoP + lf;
                    r = r + "Monto Pagado= " + x.Monto.ToString() + "  Moneda= " + x.MonedaP + lf;

                    if (x.TipoCambioP > 0)
                    {
                        r = r + "TipoCambio  = " + x.TipoCambioP.ToString() + lf;
                    }

                    if (x.NumOperacion != "") r = r + "NumOperacion   = " + x.NumOperacion + lf;
                    if (x.RfcEmisorCtaOrd != "") r = r + "RfcEmisorCtaOrd= " + x.RfcEmisorCtaOrd + lf;
                    if (x.NomBancoOrdExt != "") r = r + "NomBancoOrdExt = " + x.NomBancoOrdExt + lf;
                    if (x.CtaOrdenante != "") r = r + "CtaOrdenante   = " + x.CtaOrdenante + lf;
                    if (x.RfcEmisorCtaBen != "") r = r + "RfcEmisorCtaBen= " + x.RfcEmisorCtaBen + lf;
                    if (x.CtaBeneficiario != "") r = r + "CtaBeneficiario= " + x.CtaBeneficiario + lf;
                    if (x.TipoCadPago != "") r = r + "TipoCadPago    = " + x.TipoCadPago + lf;
                    if (x.CertPago != "") r = r + "CertPago       = " + x.CertPago + lf;
                    if (x.CadPago != "") r = r + "CadPago        = " + x.CadPago + lf;
                    if (x.SelloPago != "") r = r + "SelloPago      = " + x.SelloPago + lf;

                    foreach (eDoctoRelacionado y in x.listaDocRel)
                    {
                        r = r + lf;
                        r = r + "DoctoRelacionado" + lf;

                        r = r + "IdDocumento     = " + y.IdDocumento + lf;
                        r = r + "Serie           = " + y.Serie + "   Folio=" + y.Folio + lf;
                        r = r + "Moneda          = " + y.MonedaDR + "   TipoCambioDR= " + y.TipoCambioDR.ToString() + lf;
                        r = r + "MetodoDePago    = " + y.MetodoDePagoDR + lf;
                        r = r + "NumParcialidad  = " + y.NumParcialidad.ToString() + lf;
                        r = r + "ImpSaldoAnt     = " + y.ImpSaldoAnt.ToString() + lf;
                        r = r + "ImpPagado       = " + y.ImpPagado.ToString() + lf;
                        r = r + "ImpSaldoInsoluto= " + y.ImpSaldoInsoluto.ToString() + lf;

                    }

                }

                // Ends the text with an extra blank line after the last payment.
                r += lf;

                return r;
            }

            /// <summary>
            /// The comparison is exact and case-sensitive. t == "NS" gives the xmlns declaration
            /// ending in a newline. Any other t gives the schema-location pair, which starts with a
            /// space so it can be appended to an existing schemaLocation value.
            /// </summary>
            public static string getNS(string t, List<ePago10> p1)
            {
                if (p1 == null) return "";
                if (p1.Count <= 0) return "";

                if (t == "NS") return "xmlns:pago10=\"http://www.sat.gob.mx/Pagos\"\n";

                return " http://www.sat.gob.mx/Pagos  http://www.sat.gob.mx/sitio_internet/cfd/Pagos/Pagos10.xsd";

            }

            /// <summary>
            /// Uses SecurityElement.Escape to replace XML special characters with entities, so a
            /// free-text value cannot break out of the double-quoted attribute it is written into.
            /// </summary>
            private static string atr(string s)
            {
                return SecurityElement.Escape(s);
            }

            /// <summary>
            /// Writes a Pagos element holding one Pago per payment and one self-closing
            /// DoctoRelacionado per document, with attributes in a fixed order. There is no XML
            /// declaration and no namespace declaration; those come from getNS and the caller.
            /// </summary>
            public static string genXML(List<ePago10> p1)
            {
                if (p1 == null) return "";
                if (p1.Count <= 0) return "";

                StringBuilder sb = new StringBuilder();
                sb.Append("<pago10:Pagos  Version=\"1.0\" >\n");

                // A fixed pattern used for both exchange rates, TipoCambioP and TipoCambioDR.
                // Amounts use a pattern built from the currency instead.
                String patron_numero = "zzzzz.9999";

                foreach (ePago10 x in p1)
                {
                    // Rebuilt for each payment from the decimal count of MonedaP. For example, a
                    // count of 2 gives "zzzzzzzzz.9(2)", which is used for Monto only.
                    String patron = "zzzzzzzzz.9(" + CfdiCatalog.decimales_moneda(x.MonedaP).ToString() + ")";

                    sb.Append("<pago10:Pago ");

                    sb.Append("FechaPago=\""); sb.Append(R.fecha_xml(x.FechaPago)); sb.Append("\" ");
                    sb.Append("FormaDePagoP=\""); sb.Append(atr(x.FormaDePagoP)); sb.Append("\" ");
                    sb.Append("MonedaP=\""); sb.Append(atr(x.MonedaP)); sb.Append("\" ");

                    // Uses the same Q.dentro test against "MXN,XXX" as valida, which requires
                    // TipoCambioP > 0 when the test fails and forbids it when it passes. Here a
                    // failing test writes the attribute even if TipoCambioP is 0.
                    if (!Q.dentro(x.MonedaP, "MXN,XXX"))
                    {
                        sb.Append("TipoCambioP=\""); sb.Append(Q.editn(x.TipoCambioP, patron_numero).Trim()); sb.Append("\" ");
                    }

                    // Monto is always written, with no check that it is positive.
                    sb.Append("Monto=\""); sb.Append(Q.editn(x.Monto, patron).Trim()); sb.Append("\" ");

                    if (x.NumOperacion != "")
                    {
                        sb.Append("NumOperacion=\""); sb.Append(atr(x.NumOperacion)); sb.Append("\" ");
                    }

                    if (x.RfcEmisorCtaOrd != "")
                    {
                        sb.Append("RfcEmisorCtaOrd=\""); sb.Append(atr(x.RfcEmisorCtaOrd)); sb.Append("\" ");
                    }

                    if (x.NomBancoOrdExt != "")
                    {
                        sb.Append("NomBancoOrdExt=\""); sb.Append(atr(x.NomBancoOrdExt)); sb.Append("\" ");
                    }

                    if (x.CtaOrdenante != "")
                    {
                        sb.Append("CtaOrdenante=\""); sb.Append(atr(x.CtaOrdenante)); sb.Append("\" ");
                    }

                    if (x.RfcEmisorCtaBen != "")
                    {
                        sb.Append("RfcEmisorCtaBen=\""); sb.Append(atr(x.RfcEmisorCtaBen)); sb.Append("\" ");
                    }

                    if (x.CtaBeneficiario != "")
                    {
                        sb.Append("CtaBeneficiario=\""); sb.Append(atr(x.CtaBeneficiario)); sb.Append("\" ");
                    }

                    if (x.TipoCadPago != "")
                    {
                        sb.Append("TipoCadPago=\""); sb.Append(atr(x.TipoCadPago)); sb.Append("\" ");
                    }

                    if (x.CertPago != "")
                    {
                        sb.Append("CertPago=\""); sb.Append(atr(x.CertPago)); sb.Append("\" ");
                    }

                    if (x.CadPago != "")
                    {
                        sb.Append("CadPago=\""); sb.Append(atr(x.CadPago)); sb.Append("\" ");
                    }

                    if (x.SelloPago != "")
                    {
                        sb.Append("SelloPago=\""); sb.Append(atr(x.SelloPago)); sb.Append("\" ");
                    }

                    // Closes the Pago start tag after the optional attributes, so the documents
                    // that follow become its children.
                    sb.Append(" >\n");


                    // The pattern comes from each document's own MonedaDR. A document's amounts
                    // can therefore carry a different number of decimals than the payment's Monto.
                    foreach (eDoctoRelacionado y in x.listaDocRel)
                    {
                        String pat = "zzzzzzzzz.9(" + CfdiCatalog.decimales_moneda(y.MonedaDR).ToString() + ")";

                        sb.Append("<pago10:DoctoRelacionado  ");

                        // IdDocumento, MonedaDR and MetodoDePagoDR are always written, even when
                        // empty.
                        sb.Append("IdDocumento=\""); sb.Append(atr(y.IdDocumento)); sb.Append("\" ");

                        if (y.Serie != "")
                        {
                            sb.Append("Serie=\""); sb.Append(atr(y.Serie)); sb.Append("\" ");
                        }

                        if (y.Folio != "")
                        {
                            sb.Append("Folio=\""); sb.Append(atr(y.Folio)); sb.Append("\" ");
                        }

                        sb.Append("MonedaDR=\""); sb.Append(atr(y.MonedaDR)); sb.Append("\" ");

                        sb.Append("MetodoDePagoDR=\""); sb.Append(atr(y.MetodoDePagoDR)); sb.Append("\" ");

                        if (y.NumParcialidad > 0)
                        {
                            sb.Append("NumParcialidad=\""); sb.Append(y.NumParcialidad.ToString()); sb.Append("\" ");
                        }

                        // The same condition valida uses when it sums converted amounts. A rate on
                        // a same-currency document is never written.
                        if (x.MonedaP != y.MonedaDR && y.TipoCambioDR > 0)
                        {
                            sb.Append("TipoCambioDR=\""); sb.Append(Q.editn(y.TipoCambioDR, patron_numero).Trim()); sb.Append("\" ");
                        }

                        // ImpSaldoAnt and ImpPagado are dropped at 0 or below, but
                        // ImpSaldoInsoluto uses >= 0. A fully paid document therefore still shows
                        // ImpSaldoInsoluto 0, while a negative balance is omitted.
                        if (y.ImpSaldoAnt > 0)
                        {
                            sb.Append("ImpSaldoAnt=\""); sb.Append(Q.editn(y.ImpSaldoAnt, pat).Trim()); sb.Append("\" ");
                        }

                        if (y.ImpPagado > 0)
                        {
                            sb.Append("ImpPagado=\""); sb.Append(Q.editn(y.ImpPagado, pat).Trim()); sb.Append("\" ");
                        }

                        if (y.ImpSaldoInsoluto >= 0)
                        {
                            sb.Append("ImpSaldoInsoluto=\""); sb.Append(Q.editn(y.ImpSaldoInsoluto, pat).Trim()); sb.Append("\" ");
                        }

                        sb.Append(" />\n");

                    }

                    sb.Append("</pago10:Pago>\n");
                }

                sb.Append("</pago10:Pagos>\n");

                return sb.ToString();
            }

            /// <summary>
            /// Stops at the first failed rule and returns its message with the PAG099 prefix. It
            /// checks payment fields first, then each document, then the payment's document total
            /// against Monto.
            /// </summary>
            public static string valida(List<ePago10> pag)
            {
                if (pag == null) return "";
                if (pag.Count <= 0) return "";

                string r = "";

                Decimal SUMxDR;
                // Holds the converted total of the current payment's documents. It is reset for
                // each payment, so documents are never summed across payments.
                SUMxDR = 0;

                foreach (ePago10 x in pag)
                {
                    // The currency must pass the catalog check before decs1 is read. decs1 then
                    // limits Monto's decimals and sets the rounding of converted document amounts.
                    if (CfdiCatalog.valida_moneda(x.MonedaP) != "") return "PAG099 MonedaP invalida: " + x.MonedaP;
                    int decs1 = CfdiCatalog.decimales_moneda(x.MonedaP);

                    if (!Q.dentro(x.MonedaP, "MXN,XXX"))
                    {
                        if (x.TipoCambioP <= 0) return "PAG099 Pago:TipoCambioP debe existir si Pago:MonedaP no es MXN o XXX";
                    }
                    else
                    {
                        if (x.TipoCambioP > 0) return "PAG099 Pago:TipoCambioP NO debe existir si Pago:MonedaP si es MXN o XXX";
                    }

                    if (x.Monto <= 0) return "PAG099 Pago:Monto debe ser mayor que CERO";
                    if (R.dec1(x.Monto) > decs1) return "PAG099 Pago:Monto tiene mas decimales de " + decs1.ToString();

                    // Only the code "99" is refused here; no other FormaDePagoP value is compared
                    // against a catalog.
                    if (x.FormaDePagoP == "99") return "PAG099 FormaDePagoP no debe ser 99";

                    // TipoCadPago, CertPago, CadPago and SelloPago go together: once TipoCadPago
                    // is set, an empty value in any of the other three fails.
                    if (x.TipoCadPago != "")
                    {
                        if (x.CertPago == "" || x.CadPago == "" || x.SelloPago == "") return "PAG099 si existe Pago:TipoCadPago deben registarse CertPago, CadPago, SelloPago";
                    }

                    SUMxDR = 0;

                    foreach (eDoctoRelacionado y in x.listaDocRel)
                    {
                        // A document in another currency adds its ImpPagado divided by
                        // TipoCambioDR, rounded to decs1 places with Math.Round's default to-even
                        // rule. For example, with MonedaP USD and decs1 2, a MXN document paying
                        // 1000 at rate 3 adds 333.33.
                        SUMxDR += (x.MonedaP != y.MonedaDR && y.TipoCambioDR > 0) ? Math.Round(y.ImpPagado / y.TipoCambioDR, decs1) : y.ImpPagado;

                        if (y.MonedaDR == "XXX") return "PAG099 MonedaP no puede ser XXX";
                        if (CfdiCatalog.valida_moneda(y.MonedaDR) != "") return "PAG099 MonedaDR invalida " + y.MonedaDR;
                        int decs2 = CfdiCatalog.decimales_moneda(y.MonedaDR);

                        // This rate rule matches the condition genXML uses to write TipoCambioDR.
                        if (x.MonedaP != y.MonedaDR)
                        {
                            if (y.TipoCambioDR <= 0) return "PAG099 se debe registrar TipoCambioDR si MonedaDR es distinta a MonedaP en Pagos";
                        }
                        else if (x.MonedaP == y.MonedaDR)
                        {
                            if (y.TipoCambioDR > 0) return "PAG099 No se debe registrar TipoCambioDR si MonedaDR = MonedaP en Pagos";
                        }

                        // Every document must carry a positive previous balance and a positive
                        // payment, and its remaining balance may be 0 but not negative.
                        if (y.ImpSaldoAnt <= 0) return "PAG099 Pago:DoctoRelacionado:ImpSaldoAnt debe ser mayor que CERO";
                        if (y.ImpPagado <= 0) return "PAG099 Pago:DoctoRelacionado:ImpPagado debe ser mayor a CERO";
                        if (y.ImpSaldoInsoluto < 0) return "PAG099 Pago:DoctoRelacionado:ImpInsoluto no debe ser negativo";

                        // Decimals are limited by decs2, the count for the document's own currency
                        // rather than the payment's.
                        if (R.dec1(y.ImpSaldoAnt) > decs2) return "PAG099 Pago:DoctoRelacionado:ImpSaldoAnt tiene mas de " + decs2.ToString() + " decimales";
                        if (R.dec1(y.ImpPagado) > decs2) return "PAG099 Pago:DoctoRelacionado:ImpSaldoAnt tiene mas de " + decs2.ToString() + " decimales";
                        if (R.dec1(y.ImpSaldoInsoluto) > decs2) return "PAG099 Pago:DoctoRelacionado:ImpSaldoAnt tiene mas de " + decs2.ToString() + " decimales";

                        // PIP and PPD documents need a nonzero instalment number.
                        if (Q.dentro(y.MetodoDePagoDR, "PIP,PPD"))
                        {
                            if (y.NumParcialidad == 0) return "PAG099 Pago:DoctoRelacionado:NumParcialidad se debe registrar si MetodoDePagoDR es PIP o PPD";
                            if (y.ImpSaldoAnt == 0) return "PAG099 Pago:DoctoRelacionado:ImpSaldoAnt se debe registrar si MetodoDePagoDR es PIP o PPD";
                        }

                        bool usaPagado = true;
                        if (y.ImpPagado <= 0) usaPagado = false;

                        decimal pagado = y.ImpPagado;
                        if (!usaPagado) pagado = x.Monto;

                        // The balance must match exactly, with no rounding tolerance. For example,
                        // ImpSaldoAnt 1000 and ImpPagado 400 need ImpSaldoInsoluto exactly 600;
                        // 599.99 fails.
                        if ((y.ImpSaldoAnt - pagado) != y.ImpSaldoInsoluto) return "PAG099 Pago:DoctoRelacionado:ImpSaldoInsoluto no es ImpSaldoAnt - ImpPagado";
                    }


                    // The sum of ImpPagado over this payment's documents, each divided by its
                    // TipoCambioDR when its currency differs from MonedaP, may not exceed Monto. For
                    // example, with Monto 500 and documents paying 300 and 250, the sum is 550 and
                    // the payment is rejected. Equal or smaller sums pass.
                    if (SUMxDR > x.Monto) return "PAG099 ago:Monto debe ser menor o igual la suma de Pago:DoctoRelacionado:ImpPagado";
                }


                // Reached only when no rule returned early, and r is still empty, so an empty
                // result means every payment passed.
                return r;
            }

        }

    }
}
