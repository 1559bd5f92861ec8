/*
 * Exposes client calls to the service whose base address is the static host field. Each call
 * reports an int codigo, where 0 means success, and a message through out parameters.
 * getCfdiPorUUID and getAcuseCanc wrap H5.getTodo with the file types "XML" and "CANC".
 * getCfdiPorDatos, altaEmpresa and altaTimbres build text bodies and send them through H5.ws2.
 * getSaldo and getUUID make their own requests and put the URL-encoded credentials in the query
 * string. getCfdiPorXML chains getUUID and then getCfdiPorUUID.
 */
using System;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.IO;
using System.Web;

using lib_q;

namespace lib_wsV5
{
	public class wsV5
	{
		/// <summary>
		/// Every URL in this class and in H5.getTodo is built from this public static field at call
		/// time, so assigning it redirects all later calls.
		/// </summary>
		public static string host = "https://app2.cfdi-service.example";

		/// <summary>
		/// Returns the stamped CFDI as the UTF-8 bytes of the text body from getTodo with type
		/// "XML". On failure, mensaje receives getTodo's desc_err (the service's body or a local
		/// error text) and codigo is Q.toi of its code.
		/// </summary>
		public static void getCfdiPorUUID(string usr_ws, string pwd_ws, string rfcEmisor, string uuid, out int codigo, out string mensaje
			, out byte[] cfdi_timbrado)
		{
			codigo = 999;
			mensaje = "";
			cfdi_timbrado = null;

			string cod;
			string acuse;
			bool ok = H5.getTodo(usr_ws, pwd_ws, rfcEmisor, uuid, "XML", out cod, out mensaje, out acuse);
			if (ok) {
				codigo = 0; mensaje = "OK";
				cfdi_timbrado = System.Text.Encoding.UTF8.GetBytes(acuse);

			} else codigo = Q.toi(cod);

		}
		/// <summary>
		/// Makes the same call with type "CANC" and returns the acuse as text rather than bytes;
		/// getTodo clears it whenever the service code is non-zero.
		/// </summary>
		public static void getAcuseCanc(string usr_ws, string pwd_ws, string rfcEmisor, string uuid, out int codigo, out string mensaje
			, out string acuse_sat)
		{
			codigo = 999;
			mensaje = "";
			acuse_sat = "";

			string cod;
			bool ok = H5.getTodo(usr_ws, pwd_ws, rfcEmisor, uuid, "CANC", out cod, out mensaje, out acuse_sat);
			if (ok) { codigo = 0; mensaje = "OK"; } else codigo = Q.toi(cod);

		}

