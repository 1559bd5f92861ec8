/*
 * Signs a CFDI 3.3 invoice or a retention XML read from a path on the command line, passes it with
 * user credentials and a host to a stamping call, and saves the returned XML beside the input. A
 * PDF or a QR JPG is also saved when the mode argument asks for one. Main runs a single linear
 * pipeline. Every failure stores text in msgError and jumps to the label nada, where that text is
 * written to the input path plus ".sat". On success the same file receives the OK block built by
 * getDatosSat or getDatosSatReten. Optional comment headers at the top of the XML, and an optional
 * key=value params file, supply extra text for the PDF.
 */
using System;
using System.Collections.Generic;
using System.IO;
using lib_q;
using lib_r;
using static sellaTimbra40.Clases.lib_certs;
using lib_sella;
using lib_cfdi33Xslt;
using System.Text;
using cte_tim5;
using lib_ef33pdf;
using lib_ef33;
using static sellaTimbra40.Clases.lib_reten;

public class CfdiStamper {


	public static void Main(string[] args) {

		// Eight arguments are required and a ninth, the params file path, is optional; with fewer
		// than eight only the usage line is printed and no .sat file is written.
		if (args.Length<8) {
			Console.WriteLine("sellaTimbra33.exe  usuario  pwd   archivo  host  PDF  pve   archivo_key  archivo_cer [archParams]");
			return;
		}


		try {

			DateTime horaIni=DateTime.Now;

			string resp="";
			string logErr="";
			string msgError="";
			string datos_otros="";

			string Usuario = args[0];
			string pwd = args[1];
			string archivo = args[2];
			string host = args[3]+".stamping-host.example";

			string dig_qr = args[4];

			string masterpwd = args[5];
			string archKey = args[6];
			string archCer = args[7];
			string archParams;
			if (args.Length>=9) {
				archParams=args[8];
			} else {
				archParams="";
			}

			// Normalises the output mode: empty becomes NO, CBB is treated as JPG and SI as PDF,
			// so later code only distinguishes PDF, JPG and anything else.
			if (dig_qr=="") dig_qr="NO";
			if (!Q.dentro(dig_qr,"PDF,JPG,CBB,SI,NO")) {
				msgError = "error en PDF";
				goto nada;
			}
			if (dig_qr=="CBB") dig_qr="JPG";
			if (dig_qr=="SI") dig_qr="PDF";

			if (!File.Exists(archivo)) {
				msgError = "No hay Archivo "+archivo;
				goto nada;
			}

			string xml1 = "";
			// The true flag lets a byte order mark override the UTF-8 default.
			using (StreamReader sr = new StreamReader(archivo,System.Text.Encoding.UTF8,true)) {
				xml1 = sr.ReadToEnd();
			}
			if (xml1 == "") {
				msgError = archivo+"  vacio";
				goto nada;
			}


			string explicacion="";
			string master="";
			string dir_emisor="";
			string dir_receptor="";

			if (archParams!="") {
				string otros="";
				using (StreamReader sr = new StreamReader(archParams,System.Text.Encoding.UTF8,true)) {
					otros = sr.ReadToEnd();
				}
				// CR characters are removed so the later split on LF yields lines without trailing
				// CR.
				datos_otros = otros.Replace("\r","");
			}

//-------------------------------------------------------------

			if (xml1.Substring(0,4)=="<!--") {
				int n=xml1.IndexOf("-->");
				string ss=xml1.Substring(4,n-4);
				string[] v=ss.Split('|');
				if (v.Length>2) explicacion = v[2];
				if (v.Length>4) master = v[4];
				xml1 = xml1.Substring(n+3);
				n=xml1.IndexOf("<");
				if (n > 0) xml1 = xml1.Substring(n);
			}
			// A "<!DE--...-->" header carries the issuer address text used by the PDF; the DR
			// header below does the same for the receiver.
			if (xml1.Substring(0,6)=="<!DE--") {
				int n=xml1.IndexOf("-->");
				dir_emisor = xml1.Substring(6,n-6);
				xml1 = xml1.Substring(n+3);
				n=xml1.IndexOf("<");
				if (n > 0) xml1 = xml1.Substring(n);
			}
			if (xml1.Substring(0,6)=="<!DR--") {
				int n=xml1.IndexOf("-->");
				dir_receptor = xml1.Substring(6,n-6);
				xml1 = xml1.Substring(n+3);
				n=xml1.IndexOf("<");
				if (n > 0) xml1 = xml1.Substring(n);
			}
//---------------------------------
			if (!File.Exists(archKey)) {
				msgError="NO hay archivo Key  "+archKey;
				goto nada;
			}
			if (!File.Exists(archCer)) {
				msgError="NO hay archivo Certificado "+archCer;
				goto nada;
			}

			byte[] buf_key;
			byte[] buf_cer;

			buf_key = R.file_bytes(archKey);
			if (buf_key==null) {
				msgError = "Error leer llave privada "+archKey;
				goto nada;
			}
//
			buf_cer = R.file_bytes(archCer);
			if (buf_cer==null) {
				msgError = "Error leer llave publica "+archCer;
				goto nada;
			}

			string cer64 = Convert.ToBase64String(buf_cer);
			DateTime desde = default(DateTime);
			DateTime hasta = default(DateTime);

			string serie="";
			string rfc="";
			string s_datos="";

			// logErr is still empty here, so any text returned by cert_data means the certificate
			// was rejected. Its serial and RFC are used later for NoCertificado and the logo file
			// name.
			logErr+= certs.cert_data(cer64,out serie,out desde,out hasta,out rfc,out s_datos);
			if (logErr != "") {
				msgError = "error CER = "+logErr;
				goto nada;
			}

			string sellox="";
			string pem="";
			// masterpwd is the password used to turn the key bytes into the PEM text used for
			// signing.
			logErr+= sellaTimbra40.Clases.lib_sella.key_to_pem(buf_key,masterpwd,out pem);
			if (logErr!="") {
				msgError = "Error Desencriptar CSD "+logErr;
				goto nada;
			}

			bool reten = false;

			// Retention documents take their own signing path, and reten later makes the run stop
			// after the XML is saved, with no PDF or JPG.
			if (xml1.Contains("<retenciones:Retenciones")) {
				string xml2="";
				logErr = sellaReten(xml1, cer64, pem, serie, out xml2);
				if (logErr != "") {
					msgError = logErr;
					goto nada;
				}
				xml1=xml2;
				reten = true;
			} else {
				// The schemaLocation must reference the 3.3 schema and must be on a single line.
				string sch_loc = R.get_xml(xml1,"xsi:schemaLocation");
				if (sch_loc=="") {
					msgError = "Error Schema Location Invalido";
					goto nada;
				}

				if (!sch_loc.Contains("www.sat.gob.mx/sitio_internet/cfd/3/cfdv33.xsd")) {
					msgError = "Error Schema Location Invalido no es 3.3 ";
					goto nada;
				}

				if (sch_loc.Contains("\n") || sch_loc.Contains("\r")) {
					msgError = "Error Schema Location Invalido tiene LF o CR ";
					goto nada;
				}

				// Encoded CR/LF entities found in schemaLocation are removed from the whole XML,
				// not only from that attribute.
				if (sch_loc.Contains("&x0D;")) xml1 = xml1.Replace("&x0D;","");
				if (sch_loc.Contains("&x0A;")) xml1 = xml1.Replace("&x0A;","");
				if (sch_loc.Contains("&#xD;")) xml1 = xml1.Replace("&#xD;","");
				if (sch_loc.Contains("&#xA;")) xml1 = xml1.Replace("&#xA;","");

				// The certificate attributes go in before the original string is computed, so the
				// signed content includes them. The two spaces left after the tag name still let
				// the "<cfdi:Comprobante " replacement for Sello match.
				xml1 =  xml1.Replace("<cfdi:Comprobante ","<cfdi:Comprobante  NoCertificado=\""+serie+"\" Certificado=\""+cer64+"\" ");

				byte[] orig;
				string cad = cfdi33Xslt.calc_cadena_orig(xml1,out msgError);
				if (msgError != "") {
					goto nada;
				}

				// The UTF-8 bytes of the original string are signed with the PEM key; the
				// signature is then Base64-encoded into the Sello attribute.
				logErr+= Sella.sellar256_pem(UTF8Encoding.UTF8.GetBytes(cad),pem,out orig);
				if (logErr != "") {
					msgError = "Error Generar Sello Orignal de este CFDI = "+logErr;
					goto nada;
				}
				try {
					sellox = Convert.ToBase64String(orig);
				} catch (Exception ex) {
					msgError = "Error  conv sello a Base64= "+ex.ToString();
					goto nada;
				}
				xml1 = xml1.Replace("<cfdi:Comprobante ","<cfdi:Comprobante Sello=\""+sellox+"\" ");
			}
//
// -------------------------------------
			byte[] bytes_ret = null;
			string tfd="";
			string log_div="";
			string desc_err="";
			int num_tim;
			int cod_err = 0;

			// A non-zero cod_err or an empty tfd stops the run; otherwise tfd is the stamped XML
			// used by every later step.
			T5.timbrarV5Xml(host, Usuario, pwd, "XML", UTF8Encoding.UTF8.GetBytes(xml1),explicacion,master,out cod_err, out desc_err, out tfd, out log_div, out num_tim, out logErr);

			if (cod_err!=0) {
				// The signed XML is appended to the error text so the rejected document can be
				// inspected from the .sat file.
				msgError = log_div+"  "+cod_err+"  "+desc_err+"\n"+xml1;
				goto nada;
			} else if (tfd=="") {
				msgError = log_div+"  Regreso Timbre Vacio";
				goto nada;
			}

			string archxml = archivo+".xml";

			// Any earlier output is deleted first; a non-empty result from R.saveFile5 is treated
			// as a failed write here and below.
			if (File.Exists(archxml)) File.Delete(archxml);

			bytes_ret = Encoding.UTF8.GetBytes(tfd);
			resp = R.saveFile5(archxml,bytes_ret);

			if (resp != "") {
				msgError = "\nError Grabar archivo XML timbrado "+archxml+"\n";
				goto nada;
			}
//---
			if (reten==true) {
				// For retentions msgError holds the OK block, not an error; the jump only skips
				// the invoice-specific steps.
				msgError = getDatosSatReten(tfd);
				goto nada;
			}
//
			if (dig_qr=="PDF") {

				string archLogo="";

				byte[] logo;
				int y_ini,y_fin;
				lee_logo(rfc,out logo,out y_ini,out y_fin);

				string logo_tipo = "JPG";
				if (logo == null) logo_tipo = "";

				string rem="";
				string ven="";
				string oco="";
				string emp="";
				string tem="";
				string pep="";
				string ncl="";
				string npe="";
				string tfa="";

				// Each line is KEY=VALUE. For example "VEN=12" sets ven to "12", OBS text is
				// appended to master after a space, and unknown keys and empty lines are ignored.
				if (datos_otros!="") {
					datos_otros = datos_otros.Replace("\r","");
					string[] lineas = datos_otros.Split('\n');
					foreach (string linea in lineas) {
						string[] v = linea.Split('=');
						switch (v[0]) {
							case "REM": rem = v[1]; break;
							case "VEN": ven = v[1]; break;
							case "OCO": oco = v[1]; break;
							case "EMP": emp = v[1]; break;
							case "TEM": tem = v[1]; break;
							case "PEP": pep = v[1]; break;
							case "NCL": ncl = v[1]; break;
							case "NPE": npe = v[1]; break;
							case "OBS": master += " "+v[1]; break;
							case "TFA": tfa = v[1]; break;
						}
					}
				}

				eComprobante33 Comprobante = new eComprobante33();
				logErr = eComprobante33.lee_xml(Comprobante,"CFDI",tfd);
				if (logErr != "") {
					msgError = "Error leer xml:"+logErr;
					goto nada;
				}

				// Observaciones gets the header master text plus any OBS values.
				Comprobante.observaciones = master;

				Comprobante.remision = rem;
				Comprobante.vendedor = ven;
				Comprobante.ord_compra = oco;
				Comprobante.embarque_por = emp;
				Comprobante.talon_embarque = tem;
				Comprobante.pedido_por = pep;
				Comprobante.num_cliente = ncl;
				Comprobante.num_pedido = npe;
				Comprobante.tipo_fact = tfa;

				Comprobante.dirEmisor = dir_emisor;
				Comprobante.dirReceptor = dir_receptor;

//
				string  cad_tim;

				logErr = R.get_nodoTimbre(tfd, out cad_tim);
				if (logErr != "") {
					msgError = "Error leer nodo timbre:"+logErr;
					goto nada;
				}

				// A non-empty result from R.get_nodoTimbre is treated as an error; otherwise
				// cad_tim feeds the printed stamp string.
				Comprobante.cadena_timbre = R.gen_cadena_tim11(cad_tim);

				ef33pdf pdf = new ef33pdf();

				logErr = pdf.crea_pdf(Comprobante, out bytes_ret, logo, logo_tipo, y_ini, y_fin, false,false);

				if (logErr!="") {
					msgError = "Error generar PDF:"+logErr;
					goto nada;
				}

				archLogo = archivo+".pdf";
				if (File.Exists(archLogo)) File.Delete(archLogo);

				resp = R.saveFile5(archLogo,bytes_ret);
				if (resp != "") {
					msgError = "\nError Grabar archivo PDF timbrado "+archLogo+"\n";
					goto nada;
				}
			} else if (dig_qr=="JPG") {

				eComprobante33 ecfd = new eComprobante33();
				logErr = eComprobante33.lee_xml(ecfd,"USER",tfd);
				if (logErr != "") {
					msgError = log_div+" ERR leer xml "+logErr;
					goto nada;
				}
				string nsat="";

				// The fe parameter is the last 8 characters of sello_orig; together with uuid,
				// both RFCs and total it forms the verification URL encoded in the JPG.
				nsat = ecfd.sello_orig.Substring(ecfd.sello_orig.Length-8);
				string fet = "https://verificacfdi.facturaelectronica.sat.gob.mx/default.aspx?id="+ecfd.uuid
					+ "&re="+ecfd.emisor_rfc
					+ "&rr="+ecfd.receptor_rfc
					+ "&tt="+Q.dToStr(ecfd.total)
					+ "&fe="+nsat;

				logErr = sellaTimbra40.Clases.lib_jpg.jpg33.gen_cbb(fet,out bytes_ret);
				if (logErr != "" || bytes_ret==null) {
					// An empty result with no error text still counts as a failure.
					if (logErr=="" && bytes_ret==null) logErr = "viene vacio JPG";
					bytes_ret = null;
					msgError = "ERR genera JPG "+logErr;
					goto nada;
				}

				string apdf = archivo+".jpg";
				if (File.Exists(apdf)) File.Delete(apdf);

				resp = R.saveFile5(apdf,bytes_ret);
				if (resp != "") {
					msgError = "\nError Grabar JPG "+apdf+"\n";
					goto nada;
				}

			}
//
			msgError = getDatosSat(tfd);
//			

nada:

			string archout = archivo+".sat";

			// Errors and success share this file, and the reader tells them apart by the leading
			// "OK".
			if (File.Exists(archout)) File.Delete(archout);

			bytes_ret = Encoding.UTF8.GetBytes(msgError);
			resp = R.saveFile5(archout, bytes_ret);

			return;
		} catch (Exception ex) {
			Console.WriteLine("Error "+ex.ToString());
			// An unexpected exception still produces a .sat file, built from args[2] because
			// archivo is out of scope here.
			try {
				string archsat = args[2]+".sat";
				if (File.Exists(archsat)) File.Delete(archsat);
				R.saveFile5(archsat, Encoding.UTF8.GetBytes("Error "+ex.ToString()));
			} catch (Exception ex2) {
				Console.WriteLine("Error "+ex2.ToString());
			}
		}

	}

