// Stand-in for the stamping and cancellation web service that the programs call (its real hosts
// end in .example and can't be had). It does the work for real: users with passwords and stamp
// balances in a small JSON file store; stamping checks the credentials, the balance and the
// signed document (its Sello verified with its Certificado over the original string), adds a
// TimbreFiscalDigital 1.1 (1.0 for a Retenciones 1.0) signed with the stand-in's own key, keeps
// the stamped XML by UUID and lowers the balance; cancellation opens the CSD (key and password,
// PFX, or a signed request), checks it against the issuer RFC, marks the UUIDs cancelled and
// answers with an acuse signed with the stand-in's key; the look-ups and sign-ups read and change
// the store. Request and answer formats are the ones the clients of the project write and read.
// HTTPS on 127.0.0.1:443 and HTTP on 127.0.0.1:80; stubs/setup.sh makes the certificates and maps
// the host names.
using System.IO.Compression;
using System.Net;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Text.Json;
using System.Text.RegularExpressions;
using System.Xml;
using System.Security.Cryptography.Xml;
using System.Xml.Xsl;

// Top-level code loads the Store (run/store.json, or seed.json when that is missing, saved back),
// builds one Pac on it and maps the routes on loopback ports 80 and 443. Each handler checks
// credentials through Store.Auth and replies through Pac.Answer, which puts the outcome in the
// codigo header, not the HTTP status. Stamping verifies the Sello over the original string from an
// embedded XSLT, splices the stamp into the XML text and records it with Store.Stamped;
// cancellation validates a CSD or signed request, then Pac.Cancel signs an Acuse and
// Store.Cancelled marks the documents. Store holds one lock and rewrites its whole file on each
// change.
string run = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "..", "..", "run"));
var store = Store.Load(Path.Combine(run, "store.json"), Path.Combine(AppContext.BaseDirectory, "seed.json"));
var pac = new Pac(store, run);

var builder = WebApplication.CreateBuilder(args);
builder.Logging.ClearProviders();
builder.WebHost.ConfigureKestrel(k =>
{
    k.Listen(IPAddress.Loopback, 80);
    k.Listen(IPAddress.Loopback, 443, l => l.UseHttps(X509Certificate2.CreateFromPemFile(Path.Combine(run, "server.crt"), Path.Combine(run, "server.key"))));
});
var app = builder.Build();

// ---- stamping: headers usrws, pwdws, tipo, [email], [zip: ZIP]; body the signed XML (or a zip with entry "cfdi")
async Task<IResult> Timbrar(HttpContext c)
{
    byte[] body = await Pac.Body(c);
    string usr = c.Request.Headers["usrws"], pwd = c.Request.Headers["pwdws"];
    bool zip = c.Request.Headers["zip"] == "ZIP";
    if (zip)
    {
        try
        {
            using var za = new ZipArchive(new MemoryStream(body));
            using var ms = new MemoryStream();
            za.GetEntry("cfdi").Open().CopyTo(ms);
            body = ms.ToArray();
        }
        catch (Exception) { return Pac.Answer(c, "301", "301 Zip invalido"); }
    }
    var r = pac.Stamp(usr, pwd, body);
    if (r.Codigo != "000") return Pac.Answer(c, r.Codigo, r.Mensaje, saldo: r.Saldo);
    return Pac.Answer(c, "000", zip ? r.Timbre : r.Xml, "", r.Uuid, r.Saldo);
}
app.MapPost("/timbre4/timbrarV5", H(Timbrar));
app.MapPost("/timbre/timbrarV5.aspx", H(Timbrar));

// ---- balance: GET ?usr=&pwd=; the balance in the body
app.MapGet("/x3/saldo", (HttpContext c) =>
{
    var u = store.Auth(c.Request.Query["usr"], c.Request.Query["pwd"], out string cod);
    if (u == null) return Pac.Answer(c, cod, cod + " Usuario/password invalido");
    return Pac.Answer(c, "000", u.saldo.ToString());
});

