/*
 * Runs sellaTimbra40.exe through SellaTimbra40Tests.Sella with different output choices and checks
 * the generated files. PDF text is read with pdftotext and the JPG's QR with zbarimg. Comment
 * lines at the head of the input carry customer data and the two addresses, and the otros file
 * carries CODE=value extras; all of these must reach the PDF. The address catalogues and the
 * verification-URL builder are also called directly.
 */
using System.IO;
using sellaTimbra40.Clases;
using Xunit;

/// <summary>sellaTimbra40: the PDF and JPG outputs of a stamped CFDI 4.0.</summary>
public class SellaTimbra40OutputTests
{
    /// <summary>
    /// The second line of the .sat file is "UUID=" plus the value, and Substring(5) drops that
    /// prefix.
    /// </summary>
    static string Uuid(string d) => SellaTimbra40Tests.Sat(d).Split('\n')[1].Substring(5);

    [Fact]
    public void PdfShowsTheStampedInvoiceAndTheExtraFields()
    {
        // Three comment lines lead the input: the pipe-separated one holds the customer name, and
        // the DE and DR lines hold the issuer and receiver addresses. The otros text mixes \r\n
        // and \n line ends, and every field is still expected in the PDF.
        string d = SellaTimbra40Tests.Sella("<!--a|b|c@ejemplo.com|d|CLIENTE UNO-->\n<!DE--Av. Emisor 1, Monterrey-->\n<!DR--Calle Receptor 2, CDMX-->\n" + Csd.Cfdi40("401"),
            "PDF", otros: "VEN=Juan Vendedor\r\nOCO=OC-777\nEMP=DHL\nPEP=Maria\nNCL=C-42\nNPE=P-9\nOBS=Gracias por su compra\n");
        string t = Pdf.Text(Path.Combine(d, "f.xml.pdf"));
        Assert.Contains(Uuid(d), t);
        // The total prints in words, the customer name precedes the OBS text, and the concept
        // description's double space collapses to one.
        foreach (string s in new[] { "EKU9003173C9", "URE180429TM6", "116.00", "Ciento dieciseis pesos 00/100", "Av. Emisor 1, Monterrey", "Calle Receptor 2, CDMX",
                                     "Juan Vendedor", "OC-777", "DHL", "Maria", "C-42", "P-9", "CLIENTE UNO Gracias por su compra", "Libro de texto" })
            Assert.Contains(s, t);
    }

    [Fact]
    public void PdfOfAPaymentShowsItsComplement()
    {
        // Same program with a payment fixture and the "SI" output choice; the PDF must carry the
        // payment complement and its related UUID.
        string d = SellaTimbra40Tests.Sella(File.ReadAllText(Path.Combine(Run.Root, "tests", "data", "pago20.xml")), "SI");
        string t = Pdf.Text(Path.Combine(d, "f.xml.pdf"));
        Assert.Contains("Complemento de Pago 2.0", t);
        Assert.Contains("6F1C2A3B-4D5E-4F60-8A9B-0C1D2E3F4A5B", t);
        Assert.Contains("Monto Total Pagos= 116.00", t);
    }

    [Fact]
    public void PdfOfACartaPorteShowsItsComplement()
    {
        string d = SellaTimbra40Tests.Sella(File.ReadAllText(Path.Combine(Run.Root, "tests", "data", "cartaporte20.xml")), "PDF");
        string t = Pdf.Text(Path.Combine(d, "f.xml.pdf"));
        Assert.Contains("Carta Porte version 2.0", t);
        Assert.Contains("Placa=ABC1234", t);
        Assert.Contains("placa=7KL3390", t);
        Assert.Contains("Reforma 5 Juarez", t);
    }

    [Fact]
    public void AddressCatalogues()
    {
        // The catalogues are read from the static path lib_00.Z.disco, so it must be set before
        // any lookup; it stays set for later tests.
        lib_00.Z.disco = Path.Combine(Run.Out, "data");
        Assert.Equal("", lib_domicilio.DOM.valida_pais("MEX"));
        Assert.NotEqual("", lib_domicilio.DOM.valida_pais("QQQ"));
        // A valid postal code is five digits and listed in the catalogue; a four-digit code fails.
        Assert.True(lib_domicilio.DOM.valida_cp2("06600"));
        Assert.False(lib_domicilio.DOM.valida_cp2("17000"));
        Assert.False(lib_domicilio.DOM.valida_cp2("6600"));
    }

    [Fact]
    public void JpgIsTheQrOfTheVerificationUrl()
    {
        string d = SellaTimbra40Tests.Sella(Csd.Cfdi40("402"), "CBB");
        string xml = File.ReadAllText(Path.Combine(d, "f.xml.xml"));
        string sello = lib_r.R.get_xml(xml, "Sello");
        // The QR holds the verification URL: id is the UUID, re the issuer, rr the receiver, tt
        // the total and fe the last eight characters of Sello.
        Assert.Equal("https://verificacfdi.facturaelectronica.sat.gob.mx/default.aspx?id=" + Uuid(d) + "&re=EKU9003173C9&rr=URE180429TM6&tt=116.00&fe=" + sello.Substring(sello.Length - 8),
            Pdf.Qr(Path.Combine(d, "f.xml.jpg")));
    }

    [Fact]
    public void VerificationUrlFields()
    {
        string url;
        // tt keeps two decimals of 1500.50m, and fe is the last eight characters of the seal
        // argument.
        lib_jpg.jpg33.get_let_cfdi33C("U-1", "EKU9003173C9", "URE180429TM6", "abcdefghijKLMNOPQR", 1500.50m, out url);
        Assert.Equal("https://verificacfdi.facturaelectronica.sat.gob.mx/default.aspx?id=U-1&re=EKU9003173C9&rr=URE180429TM6&tt=1500.50&fe=KLMNOPQR", url);
        byte[] img;
        // An empty document and an unknown root each give their own error text and no image.
        Assert.Equal("No hay XML", lib_jpg.jpg33.gen_cbb_de_xml("", out img));
        Assert.Equal("NO es CFDI o Retencion", lib_jpg.jpg33.gen_cbb_de_xml("<otro/>", out img));
    }
}
