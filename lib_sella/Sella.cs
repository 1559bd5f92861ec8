using System;
using System.Text;
using System.Security.Cryptography;

namespace lib_sella
{
    /// <summary>
    /// Every method returns error text, with "" meaning success, and gives its result through an
    /// out parameter. Callers check the returned text, not the out value.
    /// </summary>
    public class Sella
    {
        //lllamado a Sellar desde Binarios, especificar la clave privada, el password y
        //se regresa el sello
        public static string sellar256_key(string cadena_orig, byte[] key_bytes, string pve, out string sello)
        {
            // The out value is set first so it is "" on every early error return.
            sello = "";
            //Los bytes del xml
            byte[] bytes_orig = null;
            // "|||" and "||||" are treated like an empty string, as pipe-delimited text with no
            // fields. Any other pipe pattern, or null, gets past this check.
            if (cadena_orig == "" || cadena_orig == "|||" || cadena_orig == "||||")
                return "@@no hay cadena";
            // Key files under 700 bytes are rejected before decryption is tried; sellar2 uses 500
            // as its limit for the same check.
            if (key_bytes == null || key_bytes.Length < 700)
                return "@@no hay KEY";

            if (pve == "")
                return "@@No hay password key";
            //Cadena UTF_8    ------------------------
            try
            {
                bytes_orig = System.Text.Encoding.UTF8.GetBytes(cadena_orig);
            }
            catch (Exception e)
            {
                return "@@ERR cadena: " + e.ToString();
            }
            //abrir llave ------------------
            string llave_pem = "", res_key = "";
            // key_to_pem decrypts the key bytes with the password and fills llave_pem by ref; a
            // non-empty return means failure.
            res_key = sellaTimbra40.Clases.lib_sella.key_to_pem(key_bytes, pve, out llave_pem);
            if (res_key != "")
                return "@@ERR abrir llave " + res_key;

            if (llave_pem == "")
                return "@@ERR abrir llave(2)";

            //Sellar Cadena ------------------
            byte[] bytes_sellados = null;

            // Unlike sellar2 and sellar_pem, this path signs with SHA-256.
            res_key = Sella.sellar256_pem(bytes_orig, llave_pem, out bytes_sellados);
            if (res_key != "")
                return "@@ERR sellarPem " + res_key;

            //Sello a INb64-------------------
            try
            {
                sello = System.Convert.ToBase64String(bytes_sellados);
            }
            catch (Exception e )
            {
                return "@@ERR sello B64: " + e.ToString();
            }
            
            return "";
        }

