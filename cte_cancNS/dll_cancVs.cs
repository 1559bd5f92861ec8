/*
 * Sends cancellation requests to a remote HTTP service and reports the outcome through three out
 * parameters: a numeric code, a message and the response body as the acknowledgement. The public
 * methods of cte_canc check the user, password and type before any network call, and the XML path
 * also checks the document. The two UUID methods build a newline-separated KEY=value text body and
 * post it to /cancela3/cancelarUuid through TxmH.ws2. cancelarPorXML posts the raw XML bytes to
 * /cancela3/cancelarXml through TxmH.wsX, with credentials in headers. Every URL starts with the
 * shared static host field.
 */
using System;
using System.IO;
using System.Net;
using lib_q;
using System.Text;

namespace cte_cancNS
{
    public class cte_canc 
    {
        /// <summary>
        /// Static and writable, so changing it redirects every later call from all three entry
        /// points.
        /// </summary>
        public static string host = "https://cancela.example";

        public static void cancelarPorUUIDconCSD(string tipo2, string usr_ws, string pwd_ws,
                string rfcEmisor, string uuid, string pve, string b64Key, string b64Cert,
                string emailE, string emailR, out int codigo, out string mensaje, out string acuse)
        {
            // Out parameters must be assigned on every return path; each early return below
            // replaces these defaults with its own code.
            codigo = 999;
            mensaje = "";
            acuse = "";
            
            // Only user names of 12 or 13 characters pass, and only if Q.checkForSQLInjection
            // returns false. A null user name throws at .Length. This check runs first, so a bad
            // user reports 801 even when the password is also empty.
            if(usr_ws.Length < 12 || usr_ws.Length > 13 || Q.checkForSQLInjection(usr_ws))
            {
                codigo = 801;   // usr/pass incorrecto
                mensaje = "801  Error Usuario/Password Invalido";
                return;
            }
            // Only the empty string is rejected here; null is not caught by this comparison.
            if(pwd_ws == "")
            {
                codigo = 802;   // usr/pass incorrecto
                mensaje = "802  Error usuario/password invalido";
                return;
            }
            // The match is exact and case-sensitive, so "CFDI3.2" falls into the default branch
            // with code 803.
            switch (tipo2)
            {
                case "cfdi3.2":
                    break;
                case "reten1.0":
                    break;
                default:
                    codigo = 803;   // tipo incorrecto
                    mensaje = "803  Error usuario/password invalido";
                    return;
            }

            // Line feed (char 10) alone, with no carriage return, ends each KEY=value pair.
            string nl            = "" + (char)10;
            // The service reads these keys by their literal text, so each must stay exactly as
            // written, including the space in "RFC =". ACUS=SI is always sent.
            string pars          = "USER=" + usr_ws       + nl + "PWDW=" + pwd_ws + nl
                                 + "RFC =" + rfcEmisor    + nl + "UUID=" + uuid   + nl
                                 + "PWDK=" + pve          + nl
                                 + "KEYF=" + b64Key       + nl + "CERT=" + b64Cert + nl
                                 + "TIPO=" + tipo2        + nl + "ACUS=SI" + nl;
            if(emailE != "") { pars = pars + "EMAILE=" + emailE + nl; }
            // EMAILR is the last pair and gets no trailing line feed. When both emails are empty,
            // the body ends with the line feed after ACUS=SI.
            if(emailR != "") { pars = pars + "EMAILR=" + emailR; }

            string cod;
            bool r = TxmH.ws2(host + "/cancela3/cancelarUuid", pars, out cod, out mensaje, out acuse);
            // A true result gives 0 whatever cod holds; otherwise the code comes from Q.toi(cod),
            // for example "998" after a non-200 status.
            if (r) { codigo = 0; } else { codigo = Q.toi(cod); };
        }

