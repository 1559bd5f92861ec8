/*
 * Builds complement XML or objects, validates them, stamps documents at the "pruebas" host and
 * reads them back into the 4.0 model, then asserts on parsed fields or on exported text.
 * StampAndRead is the shared path: it signs the XML, sends it as UTF-8 bytes, checks the return
 * code and parses the stamped result. Validators are called directly as well, and their rule is
 * that an empty string means success and any other text is the error. Tests that depend on
 * lib_00.Z.disco set it themselves before the calls that follow, since it is shared static state.
 */
using System;
using System.Collections.Generic;
using System.IO;
using sellaTimbra40.Clases;
using static sellaTimbra40.Clases.lib_complemento;
using Xunit;

/// <summary>The complement and text-export libraries: lib_complemento.CC, Pagos, Carta Porte, Nómina, Ef40Txt and the 4.0 catalogues.</summary>
public class ComplementosTests
{
    /// <summary>A document signed and stamped at the stand-in, read back into the full 4.0 model.</summary>
    static lib_ef40.eComprobante40 StampAndRead(string xml)
    {
        // cod, msg and stamped are used below; uuid, saldo and errEmail are out arguments the call
        // requires but this helper ignores.
        int cod, saldo; string msg, stamped, uuid, errEmail;
        // The XML is signed with Csd.Sign40 before stamping and passed as UTF-8 bytes; the two
        // empty strings are arguments left blank.
        cte_tim5.T5.timbrarV5Xml("pruebas", Csd.Rfc, Csd.WsPwd, "XML", System.Text.Encoding.UTF8.GetBytes(Csd.Sign40(xml)), "", "", out cod, out msg, out stamped, out uuid, out saldo, out errEmail);
        // A nonzero code fails the test, and the code and message are joined into the failure text
        // so the cause shows in the report.
        Assert.True(cod == 0, cod + " " + msg);
        var c = new lib_ef40.eComprobante40();
        // lee_xml returns an empty string on success, so any returned text is its error and fails
        // here.
        Assert.Equal("", lib_ef40.eComprobante40.lee_xml(c, "USER", stamped));
        return c;
    }

    [Fact]
    public void IneIsValidatedGeneratedStampedAndReadBack()
    {
        // The complement goes inside cfdi:Complemento, its namespace declaration is inserted just
        // before xmlns:cfdi, and its schema location is appended inside the schemaLocation value
        // right after cfdv40.xsd.
        Func<Ine, string, lib_ef40.eComprobante40> stamp = (ine, folio) => StampAndRead(Csd.Cfdi40(folio, extra: "<cfdi:Complemento>" + CC.genXML(ine) + "</cfdi:Complemento>\n")
            .Replace("xmlns:cfdi=", CC.getNS("NS", ine).Trim() + " xmlns:cfdi=").Replace("cfdv40.xsd\"", "cfdv40.xsd" + CC.getNS("", ine) + "\""));
        var nacional = new Ine { proceso = "ordinario", comite = "nacional", contaOrd = 123456 };
        Assert.Equal("", CC.valida(nacional));
        var c = stamp(nacional, "701");
        // The input uses lower-case "ordinario" and "nacional", but the read-back expects
        // "Ordinario", "Ejecutivo Nacional" and version "1.1", so this checks the stamped and
        // parsed form rather than the raw values.
        Assert.Equal(new object[] { "1.1", "Ordinario", "Ejecutivo Nacional", 123456 }, new object[] { c.ine.version, c.ine.proceso, c.ine.comite, c.ine.contaOrd });
        var estatal = new Ine { proceso = "ordinario", comite = "estatal" };
        // A state committee carries an entity list; a different folio (704) is used for each
        // stamp.
        estatal.entidades.Add(new IneEntidad { estado = "QUE", conta1 = 77 });
        c = stamp(estatal, "704");
        Assert.Equal(new object[] { 1, "QUE", 77 }, new object[] { c.ine.entidades.Count, c.ine.entidades[0].estado, c.ine.entidades[0].conta1 });
    }

    [Fact]
    public void ComplementRules()
    {
        var ine = new Ine { proceso = "precampana", contaOrd = 1 };
        // Only the "183 " prefix of the rejection is checked for a precampana process that has a
        // contaOrd.
        Assert.StartsWith("183 ", CC.valida(ine));
        // An empty Nomina12 fails because both TotalPercepciones and TotalOtrosPagos are zero.
        Assert.Equal("Nomina TotalPercepciones y TotalOtrosPagos estan en cero", CC.valida(new Nomina12()));
        var estatal = new Ine { comite = "estatal" };
        estatal.entidades.Add(new IneEntidad { estado = "QUE" });
        // An estatal Ine with one entity and no proceso passes, so proceso is not demanded in this
        // case.
        Assert.Equal("", CC.valida(estatal));
    }

