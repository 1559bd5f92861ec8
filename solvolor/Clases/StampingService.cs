/*
 * Sends an unsigned CFDI XML to a stamping HTTP service and checks the answer, reporting every
 * outcome through a numeric codigo and message instead of exceptions. timbrarV5 takes the XML as a
 * string, presets all outputs and hands UTF-8 bytes to timbrarV5Xml. timbrarV5Xml validates
 * credentials, size and email, POSTs the bytes with the credentials in headers, and reads the body
 * plus the codigo, saldo, uuid, errmsg and erremail headers. On codigo 0, timbrarV5 fills the
 * stamp fields from the returned XML and cross-checks its UUID and, for TIMBRE, its seal against
 * the request.
 */
using System;
using System.Data.SqlClient;
using System.Data;
using System.Text;
using solvolor.Clases;

using System.Xml;
using System.IO;

using System.Net;

using lib_r;
using lib_q;

namespace solvolor.Clases
{
   public class StampingService
   {
      
      public class StampingClient
        {
           /// <summary>
           /// Success is codigo 0. Any other value leaves uuid, fecha_timbre, sello_sat and
           /// serie_sat at their defaults and cadena is never filled here.
           /// </summary>
           public static void timbrarV5(string host, string usr_ws, string pwd_ws,      //PAC quien recibe la peticion
                                                 string tipo2, string xml1, string email,        //Tipo de accion (CFDI o TIMBRE), Xml disponibles en datos1 o ruta_xml y opciones como mail
                                             out int codigo, out string errMsg,            //Resultado codigo dice si 0 timbro correctamente
                                             out string xml_tim, out string cadena,        //xml_tim es XML Timbrado si codigo=0, cadena Cadena Original,
                                             out int saldo,                                //saldo de credito que tiene la empresa 
                                             out string uuid, out DateTime fecha_timbre,   //uuid, fechtimbre
                                             out string sello_sat, out string serie_sat, out string errEmail)  //Datos Timbre
           {
                // ServicePointManager is static, so this forces TLS 1.2 for every later
                // HttpWebRequest in the process, not only this call.
                System.Net.ServicePointManager.SecurityProtocol= System.Net.SecurityProtocolType.Tls12;


            string uuid2 = "";

                // Every out value gets a default first so early returns leave nothing unassigned.
                // codigo stays 999 unless the inner call overwrites it.
                xml_tim = "";
                cadena = "";
                saldo = 0;
                uuid = "";
                fecha_timbre = new DateTime(1900, 1, 1);
                sello_sat = "";
                serie_sat = "";
                codigo = 999;
                errMsg = "";
                errEmail = "";

                // uuid2 receives the uuid response header, kept apart from uuid so the two sources
                // can be compared below.
                timbrarV5Xml(host, usr_ws, pwd_ws, tipo2, Encoding.UTF8.GetBytes(xml1),
                                       email,
                                 out codigo, out errMsg, out xml_tim, out uuid2, out saldo, out errEmail);

                if (codigo != 0) return;
                uuid = R.get_xml(xml_tim, "UUID");
                fecha_timbre = R.str_dt(R.get_xml(xml_tim, "FechaTimbrado"));
                sello_sat = R.get_xml(xml_tim, "selloSAT");
                serie_sat = R.get_xml(xml_tim, "noCertificadoSAT");
                // Read from the request XML, not the response, so it can be compared with the seal
                // echoed in the stamp.
                string sellotemporal = R.get_xml(xml1,"sello"); //obtengo el sello original de la variable

                // If the service sent no uuid header, uuid2 is "" and this fails unless the
                // stamped XML also gives an empty UUID.
                if (uuid != uuid2)
                {
                    codigo = 766;
                    errMsg = "766 UUID recibida es distina a " + uuid2;
                    return;
                }
                // Only TIMBRE requests get the seal comparison. For other tipo2 values a matching
                // UUID is enough.
                if (tipo2 == "TIMBRE")
                {
                    string sellocfd = R.get_xml(xml_tim, "selloCFD");
                    if (sellocfd != sellotemporal)
                    {
                        codigo = 767;
                        errMsg = "765 Sello Original en CFDI es distinto al Sello Original del Timbre";
                        return;
                    }
                    
                }
              
            }

