/*
 * Cancels freshly stamped CFDI 4.0 UUIDs through each cancellation path and checks what each path
 * leaves behind. The paths are the list and single-UUID executables, the cte_canc calls by CSD,
 * PFX or caller-signed XML, and CAN3's acuse reader. The executables report through files named
 * CANC_<uuid> in a fresh folder. A .sat file holds a status code and message, an .xml file holds
 * the acuse, and a .pdf file holds its printed form. Each fact stamps its own UUIDs through
 * Csd.Stamp40, so no fact depends on another's cancellations.
 */
using System;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Xml;
using System.Text;
using System.Xml;
using Xunit;

/// <summary>Cancellation: CancelarListaNomina, CancelarUUID, cte_cancNS and CAN3.</summary>
public class CancelacionTests
{
    /// <summary>
    /// cte_canc takes the key, the certificate and the PFX as base64 text of the file bytes, not as
    /// paths.
    /// </summary>
    static string B64(string f) => Convert.ToBase64String(File.ReadAllBytes(f));

    [Fact]
    public void ListCancelsEachUuidAndWritesAcusePdfAndSat()
    {
        string u1 = Csd.Stamp40("601"), u2 = Csd.Stamp40("602");
        string d = Run.Dir();
        // Each line is uuid|motivo|. The middle line holds a value too short to be a UUID; it gets
        // no files, and the log entry for u2 shows the list went on past it.
        File.WriteAllText(Path.Combine(d, "lista.txt"), u1 + "|02|\nCORTO|02|\n" + u2 + "|02|\n");
        Run.Exe(d, "CancelarListaNomina33.exe", Csd.Rfc, Csd.WsPwd, Csd.Rfc, "lista.txt", Csd.Key, Csd.Cer, Csd.Pwd);
        foreach (string u in new[] { u1, u2 })
        {
            // A cancelled UUID leaves a .sat holding 1 and OK, an acuse .xml with status 201, and
            // a PDF whose text names the UUID and the result.
            Assert.Equal("1\nOK", File.ReadAllText(Path.Combine(d, "CANC_" + u + ".sat")));
            Assert.Contains("<UUID>" + u + "</UUID><EstatusUUID>201</EstatusUUID>", File.ReadAllText(Path.Combine(d, "CANC_" + u + ".xml")));
            string t = Pdf.Text(Path.Combine(d, "CANC_" + u + ".pdf"));
            Assert.Contains("Acuse de Cancelacion de CFDI ante el SAT", t);
            Assert.Contains(u, t);
            Assert.Contains("201 Solicitud de cancelacion exitosa", t);
        }
        Assert.False(File.Exists(Path.Combine(d, "CANC_CORTO.sat")));
        Assert.Contains(u2, File.ReadAllText(Path.Combine(d, "logCancelaListaNomina33.txt")));

        int cod; string msg, acuse;
        // The acuse can be fetched again from the service afterwards; the call gives cod 0 and an
        // acuse that names u1.
        lib_wsV5.wsV5.getAcuseCanc(Csd.Rfc, Csd.WsPwd, Csd.Rfc, u1, out cod, out msg, out acuse);
        Assert.Equal(0, cod);
        Assert.Contains(u1, acuse);
    }

    [Fact]
    public void ListErrors()
    {
        string d = Run.Dir();
        string u = Guid.NewGuid().ToString().ToUpper();
        // The first UUID was never stamped, the second line has too few fields, and only the third
        // line is real. With a wrong key password, the first entry already fails with 310.
        File.WriteAllText(Path.Combine(d, "lista.txt"), u + "|02|\nsolo|dos\n" + Csd.Stamp40("603") + "|02|\n");
        Run.Exe(d, "CancelarListaNomina33.exe", Csd.Rfc, Csd.WsPwd, Csd.Rfc, "lista.txt", Csd.Key, Csd.Cer, "mala");
        Assert.Equal("3\n310 CSD invalido: no se abre el certificado o la llave con esa contrasena", File.ReadAllText(Path.Combine(d, "CANC_" + u + ".sat")));
        // Only that one .sat file exists, so no later line of the list produced a result.
        Assert.Single(Directory.GetFiles(d, "*.sat"));
    }

