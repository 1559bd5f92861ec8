/*
 * Checks the web-service user, password and document type, then builds a line-based KEY=VALUE text
 * message carrying the issuer's Base64 key and certificate. It posts that message through H5.ws2
 * to the cancelarUuid path on a host derived from host2. The remote code, message and acuse are
 * returned through the out parameters, with 0 meaning success.
 */
using System.Net;
using lib_q;
using lib_r;

namespace CancelarUUID.Clases
{
    public class cte_canc
    {




        public static void cancelarPorUUIDconCSD(string tipo2, string usr_ws, string pwd_ws, string rfcEmisor, string uuid, string pve, string b64Key, string b64Cert, string emailE, string emailR, string rfcR, string total, string tipoC, string motivo, string uuidRel, string host2,out int codigo, out string mensaje, out string acuse)
        {
            // host2 becomes the first label of the host name; the service path is appended at the
            // ws2 call.
            string url = "https://" + host2 + ".cancelacion-pac.example";
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
            // Every path sets its own code, so 999 never reaches the caller; the early validation
            // returns leave acuse empty.
            codigo = 999;
            mensaje = "";
            acuse = "";

            //  Psar los parametros de header contienen simbolos de control especiales a xml y win-service
            //  se puede sustituir con base64 pero no lo haremos por el momento

            if (usr_ws.Length < 12 || usr_ws.Length > 13 || Q.checkForSQLInjection(usr_ws))
            {
                // Reached when the user name is not 12 or 13 characters long or
                // Q.checkForSQLInjection flags it; no request is sent.
                codigo = 801;
                mensaje = "701  Error Usuario/Password Invalido";
                return;
            }
            if (pwd_ws == "")
            {
                codigo = 702;
                mensaje = "802  Error usuario/password invalido";
                return;
            }
            // Only the exact lower-case values cfdi and reten are accepted.
            if (tipo2 == null || (tipo2 != "cfdi" && tipo2 != "reten"))
            {
                codigo = 4;
                mensaje = "004  tipo no es cfdi o reten";
                return;
            }

            string srv1 = "/cancela4/cancelarUuid";
            string nl2 = "\n";

            // Each field is one newline-terminated KEY=VALUE line, so a value containing a newline
            // would split into extra lines. Key and certificate arrive already Base64-encoded,
            // which keeps each of them on one line. ACUS=SI is always sent.
            string txm =
                   "USER=" + usr_ws + nl2 +
                   "PWDW=" + pwd_ws + nl2 +
                   "RFCE=" + rfcEmisor + nl2 +
                   "UUID=" + uuid + nl2 +
                   "PWDK=" + pve + nl2 +
                   "KEYF=" + b64Key + nl2 +
                   "CERT=" + b64Cert + nl2 +
                   "TIPO1=" + tipo2 + nl2 +
                   "MOTIVO=" + motivo + nl2 +
                   "ACUS=SI" + nl2;


            // Optional lines follow the fixed ones and are added only for non-empty values.
            if (uuidRel!="")
            {
                txm += "UUIDREL=" + uuidRel + nl2;
            }
            if (emailE != "")
            {
                txm += "EMAILE=" + emailE + nl2;
            }
            if (emailR!="")
            {
                txm += "EMAILR=" + emailR + nl2;
            }
            if (rfcR != "")
            {
                txm += "RFCR=" + rfcR + nl2;
            }
            if (total != "")
            {
                txm += "TOTAL=" + total + nl2;
            }

            if (tipoC != "")
            {
                txm += "TIPOC=" + tipoC + nl2;
            }


            string c1;

            // ws2 reports its code as a string; on failure it is converted with Q.toi, and mensaje
            // and acuse were already filled by ws2.
            if (!H5.ws2(url + srv1, txm, out c1, out mensaje, out acuse))
            {
                codigo = Q.toi(c1);
                return;
            }

            // 0 is set only when ws2 returned true, which itself requires a zero code.
            codigo = 0;


        }


    }






}
