/*
 * Holds payment records, each with its list of related documents, and turns a list of them into
 * four results: a readable text summary (txt), an XML Pagos fragment (genXML), the namespace and
 * schema-location strings that go with that fragment (getNS), and a validation message (valida).
 * All four static methods return an empty string for a null or empty list, so a caller can join
 * their results without checking. genXML does not call valida and writes whatever the fields hold,
 * so valida's empty result is the only sign that the data passed its checks.
 */
using lib_catCfdi33;
using lib_q;
using lib_r;
using System;
using System.Collections.Generic;
using System.Text;

namespace lib_pago10 {

    /// <summary>
    /// One related document paid by a payment. Empty strings and zeros are the 'not set' values:
    /// genXML omits Serie, Folio, NumParcialidad, ImpSaldoAnt and ImpPagado when they are empty or
    /// zero, while txt prints every field.
    /// </summary>
    public class eDoctoRelacionado {

        public string IdDocumento = "";
        public string Serie = "";
        public string Folio = "";
        public string MonedaDR = "";
        public string MetodoDePagoDR = "";
        public int NumParcialidad = 0;
        public decimal TipoCambioDR = 0;
        public decimal ImpSaldoAnt = 0;
        public decimal ImpPagado = 0;
        public decimal ImpSaldoInsoluto = 0;

    } // eDoctoRelacionado

    public class ePago10 {

        /// <summary>
        /// Line separator used by txt. It is public and static, so changing it affects every later
        /// call from any caller; the heading in txt uses a literal pair of newlines and does not
        /// follow it.
        /// </summary>
        public static string lf = "\n";

        /// <summary>
        /// No method here checks this value, so an unset date is written as the constructor
        /// default.
        /// </summary>
        public DateTime FechaPago = new DateTime(1900, 1, 1);
        public string FormaDePagoP = "";
        public string MonedaP = "";
        /// <summary>
        /// Zero means no rate. txt prints the rate only when it is positive, and valida requires it
        /// to be positive exactly when MonedaP fails the MXN,XXX test and not positive otherwise.
        /// </summary>
        public decimal TipoCambioP = 0;
        public decimal Monto = 0;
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
        /// Iterated by genXML, txt and valida without a null check, so setting it to null makes
        /// those foreach loops throw.
        /// </summary>
        public List<eDoctoRelacionado> listaDocRel = new List<eDoctoRelacionado>();