    /// <summary>
    /// Runs CancelaPorUUID.exe with positional arguments: kind, RFC, service password, RFC again,
    /// UUID, key password, key, certificate, motivo, related UUID (NO for none), mail, receptor
    /// RFC, total and type. Returns what Run.Exe returns.
    /// </summary>
    static string Cancela(string d, string uuid, string pwdKey = Csd.Pwd, string motivo = "02", string rel = "NO")
    {
        return Run.Exe(d, "CancelaPorUUID.exe", "cfdi", Csd.Rfc, Csd.WsPwd, Csd.Rfc, uuid, pwdKey, Csd.Key, Csd.Cer, motivo, rel, "a@ejemplo.com", "URE180429TM6", "116.00", "I");
    }

    [Fact]
    public void CancelOneUuidThenAgain()
    {
        string u = Csd.Stamp40("604"), d = Run.Dir();
        Cancela(d, u);
        Assert.Contains("<EstatusUUID>201</EstatusUUID>", File.ReadAllText(Path.Combine(d, "CANC_" + u + ".xml")));
        Assert.Contains(u, Pdf.Text(Path.Combine(d, "CANC_" + u + ".pdf")));
        // A successful cancel writes no .sat, while a second attempt on the same UUID writes one
        // with code 202 and the UUID.
        Assert.False(File.Exists(Path.Combine(d, "CANC_" + u + ".sat")));
        Cancela(d, u);
        Assert.Equal("202\n202 Folio Fiscal Previamente Cancelado " + u + "\n", File.ReadAllText(Path.Combine(d, "CANC_" + u + ".sat")));
    }

    [Fact]
    public void CancelOneUuidChecks()
    {
        string u = Csd.Stamp40("605"), d = Run.Dir();
        // Motivo 01 with the related UUID left as NO is answered with 208. A related value that is
        // not a UUID is reported in the text Cancela returns.
        Cancela(d, u, motivo: "01");
        Assert.StartsWith("208\n", File.ReadAllText(Path.Combine(d, "CANC_" + u + ".sat")));
        Assert.Contains("uuid Relacionada", Cancela(d, u, rel: "no-es-uuid"));
        Cancela(d, u, pwdKey: "mala");
        Assert.StartsWith("310\n", File.ReadAllText(Path.Combine(d, "CANC_" + u + ".sat")));
    }

    /// <summary>A SAT-style Cancelacion request signed with the sample CSD.</summary>
    static byte[] Solicitud(string uuid)
    {
        // Whitespace is kept so that the serialized OuterXml matches the document the signature
        // was computed over.
        var doc = new XmlDocument { PreserveWhitespace = true };
        doc.LoadXml("<Cancelacion xmlns=\"http://cancelacfd.sat.gob.mx\" Fecha=\"2026-12-13T10:00:00\" RfcEmisor=\"EKU9003173C9\"><Folios><Folio UUID=\"" + uuid + "\" Motivo=\"02\" FolioSustitucion=\"\"/></Folios></Cancelacion>");
        var rsa = Pkcs8Signature.RsaKey.DecodeEncryptedKeytoRSACSP(File.ReadAllBytes(Csd.Key), Csd.Pwd);
        var sx = new SignedXml(doc) { SigningKey = rsa };
        // An empty URI references the whole document. The enveloped transform leaves the Signature
        // element out of the digest, so the element can be appended to the root after signing.
        var r = new Reference("");
        r.AddTransform(new XmlDsigEnvelopedSignatureTransform());
        sx.AddReference(r);
        sx.KeyInfo = new KeyInfo();
        sx.KeyInfo.AddClause(new KeyInfoX509Data(new X509Certificate(File.ReadAllBytes(Csd.Cer))));
        sx.ComputeSignature();
        doc.DocumentElement.AppendChild(doc.ImportNode(sx.GetXml(), true));
        return Encoding.UTF8.GetBytes(doc.OuterXml);
    }

