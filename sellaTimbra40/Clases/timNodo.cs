/*
 * Pulls the TimbreFiscalDigital node out of a stamped CFDI or retention document and builds its
 * version 1.1 original string. get_nodoTimbre and get_nodoTimbreRt load the whole document and
 * return the stamp's outer XML only when exactly one stamp sits under Complemento; they report
 * errors as text. get_timbre11 reads the stamp attributes from that XML text, and the one-argument
 * gen_cadena_tim11 passes them to the seven-argument overload, which joins them with pipes.
 */
using System;

using System.Text;
using lib_r;


using System.Xml;
using System.Text.RegularExpressions;

//------------------------------
namespace sellaTimbra40.Clases
{
    /// <summary>
    /// Holds no state; its helpers live in the nested static class TN.
    /// </summary>
    public class timNodo
    {
        public timNodo() { }       
        //--------------------------------------
        public class TN
        {
            /// <summary>
            /// Returns "" with the stamp XML in nodo_tim on success; otherwise it returns a message
            /// and leaves nodo_tim as "". Whitespace is preserved on load so that OuterXml keeps
            /// the stamp's inner whitespace as loaded.
            /// </summary>
            public static string get_nodoTimbre( string xml1 , out string nodo_tim )   
            {
                nodo_tim = "";
                try
                {
                    XmlDocument doc = new XmlDocument();
                    doc.PreserveWhitespace = true;
                    doc.LoadXml(xml1);

                    XmlNamespaceManager ns = new XmlNamespaceManager(doc.NameTable);
                    // The document's own CFDI namespace (4 or 3.3).
                    ns.AddNamespace ("cfdi", doc.DocumentElement.NamespaceURI);
                    ns.AddNamespace ("tfd", "http://www.sat.gob.mx/TimbreFiscalDigital" );

                    // If there is no Complemento node, the next line throws and the catch returns
                    // the "@@@" message.
                    XmlNode nCompl = doc.SelectSingleNode("//cfdi:Comprobante/cfdi:Complemento", ns);
                    XmlNodeList lst_timbre = nCompl.SelectNodes("./tfd:TimbreFiscalDigital", ns);
                    XmlNode nTimbre = null;

                    // Exactly one stamp is accepted: two or more give the duplicate message, and
                    // none gives the missing-node message.
                    if( lst_timbre.Count > 0 )
                    {
                        if( lst_timbre.Count > 1  )   return "Hay mas de un Complemento de Timbre Fiscal";
                        nTimbre = lst_timbre[0];
                        nodo_tim = nTimbre.OuterXml;
                        return "";  
                    }
                    else  return "No hay nodo timbre Fiscal";   
                }
                catch( Exception ex )
                {
                    // Load failures and a missing Complemento both end here, with the full
                    // exception text after the "@@@" prefix.
                    return "@@@" + ex.ToString();    
                }
            }
            //----------------
            public static string get_nodoTimbreRt( string xml1 , out string nodo_tim )
            {
                nodo_tim = "";
                try
                {
                    XmlDocument doc = new XmlDocument();
                    doc.PreserveWhitespace = true;
                    doc.LoadXml(xml1);

                    XmlNamespaceManager ns = new XmlNamespaceManager(doc.NameTable);
                    // Unlike get_nodoTimbre, this namespace is fixed. A document whose root uses
                    // another namespace finds no Complemento and ends in the catch.
                    ns.AddNamespace ("retencion", "http://www.sat.gob.mx/esquemas/retencionpago/2");
                    ns.AddNamespace ("tfd", "http://www.sat.gob.mx/TimbreFiscalDigital" );

                    XmlNode nCompl = doc.SelectSingleNode("//retencion:Retenciones/retencion:Complemento", ns);
                    XmlNodeList lst_timbre = nCompl.SelectNodes("./tfd:TimbreFiscalDigital", ns);
                    XmlNode nTimbre = null;

                    if( lst_timbre.Count > 0 )
                    {
                        if( lst_timbre.Count > 1  )   return "Hay mas de un Complemento de Timbre Fiscal";
                        nTimbre = lst_timbre[0];
                        nodo_tim = nTimbre.OuterXml;
                        return "";  
                    }
                    else  return "No hay nodo timbre Fiscal";   
                }
                catch( Exception ex )
                {
                    return "@@@" + ex.ToString();    
                }
            }
            //----------------
            public static string gen_cadena_tim11(string nodo_timbre)
            {
                // The stamp attributes are read from the node text and passed on in the order the
                // overload expects, which differs from get_timbre11's out order.
                get_timbre11( nodo_timbre , out string uuid, out DateTime fecha_sat, out string sello_sat, out string serie_sat, out string sello_orig, out string rfcPAC, out string leyenda1);
                string txt1 = gen_cadena_tim11( uuid, fecha_sat, rfcPAC, sello_orig, serie_sat, sello_sat, leyenda1 );
                return txt1;
            }