	/// <summary>
	/// Adds NumCert and Cert to the retention root, computes its original string, signs it and
	/// inserts Sello. It returns "" with the signed XML in xml2, or an error message with xml2 left
	/// empty. A missing RFCEmisor aborts before any change is made.
	/// </summary>
	public static string sellaReten(string xml1, string cer64, string pem, string serie, out string xml2) {

		xml2 = "";
		if (xml1=="") return "XML vacio";
		if (cer64=="" || pem=="") return "LLaves invalidas";

		string resp="";
		string logErr="";

		try {

			string rfc = R.get_xml(xml1,"RFCEmisor=");
			if (rfc=="") return "No hay RFC";
			xml1 =  xml1.Replace("<retenciones:Retenciones ","<retenciones:Retenciones NumCert=\""+serie+"\" Cert=\""+cer64+"\" ");
			string orig = Retencion.calc_cadena_orig(xml1,out logErr);
			if (logErr != "") return logErr;

			string sellox="";

			resp= Sella.sellar_pem(orig,pem,out sellox);
			if (resp != "") {
				return "Error Generar Sello Orignal de este CFDI = "+resp;
			}

			xml1 = xml1.Replace("<retenciones:Retenciones ","<retenciones:Retenciones Sello=\""+sellox+"\" ");

			xml2 = xml1;

			return "";

		} catch (Exception ex) {
			return "ERR "+ex.ToString();
		}

	}