// ---- a stored document: USRW, PWDW, RFCE, UUID, ARCH=XML|CANC
app.MapPost("/x3/getTodo", H(async c =>
{
    var f = Pac.Fields(Encoding.UTF8.GetString(await Pac.Body(c)), '\n');
    var u = store.Auth(f.GetValueOrDefault("USRW"), f.GetValueOrDefault("PWDW"), out string cod);
    if (u == null) return Pac.Answer(c, cod, cod + " Usuario/password invalido");
    var d = store.Find(f.GetValueOrDefault("UUID"));
    string rfc = f.GetValueOrDefault("RFCE") ?? "";
    if (d == null || (rfc != "" && d.rfcEmisor != rfc)) return Pac.Answer(c, "806", "806 UUID no existe");
    if (d.usuario != u.rfc && d.rfcEmisor != u.rfc && !u.empresas.Any(e => e.rfc == d.rfcEmisor)) return Pac.Answer(c, "807", "807 UUID no pertenece al usuario");
    switch (f.GetValueOrDefault("ARCH"))
    {
        case "XML": return Pac.Answer(c, "000", d.xml);
        case "CANC": return d.acuse == "" ? Pac.Answer(c, "808", "808 UUID no esta cancelado") : Pac.Answer(c, "000", d.acuse);
        default: return Pac.Answer(c, "809", "809 ARCH invalido");
    }
}));

// ---- the UUID of the stamp of a signed document: ?usr=&pwd=, body the XML; headers rfc, uuid
app.MapPost("/x3/getUuid", H(async c =>
{
    var u = store.Auth(c.Request.Query["usr"], c.Request.Query["pwd"], out string cod);
    if (u == null) return Pac.Answer(c, cod, cod + " Usuario/password invalido");
    string sello = Pac.SelloDe(await Pac.Body(c));
    var d = sello == "" ? null : store.DocPorSello(sello);
    if (d == null) return Pac.Answer(c, "806", "806 No hay timbre de ese XML");
    c.Response.Headers["rfc"] = d.rfcEmisor;
    return Pac.Answer(c, "000", "OK", "", d.uuid);
}));

// ---- a stored document by its data: RFC1|PWDW|VERS|TIPO|RFC2|SERI|FOLI|TOTA|RFC3|FECH
app.MapPost("/x3/getCfdiPorDatos", H(async c =>
{
    var f = Pac.Fields(Encoding.UTF8.GetString(await Pac.Body(c)), '|');
    var u = store.Auth(f.GetValueOrDefault("RFC1"), f.GetValueOrDefault("PWDW"), out string cod);
    if (u == null) return Pac.Answer(c, cod, cod + " Usuario/password invalido");
    decimal.TryParse(f.GetValueOrDefault("TOTA"), System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.InvariantCulture, out decimal total);
    var d = store.Docs().FirstOrDefault(x => x.rfcEmisor == f.GetValueOrDefault("RFC2") && x.serie == (f.GetValueOrDefault("SERI") ?? "")
        && x.folio == (f.GetValueOrDefault("FOLI") ?? "") && x.total == total && x.rfcReceptor == f.GetValueOrDefault("RFC3")
        && x.fecha.StartsWith(f.GetValueOrDefault("FECH") ?? "?") && ((f.GetValueOrDefault("TIPO") ?? "") == "" || x.tipo == f["TIPO"]));
    if (d == null) return Pac.Answer(c, "806", "806 No existe CFDI con esos datos");
    return Pac.Answer(c, "000", d.xml);
}));

// ---- a company of the user, with its own account: key=value lines
app.MapPost("/x3/altaEmpresa", H(async c =>
{
    var f = Pac.Fields(Encoding.UTF8.GetString(await Pac.Body(c)), '\n');
    var u = store.Auth(f.GetValueOrDefault("usr_ws"), f.GetValueOrDefault("pwd_ws"), out string cod);
    if (u == null) return Pac.Answer(c, cod, cod + " Usuario/password invalido");
    string rfc = f.GetValueOrDefault("rfc_contribuyente") ?? "";
    if (!Pac.RfcValido(rfc) || (f.GetValueOrDefault("nombre_contribuyente") ?? "") == "" || (f.GetValueOrDefault("email") ?? "") == "")
        return Pac.Answer(c, "051", "051 Faltan datos");
    string r = store.AltaEmpresa(u, rfc, f);
    return r == "" ? Pac.Answer(c, "000", "000 Empresa Grabada") : Pac.Answer(c, r.Substring(0, 3), r);
}));