        //Genera el sello con SHA256
        //requiere los bytes de la cadena
        //requiere la llave como un string PEM
        //regresa el sello como bytes
        public static string sellar256_pem(byte[] cadena, string llave_pem, out byte[] sello)
        {
            sello = null;
            // An empty byte array is rejected here; sellar_pem3 has no such check and signs
            // whatever it is given.
            if (cadena == null || cadena.Length < 1)
                return "@@ cadena vacia";

            if (llave_pem == "")
                return "@@ no hay llave";


            try
            {
                //OPENSSL -----------------------------
                
                OpenSSL.Core.BIO key_bio = new OpenSSL.Core.BIO(llave_pem);
                OpenSSL.Crypto.RSA rsa = OpenSSL.Crypto.RSA.FromPrivateKey(key_bio);
                OpenSSL.Crypto.CryptoKey crypto_key = new OpenSSL.Crypto.CryptoKey(rsa);
                // SHA-256 digest with RSA: for a 2048-bit key the signature is 256 bytes, which
                // Base64 turns into 344 characters.
                OpenSSL.Crypto.MessageDigest sha = OpenSSL.Crypto.MessageDigest.SHA256;
                OpenSSL.Crypto.MessageDigestContext mdc = new OpenSSL.Crypto.MessageDigestContext(sha);
                sello = mdc.Sign(cadena, crypto_key);
                

                return "";
            }
            catch (Exception ex)
            {
                // Any OpenSSL failure, such as a wrong PEM or a key that is not RSA, comes back as
                // text and never as an exception.
                return "@@ERR 1547 SignOssl  " + ex.Message;
            }
        }
        //Recibe la cadena Original
        //Los bytes de la llave
        //un password 
        //Devuelve el sello64 
        //si devuelve string vacio, no hubo errores
        public static string sellar2(string cadena_orig, byte[] key_bytes, string pve, out string sello)
        {
            sello = "";
            //Los bytes del xml
            byte[] bytes_orig = null;
            string result = "";
            string llave_pem = "";
            byte[] bytes_sellados = null;
            string b64_sellados;

            //revisar que exista la cadena Cadena
            if (cadena_orig == "" || cadena_orig == "|||" || cadena_orig == "||||")
                return "@no hay bytes";
            //revisar que exista la clave privada
            if (key_bytes == null||key_bytes.Length <500)
                return "@no hay clave privada";


            //Extraer los bytes de la cadena...... 
            //decimos que la cadena las guardaremoss con UTF-8
            try
            {
                //El string la convertimos a UTF8 antes de entregarla a la Funcion
                bytes_orig = System.Text.Encoding.UTF8.GetBytes(cadena_orig);
                if (bytes_orig == null || bytes_orig.Length == 0)
                {
                    return "@Error crear UT8";
                }
                //Llave privada en texto --------------------------
                result = sellaTimbra40.Clases.lib_sella.key_to_pem(key_bytes, pve, out llave_pem);
                // Failure is reported only when key_to_pem returns an error and also leaves
                // llave_pem empty; an error text with a filled PEM goes on to signing.
                if (result != "" && llave_pem == "")
                {
                    return "@ERROR " + result;
                }
                //SELLAR ----------------------------------------
                result = sellar_pem3(bytes_orig, llave_pem, out bytes_sellados);
                if (result != "")
                {
                    // The error text from sellar_pem3 is passed on as it is, with no extra prefix.
                    return result;
                }
                //Sello a base 64
                b64_sellados = Convert.ToBase64String(bytes_sellados);
                if (b64_sellados == null || b64_sellados.Length <= 0)
                {
                    //si no logro transformar a base 64
                    return "@Error no pudo Encriptar Cadena Original(2)";
                    
                }
                //Se entrega por parametro de out
                sello = b64_sellados;
            }
            catch (Exception ex)
            {
                // This catch covers every step, not just UTF-8, so the "UTF8" label can appear for
                // key or signing failures too.
                return "@Error UTF8: " + ex.ToString();
                     
            }
            return "";
        }

        //requiere la cadena original como un string
        //requiere un llave privada en formato PEM
        //dvuelve el sello  como un string  SHA1
        public static string sellar_pem(string cadena_orig, string llave_pem, out string sello)
        {

            sello = "";
            byte[] bytes_orig;
            byte[] bytes_sellados;
            try
            {
                //Extraer los bytes de la cadena...... 
                //decimos que la cadena las guardaremoss con UTF-8
                bytes_orig = System.Text.Encoding.UTF8.GetBytes(cadena_orig);
                string resultado = "";

                //Sellar Cadena ------------------
                resultado = sellar_pem3(bytes_orig, llave_pem, out bytes_sellados);
                if (resultado != "")
                {
                    return resultado;
                }

                //Sello a base 64
                //Convertimos los bytes sellados en Base 64
                string b64_sellados = Convert.ToBase64String(bytes_sellados);
                if (b64_sellados == null || b64_sellados.Length <= 0)
                {
                    //Si no pudo serializar nada se para elproceso
                    return "@Error no pudo Encriptar Cadena Original(2)";
                   
                }
                sello = b64_sellados;
                return "";
            }
            catch (Exception ex)
            {
                return "@ERROR 1543  " + ex.Message;
            }
        }

