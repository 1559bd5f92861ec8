/*
 * Renders stamped CFDI documents to PDF with genpdf.creaPdf and extracts the text with pdftotext.
 * The checks look for the stamp data, the issuer RFC and the CODE=value extra fields. Input is a
 * 3.2 fixture, or the output of the 3.3 and Retenciones stamping programs run through the other
 * test classes. An unrecognised root and an unstamped document must each come back as an error
 * string.
 */
using System.IO;
using Xunit;

/// <summary>genpdf: the PDF of a stamped CFDI 3.2, 3.3 or Retenciones, with the extra-fields text.</summary>
public class GenPdfTests
{
    static string Text(string xml, string campos = "")
    {
        byte[] pdf;
        // creaPdf returns "" on success and hands the PDF back through out. It is written to a new
        // folder because pdftotext reads a file.
        Assert.Equal("", lib_genpdf.genpdf.creaPdf(xml, out pdf, null, "", 0, 0, false, false, "Observacion", campos));
        string f = Path.Combine(Run.Dir(), "g.pdf");
        File.WriteAllBytes(f, pdf);
        return Pdf.Text(f);
    }

    [Fact]
    public void Cfdi32()
    {
        // Extra fields are newline-separated CODE=value pairs. The last expected string is the
        // start of the stamp's own original string, beginning with version 1.0 and the UUID.
        string t = Text(CfdiStamperTests.Data("cfdi32.xml"), "VEN=Juan Vendedor\nNPE=P-9");
        foreach (string s in new[] { "AD662D33-6934-459C-A128-BDF0393E0F44", "EKU9003173C9", "Juan Vendedor", "P-9", "Observacion", "||1.0|AD662D33-6934-459C-A128-BDF0393E0F44|2016-05-10T12:31:00|" })
            Assert.Contains(s, t);
    }

    [Fact]
    public void Cfdi33()
    {
        // The stamped result is read from f.xml.xml in the folder returned by the 3.3 stamping
        // run.
        string xml = File.ReadAllText(Path.Combine(CfdiStamperTests.Sella(CfdiStamperTests.Data("cfdi33.xml")), "f.xml.xml"));
        string t = Text(xml, "OCO=OC-777");
        // The UUID is read back from the stamped XML, because the service assigns it on each run.
        Assert.Contains(lib_r.R.get_xml(xml, "UUID"), t);
        Assert.Contains("EKU9003173C9", t);
        Assert.Contains("OC-777", t);
    }

    [Fact]
    public void Retenciones()
    {
        string xml = File.ReadAllText(Path.Combine(SellaTimbra40Tests.Sella(CfdiStamperTests.Data("reten20.xml")), "f.xml.xml"));
        string t = Text(xml);
        Assert.Contains(lib_r.R.get_xml(xml, "UUID"), t);
        Assert.Contains("EKU9003173C9", t);
    }

    [Fact]
    public void UnknownDocuments()
    {
        byte[] pdf;
        // A stamp element alone is not enough: under an unknown root the document is rejected as
        // unrecognised.
        Assert.Equal("CFDI no es reconocido", lib_genpdf.genpdf.creaPdf("<?xml version=\"1.0\"?><otro><tfd:TimbreFiscalDigital xmlns:tfd=\"x\"/>" + new string(' ', 100) + "</otro>", out pdf, null, "", 0, 0, false, false));
        // The 3.3 fixture before stamping has no stamp, which gives a different error.
        Assert.Equal("XML no tiene timbre", lib_genpdf.genpdf.creaPdf(CfdiStamperTests.Data("cfdi33.xml"), out pdf, null, "", 0, 0, false, false));
    }
}