// ---- stamps from the user's balance to one of its companies: usr_ws, pwd_ws, rfc_recibir, num_timbres
app.MapPost("/x3/altaTimbres", H(async c =>
{
    var f = Pac.Fields(Encoding.UTF8.GetString(await Pac.Body(c)), '\n');
    var u = store.Auth(f.GetValueOrDefault("usr_ws"), f.GetValueOrDefault("pwd_ws"), out string cod);
    if (u == null) return Pac.Answer(c, cod, cod + " Usuario/password invalido");
    int.TryParse(f.GetValueOrDefault("num_timbres"), out int n);
    if (n <= 0) return Pac.Answer(c, "051", "051 Faltan datos");
    string r = store.AltaTimbres(u, f.GetValueOrDefault("rfc_recibir") ?? "", n);
    return r == "" ? Pac.Answer(c, "000", "000 Timbres asignados") : Pac.Answer(c, r.Substring(0, 3), r);
}));

// ---- RFC check: ?u=&p=&rfc=; a body with "SNCF" means valid
app.MapGet("/validador/rfcValido", (HttpContext c) =>
{
    var u = store.Auth(c.Request.Query["u"], c.Request.Query["p"], out string cod);
    if (u == null) return Pac.Answer(c, cod, cod + " Usuario/password invalido");
    string rfc = c.Request.Query["rfc"];
    bool ok = Pac.RfcValido(rfc) && !store.RfcInvalido(rfc);
    return Pac.Answer(c, "000", ok ? rfc + "|SNCF|valido" : rfc + "|no valido");
});

// ---- cancellation by UUID: KEY=value lines USER, PWDW, RFCE (cancela3: "RFC "), UUID, PWDK, KEYF+CERT or PFX,
//      TIPO1 cfdi|reten (cancela3: TIPO cfdi3.2|reten1.0), MOTIVO, [UUIDREL]; the body of the answer is the acuse
async Task<IResult> CancelarUuid(HttpContext c)
{
    var f = Pac.Fields(Encoding.UTF8.GetString(await Pac.Body(c)), '\n');
    var u = store.Auth(f.GetValueOrDefault("USER"), f.GetValueOrDefault("PWDW"), out string cod);
    if (u == null) return Pac.Answer(c, cod, cod + " Usuario/password invalido");
    string rfc = f.GetValueOrDefault("RFCE") ?? f.GetValueOrDefault("RFC") ?? "";
    string tipo = (f.GetValueOrDefault("TIPO1") ?? f.GetValueOrDefault("TIPO") ?? "").StartsWith("reten") ? "reten" : "cfdi";
    string err = pac.Csd(f, rfc);
    if (err != "") return Pac.Answer(c, err.Substring(0, 3), err);
    var r = pac.Cancel(u, rfc, tipo, new[] { (f.GetValueOrDefault("UUID") ?? "", f.GetValueOrDefault("MOTIVO") ?? "02", f.GetValueOrDefault("UUIDREL") ?? "") });
    return Pac.Answer(c, r.Codigo, r.Xml, r.Mensaje);
}
app.MapPost("/cancela4/cancelarUuid", H(CancelarUuid));
app.MapPost("/cancela3/cancelarUuid", H(CancelarUuid));

// ---- cancellation by a signed Cancelacion XML: headers usrws, pwdws, tipo; the body the XML
async Task<IResult> CancelarXml(HttpContext c)
{
    var u = store.Auth(c.Request.Headers["usrws"], c.Request.Headers["pwdws"], out string cod);
    if (u == null) return Pac.Answer(c, cod, cod + " Usuario/password invalido");
    string tipo = ((string)c.Request.Headers["tipo"] ?? "").StartsWith("reten") ? "reten" : "cfdi";
    string err = Pac.SolicitudFirmada(await Pac.Body(c), out string rfc, out var folios);
    if (err != "") return Pac.Answer(c, err.Substring(0, 3), err);
    var r = pac.Cancel(u, rfc, tipo, folios);
    return Pac.Answer(c, r.Codigo, r.Xml, r.Mensaje);
}
app.MapPost("/cancela4/cancelarXml", H(CancelarXml));
app.MapPost("/cancela3/cancelarXml", H(CancelarXml));

app.Run();

// An async handler given as a Delegate, so that its IResult is written (as a RequestDelegate it would be dropped).
static Delegate H(Func<HttpContext, Task<IResult>> f) => f;

/// <summary>The stamping work and the service's answer conventions.</summary>
class Pac
{
    public const string RfcPac = "SPR190613I52";
    readonly Store store;
    readonly X509Certificate2 satCer;
    readonly RSA satKey;
    public readonly string NoCertificadoSat;

    public Pac(Store store, string run)
    {
        this.store = store;
        satCer = X509CertificateLoader.LoadCertificate(File.ReadAllBytes(Path.Combine(run, "sat.cer")));
        satKey = RSA.Create();
        satKey.ImportFromPem(File.ReadAllText(Path.Combine(run, "sat.key")));
        NoCertificadoSat = Numero(satCer);
    }

