/*
 * Sends an unstamped CFDI document to a remote stamping service over HTTP and returns the stamped
 * result, status code, UUID, balance and error texts through out parameters. timbrarV5XmlS checks
 * the inputs, builds the service URL, compresses large payloads and does one POST, turning headers
 * and failures into numeric codes. timbrarV5Xml calls it again on timeout code 831 and, for XML
 * requests that were sent compressed, merges the returned stamp into the original document.
 */
namespace cte_tim5
{
using System;
using System.IO;
using System.Net;
using Ionic.Zip;
using lib_r;
using lib_q;

   public class T5
   {

      /// <summary>
      /// Repeats the request while it ends in timeout 831: the counter reaches 4 on the fourth
      /// timeout and ends the loop, so there are at most four attempts and the last result stands.
      /// </summary>
      public static void timbrarV5Xml(   string host,
			string usr_ws, string pwd_ws, string tipo2,
                       byte[] cfdi_sin_timbrar, string email, string obs1,
                       out int codigo, out string errMsg, out string xml_tim, 
                       out string uuid, out int saldo, out string errEmail)
      {
      int nReintentos=0;
      string tipo3="";
      string xml_tim2;
      while (true)
         {
	 timbrarV5XmlS(  host, usr_ws, pwd_ws, tipo2,
                       cfdi_sin_timbrar, email, obs1,
                       out codigo, out errMsg, out xml_tim, 
                       out uuid, out saldo, out errEmail, out tipo3);
	 if (codigo == 831) 
	    {
	    nReintentos++;
	    if (nReintentos <= 3) continue;
            }
         break;
         }
      // tipo3 becomes "TIMBRE" only when the payload was zipped, so for an "XML" request the
      // service then answers with a stamp that must be inserted into the caller's original
      // document here.
      if (codigo == 0)
         {
         if (tipo2 == "XML")
	    {
	    if (tipo3 == "TIMBRE")
	       {
	       string cfdiS = System.Text.Encoding.UTF8.GetString(cfdi_sin_timbrar);
	       xml_tim2 = R.add_timbre_cfdi(cfdiS, xml_tim);
	       // A result longer than five characters that starts with '@' is treated as failure, and
	       // the original response is left in xml_tim.
	       if (xml_tim2.Length > 5 && xml_tim2[0] == '@')
		  {
	          codigo = 923;
	          errMsg = "923 Error poner timbre en XML";
		  return;
		  }
	       xml_tim = xml_tim2;
	       }
	    }
         }
      }

