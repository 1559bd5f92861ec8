using System;
using System.IO;
using System.Xml;
using System.Xml.Xsl;

namespace solvolor.Clases { //solvolor.Clases
    public class lib_Xslt40 {
        public lib_Xslt40() { }

        public class cfdi40Xslt {
            public static string calc_cadena_orig(string doc, out string err) {
                err = "";
                try {
                    // need a compiled transformer
                    //http://msdn.microsoft.com/es-es/library/system.xml.xsl.xslcompiledtransform.aspx
                    var transform = new XslCompiledTransform();

                    // The stylesheet is embedded in the assembly, so no stylesheet file is read at run
                    // time.
                    transform.Load(XmlReader.Create(typeof(cfdi40Xslt).Assembly.GetManifestResourceStream("cadenaoriginal_4_0.xslt")));

                    // load the input xml
                    XmlReader input = new XmlTextReader(new StringReader(doc)) { XmlResolver = null };
                    TextWriter output = new StringWriter();

                    // apply the transformer to the input xml, generated output to a string
                    transform.Transform(input, null, output);
                    return output.ToString();
                } catch (Exception ex) {
                    err = "Crear cadena Original " + ex.Message;
                    return "";
                }
            }
        } //cfdi40Xslt
    } //lib_Xslt40
} //namespace
