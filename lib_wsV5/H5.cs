/*
 * Sends text/plain POST requests to the web service and turns each reply into a success flag, a
 * code string and a text. getTodo checks the user, RFC and UUID lengths, builds a
 * newline-separated KEY=value body and posts it to host + "/x3/getTodo". ws2 posts a body the
 * caller has already built to any URL. Both read the whole reply, take the service's code from the
 * "codigo" response header (or "991" when it is absent) and treat an empty body as a failure.
 * Caught exceptions come back as code "003".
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
	public class H5
	{

		// función para obtener los archivos asociados a un uuid
		public static bool getTodo(string usr, string pwd, string rfc, string uuid, string tipo
					, out string codigo, out string desc_err, out string acuse)
		{
			codigo = ""; desc_err = ""; acuse = "";
			// The user must be 12 or 13 characters long and the password must not be empty; an
			// empty RFC is allowed and is sent as is.
			if (usr.Length < 12 || usr.Length > 13 || pwd == "")
			{
				codigo = "701";
				desc_err = "usuario/password invalido";
				return false;
			}

			if (rfc != "" && (rfc.Length < 12 || rfc.Length > 13))
			{
				codigo = "799";
				desc_err = "799 RFC invalido";
				return false;
			}

			// Only the length is checked: 36 is the length of the hyphenated text form of a UUID,
			// and the characters themselves are not validated.
			if (uuid.Length != 36)
			{
				codigo = "798";
				desc_err = "798 UUID invalida";
				return false;
			}

			System.Net.HttpWebRequest webRequest = null;
			HttpWebResponse webResponse = null;
			HttpStatusCode respCode;

			string url1 = wsV5.host + "/x3/getTodo";
			Console.WriteLine(url1);

			// The body holds one KEY=value pair per line, for example
			// "USRW=..\nPWDW=..\nRFCE=..\nUUID=..\nARCH=XML\n", with the values inserted verbatim.
			String body1 = "USRW=" + usr + "\nPWDW=" + pwd + "\nRFCE=" + rfc + "\nUUID=" + uuid + "\nARCH=" + tipo + "\n";

			try
			{
				byte[] b1 = System.Text.Encoding.UTF8.GetBytes(body1);
				webRequest = (HttpWebRequest)HttpWebRequest.Create(url1);
				webRequest.Method = "POST";
				webRequest.ContentType = "text/plain";
				// The timeout is 90 seconds, ten times the 9000 ms used by ws2 and by the requests
				// in wsV5.
				webRequest.Timeout = 90000;

				// ContentLength is set before GetRequestStream and counts UTF-8 bytes, not
				// characters.
				webRequest.ContentLength = b1.Length;


				Stream stream = webRequest.GetRequestStream();
				stream.Write(b1, 0, b1.Length);
				stream.Close();

				webResponse = (HttpWebResponse)webRequest.GetResponse();
				respCode = webResponse.StatusCode;
				if (respCode != HttpStatusCode.OK)
				{
					codigo = "998";
					desc_err = "Error HTTP " + respCode.ToString();
					return false;
				}

				StreamReader resp = new StreamReader(webResponse.GetResponseStream());
				acuse = resp.ReadToEnd();
				resp.Close();

				// A missing header gives "991", but the body is still checked next, and an empty
				// body also forces "991".
				if (string.IsNullOrEmpty(webResponse.GetResponseHeader("codigo")))
						codigo = "991";
				else    codigo = webResponse.GetResponseHeader("codigo");
				if (acuse == "")
				{
					codigo = "991";
					desc_err = "@@Error Respuesta vacia";
					return false;
				}

				// Success requires Q.toi of the code to return 0. For any other code the body
				// moves into desc_err and acuse is cleared, so callers never receive an error text
				// as the acuse.
				if (Q.toi(codigo) == 0) {  return true;  }

				desc_err = acuse; acuse = "";
				return false;

			}
			catch (Exception ex)
			{
				codigo = "003";
				desc_err = "Error TXM " + url1 + "   err=" + ex.Message;
				return  false;
			}


		} // getTodo


		// función para hacer websevice que regresa CODIGO - resp=mesonaje de error o contenido
		public static bool ws2(string url1, string txt, out string codigo, out string resp)
		{
			// Unlike getTodo, this method validates no input, and every error text goes into resp
			// itself. Callers must check the return value before treating resp as content.
			codigo = "999"; resp = "";


			System.Net.HttpWebRequest webRequest = null;
			HttpWebResponse webResponse = null;
			Console.WriteLine(url1);
			try { 

			byte[] b1 = System.Text.Encoding.UTF8.GetBytes(txt);
			webRequest = (HttpWebRequest)HttpWebRequest.Create(url1);
			webRequest.Method = "POST";
			webRequest.ContentType = "text/plain";
			webRequest.Timeout = 9000;
			webRequest.ContentLength = b1.Length;


			Stream stream = webRequest.GetRequestStream();
			stream.Write(b1, 0, b1.Length);
			stream.Close();

			webResponse = (HttpWebResponse)webRequest.GetResponse();
			HttpStatusCode respCode = webResponse.StatusCode;
			if (respCode != HttpStatusCode.OK)
			{
				codigo = "998";
				resp = "Error HTTP " + respCode.ToString();
				return false;
			}

			StreamReader respStrm = new StreamReader(webResponse.GetResponseStream());
			resp = respStrm.ReadToEnd();
			respStrm.Close();

			if (string.IsNullOrEmpty(webResponse.GetResponseHeader("codigo")))
						codigo = "991";
			else  codigo	= webResponse.GetResponseHeader("codigo");

			if (resp == "")
			{
				codigo = "991"; resp = "@@Error Respuesta vacia";
				return false;
			}

			if (Q.toi(codigo) == 0) {  return true;  }

			// For a non-zero code, resp keeps the service's body as the error description.
			return false;

			}
			catch (Exception ex)
			{
				codigo = "003";
				resp = "Error  TXM " + url1 + "   err=" + ex.Message;
				return false;

			}
		}  // ws2


	}
}
