/*
 * Runs PayrollStamper.exe on the two-employee text from SolvolorTests.Input, adapted here to 3.3
 * form, and checks what it leaves in the run folder: the folios list, each employee's stamped XML
 * with its .sat and .pdf, or norlanor.log when checks stop the run. One test turns a 4.0 sample
 * into 3.3 and compares its whole original string. Another looks up 3.3 catalogues after setting
 * lib_00.Z.disco.
 */
using System.IO;
using System.Linq;
using Xunit;

/// <summary>PayrollStamper and the CFDI 3.3 libraries: payroll CFDI 3.3 from a text file.</summary>
public class PayrollStamperTests
{
    /// <summary>solvolor's input in 3.3 form: E01 field 26 is the related UUID, and the subsidy is paid.</summary>
    static string Input(string ws0 = "WS0|EKU9003173C9|12345678a", string extra = "", string rfc1 = "PELJ800101AB1")
    {
        // The last two E01 fields of each employee become "0.01" and empty, and each subsidy OTP
        // becomes 0.01; TOT's last field is therefore 0.02 = 0.01 + 0.01.
        return SolvolorTests.Input(ws0: ws0, tot: "TOT|12000.00|1500.00|2|0.02", extra: extra, rfc1: rfc1)
            .Replace("|0.00|64000|\n", "|0.01||\n").Replace("|0.00|64010|\n", "|0.01||\n").Replace("Subsidio para el empleo|0.00|0.00|", "Subsidio para el empleo|0.01|0.01|");
    }

    /// <summary>
    /// This program logs to norlanor.log, not solvolor.log.
    /// </summary>
    static string Log(string d) => File.ReadAllText(Path.Combine(d, "norlanor.log"));

    [Fact]
    public void WholeRunStampsBothReceipts()
    {
        string d = SolvolorTests.Run1("PayrollStamper.exe", Input());
        string[] folios = File.ReadAllLines(Path.Combine(d, "nom.txt.folios"));
        Assert.Equal(2, folios.Length);
        foreach (var emp in new[] { "1001", "1002" })
        {
            // The name holds the input file, the CFD date 2026-12-10 and the employee number;
            // Single fails on zero or several matches.
            string f = Directory.GetFiles(d, "nom.txt_2026-12-10_*_" + emp + "_*.xml").Single();
            string xml = File.ReadAllText(f);
            string uuid = lib_r.R.get_xml(xml, "UUID");
            // The stamped document uses the CFDI 3 namespace.
            Assert.Contains("http://www.sat.gob.mx/cfd/3", xml);
            Assert.Contains(folios, l => l.StartsWith("RES|" + emp + "|" + uuid + "|"));
            // The .sat file opens with "1" and then the UUID line.
            Assert.StartsWith("1\nUUID=" + uuid + "\n", File.ReadAllText(Path.ChangeExtension(f, ".sat")));
            // The PDF text must carry a pipe-delimited string of version 1.1, the UUID,
            // FechaTimbrado read from the XML and an RFC.
            Assert.Contains("||1.1|" + uuid + "|" + lib_r.R.get_xml(xml, "FechaTimbrado") + "|SPR190613I52|", Pdf.Text(Path.ChangeExtension(f, ".pdf")));
        }
        // Employee 1001 has 7000 of perceptions minus 1000 of deductions plus the 0.01 subsidy,
        // which is 6000.01, written as "seis mil pesos 01/100".
        Assert.Contains("seis mil pesos 01/100 M.N.", Pdf.Text(Directory.GetFiles(d, "*_1001_*.pdf").Single()));

        // A declared split of the deductions that differs from the deductions themselves fails.
        var c = new lib_ef33.eComprobante33();
        Assert.Equal("", lib_ef33.eComprobante33.lee_xml(c, "USR", File.ReadAllText(Directory.GetFiles(d, "*_1001_*.xml").Single())));
        var n = c.nominas12[0];
        Assert.Equal("", sellaTimbra40.Clases.lib_complemento.CC.valida(n));
        // Moving 100 from retained taxes to other deductions keeps the sum but breaks the split.
        n.Deduc_TotalImpuestosRetenidos -= 100; n.Deduc_TotalOtrasDeducciones += 100;
        Assert.Equal("No coincide totales de deducciones", sellaTimbra40.Clases.lib_complemento.CC.valida(n));
    }

