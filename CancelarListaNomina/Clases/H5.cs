/*
 * Posts cancellation requests over HTTPS and turns the service's reply into a result code, a
 * message and receipt text. Both methods follow the same path: force TLS 1.2, send a text/plain
 * POST, reject any status other than 200, read the body as the receipt, then take the code from
 * the codigo response header and the message from errmsg. Each method reports through three out
 * values and returns true only when lib_q.Q.toi returns 0 for the code. Codes set locally are 999
 * before any work, 998 for a non-200 status, 991 for a missing codigo header and 003 for any
 * exception.
 */
using System;
using System.IO;
using System.Net;
using System.Text;

namespace CancelarListaNomina.Clases
{
    public class H5
    {
        /// <summary>
        /// Sends txt unchanged as the body to url1; cte_canc.cancelarPorUUIDconCSD calls it with
        /// newline-separated KEY=VALUE text and the /cancela4/cancelarUuid path.
        /// </summary>
        public static bool ws2(string url1, string txt, out string codigo, out string errMsg, out string acuse)
        {
            // This setting is process-wide, so it also applies to every later request the program
            // makes.
            System.Net.ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
            codigo = "999";
            errMsg = "";
            acuse = "";
            Console.WriteLine(url1);
            try
            {
                byte[] b = System.Text.Encoding.UTF8.GetBytes(txt);
                HttpWebRequest webRequest = (HttpWebRequest)System.Net.WebRequest.Create(url1);
                webRequest.Method = "POST";
                webRequest.ContentType = "text/plain";
                webRequest.Timeout = (60000);                                        //60 segundos
                // The length comes from the UTF-8 bytes, not from txt.Length, so multi-byte
                // characters such as accented letters are counted correctly.
                webRequest.ContentLength = b.Length;
                System.IO.Stream stream = webRequest.GetRequestStream();
                stream.Write(b, 0, b.Length);
                stream.Close();
                // GetResponse throws WebException for error statuses such as 404 or 500, so those
                // reach the catch and yield 003; the check below only sees non-200 successes such
                // as 201.
                HttpWebResponse response1 = (HttpWebResponse)webRequest.GetResponse();
                System.Net.HttpStatusCode status_code = response1.StatusCode;
                if (status_code != System.Net.HttpStatusCode.OK)
                {                   
                    codigo = "998";
                    errMsg = "Error HTTP " + status_code.ToString();
                    return false;
                }                
                System.IO.StreamReader sr = new StreamReader(response1.GetResponseStream());
                acuse = sr.ReadToEnd();
                sr.Close();
                // A 200 reply without a codigo header becomes 991, so success needs a header value
                // for which lib_q.Q.toi returns 0.
                if (string.IsNullOrEmpty(response1.GetResponseHeader("codigo")))
                {
                    codigo = "991";
                }
                else
                {
                    codigo = response1.GetResponseHeader("codigo");
                }
                if (response1.GetResponseHeader("errmsg") != null)
                {
                    errMsg = response1.GetResponseHeader("errmsg");
                }
                if (lib_q.Q.toi(codigo) == 0)
                {
                    return true;
                }
                return false;
            }
            catch (Exception ex)
            {
                // Timeouts, connection and TLS errors and error statuses all end here; acuse is
                // reset in case the body was already read when the exception came.
                codigo = "003";
                errMsg = "Error CANC TXM " + url1 + "   err=" + ex.Message;
                acuse = "";
                return false;
            }
        }

        /// <summary>
        /// Posts the raw xml1 bytes to host + /cancela4/cancelarXml, sending user, password and
        /// type as request headers rather than in the body; each of the five optional headers is
        /// added only when its value is not the empty string.
        /// </summary>
        public static bool wsX(string host, string usr_ws, string pwd_ws, string tipo1, byte[] xml1, string emailEmisor,string emailReceptor,string rfcR,string total, string tipoC,out string codigo, out string errMsg, out string acuse)
        {
            System.Net.ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
            codigo = "999";
            errMsg = "";            
            acuse = "";
            string url1 = host + "/cancela4/cancelarXml";
            Console.WriteLine(url1);
            try
            {                
                HttpWebRequest webRequest = (HttpWebRequest)System.Net.WebRequest.Create(url1);
                webRequest.Method = "POST";
                webRequest.ContentType = "text/plain";
                webRequest.Timeout =(60000);                                        //60 segundos
                // xml1 is written as given, so its byte length is the content length; a null xml1
                // throws here and ends in the 003 path.
                webRequest.ContentLength = xml1.Length;
                webRequest.Headers.Add("usrws", usr_ws);
                webRequest.Headers.Add("pwdws", pwd_ws);
                webRequest.Headers.Add("tipo", tipo1);
                if (emailEmisor != "")
                {
                    webRequest.Headers.Add("emaile", emailEmisor);
                }
                if (emailReceptor != "")
                {
                    webRequest.Headers.Add("emailr", emailReceptor);
                }
                if (rfcR != "")
                {
                    webRequest.Headers.Add("rfcr", rfcR);
                }
                if (total != "")
                {
                    webRequest.Headers.Add("total", total);
                }
                if (tipoC != "")
                {
                    webRequest.Headers.Add("tipoc", tipoC);
                }                
                System.IO.Stream stream = webRequest.GetRequestStream();
                stream.Write(xml1, 0, xml1.Length);                
                stream.Close();   
                HttpWebResponse response1 = (HttpWebResponse)webRequest.GetResponse();
                System.Net.HttpStatusCode status_code = response1.StatusCode;
                if (status_code != System.Net.HttpStatusCode.OK)
                {                   
                    codigo = "998";
                    errMsg = "Error HTTP " + status_code.ToString();
                    return false;
                }                
                System.IO.StreamReader sr = new StreamReader(response1.GetResponseStream());
                acuse = sr.ReadToEnd();                
                sr.Close();
                if (string.IsNullOrEmpty(response1.GetResponseHeader("codigo")))
                {
                    codigo = "991";
                }
                else
                {
                    codigo = response1.GetResponseHeader("codigo");
                }
                if (response1.GetResponseHeader("errmsg") != null)
                {
                    errMsg = response1.GetResponseHeader("errmsg");
                }
                // Same rule as ws2: a body alone never counts, only a code for which lib_q.Q.toi
                // returns 0.
                if (lib_q.Q.toi(codigo) == 0)
                {
                    return true;
                }
                return false;
            }
            catch (Exception ex)
            {
                codigo = "003";
                errMsg = "Error CANC TXM " + url1 + "   err=" + ex.Message;
                acuse = "";
                return false;
            }                   
        }
    }    
}
