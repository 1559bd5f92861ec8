/*
 * Pulls the TimbreFiscalDigital node out of a stamped CFDI 4.0 or retenciones document and turns
 * its attributes into the pipe-delimited 1.1 stamp chain. The extractors return an empty string on
 * success and a message otherwise, with the node text in the out parameter. That node text can go
 * to the single-argument gen_cadena_tim11, which reads the attributes through get_timbre11 and
 * passes them to the overload that builds the chain.
 */
using System;
using lib_r;
using lib_q;
using System.Data.OleDb;
using System.Text;
using System.Xml;
using System.Text.RegularExpressions;

namespace solvolor.Clases { //solvolor.Clases
    public class timNodo {
        public timNodo() { }

        public class TimbreFiscalHelper {
            /// <summary>
            /// Returns "" only when the Complemento under Comprobante has exactly one
            /// tfd:TimbreFiscalDigital child; zero or several give a message and leave nodo_tim
            /// empty. A missing Complemento makes no_comp null, so the next call throws and the
            /// catch answer applies.
            /// </summary>
            public static string get_nodoTimbre(string xml1, out string nodo_tim) {
                nodo_tim = "";
                try {
                    XmlDocument doc = new XmlDocument();
                    // Whitespace is kept so OuterXml gives back the node's text as it appeared in
                    // the input.
                    doc.PreserveWhitespace = true;
                    doc.XmlResolver = null;
                    doc.LoadXml(xml1);
                    XmlNamespaceManager nsmgr = new XmlNamespaceManager(doc.NameTable);
                    nsmgr.AddNamespace("cfdi", "http://www.sat.gob.mx/cfd/4");
                    nsmgr.AddNamespace("tfd", "http://www.sat.gob.mx/TimbreFiscalDigital");
                    XmlNode no_comp = doc.SelectSingleNode("//cfdi:Comprobante/cfdi:Complemento", nsmgr);
                    XmlNodeList nodos_tim = no_comp.SelectNodes("./tfd:TimbreFiscalDigital", nsmgr);
                    XmlNode nd_timbre = null;
                    if (nodos_tim.Count > 0) {
                        if (nodos_tim.Count > 1)
                            return "Hay mas de un Complemento de Timbre Fiscal";
                        nd_timbre = nodos_tim[0];

                        nodo_tim = nd_timbre.OuterXml;
                        return "";
                    }
                    return "No hay nodo timbre Fiscal";
                } catch (Exception ex) {
                    // The "@@@" prefix lets callers tell an exception apart from the plain
                    // validation messages above.
                    return "@@@" + ex.ToString();
                }
            } //get_nodoTimbre

            /// <summary>
            /// Same steps as get_nodoTimbre, but the Complemento is looked up under
            /// retencion:Retenciones in the retenciones 2 namespace.
            /// </summary>
            public static string get_nodoTimbreRt(string xml1, out string nodo_tim) {
                nodo_tim = "";
                try {
                    XmlDocument doc = new XmlDocument();
                    doc.PreserveWhitespace = true;
                    doc.XmlResolver = null;
                    doc.LoadXml(xml1);
                    XmlNamespaceManager nsmgr = new XmlNamespaceManager(doc.NameTable);
                    nsmgr.AddNamespace("retencion", "http://www.sat.gob.mx/esquemas/retencionpago/2");
                    nsmgr.AddNamespace("tfd", "http://www.sat.gob.mx/TimbreFiscalDigital");
                    XmlNode no_comp = doc.SelectSingleNode("//retencion:Retenciones/retencion:Complemento", nsmgr);
                    XmlNodeList nodos_tim = no_comp.SelectNodes("./tfd:TimbreFiscalDigital", nsmgr);
                    XmlNode nd_timbre = null;
                    if (nodos_tim.Count > 0) {
                        if (nodos_tim.Count > 1)
                            return "Hay mas de un Complemento de Timbre Fiscal";
                        nd_timbre = nodos_tim[0];

                        nodo_tim = nd_timbre.OuterXml;
                        return "";
                    }
                    return "No hay nodo timbre Fiscal";
                } catch (Exception ex) {
                    return "@@@" + ex.ToString();
                }
            } //get_nodoTimbreRt