    public static async Task<byte[]> Body(HttpContext c)
    {
        using var ms = new MemoryStream();
        await c.Request.Body.CopyToAsync(ms);
        return ms.ToArray();
    }

    /// <summary>Always HTTP 200; the result is in the codigo header ("000" = OK).</summary>
    public static IResult Answer(HttpContext c, string codigo, string body, string errmsg = null, string uuid = "", int? saldo = null)
    {
        c.Response.Headers["codigo"] = codigo;
        c.Response.Headers["errmsg"] = errmsg ?? (codigo == "000" ? "" : body);
        c.Response.Headers["erremail"] = "";
        c.Response.Headers["uuid"] = uuid;
        if (saldo != null) c.Response.Headers["saldo"] = saldo.ToString();
        return Results.Text(body, "text/plain", Encoding.UTF8);
    }

    /// <summary>KEY=value fields split by sep; the first '=' divides key and value.</summary>
    public static Dictionary<string, string> Fields(string txt, char sep)
    {
        var d = new Dictionary<string, string>();
        foreach (string l in txt.Replace("\r", "").Split(sep))
        {
            int i = l.IndexOf('=');
            if (i > 0) d[l.Substring(0, i).Trim()] = l.Substring(i + 1);
        }
        return d;
    }

    public static bool RfcValido(string rfc) =>
        rfc != null && Regex.IsMatch(rfc, "^[A-ZÑ&]{3,4}[0-9]{2}(0[1-9]|1[012])(0[1-9]|[12][0-9]|3[01])[A-Z0-9]{2}[0-9A]$");

    /// <summary>The certificate number: its serial holds it as ASCII digits.</summary>
    public static string Numero(X509Certificate2 x)
    {
        string h = x.SerialNumber;
        var sb = new StringBuilder();
        for (int i = 0; i + 1 < h.Length; i += 2) sb.Append((char)Convert.ToInt32(h.Substring(i, 2), 16));
        return sb.ToString();
    }

    static XmlDocument Load(byte[] body)
    {
        var d = new XmlDocument { PreserveWhitespace = true, XmlResolver = null };
        d.LoadXml(Encoding.UTF8.GetString(body).TrimStart('\uFEFF'));
        return d;
    }

    public static string SelloDe(byte[] body)
    {
        try { return Load(body).DocumentElement.GetAttribute("Sello"); } catch (Exception) { return ""; }
    }

    public static string Attr(XmlElement e, params string[] names)
    {
        foreach (string n in names) if (e != null && e.HasAttribute(n)) return e.GetAttribute(n);
        return "";
    }

    static string Xslt(string ns) => ns switch
    {
        "http://www.sat.gob.mx/cfd/4" => "cadenaoriginal_4_0.xslt",
        "http://www.sat.gob.mx/cfd/3" => "cadenaoriginal_3_3.xslt",
        _ => "Retenciones_cadenaoriginal.xslt",
    };

    /// <summary>Each stylesheet compiled once; a compiled transform may be shared between requests.</summary>
    static readonly System.Collections.Concurrent.ConcurrentDictionary<string, XslCompiledTransform> Transforms = new();