        //Genera el sello con SHA1
        //requiere los bytes de la cadena
        //requiere la llave como un string PEM
        //regresa el sello como bytes
        public static string sellar_pem3(byte[] cadena, string llave_pem, out byte[] sello)
        {
            sello = null;
            try
            {
                //OPENSSL -----------------------------

                OpenSSL.Core.BIO key_bio = new OpenSSL.Core.BIO(llave_pem);
                OpenSSL.Crypto.RSA rsa = OpenSSL.Crypto.RSA.FromPrivateKey(key_bio);
                OpenSSL.Crypto.CryptoKey crypto_key = new OpenSSL.Crypto.CryptoKey(rsa);
                // SHA-1 digest; seals made here only verify with VerificaOpenSSL, not with
                // Verifica256OpenSSL.
                OpenSSL.Crypto.MessageDigest sha = OpenSSL.Crypto.MessageDigest.SHA1;
                OpenSSL.Crypto.MessageDigestContext mdc = new OpenSSL.Crypto.MessageDigestContext(sha);
                sello = mdc.Sign(cadena, crypto_key);

              
                return "";
            }
            catch (Exception ex)
            {
                return "@ERROR 1547 SignOssl  " + ex.Message;
            }
        }
        

        //Verifica el sello correcto
        //Sello en base 64  sello_orig
        //cadena_utf en bytes
        //certificado en bytes certBytes

        public static bool VerificaOpenSSL(byte[] certBytes, string sello_orig, byte[] cadena_ut8, out string err)
        {
            err = "";
            try
            {
                byte[] clearSig;
                // Base64 that will not decode throws and ends in the catch with false.
                clearSig = System.Convert.FromBase64String(sello_orig);

                // Verification only checks against the SHA-1 digest, so it confirms seals from
                // sellar_pem3, sellar_pem and sellar2, not from sellar256_pem or sellar256_key.
                OpenSSL.Crypto.MessageDigestContext dgCtx = new OpenSSL.Crypto.MessageDigestContext(OpenSSL.Crypto.MessageDigest.SHA1);
                OpenSSL.Core.BIO mem = new OpenSSL.Core.BIO(certBytes);
                // The certificate must be DER; PEM text here fails to parse.
                OpenSSL.X509.X509Certificate x509 = OpenSSL.X509.X509Certificate.FromDER(mem);
                // Init, Update, then VerifyFinal must run in this order, so the digest covers
                // exactly cadena_ut8.
                dgCtx.Init();
                dgCtx.Update(cadena_ut8);
                // A signature mismatch returns false and leaves err empty; only an exception (bad
                // Base64, bad DER, bad key) fills err. Callers must not read an empty err as
                // success.
                return dgCtx.VerifyFinal(clearSig, x509.PublicKey);
            }
            catch (Exception ex)
            {
                err = ex.Message;
                return false;
            }
        }

         //version especial nomina 1.2
        public static bool Verifica256OpenSSL(byte[] certBytes, string sello_orig, byte[] cadena_ut8, out string err)
        {
            err = "";
            try
            {
                byte[] clearSig;
                clearSig = System.Convert.FromBase64String(sello_orig);

                // This one uses SHA-256, so it pairs with sellar256_pem and sellar256_key; a SHA-1
                // seal given here returns false and leaves err empty.
                OpenSSL.Crypto.MessageDigestContext dgCtx = new OpenSSL.Crypto.MessageDigestContext(OpenSSL.Crypto.MessageDigest.SHA256);
                OpenSSL.Core.BIO mem = new OpenSSL.Core.BIO(certBytes);
                OpenSSL.X509.X509Certificate x509 = OpenSSL.X509.X509Certificate.FromDER(mem);
                dgCtx.Init();
                dgCtx.Update(cadena_ut8);
                return dgCtx.VerifyFinal(clearSig, x509.PublicKey);
            }
            catch (Exception ex)
            {
                err = ex.Message;
                return false;
            }
        }
     
    }
}
