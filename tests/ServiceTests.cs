/*
 * Exercises the web service clients against the running test service. Balances come through
 * cd_saldo.exe and wsV5.getSaldo, stamping through cte_tim5.T5, retrieval by UUID, by signed XML
 * and by document data, and company registration with stamp allotment. Stamping tests sign a new
 * document through Csd.Sign40 with a folio of its own. Error cases assert the numeric codes
 * returned by the service or by local checks.
 */
using System;
using System.IO;
using System.Text;
using lib_wsV5;
using Xunit;

/// <summary>BalanceChecker and the lib_wsV5 and cte_tim5 clients against the running stand-in.</summary>
public class ServiceTests
{
    [Fact]
    public void BalanceCheckerWritesTheBalance()
    {
        string d = Run.Dir();
        // cd_saldo writes the balance to a file named after the RFC with a .saldo extension in its
        // working folder.
        Run.Exe(d, "cd_saldo.exe", Csd.Rfc, Csd.WsPwd);
        int cod, saldo; string msg;
        wsV5.getSaldo(Csd.Rfc, Csd.WsPwd, out cod, out msg, out saldo);
        Assert.Equal(0, cod);
        Assert.True(saldo > 0);
        // The file must hold the same number that getSaldo returns after it, so the query itself
        // uses up no stamps.
        Assert.Equal(saldo.ToString(), File.ReadAllText(Path.Combine(d, Csd.Rfc + ".saldo")));
    }

    [Fact]
    public void BalanceErrorsKeepTheServiceCode()
    {
        string d = Run.Dir();
        // A stale balance file is planted; the failed query must remove it and print code 702.
        File.WriteAllText(Path.Combine(d, Csd.Rfc + ".saldo"), "1000");
        string o = Run.Exe(d, "cd_saldo.exe", Csd.Rfc, "otra");
        Assert.Contains("702", o);
        Assert.False(File.Exists(Path.Combine(d, Csd.Rfc + ".saldo")));
        int cod, saldo; string msg;
        // An unknown user gives 704, an empty password 702 and a short user 701.
        wsV5.getSaldo("XXX010101XXX", "x", out cod, out msg, out saldo);
        Assert.Equal(704, cod);
        wsV5.getSaldo(Csd.Rfc, "", out cod, out msg, out saldo);
        Assert.Equal(702, cod);
        wsV5.getSaldo("CORTO", "x", out cod, out msg, out saldo);
        Assert.Equal(701, cod);
    }

    static string Stamp(string signed, out string uuid)
    {
        int cod, saldo; string msg, xml, errEmail;
        cte_tim5.T5.timbrarV5Xml("pruebas", Csd.Rfc, Csd.WsPwd, "XML", Encoding.UTF8.GetBytes(signed), "", "", out cod, out msg, out xml, out uuid, out saldo, out errEmail);
        // The code and message become the failure text, so a refusal shows why.
        Assert.True(cod == 0, cod + " " + msg);
        return xml;
    }

    [Fact]
    public void StampThenFetchByUuidXmlAndData()
    {
        string signed = Csd.Sign40(Csd.Cfdi40("201", "116.00"));
        string uuid;
        string stamped = Stamp(signed, out uuid);
        Assert.Contains("UUID=\"" + uuid + "\"", stamped);
        // The first 200 characters of the signed document come back unchanged, so the stamp is
        // added further in.
        Assert.StartsWith(signed.Substring(0, 200), stamped);

        int cod; string msg; byte[] buf;
        wsV5.getCfdiPorUUID(Csd.Rfc, Csd.WsPwd, Csd.Rfc, uuid, out cod, out msg, out buf);
        Assert.Equal(0, cod);
        Assert.Equal(stamped, Encoding.UTF8.GetString(buf));

        wsV5.getCfdiPorXML(Csd.Rfc, Csd.WsPwd, Encoding.UTF8.GetBytes(signed), out cod, out msg, out buf);
        Assert.Equal(0, cod);
        Assert.Equal(stamped, Encoding.UTF8.GetString(buf));

        // The data query must match the template exactly: type I, issuer, serie A, folio, total,
        // receiver and the day of Fecha.
        wsV5.getCfdiPorDatos(Csd.Rfc, Csd.WsPwd, "I", Csd.Rfc, "A", "201", 116.00m, "URE180429TM6", new DateTime(2026, 12, 1), out cod, out msg, out buf);
        Assert.Equal(0, cod);
        Assert.Equal(stamped, Encoding.UTF8.GetString(buf));
    }

