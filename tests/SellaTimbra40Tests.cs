/*
 * Drives sellaTimbra40.exe end to end. Sella writes the input as f.xml in a new folder and passes
 * user, service password, file name, mode, output choice, key password, key and certificate. The
 * tests then read f.xml.sat for status and data lines and f.xml.xml for the stamped document.
 * Errors from local checks and from the service are expected in the .sat file, not in the printed
 * output. The pieces the program rests on (certificate reading, key decryption, signing with
 * verification, and the original string) are also checked directly.
 */
using System;
using System.IO;
using System.Text;
using sellaTimbra40.Clases;
using Sella26 = sellaTimbra40.Clases.lib_sella;
using Xunit;

/// <summary>sellaTimbra40: sign and stamp a CFDI 4.0, and the rules it rests on.</summary>
public class SellaTimbra40Tests
{
    /// <summary>Runs the program on the input in a new folder; gives the folder.</summary>
    public static string Sella(string input, string salida = "NO", string usr = Csd.Rfc, string pwdKey = Csd.Pwd, string wsPwd = Csd.WsPwd, string otros = null)
    {
        string d = Run.Dir();
        File.WriteAllText(Path.Combine(d, "f.xml"), input);
        // The arguments are positional; the optional otros file name can only go last.
        var a = new System.Collections.Generic.List<string> { usr, wsPwd, "f.xml", "pruebas", salida, pwdKey, Csd.Key, Csd.Cer };
        if (otros != null)
        {
            File.WriteAllText(Path.Combine(d, "otros.txt"), otros);
            a.Add("otros.txt");
        }
        // What the program prints is ignored: results are read only from the files it leaves in
        // the folder.
        Run.Exe(d, "sellaTimbra40.exe", a.ToArray());
        return d;
    }

    /// <summary>
    /// Throws if the program wrote no .sat file, which fails the calling test.
    /// </summary>
    public static string Sat(string d) => File.ReadAllText(Path.Combine(d, "f.xml.sat"));

    [Fact]
    public void SignsStampsAndWritesXmlAndSat()
    {
        // The leading comment line is input for the program; the assert below shows it is removed
        // from the stamped XML.
        string d = Sella("<!--a|b|cliente@ejemplo.com|d|CLIENTE UNO-->\n" + Csd.Cfdi40("301"));
        string sat = Sat(d);
        string xml = File.ReadAllText(Path.Combine(d, "f.xml.xml"));
        Assert.StartsWith("OK\nUUID=", sat);
        // Same prefix handling as Uuid in SellaTimbra40OutputTests: the second line minus "UUID=".
        string uuid = sat.Split('\n')[1].Substring(5);
        Assert.Contains("UUID=\"" + uuid + "\"", xml);
        Assert.Contains("SERIE-CER=30001000000500003416\n", sat);
        // The stamp's original string starts with stamp version 1.1 and the UUID.
        Assert.Contains("CADENA-TIMBRE=||1.1|" + uuid + "|", sat);
        Assert.Contains("NoCertificado=\"30001000000500003416\"", xml);
        Assert.DoesNotContain("<!--", xml);
    }

    [Fact]
    public void LocalErrorsGoToTheSat()
    {
        // An unknown output choice, a 3.3 schemaLocation, a wrong key password and an empty file
        // each leave a specific error text in .sat.
        Assert.Equal("error en PDF", Sat(Sella(Csd.Cfdi40(), "XLS")));
        Assert.StartsWith("Error Schema Location Invalido no es 4.0", Sat(Sella(Csd.Cfdi40().Replace("cfd/4/cfdv40.xsd", "cfd/3/cfdv33.xsd"))));
        Assert.StartsWith("Error Desencriptar CSD ERR82", Sat(Sella(Csd.Cfdi40(), pwdKey: "mala")));
        Assert.Contains("f.xml  vacio", Sat(Sella("")));
    }

    [Fact]
    public void ServiceRefusalsGoToTheSat()
    {
        // Service codes also end up in .sat: 704 for a wrong service password, 805 for the second
        // account, 701 for a short user.
        Assert.Contains("704", Sat(Sella(Csd.Cfdi40("302"), wsPwd: "mala")));
        Assert.Contains("805", Sat(Sella(Csd.Cfdi40("303"), usr: "XIA190128J61", wsPwd: "sinSaldo1")));
        Assert.Contains("701", Sat(Sella(Csd.Cfdi40("304"), usr: "CORTO")));
    }

    [Fact]
    public void CertificateAndKeyReading()
    {
        string cer64 = Convert.ToBase64String(File.ReadAllBytes(Csd.Cer));
        string serie, rfc, pk, pem;
        DateTime expira, inicia;
        // Outputs come in the order serial, expiry, start, RFC, public key; the sample certificate
        // must stay valid more than three years ahead.
        Assert.Equal("", lib_certs.certs.cert_data(cer64, out serie, out expira, out inicia, out rfc, out pk));
        Assert.Equal("30001000000500003416", serie);
        Assert.Equal("EKU9003173C9", rfc);
        Assert.True(inicia < DateTime.Now && expira > DateTime.Now.AddYears(3));
        // A base64 value that is not a certificate gives an error string instead of throwing.
        Assert.NotEqual("", lib_certs.certs.cert_data("bm8gZXMgY2VydA==", out serie, out expira, out inicia, out rfc, out pk));
        // A right password gives PEM text; a wrong one returns text starting with ERR82.
        Assert.Equal("", Sella26.key_to_pem(File.ReadAllBytes(Csd.Key), Csd.Pwd, out pem));
        Assert.Contains("PRIVATE KEY", pem);
        Assert.StartsWith("ERR82", Sella26.key_to_pem(File.ReadAllBytes(Csd.Key), "mala", out pem));
    }

    [Fact]
    public void SelloVerifiesWithTheCertificate()
    {
        // The original string is recomputed from the signed document, so the Sello attribute must
        // not change it.
        string signed = Csd.Sign40(Csd.Cfdi40());
        string err;
        string cadena = lib_Xslt40.cfdi40Xslt.calc_cadena_orig(signed, out err);
        string sello = lib_r.R.get_xml(signed, "Sello");
        byte[] cer = File.ReadAllBytes(Csd.Cer);
        Assert.True(Sella26.Verifica256OpenSSL(cer, sello, Encoding.UTF8.GetBytes(cadena), out err));
        // Appending a single character to the signed string makes verification fail.
        Assert.False(Sella26.Verifica256OpenSSL(cer, sello, Encoding.UTF8.GetBytes(cadena + "x"), out err));
    }

    [Fact]
    public void OriginalStringOfConceptsAndTaxes()
    {
        string err;
        // NoCertificado is inserted because the string includes it after FormaPago. Sello and
        // Certificado are absent from the expected string, and the description's double space
        // becomes one.
        string c = lib_Xslt40.cfdi40Xslt.calc_cadena_orig(Csd.Cfdi40().Replace("<cfdi:Comprobante ", "<cfdi:Comprobante NoCertificado=\"30001000000500003416\" "), out err);
        Assert.Equal("", err);
        Assert.Equal("||4.0|A|101|2026-12-01T10:00:00|01|30001000000500003416|100.00|MXN|116.00|I|01|PUE|64000"
            + "|EKU9003173C9|ESCUELA KEMPER URGATE|601|URE180429TM6|UNIVERSIDAD ROBOTICA ESPAÑOLA|86991|601|G03"
            + "|01010101|X1|2|H87|Pieza|Libro de texto|50.00|100.00|02|100.00|002|Tasa|0.160000|16.00"
            + "|100.00|002|Tasa|0.160000|16.00|16.00||", c);
    }
}
