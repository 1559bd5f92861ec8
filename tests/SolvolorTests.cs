/*
 * Input builds the pipe-delimited payroll text for two employees; its parameters replace header
 * lines or the first employee's RFC and CURP, and extra text is appended to the OBS line. Run1
 * writes that text as nom.txt in a new folder, runs the given program on it and returns the
 * folder; PayrollStamperTests reuses both. The tests then read the folios file, each employee's
 * XML, .sat and .pdf, or the message in solvolor.log when a check stops the run.
 */
using System.IO;
using System.Linq;
using Xunit;

/// <summary>solvolor: payroll CFDI 4.0 with Nómina 1.2 from a text file.</summary>
public class SolvolorTests
{
    /// <summary>The payroll input of two employees; the header lines can be replaced.</summary>
    public static string Input(string ws0 = "WS0|EKU9003173C9|12345678a", string tot = "TOT|12000.00|1500.00|2|0.00", string nom = "NOM|B5510768108|2026-12-15|2026-12-01|2026-12-15",
        string pve = "PVE|12345678a", string rfc1 = "PELJ800101AB1", string curp1 = "PELJ800101HNLRPN09", string extra = "")
    {
        // TOT's 12000.00 and 1500.00 equal the employees' 7000 + 5000 perceptions and 1000 + 500
        // deductions; extra is appended to the OBS line, so text beginning "\n" adds a new line.
        return string.Join("\n", new[] {
            "EMP|EKU9003173C9|ESCUELA KEMPER URGATE|601||EKU9003173C9|O", "KEY|" + Csd.Key, "CER|" + Csd.Cer, pve, ws0, nom,
            "CFD|N|100|64000|2026-12-10T10:00:00", tot, "OBS|Nomina quincenal" + extra, "INI|",
            "E01|1001|JUAN PEREZ LOPEZ|" + rfc1 + "|" + curp1 + "|02|12345678901|15|VENTAS|1234567890|002|2020-01-15|IMSS|VENDEDOR|01|01|04|350.00|1|380.00|No|NLE|juan@ejemplo.com|7000.00|1000.00|0.00|64000|",
            "P01|001|SUE|Sueldo|6000.00|0.00||||", "P01|019|HEX|Horas extra|500.00|500.00|2|01|4|1000.00",
            "D01|002|ISR|ISR|800.00", "D01|001|IMS|IMSS|200.00", "OTP|002|SUB|Subsidio para el empleo|0.00|0.00|||", "F01|", "",
            "E01|1002|MARIA GARCIA RUIZ|GARM850505CD2|GARM850505MNLRZR04|02|98765432109|15|ADMIN|0987654321|012|2018-03-01|X|CONTADORA|01|01|04|300.00|1|320.00|No|NLE|maria@ejemplo.com|5000.00|500.00|0.00|64010|",
            "P01|001|SUE|Sueldo|5000.00|0.00||||", "D01|002|ISR|ISR|500.00", "OTP|002|SUB|Subsidio para el empleo|0.00|0.00|||", "F01|", "FIN|", "" });
    }

    /// <summary>Runs the program as a user does on the input; gives the folder.</summary>
    public static string Run1(string exe, string input, string host = "pruebas")
    {
        string d = Run.Dir();
        File.WriteAllText(Path.Combine(d, "nom.txt"), input);
        // A null host leaves out the host argument, as the balance test below does.
        if (host == null) Run.Exe(d, exe, "nom.txt"); else Run.Exe(d, exe, "nom.txt", host);
        return d;
    }