    [Fact]
    public void NoTimbreWritesSignedUnstampedXml()
    {
        // With NOTIMBRE credentials the document is signed but not sent for stamping.
        string d = SolvolorTests.Run1("PayrollStamper.exe", Input(ws0: "WS0|NOTIMBRE|NOTIMBRE"));
        string xml = File.ReadAllText(Directory.GetFiles(d, "RN*_1002_2.xml").Single());
        Assert.Contains("Sello=\"", xml);
        Assert.DoesNotContain("TimbreFiscalDigital", xml);
    }

    [Fact]
    public void OnlineRfcCheck()
    {
        // With a REV| line added, a listed RFC still gets a folios file, while XOJI740919U48 is
        // logged as absent from the SAT list.
        Assert.Contains("nom.txt.folios", string.Join(" ", Directory.GetFiles(SolvolorTests.Run1("PayrollStamper.exe", Input(extra: "\nREV|")))));
        string l = Log(SolvolorTests.Run1("PayrollStamper.exe", Input(extra: "\nREV|", rfc1: "XOJI740919U48")));
        Assert.Contains("XOJI740919U48 RFC no eta en lista del SAT", l);
    }

    [Fact]
    public void PayrollValidationErrors()
    {
        // All subsidy amounts and TOT's subsidy total go back to 0.00, so both OTP 002 lines are
        // zero and the run stops before writing XML.
        string l = Log(SolvolorTests.Run1("PayrollStamper.exe", Input().Replace("Subsidio para el empleo|0.01|0.01|", "Subsidio para el empleo|0.00|0.00|")
            .Replace("|7000.00|1000.00|0.01||", "|7000.00|1000.00|0.00||").Replace("|5000.00|500.00|0.01||", "|5000.00|500.00|0.00||").Replace("TOT|12000.00|1500.00|2|0.02", "TOT|12000.00|1500.00|2|0.00")));
        Assert.Contains("Importe OtroPago 002 menor igual a CERO", l);
        Assert.Contains("Hay errores, no se generan XML", l);
    }

    [Fact]
    public void OriginalString33()
    {
        string err;
        // The 4.0 sample becomes 3.3: the namespace and version change, Exportacion, ObjetoImp and
        // the receptor's domicile and regime are removed, and NoCertificado "1" is added.
        string x = Csd.Cfdi40().Replace("cfd/4", "cfd/3").Replace("Version=\"4.0\"", "Version=\"3.3\"").Replace(" Exportacion=\"01\"", "").Replace(" ObjetoImp=\"02\"", "")
            .Replace(" DomicilioFiscalReceptor=\"86991\" RegimenFiscalReceptor=\"601\"", "").Replace("<cfdi:Comprobante ", "<cfdi:Comprobante NoCertificado=\"1\" ");
        // The whole string is compared, so field order and the trailing "||" must match
        // calc_cadena_orig exactly.
        Assert.Equal("||3.3|A|101|2026-12-01T10:00:00|01|1|100.00|MXN|116.00|I|PUE|64000|EKU9003173C9|ESCUELA KEMPER URGATE|601|URE180429TM6|UNIVERSIDAD ROBOTICA ESPAÑOLA|G03"
            + "|01010101|X1|2|H87|Pieza|Libro de texto|50.00|100.00|100.00|002|Tasa|0.160000|16.00|002|Tasa|0.160000|16.00|16.00||",
            lib_cfdi33Xslt.cfdi33Xslt.calc_cadena_orig(x, out err));
    }

    [Fact]
    public void CatalogueLookUps()
    {
        // Set before the catalogue look-ups.
        lib_00.Z.disco = Path.Combine(Run.Out, "data");
        Assert.Equal(2, lib_catCfdi33.catCfdi33.decimales_moneda("MXN"));
        // JPY has 0 decimals, against 2 for MXN.
        Assert.Equal(0, lib_catCfdi33.catCfdi33.decimales_moneda("JPY"));
        Assert.True(lib_catCfdi33.catCfdi33.RegimenFiscal_valida("601"));
        Assert.False(lib_catCfdi33.catCfdi33.RegimenFiscal_valida("999"));
        // ProdServIva8 is true for 43211500 and false for 01010101.
        Assert.True(lib_catCfdi33.catCfdi33.ProdServIva8("43211500"));
        Assert.False(lib_catCfdi33.catCfdi33.ProdServIva8("01010101"));
        // A 05 payment from the generic foreign RFC carries no bank name.
        Assert.Equal("", lib_catCfdi33.catCfdi33.valida_Bancarizado("05", "XEXX010101000", "", "", "", "", ""));
        // The same blank fields with payment form 03 fail with a CRP211 message.
        Assert.StartsWith("CRP211 ", lib_catCfdi33.catCfdi33.valida_Bancarizado("03", "XEXX010101000", "", "", "", "", ""));
    }
}
