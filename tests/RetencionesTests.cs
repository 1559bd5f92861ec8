/*
 * Drives SellaTimbra40Tests.Sella on withholding samples from tests/data and checks the .sat
 * result, the stamped XML, the PDF and JPG outputs, the 1.0 and 2.0 original strings, and schema
 * validation. The .sat text's second line is "UUID=<value>", and the tests cut the UUID from it.
 */
using System.IO;
using sellaTimbra40.Clases;
using Xunit;

/// <summary>Withholdings (Retenciones) in sellaTimbra40: sign, stamp, PDF, JPG, original string and schema check.</summary>
public class RetencionesTests
{
    static string Data(string f) => File.ReadAllText(Path.Combine(Run.Root, "tests", "data", f));

    [Fact]
    public void Retenciones20IsSignedStampedAndReported()
    {
        string d = SellaTimbra40Tests.Sella(Data("reten20.xml"));
        string sat = SellaTimbra40Tests.Sat(d), xml = File.ReadAllText(Path.Combine(d, "f.xml.xml"));
        Assert.StartsWith("OK\nUUID=", sat);
        // Substring(5) drops "UUID=" from the second line.
        string uuid = sat.Split('\n')[1].Substring(5);
        int comp = xml.IndexOf("<retenciones:Complemento>"), tfd = xml.IndexOf("<tfd:TimbreFiscalDigital");
        // The stamp element must appear after the complement's opening tag.
        Assert.True(comp > 0 && tfd > comp);
        Assert.Contains("UUID=\"" + uuid + "\"", xml);
        // The .sat text also reports the certificate serial.
        Assert.Contains("SERIE-CER=30001000000500003416\n", sat);

        // The document read back and written again is one that the reader takes.
        var r = new lib_rt10.eRetencion();
        // The stamped XML is read, regenerated with genera_xml and read again; the second read
        // must also succeed and keep the issuer, receiver, year and withheld amount.
        Assert.Equal("", lib_rt10.eRetencion.lee_xml(r, "1", "USER", xml));
        var r2 = new lib_rt10.eRetencion();
        Assert.Equal("", lib_rt10.eRetencion.lee_xml(r2, "1", "USER", lib_rt10.eRetencion.genera_xml(r)));
        Assert.Equal(new object[] { "EKU9003173C9", "Nacional", "URE180429TM6", 2026, 1000.00m }, new object[] { r2.emisor_rfc, r2.receptor_nacionalidad, r2.receptor_rfc, r2.anio, r2.lImpRetenido[0].montoRet });
    }

    [Fact]
    public void Retenciones20PdfAndQr()
    {
        string d = SellaTimbra40Tests.Sella(Data("reten20.xml"), "PDF");
        string uuid = SellaTimbra40Tests.Sat(d).Split('\n')[1].Substring(5);
        string t = Pdf.Text(Path.Combine(d, "f.xml.pdf"));
        // "10,000.000000" is the total with a thousands separator and six decimals.
        foreach (string s in new[] { uuid, "EKU9003173C9", "URE180429TM6", "Complemento de Dividendo", "10,000.000000" })
            Assert.Contains(s, t);
        d = SellaTimbra40Tests.Sella(Data("reten20.xml"), "JPG");
        uuid = SellaTimbra40Tests.Sat(d).Split('\n')[1].Substring(5);
        // In the QR text the total is padded to ten integer digits and six decimals: 10000 becomes
        // 0000010000.000000.
        Assert.Equal("?re=EKU9003173C9&rr=URE180429TM6&tt=0000010000.000000&id=" + uuid, Pdf.Qr(Path.Combine(d, "f.xml.jpg")));
    }

    [Fact]
    public void OriginalStrings()
    {
        string err;
        // The inserted NoCertificado "1" (and NumCert "2" in 1.0) shows up right after the folio
        // in each expected string.
        string c2 = lib_reten.Retencion.calc_cadena_orig(Data("reten20.xml").Replace("Version=\"2.0\"", "NoCertificado=\"1\" Version=\"2.0\""), out err);
        Assert.Equal("||2.0|R-55|1|2026-12-05T12:00:00|64000|14|Dividendos|EKU9003173C9|ESCUELA KEMPER URGATE|601|Nacional|URE180429TM6|UNIVERSIDAD ROBOTICA ESPAÑOLA|86991"
            + "|01|12|2026|10000.00|10000.00|0.00|1000.00|10000.00|001|1000.00|01|1.0|01|1000.00|0.00|Sociedad Nacional||", c2);
        string c1 = lib_reten.Retencion.calc_cadena_orig(Data("reten10.xml").Replace("Version=\"1.0\" Folio", "NumCert=\"2\" Version=\"1.0\" Folio"), out err);
        Assert.Equal("||1.0|R-10|2|2026-12-05T12:00:00-06:00|14|Dividendos|EKU9003173C9|ESCUELA KEMPER URGATE|Nacional|URE180429TM6|UNIVERSIDAD ROBOTICA ESPAÑOLA"
            + "|1|12|2026|10000.00|10000.00|0.00|1000.00|10000.00|01|1000.00|Pago definitivo|1.0|01|1000.00|0.00|Sociedad Nacional||", c1);
    }

    [Fact]
    public void SchemaCheck()
    {
        // Set before schema validation.
        lib_00.Z.disco = Path.Combine(Run.Out, "data");
        Assert.Equal("", lib_reten.Retencion.valida_xml(Data("reten10.xml")));
        // Removing CveRetenc, or TipoSocDistrDiv below, makes valida_xml return text starting "XML
        // Invalido".
        Assert.StartsWith("XML Invalido", lib_reten.Retencion.valida_xml(Data("reten10.xml").Replace(" CveRetenc=\"14\"", "")));
        Assert.StartsWith("XML Invalido", lib_reten.Retencion.valida_xml(Data("reten10.xml").Replace(" TipoSocDistrDiv=\"Sociedad Nacional\"", "")));
    }
}