            /// <summary>
            /// Returns as soon as one input check fails, so only the first problem is reported. No
            /// request is sent in that case.
            /// </summary>
            public static void timbrarV5Xml(string host, string usr_ws, string pwd_ws,           //PAC quien recibe la peticion
                                            string tipo2, byte[] cfdi_sin_timbrar, string email,   //tipo de accion (TIMBRE o CFDI), xml_sin_timbrar y opciones como mail
                                                  out int codigo, out string errMsg,            //Resultado
                                                  out string xml_tim, out string uuid,          //XML Timbrado y UUID
                                                  out int saldo, out string errEmail)
            {

              System.Net.ServicePointManager.SecurityProtocol    = System.Net.SecurityProtocolType.Tls12;

                
               codigo = 999;
               errMsg = "";
               xml_tim = "";
               uuid = "";	
               saldo = 0;
               errEmail = "";


               //Datos Mínimos Usr_WS y P_WS deben de estar en la ficha de la empresa!
               if (!(usr_ws.Length >= 12 && usr_ws.Length <= 13) || Q.checkForSQLInjection(usr_ws))
               {
                  codigo = 701;
                  errMsg = "701  Error Usuario/Password Invalido";
                  return;
               }

               if (pwd_ws == "")
               {
                  codigo = 702;
                  errMsg = "702  Error usuario/password invalido";
                  return;
               }

               // Null or fewer than 200 bytes counts as empty, so a 150-byte document gives 711.
               if (cfdi_sin_timbrar == null || cfdi_sin_timbrar.Length < 200)
               {
                  codigo = 711;
                  errMsg = "711 Contenido XML vacio";
                  return;
               }

               // An empty email skips this check and the email header below.
               if (email != "")
               {
                  if (!R.valida_email(email) || Q.checkForSQLInjection(email))
                  {
                     codigo = 771;
                     errMsg = "771  Error email Invalido";
                     return;
                  }
               }

               if (host == "") host = "pruebas.timbrado.example";

               HttpWebRequest solicitud = null;
               HttpWebResponse respuesta = null;
               HttpStatusCode status_respuesta;
               StreamReader flujo;
               Stream entrada;

               string proto = "https://";
               if (host.Contains("10.1.1.")) proto = "http://";
               else
               {
                  if (!host.Contains("timbrado.example")) host += ".timbrado.example";
               }

               string truta = proto + host + "/timbre4/timbrarV5";


               // Anything thrown in here becomes 833 with the URL and the message, including the
               // 15-second timeout. HttpWebRequest also throws for 4xx and 5xx statuses, so those
               // land here rather than at 998.
               try
               {
                  solicitud = (HttpWebRequest)(HttpWebRequest.Create(truta));
                  solicitud.Method = "POST";
                  solicitud.ContentType = "text/plain";
                  solicitud.Timeout = 15000;        //15 seg
                  // Must equal the number of bytes written to the request stream below, or the
                  // request fails.
                  solicitud.ContentLength = cfdi_sin_timbrar.Length;
                  solicitud.Headers.Add("usrws", usr_ws);
                  solicitud.Headers.Add("pwdws", pwd_ws);
                  solicitud.Headers.Add("tipo", tipo2);
                  if (email != "")
                  {
                     email = email.ToLower();
                     solicitud.Headers.Add("email", email);
                  }

                  entrada = solicitud.GetRequestStream();
                  entrada.Write(cfdi_sin_timbrar, 0, cfdi_sin_timbrar.Length);
                  entrada.Close();

                  respuesta = (HttpWebResponse)(solicitud.GetResponse());

                  status_respuesta = respuesta.StatusCode;
                  // Only non-OK statuses that do not throw reach this branch.
                  if (status_respuesta != HttpStatusCode.OK)
                  {
                     codigo = 998;
                     errMsg = "998 Error HTTP " + status_respuesta.ToString();
                     return;
                  }

                  // The body is read before codigo is known, so on a failure code xml_tim may hold
                  // whatever the service returned.
                  flujo = new StreamReader(respuesta.GetResponseStream());
                  xml_tim = flujo.ReadToEnd();
                  flujo.Close();

                  string valo = "";

                  // Each response header is optional. A missing one leaves its output at the
                  // default set above.
                  if (respuesta.GetResponseHeader("saldo") != null)
                  {
                     valo = respuesta.GetResponseHeader("saldo");
                     saldo = Q.toi(valo);
                  }
                  if (respuesta.GetResponseHeader("uuid") != null) uuid = respuesta.GetResponseHeader("uuid");

                  if (respuesta.GetResponseHeader("errmsg") != null) errMsg = respuesta.GetResponseHeader("errmsg");

                  if (respuesta.GetResponseHeader("erremail") != null) errEmail = respuesta.GetResponseHeader("erremail");

                  // A missing or empty codigo header gives 991 even if a body arrived. Otherwise
                  // the header value is converted with Q.toi.
                  if (string.IsNullOrEmpty(respuesta.GetResponseHeader("codigo"))) codigo = 991;  //falta codigo 
                  else
                  {
                     valo = respuesta.GetResponseHeader("codigo");
                     codigo = Q.toi(valo);
                  }

               }
               catch (Exception ex)
               {
                  codigo = 833;
                  errMsg = "833 Error TXM " + truta + "   err=" + ex.Message;
                  return;
               }
            }
        }

    }

}
