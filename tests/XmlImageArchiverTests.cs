/*
 * Runs XmlImageArchiver.exe on a file in a new folder. For a stamped CFDI it must write name.jpg,
 * whose QR decodes to the verification URL. For a file that is not XML it must print a message and
 * write no image.
 */
using System.IO;
using Xunit;

public class XmlImageArchiverTests
{
    /// <summary>
    /// A minimal stamped document: just the attributes the QR needs and a lowercase UUID.
    /// </summary>
    public const string Stamped40 = @"<?xml version=""1.0"" encoding=""UTF-8""?>
<cfdi:Comprobante xmlns:cfdi=""http://www.sat.gob.mx/cfd/4"" Version=""4.0"" Sello=""QUJDREVGR0hJSktMTU5PUFFSU1RVVldYWVo0MTIzNDU2Nzg="" Total=""116.00"">
  <cfdi:Emisor Rfc=""EKU9003173C9""/>
  <cfdi:Receptor Rfc=""XAXX010101000""/>
  <cfdi:Complemento>
    <tfd:TimbreFiscalDigital xmlns:tfd=""http://www.sat.gob.mx/TimbreFiscalDigital"" Version=""1.1"" UUID=""6f1c2a3b-4d5e-4f60-8a9b-0c1d2e3f4a5b""/>
  </cfdi:Complemento>
</cfdi:Comprobante>";

    [Fact]
    public void StampedXmlGivesReadableQr()
    {
        // A CFDI 3.3 carries the same 1.1 stamp in the cfd/3 namespace.
        foreach (string xml in new[] { Stamped40, Stamped40.Replace("cfd/4", "cfd/3").Replace("Version=\"4.0\"", "Version=\"3.3\"") })
        {
            string d = Run.Dir();
            File.WriteAllText(Path.Combine(d, "s.xml"), xml);
            Run.Exe(d, "XmlImageArchiver.exe", "s.xml");
            string img = Path.Combine(d, "s.xml.jpg");
            Assert.True(File.Exists(img));
            // The QR holds the UUID in upper case and, as fe, the last eight characters of Sello.
            Assert.Equal("https://verificacfdi.facturaelectronica.sat.gob.mx/default.aspx?id=6F1C2A3B-4D5E-4F60-8A9B-0C1D2E3F4A5B&re=EKU9003173C9&rr=XAXX010101000&tt=116.00&fe=NDU2Nzg=", Pdf.Qr(img));
        }
    }

    [Fact]
    public void NotXmlIsSaidAndNoImage()
    {
        string d = Run.Dir();
        File.WriteAllText(Path.Combine(d, "a.txt"), "hola mundo");
        // The message is checked in the printed output, since no image file is expected.
        string o = Run.Exe(d, "XmlImageArchiver.exe", "a.txt");
        Assert.Contains("NO es XML", o);
        Assert.False(File.Exists(Path.Combine(d, "a.txt.jpg")));
    }
}
