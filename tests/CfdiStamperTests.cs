/*
 * Runs CfdiStamper.exe on sample CFDI 3.3 and Retenciones 1.0 files. It checks the stamped XML,
 * the key=value report in the .sat file, and the optional PDF or JPG. Sella is shared with the
 * database facts: each call writes its input as f.xml in a fresh folder. The stamper writes
 * f.xml.xml, f.xml.sat and, on request, f.xml.pdf or f.xml.jpg beside it. Failures are not thrown
 * but written to the .sat report.
 */
using System.IO;
using Xunit;

/// <summary>CfdiStamper: sign and stamp a CFDI 3.3 or a Retenciones 1.0.</summary>
public class CfdiStamperTests
{
    public static string Data(string f) => File.ReadAllText(Path.Combine(Run.Root, "tests", "data", f));

    /// <summary>
    /// salida chooses the extra output, as the facts use it: NO gives none, SI gives a PDF, and JPG
    /// gives an image.
    /// </summary>
    public static string Sella(string input, string salida = "NO", string pwdKey = Csd.Pwd, string wsPwd = Csd.WsPwd)
    {
        string d = Run.Dir();
        File.WriteAllText(Path.Combine(d, "f.xml"), input);
        Run.Exe(d, "CfdiStamper.exe", Csd.Rfc, wsPwd, "f.xml", "pruebas", salida, pwdKey, Csd.Key, Csd.Cer);
        return d;
    }

    static string Sat(string d) => File.ReadAllText(Path.Combine(d, "f.xml.sat"));
    /// <summary>
    /// The UUID is the second report line minus its five-character UUID= prefix, so OK\nUUID=ABC
    /// gives ABC.
    /// </summary>
    static string Uuid(string d) => Sat(d).Split('\n')[1].Substring(5);

    [Fact]
    public void Cfdi33IsSignedStampedAndReported()
    {
        string d = Sella(Data("cfdi33.xml"));
        string xml = File.ReadAllText(Path.Combine(d, "f.xml.xml"));
        Assert.StartsWith("OK\nUUID=", Sat(d));
        Assert.Contains("UUID=\"" + Uuid(d) + "\"", xml);
        Assert.Contains("CADENA-TIMBRE=||1.1|" + Uuid(d) + "|", Sat(d));
        Assert.Contains("SERIE-CER=30001000000500003416\n", Sat(d));
    }

    [Fact]
    public void Cfdi33PdfAndJpg()
    {
        string d = Sella(Data("cfdi33.xml"), "SI");
        string t = Pdf.Text(Path.Combine(d, "f.xml.pdf"));
        foreach (string s in new[] { Uuid(d), "EKU9003173C9", "URE180429TM6", "116.00", "Ciento dieciseis pesos 00/100" })
            Assert.Contains(s, t);
        d = Sella(Data("cfdi33.xml"), "JPG");
        // Only the start is compared, because everything up to fe= is built from known values.
        Assert.StartsWith("https://verificacfdi.facturaelectronica.sat.gob.mx/default.aspx?id=" + Uuid(d) + "&re=EKU9003173C9&rr=URE180429TM6&tt=116.00&fe=",
            Pdf.Qr(Path.Combine(d, "f.xml.jpg")));
    }

    [Fact]
    public void Retenciones10IsSignedWithSha1AndStamped()
    {
        string d = Sella(Data("reten10.xml"));
        string xml = File.ReadAllText(Path.Combine(d, "f.xml.xml"));
        Assert.StartsWith("OK\nUUID=", Sat(d));
        Assert.Contains("NumCert=\"30001000000500003416\"", xml);
        Assert.True(xml.IndexOf("<tfd:TimbreFiscalDigital") > xml.IndexOf("<retenciones:Complemento>"));
        Assert.Contains("SERIE-SAT=30001000000500003456\n", Sat(d));
        Assert.Contains("CADENA-TIMBRE=||1.0|" + Uuid(d) + "|" + lib_r.R.get_xml(xml, "FechaTimbrado") + "|" + lib_r.R.get_xml(xml, "selloCFD") + "|30001000000500003456||\n", Sat(d));
        string err, sello = lib_r.R.get_xml(xml, "Sello");
        // The original chain is rebuilt from the unsigned input with NumCert and Cert added to the
        // root, as in the stamped file. The Sello must verify against that chain with the
        // certificate.
        string cadena = sellaTimbra40.Clases.lib_reten.Retencion.calc_cadena_orig(File.ReadAllText(Path.Combine(d, "f.xml")).Replace("<retenciones:Retenciones ",
            "<retenciones:Retenciones NumCert=\"30001000000500003416\" Cert=\"" + lib_r.R.get_xml(xml, "Cert") + "\" "), out err);
        Assert.True(lib_sella.Sella.VerificaOpenSSL(File.ReadAllBytes(Csd.Cer), sello, System.Text.Encoding.UTF8.GetBytes(cadena), out err));
    }

    [Fact]
    public void ErrorsGoToTheSat()
    {
        // Each failure lands in the .sat report: a wrong schema location, a wrong key password, a
        // wrong service password (704) and a document that isn't a CFDI.
        Assert.StartsWith("Error Schema Location Invalido no es 3.3", Sat(Sella(Data("cfdi33.xml").Replace("cfd/3/cfdv33.xsd", "cfd/4/cfdv40.xsd"))));
        Assert.StartsWith("Error Desencriptar CSD", Sat(Sella(Data("cfdi33.xml"), pwdKey: "mala")));
        Assert.Contains("  704  704 Usuario/password invalido", Sat(Sella(Data("cfdi33.xml"), wsPwd: "mala")));
        Assert.StartsWith("Error ", Sat(Sella("<a/>")));
    }
}