        /// <summary>
        /// Builds the summary in one pass: a heading, then for each payment its required lines,
        /// then its optional lines only where not empty, then one block per related document.
        /// </summary>
        public static string txt(List<ePago10> p1) {
            string a = "";

            if (p1 == null) return "";
            if (p1.Count <= 0) return "";

            a = "";

            a += "Complemento de Pago 1.0" + "\n\n";

            foreach (ePago10 e in p1) {
                a = a +  "FechaPago   = " + Q.editf(e.FechaPago, "aaaa-mm-dd hh:mm:ss") + lf;
                a = a +  "FormaDePago = " +e.FormaDePagoP+lf;
                a = a +  "Monto Pagado= " + e.Monto.ToString() + "  Moneda= " + e.MonedaP + lf;
                if (e.TipoCambioP > 0) {
                    a = a + "TipoCambio  = " + e.TipoCambioP.ToString() + lf;
                } // if

                if(e.NumOperacion != "") a = a + "NumOperacion   = " + e.NumOperacion + lf;
                if(e.RfcEmisorCtaOrd != "") a = a + "RfcEmisorCtaOrd= "+e.RfcEmisorCtaOrd+lf;
                if(e.NomBancoOrdExt != "") a = a + "NomBancoOrdExt = "+e.NomBancoOrdExt+lf;
                if(e.CtaOrdenante != "") a = a + "CtaOrdenante   = "+e.CtaOrdenante+lf;
                if(e.RfcEmisorCtaBen != "") a = a + "RfcEmisorCtaBen= "+e.RfcEmisorCtaBen+lf;
                if(e.CtaBeneficiario != "") a = a + "CtaBeneficiario= "+e.CtaBeneficiario+lf;
                if(e.TipoCadPago != "") a = a + "TipoCadPago    = "+e.TipoCadPago+lf;
                if(e.CertPago != "") a = a + "CertPago       = "+e.CertPago+lf;
                if(e.CadPago != "") a = a + "CadPago        = "+e.CadPago+lf;
                if(e.SelloPago != "") a = a + "SelloPago      = "+e.SelloPago+lf;

                // Each document block starts with a blank line, which separates it from the
                // payment lines and from the previous document.
                foreach (eDoctoRelacionado d in e.listaDocRel) {
                    a = a + lf;
                    a = a + "DoctoRelacionado" + lf;

                    a = a + "IdDocumento     = " + d.IdDocumento+lf;
                    a = a + "Serie           = "+ d.Serie +"   Folio=" + d.Folio + lf;
                    a = a + "Moneda          = "+ d.MonedaDR + "   TipoCambioDR= " + d.TipoCambioDR+lf; 
                    a = a + "MetodoDePago    = "+ d.MetodoDePagoDR + lf;
                    a = a + "NumParcialidad  = " + d.NumParcialidad + lf;
                    a = a + "ImpSaldoAnt     = " + d.ImpSaldoAnt + lf;
                    a = a + "ImpPagado       = " + d.ImpPagado + lf;
                    a = a + "ImpSaldoInsoluto= " + d.ImpSaldoInsoluto + lf;
                    
                } // foreach

            } // foreach

            // One extra separator after the last payment; consecutive payments are not separated
            // by a blank line, only documents are.
            a += lf;

            return a;
        } // txt

        /// <summary>
        /// Returns one of two strings picked by t, or an empty string when there are no payments,
        /// so the namespace is declared only when a Pagos element will exist.
        /// </summary>
        public static string getNS(string t, List<ePago10> p1) {

            if (p1 == null) return "";
            if (p1.Count <= 0) return "";

            // Exact, case-sensitive match; any other t, including "ns", falls through to the
            // schema-location pair, which begins with a space that separates it from whatever text
            // precedes it.
            if (t == "NS") return "xmlns:pago10=\"http://www.sat.gob.mx/Pagos\"\n";

            return " http://www.sat.gob.mx/Pagos  http://www.sat.gob.mx/sitio_internet/cfd/Pagos/Pagos10.xsd";


        } // getNS

