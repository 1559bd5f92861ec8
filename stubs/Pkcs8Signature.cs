// Stand-in for the Pkcs8Signature library, which no registry serves: only RsaKey's two calls of
// lib_sella. The PKCS#8 EncryptedPrivateKeyInfo of a CSD .key is opened by BouncyCastle (the package that iTextSharp.LGPLv2.Core brings).
using System;
using System.IO;
using System.Security.Cryptography;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.OpenSsl;
using Org.BouncyCastle.Security;

namespace Pkcs8Signature
{
    public class RsaKey
    {
        static RsaPrivateCrtKeyParameters Decode(byte[] der, string password)
        {
            try
            {
                return PrivateKeyFactory.DecryptKey(password.ToCharArray(), der) as RsaPrivateCrtKeyParameters;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>The key as PEM text (PKCS#1), or null when the password or the data are wrong.</summary>
        public static string DecodeEncryptedKeytoPem(byte[] der, string password)
        {
            RsaPrivateCrtKeyParameters k = Decode(der, password);
            if (k == null) return null;
            StringWriter w = new StringWriter();
            PemWriter p = new PemWriter(w);
            p.WriteObject(k);
            p.Writer.Flush();
            return w.ToString();
        }

        /// <summary>The key as a .NET RSA provider, or null when the password or the data are wrong.</summary>
        public static RSACryptoServiceProvider DecodeEncryptedKeytoRSACSP(byte[] der, string password)
        {
            RsaPrivateCrtKeyParameters k = Decode(der, password);
            if (k == null) return null;
            RSACryptoServiceProvider rsa = new RSACryptoServiceProvider();
            rsa.ImportParameters(DotNetUtilities.ToRSAParameters(k));
            return rsa;
        }
    }
}
