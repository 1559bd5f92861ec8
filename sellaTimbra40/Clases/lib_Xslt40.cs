using System;
using System.IO;
using System.Xml;
using System.Xml.Xsl;
using System.Xml.XPath;

namespace sellaTimbra40.Clases {
    public class lib_Xslt40 {
        public class cfdi40Xslt {
            /// <summary>
            /// Applies the embedded CFDI 4.0 original-string XSLT to the XML text. It returns ""
            /// and sets err on any failure, so callers must check err, since "" is also what sellar
            /// rejects.
            /// </summary>
            public static string calc_cadena_orig(string doc, out string err) {
                err = "";
                try {
                    XslCompiledTransform xslt = new XslCompiledTransform();
                    xslt.Load(XmlReader.Create(typeof(cfdi40Xslt).Assembly.GetManifestResourceStream("cadenaoriginal_4_0.xslt")));
                    var reader = new XmlTextReader(new StringReader(doc));
                    // A null resolver keeps DTDs and external entities in doc from being fetched.
                    reader.XmlResolver = null;
                    TextWriter w = new StringWriter();
                    xslt.Transform(reader, null, w);
                    return w.ToString();
                } catch (Exception e) {
                    err = "Crear cadena Original " + e.Message;
                    return "";
                }
            }
        }
    }
}
