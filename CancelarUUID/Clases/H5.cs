/*
 * Sends a cancellation request over HTTPS as a single POST and turns the reply into a status code,
 * an error message and the response body. ws2 posts a prepared UTF-8 text body to a full URL. wsX
 * posts raw XML bytes to host plus a fixed path, and passes the credentials and optional fields as
 * request headers. Both handle the reply the same way: a non-200 status gives code 998, the body
 * becomes the acuse, the codigo and errmsg response headers supply the code and message, and any
 * exception gives code 003 with an empty acuse.
 */
using System;
using System.Text;
using System.IO;
using System.Net;
using lib_q;


namespace CancelarUUID.Clases
{


   public class H5
    {


        // Llamado por web-service puerto 443 no requiere certificados agente   
        public static bool ws2(string url1, string txt, out string codigo, out string errMsg, out string acuse)
        {
            // ServicePointManager is process-wide, so forcing TLS 1.2 here also affects every
            // later request the program makes.
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
            // The out parameters must be assigned before any return; every later path overwrites
            // codigo, so callers never receive 999.
            codigo = "999";
            errMsg = "";
            acuse = "";

            Console.WriteLine(url1);
            try
            {
                // ContentLength below comes from the UTF-8 byte count, not the string length; the
                // two differ when txt holds non-ASCII characters.
                byte[] reqByt = Encoding.UTF8.GetBytes(txt);
                HttpWebRequest req = (HttpWebRequest)HttpWebRequest.Create(url1);
                req.Method = "POST";
                req.ContentType = "text/plain";
                // The timeout is in milliseconds, so 60000 allows one minute; a timeout raises a
                // WebException that the catch turns into code 003.
                req.Timeout = 60000;
                req.ContentLength = reqByt.Length;

                // The whole body must be written and the stream closed before GetResponse, because
                // ContentLength was already fixed.
                Stream reqParms = req.GetRequestStream();
                reqParms.Write(reqByt, 0, reqByt.Length);
                reqParms.Close();

                // HttpWebRequest throws a WebException for 4xx and 5xx replies, so those end in
                // the catch with 003; the 998 branch only sees other non-200 statuses such as 201
                // or 204.
                HttpWebResponse response2 = (HttpWebResponse)req.GetResponse();

                HttpStatusCode consta1 = response2.StatusCode;


                if (consta1 != HttpStatusCode.OK)
                {
                    codigo = "998";
                    errMsg = "Error HTTP " + consta1.ToString();
                    return false;
                }


                // The body is read in full before the headers are checked, so it is returned as
                // the acuse even when the code header signals failure.
                StreamReader sr = new StreamReader(response2.GetResponseStream());

                acuse = sr.ReadToEnd();

                sr.Close();

                // A missing or empty codigo header is reported as 991.
                if (string.IsNullOrEmpty(response2.GetResponseHeader("codigo")))
                {
                    codigo = "991";  // fallo
                }
                else
                {
                    codigo = response2.GetResponseHeader("codigo");
                }

                // HttpWebResponse.GetResponseHeader returns an empty string for an absent header,
                // so errMsg is then simply left empty.
                if (response2.GetResponseHeader("errmsg") != null)
                {
                    errMsg = response2.GetResponseHeader("errmsg");

                }


                // Only a code that Q.toi turns into 0 yields true; any other code returns false
                // with acuse and errMsg still filled in.
                if (Q.toi(codigo) == 0)
                {
                    return true;
                }

                return false;

            }
            catch (Exception ex)
            {
                // Network failures, timeouts and error-status WebExceptions all collapse into 003,
                // so only the errMsg text tells them apart.
                codigo = "003";
                errMsg = "Error CANC TXM " + url1 + "   err=" + ex.Message;
                acuse = "";
                return false;
            }




        }


        // Ws cancelacion de XMl  =  5 febrero 2020


        public static bool wsX( string host, string usr_ws, string pwd_ws, string tipo1, byte[] xml1, string emailEmisor, string emailReceptor, string rfcR, string total, string tipoC, out string codigo, out string errMsg, out string acuse)
        {
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
            codigo = "999";
            errMsg = "";
            acuse = "";


            // The path is appended to host as given, so host must include the scheme; a trailing
            // slash on host would produce a double slash.
            string url1 = host + "/cancela4/cancelarXml";



            Console.WriteLine(url1);
            try
            {

                HttpWebRequest req = (HttpWebRequest)HttpWebRequest.Create(url1);
                req.Method = "POST";
                req.ContentType = "text/plain";
                req.Timeout = 60000;
                // Unlike ws2, the caller's XML bytes are sent unchanged, so ContentLength is
                // simply their length.
                req.ContentLength = xml1.Length;

                // Credentials and type travel as HTTP headers; Headers.Add throws on values with
                // control characters such as line breaks, and that ends in the catch with code
                // 003.
                req.Headers.Add("usrws", usr_ws);
                req.Headers.Add("pwdws", pwd_ws);
                req.Headers.Add("tipo", tipo1);


                // Each optional header is added only when its value is not the empty string, so
                // the server sees no header at all for blank fields.
                if (emailEmisor != "")
                {
                    req.Headers.Add("emaile", emailEmisor);

                }

                if (emailReceptor != "")
                {
                    req.Headers.Add("emailr", emailReceptor);
                }
                if (rfcR != "")
                {
                    req.Headers.Add("rfcr", rfcR);
                }

                if (total != "")
                {
                    req.Headers.Add("total", total);
                }
                if (tipoC != "")
                {
                    req.Headers.Add("tipoc", tipoC);
                }

                Stream reqParms = req.GetRequestStream();
                reqParms.Write(xml1, 0, xml1.Length);
                reqParms.Close();

                HttpWebResponse response2 = (HttpWebResponse)req.GetResponse();

                HttpStatusCode consta1 = response2.StatusCode;


                // From here on the reply is handled exactly as in ws2: 998 on a non-200 status,
                // 991 on a missing codigo header, and true only for a zero code.
                if (consta1 != HttpStatusCode.OK)
                {
                    codigo = "998";
                    errMsg = "Error HTTP " + consta1.ToString();
                    return false;
                }


                StreamReader sr = new StreamReader(response2.GetResponseStream());

                acuse = sr.ReadToEnd();

                sr.Close();

                if (string.IsNullOrEmpty(response2.GetResponseHeader("codigo")))
                {
                    codigo = "991";  // fallo
                }
                else
                {
                    codigo = response2.GetResponseHeader("codigo");
                }

                if (response2.GetResponseHeader("errmsg") != null)
                {
                    errMsg = response2.GetResponseHeader("errmsg");

                }


                if (Q.toi(codigo) == 0)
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