    [Fact]
    public void CteCancNsCancelsByCsdPfxAndXml()
    {
        int cod; string msg, acuse;
        string u1 = Csd.Stamp40("606"), u2 = Csd.Stamp40("607"), u3 = Csd.Stamp40("608");
        // The same service is reached three ways: key and certificate, a PFX opened with the same
        // password, and a request already signed by the caller.
        cte_cancNS.cte_canc.cancelarPorUUIDconCSD("cfdi3.2", Csd.Rfc, Csd.WsPwd, Csd.Rfc, u1, Csd.Pwd, B64(Csd.Key), B64(Csd.Cer), "", "", out cod, out msg, out acuse);
        Assert.Equal(0, cod);
        Assert.Contains("<UUID>" + u1 + "</UUID><EstatusUUID>201</EstatusUUID>", acuse);
        cte_cancNS.cte_canc.cancelarPorUUIDconPFX("cfdi3.2", Csd.Rfc, Csd.WsPwd, Csd.Rfc, u2, Csd.Pwd, B64(Path.Combine(Csd.Dir, "EKU9003173C9.pfx")), "", "", out cod, out msg, out acuse);
        Assert.Equal(0, cod);
        cte_cancNS.cte_canc.cancelarPorXML("cfdi3.2", Csd.Rfc, Csd.WsPwd, Solicitud(u3), "", "", out cod, out msg, out acuse);
        Assert.Equal(0, cod);
        Assert.Contains("<UUID>" + u3 + "</UUID><EstatusUUID>201</EstatusUUID>", acuse);

        // A random UUID that was never stamped is answered with 205.
        cte_cancNS.cte_canc.cancelarPorUUIDconCSD("cfdi3.2", Csd.Rfc, Csd.WsPwd, Csd.Rfc, Guid.NewGuid().ToString(), Csd.Pwd, B64(Csd.Key), B64(Csd.Cer), "", "", out cod, out msg, out acuse);
        Assert.Equal(205, cod);
        // Changing Motivo after signing alters signed content, and the request is answered with
        // 302. Asking for cfdi4.0 with no key or certificate gives 803.
        cte_cancNS.cte_canc.cancelarPorXML("cfdi3.2", Csd.Rfc, Csd.WsPwd, Encoding.UTF8.GetBytes(Encoding.UTF8.GetString(Solicitud(u3)).Replace("Motivo=\"02\"", "Motivo=\"03\"")), "", "", out cod, out msg, out acuse);
        Assert.Equal(302, cod);
        cte_cancNS.cte_canc.cancelarPorUUIDconCSD("cfdi4.0", Csd.Rfc, Csd.WsPwd, Csd.Rfc, u1, Csd.Pwd, "", "", "", "", out cod, out msg, out acuse);
        Assert.Equal(803, cod);
    }

    [Fact]
    public void Can3ReadsAnAcuse()
    {
        string u = Csd.Stamp40("609"), d = Run.Dir();
        Cancela(d, u);
        string acuse = File.ReadAllText(Path.Combine(d, "CANC_" + u + ".xml"));
        string err; string[] uuids, sts;
        // canc_resp returns empty on success and fills parallel arrays of UUIDs and their
        // statuses. An acuse with a CodEstatus and no folios, or with neither, yields an error
        // text instead.
        Assert.Equal("", lib_canc3.CAN3.canc_resp(acuse, out err, out uuids, out sts));
        Assert.Equal(new[] { u }, uuids);
        Assert.Equal(new[] { "201" }, sts);
        Assert.StartsWith("Error SAT= 305", lib_canc3.CAN3.canc_resp("<Acuse CodEstatus=\"305\"/>", out err, out uuids, out sts));
        Assert.Equal("Error SAT, No hay Folios devueltos", lib_canc3.CAN3.canc_resp("<Acuse/>", out err, out uuids, out sts));
        byte[] pdf;
        Assert.Equal("", lib_canc3.CAN3.cancReten_pdf(acuse, out pdf, null, false));
        Assert.True(pdf.Length > 1000);
        // Cutting the acuse at its Signature element and closing the root leaves an acuse with no
        // SAT signature, which canc_pdf refuses.
        Assert.Equal("Acuse XML no tiene Firma SAT", lib_canc3.CAN3.canc_pdf(acuse.Substring(0, acuse.IndexOf("<Signature")) + "</Acuse>", out pdf, null, false));
    }
}
