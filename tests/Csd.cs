/*
 * Builds an unsigned CFDI 4.0 test invoice from a fixed template and signs it with the sample
 * certificate and key through the project's own libraries. Tests get valid signed or stamped input
 * this way without running the command-line programs. Sign40 reads the certificate for its serial
 * number and turns the encrypted key into PEM. It then inserts NoCertificado and Certificado,
 * computes the original string, signs it and inserts Sello. Stamp40 sends that result to the
 * stamping client. Every library error string becomes an exception through Check.
 */
using System;
using System.IO;
using System.Text;
using sellaTimbra40.Clases;

/// <summary>The sample CSD pair that stubs/setup.sh makes, and signing through the project's own code.</summary>
public static class Csd
{
    /// <summary>
    /// The certificate and key sit under the solution root that Run.Root finds. If no root is
    /// found, Path.Combine gets null and the type fails to initialise.
    /// </summary>
    public static readonly string Dir = Path.Combine(Run.Root, "stubs", "run", "csd");
    public static readonly string Cer = Path.Combine(Dir, "EKU9003173C9.cer");
    public static readonly string Key = Path.Combine(Dir, "EKU9003173C9.key");
    /// <summary>
    /// Password of the encrypted private key, given to key_to_pem here and to sellaTimbra40.exe by
    /// the tests.
    /// </summary>
    public const string Pwd = "12345678a";
    /// <summary>
    /// Used both as the stamping account user and as the Emisor Rfc written into the Cfdi40
    /// template.
    /// </summary>
    public const string Rfc = "EKU9003173C9";
    public const string WsPwd = "12345678a";

    /// <summary>An unsigned CFDI 4.0 with one concept and its VAT; folio and total given.</summary>
    public static string Cfdi40(string folio = "101", string total = "116.00", string extra = "") =>
        "<?xml version=\"1.0\" encoding=\"UTF-8\"?>\n<cfdi:Comprobante xmlns:cfdi=\"http://www.sat.gob.mx/cfd/4\" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xsi:schemaLocation=\"http://www.sat.gob.mx/cfd/4 http://www.sat.gob.mx/sitio_internet/cfd/4/cfdv40.xsd\" Version=\"4.0\" Serie=\"A\" Folio=\"" + folio + "\" Fecha=\"2026-12-01T10:00:00\" FormaPago=\"01\" SubTotal=\"100.00\" Moneda=\"MXN\" Total=\"" + total + "\" TipoDeComprobante=\"I\" Exportacion=\"01\" MetodoPago=\"PUE\" LugarExpedicion=\"64000\">\n"
        + "  <cfdi:Emisor Rfc=\"EKU9003173C9\" Nombre=\"ESCUELA KEMPER URGATE\" RegimenFiscal=\"601\"/>\n"
        + "  <cfdi:Receptor Rfc=\"URE180429TM6\" Nombre=\"UNIVERSIDAD ROBOTICA ESPAÑOLA\" DomicilioFiscalReceptor=\"86991\" RegimenFiscalReceptor=\"601\" UsoCFDI=\"G03\"/>\n"
        + "  <cfdi:Conceptos>\n    <cfdi:Concepto ClaveProdServ=\"01010101\" NoIdentificacion=\"X1\" Cantidad=\"2\" ClaveUnidad=\"H87\" Unidad=\"Pieza\" Descripcion=\"Libro  de texto\" ValorUnitario=\"50.00\" Importe=\"100.00\" ObjetoImp=\"02\">\n"
        + "      <cfdi:Impuestos><cfdi:Traslados><cfdi:Traslado Base=\"100.00\" Impuesto=\"002\" TipoFactor=\"Tasa\" TasaOCuota=\"0.160000\" Importe=\"16.00\"/></cfdi:Traslados></cfdi:Impuestos>\n"
        + "    </cfdi:Concepto>\n  </cfdi:Conceptos>\n"
        + "  <cfdi:Impuestos TotalImpuestosTrasladados=\"16.00\"><cfdi:Traslados><cfdi:Traslado Base=\"100.00\" Impuesto=\"002\" TipoFactor=\"Tasa\" TasaOCuota=\"0.160000\" Importe=\"16.00\"/></cfdi:Traslados></cfdi:Impuestos>\n"
        + extra + "</cfdi:Comprobante>\n";

    /// <summary>The document with NoCertificado, Certificado and Sello, as sellaTimbra40 signs it.</summary>
    public static string Sign40(string xml)
    {
        // Encoded once and used twice: cert_data reads the serial from it, and it becomes the
        // Certificado attribute.
        string cer64 = Convert.ToBase64String(File.ReadAllBytes(Cer));
        string serie, rfc, pk, pem, err;
        DateTime d1, d2;
        // Of the outputs, only serie is used below; the two dates, the RFC and the public key are
        // discarded.
        Check(lib_certs.certs.cert_data(cer64, out serie, out d1, out d2, out rfc, out pk));
        Check(sellaTimbra40.Clases.lib_sella.key_to_pem(File.ReadAllBytes(Key), Pwd, out pem));
        // Both attributes must be in place before the original string is computed, because that
        // string includes NoCertificado (see OriginalStringOfConceptsAndTaxes).
        xml = xml.Replace("<cfdi:Comprobante ", "<cfdi:Comprobante NoCertificado=\"" + serie + "\" Certificado=\"" + cer64 + "\" ");
        // The XSLT step reports failure through err rather than by throwing, so the next line
        // turns it into an exception.
        string cadena = lib_Xslt40.cfdi40Xslt.calc_cadena_orig(xml, out err);
        Check(err);
        byte[] sello;
        // These are the same UTF-8 bytes of the original string that
        // SelloVerifiesWithTheCertificate checks against the certificate.
        Check(sellaTimbra40.Clases.lib_sella.sellar256_pem(Encoding.UTF8.GetBytes(cadena), pem, out sello));
        // Sello can only be added after signing, since its value comes from the original string.
        // It too goes right after the element name, ahead of NoCertificado.
        return xml.Replace("<cfdi:Comprobante ", "<cfdi:Comprobante Sello=\"" + Convert.ToBase64String(sello) + "\" ");
    }

    /// <summary>A new CFDI 4.0 signed and stamped at the stand-in; gives its UUID.</summary>
    public static string Stamp40(string folio)
    {
        int cod, saldo; string msg, xml, uuid, errEmail;
        // Sends the signed document as UTF-8 bytes in "pruebas" mode with format "XML". Only cod,
        // msg and uuid are read; the stamped xml, balance and errEmail are dropped.
        cte_tim5.T5.timbrarV5Xml("pruebas", Rfc, WsPwd, "XML", Encoding.UTF8.GetBytes(Sign40(Cfdi40(folio))), "", "", out cod, out msg, out xml, out uuid, out saldo, out errEmail);
        // A refused stamp fails the caller here instead of handing back an empty UUID.
        if (cod != 0) throw new Exception(cod + " " + msg);
        return uuid;
    }

    /// <summary>
    /// The libraries here signal success with an empty string. Any other value, null included,
    /// throws with that text as the message.
    /// </summary>
    static void Check(string err)
    {
        if (err != "") throw new Exception(err);
    }
}
