// Stand-in for the OpenSSL.NET wrapper (OpenSSL.Core / OpenSSL.Crypto / OpenSSL.X509), which no
// registry serves: only the members that lib_sella and Sella call. Keys, digests and RSA
// signatures are handed on to the BouncyCastle package that iTextSharp.LGPLv2.Core brings.
using System.IO;
using System.Text;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.OpenSsl;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.X509;

namespace OpenSSL.Core
{
    /// <summary>A memory buffer: PEM text or DER bytes.</summary>
    public class BIO
    {
        public readonly byte[] Bytes;
        public BIO(string text) { Bytes = Encoding.ASCII.GetBytes(text); }
        public BIO(byte[] data) { Bytes = data; }
    }
}

namespace OpenSSL.Crypto
{
    public class RSA
    {
        internal AsymmetricKeyParameter Key;

        /// <summary>The private key of a PEM text (PKCS#1 or PKCS#8).</summary>
        public static RSA FromPrivateKey(OpenSSL.Core.BIO bio)
        {
            object o = new PemReader(new StreamReader(new MemoryStream(bio.Bytes))).ReadObject();
            AsymmetricKeyParameter k = o is AsymmetricCipherKeyPair ? ((AsymmetricCipherKeyPair)o).Private : o as AsymmetricKeyParameter;
            if (k == null || !k.IsPrivate) throw new InvalidDataException("no es llave privada RSA");
            return new RSA { Key = k };
        }
    }

    public class CryptoKey
    {
        internal AsymmetricKeyParameter Key;
        public CryptoKey(RSA rsa) { Key = rsa.Key; }
        internal CryptoKey(AsymmetricKeyParameter k) { Key = k; }
    }

    public class MessageDigest
    {
        internal readonly string Name;
        MessageDigest(string name) { Name = name; }
        public static MessageDigest SHA1 { get { return new MessageDigest("SHA-1"); } }
        public static MessageDigest SHA256 { get { return new MessageDigest("SHA-256"); } }
    }

    /// <summary>RSA (PKCS#1 v1.5) signing and verifying over a digest.</summary>
    public class MessageDigestContext
    {
        readonly MessageDigest md;
        readonly MemoryStream data = new MemoryStream();

        public MessageDigestContext(MessageDigest md) { this.md = md; }

        public byte[] Sign(byte[] msg, CryptoKey key)
        {
            ISigner s = SignerUtilities.GetSigner(md.Name + "withRSA");
            s.Init(true, key.Key);
            s.BlockUpdate(msg, 0, msg.Length);
            return s.GenerateSignature();
        }

        public void Init() { data.SetLength(0); }

        public void Update(byte[] msg) { data.Write(msg, 0, msg.Length); }

        public bool VerifyFinal(byte[] sig, CryptoKey key)
        {
            ISigner s = SignerUtilities.GetSigner(md.Name + "withRSA");
            s.Init(false, key.Key);
            byte[] m = data.ToArray();
            s.BlockUpdate(m, 0, m.Length);
            return s.VerifySignature(sig);
        }
    }
}

namespace OpenSSL.X509
{
    public class X509Certificate
    {
        public OpenSSL.Crypto.CryptoKey PublicKey { get; private set; }

        public static X509Certificate FromDER(OpenSSL.Core.BIO bio)
        {
            var c = new X509CertificateParser().ReadCertificate(bio.Bytes);
            return new X509Certificate { PublicKey = new OpenSSL.Crypto.CryptoKey(c.GetPublicKey()) };
        }
    }
}
