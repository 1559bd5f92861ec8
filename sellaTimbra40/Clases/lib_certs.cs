/*
 * Reads an X.509 certificate given as base64 text, raw bytes or a loaded X509Certificate and
 * reports its validity dates, a reduced serial number, the first token of its OID.2.5.4.45 or
 * x500UniqueIdentifier subject field, whether the subject has an OU entry, and its RSA public key
 * as XML. The base64 and byte overloads of cert_data build the certificate and pass it to the
 * X509Certificate overload, which does all the extraction through conv_serie_par3 and
 * CertToXMLKey. Each cert_data overload first resets its out values, then reports the outcome as a
 * string: empty on success, a message otherwise.
 */
using System;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography;

namespace sellaTimbra40.Clases
{
    public class lib_certs
    {
        public lib_certs()
        {

        }

        public class certs
        {
            /// <summary>
            /// Returns null both for an empty string and for any decoding or parsing failure. A
            /// null input passes the empty check, but Convert.FromBase64String then throws and the
            /// catch turns that into null.
            /// </summary>
            public static X509Certificate cert64_x509(string certificado64)
            {
                if (certificado64 == "") return null;
                try
                {
                    byte[] bytesCertificado = Convert.FromBase64String(certificado64);
                    if (bytesCertificado == null) return null;
                    X509Certificate x509Cert = new X509Certificate(bytesCertificado);
                    return x509Cert;
                }
                catch (Exception x1)
                {
                    return null;
                }
            }

            public static string cert_data(string certificado, out string serie, 
            out DateTime fecha_expira, out DateTime fecha_inicia, out string rfc,
            out string public_key)
            {
                serie = "";
                rfc = "";
                fecha_expira = new DateTime(1900, 1, 1);
                public_key = "";
                fecha_inicia = fecha_expira;

                // Null is not caught here, but cert64_x509 turns it into null, which gives the
                // invalid-certificate message.
                if (certificado == "") return "No viene Certificado";
                try
                {                    
                    X509Certificate x509Cert = cert64_x509(certificado);
                    if (x509Cert == null) return "Certficado invalido";
                    bool es_csd = false;
                    // es_csd is filled by the shared overload but not passed back to this
                    // overload's caller.
                    return cert_data(x509Cert, out serie, out fecha_expira, out fecha_inicia, out rfc, out public_key, out es_csd);
                }
                catch (Exception x1)
                {
                    return "Certificado Invalido = " + x1.Message;
                }
            }

            public static string cert_data(byte[] cert, out string serie,
            out DateTime fecha_expira, out DateTime fecha_inicia, out string rfc,
            out string public_key, out bool es_csd)
            {
                serie = "";
                rfc = "";
                fecha_expira = new DateTime(1900, 1, 1);
                public_key = "";
                fecha_inicia = fecha_expira;
                es_csd = false;

                if (cert == null || cert.Length == 0) return "No viene Certificado";
                try
                {
                    X509Certificate x509Cert = new X509Certificate(cert);
                    return cert_data(x509Cert, out serie, out fecha_expira,
                        out fecha_inicia, out rfc, out public_key, out es_csd);
                }
                catch (Exception x1)
                {
                    return "Certificado Invalido = " + x1.Message;
                }
            }

            /// <summary>
            /// Success is signalled by the empty string at the end. If an exception occurs, the out
            /// values keep whatever was set before the throw, so a caller must check the returned
            /// message before trusting them.
            /// </summary>
            public static string cert_data(X509Certificate x509cert, out string serie,
            out DateTime fecha_expira, out DateTime fecha_inicia, out string rfc,
            out string public_key, out bool es_csd)
            {
                serie = "";
                rfc = "";
                fecha_expira = new DateTime(1900, 1, 1);
                public_key = "";
                fecha_inicia = fecha_expira;
                es_csd = false;

                try
                {                    
                    string ax = "";
                    ax = x509cert.GetExpirationDateString();
                    fecha_expira = lib_r.R.str_dt2(ax);
                    ax = x509cert.GetEffectiveDateString();
                    fecha_inicia = lib_r.R.str_dt2(ax);

                    serie = x509cert.GetSerialNumberString();
                    // Only a 40-character serial string is reduced; any other length leaves serie
                    // empty.
                    serie = conv_serie_par3(serie);
                    string subject = x509cert.Subject;

                    bool hay_ou = false;
                    // The subject is split on every comma, so each piece is one attribute such as
                    // " OU=X" with its leading space kept.
                    string[] subj_datos = subject.Split(',');

                    foreach (string subj in subj_datos)
                    {
                        // Any OU attribute, with or without a space before the equals sign, marks
                        // the certificate as a CSD through es_csd.
                        if (subj.Contains("OU=")) hay_ou=true;
                        if (subj.Contains("OU =")) hay_ou = true;
                        // When several attributes match, the last one wins. For example, "
                        // OID.2.5.4.45=ABC123 / XYZ" splits on '=' to "ABC123 / XYZ", and its
                        // first space-separated token gives rfc "ABC123".
                        if (subj.Contains("OID.2.5.4.45=") || subj.Contains("x500UniqueIdentifier"))
                        {
                            string[] dper = subj.Split('=');
                            if (dper.Length < 2) continue;
                            string[] dper2 = dper[1].Split(' ');
                            if (dper2.Length < 1) continue;
                            rfc = dper2[0];
                            rfc = rfc.Replace("\"", "");
                        }
                    }

                    if (hay_ou) es_csd = true;

                    // CertToXMLKey returns null when the key layout is not recognised, so
                    // public_key can be null even when this method reports success.
                    public_key = CertToXMLKey(x509cert);
                }
                catch (Exception x1)
                {
                    return "Certificado Invalido = " + x1.Message;
                }
                return "";
            }
            