	/// <summary>
	/// Returns "" when no stamp node can be read; otherwise it builds the OK block, one KEY=value
	/// per line. The CADENA-TIMBRE line is left empty if rebuilding the stamp string throws.
	/// </summary>
	public static string getDatosSat(string xml1) {

		string cerNum = R.get_xml(xml1,"NoCertificado=");

		string logErr="";

		string cad_tim="";

		logErr = R.get_nodoTimbre(xml1, out cad_tim);
		if (logErr != "") return "";

		string uuid="";
		string sello_sat="";
		DateTime fh_tim;

		string n_serie_sat="";
		string sello_orig="";
		string sello_cad="";
		string sello_cfd="";

		R.get_timbre11(cad_tim, out uuid, out fh_tim, out sello_sat, out n_serie_sat, out sello_orig, out sello_cad, out sello_cfd);

		try {
			sello_cfd = R.gen_cadena_tim11(uuid,fh_tim,sello_cad,sello_orig, n_serie_sat ,sello_sat, sello_cfd);
		} catch (Exception) {
			sello_cfd = "";
		}

		logErr = "OK"+
			"\nUUID="+uuid+
			"\nFECHA-TIMBRE="+R.fecha_xml(fh_tim)+
			"\nSERIE-SAT="+n_serie_sat+
			"\nSELLO-SAT="+sello_sat+
			"\nCADENA-TIMBRE="+sello_cfd+
			"\nSERIE-CER="+cerNum+
			"\nSELLO-ORIG="+sello_orig+
			"\n";

		return logErr;
	}


