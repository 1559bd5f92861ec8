/*
 * A command-line tool that seals a CFDI 4.0 invoice or a withholding XML with the issuer's key and
 * certificate, sends it for stamping and writes the outputs beside the input file. Main strips
 * optional leading comment blocks that carry email, client name and addresses, then loads the key
 * and certificate. It seals through Apoyo or the 4.0 XSLT chain, stamps with
 * cte_tim.T5.timbrarV5Xml and saves the stamped XML. Depending on the output mode it also writes a
 * PDF or a QR JPG. Apart from the usage case, the run ends by writing input.sat with either error
 * text or the OK report.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;

namespace sellaTimbra40
{
	class Program
	{
		static void Main (string[] args)
		{
			// With fewer than 8 arguments only the usage line is printed and no .sat file is
			// written.
			if (args.Length < 8) {
				Console.WriteLine ("sellaTimbra40.exe  usuario  pwd   archivo  host  PDF  pve   archivo_key  archivo_cer [archParams]");
				return;
			}
			try {
				string err_arch_sat = "";
				string err_grabar = "";
				string arch_sat = "";
				string arch_otros = "";
				
				string ws_usr = args [0];
				string ws_pwd = args [1];
				string xml_cfd1 = args [2];

				// The fourth argument is only a prefix. The service domain is appended here, and
				// the stamping call sees the suffix already present and adds nothing more.
				string ws_host = args [3] + ".pac-timbrado.example";
				string OUT = args [4];
				// ptv_plaza is the password passed to lib_sella.key_to_pem to decrypt the private
				// key file.
				string ptv_plaza = args [5];
				string ptv_llave_priv_arch = args [6];
				string ptv_cert_arch = args [7];

				//para los archivos otros  separados con \n
				if (args.Length >= 9) {
					arch_otros = args [8]; 
				}

				string email_a = "";

				byte[] contenido;

				string errores = "";
				bool timbrar = false;
				
				// Processing goes on only when Q.dentro accepts OUT against the list
				// PDF,JPG,CBB,SI,NO.
				if (!lib_q.Q.dentro (OUT, "PDF,JPG,CBB,SI,NO")) {
					errores = "error en PDF";
				} else {
					// CBB is handled as JPG and SI as PDF. NO stays as it is and later falls to
					// the branch that only writes the report.
					if (OUT == "CBB")
						OUT = "JPG"; 
					if (OUT == "SI")
						OUT = "PDF";
				
					//verifica existencia de archivo sin firmar
					if (!File.Exists (xml_cfd1)) {
						errores = "No hay Archivo " + xml_cfd1;
					}
				}
				
				string my_p = "";
				
				// Errors chain through the errores string. Each later stage runs only while it is
				// still empty, so the first failure is the one reported.
				if (errores == "") {
					//lee el contenido del XML sin sellar  permite unicode
					using (StreamReader sr = new StreamReader(xml_cfd1, Encoding.UTF8, true)) {
						// The reader detects a byte order mark and falls back to UTF-8 when there
						// is none.
						my_p = sr.ReadToEnd ();
					}
					if (my_p == "") {
						errores = xml_cfd1 + "  vacio";
					}
				}
				
				string dir_e = "";
				string dir_r = "";
				string campos_T = "";

				//si viene sello de boveda el nombre del cliente va en el c4 de los datos que vienen entre guiones
				string nom_cliente = "";
				
				if (errores == "") {
					//campos T son los que no estan el el xml ni en el sat
					if (arch_otros != "") {
						string my_t = "";
						using (StreamReader sr = new StreamReader(arch_otros, Encoding.UTF8, true)) {
							my_t = sr.ReadToEnd ();
						}
						// The lines of campos_T are key=value pairs parsed later for the PDF.
						// Carriage returns are dropped so the lines split on \n alone.
						campos_T = my_t.Replace ("\r", "");
					}
					
					//verifica inicio string origen
					if (my_p.Substring (0, 4) == "<!--") {
						// An origin block starting with <!-- holds pipe-separated fields: index 2
						// is the notification email and index 4 the client name. For example,
						// a|b|c|d|e gives email c and name e.
						int p_fin = my_p.IndexOf ("-->");
						string s1 = my_p.Substring (4, p_fin - 4);
						
						//de aqui sacas el email y el nombre del cliente
						string[] aDirs = s1.Split (new char[] {'|'});
						if (aDirs.Length > 2) {
							email_a = aDirs [2];
						}
						if (aDirs.Length > 4) {
							nom_cliente = aDirs [4];
						}
						
						//quita string origen  y lo deseca
						my_p = my_p.Substring (p_fin + 3);
						
						// After the block is removed, anything before the next '<', such as a line
						// break, is dropped so the next check sees the next tag at position 0.
						p_fin = my_p.IndexOf ("<");
						if (p_fin > 0) {
							my_p = my_p.Substring (p_fin);
						}
					}
					
					//verifica inicio direc_emisor <!DE--
					if (my_p.Substring (0, 6) == "<!DE--") {
						// The emitter address block is recognized only after the origin block and
						// before the receiver block, because each check looks only at the start of
						// the remaining text.
						int p_fin = my_p.IndexOf ("-->");
						dir_e = my_p.Substring(6, p_fin - 6);

						//quita string origen  y lo deseca
						my_p = my_p.Substring (p_fin + 3);
						
						p_fin = my_p.IndexOf ("<");
						if (p_fin > 0) {
							my_p = my_p.Substring (p_fin);
						}
					}

					//verifica inicio direc_receptor <!DR--
					if (my_p.Substring(0, 6) == "<!DR--")
					{
						int p_fin = my_p.IndexOf ("-->");
						// The receiver address text between <!DR-- and --> is passed to the PDF
						// unchanged.
						dir_r = my_p.Substring(6, p_fin - 6);

						//quita string origen  y lo deseca
						my_p = my_p.Substring (p_fin + 3);
						
						p_fin = my_p.IndexOf ("<");
						if (p_fin > 0) {
							my_p = my_p.Substring (p_fin);
						}
					}

					// The key and certificate files are checked only after the header blocks are
					// removed. Both are then read as raw bytes.
					if (!File.Exists (ptv_llave_priv_arch)) {
						errores = "NO hay archivo Key  " + ptv_llave_priv_arch;
					} else if (!File.Exists (ptv_cert_arch)) {
						errores = "NO hay archivo Certificado " + ptv_cert_arch;
					}
				}

				byte[] llave_arch = null;
				byte[] cer_arch = null;

				if (errores == "") {
					llave_arch = lib_r.R.file_bytes (ptv_llave_priv_arch);
					if (llave_arch == null) {
						errores = "Error leer llave privada " + ptv_llave_priv_arch;
					} else {
						cer_arch = lib_r.R.file_bytes (ptv_cert_arch);
						if (cer_arch == null) {
							errores = "Error leer llave publica " + ptv_cert_arch;
						}
					}
				}

				string cer_64 = "";
				string serie_cer = "";
				string rfc_emi = "";
				string llave_privada = "";

				if (errores == "") {
					cer_64 = Convert.ToBase64String (cer_arch);
					DateTime cer_ini;
					DateTime cer_fin;
					string nom_cer = "";

					// The Base64 certificate yields its serial number, used as NoCertificado, and
					// the issuer RFC, used later to find the logo files.
					err_arch_sat = Clases.lib_certs.certs.cert_data (cer_64, out serie_cer, out cer_ini, out cer_fin, out rfc_emi, out nom_cer);
					if (err_arch_sat != "") {
						errores = "error CER = " + err_arch_sat;
					} else {
						err_arch_sat = Clases.lib_sella.key_to_pem (llave_arch, ptv_plaza, out llave_privada);
						if (err_arch_sat != "") {
							errores = "Error Desencriptar CSD " + err_arch_sat;
						}
					}
				}

				if (errores == "") {
					//retenciones - solo el sello se cambia
					if (my_p.Contains("<retenciones:Retenciones")) {
						string xml_sellado = "";

						err_arch_sat = Clases.Apoyo.sellaReten (my_p, cer_64, llave_privada, serie_cer, out xml_sellado);

						if (err_arch_sat != ""){
							errores = err_arch_sat;
						} else {
							my_p = xml_sellado;
							timbrar = true;
						}
					}
					else
					{
						// For an invoice, xsi:schemaLocation must exist, reference the CFDI 4.0
						// schema and contain no raw CR or LF before sealing starts.
						string ss_xsl = lib_r.R.get_xml(my_p, "xsi:schemaLocation");
						if (ss_xsl == "")
						{
							errores = "Error Schema Location Invalido";
						}
						else if (!ss_xsl.Contains("www.sat.gob.mx/sitio_internet/cfd/4/cfdv40.xsd"))
						{
							errores = "Error Schema Location Invalido no es 4.0 ";
						}
						else if (ss_xsl.Contains("\n") || ss_xsl.Contains("\r"))
						{
							errores = "Error Schema Location Invalido tiene LF o CR ";
						}
						else
						{
							// Encoded CR/LF entities found in schemaLocation are removed from the
							// whole document, not only from the attribute, before the chain is
							// built.
							if (ss_xsl.Contains("&x0D;"))
							{
								my_p = my_p.Replace("&x0D;", "");
							}
							if (ss_xsl.Contains("&x0A;"))
							{
								my_p = my_p.Replace("&x0A;", "");
							}

							if (ss_xsl.Contains("&#xD;"))
							{
								my_p = my_p.Replace("&#xD;", "");
							}
							if (ss_xsl.Contains("&#xA;"))
							{
								my_p = my_p.Replace("&#xA;", "");
							}

							string my_cadena = "";

							// The two spaces after the tag name keep "<cfdi:Comprobante "
							// matchable, so the Sello added later lands before NoCertificado. The
							// chain is computed with the certificate attributes present but
							// without Sello.
							my_p = my_p.Replace ("<cfdi:Comprobante ", "<cfdi:Comprobante  NoCertificado=\"" + serie_cer + "\" Certificado=\"" + cer_64 + "\" ");
							// The 4.0 XSLT builds the original chain from the XML as it now
							// stands. Its UTF-8 bytes are then signed with the decrypted key, and
							// the raw signature is Base64-encoded into Sello.
							my_cadena = Clases.lib_Xslt40.cfdi40Xslt.calc_cadena_orig (my_p, out err_arch_sat);

							if (err_arch_sat != "") {
								errores = err_arch_sat;
							} else {
								//sella y obtiene sello original con CSD ya desencriptado
								err_arch_sat = Clases.lib_sella.sellar256_pem (Encoding.UTF8.GetBytes (my_cadena), llave_privada, out contenido);

								if (err_arch_sat != "") {
									errores = "Error Generar Sello Orignal de este CFDI = " + err_arch_sat;
								} else {
									string sello_orig = "";

									//general el sello en base 64
									try {
										sello_orig = Convert.ToBase64String(contenido);  //contenido es el sello original.
									} catch (Exception e) {
										errores = "Error  conv sello a Base64= " + e.ToString ();
									}

									if (errores == "") {
										//inserta información sello en XML sin timbrar
										my_p = my_p.Replace ("<cfdi:Comprobante ", "<cfdi:Comprobante Sello=\"" + sello_orig + "\" ");
										timbrar = true;
									}
								}
							}
						}
					}
				}

				//timbra el XML sellado
				if (timbrar) {
					contenido = null;
					byte[] pdf_reten = null;
					string xml_tim = "";
					string uuid = "";
					string err_email = "";
					string MSG = "";
					int SALDO = 0;
					int CODIGO = 0;

					// The client name is reduced to ASCII before it reaches the PDF.
					nom_cliente = Clases.Apoyo.convAsci (nom_cliente);

					byte[] buf = Encoding.UTF8.GetBytes (my_p);
					
					// The document is sent with type XML, so only timbrarV5Xml's own checks apply.
					// The UUID and seal cross-checks of timbrarV5 are not run on this path.
					Clases.cte_tim.T5.timbrarV5Xml (ws_host, ws_usr, ws_pwd, "XML", buf, email_a, out CODIGO, out MSG, out xml_tim, out uuid, out SALDO, out err_email);

					if (CODIGO != 0) {
						// On a service error the report holds the uuid, the code, the message and
						// the whole sealed XML.
						errores = uuid + "  " + CODIGO.ToString () + "  " + MSG + "\n" + my_p;
					}
					else if (xml_tim == "") {
						errores = uuid + "  Regreso Timbre Vacio";
					}
					else {
						// The stamped XML is written as the input name plus .xml, replacing any
						// existing file. The PDF and JPG follow the same naming.
						string nom_xml_timbrado = xml_cfd1 + ".xml";
						if (File.Exists (nom_xml_timbrado)) {
							File.Delete (nom_xml_timbrado);
						}
						contenido = Encoding.UTF8.GetBytes (xml_tim);
						err_grabar = lib_r.R.saveFile5 (nom_xml_timbrado, contenido);
						if (err_grabar != "") {
							errores = "\nError Grabar archivo XML timbrado " + nom_xml_timbrado + "\n";
						}
						else if (OUT == "PDF") {
							int y_ini = 0;
							int y_fin = 0;
							//lee los y iniciales de casillas pos default
							byte[] logo = null;
							
							// Withholding stamps get their PDF from the lib_rt10 reader and
							// generator, with no logo and no extra fields.
							if (xml_tim.Contains("<retenciones:Retenciones"))
							{
								Clases.lib_rt10.eRetencion eRet = new Clases.lib_rt10.eRetencion();

								//lee XML
								err_arch_sat = Clases.lib_rt10.eRetencion.lee_xml(eRet, "0", "CFDI", xml_tim);
								if (err_arch_sat != "") {
									errores = "Error generar PDF:" + err_arch_sat;
								} else {
									err_arch_sat = Clases.lib_rt10pdf.eRetencionPdf.crea_pdf(eRet, out pdf_reten, logo, "", y_ini, y_fin, true, false);
									if (err_arch_sat != "") {
										errores = "Error generar PDF:" + err_arch_sat;
									} else {
										string nom_pdf = xml_cfd1 + ".pdf";

										if (File.Exists (nom_pdf)) {
											File.Delete (nom_pdf);
										}
										err_grabar = lib_r.R.saveFile5(nom_pdf, pdf_reten);
										if (err_grabar != "") {
											errores = "\nError Grabar archivo PDF timbrado " + nom_pdf + "\n";
										} else {
											errores = Clases.Apoyo.getDatosSatReten(xml_tim);
										}
									}
								}
							}
							else {

								//regresa logo en jpg y y_inicales
								lee_logo (rfc_emi, out logo, out y_ini, out y_fin);
								
								string lee_logotipo = "JPG";
								if (logo == null)
									lee_logotipo = "";
								
								string tp = "";
								string vendedor = "";
								string ord_compra = "";
								string embarque_por = "";
								string talon_embarque = "";
								string pedido_por = "";
								string num_cliente = "";
								string num_pedido = "";
								string tipo_fact = "";

								// Each extra line is KEY=value. Known keys fill PDF fields and OBS
								// is appended to the client name. Blank lines and unknown keys
								// match no case and are ignored.
								if (campos_T != "") {
									campos_T = campos_T.Replace ("\r", "");
									string[] Datos1 = campos_T.Split (new char[] {'\n'});
									foreach (string cmp in Datos1) { 
										string[] Datos2 = cmp.Split (new char[] {'='});
										switch (Datos2 [0]) {
											case "REM":
											tp = Datos2 [1];
												break;
											case "VEN":
											vendedor = Datos2 [1];
												break;
											case "OCO":
											ord_compra = Datos2 [1];
												break;
											case "EMP":
											embarque_por = Datos2 [1];
												break;
											case "TEM":
											talon_embarque = Datos2 [1];
												break;
											case "PEP":
											pedido_por = Datos2 [1];
												break;
											case "NCL":
											num_cliente = Datos2 [1];
												break;
											case "NPE":
											num_pedido = Datos2 [1];
												break;
											case "OBS":
											nom_cliente += " " + Datos2 [1]; 
												break;
											case "TFA":
											tipo_fact = Datos2 [1]; 
												break;
										}
									}
								}
								
								
								Clases.lib_ef40.eComprobante40 eCOMP = new Clases.lib_ef40.eComprobante40 ();
								
								solvolor.Clases.lib_ef40pdf.Odatos param = new solvolor.Clases.lib_ef40pdf.Odatos ();
								
								err_arch_sat = Clases.lib_ef40.eComprobante40.lee_xml (eCOMP, "CFDI", xml_tim);
								if (err_arch_sat != "") {
									errores = "Error leer xml:" + err_arch_sat;
								} else {
									param.obs1 = nom_cliente;
									param.vendedor = vendedor;
									param.ord_compra = ord_compra;
									param.embarque_por = embarque_por;
									param.talon_embarque = talon_embarque;
									param.pedido_por = pedido_por;
									param.num_cliente = num_cliente;
									param.num_pedido = num_pedido;
									
									param.tipoFact = tipo_fact;
									
									param.dirEmisor = dir_e;
									param.dirReceptor = dir_r;
									
									//leer nodo timbre para armar la cadena
									string payload = "";
									// The stamp node is read from the stamped XML so that its
									// chain can be printed on the PDF.
									err_arch_sat = lib_r.R.get_nodoTimbre (xml_tim, out payload);
									if (err_arch_sat != "") {
										errores = "Error leer nodo timbre:" + err_arch_sat;
									} else {
										eCOMP.cadena_timbre = lib_r.R.gen_cadena_tim11 (payload);

										solvolor.Clases.lib_ef40pdf gen_pdf = new solvolor.Clases.lib_ef40pdf ();

										err_arch_sat = gen_pdf.crea_pdf(eCOMP, out pdf_reten, logo, lee_logotipo, y_ini, y_fin, false, false, param);

										if (err_arch_sat != "") {
											errores = "Error generar PDF:" + err_arch_sat;
										} else {
											string nom_pdf = xml_cfd1 + ".pdf";
											
											if (File.Exists (nom_pdf)) {
												File.Delete (nom_pdf);
											}
											err_grabar = lib_r.R.saveFile5(nom_pdf, pdf_reten);
											if (err_grabar != "") {
												errores = "\nError Grabar archivo PDF timbrado " + nom_pdf + "\n";
											} else {
												errores = Clases.Apoyo.getDatosSat(xml_tim);
											}
										}
									}
								}
							}
						}
						else if (OUT == "JPG" && xml_tim.Contains("<retenciones:Retenciones")) {
							// A withholding document gets its QR through lib_jpg's withholding reader.
							err_arch_sat = Clases.lib_jpg.jpg33.gen_cbb_arch(xml_cfd1 + ".jpg", xml_tim);
							// For withholding documents gen_cbb_arch writes the JPG straight to
							// the file, and getDatosSat still routes to the withholding report.
							errores = err_arch_sat != "" ? "ERR genera JPG " + err_arch_sat : Clases.Apoyo.getDatosSat(xml_tim);
						}
						else if (OUT == "JPG") {
							Clases.lib_ef40.eComprobante40 eCOMP = new Clases.lib_ef40.eComprobante40 ();
							err_arch_sat = Clases.lib_ef40.eComprobante40.lee_xml (eCOMP, "USER", xml_tim);
							if (err_arch_sat != "") {
								errores = uuid + " ERR leer xml " + err_arch_sat;
							} else {
								// Definimos Sello digital original sus últimos 8 dígitos
								
								string ultimos_8_sello = "";
								
								// The QR text carries the UUID, both RFCs, the total and the last
								// 8 characters of the original seal. For example, a seal ending
								// ...AbCd1234 contributes fe=AbCd1234.
								ultimos_8_sello = eCOMP.sello_orig.Substring(eCOMP.sello_orig.Length - 8);
								
								//String para el QR
								String lin3 = "https://verificacfdi.facturaelectronica.sat.gob.mx/default.aspx?id=" + eCOMP.uuid + "&re=" + eCOMP.emisor_rfc + "&rr=" + eCOMP.receptor_rfc + "&tt=" + lib_q.Q.dToStr(eCOMP.total) + "&fe=" + ultimos_8_sello;

								err_arch_sat = Clases.lib_jpg.jpg33.gen_cbb(lin3, out pdf_reten);
								// A null image with no error message is turned into the error
								// "viene vacio JPG".
								if ((err_arch_sat != "") || (pdf_reten == null)) {
									if ((err_arch_sat == "") && (pdf_reten == null))
										err_arch_sat = "viene vacio JPG";
									pdf_reten = null;
									errores = "ERR genera JPG " + err_arch_sat;
								}
								else {
									string nom_jpg = xml_cfd1 + ".jpg";
									if (File.Exists (nom_jpg)) {
										File.Delete (nom_jpg);
									}
									err_grabar = lib_r.R.saveFile5 (nom_jpg, pdf_reten);
									if (err_grabar != "") {
										errores = "\nError Grabar JPG " + nom_jpg + "\n";
									} else {
										errores = Clases.Apoyo.getDatosSat(xml_tim);
									}
								}
							}
						}
						else {
							// Mode NO reaches here, so no file is made beyond the stamped XML.
							errores = Clases.Apoyo.getDatosSat(xml_tim);
						}
					}
				}
				
				// The .sat file is rewritten at the end of the try block, whether errores holds an
				// error or the OK report.
				arch_sat = xml_cfd1 + ".sat";
				if (File.Exists (arch_sat)) {
					File.Delete (arch_sat);
				}
				contenido = Encoding.UTF8.GetBytes (errores);
				err_grabar = lib_r.R.saveFile5 (arch_sat, contenido);
			} catch (Exception e) {
				// Any exception in Main is printed and, where the write succeeds, its message is
				// saved to the .sat file so callers still find a result.
				Console.WriteLine ("Error " + e.ToString ());
				try {
					File.WriteAllBytes (args [2] + ".sat", Encoding.UTF8.GetBytes ("Error " + e.Message));
				} catch (Exception) {
				}
			}
			
		}

		/// <summary>
		/// Looks for rfc.jpg as the PDF logo and rfc.y as comma-separated start and end y
		/// positions. A missing file, or a first field that Q.es_num rejects, leaves both positions
		/// at 0. The second field is read only when it is present and accepted.
		/// </summary>
		static void lee_logo(string rfc, out byte[] logo, out int y_ini, out int y_fin)
		{
			logo = null;
			y_ini = 0;
			y_fin = 0;
			string s = "";
			s = rfc + ".jpg";
			
			if (File.Exists (s)) {
				logo = lib_r.R.file_bytes (s);
			}
			
			s = rfc + ".y";
			
			if (!File.Exists (s)) {
				return;
			}
			
			s = lib_r.R.lee_arch_ut8 (s);
			string[] n = s.Split (new char[] {','});
			
			if ((n.Length == 0) || (!lib_q.Q.es_num (n [0]))) {
				return;
			}
			
			y_ini = lib_q.Q.char_to_num (n [0]);
			
			if ((n.Length >= 2) && (lib_q.Q.es_num (n [1]))) {
				y_fin = lib_q.Q.char_to_num (n [1]);
			}
		}
	}
	
}
/* fin de Program.cs
 * ============= */