            /// <summary>
            /// Keeps every second character, starting with the second. For example, "3330303031…"
            /// becomes "30001…", so 40 characters give 20.
            /// </summary>
            public static string conv_serie_par3(string in1)
            {
                if (in1.Length != 40) return "";
                string out1 = "";
                int inds = 0;

                foreach (char ch in in1)
                {
                    if (inds == 0) inds = 1;
                    else
                    {
                        inds = 0;
                        out1 = out1 + ch.ToString();
                    }
                }                
                return out1;
            }

            /// <summary>
            /// Swaps characters from both ends toward the middle. An odd length writes the middle
            /// character onto itself, and an empty string skips the loop and gives "".
            /// </summary>
            public static string ReverseString3b(string str)
            {
                char[] chArray = new char[str.Length];
                int index1 = 0;
                for (int index2 = str.Length - 1; index1 <= index2; ++index1)
                {
                    chArray[index1] = str[index2];
                    chArray[index2] = str[index1];
                    --index2;
                }
                return new string(chArray);
            }
            /// <summary>
            /// Walks the DER bytes of an RSA public key by hand: SEQUENCE, then an INTEGER modulus,
            /// then an INTEGER exponent. It rebuilds the key through RSACryptoServiceProvider and
            /// returns it as public-only XML, or null on any unexpected byte or exception.
            /// </summary>
            public static string CertToXMLKey(X509Certificate cert)
            {
                string xmlstring = null;
                byte[] byModules, byExponent;
                byte[] byPKInfo = cert.GetPublicKey();
                MemoryStream memStream = new MemoryStream(byPKInfo);
                BinaryReader binRead = new BinaryReader((Stream)memStream);
                ushort usTwoBytes = 0;
                try
                {
                    // ReadUInt16 is little-endian, so bytes 30 81 read as 0x8130 and bytes 30 82
                    // as 0x8230. These are a SEQUENCE with a one-byte or two-byte length, and the
                    // length bytes are skipped. A short-form length returns null.
                    usTwoBytes = binRead.ReadUInt16();
                    if (usTwoBytes == 0x8130)
                        binRead.ReadByte();
                    else if (usTwoBytes == 0x8230)
                        binRead.ReadInt16();
                    else return null;
                    usTwoBytes = binRead.ReadUInt16();
                    byte bySecuence = 0, byDataSize = 0;
                    if (usTwoBytes == 0x8102)
                        byDataSize = binRead.ReadByte();
                    else if (usTwoBytes == 0x8202)
                    {
                        bySecuence = binRead.ReadByte();
                        byDataSize = binRead.ReadByte();
                    }
                    else return null;
                    // bySecuence is the high byte. For example, 02 82 01 01 gives 0x0101 = 257.
                    byte[] byLength = { byDataSize, bySecuence, 0x00, 0x00 };
                    int ilength = BitConverter.ToInt32(byLength, 0);
                    // A leading zero sign byte is dropped, so 257 becomes a 256-byte modulus.
                    int ind = binRead.PeekChar();
                    if (ind == 0)
                    {
                        binRead.ReadByte();	// Leer byte extra
                        ilength--;
                    }
                    byModules = binRead.ReadBytes(ilength);
                    // The exponent must be an INTEGER with a one-byte length. For example, 02 03
                    // 01 00 01 reads three bytes.
                    if (binRead.ReadByte() != 0x2)
                        return null;
                    int iExponent = binRead.ReadByte();
                    byExponent = binRead.ReadBytes(iExponent);
                    // Any bytes left after the exponent mean the structure was not the expected
                    // one.
                    if (binRead.PeekChar() != -1) return null;
                    RSACryptoServiceProvider rsaProvider = new RSACryptoServiceProvider();
                    RSAParameters rsaParam;
                    rsaParam = new RSAParameters();
                    rsaParam.Modulus = byModules;
                    rsaParam.Exponent = byExponent;
                    rsaProvider.ImportParameters(rsaParam);
                    xmlstring = rsaProvider.ToXmlString(false);
                    return xmlstring;
                }
                catch (Exception x1)
                {
                    return null;
                }
                finally
                {
                    // Closing the reader also closes the memory stream beneath it, on every return
                    // path.
                    binRead.Close();
                }
            }
        }
    }
}