    /// <summary>The document's original string, by the stylesheet of its kind.</summary>
    public static string CadenaOriginal(string xml, string ns)
    {
        var t = Transforms.GetOrAdd(Xslt(ns), name =>
        {
            var x = new XslCompiledTransform();
            using (var s = typeof(Pac).Assembly.GetManifestResourceStream(name)) x.Load(XmlReader.Create(s));
            return x;
        });
        var w = new StringWriter();
        using (var r = XmlReader.Create(new StringReader(xml), new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore }))
            t.Transform(r, null, w);
        return w.ToString();
    }

    public record Result(string Codigo, string Mensaje, string Xml = "", string Timbre = "", string Uuid = "", int? Saldo = null);

    /// <summary>Checks the user, the balance and the signed document; stamps it, keeps it and lowers the balance.</summary>
    public Result Stamp(string usr, string pwd, byte[] body)
    {
        var u = store.Auth(usr, pwd, out string cod);
        if (u == null) return new Result("704", "704 Usuario/password invalido");
        if (u.saldo <= 0) return new Result("805", "805 No hay saldo de timbres", Saldo: u.saldo);
        XmlDocument d;
        try { d = Load(body); } catch (Exception ex) { return new Result("301", "301 XML mal formado " + ex.Message); }
        XmlElement root = d.DocumentElement;
        string ns = root.NamespaceURI;
        bool cfdi = root.LocalName == "Comprobante" && (ns == "http://www.sat.gob.mx/cfd/4" || ns == "http://www.sat.gob.mx/cfd/3");
        bool reten = root.LocalName == "Retenciones" && ns.StartsWith("http://www.sat.gob.mx/esquemas/retencionpago/");
        if (!cfdi && !reten) return new Result("301", "301 No es CFDI 3.3, 4.0 ni Retenciones");
        string sello = Attr(root, "Sello"), cert = Attr(root, "Certificado", "Cert"), noCert = Attr(root, "NoCertificado", "NumCert");
        if (sello == "" || cert == "" || noCert == "") return new Result("301", "301 Falta Sello, Certificado o NoCertificado");
        if (d.GetElementsByTagName("TimbreFiscalDigital", "http://www.sat.gob.mx/TimbreFiscalDigital").Count > 0)
            return new Result("307", "307 El documento ya tiene timbre");
        X509Certificate2 x;
        try { x = X509CertificateLoader.LoadCertificate(Convert.FromBase64String(cert)); }
        catch (Exception) { return new Result("305", "305 Certificado invalido"); }
        if (Numero(x) != noCert) return new Result("303", "303 NoCertificado no corresponde al Certificado");
        string xml = Encoding.UTF8.GetString(body).TrimStart('\uFEFF');
        string cadena;
        try { cadena = CadenaOriginal(xml, ns); } catch (Exception ex) { return new Result("301", "301 Cadena original " + ex.Message); }
        byte[] firma;
        try { firma = Convert.FromBase64String(sello); } catch (Exception) { return new Result("302", "302 Sello mal formado"); }
        bool v10 = ns.EndsWith("retencionpago/1");
        HashAlgorithmName alg = v10 ? HashAlgorithmName.SHA1 : HashAlgorithmName.SHA256;
        if (!x.GetRSAPublicKey().VerifyData(Encoding.UTF8.GetBytes(cadena), firma, alg, RSASignaturePadding.Pkcs1))
            return new Result("302", "302 Sello no corresponde al documento");

        string uuid = Guid.NewGuid().ToString().ToUpper();
        string fecha = DateTime.Now.ToString("yyyy-MM-dd'T'HH:mm:ss");
        // A Retenciones 1.0 gets a TimbreFiscalDigital 1.0 (lower-case names, no RfcProvCertif), the rest a 1.1.
        string cadTim = v10 ? "||1.0|" + uuid + "|" + fecha + "|" + sello + "|" + NoCertificadoSat + "||"
            : "||1.1|" + uuid + "|" + fecha + "|" + RfcPac + "|" + sello + "|" + NoCertificadoSat + "||";
        string selloSat = Convert.ToBase64String(satKey.SignData(Encoding.UTF8.GetBytes(cadTim), alg, RSASignaturePadding.Pkcs1));
        string tfd = "<tfd:TimbreFiscalDigital xmlns:tfd=\"http://www.sat.gob.mx/TimbreFiscalDigital\" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\"" + (v10
            ? " xsi:schemaLocation=\"http://www.sat.gob.mx/TimbreFiscalDigital http://www.sat.gob.mx/sitio_internet/TimbreFiscalDigital/TimbreFiscalDigital.xsd\""
            + " version=\"1.0\" UUID=\"" + uuid + "\" FechaTimbrado=\"" + fecha + "\" selloCFD=\"" + sello
            + "\" noCertificadoSAT=\"" + NoCertificadoSat + "\" selloSAT=\"" + selloSat + "\"/>"
            : " xsi:schemaLocation=\"http://www.sat.gob.mx/TimbreFiscalDigital http://www.sat.gob.mx/sitio_internet/cfd/TimbreFiscalDigital/TimbreFiscalDigitalv11.xsd\""
            + " Version=\"1.1\" UUID=\"" + uuid + "\" FechaTimbrado=\"" + fecha + "\" RfcProvCertif=\"" + RfcPac + "\" SelloCFD=\"" + sello
            + "\" NoCertificadoSAT=\"" + NoCertificadoSat + "\" SelloSAT=\"" + selloSat + "\"/>");
        string timbrado = Insert(xml, root, tfd);

        XmlElement em = (XmlElement)root.GetElementsByTagName("Emisor", ns).Item(0);
        XmlElement re = (XmlElement)root.GetElementsByTagName("Receptor", ns).Item(0);
        XmlElement rn = (XmlElement)root.GetElementsByTagName("Nacional", ns).Item(0);
        decimal.TryParse(Attr(root, "Total"), System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.InvariantCulture, out decimal total);
        var doc = new Doc
        {
            uuid = uuid, usuario = u.rfc, xml = timbrado, sello = sello,
            rfcEmisor = Attr(em, "Rfc", "RfcE", "RFCEmisor"),
            rfcReceptor = cfdi ? Attr(re, "Rfc") : Attr(rn, "RfcR", "RFCRecep"),
            serie = Attr(root, "Serie"), folio = Attr(root, "Folio", "FolioInt"), total = total,
            fecha = Attr(root, "Fecha", "FechaExp"), tipo = Attr(root, "TipoDeComprobante"),
        };
        int saldo = store.Stamped(u, doc);
        return new Result("000", "", timbrado, tfd, uuid, saldo);
    }


    // ---------------- cancellation

    /// <summary>The RFC of a certificate: the first word of x500UniqueIdentifier (2.5.4.45).</summary>
    public static string RfcDe(X509Certificate2 x)
    {
        foreach (var rdn in x.SubjectName.EnumerateRelativeDistinguishedNames())
            if (rdn.GetSingleElementType().Value == "2.5.4.45") return rdn.GetSingleElementValue().Trim().Split(' ')[0];
        return "";
    }

    /// <summary>The CSD of a cancellation: the key opened with its password and matching the certificate of the issuer RFC.</summary>
    public string Csd(Dictionary<string, string> f, string rfc)
    {
        string pwd = f.GetValueOrDefault("PWDK") ?? "";
        X509Certificate2 x;
        try
        {
            if (f.ContainsKey("PFX"))
            {
                x = X509CertificateLoader.LoadPkcs12(Convert.FromBase64String(f["PFX"]), pwd);
                if (!x.HasPrivateKey) return "310 CSD invalido: el PFX no trae llave";
            }
            else
            {
                x = X509CertificateLoader.LoadCertificate(Convert.FromBase64String(f.GetValueOrDefault("CERT") ?? ""));
                using var key = RSA.Create();
                key.ImportEncryptedPkcs8PrivateKey(pwd, Convert.FromBase64String(f.GetValueOrDefault("KEYF") ?? ""), out _);
                if (!key.ExportParameters(false).Modulus.SequenceEqual(x.GetRSAPublicKey().ExportParameters(false).Modulus))
                    return "310 CSD invalido: la llave no corresponde al certificado";
            }
        }
        catch (Exception) { return "310 CSD invalido: no se abre el certificado o la llave con esa contrasena"; }
        if (RfcDe(x) != rfc) return "303 El certificado no corresponde al RfcEmisor";
        if (x.NotAfter < DateTime.Now) return "304 Certificado caduco";
        return "";
    }

    /// <summary>A signed Cancelacion request: its signature verified with its own certificate, which must be the issuer's.</summary>
    public static string SolicitudFirmada(byte[] body, out string rfc, out (string uuid, string motivo, string rel)[] folios)
    {
        rfc = ""; folios = null;
        var d = new XmlDocument { PreserveWhitespace = true, XmlResolver = null };
        try { d.LoadXml(Encoding.UTF8.GetString(body).TrimStart('\uFEFF')); } catch (Exception) { return "301 XML mal formado"; }
        rfc = d.DocumentElement.GetAttribute("RfcEmisor");
        var sig = d.GetElementsByTagName("Signature", SignedXml.XmlDsigNamespaceUrl);
        if (rfc == "" || sig.Count != 1) return "301 XML mal formado: falta RfcEmisor o Signature";
        var sx = new SignedXml(d);
        sx.LoadXml((XmlElement)sig[0]);
        X509Certificate2 x = null;
        foreach (KeyInfoClause k in sx.KeyInfo)
            if (k is KeyInfoX509Data xd && xd.Certificates.Count > 0) x = X509CertificateLoader.LoadCertificate(((X509Certificate)xd.Certificates[0]).GetRawCertData());
        if (x == null || !sx.CheckSignature(x, true)) return "302 Sello mal formado o invalido";
        if (RfcDe(x) != rfc) return "303 Sello no corresponde a RfcEmisor";
        var l = new List<(string, string, string)>();
        foreach (XmlElement e in d.GetElementsByTagName("Folio", d.DocumentElement.NamespaceURI))
            l.Add((e.GetAttribute("UUID"), e.GetAttribute("Motivo"), e.GetAttribute("FolioSustitucion")));
        foreach (XmlElement e in d.GetElementsByTagName("UUID", d.DocumentElement.NamespaceURI))
            l.Add((e.InnerText.Trim(), "02", ""));
        if (l.Count == 0) return "301 XML mal formado: no hay Folios";
        folios = l.ToArray();
        return "";
    }

    /// <summary>
    /// Cancels each folio of the issuer that the user may act for: 201 cancelled, 202 already
    /// cancelled, 205 unknown, 207 bad reason, 208/209 bad or needless substitute. The answer is
    /// an acuse signed with the stand-in's key; codigo 000 when every folio is 201, else the first
    /// other status.
    /// </summary>
    public Result Cancel(User u, string rfc, string tipo, (string uuid, string motivo, string rel)[] folios)
    {
        string fecha = DateTime.Now.ToString("yyyy-MM-dd'T'HH:mm:ss");
        var a = new XmlDocument();
        XmlElement acuse = a.CreateElement("Acuse");
        acuse.SetAttribute("Fecha", fecha);
        acuse.SetAttribute("RfcEmisor", rfc);
        a.AppendChild(acuse);
        string cod = "000", msg = "";
        var cancelados = new List<Doc>();
        foreach (var (uuid, motivo, rel) in folios)
        {
            var d = store.Find(uuid);
            bool reten = d != null && d.xml.Contains("<retenciones:Retenciones");
            string st = "201";
            if (d == null || d.rfcEmisor != rfc || reten != (tipo == "reten") || (d.usuario != u.rfc && rfc != u.rfc && !u.empresas.Any(e => e.rfc == rfc))) st = "205";
            else if (d.estatus == "cancelado") st = "202";
            else if (!new[] { "01", "02", "03", "04" }.Contains(motivo)) st = "207";
            else if (motivo == "01" && (store.Find(rel) == null || rel.Equals(uuid, StringComparison.OrdinalIgnoreCase))) st = "208";
            else if (motivo != "01" && rel != "") st = "209";
            if (st == "201") cancelados.Add(d);
            else if (cod == "000") { cod = st; msg = st + " " + Estatus(st) + " " + uuid; }
            XmlElement fo = a.CreateElement("Folios", "http://cancelacfd.sat.gob.mx");
            XmlElement eu = a.CreateElement("UUID", "http://cancelacfd.sat.gob.mx");
            eu.InnerText = (d?.uuid ?? uuid).ToUpper();
            XmlElement es = a.CreateElement("EstatusUUID", "http://cancelacfd.sat.gob.mx");
            es.InnerText = st;
            fo.AppendChild(eu); fo.AppendChild(es);
            acuse.AppendChild(fo);
        }
        var sx = new SignedXml(a) { SigningKey = satKey };
        sx.Signature.Id = "SelloSAT";
        var rf = new Reference("") { DigestMethod = SignedXml.XmlDsigSHA256Url };
        rf.AddTransform(new XmlDsigEnvelopedSignatureTransform());
        sx.AddReference(rf);
        sx.SignedInfo.SignatureMethod = SignedXml.XmlDsigRSASHA256Url;
        sx.KeyInfo = new KeyInfo();
        sx.KeyInfo.AddClause(new KeyInfoX509Data(satCer));
        sx.ComputeSignature();
        acuse.AppendChild(a.ImportNode(sx.GetXml(), true));
        string xml = "<?xml version=\"1.0\" encoding=\"utf-8\"?>" + a.OuterXml;
        store.Cancelled(cancelados, xml);
        return new Result(cod, msg, xml);
    }

    static string Estatus(string st) => st switch
    {
        "202" => "Folio Fiscal Previamente Cancelado",
        "205" => "Folio Fiscal No Existente",
        "207" => "Motivo de cancelacion invalido",
        "208" => "Folio Sustitucion invalido",
        "209" => "Folio Sustitucion no requerido",
        _ => "",
    };

    /// <summary>The stamp placed last in the root's Complemento, which is made (before any Addenda) when missing.</summary>
    static string Insert(string xml, XmlElement root, string tfd)
    {
        string p = root.Prefix == "" ? "" : root.Prefix + ":";
        int f = xml.LastIndexOf("</" + p + "Complemento>");
        if (f >= 0) return xml.Substring(0, f) + tfd + xml.Substring(f);
        string comp = "<" + p + "Complemento>" + tfd + "</" + p + "Complemento>";
        int a = xml.IndexOf("<" + p + "Addenda");
        if (a >= 0) return xml.Substring(0, a) + comp + xml.Substring(a);
        int c = xml.LastIndexOf("</" + root.Name + ">");
        if (c >= 0) return xml.Substring(0, c) + comp + xml.Substring(c);
        // A root written as an empty element: open it to hold the Complemento.
        int e = xml.LastIndexOf("/>");
        return xml.Substring(0, e) + ">" + comp + "</" + root.Name + ">" + xml.Substring(e + 2);
    }
}

