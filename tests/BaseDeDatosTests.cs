/*
 * Stamps sample documents with CfdiStamperTests.Sella, saves them to MariaDB through lib_ss.ss,
 * and reads them back to check what survives the round trip. An invoice goes through ef33gr.Graba
 * and lee_comprobante twice: the first call creates the row, the second updates it. A withholding
 * goes through GrabaGalera and is checked column by column with a raw query. These calls return an
 * empty string on success, so each result is compared with "".
 */
using System;
using System.IO;
using lib_ss;
using Xunit;

/// <summary>Saving stamped documents: lib_ss.ss over the local MariaDB, ef33gr and lib_reten's GrabaGalera.</summary>
public class BaseDeDatosTests
{
    /// <summary>
    /// Both facts open ss on this connection, so they need a MariaDB server on the local machine
    /// that holds the efact33xf database.
    /// </summary>
    public const string Conexion = "Server=127.0.0.1;User ID=efact;Password=efact;Database=efact33xf";

    /// <summary>
    /// Runs the stamper over a file from tests/data and returns the text of the stamped f.xml.xml
    /// left in its working folder.
    /// </summary>
    static string Stamped(string data) => File.ReadAllText(Path.Combine(CfdiStamperTests.Sella(CfdiStamperTests.Data(data)), "f.xml.xml"));

    [Fact]
    public void InvoiceIsSavedReadBackAndUpdated()
    {
        var c = new lib_ef33.eComprobante33();
        Assert.Equal("", lib_ef33.eComprobante33.lee_xml(c, "EKU9003173C9", Stamped("cfdi33.xml")));
        // A newline in observaciones must survive the save and the read, which the comparison
        // below checks.
        c.observaciones = "linea uno\nlinea dos";
        c.vendedor = "Juan";
        var s = new ss(Conexion);
        Assert.Equal("", lib_ef33gr.ef33gr.Graba(s, c));
        Assert.True(c.id > 0);
        var r = new lib_ef33.eComprobante33();
        Assert.Equal("", lib_ef33gr.ef33gr.lee_comprobante(s, r, c.id.ToString()));
        Assert.Equal(new object[] { c.user, c.serie, c.folio, c.total, c.uuid, c.emisor_rfc, c.receptor_rfc, c.fecha, "linea uno\nlinea dos", "Juan" },
                     new object[] { r.user, r.serie, r.folio, r.total, r.uuid, r.emisor_rfc, r.receptor_rfc, r.fecha, r.observaciones, r.vendedor });

        // Calling Graba again on the same object must update the row: the id stays the same, and
        // the acuse, its date and status C are read back.
        int id = c.id;
        c.xa_acuse = "<Acuse/>";
        c.xa_fecha = new DateTime(2026, 12, 13, 11, 0, 0);
        c.status = "C";
        Assert.Equal("", lib_ef33gr.ef33gr.Graba(s, c));
        Assert.Equal(id, c.id);
        r = new lib_ef33.eComprobante33();
        Assert.Equal("", lib_ef33gr.ef33gr.lee_comprobante(s, r, id.ToString()));
        Assert.Equal(new object[] { "<Acuse/>", c.xa_fecha, "C" }, new object[] { r.xa_acuse, r.xa_fecha, r.status });
        Assert.StartsWith("ERR no hay id=", lib_ef33gr.ef33gr.lee_comprobante(s, r, "999999"));
    }

    [Fact]
    public void WithholdingIsSavedInTheGalera()
    {
        var c = new sellaTimbra40.Clases.lib_reten.Retencion();
        Assert.Equal("", sellaTimbra40.Clases.lib_reten.Retencion.lee_xml(c, "7", "EKU9003173C9", Stamped("reten10.xml")));
        var s = new ss(Conexion);
        Assert.Equal("", sellaTimbra40.Clases.lib_reten.Retencion.GrabaGalera(s, "7", c));
        Assert.True(c.id > 0);
        // Reads the stored row directly, so the columns are checked without going through
        // lib_reten's own reader.
        Assert.Equal("", s.reader2("select * from efact.comprobantes where cm_id=" + c.id));
        Assert.True(s.fetch2());
        Assert.Equal(new[] { "reten", "EKU9003173C9", "URE180429TM6", c.uuid, "30001000000500003456", "1000.000000", "MXN" },
                     new[] { s.asign2("cm_tipo"), s.asign2("cm_emisor_rfc"), s.asign2("cm_receptor_rfc"), s.asign2("ti_uuid"), s.asign2("ti_serie"), s.asign2("cm_total"), s.asign2("cm_moneda") });
        Assert.NotEqual("", c.sello_sat);
        s.close2();
        // A statement on a table that doesn't exist makes sql_exec return -1 and leaves the reason
        // in err_txt.
        Assert.Equal(-1, s.sql_exec("insert into efact.no_existe values (1)"));
        Assert.NotEqual("", s.err_txt);
    }
}