    [Fact]
    public void PagosReadBackFromXml()
    {
        // pago20.xml is stamped unchanged, then the Pagos 2.0 complement is checked field by field
        // down to a related-document tax.
        var c = StampAndRead(File.ReadAllText(Path.Combine(Run.Root, "tests", "data", "pago20.xml")));
        var p = c.pago20[0];
        Assert.Equal(116.00m, p.tot1.MontoTotalPagos);
        Assert.Equal("03", p.pagos[0].FormaDePagoP);
        Assert.Equal("6F1C2A3B-4D5E-4F60-8A9B-0C1D2E3F4A5B", p.pagos[0].dr[0].IdDocumento);
        Assert.Equal(16.00m, p.pagos[0].dr[0].impRel[0].ImporteDR);
        // crea_txt_general renders the whole comprobante with "\n" as the separator; only the
        // complement's name is checked.
        Assert.Contains("Complemento de Pago 2.0", ef40Txt.Ef40Txt.crea_txt_general(c, "\n"));
    }

    [Fact]
    public void Pagos10RulesAndXml()
    {
        // Set before the validations below.
        lib_00.Z.disco = Path.Combine(Run.Out, "data");
        var p = new lib_pago10.ePago10 { FechaPago = new DateTime(2026, 12, 2), FormaDePagoP = "03", MonedaP = "MXN", Monto = 116.00m };
        p.listaDocRel.Add(new lib_pago10.eDoctoRelacionado { IdDocumento = "6F1C2A3B-4D5E-4F60-8A9B-0C1D2E3F4A5B", MonedaDR = "MXN", MetodoDePagoDR = "PPD", NumParcialidad = 1, ImpSaldoAnt = 116m, ImpPagado = 116m });
        var l = new List<lib_pago10.ePago10> { p };
        Assert.Equal("", lib_pago10.ePago10.valida(l));
        Assert.Contains("Monto=\"116.00\"", lib_pago10.ePago10.genXML(l));
        // With ImpSaldoAnt 116 and ImpPagado 116, the generated XML carries ImpSaldoInsoluto 0.00,
        // which matches 116 − 116 at two decimals.
        Assert.Contains("ImpSaldoInsoluto=\"0.00\"", lib_pago10.ePago10.genXML(l));
        p.MonedaP = "QQQ";
        // Fields are changed in place on p, which is the object held in l, so each valida call
        // sees the latest values.
        Assert.Equal("PAG099 MonedaP invalida: QQQ", lib_pago10.ePago10.valida(l));
        p.MonedaP = "MXN"; p.Monto = 116.001m;
        // 116.001 has three decimals; only the start of the message is checked.
        Assert.StartsWith("PAG099 Pago:Monto tiene mas decimales de 2", lib_pago10.ePago10.valida(l));
        // A dollar payment of a peso invoice: 2000 MXN at 20 per dollar is a Monto of 100 USD.
        p.MonedaP = "USD"; p.TipoCambioP = 20m; p.Monto = 100m;
        // 2000 MXN paid on the document at TipoCambioDR 20 is 2000 / 20 = 100, equal to Monto, and
        // valida returns empty.
        p.listaDocRel[0].TipoCambioDR = 20m; p.listaDocRel[0].ImpSaldoAnt = 2000m; p.listaDocRel[0].ImpPagado = 2000m;
        Assert.Equal("", lib_pago10.ePago10.valida(l));
        Assert.Contains("TipoCambioDR=\"20", lib_pago10.ePago10.genXML(l));

        // sellaTimbra40's copy checks the currencies against the 4.0 catalogue.
        var p4 = new sellaTimbra40.Clases.lib_pago10.ePago10 { FechaPago = new DateTime(2026, 12, 2), FormaDePagoP = "03", MonedaP = "QQQ", Monto = 116.00m };
        // Same data in the sellaTimbra40 types, but the payment starts with QQQ so the first check
        // expects the currency error.
        p4.listaDocRel.Add(new sellaTimbra40.Clases.lib_pago10.eDoctoRelacionado { IdDocumento = "6F1C2A3B-4D5E-4F60-8A9B-0C1D2E3F4A5B", MonedaDR = "MXN", MetodoDePagoDR = "PPD", NumParcialidad = 1, ImpSaldoAnt = 116m, ImpPagado = 116m });
        var l4 = new List<sellaTimbra40.Clases.lib_pago10.ePago10> { p4 };
        Assert.Equal("PAG099 MonedaP invalida: QQQ", sellaTimbra40.Clases.lib_pago10.ePago10.valida(l4));
        p4.MonedaP = "MXN";
        Assert.Equal("", sellaTimbra40.Clases.lib_pago10.ePago10.valida(l4));
        Assert.Contains("ImpSaldoInsoluto=\"0.00\"", sellaTimbra40.Clases.lib_pago10.ePago10.genXML(l4));
        p4.MonedaP = "USD"; p4.TipoCambioP = 20m; p4.Monto = 100m;
        p4.listaDocRel[0].TipoCambioDR = 20m; p4.listaDocRel[0].ImpSaldoAnt = 2000m; p4.listaDocRel[0].ImpPagado = 2000m;
        Assert.Equal("", sellaTimbra40.Clases.lib_pago10.ePago10.valida(l4));
        Assert.Contains("TipoCambioDR=\"20", sellaTimbra40.Clases.lib_pago10.ePago10.genXML(l4));
    }