        /// <summary>
        /// Null or empty input gives an empty string, so no Pagos element is emitted. Optional text
        /// fields are written only when not empty, and text attribute values are escaped for
        /// XML.
        /// </summary>
        public static string genXML(List<ePago10> p1) {
            StringBuilder sb;

            if (p1 == null) return "";
            if (p1.Count <= 0) return "";

            sb = new StringBuilder();

            sb.Append("<pago10:Pagos  Version=\"1.0\" >\n");

            string xd1, xd2;

            // One pattern is used for both exchange rates, TipoCambioP and TipoCambioDR, whatever
            // the currency; every pattern result is trimmed before it is written.
            xd1 = "zzzzz.9999";

            foreach (ePago10 px in p1) {
                // Amount pattern for this payment, built from the count catCfdi33.decimales_moneda
                // gives for MonedaP; for example a count of 2 yields zzzzzzzzz.9(2).
                xd2 = "zzzzzzzzz.9(" + catCfdi33.decimales_moneda(px.MonedaP) + ")";

                
                sb.Append("<pago10:Pago ");

                sb.Append("FechaPago=\""); sb.Append(R.fecha_xml(px.FechaPago)); sb.Append("\" ");
                sb.Append("FormaDePagoP=\""); sb.Append(R.b(px.FormaDePagoP)); sb.Append("\" ");
                sb.Append("MonedaP=\""); sb.Append(R.b(px.MonedaP)); sb.Append("\" ");

                // Written whenever MonedaP fails the MXN,XXX test, even when TipoCambioP is zero;
                // valida rejects that case but genXML does not.
                if (!Q.dentro(px.MonedaP, "MXN,XXX")) {
                    sb.Append("TipoCambioP=\""); sb.Append(Q.editn(px.TipoCambioP, xd1).Trim()); sb.Append("\" ");
                }

                // Monto is formatted with the payment-level xd2 and is appended before the
                // document loop reassigns xd2.
                sb.Append("Monto=\""); sb.Append(Q.editn(px.Monto, xd2).Trim()); sb.Append("\" ");

                if (px.NumOperacion != "") { sb.Append("NumOperacion=\""); sb.Append(R.b(px.NumOperacion)); sb.Append("\" "); }
                if (px.RfcEmisorCtaOrd != "") { sb.Append("RfcEmisorCtaOrd=\""); sb.Append(R.b(px.RfcEmisorCtaOrd)); sb.Append("\" "); }
                if (px.NomBancoOrdExt != "") { sb.Append("NomBancoOrdExt=\""); sb.Append(R.b(px.NomBancoOrdExt)); sb.Append("\" "); }
                if (px.CtaOrdenante != "") { sb.Append("CtaOrdenante=\""); sb.Append(R.b(px.CtaOrdenante)); sb.Append("\" "); }
                if (px.RfcEmisorCtaBen != "") { sb.Append("RfcEmisorCtaBen=\""); sb.Append(R.b(px.RfcEmisorCtaBen)); sb.Append("\" "); }
                if (px.CtaBeneficiario != "") { sb.Append("CtaBeneficiario=\""); sb.Append(R.b(px.CtaBeneficiario)); sb.Append("\" "); }
                if (px.TipoCadPago != "") { sb.Append("TipoCadPago=\""); sb.Append(R.b(px.TipoCadPago)); sb.Append("\" "); }
                if (px.CertPago != "") { sb.Append("CertPago=\""); sb.Append(R.b(px.CertPago)); sb.Append("\" "); }
                if (px.CadPago != "") { sb.Append("CadPago=\""); sb.Append(R.b(px.CadPago)); sb.Append("\" "); }
                if (px.SelloPago != "") { sb.Append("SelloPago=\""); sb.Append(R.b(px.SelloPago)); sb.Append("\" "); }

                // Closes the Pago start tag; the documents follow as child elements and the end
                // tag is written after the loop.
                sb.Append(" >\n");


                foreach (eDoctoRelacionado dr in px.listaDocRel) {

                    // Switches xd2 to the document's currency for its three amounts. The next
                    // payment recomputes xd2 from its own MonedaP at the top of the outer loop, so
                    // no document pattern leaks into a Monto.
                    xd2 = "zzzzzzzzz.9(" + catCfdi33.decimales_moneda(dr.MonedaDR) + ")";

                    sb.Append("<pago10:DoctoRelacionado  ");

                    // IdDocumento, MonedaDR and MetodoDePagoDR are written even when empty, unlike
                    // Serie and Folio.
                    sb.Append("IdDocumento=\""); sb.Append(R.b(dr.IdDocumento)); sb.Append("\" ");
                    if (dr.Serie != "") { sb.Append("Serie=\""); sb.Append(R.b(dr.Serie)); sb.Append("\" "); }
                    if (dr.Folio != "") { sb.Append("Folio=\""); sb.Append(R.b(dr.Folio)); sb.Append("\" "); }
                    sb.Append("MonedaDR=\""); sb.Append(R.b(dr.MonedaDR)); sb.Append("\" ");
                    sb.Append("MetodoDePagoDR=\""); sb.Append(R.b(dr.MetodoDePagoDR)); sb.Append("\" ");

                    if (dr.NumParcialidad > 0) { sb.Append("NumParcialidad=\""); sb.Append(dr.NumParcialidad.ToString()); sb.Append("\" "); }
                    // Written only when MonedaDR differs from MonedaP and the rate is positive;
                    // otherwise the attribute is left out even when a rate was set.
                    if (dr.MonedaDR != px.MonedaP && dr.TipoCambioDR > 0) { sb.Append("TipoCambioDR=\""); sb.Append(Q.editn(dr.TipoCambioDR, xd1).Trim()); sb.Append("\" "); }
                    if (dr.ImpSaldoAnt > 0) { sb.Append("ImpSaldoAnt=\""); sb.Append(Q.editn(dr.ImpSaldoAnt, xd2).Trim()); sb.Append("\" "); }
                    if (dr.ImpPagado > 0) { sb.Append("ImpPagado=\""); sb.Append(Q.editn(dr.ImpPagado, xd2).Trim()); sb.Append("\" "); }
                    // The test is >= 0 rather than > 0, so a zero remaining balance is written
                    // while a negative one is left out.
                    if (dr.ImpSaldoInsoluto >= 0) { sb.Append("ImpSaldoInsoluto=\""); sb.Append(Q.editn(dr.ImpSaldoInsoluto, xd2).Trim()); sb.Append("\" "); }

                    sb.Append(" />\n");
                    

                } // foreach DoctoRelacionado

                sb.Append("</pago10:Pago>\n");

            } // foreach Pago

            sb.Append("</pago10:Pagos>\n");

            return sb.ToString();
        } // genXML