            /// <summary>
            /// SelloSAT is read by get_timbre11 but is not one of the fields placed in the chain.
            /// </summary>
            public static string gen_cadena_tim11(string nodo_timbre) {
                string uuid, rfcPAC, sello_orig, serie_sat, sello_sat, leyenda1;
                DateTime fecha_timbre;
                get_timbre11(nodo_timbre, out uuid, out fecha_timbre, out sello_sat, out serie_sat, out sello_orig, out rfcPAC, out leyenda1);
                return gen_cadena_tim11(uuid, fecha_timbre, rfcPAC, sello_orig, serie_sat, sello_sat, leyenda1);
            } //gen_cadena_tim11

            public static string gen_cadena_tim11(string uuid, DateTime fecha_sat, string rfcPAC, string sello_orig, string serie_sat,
                                                string sello_sat, string leyenda1) {
                // paso records the last step reached, so an exception message shows how far the
                // build got.
                string paso = "1";
                try { //no debe hacer transacciones; solo mostrar en pantalla
                    if (leyenda1 != "") {
                        // Collapses any whitespace run to one space, e.g. "a  b\n c" becomes "a b
                        // c".
                        leyenda1 = Regex.Replace(leyenda1, @"\s+", " "); //quitar doble espacios etc.
                        leyenda1 = leyenda1.Trim();
                    }
                    paso = "2"; //
                    StringBuilder sb = new StringBuilder(2000);
                    paso = "3";
                    // Result layout is ||1.1|uuid|fecha|rfc|[leyenda|]sello|serie||. With uuid
                    // "A", rfc "X", sello "S", serie "N" and no leyenda it gives
                    // "||1.1|A|<fecha>|X|S|N||", where <fecha> is the output of R.fecha_xml.
                    sb.Append("||1.1|");
                    paso = "4";
                    sb.Append(uuid);
                    sb.Append("|");
                    paso = "5";
                    sb.Append(R.fecha_xml(fecha_sat));
                    sb.Append("|");
                    paso = "6";
                    sb.Append(rfcPAC);
                    sb.Append("|");
                    // The leyenda field and its separator are added only when it is non-empty, so
                    // no empty slot appears between the rfc and the seal.
                    if (leyenda1 != "") {
                        sb.Append(leyenda1);
                        sb.Append("|");
                    }
                    paso = "7";
                    sb.Append(sello_orig);
                    sb.Append("|");
                    paso = "8";
                    sb.Append(serie_sat);
                    sb.Append("||");
                    paso = "9";
                    return sb.ToString();
                } catch (Exception ex) {
                    return "@@@Except paso=" + paso + "   " + ex.ToString();
                }
            } //gen_cadena_tim11(
            public static void get_timbre11(string xml1, out string uuid, out DateTime fecha_timbre,
                                            out string sello_sat, out string serie_sat, out string sello_orig, out string rfcPac,
                                            out string leyenda1) {
                uuid = "";
                // Placeholder value; it is always replaced by the parsed FechaTimbrado a few lines
                // below.
                fecha_timbre = DateTime.Now;
                sello_sat = ""; serie_sat = ""; sello_orig = ""; rfcPac = ""; leyenda1 = "";

                // Each value comes from R.get_xml using the stamp's attribute name. The fields are
                // returned separately and are not checked here.
                uuid = R.get_xml(xml1, "UUID");
                fecha_timbre = R.str_dt(R.get_xml(xml1, "FechaTimbrado"));
                sello_sat = R.get_xml(xml1, "SelloSAT");
                serie_sat = R.get_xml(xml1, "NoCertificadoSAT");
                sello_orig = R.get_xml(xml1, "SelloCFD");
                rfcPac = R.get_xml(xml1, "RfcProvCertif");
                leyenda1 = R.get_xml(xml1, "Leyenda"); //lo dejamos por si en el futuro lo usa el sat
            }//get_timbre11
        } //TimbreFiscalHelper
    } //timNodo
}//namespace
