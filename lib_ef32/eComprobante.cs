/*
 * Holds the fields of a stamped CFDI 3.2 that the PDF needs, and lee_xml fills the issuer and
 * stamp ones from the XML text. It checks the root, the version, the issuer RFC and the stamp node
 * in that order and stops at the first that fails with its message; fields set before that point
 * stay in c. lee_xml never sets cadena_timbre, tipo_fact, observaciones or the extra PDF fields,
 * so they keep whatever the caller gave them.
 */
using System;
using System.Xml;
using lib_r;

namespace lib_ef32
{
    /// <summary>A stamped CFDI 3.2 as lib_genpdf reads it: the issuer, the stamp and the extra fields of the PDF.</summary>
    public class eComprobante
    {
        public string emisor_rfc = "";
        public string uuid = "";
        /// <summary>
        /// 1900-01-01 is also what R.str_dt returns for text that is not a date, so an unread and a
        /// bad FechaTimbrado look the same.
        /// </summary>
        public DateTime fecha_timbre = new DateTime(1900, 1, 1);
        public string sello_orig = "";
        public string serie_sat = "";
        public string cadena_timbre = "";
        public string tipo_fact = "";
        public string observaciones = "";
        public string remision = "";
        public string vendedor = "";
        public string ord_compra = "";
        public string embarque_por = "";
        public string talon_embarque = "";
        public string pedido_por = "";
        public string num_cliente = "";
        public string num_pedido = "";

        /// <summary>
        /// Reads a CFDI 3.2 with its TimbreFiscalDigital 1.0 into c; "" when it worked, else the
        /// error text.
        /// </summary>
        public static string lee_xml(eComprobante c, string emp_id, string user, string buf)
        {
            try
            {
                XmlDocument d = new XmlDocument();
                // With no resolver, the document's DTDs or external entities are never fetched.
                d.XmlResolver = null;
                d.LoadXml(buf);
                XmlNamespaceManager ns = new XmlNamespaceManager(d.NameTable);
                ns.AddNamespace("cfdi", "http://www.sat.gob.mx/cfd/3");
                ns.AddNamespace("tfd", "http://www.sat.gob.mx/TimbreFiscalDigital");
                XmlNode n = d.SelectSingleNode("/cfdi:Comprobante", ns);
                if (n == null) return "No hay Nodo Comprobante";
                if (R.xml4("version", n) != "3.2") return "El valor del atributo cfdi:Comprobante:version debe ser 3.2";
                // xml4 gives "" for a null node, so a missing cfdi:Emisor ends in "No hay RFC
                // Emisor".
                c.emisor_rfc = R.xml4("rfc", n.SelectSingleNode("./cfdi:Emisor", ns));
                if (c.emisor_rfc == "") return "No hay RFC Emisor";
                XmlNode t = d.SelectSingleNode("/cfdi:Comprobante/cfdi:Complemento/tfd:TimbreFiscalDigital", ns);
                if (t == null) return "No hay nodo timbre Fiscal";
                // Upper-cased so the UUID reads the same whatever case the stamp used.
                c.uuid = R.xml4("UUID", t).ToUpper();
                c.fecha_timbre = R.str_dt(R.xml4("FechaTimbrado", t));
                c.sello_orig = R.xml4("selloCFD", t);
                c.serie_sat = R.xml4("noCertificadoSAT", t);
                return "";
            }
            catch (Exception ex)
            {
                // Malformed XML also lands here, through LoadXml.
                return "Error leer XML 3.2 " + ex.Message;
            }
        }
    }
}