        /// <summary>
        /// Checks each payment and then each of its documents in order, and returns the first
        /// failure as a message starting with PAG099; later checks are not run once one fails.
        /// </summary>
        public static string valida(List<ePago10> pag) {
            string a = "";

            if (pag == null) return "";
            if (pag.Count <= 0) return "";

            // Vars Locales
            decimal impPago = 0;

            foreach (ePago10 px in pag) {

                // This check runs before the currency's digit count is used; any non-empty result
                // from valida_moneda is treated as a failure.
                if (catCfdi33.valida_moneda(px.MonedaP) != "") return "PAG099 MonedaP invalida: " + px.MonedaP;
                int dr1 = catCfdi33.decimales_moneda(px.MonedaP);

                // Uses the same MXN,XXX test that genXML uses to decide whether to write
                // TipoCambioP, so a list that passes here gets the attribute exactly when it
                // carries a rate.
                if (!Q.dentro(px.MonedaP, "MXN,XXX")) {
                    if (px.TipoCambioP <= 0) return "PAG099 Pago:TipoCambioP debe existir si Pago:MonedaP no es MXN o XXX";
                } else {
                    if (px.TipoCambioP > 0) return "PAG099 Pago:TipoCambioP NO debe existir si Pago:MonedaP si es MXN o XXX";
                } // else

                if (px.Monto <= 0) return "PAG099 Pago:Monto debe ser mayor que CERO";
                // What R.dec1 returns for Monto must not exceed dr1; the same dr1 sets the
                // rounding of converted document amounts further down.
                if (R.dec1(px.Monto) > dr1) return "PAG099 Pago:Monto tiene mas decimales de " + dr1;
                if (px.FormaDePagoP == "99") return "PAG099 FormaDePagoP no debe ser 99";

                // Once TipoCadPago is given, CertPago, CadPago and SelloPago must all be
                // non-empty.
                if (px.TipoCadPago != "") {
                    if (px.CertPago == "" || px.CadPago == "" || px.SelloPago == "") return "PAG099 si existe Pago:TipoCadPago deben registarse CertPago, CadPago, SelloPago";
                } // if

                // Reset for each payment, so each Monto is compared only with the sum of its own
                // documents.
                impPago = 0;


                foreach (eDoctoRelacionado dx in px.listaDocRel) {
                    // Added before this document's own checks run, but any failure returns at
                    // once, so a partial sum is never compared. Example: MonedaP MXN, MonedaDR
                    // USD, ImpPagado 100 and TipoCambioDR 0.05 add 2000.
                    impPago += (px.MonedaP != dx.MonedaDR && dx.TipoCambioDR > 0) ? Math.Round(dx.ImpPagado / dx.TipoCambioDR, dr1) : dx.ImpPagado;
                    if (dx.MonedaDR == "XXX") return "PAG099 MonedaP no puede ser XXX";
                    if (catCfdi33.valida_moneda(dx.MonedaDR) != "") return "PAG099 MonedaDR invalida " + dx.MonedaDR;
                    int dr2 = catCfdi33.decimales_moneda(dx.MonedaDR);

                    // The document rate is required when the currencies differ and forbidden when
                    // they match, the same condition genXML uses to write TipoCambioDR.
                    if (px.MonedaP != dx.MonedaDR) {
                        if (dx.TipoCambioDR <= 0) return "PAG099 se debe registrar TipoCambioDR si MonedaDR es distinta a MonedaP en Pagos";
                    } else {
                        if (px.MonedaP == dx.MonedaDR) {
                            if (dx.TipoCambioDR > 0) return "PAG099 No se debe registrar TipoCambioDR si MonedaDR = MonedaP en Pagos";
                        } // if
                    } // else 

                    // The previous balance and the paid amount must be positive; only the
                    // remaining balance may be zero.
                    if (dx.ImpSaldoAnt <= 0) return "PAG099 Pago:DoctoRelacionado:ImpSaldoAnt debe ser mayor que CERO";
                    if (dx.ImpPagado <= 0) return "PAG099 Pago:DoctoRelacionado:ImpPagado debe ser mayor a CERO";
                    if (dx.ImpSaldoInsoluto < 0) return "PAG099 Pago:DoctoRelacionado:ImpInsoluto no debe ser negativo";

                    // What R.dec1 returns for each document amount is held to dr2, which comes
                    // from MonedaDR, as genXML formats these amounts with MonedaDR's pattern.
                    if (R.dec1(dx.ImpSaldoAnt) > dr2 ) return "PAG099 Pago:DoctoRelacionado:ImpSaldoAnt tiene mas de " + dr2 + " decimales";
                    if (R.dec1(dx.ImpPagado) > dr2) return "PAG099 Pago:DoctoRelacionado:ImpSaldoAnt tiene mas de " + dr2 + " decimales";
                    if (R.dec1(dx.ImpSaldoInsoluto) > dr2) return "PAG099 Pago:DoctoRelacionado:ImpSaldoAnt tiene mas de " + dr2 + " decimales";

                    // For these two methods a NumParcialidad of 0 counts as missing; for any other
                    // method it is not required.
                    if (Q.dentro(dx.MetodoDePagoDR, "PIP,PPD")) {
                        if (dx.NumParcialidad == 0) return "PAG099 Pago:DoctoRelacionado:NumParcialidad se debe registrar si MetodoDePagoDR es PIP o PPD";
                        if (dx.ImpSaldoAnt == 0) return "PAG099 Pago:DoctoRelacionado:ImpSaldoAnt se debe registrar si MetodoDePagoDR es PIP o PPD";

                    } // if

                    bool v = true;
                    if (dx.ImpPagado <= 0) v = false;
                    decimal df = dx.ImpPagado;
                    if (!v) df = px.Monto;

                    // Exact decimal comparison with no tolerance: ImpSaldoAnt 1000 and ImpPagado
                    // 400 need ImpSaldoInsoluto to be exactly 600, and 600.01 fails.
                    if (dx.ImpSaldoAnt - df != dx.ImpSaldoInsoluto) return "PAG099 Pago:DoctoRelacionado:ImpSaldoInsoluto no es ImpSaldoAnt - ImpPagado";

                } // foreach DocRelacionado

                // impPago sums ImpPagado converted to MonedaP by TipoCambioDR when the currencies
                // differ, rounded to MonedaP's decimals, and the sum is compared with Monto. Example:
                // two documents paying 600 and 500 against a Monto of 1000 fail.
                if (impPago > px.Monto) return "PAG099 ago:Monto debe ser menor o igual la suma de Pago:DoctoRelacionado:ImpPagado";


            } // foreach Pago


            // Reaching this point means every check passed for every payment, and an empty string
            // is returned.
            return a;
        } // valida

    } // ePago10

} // ns
