using System;
using System.IO;
using System.Xml;
using System.Xml.Xsl;

namespace lib_cfdi33Xslt
{
    public class cfdi33Xslt
    {
        /// <summary>
        /// Applies the embedded CFDI 3.3 original-string XSLT to the XML text. It returns "" and
        /// sets err on any failure.
        /// </summary>
        public static string calc_cadena_orig(string doc, out string err)
        {
            err = "";
            try
            {
                XslCompiledTransform xslt = new XslCompiledTransform();
                xslt.Load(XmlReader.Create(typeof(cfdi33Xslt).Assembly.GetManifestResourceStream("cadenaoriginal_3_3.xslt")));
                var reader = new XmlTextReader(new StringReader(doc));
                reader.XmlResolver = null;
                TextWriter w = new StringWriter();
                xslt.Transform(reader, null, w);
                return w.ToString();
            }
            catch (Exception e)
            {
                err = "Crear cadena Original " + e.Message;
                return "";
            }
        }
    }
}