            /// <summary>
            /// Builds "||1.1|UUID|date|RfcProvCertif|", then Leyenda and a pipe only when Leyenda
            /// is non-empty, then SelloCFD, a pipe, NoCertificadoSAT and "||". For example, uuid A,
            /// rfcPAC R, sello_orig S, serie N and no leyenda give "||1.1|A|&lt;date&gt;|R|S|N||".
            /// </summary>
            public static string gen_cadena_tim11( string uuid, DateTime fecha_sat, string rfcPAC, string sello_orig, string serie_sat, string sello_sat, string leyenda1)
            {
                string paso = "1";
                try
                {
                    if (leyenda1 != "")
                    {
                        //-----  LEYENDA DEL SAT con exceso de espacios internos causa el ERR 307
                        //    se cambian todos a \s+   espacios simples
                        leyenda1 = System.Text.RegularExpressions.Regex.Replace(leyenda1, @"\s+", " ");
                        // Trim then drops spaces at the edges, so " a \n  b " ends up as "a b".
                        leyenda1 = leyenda1.Trim();
                    }

                    paso = "2";
                    // 2000 is only the starting capacity; longer seals simply grow the buffer.
                    StringBuilder S1 = new StringBuilder(2000);

                    paso = "3";
                    S1.Append("||1.1|");

                    paso = "4";
                    S1.Append(uuid);
                    S1.Append("|");

                    paso = "5";
                    // The date text comes from lib_r.R.fecha_xml, so its format is set there.
                    S1.Append(lib_r.R.fecha_xml(fecha_sat));
                    S1.Append("|");

                    paso = "6";
                    S1.Append(rfcPAC);
                    S1.Append("|");

                    if (leyenda1 != "")
                    {
                        S1.Append(leyenda1);
                        S1.Append("|");
                    }

                    paso = "7";
                    S1.Append(sello_orig);
                    S1.Append("|");

                    paso = "8";
                    S1.Append(serie_sat);
                    S1.Append("||");

                    paso = "9";
                    return S1.ToString();
                }
                catch (Exception ex)
                {
                    // Errors come back as text starting with "@@@Except" plus the last paso
                    // reached, not as a thrown exception.
                    return ("@@@Except paso=" + paso + "   " + ex.ToString());
                }
            }
            //----------------
            public static void get_timbre11(string xml1, out string uuid, out DateTime fecha_timbre, out string sello_sat, out string serie_sat, out string sello_orig, out string rfcPac, out string leyenda1)
            {
                // Every out parameter is given a default first. Each is then overwritten by
                // looking up its attribute in the stamp XML text with lib_r.R.get_xml, and
                // FechaTimbrado is converted by lib_r.R.str_dt.
                uuid = "";
                fecha_timbre = DateTime.Now;
                sello_sat = "";
                serie_sat = "";
                sello_orig = "";
                rfcPac = "";
                leyenda1 = "";

                uuid = lib_r.R.get_xml(xml1, "UUID");
                fecha_timbre = lib_r.R.str_dt(lib_r.R.get_xml(xml1, "FechaTimbrado"));
                sello_sat = lib_r.R.get_xml(xml1, "SelloSAT");
                serie_sat = lib_r.R.get_xml(xml1, "NoCertificadoSAT");
                sello_orig = lib_r.R.get_xml(xml1, "SelloCFD");
                rfcPac = lib_r.R.get_xml(xml1, "RfcProvCertif");
                leyenda1 = lib_r.R.get_xml(xml1, "Leyenda");
            }
        }
    }
}