    [Fact]
    public void WholeRunStampsBothReceipts()
    {
        // An SNC|IP| line is inserted before the first employee's first P01 line.
        string d = Run1("solvolor.exe", Input().Replace("P01|001|SUE|Sueldo|6000.00", "SNC|IP|\nP01|001|SUE|Sueldo|6000.00"));
        string[] folios = File.ReadAllLines(Path.Combine(d, "nom.txt.folios"));
        Assert.Equal(2, folios.Length);
        foreach (var emp in new[] { "1001", "1002" })
        {
            string f = Directory.GetFiles(d, "nom.txt_2026-12-10_*_" + emp + "_*.xml").Single();
            string xml = File.ReadAllText(f);
            string uuid = lib_r.R.get_xml(xml, "UUID");
            Assert.Contains("<nomina12:Nomina", xml);
            Assert.Contains(folios, l => l.StartsWith("RES|" + emp + "|" + uuid + "|"));
            Assert.StartsWith("1\nUUID=" + uuid + "\n", File.ReadAllText(Path.ChangeExtension(f, ".sat")));
            string t = Pdf.Text(Path.ChangeExtension(f, ".pdf"));
            Assert.Contains(uuid, t);
            Assert.Contains(emp == "1001" ? "JUAN PEREZ LOPEZ" : "MARIA GARCIA RUIZ", t);
        }
        string pdf1001 = Pdf.Text(Directory.GetFiles(d, "*_1001_*.pdf").Single());
        // 7000 − 1000 + 0.00 subsidy gives 6000.00, written in words.
        Assert.Contains("seis mil pesos 00/100 M.N.", pdf1001);
        // The SNCF origin from the inserted line appears in the PDF and in the read-back below.
        Assert.Contains("SNCF: OrigenRecurso=IP", pdf1001);

        // The payroll read back passes the rules; a declared split of the deductions that differs
        // from the deductions themselves does not, even with the same total.
        var c = new solvolor.Clases.Cfdi40Models.eComprobante40();
        Assert.Equal("", solvolor.Clases.ef40Xml.lee_xml(c, "USR", File.ReadAllText(Directory.GetFiles(d, "*_1001_*.xml").Single())));
        var n = c.nominas12[0];
        Assert.Equal("IP", n.SNCF_OrigenRecurso);
        Assert.Equal("", solvolor.Clases.ef40Comple.valida(n));
        n.Deduc_TotalImpuestosRetenidos -= 100; n.Deduc_TotalOtrasDeducciones += 100;
        Assert.Equal("No coincide totales de deducciones", solvolor.Clases.ef40Comple.valida(n));
    }

    [Fact]
    public void NoTimbreWritesSignedUnstampedXml()
    {
        string d = Run1("solvolor.exe", Input(ws0: "WS0|NOTIMBRE|NOTIMBRE"));
        string[] x = Directory.GetFiles(d, "RN*_1001_1.xml");
        Assert.Single(x);
        string xml = File.ReadAllText(x[0]);
        Assert.Contains("Sello=\"", xml);
        Assert.DoesNotContain("TimbreFiscalDigital", xml);
        // No folios file is written when nothing is stamped.
        Assert.Empty(Directory.GetFiles(d, "*.folios"));
    }

    static string Log(string d) => File.ReadAllText(Path.Combine(d, "solvolor.log"));

    [Fact]
    public void HeaderChecksStopTheRun()
    {
        // TOT 12000.01 against 7000 + 5000 = 12000 stops the run; the other cases are an unknown
        // XYZ line, NOM dates in 2035 after the CFD date, and a wrong key password.
        Assert.Contains("NO coinciden total Percecpiones con suma de empleados", Log(Run1("solvolor.exe", Input(tot: "TOT|12000.01|1500.00|2|0.00"))));
        Assert.Contains("Error en formato archivo", Log(Run1("solvolor.exe", Input(extra: "\nXYZ|1"))));
        Assert.Contains("es anterior a fecha a sellar", Log(Run1("solvolor.exe", Input(nom: "NOM|B5510768108|2035-12-15|2035-12-01|2035-12-15"))));
        Assert.Contains("Error desencriptar llave privada", Log(Run1("solvolor.exe", Input(pve: "PVE|mala"))));
    }

    [Fact]
    public void BalanceIsCheckedOnTheProductionHost()
    {
        // This RFC and password on the default host log a balance of 0, and no XML is written.
        string d = Run1("solvolor.exe", Input(ws0: "WS0|XIA190128J61|sinSaldo1"), null);
        Assert.Contains("no hay suficiente saldo de timbres, hay=0", Log(d));
        Assert.Empty(Directory.GetFiles(d, "*.xml"));
    }

    [Fact]
    public void ReceiptChecksStopTheRun()
    {
        // A 10-character RFC is rejected, and the run writes no XML.
        string l = Log(Run1("solvolor.exe", Input(rfc1: "PELJ800101")));
        Assert.Contains("RFC debe ser de 13 caracteres", l);
        Assert.Contains("Hay errores, no se generan XML", l);
        // A CURP changed in one character is reported in the log.
        Assert.Contains("CURP", Log(Run1("solvolor.exe", Input(curp1: "PELJ800101XNLRPN09"))));
    }
}