        /// <summary>
        /// Same checks and flow as the CSD variant, but one PFX=... pair replaces the KEYF and CERT
        /// pairs.
        /// </summary>
        public static void cancelarPorUUIDconPFX(string tipo2, string usr_ws, string pwd_ws,
                string rfcEmisor, string uuid, string pve, string b64Pfx,  
                string emailE, string emailR, out int codigo, out string mensaje, out string acuse)
        {
            codigo = 999;
            mensaje = "";
            acuse = "";
            
            if(usr_ws.Length < 12 || usr_ws.Length > 13 || Q.checkForSQLInjection(usr_ws))
            {
                codigo = 801;   // usr/pass incorrecto
                mensaje = "801  Error Usuario/Password Invalido";
                return;
            }
            if(pwd_ws == "")
            {
                codigo = 802;   // usr/pass incorrecto
                mensaje = "802  Error usuario/password invalido";
                return;
            }
            switch (tipo2)
            {
                case "cfdi3.2":
                    break;
                case "reten1.0":
                    break;
                default:
                    codigo = 803;   // tipo incorrecto
                    mensaje = "803  Error usuario/password invalido";
                    return;
            }

            string nl            = "" + (char)10;
            string pars          = "USER=" + usr_ws       + nl + "PWDW=" + pwd_ws + nl
                                 + "RFC =" + rfcEmisor    + nl + "UUID=" + uuid   + nl
                                 + "PWDK=" + pve          + nl
                                 + "PFX="  + b64Pfx       + nl
                                 + "TIPO=" + tipo2        + nl + "ACUS=SI" + nl;
            if(emailE != "") { pars = pars + "EMAILE=" + emailE + nl; }
            if(emailR != "") { pars = pars + "EMAILR=" + emailR; }

            string cod;
            bool r = TxmH.ws2(host + "/cancela3/cancelarUuid", pars, out cod, out mensaje, out acuse);
            if (r) { codigo = 0; } else { codigo = Q.toi(cod); };
        }

        public static void cancelarPorXML(string tipo2, string usr_ws, string pwd_ws,        
                                byte[] xml_canc, string emailEmisor, string emailReceptor,
                                    out int codigo, out string mensaje, out string acuse)
        {
            codigo = 999;
            mensaje = "";
            acuse = "";

            if(usr_ws.Length < 12 || usr_ws.Length > 13 || Q.checkForSQLInjection(usr_ws))
            {
                codigo = 801;   // usr/pass incorrecto
                mensaje = "801  Error Usuario/Password Invalido";
                return;
            }
            if(pwd_ws == "")
            {
                codigo = 802;   // usr/pass incorrecto
                mensaje = "802  Error usuario/password invalido";
                return;
            }
            // A null array or one under 200 bytes gets 811. This runs before the type check, so a
            // short XML with a bad type reports 811, not 803.
            if(xml_canc==null || xml_canc.Length < 200)
            {
                codigo = 811;   // sin xml
                mensaje = "811 Contenido XML vacio";
                return;
            }

            switch (tipo2)
            {
                case "cfdi3.2":
                    break;
                case "reten1.0":
                    break;
                default:
                    codigo = 803;   // tipo incorrecto
                    mensaje = "803  Error usuario/password invalido";
                    return;
            }

            // wsX overwrites this value because it is an out argument.
            string cod = "000";
            bool r = TxmH.wsX(host, usr_ws, pwd_ws, tipo2, xml_canc, emailEmisor,
                                emailReceptor, out cod, out mensaje, out acuse);
            if (r) { codigo = 0; } else { codigo = Q.toi(cod); };
        }

    }

