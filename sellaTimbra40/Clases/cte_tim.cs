/*
 * Sends an XML document to a stamping web service by HTTP POST and returns every result through
 * out parameters. timbrarV5Xml checks the credentials, size and email, then builds the URL from
 * the host. It posts the bytes with the credentials in headers and reads the stamped XML, plus
 * saldo, uuid, errmsg, erremail and codigo, from the response. timbrarV5 wraps it for a string
 * document, extracts the stamp fields from the returned XML and cross-checks the UUID and, for
 * TIMBRE requests, the original seal. A codigo of 0 means success.
 */
using System;
using System.Linq;
using System.Text;

using System.IO;
using System.Net;

namespace sellaTimbra40.Clases
{
	public class cte_tim
	{
		public cte_tim ()
		{
		}

		//Clase para timbrar V5
		public class T5
		{
			
			//timbra xml mandando el contenido
			public static void timbrarV5(string host, string usr_ws, string pwd_ws, string tipo2,
			                              string xml1, string email, out int codigo, out string errMsg, out string xml_tim,
			                              out string cadena, out int saldo, out string uuid, out DateTime fecha_timbre,
			                              out string sello_sat, out string serie_sat, out string errEmail)
			{

				// This forces TLS 1.2 for every later HttpWebRequest in the process, because
				// ServicePointManager holds a process-wide setting.
				System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12;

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

				string uuid2 = "";

				timbrarV5Xml (host, usr_ws, pwd_ws, tipo2, System.Text.Encoding.UTF8.GetBytes (xml1),
					email, out codigo, out errMsg, out xml_tim, out uuid2, out saldo, out errEmail);


				// On any non-zero code the extracted fields keep their empty defaults and the
				// service's code and message are passed back unchanged.
				if (codigo != 0)
					return;

				//regresa los resultados en porpiedades/parametros
				uuid = lib_r.R.get_xml (xml_tim, "UUID");

                fecha_timbre = lib_r.R.str_dt(lib_r.R.get_xml (xml_tim, "FechaTimbrado"));
				
				sello_sat = lib_r.R.get_xml (xml_tim, "selloSAT");
				serie_sat = lib_r.R.get_xml (xml_tim, "noCertificadoSAT");
				
				//Validamos que los datos vengan correctos.
				string sello = lib_r.R.get_xml (xml1, "sello");

				// The UUID inside the returned XML must equal the one from the uuid response
				// header. Otherwise the result is rejected with 766, even though the service
				// reported success.
				if (uuid != uuid2) {
					//error PAC
					codigo = 766;
					errMsg = "766 UUID recibida es distina a " + uuid2;
				}
                else {
                    //valida sello
                    if (tipo2 == "TIMBRE")
                    {
                        // Only TIMBRE requests check that the stamp's selloCFD equals the sello
                        // value of the submitted XML.
                        string selloCFD = lib_r.R.get_xml(xml_tim, "selloCFD");
                        if (selloCFD != sello)
                        {
                            codigo = 767;
                            errMsg = "765 Sello Original en CFDI es distinto al Sello Original del Timbre";
                        }
                    }
                }
			}