		public static void getSaldo(string usr_ws, string pwd_ws
		         , out int codigo, out string mensaje, out int saldo)
		{
			// Sets the process-wide ServicePointManager protocol to TLS 1.2 before the request.
			// The other methods here don't set it, so they use whatever the process has at that
			// moment.
			System.Net.ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
			codigo = 999;
			mensaje = "";
			saldo = 0;
			// The user must be 12 or 13 characters long and Q.checkForSQLInjection must return
			// false; otherwise the call fails with 701, and an empty password gives 702.
			if (usr_ws.Length < 12 || usr_ws.Length > 13 || Q.checkForSQLInjection(usr_ws))
			{
				codigo = 701;  mensaje = "701  Error Usuario/Password Invalido";
				return;
			}

			if (pwd_ws == "") { codigo = 702; mensaje = "702  Error usuario/password invalido"; return; }



			System.Net.HttpWebRequest webRequest = null;
			HttpWebResponse webResponse = null;
			HttpStatusCode respCode;

			string url1 = host + "/x3/saldo";
			// Both credentials are URL-encoded because they go into the query string, and the user
			// is then upper-cased, so "abc010101xy1" becomes "ABC010101XY1".
			usr_ws = System.Web.HttpUtility.UrlEncode(usr_ws).ToUpper();
			pwd_ws = System.Web.HttpUtility.UrlEncode(pwd_ws);
			string urlConsulta = url1 + "?usr=" + usr_ws + "&pwd=" + pwd_ws;
			try
			{
				webRequest = (HttpWebRequest)HttpWebRequest.Create(urlConsulta);
				webRequest.Method = "GET";
				webRequest.ContentType = "text/plain";
				webRequest.Timeout = 9000;
				webRequest.ContentLength = 0;

				webResponse = (HttpWebResponse)webRequest.GetResponse();
				respCode = webResponse.StatusCode;
				if (respCode != HttpStatusCode.OK)
				{
					codigo = 998;
					mensaje = "Error HTTP " + respCode.ToString();
					return;
				}

				StreamReader resp = new StreamReader(webResponse.GetResponseStream());
				mensaje = resp.ReadToEnd();
				resp.Close();
				// When the code header is missing, a fixed message replaces the body that was just
				// read.
				if (string.IsNullOrEmpty(webResponse.GetResponseHeader("codigo")))
				{
					codigo = 991;
					mensaje = "No viene codigo error";
					return;
				}
				// saldo is set from the body through Q.toi before the code is checked, so it is
				// filled in even when the code is not "000".
				saldo = Q.toi(mensaje);
				string x_cod = webResponse.GetResponseHeader("codigo");
				// Only the exact string "000" counts as success. A non-numeric code (per Q.es_num)
				// becomes 994, any other code becomes Q.toi of it, and mensaje keeps the body.
				if (x_cod == "000") {  codigo = 0;   return;  }

				if (Q.es_num(x_cod) == false) { codigo = 994; return; }
				codigo = Q.toi(x_cod);
				return;


			}
			catch (Exception ex)
			{
				// A caught exception yields 3, and the message names the URL without the query
				// string.
				codigo = 3;
				mensaje = "Error CANC TXM " + url1 + "   err=" + ex.Message;

			}

			return;   // fin de obtener Saldo

		}


		// obtener el UUID a partir del contenido del XML enviado
		public static void getUUID(string usr_ws, string pwd_ws, byte[] cfdi_sin_timbrar
					, out int codigo, out string mensaje, out string rfcEmisor, out string uuid)
		{
			codigo = 999;
			mensaje = "";
			rfcEmisor = "";
			uuid = "";

			if (usr_ws.Length < 12 || usr_ws.Length > 13 || Q.checkForSQLInjection(usr_ws))
			{
				codigo = 701;  mensaje = "701  Error Usuario/Password Invalido";
				return;
			}

			if (pwd_ws == "") { codigo = 702;  mensaje = "702  Error usuario/password invalido"; return; }

			// A missing body or one under 200 bytes is rejected with 711 without contacting the
			// service.
			if (cfdi_sin_timbrar == null || cfdi_sin_timbrar.Length < 200)
			{
				codigo = 711; mensaje = "Contenido XML vacio";
				return;
			}
			System.Net.HttpWebRequest webRequest = null;
			HttpWebResponse webResponse = null;
			HttpStatusCode respCode;

			string url1 = host + "/x3/getUuid";
			usr_ws = HttpUtility.UrlEncode(usr_ws).ToUpper();
			pwd_ws = HttpUtility.UrlEncode(pwd_ws);
			string urlConsulta = url1 + "?usr=" + usr_ws + "&pwd=" + pwd_ws;
			Console.WriteLine(host + "/x3/getUuid");
			try
			{
				webRequest = (HttpWebRequest)HttpWebRequest.Create(urlConsulta);
				webRequest.Method = "POST";
				webRequest.ContentType = "text/plain";
				webRequest.Timeout = 9000;
				// The raw XML bytes are posted unchanged as the request body, while the
				// credentials travel in the query.
				webRequest.ContentLength = cfdi_sin_timbrar.Length;


				Stream stream = webRequest.GetRequestStream();
				stream.Write(cfdi_sin_timbrar, 0, cfdi_sin_timbrar.Length);
				stream.Close();

				webResponse = (HttpWebResponse)webRequest.GetResponse();
				respCode = webResponse.StatusCode;
				if (respCode != HttpStatusCode.OK)
				{
					codigo = 998;
					mensaje = "Error HTTP " + respCode.ToString();
					return;
				}

				StreamReader resp = new StreamReader(webResponse.GetResponseStream());
				mensaje = resp.ReadToEnd();
				resp.Close();
				if (string.IsNullOrEmpty(webResponse.GetResponseHeader("codigo")))
				{
					codigo = 991;
					mensaje = "No viene codigo error";
					return;
				}

				string x_cod = webResponse.GetResponseHeader("codigo");
				if (x_cod == "000")
				{
					// On "000", the RFC and UUID come from the "rfc" and "uuid" response headers,
					// and mensaje still holds the body.
					if (webResponse.GetResponseHeader("rfc") != null)
						rfcEmisor = webResponse.GetResponseHeader("rfc");
					if (webResponse.GetResponseHeader("uuid") != null)
						uuid = webResponse.GetResponseHeader("uuid");
					codigo = 0;  return;
				}

				if (Q.es_num(x_cod) == false) { codigo = 994; return; }
				codigo = Q.toi(x_cod);


			}
			catch (Exception ex)
			{
				codigo = 3;
				mensaje = "Error CANC TXM " + url1 + "   err=" + ex.Message;

			}

		}