    [Fact]
    public void LargeDocumentGoesZippedAndGetsItsStampMerged()
    {
        // A 2,100,000-character addenda makes a very large request, yet the stamp must still land
        // before the Addenda, not at the end.
        string addenda = "<cfdi:Addenda><x>" + new string('a', 2100000) + "</x></cfdi:Addenda>\n";
        string signed = Csd.Sign40(Csd.Cfdi40("202", "116.00", addenda));
        string uuid;
        string stamped = Stamp(signed, out uuid);
        int c = stamped.IndexOf("<tfd:TimbreFiscalDigital");
        Assert.True(c > 0 && c < stamped.IndexOf("<cfdi:Addenda>"));
        Assert.Contains(uuid, stamped);
    }

    [Fact]
    public void UnknownUuidAndLocalChecks()
    {
        int cod; string msg; byte[] buf;
        // An unknown UUID gives 806, while a malformed one gives 798; an empty password for the
        // cancel receipt gives 701.
        wsV5.getCfdiPorUUID(Csd.Rfc, Csd.WsPwd, Csd.Rfc, Guid.NewGuid().ToString().ToUpper(), out cod, out msg, out buf);
        Assert.Equal(806, cod);
        wsV5.getCfdiPorUUID(Csd.Rfc, Csd.WsPwd, Csd.Rfc, "corto", out cod, out msg, out buf);
        Assert.Equal(798, cod);
        string acuse;
        wsV5.getAcuseCanc(Csd.Rfc, "", Csd.Rfc, Guid.NewGuid().ToString(), out cod, out msg, out acuse);
        Assert.Equal(701, cod);
    }

    [Fact]
    public void CompanySignUpAndStampsForIt()
    {
        int cod; string msg;
        // The RFC varies with the current day and a digit 0 to 9, so each run registers a new
        // company.
        string rfc = "EMP" + DateTime.Now.ToString("yyMMdd") + "AB" + new Random().Next(10);
        wsV5.altaEmpresa(Csd.Rfc, Csd.WsPwd, rfc, "EMPRESA DE PRUEBA", "Calle", "1", "", "Centro", "Monterrey", "Monterrey", "NLE", "MEX", "64000",
            "Juan", "8180000000", "juan@ejemplo.com", "Juan Perez", "PEPJ800101AB1", "fact@ejemplo.com", "clave1", out cod, out msg);
        Assert.Equal(0, cod);
        wsV5.altaTimbres(Csd.Rfc, Csd.WsPwd, rfc, 5, out cod, out msg);
        Assert.Equal(0, cod);
        int saldo;
        // The new company logs in with the password set at registration and holds exactly the five
        // stamps allotted.
        wsV5.getSaldo(rfc, "clave1", out cod, out msg, out saldo);
        Assert.Equal(5, saldo);
        wsV5.altaTimbres(Csd.Rfc, Csd.WsPwd, "XIA190128J61", 5, out cod, out msg);
        // Allotting to an account the caller may not serve gives 53; registration with an empty
        // RFC gives 51.
        Assert.Equal(53, cod);
        wsV5.altaEmpresa(Csd.Rfc, Csd.WsPwd, "", "X", "", "", "", "", "", "", "", "", "", "", "", "a@b.com", "", "", "", "", out cod, out msg);
        Assert.Equal(51, cod);
    }
}