			//timbra archivo y lo regresa
			public static void timbrarV5Xml(string host,	string usr_ws, string pwd_ws, string tipo2,
			                              byte[] cfdi_sin_timbrar, string email,
			                              out int codigo, out string errMsg,  out string xml_tim, out string uuid,
			                              out int saldo, out string errEmail)
			{

				System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12;

				// 999 is only the starting value. Each validation failure, exception or response
				// path below replaces it.
				codigo = 999;
				errMsg = "";
				xml_tim = "";
				uuid = "";
				saldo = 0;
				errEmail = "";
				
				// The user must be 12 or 13 characters long and Q.checkForSQLInjection must return
				// false. Otherwise the code is 701 and no request is made.
				if (usr_ws.Length < 12 || usr_ws.Length >13  || lib_q.Q.checkForSQLInjection(usr_ws)) {
					codigo = 701;
					errMsg = "701  Error Usuario/Password Invalido";
				} else {
					if (pwd_ws == "") {
						codigo = 702;
						errMsg = "702  Error usuario/password invalido";
					} else {
						// Documents shorter than 200 bytes are treated as empty (711) without
						// contacting the service.
						if ((cfdi_sin_timbrar == null) || (cfdi_sin_timbrar.Length < 200))
						{
							codigo = 711;
							errMsg = "711 Contenido XML vacio";
						} else {
							//comprobacion rápida de email antes de enviar
							if (email != "") {
								if (!lib_r.R.valida_email(email) || lib_q.Q.checkForSQLInjection(email)) {
									codigo = 771;
									errMsg = "771  Error email Invalido";
									return;
								}
							}

							//verifica si es un host conocido
							if (host == "")
								host = "pruebas.pac-timbrado.example";
								
							HttpWebRequest request = null;
							HttpWebResponse response = null;
							HttpStatusCode hsc;
							
							string url = "https://";
							
							// A host containing the internal network prefix is called over plain
							// http with no domain appended. Any other host gets the service domain
							// suffix unless it already contains it, so a host passed in already
							// qualified is not doubled.
							if (host.Contains("10.1.1."))
								url = "http://";  //dentro de la empresa solo http
							else
							{
								if (!host.Contains ("pac-timbrado.example"))
									host = host + ".pac-timbrado.example";									
							}
							url = url + host + "/timbre4/timbrarV5";
							
							try
							{
								request = (HttpWebRequest)WebRequest.Create(url);
								request.Method = "POST";
								request.ContentType = "text/plain";
								// 15000 ms, that is 15 seconds, for the request stream and for the
								// response.
								request.Timeout = 15000;
								request.ContentLength = cfdi_sin_timbrar.Length;
								
								//send headers
								request.Headers.Add("usrws", usr_ws);
								// The credentials and request type travel as custom headers, while
								// the body is the raw document bytes.
								request.Headers.Add("pwdws", pwd_ws);
								request.Headers.Add("tipo", tipo2);
								
								if (email != "") {
									email = email.ToLower();
									request.Headers.Add("email", email);
								}
                                								
								Stream dataStream = request.GetRequestStream();
								
								dataStream.Write(cfdi_sin_timbrar, 0, cfdi_sin_timbrar.Length);
								dataStream.Close();

								//get response
								response = (HttpWebResponse)request.GetResponse();
								hsc = response.StatusCode;
								
								// GetResponse throws for 4xx and 5xx statuses, so those end in the
								// catch as 833. Only other non-OK statuses reach 998.
								if (hsc != HttpStatusCode.OK)
								{
									codigo = 998;
									errMsg = "998 Error HTTP " + hsc.ToString();
									return;
								}
								StreamReader reader = new StreamReader(response.GetResponseStream());
                                xml_tim = reader.ReadToEnd();
								reader.Close();

								//Leer Response Headers
								string v = "";
								
								if (response.GetResponseHeader("saldo") != null) {
									v = response.GetResponseHeader ("saldo");
									saldo = lib_q.Q.toi(v);
								}
								
								if (response.GetResponseHeader ("uuid") != null)
									uuid = response.GetResponseHeader ("uuid");
								
								if (response.GetResponseHeader ("errmsg") != null)
									errMsg = response.GetResponseHeader("errmsg");
								
								if (response.GetResponseHeader ("erremail") != null)
									errEmail = response.GetResponseHeader ("erremail");
								
								//error de PAC
								if (string.IsNullOrEmpty(response.GetResponseHeader ("codigo")))
									codigo = 991;
								else {
									// A missing or empty codigo header is reported as 991.
									// Otherwise its numeric value becomes codigo, where 0 is
									// success.
									v = response.GetResponseHeader("codigo");
									codigo = lib_q.Q.toi(v);
								}
							} catch (Exception e) {
								// Network, timeout and protocol errors become 833, with the URL in
								// the message.
								codigo = 833;
								errMsg = "833 Error TXM " + url + "   err=" + e.Message;
							}
						}
					}
				}
			}

		}
	}
}
/* fin de cte_tim.cs
 * ============= */