		// obtener el CFDI a partir del contenido del XML enviado
		public static void getCfdiPorXML(string usr_ws, string pwd_ws, byte[] cfdi_sin_timbrar
					, out int codigo, out string mensaje, out byte[] cfdi_timbrado)
		{
			codigo = 999;
			mensaje = "";
			cfdi_timbrado = null;

			if (usr_ws.Length < 12 || usr_ws.Length > 13 || Q.checkForSQLInjection(usr_ws))
			{
				codigo = 701;  mensaje = "701  Error Usuario/Password Invalido";
				return;
			}

			if (pwd_ws == "") { codigo = 702;  mensaje = "702  Error usuario/password invalido"; return; }



			string rfcEmisor = "";
			string uuid = "";
			// Makes two round trips: getUUID posts the XML to learn the RFC and UUID, then
			// getCfdiPorUUID fetches the stamped document. On failure, getUUID's codigo and
			// mensaje pass straight through.
			getUUID(usr_ws, pwd_ws, cfdi_sin_timbrar, out codigo, out mensaje, out rfcEmisor, out uuid);
			if (codigo != 0) { return; }  // error

			// getUUID can report 0 while leaving uuid empty if no uuid header value came back;
			// code 826 stops that before the second request.
			if (uuid == "") { codigo = 826; mensaje = "826 UUID vacia"; return; }
			Console.WriteLine("rfcE=" + rfcEmisor + "  uuid=" + uuid);

			getCfdiPorUUID(usr_ws, pwd_ws, rfcEmisor, uuid, out codigo, out mensaje, out cfdi_timbrado);



		}


		// obtener el CFDI a partir de datos del CFDI
		public static void getCfdiPorDatos(string usr_ws, string pwd_ws
				, string tipoCFDI, string rfcEmisor, string serie, string folio
				, decimal total, string rfcReceptor, DateTime fechaCfdi
				, out int codigo, out string mensaje, out byte[] cfdi_timbrado)
		{
			codigo = 999;
			mensaje = "";
			cfdi_timbrado = null;

			if (usr_ws.Length < 12 || usr_ws.Length > 13 || Q.checkForSQLInjection(usr_ws))
			{
				codigo = 701;  mensaje = "701  Error Usuario/Password Invalido";
				return;
			}

			if (pwd_ws == "") { codigo = 702;  mensaje = "702  Error usuario/password invalido"; return; }

			// Builds a pipe-separated KEY=value body with VERS fixed at "3.2". total uses
			// decimal's default ToString, which follows the current culture: 1234.50m gives
			// "1234.50" where the decimal separator is a dot and "1234,50" where it is a comma.
			string txt = "RFC1=" + usr_ws + "|PWDW=" + pwd_ws + "|VERS=3.2|TIPO=" + tipoCFDI +
				"|RFC2=" + rfcEmisor + "|SERI=" + serie + "|FOLI=" + folio +
				"|TOTA=" + total + "|RFC3=" + rfcReceptor + "|FECH=" + Q.editf(fechaCfdi, "aaaa-mm-dd");

			string codigo1;
			// On success, the body is both kept in mensaje and returned as UTF-8 bytes in
			// cfdi_timbrado. On failure, mensaje holds ws2's error text or the service's body.
			bool ok = H5.ws2(host + "/x3/getCfdiPorDatos", txt, out codigo1, out mensaje);
			if (!ok) { codigo = Q.toi(codigo1); return; }

			codigo = 0;
			cfdi_timbrado = System.Text.Encoding.UTF8.GetBytes(mensaje);
		}