    /// <summary>
    /// HTTP transport shared by the entry points. Both methods return true only when the status is
    /// 200 and the codigo response header gives 0 through Q.toi.
    /// </summary>
    public class TxmH
    {
        public static bool ws2(string url1, string txt, 
                out string codigo, out string errMsg, out string acuse)
        {
            codigo = "999";
            errMsg = "";
            acuse = "";
            HttpWebRequest req = null;
            HttpWebResponse rsp = null;
            // Every call writes its target URL to the console.
            Console.WriteLine(url1);
            try
            {
                byte[] stream0 = Encoding.UTF8.GetBytes(txt);
                req = (HttpWebRequest)WebRequest.Create(url1);
                req.Method = "POST";
                req.ContentType = "text/plain";
                req.Timeout = 60000;
                // The length is the UTF-8 byte count, not the character count; "é" adds two bytes
                // but is one char.
                req.ContentLength = stream0.Length;
                Stream stream = req.GetRequestStream();
                stream.Write(stream0, 0, stream0.Length);
                stream.Close();
                rsp = (HttpWebResponse)req.GetResponse();
                HttpStatusCode sc = rsp.StatusCode;
                // HttpWebRequest.GetResponse throws WebException for 4xx and 5xx statuses, so
                // those end in the catch with 003. This branch covers other non-200 statuses such
                // as 204.
                if (sc != HttpStatusCode.OK)
                {
                    codigo = "998";
                    errMsg = "Error HTTP " + sc;
                    return false;
                }
                Stream strI = rsp.GetResponseStream();
                StreamReader srd = new StreamReader(strI);
                acuse = srd.ReadToEnd();
                srd.Close();

                // A 200 response without a codigo header, or with an empty one, yields 991 and
                // false, even though the body is kept in acuse.
                if (String.IsNullOrEmpty(rsp.GetResponseHeader("codigo"))) { codigo = "991"; }
                else { codigo = rsp.GetResponseHeader("codigo") ; };
                // The errmsg header replaces the message only when present; otherwise the message
                // stays empty.
                if (rsp.GetResponseHeader("errmsg") != null) { errMsg = rsp.GetResponseHeader("errmsg") ; };
                if (Q.toi(codigo) == 0) { return true; }
                return false; 
            }
            catch (Exception e)
            {
                // Any failure (DNS, timeout after 60000 ms, HTTP error, stream error) becomes 003.
                // The message includes the URL, and acuse is cleared even if the body had already
                // been read.
                codigo = "003";
                errMsg = "Error CANC TXM " + url1 + "   err=" + e.Message;
                acuse = "";
                return false;
            }
        }

        /// <summary>
        /// The body is the XML bytes as given, not re-encoded. User, password, type and optional
        /// emails travel as request headers, and the URL is built here from the host argument.
        /// </summary>
        public static bool wsX(string host, string usr_ws, string pwd_ws, 
            string tipo1, byte[] xml1, string emailEmisor, string emailReceptor,
            out string codigo, out string errMsg, out string acuse)
        {
            codigo = "999";
            errMsg = "";
            acuse = "";
            HttpWebRequest req = null;
            HttpWebResponse rsp = null;
            string url = host + "/cancela3/cancelarXml";
            Console.WriteLine(url);
            try
            {
                req = (HttpWebRequest)WebRequest.Create(url);
                req.Method = "POST";
                req.ContentType = "text/plain";
                req.Timeout = 60000;
                // The length is taken straight from the array, so it matches the bytes written
                // below.
                req.ContentLength = xml1.Length;
                req.Headers.Add("usrws", usr_ws);
                req.Headers.Add("pwdws", pwd_ws);
                req.Headers.Add("tipo",  tipo1);
                // Empty email strings add no header at all rather than an empty one.
                if (emailEmisor != "")   { req.Headers.Add("emaile", emailEmisor); };
                if (emailReceptor != "") { req.Headers.Add("emailr", emailReceptor); };
                Stream stream = req.GetRequestStream();
                stream.Write(xml1, 0, xml1.Length);
                stream.Close();
                rsp = (HttpWebResponse)req.GetResponse();
                HttpStatusCode sc = rsp.StatusCode;
                if (sc != HttpStatusCode.OK)
                {
                    codigo = "998";
                    errMsg = "Error HTTP " + sc;
                    return false;
                }
                Stream strI = rsp.GetResponseStream();
                StreamReader srd = new StreamReader(strI);
                acuse = srd.ReadToEnd();
                srd.Close();

                if (String.IsNullOrEmpty(rsp.GetResponseHeader("codigo"))) { codigo = "991"; }
                else { codigo = rsp.GetResponseHeader("codigo") ; };
                if (rsp.GetResponseHeader("errmsg") != null) { errMsg = rsp.GetResponseHeader("errmsg") ; };
                if (Q.toi(codigo) == 0) { return true; }
                return false; 
            }
            catch (Exception e)
            {
                codigo = "003";
                errMsg = "Error CANC TXM " + url + "   err=" + e.Message;
                acuse = "";
                return false;
            }
        }
    }
}