    [Fact]
    public void CartaPorteReadAndExportedAsText()
    {
        // A TiposFigura of type 02 with PartesTransporte PT05 is inserted just before
        // FiguraTransporte closes, so the text export's transport-part line can be checked.
        var c = StampAndRead(File.ReadAllText(Path.Combine(Run.Root, "tests", "data", "cartaporte20.xml")).Replace("</cartaporte20:FiguraTransporte>",
            "<cartaporte20:TiposFigura TipoFigura=\"02\" RFCFigura=\"URE180429TM6\" NombreFigura=\"Arrendadora\"><cartaporte20:PartesTransporte ParteTransporte=\"PT05\"/></cartaporte20:TiposFigura></cartaporte20:FiguraTransporte>"));
        Assert.Equal(2, c.cartaPorte20.ubicaciones.Count);
        string t = porte20txt.creaTxt(c.cartaPorte20, "\n");
        Assert.Contains("Parte Transporte= PT05", t);
        Assert.Contains("ABC1234", t);
        // The exact spacing between subTipo and placa is part of the expected text, so any layout
        // change in creaTxt breaks this.
        Assert.Contains("subTipo=CTR004   placa=7KL3390", t);
        Assert.Contains("Reforma", t);
        lib_00.Z.disco = Path.Combine(Run.Out, "data");
        // Pais MEX next to CodigoPostal 06600 becomes QQQ; this document is read without stamping.
        string bad = File.ReadAllText(Path.Combine(Run.Root, "tests", "data", "cartaporte20.xml")).Replace("Pais=\"MEX\" CodigoPostal=\"06600\"", "Pais=\"QQQ\" CodigoPostal=\"06600\"");
        var c2 = new lib_ef40.eComprobante40();
        // The country error surfaces in the message returned by lee_xml.
        Assert.Contains("CP999 pais QQQ invalido", lib_ef40.eComprobante40.lee_xml(c2, "USER", bad));
    }

    [Fact]
    public void Cfdi40ExportedAsText()
    {
        var c = StampAndRead(Csd.Cfdi40("702"));
        // crea_txt_comple output must carry the UUID assigned at stamping and the series plus
        // folio, A702.
        string t = ef40Txt.Ef40Txt.crea_txt_comple(c, "\n");
        Assert.Contains("Folio Fiscal(UUID)= " + c.uuid, t);
        Assert.Contains("Serie/Folio= A702", t);
        // The double space in "Libro  de texto" is what the export produces for this concept.
        Assert.Contains("Libro  de texto", t);
        var m = new solvolor.Clases.Cfdi40Models.eComprobante40();
        // The solvolor copy reads a signed, unstamped document (folio 703) with its own model and
        // exporter.
        Assert.Equal("", solvolor.Clases.ef40Xml.lee_xml(m, "USR", Csd.Sign40(Csd.Cfdi40("703"))));
        Assert.Contains("Serie/Folio= A703", solvolor.Clases.Ef40Txt.crea_txt_comple(m, "\n"));
    }

    [Fact]
    public void Catalogues40()
    {
        lib_00.Z.disco = Path.Combine(Run.Out, "data");
        // decimales_moneda gives 2 for USD; valida_moneda returns empty for a known code and a
        // message otherwise.
        Assert.Equal(2, solvolor.Clases.lib_catCfdi40.CfdiCatalog.decimales_moneda("USD"));
        Assert.Equal("", solvolor.Clases.lib_catCfdi40.CfdiCatalog.valida_moneda("EUR"));
        Assert.NotEqual("", solvolor.Clases.lib_catCfdi40.CfdiCatalog.valida_moneda("QQQ"));
        // Regime 626 is accepted and 609 rejected.
        Assert.True(solvolor.Clases.lib_catCfdi40.CfdiCatalog.RegimenFiscal_valida("626"));
        Assert.False(solvolor.Clases.lib_catCfdi40.CfdiCatalog.RegimenFiscal_valida("609"));
        // With the generic foreign RFC and blank bank fields, payment form 06 passes while 03
        // fails with a CRP211 message.
        Assert.Equal("", solvolor.Clases.lib_catCfdi40.CfdiCatalog.valida_Bancarizado("06", "XEXX010101000", "", "", "", "", ""));
        Assert.StartsWith("CRP211 ", solvolor.Clases.lib_catCfdi40.CfdiCatalog.valida_Bancarizado("03", "XEXX010101000", "", "", "", "", ""));
    }

    [Fact]
    public void PayrollCatalogueRules()
    {
        // Payroll type "O" and regime "02" are accepted; "X" and "55" are rejected.
        Assert.True(lib_nomina12.Nomina12.tipoNomina_valida("O"));
        Assert.False(lib_nomina12.Nomina12.tipoNomina_valida("X"));
        Assert.True(lib_nomina12.Nomina12.tipoRegimen_valida("02"));
        Assert.False(lib_nomina12.Nomina12.tipoRegimen_valida("55"));
    }
}