		// Alta de una empresa en el sistema CF
		public static void altaEmpresa(string usr_ws, string pwd_ws, string rfc_contribuyente, string nombre_contribuyente
					, string calle, string noExterior, string noInterior, string colonia, string localidad, string municipio
					, string estado, string pais, string cp, string contacto, string telefono, string email1
					, string representante_nombre, string representante_rfc
					, string email_fact, string pwd_asignado
					, out int codigo, out string mensaje)

		{
			codigo = 999;
			mensaje = "";

			// Only these five fields are required. Any other field may be empty and is still sent
			// as a bare "key=" line.
			if (usr_ws == "" || pwd_ws == "" || rfc_contribuyente == "" || nombre_contribuyente == ""
					|| email1 == "")
			{
				codigo = 051; mensaje = "051 Faltan datos";
				return;
			}

			string nl = "\n";
			// The keys differ from the parameter names: email1 is sent as "email", and the
			// representative fields as "rep_nom" and "rep_rfc".
			string txt = "usr_ws=" + usr_ws + nl +
				"pwd_ws=" + pwd_ws + nl + "rfc_contribuyente=" + rfc_contribuyente + nl +
				"nombre_contribuyente=" + nombre_contribuyente + nl + "calle=" + calle + nl +
				"noExterior=" + noExterior + nl + "noInterior=" + noInterior + nl +
				"colonia=" + colonia + nl + "localidad=" + localidad + nl + "municipio=" + municipio + nl +
				"estado=" + estado + nl + "pais=" + pais + nl + "cp=" + cp + nl +
				"contacto=" + contacto + nl + "telefono=" + telefono + nl + "email=" + email1 + nl +
				"rep_nom=" + representante_nombre + nl + "rep_rfc=" + representante_rfc + nl +
				"email_fact=" + email_fact + nl + "pwd_asignado=" + pwd_asignado + nl;

			string codigo1;
			bool ok = H5.ws2(host + "/x3/altaEmpresa", txt, out codigo1, out mensaje);
			if (!ok) { codigo = Q.toi(codigo1); return; }

			codigo = 0;
			// On success, the service's body in mensaje is replaced by a fixed confirmation text.
			mensaje = "000 Empresa Grabada";
		}

		// Alta timbres manual
		public static void altaTimbres(string usr_ws, string pwd_ws, string rfcRecibe, int numTimbres
					, out int codigo, out string mensaje)
		{
			codigo = 999;
			mensaje = "";

			// numTimbres must be positive; zero or negative values fail locally with 51, the same
			// code as a missing field.
			if (usr_ws == "" || pwd_ws == "" || rfcRecibe == "" || numTimbres <= 0)
			{
				codigo = 051; mensaje = "051 Faltan datos";
				return;
			}

			string nl = "\n";
			// The count is appended as its decimal digits, so 50 timbres gives the line
			// "num_timbres=50".
			string txt = "usr_ws=" + usr_ws + nl + "pwd_ws=" + pwd_ws + nl + "rfc_recibir=" + rfcRecibe + nl +
				"num_timbres=" + numTimbres + nl;

			string codigo1;
			bool ok = H5.ws2(host + "/x3/altaTimbres", txt, out codigo1, out mensaje);
			if (!ok) { codigo = Q.toi(codigo1); return; }

			codigo = 0;
			mensaje = "000 Empresa Grabada";
		}




	}
}
