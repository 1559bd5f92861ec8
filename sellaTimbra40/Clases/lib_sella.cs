/*
 * Reads signing certificates and password-protected private keys, signs text with RSA over
 * SHA-256, and checks such signatures. On the certificate side, base64 text or raw bytes become an
 * X509Certificate, and cert_data pulls out the validity dates, the serial (through
 * conv_serie_par3), the tax id from the subject, a CSD flag and the public key as .NET RSA XML
 * (through CertToXMLKey). On the key side, encrypted key bytes plus a password are decoded by
 * RsaKey into an RSA object, XML or PEM text. Signing then goes either through the OpenSSL wrapper
 * with PEM text (sellar256_key → key_to_pem → sellar256_pem, or sella1) or through the .NET
 * provider with an XML key (sellar3). Every member is static with no shared state; most return ""
 * on success or an error message and put results in out parameters, while the Verifica methods
 * return a bool plus err.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.ConstrainedExecution;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using Pkcs8Signature;

namespace sellaTimbra40.Clases {
    public class lib_sella {

        //---------------Public Key

        public static X509Certificate cert64_x509(string certificado64) {
            if (certificado64 == "") {
                return null;
            }
            try {
                byte[] b = Convert.FromBase64String(certificado64);
                if (b == null) {
                    return null;
                }
                return new X509Certificate(b);
            } catch (Exception) {
                return null;
            }
        }

        /// <summary>
        /// Decodes the base64 text with cert64_x509 and delegates to the X509Certificate overload;
        /// the CSD flag from that overload is thrown away, so a caller that needs es_csd must use
        /// the byte[] overload.
        /// </summary>
        public static string cert_data(string certificado, out string serie, out DateTime fecha_expira, out DateTime fecha_inicia, out string rfc, out string public_key
            ) {
            serie = "";
            rfc = "";
            // 1900-01-01 is the "no date" value that all three overloads leave in both dates
            // whenever they fail before reading the certificate; fecha_inicia copies it.
            fecha_expira = new DateTime(1900, 1, 1);
            public_key = "";
            fecha_inicia = fecha_expira;
            if (certificado == "") {
                return "No viene Certificado";
            }
            try {
                System.Security.Cryptography.X509Certificates.X509Certificate c = cert64_x509(certificado);
                if (c == null) {
                    return "Certficado invalido";
                }
                bool x = false;
                return cert_data(c, out serie, out fecha_expira, out fecha_inicia, out rfc, out public_key, out x);
            } catch (System.Exception e) {
                return "Certificado Invalido = " + e.Message;
            }
        }

        /// <summary>
        /// Overload for raw certificate bytes: null or empty gives "No viene Certificado", and
        /// bytes the constructor rejects give the exception text after "Certificado Invalido = ".
        /// </summary>
        public static string cert_data(byte[] cert, out string serie, out DateTime fecha_expira, out DateTime fecha_inicia, out string rfc, out string public_key,
            out bool es_csd
            ) {
            serie = "";
            rfc = "";
            fecha_expira = new DateTime(1900, 1, 1);
            public_key = "";
            fecha_inicia = fecha_expira;
            es_csd = false;
            if (cert == null || cert.Length == 0) {
                return "No viene Certificado";
            }
            try {
                System.Security.Cryptography.X509Certificates.X509Certificate c = new System.Security.Cryptography.X509Certificates.X509Certificate(cert);
                return cert_data(c, out serie, out fecha_expira, out fecha_inicia, out rfc, out public_key, out es_csd);
            } catch (System.Exception e) {
                return "Certificado Invalido = " + e.Message;
            }
        }

        /// <summary>
        /// Returns "" on success. Outputs are filled one step at a time, so an exception part way
        /// through returns an error while keeping what was already set, e.g. dates filled but serie
        /// still "".
        /// </summary>
        public static string cert_data(System.Security.Cryptography.X509Certificates.X509Certificate x509cert, out string serie, out DateTime fecha_expira,
            out DateTime fecha_inicia, out string rfc, out string public_key, out bool es_csd
            ) {
            serie = "";
            rfc = "";
            fecha_expira = new DateTime(1900, 1, 1);
            public_key = "";
            fecha_inicia = fecha_expira;
            es_csd = false;
            try {
                string s1 = "";
                s1 = x509cert.GetExpirationDateString();
                fecha_expira = lib_r.R.str_dt2(s1);
                s1 = x509cert.GetEffectiveDateString();
                fecha_inicia = lib_r.R.str_dt2(s1);
                serie = x509cert.GetSerialNumberString();
                // conv_serie_par3 yields "" unless the serial string is exactly 40 characters, so
                // an unusual serial length gives an empty serie without any error.
                serie = conv_serie_par3(serie);
                string subj = x509cert.Subject;
                bool tiene_ou = false;
                // The subject is split on every comma, so a value that itself contains a comma is
                // cut into pieces; each piece is tested on its own.
                string[] s2 = subj.Split(',');
                foreach (var item in s2) {
                    // Any OU attribute, written as "OU=" or "OU =", sets the CSD flag; only its
                    // presence counts, not its value.
                    if (item.Contains("OU=")) {
                        tiene_ou = true;
                    }
                    if (item.Contains("OU =")) {
                        tiene_ou = true;
                    }
                    // Tax id = text after the first '=', up to the first space, with quotes
                    // removed. Example: piece ` OID.2.5.4.45="X1 / Y2"` gives s4[1] = "\"X1 /
                    // Y2\"", s5[0] = "\"X1", rfc = "X1". If several pieces match, the last one
                    // wins.
                    if (item.Contains("OID.2.5.4.45=")) {
                        string[] s4 = item.Split('=');
                        if (s4.Length >= 2) {
                            string[] s5 = s4[1].Split(' ');
                            if (s5.Length >= 1) {
                                rfc = s5[0];
                                rfc = rfc.Replace("\"", "");
                            }
                        }
                    }
                }
                if (tiene_ou) {
                    es_csd = true;
                }
                //
                // Ya puedo sacar la Public key en XML
                //
                //---------------Public Key ------------
                public_key = CertToXMLKey(x509cert);
            } catch (Exception e) {
                return "Certificado Invalido = " + e.Message;
            }
            return "";
        }

        /// <summary>
        /// Keeps the characters at odd positions (2nd, 4th, …) of a 40-character string, giving 20
        /// characters, e.g. "3330…" → "30…". Any other length gives "", and a null argument throws
        /// on the Length check.
        /// </summary>
        public static string conv_serie_par3(string in1) {
            if (in1.Length != 40) {
                return "";
            }
            string s1 = "";
            int a = 0;
            foreach (var item in in1) {
                if (a == 0) {
                    a = 1;
                } else {
                    a = 0;
                    s1 += item.ToString();
                }
            }
            return s1;
        }

        /// <summary>
        /// Parses the DER-encoded RSA public key from GetPublicKey by hand: sequence header,
        /// modulus integer, exponent integer. It then exports them with ToXmlString(false), so only
        /// Modulus and Exponent appear. An unexpected layout or any exception gives null.
        /// </summary>
        public static string CertToXMLKey(X509Certificate cert) {
            string ret1 = null;
            byte[] x509_key = cert.GetPublicKey();
            MemoryStream mem = new MemoryStream(x509_key);
            BinaryReader bin_reader = new BinaryReader(mem);
            ushort f = 0;
            try {
                // ReadUInt16 is little-endian, so 0x8130 matches the bytes 30 81 (a sequence with
                // one length byte) and 0x8230 matches 30 82 (two length bytes). The length itself
                // is skipped, and any other header, including a short-form length, returns null.
                f = bin_reader.ReadUInt16();
                switch (f) {
                case 0x8130:
                    bin_reader.ReadByte();
                    break;
                case 0x8230:
                    bin_reader.ReadInt16();
                    break;
                default:
                    return null;
                }
                f = bin_reader.ReadUInt16();
                byte h = 0;
                byte l = 0;
                // Integer header for the modulus with one (0x8102) or two (0x8202) length bytes.
                // In the two-byte case the first byte read is the high byte and goes into l, and
                // the second goes into h.
                switch (f) {
                case 0x8102:
                    h = bin_reader.ReadByte();
                    break;
                case 0x8202:
                    l = bin_reader.ReadByte();
                    h = bin_reader.ReadByte();
                    break;
                default:
                    return null;
                }
                // Ahora leemos el modulo

                byte[] b2 = new byte[] { h, l, 0, 0 };
                // z = h + 256·l: length bytes 01 01 give l = 1, h = 1, z = 257; a single length
                // byte 81 gives z = 129.
                int z = BitConverter.ToInt32(b2, 0);
                // A leading zero byte (DER sign padding) is skipped and counted out of z, so a
                // 257-byte integer yields a 256-byte modulus.
                if (bin_reader.PeekChar() == 0) {
                    bin_reader.ReadByte();
                    z -= 1;
                }
                byte[] modulus = bin_reader.ReadBytes(z);
                // The exponent must follow as an integer (tag 0x02) whose length fits in one byte,
                // e.g. 03 followed by three exponent bytes.
                if (bin_reader.ReadByte() != 0x02) {
                    return null;
                }
                int f3 = bin_reader.ReadByte();
                byte[] exp = bin_reader.ReadBytes(f3);
                // Comprobaciones
                if (bin_reader.PeekChar() != -1) {
                    return null;
                }
                // Ya tengo modulus y Exponent
                RSACryptoServiceProvider rsa = new RSACryptoServiceProvider();
                RSAParameters rp;
                rp = new RSAParameters();
                rp.Modulus = modulus;
                rp.Exponent = exp;
                rsa.ImportParameters(rp);
                return rsa.ToXmlString(false);
            } catch (Exception) {
                return null;
            } finally {
                // Runs on every path, including the early null returns, so the reader over the key
                // bytes is always closed.
                bin_reader.Close();
            }
        }
        //---------------Private Key
        public static string key_to_rsa(byte[] certBytes, string pve, out RSACryptoServiceProvider rsa) {
            rsa = null;
            try {
                // Usa Pksc8signature
                rsa = RsaKey.DecodeEncryptedKeytoRSACSP(certBytes, pve);
                if (rsa == null) {
                    return "ERR82 Desencriptar llave";
                }
                return "";
            } catch (Exception e) {
                return "ERR83 desencriptar Key " + e.Message;
            }
        }

        /// <summary>
        /// Same decoding, exported with ToXmlString(true), which includes the private parameters;
        /// the X suffix on ERR82X/ERR83X tells these errors apart from key_to_rsa's.
        /// </summary>
        public static string key_to_xml(byte[] certBytes, string pve, out string xml1) {
            xml1 = "";
            try {
                RSACryptoServiceProvider rsa = RsaKey.DecodeEncryptedKeytoRSACSP(certBytes, pve);
                if (rsa == null) {
                    return "ERR82X Desencriptar llave";
                }
                xml1 = rsa.ToXmlString(true);
                return "";
            } catch (Exception e) {
                return "ERR83X desencriptar Key " + e.Message;
            }
        }
        /// <summary>
        /// Returns PEM text from RsaKey.DecodeEncryptedKeytoPem, using the same ERR82/ERR83 codes
        /// as key_to_rsa, so the code alone does not show which method failed.
        /// </summary>
        public static string key_to_pem(byte[] certBytes, string pve, out string pem) {
            pem = "";
            try {
                string dp = RsaKey.DecodeEncryptedKeytoPem(certBytes, pve);
                if (dp == null) {
                    return "ERR82 Desencriptar llave";
                }
                pem = dp;
                return "";
            } catch (Exception e) {
                return "ERR83 desencriptar Key " + e.Message;
            }
        }

        //-------------- Prueba Key Privada
        public static string get_priv_key_xml(string filename, string pve) {
            // One string carries either the XML key or an error starting with "@", so callers must
            // test the first character. A null from file_bytes is taken as a failed file read.
            byte[] b = lib_r.R.file_bytes(filename);
            if (b == null) {
                return "@Error leer archivo " + filename;
            }
            string pv = "";
            string err = "";
            err = key_to_xml(b, pve, out pv);
            if (err != "" || pv == "") {
                return "@ERROR " + err;
            }
            return pv;
        }

        // Funcion de Prueba para comprobar que llave esta bien

        public static string revisa_priv_key(string cve_priv, string pve) {
            // Base64 decoding sits outside any try, so malformed cve_priv throws to the caller
            // instead of returning a message; "" means the key and password decoded to PEM.
            byte[] b = Convert.FromBase64String(cve_priv);
            string pem = "";
            string dp = key_to_pem(b, pve, out pem);
            if (dp != "" || pem == null || pem == "") {
                return "Error en Clave Privada/Password " + dp;
            }
            return "";
        }

        //-------------- Firma de Cadena usando OSSL OpenSSL
        public static string LoadPkcs8Encrypted(byte[] certBytes, string pve) {
            // Byte-array counterpart of get_priv_key_xml: the XML private key, or text beginning
            // "@ERROR".
            string ret = "";
            string ret2 = "";
            ret = key_to_xml(certBytes, pve, out ret2);
            if (ret != "" || ret2 == "") {
                return "@ERROR " + ret;
            }
            return ret2;
        }

        /// <summary>
        /// Returns null on any failure and drops the error text from key_to_rsa.
        /// </summary>
        public static RSACryptoServiceProvider decryptKey(byte[] privateKey, string pve) {
            string ok = "";
            RSACryptoServiceProvider rsa = null;
            ok = key_to_rsa(privateKey, pve, out rsa);
            if (ok != "" || rsa == null) {
                return null;
            }
            return rsa;
        }
        //
        // Usa OSSL OpenSSL y la cadena en UTF8
        //
        public static string sellar256_key(string cadena_orig, byte[] key_bytes, string pve, out string sello) {
            sello = "";
            // "", "|||" and "||||" all count as no original string and are refused before any key
            // work.
            if (cadena_orig == "" || cadena_orig == "|||" || cadena_orig == "||||") {
                return "@@no hay cadena";
            }
            // Keys under 700 bytes are refused before decryption; the byte[] overload of sellar2
            // uses a limit of 500 instead.
            if (key_bytes == null || key_bytes.Length < 700) {
                return "@@no hay KEY";
            }
            if (pve == "") {
                return "@@No hay password key";
            }
            byte[] cad1 = null;
            try {
                // A null cadena_orig passes the checks above; GetBytes(null) then throws and ends
                // here as "@@ERR cadena".
                cad1 = Encoding.UTF8.GetBytes(cadena_orig);
            } catch (Exception e) {
                return "@@ERR cadena: " + e.ToString();
            }
            //
            // Llama Funciones
            //
            string llave_pem = "";
            string ret = key_to_pem(key_bytes, pve, out llave_pem);
            if (ret != "") {
                return "@@ERR abrir llave " + ret;
            }
            if (llave_pem == "") {
                return "@@ERR abrir llave(2)";
            }
            byte[] sello_bytes = null;
            ret = sellar256_pem(cad1, llave_pem, out sello_bytes);
            if (ret != "") {
                return "@@ERR sellarPem " + ret;
            }
            try {
                sello = Convert.ToBase64String(sello_bytes);
            } catch (Exception e) {
                return "@@ERR sello B64: " + e.ToString();
            }
            return "";
        }

        /// <summary>
        /// Signs raw bytes with a PEM key through OpenSSL (BIO, RSA.FromPrivateKey, SHA-256
        /// MessageDigestContext.Sign) and returns the raw signature bytes, not base64.
        /// </summary>
        public static string sellar256_pem(byte[] cadena, string llave_pem, out byte[] sello) {
            sello = null;
            if (cadena == null || cadena.Length < 1) {
                return "@@ cadena vacia";
            }
            if (llave_pem == "") {
                return "@@ no hay llave";
            }
            try {
                OpenSSL.Core.BIO b2 = new OpenSSL.Core.BIO(llave_pem);
                OpenSSL.Crypto.RSA rsa = OpenSSL.Crypto.RSA.FromPrivateKey(b2);
                OpenSSL.Crypto.CryptoKey e_key = new OpenSSL.Crypto.CryptoKey(rsa);
                OpenSSL.Crypto.MessageDigest md = OpenSSL.Crypto.MessageDigest.SHA256;
                OpenSSL.Crypto.MessageDigestContext md_ctx = new OpenSSL.Crypto.MessageDigestContext(md);
                sello = md_ctx.Sign(cadena, e_key);
                return "";
            } catch (Exception e) {
                return "@@ERR 1547 SignOssl  " + e.Message;
            }
        }

        public static string sella1(byte[] data_bytes, byte[] key_bytes, string pve, out string sello) {
            sello = "";
            string ret1 = "";
            string pem_str = "";
            try {
                ret1 = key_to_pem(key_bytes, pve, out pem_str);
                if (ret1 != "" || pem_str == "") {
                    return "@ERROR " + ret1;
                }
                OpenSSL.Core.BIO b2 = new OpenSSL.Core.BIO(Encoding.Default.GetBytes(pem_str));
                OpenSSL.Crypto.RSA rsa = OpenSSL.Crypto.RSA.FromPrivateKey(b2);
                OpenSSL.Crypto.CryptoKey e_key = new OpenSSL.Crypto.CryptoKey(rsa);
                OpenSSL.Crypto.MessageDigest md = OpenSSL.Crypto.MessageDigest.SHA256;
                OpenSSL.Crypto.MessageDigestContext md_ctx = new OpenSSL.Crypto.MessageDigestContext(md);
                //
                // Ya puedo Sellar
                //
                byte[] sello_bytes = md_ctx.Sign(data_bytes, e_key);
                sello = Convert.ToBase64String(sello_bytes);
                return "";
            } catch (Exception e) {
                return "@ERROR " + e.Message;
            }
        }

        public static string sellar2(string cadena_orig, string cve_priv_b64, string pve, out string sello) {
            sello = "";
            if (cadena_orig == "" || cadena_orig == "|||" || cadena_orig == "||||") {
                return "@no hay bytes";
            }
            if (cve_priv_b64 == "") {
                return "@no hay clave privada";
            }
            byte[] pkey1 = null;
            byte[] cad1 = null;
            try {
                pkey1 = Convert.FromBase64String(cve_priv_b64);
                cad1 = Encoding.UTF8.GetBytes(cadena_orig);
            } catch (Exception e) {
                return "@Error UTF8: " + e.ToString();
            }
            return sella1(cad1, pkey1, pve, out sello);
        }
        /// <summary>
        /// Same checks as the string overload, except the key must be longer than 500 bytes; both
        /// end in sella1.
        /// </summary>
        public static string sellar2(string cadena_orig, byte[] key_bytes, string pve, out string sello) {
            sello = "";
            if (cadena_orig == "" || cadena_orig == "|||" || cadena_orig == "||||") {
                return "@no hay bytes";
            }
            if (key_bytes == null || key_bytes.Length <= 500) {
                return "@no hay clave privada";
            }
            byte[] cad1 = null;
            try {
                cad1 = Encoding.UTF8.GetBytes(cadena_orig);
                if (cad1 == null || cad1.Length == 0) {
                    return "@Error crear UT8";
                }
            } catch (Exception e) {
                return "@Error UTF8: " + e.ToString();
            }
            return sella1(cad1, key_bytes, pve, out sello);
        }

        /// <summary>
        /// .NET path: loads an XML private key (as key_to_xml produces) into
        /// RSACryptoServiceProvider and signs with SignData and SHA-256, which uses PKCS#1 v1.5
        /// padding; the base64 result goes into sello.
        /// </summary>
        public static string sellar3(string cadena_orig, string cve_priv_xml, out string sello) {
            sello = "";
            if (cadena_orig == "" || cadena_orig == "|||" || cadena_orig == "||||") {
                return "@no hay bytes";
            }
            if (cve_priv_xml == "") {
                return "@no hay clave privada";
            }
            string ret1 = "";
            byte[] cad1 = null;
            try {
                cad1 = Encoding.UTF8.GetBytes(cadena_orig);
                if (cad1 == null || cad1.Length == 0) {
                    return "@Error crear UT8";
                }
            } catch (Exception e) {
                return "@Error UTF8: " + e.ToString();
            }
            try {
                RSACryptoServiceProvider rsa = new RSACryptoServiceProvider();
                rsa.FromXmlString(cve_priv_xml);
                byte[] cip_bytes = rsa.SignData(cad1, new SHA256CryptoServiceProvider());
                if (cip_bytes == null || cip_bytes.Length == 0) {
                    return "@Error no pudo Encriptar Cadena Original(1)";
                }
                ret1 = Convert.ToBase64String(cip_bytes);
                if (ret1 == null || ret1.Length <= 0) {
                    return "@Error no pudo Encriptar Cadena Original(2)";
                }
            } catch (Exception e) {
                return "@Error 1543: " + e.Message;
            }
            sello = ret1;
            return "";
        }

        public static string sellar_pem(string cadena_orig, string llave_pem, out string sello) {
            sello = "";
            try {
                OpenSSL.Core.BIO b2 = new OpenSSL.Core.BIO(llave_pem);
                OpenSSL.Crypto.RSA rsa = OpenSSL.Crypto.RSA.FromPrivateKey(b2);
                OpenSSL.Crypto.CryptoKey e_key = new OpenSSL.Crypto.CryptoKey(rsa);
                OpenSSL.Crypto.MessageDigest md = OpenSSL.Crypto.MessageDigest.SHA256;
                OpenSSL.Crypto.MessageDigestContext md_ctx = new OpenSSL.Crypto.MessageDigestContext(md);
                byte[] cip_bytes = md_ctx.Sign(Encoding.UTF8.GetBytes(cadena_orig), e_key);
                string ret1 = Convert.ToBase64String(cip_bytes);
                if (ret1 == null || ret1.Length <= 0) {
                    return "@Error no pudo Encriptar Cadena Original(2)";
                }
                sello = ret1;
                return "";
            } catch (Exception e) {
                return "@ERROR 1547 SignOssl  " + e.Message;
            }
        }

        //
        // Firma Cadena con la llave PEM
        //
        public static string sellar_ssl(string cadena_orig, string llave_pem, out string sello) {
            // Another name for sellar_pem, with the same results.
            return sellar_pem(cadena_orig, llave_pem, out sello);
        }

        public static string sellar_pem3(byte[] cadena, string llave_pem, out byte[] sello) {
            sello = null;
            try {
                OpenSSL.Core.BIO b2 = new OpenSSL.Core.BIO(llave_pem);
                OpenSSL.Crypto.RSA rsa = OpenSSL.Crypto.RSA.FromPrivateKey(b2);
                OpenSSL.Crypto.CryptoKey e_key = new OpenSSL.Crypto.CryptoKey(rsa);
                OpenSSL.Crypto.MessageDigest md = OpenSSL.Crypto.MessageDigest.SHA256;
                OpenSSL.Crypto.MessageDigestContext md_ctx = new OpenSSL.Crypto.MessageDigestContext(md);
                sello = md_ctx.Sign(cadena, e_key);
                return "";
            } catch (Exception e) {
                return "@ERROR 1547 SignOssl  " + e.Message;
            }
        }

        //-------------- Verifica Cadena Sello
        public static bool Verifica(string public_key_xml, string sello_orig, byte[] cadena_ut8, out string err) {
            err = "";
            bool result1 = false;
            try {
                byte[] sello_bytes = Convert.FromBase64String(sello_orig);
                RSACryptoServiceProvider rsa = new RSACryptoServiceProvider();
                rsa.FromXmlString(public_key_xml);
                return rsa.VerifyData(cadena_ut8, CryptoConfig.MapNameToOID("SHA256"), sello_bytes);
            } catch (Exception e) {
                err = "Error 3003g: " + e.ToString();
                return false;
            }
        }

        /// <summary>
        /// The cast to RSACryptoServiceProvider throws when the certificate key is exposed as
        /// another class; that is caught like any other error and gives false with err set.
        /// </summary>
        public static bool VerificaRSA(byte[] certBytes, string sello_orig, byte[] cadena_ut8, out string err) {
            err = "";
            try {
                byte[] sello_bytes = Convert.FromBase64String(sello_orig);
                X509Certificate2 cert = new X509Certificate2(certBytes);
                RSACryptoServiceProvider rsaObject = (RSACryptoServiceProvider)cert.PublicKey.Key;
                return rsaObject.VerifyData(cadena_ut8, "SHA256", sello_bytes);
            } catch (Exception e) {
                err = e.Message;
                return false;
            }
        }
        //
        // Usar el Sello de OpenSSL
        //
        public static bool VerificaOpenSSL(byte[] certBytes, string sello_orig, byte[] cadena_ut8, out string err) {
            err = "";
            try {
                byte[] sello_bytes = Convert.FromBase64String(sello_orig);
                OpenSSL.Crypto.MessageDigestContext md_ctx = new OpenSSL.Crypto.MessageDigestContext(OpenSSL.Crypto.MessageDigest.SHA256);
                OpenSSL.Core.BIO b2 = new OpenSSL.Core.BIO(certBytes);
                OpenSSL.X509.X509Certificate cert = OpenSSL.X509.X509Certificate.FromDER(b2);
                md_ctx.Init();
                md_ctx.Update(cadena_ut8);
                return md_ctx.VerifyFinal(sello_bytes, cert.PublicKey);
            } catch (Exception e) {
                err = e.Message;
                return false;
            }
        }

        /// <summary>
        /// Same steps and result as VerificaOpenSSL, with SHA-256 on both.
        /// </summary>
        public static bool Verifica256OpenSSL(byte[] certBytes, string sello_orig, byte[] cadena_ut8, out string err) {
            err = "";
            try {
                byte[] sello_bytes = Convert.FromBase64String(sello_orig);
                OpenSSL.Crypto.MessageDigestContext md_ctx = new OpenSSL.Crypto.MessageDigestContext(OpenSSL.Crypto.MessageDigest.SHA256);
                OpenSSL.Core.BIO b2 = new OpenSSL.Core.BIO(certBytes);
                OpenSSL.X509.X509Certificate cert = OpenSSL.X509.X509Certificate.FromDER(b2);
                md_ctx.Init();
                md_ctx.Update(cadena_ut8);
                return md_ctx.VerifyFinal(sello_bytes, cert.PublicKey);
            } catch (Exception e) {
                err = e.Message;
                return false;
            }
        }
    }
}
