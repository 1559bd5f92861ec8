/*
 * Seals withholding (retenciones) XML with a PEM private key and turns stamped XML into a
 * newline-separated key=value report. sellaReten adds the certificate attributes, builds the
 * original chain, signs it and adds the Sello attribute. getDatosSat sends withholding documents
 * to getDatosSatReten. Both read the stamp node, rebuild its chain and format the report that
 * Program writes to the .sat file. convAsci reduces text to ASCII before it is used as the PDF
 * client name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace sellaTimbra40.Clases
{
	public class Apoyo
	{
		//sellar archivo retenciones
		//agrega sello y devuelve xml sellado
		//devuelve vacio si sale bien
		public static string sellaReten(string xml1, string cer64, string pem, string serie, out string xml2)
		{
			
			// xml2 stays empty on every failure. Only the success path, which returns an empty
			// string, assigns the sealed XML.
			xml2 = "";
			
			if (xml1 == "")
				return "XML vacio";
			
			if ((cer64 == "") || (pem == ""))
				return "LLaves invalidas";
			
			string err = "";
			
			try {
				string rfc_e = lib_r.R.get_xml (xml1, "RfcE=");
				if (rfc_e == "")
					return "No hay RFC Emisor retenciones";

				// The certificate number and the Base64 certificate must be in the root tag before
				// the chain is computed, because the chain is built from this XML. The Replace
				// only matches a root tag written with a trailing space.
				xml1 = xml1.Replace ("<retenciones:Retenciones ",  "<retenciones:Retenciones NoCertificado=\"" + serie + "\" Certificado=\"" + cer64 + "\" ");
					
				string my_cad = lib_reten.Retencion.calc_cadena_orig(xml1, out err);
				
				if (err != "")
					return err;
				
				string my_sello = "";
				err = lib_sella.sellar_pem(my_cad, pem, out my_sello);
				
				if (err != "")
					return "Error Generar Sello Orignal de este CFDI = " + err;
				
				// Sello goes in only after signing, because its value is the signature of the
				// chain built without it.
				xml1 = xml1.Replace("<retenciones:Retenciones ",  "<retenciones:Retenciones Sello=\"" + my_sello + "\" ");
				xml2 = xml1;
				return "";
			}
			
			catch (Exception e) {
				// Every exception becomes a message prefixed with ERR instead of propagating, so
				// callers only test the returned string.
				return "ERR " + e.ToString ();
			}
		}
		
		//regresa los datos timbrados de un XML
		public static string getDatosSat(string xml1)
		{
			// A withholding document carries its stamp under retenciones:Complemento.
			if (xml1.Contains("<retenciones:Retenciones")) return getDatosSatReten(xml1);

			string numserie = lib_r.R.get_xml (xml1, "NoCertificado=");
			
			string nodoTimbre = "";
			string error;
			
			error = lib_r.R.get_nodoTimbre (xml1, out nodoTimbre);
			if (error != "") {
				// When the stamp node cannot be read, the result is an empty string rather than a
				// report starting with OK.
				return "";
			}
			string uuid = "";
			string selloSAT = "";
			string orig = "";
			string certsat = "";
			string rfcProv = "";
			string tipo = "";
			string cadena_tim11 = "";
			DateTime fechaTim;
			
			lib_r.R.get_timbre11 (nodoTimbre, out uuid, out fechaTim, out selloSAT, out certsat, out orig, out rfcProv, out tipo);
			
			try {
				cadena_tim11 = lib_r.R.gen_cadena_tim11 (uuid, fechaTim, rfcProv, orig, certsat, selloSAT, tipo);
			} catch (Exception) {
				// A failure while building the stamp chain does not stop the report; CADENA-TIMBRE
				// is simply left empty.
				cadena_tim11 = "";
			}

			// Each field is one key=value line. The text starts with OK, then UUID=...,
			// FECHA-TIMBRE=... and so on, and ends with a newline.
			return "OK\nUUID=" + uuid + "\nFECHA-TIMBRE=" + lib_r.R.fecha_xml (fechaTim) + "\nSERIE-SAT=" + certsat + "\nSELLO-SAT=" + selloSAT + "\nCADENA-TIMBRE=" + cadena_tim11 + "\nSERIE-CER=" + numserie + "\nSELLO-ORIG=" + orig + "\n";
		}

		/// <summary>
		/// Gives the same report as getDatosSat, except that the stamp node is looked up with the
		/// withholding node reader.
		/// </summary>
		public static string getDatosSatReten(string xml1)
		{
			
			string serie = lib_r.R.get_xml (xml1, "NoCertificado=");
			
			string nodoTimbre = "";
			string error;
			
			error = lib_r.R.get_nodoTimbreRetencion (xml1, out nodoTimbre);
			if (error != "") {
				return "";
			}
			
			string uuid = "";
			string selloSAT = "";
			string orig = "";
			string certsat = "";
			string rfcProv = "";
			string tipo = "";
			string cadena_tim11 = "";
			DateTime fechaTim;
			
			lib_r.R.get_timbre11 (nodoTimbre, out uuid, out fechaTim, out selloSAT, out certsat, out orig, out rfcProv, out tipo);
			
			try {
				cadena_tim11 = lib_r.R.gen_cadena_tim11 (uuid, fechaTim, rfcProv, orig, certsat, selloSAT, tipo);
			} catch (Exception) {
				cadena_tim11 = "";
			}

			return "OK\nUUID=" + uuid + "\nFECHA-TIMBRE=" + lib_r.R.fecha_xml (fechaTim) + "\nSERIE-SAT=" + certsat + "\nSELLO-SAT=" + selloSAT + "\nCADENA-TIMBRE=" + cadena_tim11 + "\nSERIE-CER=" + serie + "\nSELLO-ORIG=" + orig + "\n";
		}

		private static Dictionary<string, string> leeOtros(string campos)
		{
			Dictionary<string, string> datos = new Dictionary<string, string>();
			
			campos = campos.Replace ("\r", "");
			string[] aCampos = campos.Split (new char[] {'\n'});
			
			foreach (string s in aCampos) {
				string[] aC2 = s.Split (new char[] {'='});
				datos.Add (aC2 [0], aC2 [1]);
			}
			return datos;
		}

		public static string convAsci(string s)
		{
			
			// Accented vowels and ñ are mapped to plain ASCII letters first so they survive the
			// 127 cut below. Both ñ and Ñ become lowercase n.
			s = s.Replace ("ñ", "n");
			s = s.Replace ("Ñ", "n");
			s = s.Replace ("á", "a");
			s = s.Replace ("é", "e");
			s = s.Replace ("í", "i");
			s = s.Replace ("ó", "o");
			s = s.Replace ("ú", "u");
			s = s.Replace ("ü", "u");
			s = s.Replace ("ú", "u");
			
			s = s.Replace ("Á", "A");
			s = s.Replace ("É", "E");
			s = s.Replace ("Í", "I");
			s = s.Replace ("Ó", "O");
			s = s.Replace ("Ú", "U");
			s = s.Replace ("Ú", "U");
			
			StringBuilder sb = new StringBuilder(s.Length);
			sb.Length = 0;

			for (int i = 0; i < (s.Length); i++) {
				char a;
				// Any character still above 127 becomes '@'. For example "José Ñoño" ends as "Jose
				// nono", while "ç" ends as "@".
				if (s [i] > 127) {
					a = '@';
				} else {
					a = s [i];
				}
				sb.Append (a);
			}
			return sb.ToString ();
		}
	}
}
/* fin de Apoyo
 * =========================== */