class Empresa
{
    public string rfc { get; set; } = "";
}

class User
{
    public string rfc { get; set; } = "";
    public string pwd { get; set; } = "";
    public int saldo { get; set; }
    public List<Empresa> empresas { get; set; } = new();
}

class Doc
{
    public string uuid { get; set; } = "";
    public string usuario { get; set; } = "";
    public string rfcEmisor { get; set; } = "";
    public string rfcReceptor { get; set; } = "";
    public string serie { get; set; } = "";
    public string folio { get; set; } = "";
    public decimal total { get; set; }
    public string fecha { get; set; } = "";
    public string tipo { get; set; } = "";
    public string sello { get; set; } = "";
    public string xml { get; set; } = "";
    public string estatus { get; set; } = "vigente";
    public string acuse { get; set; } = "";
}

/// <summary>The JSON file store; every change is written back at once.</summary>
class Store
{
    public List<User> users { get; set; } = new();
    public List<string> rfcInvalidos { get; set; } = new();
    public List<Doc> docs { get; set; } = new();
    string path;
    readonly object l = new();

    public static Store Load(string path, string seed)
    {
        var s = JsonSerializer.Deserialize<Store>(File.ReadAllText(File.Exists(path) ? path : seed));
        s.path = path;
        s.Save();
        return s;
    }

