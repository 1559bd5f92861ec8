/*
 * Checks the user, password and type, packs a cancellation request into newline-separated
 * KEY=VALUE text and sends it through H5.ws2 to a host built from host2. The integer codigo ends
 * as a local code when a check stops early, as 0 on success, or as lib_q.Q.toi of ws2's code on
 * failure.
 */
using System.Net;

namespace CancelarListaNomina.Clases
{
    public class cte_canc
    {
        public static void cancelarPorUUIDconCSD(string tipo2, string usr_ws, string pwd_ws, string rfcEmisor, string uuid, string pve,
           string b64Key, string b64Cert, string emailE, string emailR, string rfcR, string total, string tipoC, string motivo, string uuidRel,
           string host2, out int codigo, out string mensaje, out string acuse)
        {            
            // host2 becomes the first label of the host name, so Program's value cancela or
            // pruebas chooses which server receives the request.
            string host = "https://" + host2 + ".cancelacion.example";
            System.Net.ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
            codigo = 999;
            mensaje = "";
            acuse = "";
            // Only users of 12 or 13 characters pass, and a true result from
            // lib_q.Q.checkForSQLInjection rejects the user too; Program accepts longer users, so
            // a 14-character user is stopped here with 801.
            if ((usr_ws.Length < 12 || usr_ws.Length > 13) || lib_q.Q.checkForSQLInjection(usr_ws))
            {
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
            // The null test runs first so the comparisons never see null; only the exact lowercase
            // values cfdi and reten pass.
            if (tipo2 == null || (tipo2 != "cfdi" && tipo2 != "reten"))
            {
                codigo = 4;
                mensaje = "004  tipo no es cfdi o reten";
                return;
            }
            string sep = "\n";
            // The ten fields here are always sent, even when empty, with ACUS=SI fixed; the
            // optional ones below are appended only when not the empty string.
            string ss = "USER=" + usr_ws + sep +
                   "PWDW=" + pwd_ws + sep +
                   "RFCE=" + rfcEmisor + sep +
                   "UUID=" + uuid + sep +
                   "PWDK=" + pve + sep +
                   "KEYF=" + b64Key + sep +
                   "CERT=" + b64Cert + sep +
                   "TIPO1=" + tipo2 + sep +
                   "MOTIVO=" + motivo + sep +
                   "ACUS=SI" + sep;
            if (uuidRel != "")
            {
                ss += "UUIDREL=" + uuidRel + sep;
            }
            if (emailE != "")
            {
                ss += "EMAILE=" + emailE + sep;
            }
            if (emailR != "")
            {
                ss += "EMAILR=" + emailR + sep;
            }
            if (rfcR != "")
            {
                ss += "RFCR=" + rfcR + sep;
            }
            if (total != "")
            {
                ss += "TOTAL=" + total + sep;
            }
            if (tipoC != "")
            {
                ss += "TIPOC=" + tipoC + sep;
            }

            string cod = "";
            // mensaje and acuse are filled directly by ws2, so they carry its error text and the
            // receipt body as received.
            if (!H5.ws2(host + "/cancela4/cancelarUuid", ss, out cod, out mensaje, out acuse))
            {
                codigo = lib_q.Q.toi(cod);                 
            }
            else
            {
                codigo = 0;
            }
            return;
        }


    }
}