      /// <summary>
      /// Codes start at 999 and every early return sets its own code, so callers can tell
      /// validation failures from transport failures.
      /// </summary>
      public static void timbrarV5XmlS(   string host, 
			string usr_ws, string pwd_ws, string tipo2,
			byte[] cfdi_sin_timbrar, string email, string obs1,
			out int codigo, out string errMsg, out string xml_tim, 
			out string uuid, out int saldo, out string errEmail,
		    out string tipo3)
      {
      codigo = 999;
      errMsg = "";
      xml_tim = "";
      uuid = "";
      saldo=0;
      errEmail = "";
      tipo3 = tipo2;
      // The user must be 12 or 13 characters long and pass Q.checkForSQLInjection, or the call
      // returns 701.
      if (usr_ws.Length < 12 || usr_ws.Length > 13 || Q.checkForSQLInjection(usr_ws)) 
         {
         codigo=701;
         errMsg= "701  Error Usuario/Password Invalido";
         return;
         }
      if (pwd_ws == "")
	     {
         codigo=702;
    	 errMsg= "702  Error usuario/password invalido";
         return;
         }
      // Payloads that are null or under 200 bytes are rejected before any network call.
      if (cfdi_sin_timbrar == null || cfdi_sin_timbrar.Length < 200) 
	     {
         codigo= 711;
    	 errMsg= "711 Contenido XML vacio";
         return;
         }
      if (email != "")
	     {
         if (!email.Contains(";"))
	        {
	        if (!lib_r.R.valida_email(email))
	           {
	           codigo = 771;
	           errMsg = "771  Error email Invalido " + email;
	           return;
	           }
	        }
	     else
	        {
	        string [] emails = email.Split(';');
		    foreach (string email1 in emails)
		      {
	          if (!R.valida_email(email1))
	             {
	             codigo = 771;
	             errMsg = "771  Error email Invalido " + email1 ;
	             return;
	             }
		      }
	        }
         }
      if (obs1 != "") 
	     {
         if (Q.checkForSQLInjection(obs1)) 
             {
             codigo=772;
             errMsg= "772  Error Observaciones Invalidas";
             return;
             }
         }
      if (host == "")
         {
         host = "pruebas.cfdi-service.example";
         }

      ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
      HttpWebRequest solicitud = null;
      HttpWebResponse respuesta = null;

      string p1 = "https://";
      if (host.Contains("10.1.1")) p1 = "http://";
      else if (host.Contains("10.2.1")) p1 = "http://";
      else if (host == "localhost") p1 = "http://";
      else if (host == "pruebas6") p1 = "http://";
      else if (!host.Contains("cfdi-service.example"))
	         host += ".cfdi-service.example";
      string httpAdr = p1 + host + "/timbre/timbrarV5.aspx";

      System.Int32 timo = 20000;         // 20 segundos

      bool fEsZIP=false;
      byte[] DatosPOST2 = cfdi_sin_timbrar;
      // Payloads over 2,000,000 bytes are sent as a level 9 zip holding one entry named "cfdi",
      // with a 60 second timeout instead of 20.
      if (cfdi_sin_timbrar.Length > 2000000)
	     {
         using (ZipFile zip = new ZipFile(@"cfdi"))
	        {
            zip.CompressionLevel = Ionic.Zlib.CompressionLevel.Level9;
            zip.UseZip64WhenSaving = Ionic.Zip.Zip64Option.Always;
            try 
                { 
                zip.AddEntry("cfdi",cfdi_sin_timbrar); 
                }
	        catch (Exception )
                {
			    codigo = 927;
				errMsg = "927 error al generar ZIP";
				return;
			    }
			MemoryStream output0 = new MemoryStream();
		    zip.Save(output0);
		    DatosPOST2= output0.ToArray();
		    zip.Dispose();
		    output0 = null;
		    fEsZIP = true;
		    // Forces the request type to "TIMBRE" so the service returns only the stamp; the
		    // wrapper depends on this value to merge it.
		    tipo3="TIMBRE";
	        timo = 60000;    // 60 segundos
		    }
		 }

      try
	     {
         solicitud = (HttpWebRequest)WebRequest.Create(httpAdr);
         solicitud.Method = "POST";
         solicitud.ContentType = "text/plain";
         solicitud.Timeout = timo;
         solicitud.ContentLength = DatosPOST2.Length;
         solicitud.ConnectionGroupName="timbrar";
         solicitud.ServicePoint.ConnectionLimit= 20;
         solicitud.Headers.Add("usrws", usr_ws);
         solicitud.Headers.Add("pwdws", pwd_ws);
         solicitud.Headers.Add("tipo", tipo3);
	     // The "zip" header tells the service the body is compressed; obs1 is sent only together
	     // with an email.
	     if (fEsZIP) solicitud.Headers.Add("zip", "ZIP");
         if (email != "") 
	        {
            email = email.ToLower();
	        solicitud.Headers.Add("email", email);
	        if (obs1 != "")
	           {
	           solicitud.Headers.Add("obs1", obs1);
	           }
	        }

         Stream DatosPost = solicitud.GetRequestStream();

         DatosPost.Write(DatosPOST2, 0, DatosPOST2.Length);
         DatosPost.Close();

         respuesta     = (HttpWebResponse) solicitud.GetResponse();
         HttpStatusCode statusCode = respuesta.StatusCode;
         // A status other than 200 leaves xml_tim empty and returns 998 without reading any
         // headers.
         if (statusCode != HttpStatusCode.OK)
            {
            codigo=998;
            errMsg="998 Error HTTP " + statusCode;
            return;
            }
         StreamReader sr = new StreamReader(respuesta.GetResponseStream());
         xml_tim = sr.ReadToEnd();
         sr.Close();
         string sval;
         sval = "";
         // Each header is copied only when present, so missing ones keep the defaults set at the
         // start.
         if (respuesta.GetResponseHeader("saldo") != null)
	        {
		    sval = respuesta.GetResponseHeader("saldo");
    	    saldo = Q.toi(sval);
	        }
		 if (respuesta.GetResponseHeader("uuid") != null)
			{
			uuid = respuesta.GetResponseHeader("uuid");
			}
		 if (respuesta.GetResponseHeader("errmsg") != null)
			{
			errMsg = respuesta.GetResponseHeader("errmsg");
			}
		 if (respuesta.GetResponseHeader("erremail") != null)
			{
			errEmail = respuesta.GetResponseHeader("erremail");
			}

         // A reply without a "codigo" header gives 991 even when a body was read.
         if (string.IsNullOrEmpty(respuesta.GetResponseHeader("codigo")))
	        {
	        codigo = 991;
	        }
         else
	        {
	        sval = respuesta.GetResponseHeader("codigo");
  	        codigo = Q.toi(sval);
	        }

	     }
      catch (WebException ex1)
	     {
         // Only a timeout gives 831, the code the wrapper retries; other web errors give 832 and
         // any other exception 833, with the URL in errMsg.
         if (ex1.Response != null) ex1.Response.Close();
         if (ex1.Status == WebExceptionStatus.Timeout)
	        {
	        codigo = 831;
	        errMsg = "831 TimeOut";
            return;
	        }
	    codigo = 832;
	    errMsg = "832 Error TXM " + httpAdr + "   err=" + ex1.Message;
      return;
	   }
      catch (Exception ex2)
	     {
	    codigo = 833;
	    errMsg = "833 Error TXM " + httpAdr + "   err=" + ex2.Message;
      return;
	    }
      }
  }
}
