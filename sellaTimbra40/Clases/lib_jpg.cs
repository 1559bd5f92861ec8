/*
 * Builds, as BMP bytes, the QR code image for Mexican electronic invoices (CFDI) and withholding
 * receipts. gen_cbb_de_xml inspects the XML text and picks one builder for the encoded text: the
 * retention form, the CFDI 3.2 form, or the 3.3/4.0 form, which is a full verification URL. It
 * then hands that text to gen_cbb, which encodes and renders it, and gen_cbb_arch also writes the
 * bytes to a file. Each method returns an empty string on success or a message otherwise, and the
 * image comes back through an out parameter. Only gen_cbb catches exceptions, so XML parse errors
 * or missing nodes in the builders reach the caller.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Xml;
using lib_r;
using lib_q;

namespace sellaTimbra40.Clases
{
    public class lib_jpg
    {
        /// <summary>
        /// Holds only static methods and no fields, so no state is shared between calls.
        /// </summary>
        public class jpg33
        {
            /// <summary>
            /// Encodes let_barra with error-correction level M and draws it at a fixed 400-pixel
            /// size with no quiet zone, black modules on white, into an in-memory BMP. On success
            /// bufBarra holds the bytes and "" is returned. On any exception bufBarra stays null
            /// and the message carries the input text and the exception details.
            /// </summary>
            public static string gen_cbb(string let_barra, out byte[] bufBarra)
            {
                bufBarra = null;
                try
                {
                    var qrEncoder = new Gma.QrCodeNet.Encoding.QrEncoder(Gma.QrCodeNet.Encoding.ErrorCorrectionLevel.M);
                    var qrCode = new Gma.QrCodeNet.Encoding.QrCode();
                    qrEncoder.TryEncode(let_barra, out qrCode);

                    var renderer = new Gma.QrCodeNet.Encoding.Windows.Render.GraphicsRenderer(new Gma.QrCodeNet.Encoding.Windows.Render.FixedCodeSize(400, Gma.QrCodeNet.Encoding.Windows.Render.QuietZoneModules.Zero), System.Drawing.Brushes.Black, System.Drawing.Brushes.White);
                    System.IO.MemoryStream ms = new MemoryStream();
                    renderer.WriteToStream(qrCode.Matrix, System.Drawing.Imaging.ImageFormat.Bmp, ms);
                    bufBarra = ms.ToArray();
                    return "";
                }
                catch (Exception ex)
                {
                    return "Error crear QR barcode= " + let_barra + "   " + ex.ToString();
                }
            }

            /// <summary>
            /// Returns a message for an empty name, or "Error gen barra " plus the builder's
            /// message when no image was produced, or any non-empty result of R.saveFile5. It
            /// returns "" only when both steps report success.
            /// </summary>
            public static string gen_cbb_arch(string fname, string cfdi)
            {
                if (fname == "")
                {
                    return "Nombre archivo vacio";
                }
                byte[] cbb;
                string r;
                r = gen_cbb_de_xml(cfdi, out cbb);
                if (cbb == null || r!="")
                {
                    return "Error gen barra " + r;
                }
                r = R.saveFile5(fname, cbb);
                if (r != "")
                {
                    return r;
                }
                return "";
            }

            /// <summary>
            /// Routing uses plain substring checks, not parsing. The retention root is tested
            /// first, so a text containing both markers is treated as a retention.
            /// </summary>
            public static string gen_cbb_de_xml(string cfdi, out byte[] bufBarra)
            {
                bufBarra = null;
                if (cfdi == "")
                {
                    return "No hay XML";
                }
                string r = "", let_barra = "";
                if (cfdi.Contains("<retenciones:Retenciones"))
                {
                    r = get_let_reten10(cfdi, out let_barra);
                } else if (cfdi.Contains("cfdi:Comprobante"))
                {
                    // Skips 38 characters before searching for version markers; for example <?xml
                    // version="1.0" encoding="UTF-8"?> is exactly 38 characters, so its
                    // version="1.0" is not counted. The lowercase version="1.0" test runs before
                    // Version="1.1", and both tests are case-sensitive. A text shorter than 38
                    // characters makes Substring throw.
                    string x1 = cfdi.Substring(38);
                    if (x1.Contains("version=\"1.0\""))
                    {
                        r = get_let_cfdi32(cfdi, out let_barra);
                    }
                    else if (x1.Contains("Version=\"1.1\""))
                    {
                        r = get_let_cfdi33(cfdi, out let_barra);
                    }
                    else
                    {
                        return "CFDI no es version 3.2 o 3.3";
                    }
                } else
                {
                    return "NO es CFDI o Retencion";
                }
                // A builder's message stops the chain before rendering, and bufBarra stays null.
                if (r != "")
                {
                    return r;
                }
                r = gen_cbb(let_barra, out bufBarra);
                return r;
            }

            /// <summary>
            /// Builds a query string with no base URL: ?re= with the emitter RFC, then &amp;rr= for
            /// a national receiver or &amp;nr= for a foreign one (neither when the receiver has
            /// neither child), then &amp;tt= with the total and &amp;id= with the stamp UUID.
            /// </summary>
            public static string get_let_reten10(string xml1, out string let_barra)
            {
                // Comprobante:  carpeta VeriFac_Retenios_V_1_0            .pdf -> CR pagina 103
                let_barra = "";
                XmlDocument xd = new XmlDocument();
                xd.LoadXml(xml1);

                XmlNamespaceManager xns = new XmlNamespaceManager(xd.NameTable);
                // Version 1.0 or 2.0 of the withholding namespace, as the document has it.
                xns.AddNamespace("retencion", xd.DocumentElement.NamespaceURI);
                xns.AddNamespace("tfd", "http://www.sat.gob.mx/TimbreFiscalDigital");

                string
                    re1 = "", rr1 = "", nr1 = "";
                // The union XPath accepts either attribute spelling. SelectSingleNode returns the
                // first match in document order.
                re1 = xd.SelectSingleNode("//retencion:Emisor/@RFCEmisor | //retencion:Emisor/@RfcE", xns).Value;
                if (xd.SelectSingleNode("//retencion:Receptor/retencion:Nacional", xns) != null)
                {
                    rr1 = xd.SelectSingleNode("//retencion:Receptor/retencion:Nacional/@RFCRecep | //retencion:Receptor/retencion:Nacional/@RfcR", xns).Value;
                }
                else if (xd.SelectSingleNode("//retencion:Receptor/retencion:Extranjero", xns) != null)
                {
                    nr1 = xd.SelectSingleNode("//retencion:Receptor/retencion:Extranjero/@NumRegIdTrib | //retencion:Receptor/retencion:Extranjero/@NumRegIdTribR", xns).Value;
                    // The foreign tax ID passes through Q.editc with the picture x(20) before it
                    // is appended.
                    nr1 = Q.editc(nr1, "x(20)");
                }
                string uuid1 = xd.SelectSingleNode("//tfd:TimbreFiscalDigital/@UUID", xns).Value;
                string can1 = xd.SelectSingleNode("//retencion:Totales/@MontoTotOperacion", xns).Value;
                // The total passes through Q.editn with the picture 9(10).999999 before use.
                can1 = Q.editn(can1, "9(10).999999");

                let_barra = "?re=" + re1;
                if (rr1 != "")
                {
                    let_barra += "&rr=" + rr1;
                }
                if (nr1 != "")
                {
                    let_barra += "&nr=" + nr1;
                }
                // The UUID is upper-cased, so a stamp written in lowercase gives the same code.
                let_barra += "&tt=" + can1 + "&id=" + uuid1.ToUpper();
                return "";
            }

            /// <summary>
            /// Same layout as the retention string, but &amp;rr= is always present. It reads the
            /// lowercase attributes rfc and total under the fixed cfd/3 namespace.
            /// </summary>
            public static string get_let_cfdi32(string xml1, out string let_barra)
            {
                // Comprobante:  carpeta CFDI_Version 3.2 .pdf -> CR pagina 88
                let_barra = "";
                XmlDocument xd = new XmlDocument();
                xd.LoadXml(xml1);

                XmlNamespaceManager xns = new XmlNamespaceManager(xd.NameTable);
                xns.AddNamespace("cfdi", "http://www.sat.gob.mx/cfd/3");
                xns.AddNamespace("tfd", "http://www.sat.gob.mx/TimbreFiscalDigital");
                string ree = xd.SelectSingleNode("//cfdi:Emisor/@rfc", xns).Value;
                string rer = xd.SelectSingleNode("//cfdi:Receptor/@rfc", xns).Value;
                string total = xd.SelectSingleNode("//cfdi:Comprobante/@total", xns).Value;
                string uuid = xd.SelectSingleNode("//tfd:TimbreFiscalDigital/@UUID", xns).Value;

                let_barra = "?re=" + ree + "&rr=" + rer + "&tt=" + Q.editn(total, "9(10).999999") + "&id=" + uuid.ToUpper();
                return "";
            }

            /// <summary>
            /// Appends id, re, rr, tt and fe to the verification address in that order. The total
            /// is copied exactly as written in the XML, with no formatting.
            /// </summary>
            public static string get_let_cfdi33(string xml1, out string let_barra)
            {
                // Comprobante:  carpeta Anexo-20-CFDI-3[2o3].3_v1.1 .pdf -> CR pagina 93
                let_barra = "";
                XmlDocument xd = new XmlDocument();
                xd.LoadXml(xml1);

                XmlNamespaceManager xns = new XmlNamespaceManager(xd.NameTable);
                // The 3.3 and 4.0 documents that carry a 1.1 stamp differ only in their namespace.
                xns.AddNamespace("cfdi", xd.DocumentElement.NamespaceURI);
                xns.AddNamespace("tfd", "http://www.sat.gob.mx/TimbreFiscalDigital");

                string
                    ree = xd.SelectSingleNode("//cfdi:Emisor/@Rfc", xns).Value,
                    rer = xd.SelectSingleNode("//cfdi:Receptor/@Rfc", xns).Value,
                    total = xd.SelectSingleNode("//cfdi:Comprobante/@Total", xns).Value,
                    uuid = xd.SelectSingleNode("//tfd:TimbreFiscalDigital/@UUID", xns).Value.ToUpper(),
                    fe1 = xd.SelectSingleNode("//cfdi:Comprobante/@Sello", xns).Value;
                // fe is the last eight characters of Sello. A Sello shorter than eight characters
                // makes Substring throw.
                fe1 = fe1.Substring(fe1.Length - 8);

                let_barra = "https://verificacfdi.facturaelectronica.sat.gob.mx/default.aspx";
                let_barra += "?id=" + uuid;
                let_barra += "&re=" + ree;
                let_barra += "&rr=" + rer;
                let_barra += "&tt=" + total.ToString();
                let_barra += "&fe=" + fe1;
                return "";
            }

            /// <summary>
            /// Builds the same URL as get_let_cfdi33 from values the caller already has, without
            /// XML. For example uuid "A1", rfcE "E", rfcR "R", total 100.50m and a seal ending
            /// "XYZ12345" give
            /// ...default.aspx?id=A1&amp;re=E&amp;rr=R&amp;tt=100.50&amp;fe=XYZ12345 under a
            /// culture whose decimal separator is a period.
            /// </summary>
            public static string get_let_cfdi33C(string uuid, string rfcE, string rfcR,
                string selloOrig, decimal total, out string let_barra)
            {
                // Comprobante:  carpeta Anexo-20-CFDI-3[2o3].3_v1.1 .pdf -> CR pagina 93
                let_barra = "";

                string
                    fe1 = selloOrig;
                fe1 = fe1.Substring(fe1.Length - 8);

                let_barra = "https://verificacfdi.facturaelectronica.sat.gob.mx/default.aspx";
                let_barra += "?id=" + uuid;
                let_barra += "&re=" + rfcE;
                let_barra += "&rr=" + rfcR;
                // decimal.ToString follows the current culture and keeps the value's scale, so
                // 100.50m prints two decimals and 100m prints none. Unlike get_let_cfdi33, uuid is
                // used without upper-casing.
                let_barra += "&tt=" + total.ToString();
                let_barra += "&fe=" + fe1;
                return "";
            }

        }
    }
}