	/// <summary>
	/// Builds the same OK block as getDatosSat from the whole retention XML, using sello_cad
	/// directly as the stamp string.
	/// </summary>
	public static string getDatosSatReten(string xml1) {

		string cerNum = R.get_xml(xml1,"NoCertificado=");

		string re = "";

		string uuid="";
		string sello_sat="";
		DateTime fh_tim;

		string n_serie_sat="";
		string sello_orig="";
		string sello_cad="";

		R.get_timbre(xml1,out uuid,out fh_tim,out sello_sat,out n_serie_sat, out sello_orig, out sello_cad, out cerNum);

		re = "OK"+
			"\nUUID="+uuid+
			"\nFECHA-TIMBRE="+R.fecha_xml(fh_tim)+
			"\nSERIE-SAT="+n_serie_sat+
			"\nSELLO-SAT="+sello_sat+
			"\nCADENA-TIMBRE="+sello_cad+
			"\nSERIE-CER="+cerNum+
			"\nSELLO-ORIG="+sello_orig+
			"\n";

		return re;
	}


	/// <summary>
	/// Duplicate keys make Dictionary.Add throw, and a line without '=' throws on v[1].
	/// </summary>
	private static Dictionary<string,string> leeOtros(string campos) {
		Dictionary<string,string> dic = new Dictionary<string,string>();
			
		campos = campos.Replace("\r","");
		string[] w = campos.Split('\n');
		foreach (string s in w) {
			string[] v = s.Split('=');
			dic.Add(v[0],v[1]);
		}
		return dic;
	}

	/// <summary>
	/// Loads the logo from the RFC plus ".jpg" and vertical bounds from the RFC plus ".y", written
	/// as "first,second". Each bound is set only if it passes Q.es_num, and missing or rejected
	/// fields leave 0. A missing JPG leaves logo null, which makes Main pass an empty logo type.
	/// </summary>
	private static void lee_logo(string rfc, out byte[] logo, out int y_ini, out int y_fin) {

		logo = null;
		y_ini = 0;
		y_fin = 0;

		string datos = "";

		string archivo = rfc+".jpg";
		if (File.Exists(archivo)) {
			logo = R.file_bytes(archivo);
		}

		archivo = rfc+".y";
		if (File.Exists(archivo)) {
			datos = R.lee_arch_ut8(archivo);

			string[] v = datos.Split(',');
			if (v.Length <= 0) return;
			if (!Q.es_num(v[0])) return;
			y_ini = Q.char_to_num(v[0]);

			if (v.Length<2) return;
			if (!Q.es_num(v[1])) return;
			y_fin = Q.char_to_num(v[1]);
		}
	}
}