    void Save() => File.WriteAllText(path, JsonSerializer.Serialize(this, new JsonSerializerOptions { WriteIndented = true }));

    /// <summary>The user, or null with the code: 704 unknown user, 702 wrong or empty password.</summary>
    public User Auth(string usr, string pwd, out string cod)
    {
        lock (l)
        {
            var u = users.FirstOrDefault(x => x.rfc == (usr ?? "").ToUpper());
            cod = u == null ? "704" : (pwd ?? "") == "" || u.pwd != pwd ? "702" : "000";
            return cod == "000" ? u : null;
        }
    }

    public bool RfcInvalido(string rfc) { lock (l) return rfcInvalidos.Contains(rfc); }

    public Doc Find(string uuid) { lock (l) return docs.FirstOrDefault(d => string.Equals(d.uuid, uuid, StringComparison.OrdinalIgnoreCase)); }

    public Doc DocPorSello(string sello) { lock (l) return docs.FirstOrDefault(d => d.sello == sello); }

    public List<Doc> Docs() { lock (l) return docs.ToList(); }

    public int Stamped(User u, Doc d)
    {
        lock (l) { docs.Add(d); u.saldo--; Save(); return u.saldo; }
    }

    public void Cancelled(List<Doc> docs, string acuse)
    {
        lock (l) { foreach (var d in docs) { d.estatus = "cancelado"; d.acuse = acuse; } Save(); }
    }

    public string AltaEmpresa(User u, string rfc, Dictionary<string, string> f)
    {
        lock (l)
        {
            if (u.empresas.Any(e => e.rfc == rfc)) return "052 Empresa ya registrada";
            u.empresas.Add(new Empresa { rfc = rfc });
            string pwd = f.GetValueOrDefault("pwd_asignado") ?? "";
            if (pwd != "" && !users.Any(x => x.rfc == rfc)) users.Add(new User { rfc = rfc, pwd = pwd });
            Save();
            return "";
        }
    }

    public string AltaTimbres(User u, string rfc, int n)
    {
        lock (l)
        {
            var dest = users.FirstOrDefault(x => x.rfc == rfc);
            if (dest == u) return "054 No se pueden asignar timbres al mismo usuario";
            if (dest == null || !u.empresas.Any(e => e.rfc == rfc)) return "053 RFC no es empresa del usuario";
            if (u.saldo < n) return "805 No hay saldo de timbres";
            u.saldo -= n;
            dest.saldo += n;
            Save();
            return "";
        }
    }
}
