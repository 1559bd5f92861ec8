/*
 * Reads a pipe-delimited payroll batch file, checks it, and builds, signs and optionally stamps
 * one payroll invoice XML per employee. Main first reads header records up to INI and loads the
 * certificate and the private key. It then reads each E01…F01 receipt block up to FIN into a
 * Nomina12, cross-checks each receipt's totals and the batch totals, and generates and signs the
 * XML. After that it either writes unstamped XML files (NOTIMBRE mode) or sends each XML to the
 * stamping service, saving the stamped XML, an optional PDF, a .sat result file and a line in a
 * .folios file. The static hay_error flag is shared: ReportError sets it, and Main checks it after
 * parsing and after validation so that no XML is produced for a flawed batch.
 */
namespace solvolor {
using lib_q;
using lib_r;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using Nomina12 = solvolor.Clases.ef40Comple.Nomina12;
using eSubContratacion12 = solvolor.Clases.ef40Comple.eSubContratacion12;
using ePercepcion12 = solvolor.Clases.ef40Comple.ePercepcion12;
using eHorasExtra12 = solvolor.Clases.ef40Comple.eHorasExtra12;
using eJubilacionPensionRetiro12 = solvolor.Clases.ef40Comple.eJubilacionPensionRetiro12;
using eSeparacionIndemnizacion12 = solvolor.Clases.ef40Comple.eSeparacionIndemnizacion12;
using eDeduccion12 = solvolor.Clases.ef40Comple.eDeduccion12;
using eOtrosPagos12 = solvolor.Clases.ef40Comple.eOtrosPagos12;
using eSubsidioAlEmpleo12 = solvolor.Clases.ef40Comple.eSubsidioAlEmpleo12;
using eCompensacionSaldosAFavor12 = solvolor.Clases.ef40Comple.eCompensacionSaldosAFavor12;
using eIncapacidad12 = solvolor.Clases.ef40Comple.eIncapacidad12;
using eComprobante40 = solvolor.Clases.Cfdi40Models.eComprobante40;
using Concepto40 = solvolor.Clases.Cfdi40Models.Concepto40;
using CfdiRelacionados40 = solvolor.Clases.Cfdi40Models.CfdiRelacionados40;
using Ef40gen = solvolor.Clases.ef40gen.Ef40gen;
using cfdi40Xslt = solvolor.Clases.lib_Xslt40.cfdi40Xslt;

class Program {
 public class PayrollStamper {

 /// <summary>
 /// Set only by ReportError and never reset. Parsing and validation keep going so that every error
 /// is logged, but Main stops before generating XML once the flag is true.
 /// </summary>
 public static bool hay_error=false;
 /// <summary>
 /// Replaced by the fourth argument. A PDF is made only when the value is exactly "SI", so "NO" or
 /// any other text turns PDFs off.
 /// </summary>
 public static string genPdf="SI";
 public static bool ReviewRfc=false;
 /// <summary>
 /// Set by an ADD header record. It decides whether each receipt's addenda text is wrapped in a
 /// cfdi:Addenda element before stamping.
 /// </summary>
 public static bool lleva_adenda=false;

 public static void Main( string[] args ) {
  // Arguments in order are the batch file, an optional host, an optional output directory and an
  // optional PDF flag.
  if(args.Length<1) {
     Log("Uso: solvolor  archivo [host]  [directorio_dejar_xml] [pdf:NO]");
     return;
  }
  string archivo=args[0];
  if(!File.Exists(archivo)) { Log("No hay archivo "+archivo); return; }
  string host="ws.pac-service.example";
  if(args.Length>=2) {
   // An argument longer than 8 characters that starts with "10." is used as a direct address, and
   // "localhost" is used unchanged. Any other value is treated as a prefix and has the service
   // domain appended; for example "pruebas" becomes a host containing "pruebas.", which relaxes
   // the certificate RFC check and skips the balance query.
   if(args[1].Length>8 && args[1].Substring(0,3)=="10.") host=args[1];
   else
    if(args[1]=="localhost") host=args[1];
    else host=args[1]+".pac-service.example";
  }
  Log(host);

  string dir_home="";
  if(args.Length>=3) {
   // A trailing slash is added so the directory can be put straight in front of output file names.
   // Without this argument the prefix is empty.
   dir_home=args[2]+"/";
   if(!Directory.Exists(dir_home)) { Log("No existe directorio= "+dir_home); return; }
  }

  if(args.Length>=4) {
   genPdf=args[3];
  }

  string err1="";
  string ss_rfc="";
  string clavePem="";
  string clave="";
  string cer1="";

  string witero="";
  string rfcEmisor="";
  string nomEmisor="";
  string RegimenFiscalEmisor="";
  string curpEmisor="";
  string domicilio="";

  string programo="";
  string serie="";
  string folio_ini="";
  string obs="";
  DateTime fecha_exp=DateTime.Now;
  decimal subt=0, desc_t=0, tot_otros=0;

  string ntipo="";
  string nRegistroPatronal="";
  string nRfcPatronOrigen="";
  string nFechaPago="";
  string nFechaInicialPago="";
  string nFechaFinalPago="";

  string folios="";
  int     total_nominas=0;

  string transaccion_timbre="";
  string currentPath3="";
  string arch_out="";
  byte[] bits_xml=null;
  List<Nomina12> listnomina = new List<Nomina12>();
  Dictionary<string,string> c_rel = new Dictionary<string,string>();
  string imgJPG="";
  string tipo_img="";
  byte[] logo_bits= null;
  try {
  // The third StreamReader argument lets a byte-order mark override UTF-8 when one is present.
  Encoding code_page=Encoding.UTF8;
  string[] LineEntries = null;

  using( StreamReader reader = new StreamReader(archivo,code_page,true) ) {
    witero = reader.ReadToEnd();
  }

  if(witero==null || witero=="") { Log("Archivo "+archivo+ " esta vacio"); return; }
  // Removing carriage returns makes CRLF and LF files split into the same lines.
  witero=witero.Replace("\r","");
  LineEntries = witero.Split( '\n');
  if(LineEntries==null || LineEntries.Length<10 ) { Log("Archivo "+archivo+ " invalido"); return; }

  string[] rl=null;
  int i_linea=-1;
  foreach(string s1 in LineEntries) {
   // PVE carries the key password and WS0 the service credentials, so only their record tags are
   // logged. Once WS0 has set NOTIMBRE, later lines are not echoed at all.
   if(transaccion_timbre!="NOTIMBRE") Log(s1.StartsWith("PVE|") || s1.StartsWith("WS0|") ? s1.Substring(0,4)+"***" : s1);
   // In the header section even a blank line is fatal, because every record needs at least a
   // three-letter tag and a pipe.
   if(s1.Length<4) { Log("archivo "+archivo+ " linea= "+s1+"  invalida"); return; }
   rl=s1.Split('|') ;
   // A record with fewer fields than its case reads throws IndexOutOfRangeException. The outer
   // catch logs it and the run ends.
   for(int ii=0; ii<rl.Length; ii++) rl[ii]=rl[ii].Trim();
   i_linea++;
   switch(rl[0]) {
    // Leaving the foreach here keeps i_linea on the INI line. The receipt section starts right
    // after it.
    case "INI": goto seguir1;
    case "EMP":
     rfcEmisor=rl[1];
     nomEmisor=rl[2];
     RegimenFiscalEmisor=rl[3];
     curpEmisor=rl[4];
     nRfcPatronOrigen=rl[5];
     ntipo=rl[6];
     break;
    case "KEY": clave=rl[1]; break;
    case "CER": cer1 =rl[1]; break;
    case "PVE": programo=rl[1]; break;
    case "WS0": transaccion_timbre=rl[1]; folios=rl[2]; break;
    case "NOM": nRegistroPatronal=rl[1]; nFechaPago=rl[2]; nFechaInicialPago=rl[3]; nFechaFinalPago=rl[4]; break;
    case "CFD": serie=rl[1]; folio_ini=rl[2]; domicilio=rl[3]; fecha_exp=R.str_dt2(rl[4]); break;
    case "TOT": 
      subt=Q.tod(rl[1]); 
      desc_t=Q.tod(rl[2]); 
      total_nominas=Q.toi(rl[3]); 
      tot_otros=Q.tod(rl[4]);
      break;
    case "OBS": obs=rl[1]; break;
    case "REV": ReviewRfc=true; break;
    case "ADD": lleva_adenda=true; break;
    default: Log("Error en formato archivo"); return; 
   }
  }
  seguir1:

  if(LineEntries[i_linea]!="INI|" ){  Log("Error formato archivo , no viene INI  "+LineEntries[i_linea]); return; }
  if(!File.Exists(cer1)) { Log("No hay archivo "+cer1); return; }
  if(!File.Exists(clave)) { Log("No hay archivo "+clave); return; }
  // The certificate and key are read as raw bytes. Only the key is decrypted later, using the PVE
  // password.
  byte[] cert= R.file_bytes(cer1);
  if(cert==null || cert.Length==0) { Log("Error al leer archivo "+cer1); return;}
  byte[] pass= R.file_bytes(clave);
  if(pass==null || pass.Length==0 ) { Log("Error al leer archivo "+clave); return;}
  if(programo=="") { Log("No hay Contrasena de archivo KEY"); return; }
  if(transaccion_timbre=="" || folios=="") { Log("NO hay Usuario de web service"); return; }
  if(rfcEmisor=="" || nomEmisor=="" || RegimenFiscalEmisor=="")  { Log("No vienen registro EMP"); return; }
  if(!solvolor.Clases.lib_catCfdi40.CfdiCatalog.RegimenFiscal_valida(RegimenFiscalEmisor)) { Log("Regimen CFDI invalido, debe ser clave 3 digitos"); return; }

  // The three NOM dates are the default payment dates for every receipt. An N01 record can
  // override them for one employee.
  if(!Q.es_fecha(nFechaPago) || !Q.es_fecha(nFechaInicialPago) || !Q.es_fecha(nFechaFinalPago)) { Log("Error en registro NOM"); return; }
  if(!Q.es_num(folio_ini)) { Log("Folio inicial del CFDI debe ser numerico"); return; }
  int ifolio=Q.toi(folio_ini);
  // The receipt count from TOT must be positive, and after parsing it must equal the number of
  // receipts actually loaded.
  if(!(total_nominas>0)) { Log("Total de recibos de nomina CEROS"); return; }

  if( domicilio=="") { Log("Lugar Exp vacio "); return; }
  if(domicilio.Length!=5 || !Q.es_num(domicilio)) { Log("Lugar Expedicion debe ser solo el codigo postal"); return; }
  // A CFD date equal to 1900-01-01 is treated as absent and replaced by the current time.
  if(fecha_exp==new DateTime(1900,1,1,0,0,0)) fecha_exp=DateTime.Now;

  DateTime di1=Q.str_dt(nFechaPago), di2=Q.str_dt(nFechaInicialPago), di3=Q.str_dt(nFechaFinalPago);

  string strCert1= Convert.ToBase64String(cert);
  if(strCert1==null || strCert1=="" ) { Log("Certificado no se convirtio a Base64"); return; }

  string strPass1=Convert.ToBase64String(pass);
  if(strPass1==null || strPass1=="" ) { Log("Certificado KEY no se convirtio a Base64"); return; }

  DateTime fec_ve=new DateTime(),fec_ve2=new DateTime();
  string serie_sat="", numCert1="",rfce1="";

  // cert_data returns a non-empty string on failure. On success it fills the certificate number,
  // the expiry date (fec_ve), the start date (fec_ve2) and serie_sat, which is compared with the
  // issuer RFC below.
  err1=sellaTimbra40.Clases.lib_certs.certs.cert_data(strCert1, out numCert1, out fec_ve, out fec_ve2, out serie_sat, out rfce1);
  if(err1!="") { Log("No es Válido Certificado Público, "+err1); return; }
  err1="";
  // Errors are collected into one message, so all date problems are reported together. The "\\n"
  // literal puts a backslash and an n in the text, not a newline.
  if(fec_ve.Year==1900) err1+="Fecha Expiración Certificado inválida \\n";
  if(fec_ve2.Year==1900) err1+="Fecha Inicio del Certificado inválida \\n";
  if(fec_ve2>DateTime.Now) err1+="Fecha Inicio Certificado es futura  "+Q.editf(fec_ve2,"aaaa-mm-dd")+" \\n";
  // The certificate must still be valid on the header payment date di1; an expiry date earlier
  // than di1 blocks the run.
  if(fec_ve<di1) err1+="Fecha Expiración del Certificado "+Q.editf(fec_ve,"aaaa-mm-dd") +" es anterior a fecha a sellar: "+ di1.ToString()+" \\n";
  if(err1!="") { Log(err1); return; }

  // A certificate that belongs to another RFC is allowed only when the host contains "pruebas.".
  if(serie_sat!=rfcEmisor) {
    if(!host.Contains("pruebas."))  {
     Log("Certificado no es del RFC Emisor; rfc cert="+serie_sat+"   rfc emisor="+rfcEmisor+" \\n");
     return;
    }
  }

  // The logo is optional and is looked for in the working directory as <RFC>.jpg. If it is absent,
  // logo_bits stays null and tipo_img stays empty.
  imgJPG="./"+rfcEmisor+".jpg";
  if(File.Exists(imgJPG)) { 
    logo_bits=R.file_bytes(imgJPG); 
    tipo_img="JPG";
  }

  // The private key is decrypted to PEM once, and clavePem is then reused to sign every receipt.
  err1=sellaTimbra40.Clases.lib_sella.key_to_pem(pass, programo, out clavePem);
  if(err1!="") { Log("Error desencriptar llave privada "+err1); return; }
  string n_AntigText="";
  string uuid_rel="";
  i_linea++;
  while(i_linea<LineEntries.Length) {
  if(transaccion_timbre!="NOTIMBRE") Log(LineEntries[i_linea]);
  // Unlike the header section, blank lines between receipt blocks are skipped.
  if(LineEntries[i_linea]=="") { i_linea++; continue; }
  // err1 is reused to hold the four-character record tag. After the loop, only the value "FIN|"
  // proves the section ended properly.
  err1=LineEntries[i_linea].Substring(0,4);
  if(err1=="FIN|") break;
  if(err1!="E01|") { Log("Archivo invalido secuencia recibos"); return; }
  Nomina12 n1 = new Nomina12();

  rl = LineEntries[i_linea].Split( '|');
  // E01 fields: 1 employee number, 2 name, 3 RFC, 4 CURP, 5 regime, 6 social security number, 7
  // days paid, 8–10 department, account and bank, 11–12 start date and seniority method, 13–22 job
  // data, state and email, 23–25 totals, 26 postal code, 27 related UUID.
  if(rl.Length<28) { Log("linea "+LineEntries[i_linea]+ "   invalida, no tiene 28 campos"); return; }

  // ReportError only logs and sets hay_error, so parsing continues and later errors in the same
  // file are also reported.
  if(!Q.es_num(rl[23])) { ReportError(n1,"Total Percepcion del recibo debe numerico"); }
  if(!Q.es_num(rl[24])) { ReportError(n1,"Total Deducciones del recibo debe ser numerico"); }
  if(!Q.es_num(rl[25])) { ReportError(n1,"Total OtrosPagos del recibo debe ser numerico"); }
  if(!Q.es_num(rl[26])) { ReportError(n1,"Codigo postal receptor debe ser numerico"); }

  if(rl[19]!="" && !Q.es_num(rl[19])) { ReportError(n1,"Salario diario intergrado debe ser numerico"); }
  if(rl[17]!="" && !Q.es_num(rl[17])) { ReportError(n1,"Salario Base Cot Apor debe ser numerico"); }
  if(rl[10]!="" && !Q.es_num(rl[10])) { ReportError(n1,"Banco debe ser una clave numerica"); }
  // When days paid is not numeric, the whole receipt body is skipped. The next line is then a
  // sub-record rather than E01, so the check above ends the run.
  if(!Q.es_num(rl[7])) { ReportError(n1,"Dias Pagados debe ser numerico");
  } else {
   n1.let_recibo=obs;
   n1.TipoNomina=ntipo;
   // Each receipt starts with the header dates; an N01 record may replace them later.
   n1.FechaPago=di1;
   n1.FechaInicialPago=di2;
   n1.FechaFinalPago=di3;
   n1.NumDiasPagados=Q.tod(rl[7]);

   n1.EmisorCurp=curpEmisor;
   n1.RegistroPatronal=nRegistroPatronal;
   n1.RfcPatronOrigen=nRfcPatronOrigen;
   n1.NumEmpleado=rl[1];
   n1.nombre=rl[2];
   n1.rfc=rl[3];
   n1.cp=rl[26];
   n1.CURP=rl[4];
   n1.TipoRegimen=rl[5];
   n1.NumSeguridadSocial=rl[6];
   n1.Departamento=rl[8];
   n1.CuentaBancaria=rl[9];
   n1.Banco=rl[10];
   if(rl[11].Trim()!="") { 
     if(!Q.es_fecha(rl[11])) { ReportError(n1,"Fecha Inicio relacion Laboral invalida, aaaa-mm-dd");
     }
     // The seniority method text is kept in n_AntigText so that an N01 record can recompute
     // seniority with it against the new final date.
     n_AntigText=rl[12];
     n1.FechaInicioRelLaboral=Q.str_dt(rl[11]);
     n1.Antiguedad=Calc_Antiguedad(rl[12],n1.FechaInicioRelLaboral, n1.FechaFinalPago);
   } else {
     // The 1900-01-01 start date marks "no start date", and the N01 case checks for it to skip
     // recomputing seniority.
     n1.FechaInicioRelLaboral=new DateTime(1900,1,1);
     n1.Antiguedad="";
   }
   n1.Puesto=rl[13];
   n1.TipoContrato=rl[14];
   n1.TipoJornada=rl[15];
   n1.PeriodicidadPago=rl[16];
   n1.SalarioBaseCotApor=Q.tod(rl[17]);
   n1.RiesgoPuesto=rl[18];
   n1.SalarioDiarioIntegrado=Q.tod(rl[19]);  
   n1.Sindicalizado=rl[20];
   // Yes answers are normalised to the accented "Sí" and "NO" to "No". Other spellings pass
   // through unchanged.
   if(n1.Sindicalizado=="Si" || n1.Sindicalizado=="SI" || n1.Sindicalizado=="si")  n1.Sindicalizado="Sí";
   if(n1.Sindicalizado=="NO" ) n1.Sindicalizado="No";
   n1.ClaveEntFed=rl[21];
   n1.email=rl[22];
   n1.TotalPercepciones=Q.tod(rl[23]);
   n1.TotalDeducciones=Q.tod(rl[24]);
   n1.TotalOtrosPagos=Q.tod(rl[25]);

   uuid_rel=rl[27];
   n1.TotalSueldos=0;
   n1.TotalSeparacionIndemnizacion=0;
   n1.TotalJubiliacionPensionRetiro=0;
   n1.Deduc_TotalImpuestosRetenidos=0;
   n1.Deduc_TotalOtrasDeducciones=0;

   if(n1.NumEmpleado=="") { ReportError(n1,"Numero empleado vacio");}
   if(n1.nombre=="") { ReportError(n1,"Nombre empleado vacio"); }
   // A blank receptor RFC is replaced by a fixed 13-character RFC, so the length check that
   // follows accepts it.
   if(n1.rfc=="") n1.rfc="XAXX010101000"; 
   if(n1.rfc.Length!=13)  { ReportError(n1,"RFC debe ser de 13 caracteres para persona fisica"); }
   if(n1.cp=="") { ReportError(n1,"DomicilioFiscalReceptor Vacio"); }

   // The receipt is added even if errors were reported; hay_error blocks output later.
   listnomina.Add(n1);
   if(uuid_rel!="") {
    // Keys are employee numbers. Dictionary.Add throws on a repeated employee number that carries
    // a related UUID, and the outer catch ends the run.
    c_rel.Add(n1.NumEmpleado,uuid_rel);
   }
   if(transaccion_timbre!="NOTIMBRE") {
    Log(n1.NumEmpleado+"   TP="+n1.TotalPercepciones.ToString()+"  TD="+ n1.TotalDeducciones.ToString()+"  TOP="+ n1.TotalOtrosPagos.ToString() +" edo="+n1.ClaveEntFed+ "  email="+n1.email );
   }
   i_linea++;
   // Sub-records are read until F01. A tag not listed below is only logged and does not set
   // hay_error.
   for( ;;) {
   rl = LineEntries[i_linea].Split( '|');
   switch(rl[0]) {
    case "E04":
     n1.obs=rl[1];
     break;
    
    case "SCO": 
     if(n1.subcontratacion==null) n1.subcontratacion= new List<eSubContratacion12>();
     eSubContratacion12 esco12 = new eSubContratacion12();
     esco12.RfcLabora=rl[1];
     esco12.PorcentajeTiempo=Q.tod(rl[2]);
     n1.subcontratacion.Add(esco12);
     break;

    case "SNC":
     n1.SNCF_OrigenRecurso=rl[1];
     n1.SNCF_MontoRecursoPropio=Q.tod(rl[2]);
     break;

    case "P01" : 
     if(n1.percepcion==null) n1.percepcion= new List<ePercepcion12>();
     // A failed check breaks out before the item is built, so the invalid line never reaches the
     // receipt's lists.
     if(!Q.es_num(rl[4])) {  ReportError(n1,"Percepcion "+rl[4]+"  ImporteGravado no es numerico"); break;   }
     if(!Q.es_num(rl[5])) { ReportError(n1,"Percepcion "+rl[5]+"  ImporteExcento no es numerico"); break; }
     if(rl[2].Length<3 ||rl[2].Length>15) { ReportError(n1,"Percepcion Clave "+rl[2]+"  deber ser 3 caracteres minimo, maximo 15 "); break; }
     if(rl[3].Length>100) { ReportError(n1,"Percepcion Concepto "+rl[3]+"  deber ser maximo 100 caracteres "); break; }
     if(rl[1]=="045") { ReportError(n1,"Percepcion 045 no se acepta en este programa"); break; }

     ePercepcion12 p1 = new ePercepcion12();
     p1.TipoPercepcion=rl[1]; 
     p1.Clave=rl[2];         p1.Concepto=rl[3];          
     p1.ImporteGravado=Q.tod(rl[4]); p1.ImporteExento=Q.tod(rl[5]);
     n1.percepcion.Add(p1);
     // Overtime fields 6–9 are read only when field 6 is non-empty, giving at most one overtime
     // entry per P01 line.
     if(rl[6]!="") {   ///  HorasExtra
      eHorasExtra12 f1 = new eHorasExtra12();
      f1.Dias=Q.toi(rl[6]); f1.TipoHoras=rl[7]; f1.HorasExtra=Q.tod(rl[8]);  f1.ImportePagado=Q.tod(rl[9]);
      if(p1.horasExtra==null) p1.horasExtra= new List<eHorasExtra12>();
      p1.horasExtra.Add(f1);
     }
     break;

    case "J01" :  /// jubilacion
     if(!Q.es_num(rl[1])) { ReportError(n1,"Jubilacion: TotalUnaExhibicion no es numerico"); break; }
     if(!Q.es_num(rl[2])) { ReportError(n1,"Jubilacion: TotalParcialidad no es numerico"); break; }
     if(!Q.es_num(rl[3])) { ReportError(n1,"Jubilacion: MontoDiario no es numerico"); break; }
     if(!Q.es_num(rl[4])) { ReportError(n1,"Jubilacion: IngresoAcumulable no es numerico"); break; }
     if(!Q.es_num(rl[5])) { ReportError(n1,"Jubilacion: IngresoNoAcumulable no es numerico"); break; }

     if(n1.jubilacion==null) n1.jubilacion= new List<eJubilacionPensionRetiro12>();
     eJubilacionPensionRetiro12 j1 = new eJubilacionPensionRetiro12();
     j1.TotalUnaExhibicion=Q.tod(rl[1]);
     j1.TotalParcialidad=Q.tod(rl[2]);
     j1.MontoDiario=Q.tod(rl[3]);    
     j1.IngresoAcumulable=Q.tod(rl[4]);
     j1.IngresoNoAcumulable=Q.tod(rl[5]);    
     n1.jubilacion.Add(j1);
     break;

    case "S01" :  /// separacion
     if(!Q.es_num(rl[1])) { ReportError(n1,"Separacion: TotalPagado no es numerico"); break; }
     if(!Q.es_num(rl[2])) { ReportError(n1,"Separacion: NumAñosServicio no es numerico"); break; }
     if(!Q.es_num(rl[3])) { ReportError(n1,"Separacion: UltimoSueldoMensOrd no es numerico"); break; }
     if(!Q.es_num(rl[4])) { ReportError(n1,"Separacion: IngresoAcumulable no es numerico"); break; }
     if(!Q.es_num(rl[5])) { ReportError(n1,"Separacion: IngresoNoAcumulable no es numerico"); break; }
     
     if(n1.separacion==null) n1.separacion= new List<eSeparacionIndemnizacion12>();
     eSeparacionIndemnizacion12 s1 = new eSeparacionIndemnizacion12();
     s1.TotalPagado=Q.tod(rl[1]);
     s1.NumAnosServicio=Q.toi(rl[2]);
     s1.UltimoSueldoMensOrd=Q.tod(rl[3]);    
     s1.IngresoAcumulable=Q.tod(rl[4]);
     s1.IngresoNoAcumulable=Q.tod(rl[5]);    
     n1.separacion.Add(s1);
     break;

    case "D01": 
     if(!Q.es_num(rl[4])) { ReportError(n1,"Deduccion "+rl[4]+"  Importe no es numerico"); break;  }
     if(rl[2].Length<3 ||rl[2].Length>15) { ReportError(n1,"Deduccion Clave "+rl[2]+"  deber ser 3 caracteres minimo, maximo 15 "); break; }
     if(rl[3].Length>100) { ReportError(n1,"Deduccion Concepto "+rl[3]+"  deber ser maximo 100 caracteres "); break; }
     eDeduccion12 d1 = new eDeduccion12();
     d1.TipoDeduccion=rl[1]; 
     d1.Clave=rl[2];         d1.Concepto=rl[3];
     d1.Importe=Q.tod(rl[4]);
     if(n1.deduccion==null) n1.deduccion= new List<eDeduccion12>();
     n1.deduccion.Add(d1);
     break;

    case "OTP": 
     if(!Q.es_num(rl[4])) { ReportError(n1,"OtroPago "+rl[1]+"  importe no es numerico"); break;   }
     if(n1.otrosPagos==null) n1.otrosPagos= new List<eOtrosPagos12>();
     eOtrosPagos12 o1 = new eOtrosPagos12();
     o1.TipoOtroPago=rl[1]; 
     o1.Clave=rl[2]; 
     o1.Concepto=rl[3]; 
     o1.Importe=Q.tod(rl[4]); 
     // The subsidy is attached when field 5 is non-empty and not the literal "0"; "0.00" would
     // still create an entry.
     if(rl[5]!="" && rl[5]!="0") { //// subsidio 
      o1.subsidio= new List<eSubsidioAlEmpleo12>();
      eSubsidioAlEmpleo12 sub1 = new eSubsidioAlEmpleo12();
      sub1.SubsidioCausado=Q.tod(rl[5]);
      o1.subsidio.Add(sub1);
     }
     // The balance-in-favour entry uses field 6 for the amount, field 7 for the year and field 8
     // for the remainder, under the same non-empty, non-"0" rule.
     if(rl[6]!="" && rl[6]!="0") { /// saldo a favor
      o1.saldoFavor= new List<eCompensacionSaldosAFavor12>();
      eCompensacionSaldosAFavor12 f1 = new eCompensacionSaldosAFavor12();
      f1.SaldoAFavor=Q.tod(rl[6]);
      f1.Ano=Q.toi(rl[7]);
      f1.RemanenteSalFav=Q.tod(rl[8]);
      o1.saldoFavor.Add(f1);
     }
     n1.otrosPagos.Add(o1);
     break;

    case "I01": 
     if(!Q.es_num(rl[1])) { ReportError(n1,"Incapacidad "+rl[1]+", Dias no es numerica"); break; }
     if(!Q.es_num(rl[3])) { ReportError(n1,"Incapacidad "+rl[3]+", ImporteMonetario no es numerico"); break; }
     if(n1.incapacidades==null) n1.incapacidades= new List<eIncapacidad12>();
     eIncapacidad12 ni1 = new eIncapacidad12();
     ni1.DiasIncapacidad=Q.toi(rl[1]); 
     ni1.TipoIncapacidad=rl[2]; 
     ni1.ImporteMonetario=Q.tod(rl[3]);     
     // The day count is checked after parsing, so zero or negative days are reported and the entry
     // is not added.
     if(ni1.DiasIncapacidad<=0) { ReportError(n1,"DiasIncapacidad CERO"); break; }
     n1.incapacidades.Add(ni1);
     break;

    case "N01" : ////// registro por empleado
      // N01 replaces this receipt's three dates. Seniority is recalculated against the new final
      // date, but only if E01 gave a start date.
      string dfp_n1=rl[1], dini_n1=rl[2], dfin_n1=rl[3];
      if(!Q.es_fecha(dfp_n1)) { ReportError(n1,"FechaPago por Empleado invalida"); break; }
      if(!Q.es_fecha(dini_n1)) { ReportError(n1,"FechaInicio  por Empleado invalida"); break; }
      if(!Q.es_fecha(dfin_n1)) { ReportError(n1,"FechaFin por Empleado  invalida"); break; }

      n1.FechaPago=Q.str_dt(dfp_n1); n1.FechaInicialPago=Q.str_dt(dini_n1); n1.FechaFinalPago=Q.str_dt(dfin_n1);
      if(n1.FechaInicioRelLaboral.Year!=1900) {
       n1.Antiguedad=Calc_Antiguedad(n_AntigText,n1.FechaInicioRelLaboral,n1.FechaFinalPago);
      }
      break;
    
    case "OBS" :
     n1.obs=rl[1];
     break;
    case "ADD" : 
     n1.addenda=rl[1];
     break;
    // Leaving the loop here puts i_linea on the F01 line, and the increment below moves past it to
    // the next E01 or FIN.
    case "F01": goto seguir2; ////// registro por empleado
    default: Log("Error numEmp="+n1.NumEmpleado+  " en secuencia registros, "+LineEntries[i_linea]);  break;
   }
   i_linea++;
   }
   seguir2 :;
  }
  i_linea++;
  }
  if(err1!="FIN|") { Log("Mal estructura archivo, no termina con FIN"); return; }
  if(hay_error) { Log("Hay errores, no se generan XML"); return; }
  if(!(listnomina.Count>0) ) { Log("No se cargaron Recibos de Nomina"); return; }
  // For example, if TOT says 3 but only 2 E01 blocks were loaded, the run ends here.
  if(!(listnomina.Count==total_nominas) ) { Log("No vienen "+total_nominas.ToString()+" Recibos de Nomina, solo hay "+listnomina.Count.ToString()); return; }

  decimal Perce_t=0, Dedu_t=0, Otros_t=0, toOtros=0;

  Log("Validando recibos son="+listnomina.Count.ToString());
  // The second pass derives each receipt's sub-totals from its item lines and compares them with
  // the totals declared on E01.
  foreach(Nomina12 n1 in listnomina) {
   Log("empl="+n1.NumEmpleado+"  "+Q.editf(n1.FechaPago,"aaaa-mm-dd"));

   toOtros=0;
   n1.TotalSueldos=0;
   n1.TotalSeparacionIndemnizacion=0;
   n1.TotalJubiliacionPensionRetiro=0;
   n1.Deduc_TotalImpuestosRetenidos=0;
   n1.Deduc_TotalOtrasDeducciones=0;

   if(n1.percepcion!=null && n1.percepcion.Count>0) {
    foreach( ePercepcion12 p1 in n1.percepcion) {
     n1.Perc_TotalGravado+=p1.ImporteGravado;
     n1.Perc_TotalExento+=p1.ImporteExento;
     
     // Types 022, 023 and 025 go to separation, 039 and 044 to retirement, and every other type to
     // salaries. For example, a type 001 line with 1000 taxed and 200 exempt adds 1200 to
     // TotalSueldos, and a type 023 line of 500 adds 500 to separation.
     if(!Q.dentro(p1.TipoPercepcion,"022,023,025,039,044")) {
       n1.TotalSueldos+=p1.ImporteGravado+p1.ImporteExento;
     } else {
      if(Q.dentro(p1.TipoPercepcion,"022,023,025")) n1.TotalSeparacionIndemnizacion+=p1.ImporteGravado+p1.ImporteExento;
      if(Q.dentro(p1.TipoPercepcion,"039,044")) n1.TotalJubiliacionPensionRetiro+=p1.ImporteGravado+p1.ImporteExento;
     }
    }
   }
   
   if(n1.deduccion!=null && n1.deduccion.Count>0) {
    foreach(eDeduccion12 d1 in n1.deduccion) {
      // Only deduction type 002 counts as withheld tax; every other type goes to other deductions.
      if(d1.TipoDeduccion=="002") n1.Deduc_TotalImpuestosRetenidos+=d1.Importe; else n1.Deduc_TotalOtrasDeducciones+=d1.Importe;
    }
   }
   if(n1.otrosPagos!=null && n1.otrosPagos.Count>0) {
    foreach(eOtrosPagos12 o1 in n1.otrosPagos) {
      toOtros+=o1.Importe;
    }
   }
   // The checks are chained, so only the first mismatch of a receipt is reported. For example,
   // declared 1700 against salaries 1200 plus separation 500 passes and moves on to the
   // taxed-plus-exempt check.
   decimal dif_t=n1.TotalSueldos+n1.TotalJubiliacionPensionRetiro+n1.TotalSeparacionIndemnizacion;

   if(n1.TotalPercepciones!=dif_t) {
     ReportError(n1," No coinciden total percecpciones con TSueldos+TJubila+TSeparacion   1="+n1.TotalPercepciones.ToString()+"   2="+dif_t.ToString()+"  "+n1.FechaPago.ToString());
    
   } else {
    dif_t=n1.Perc_TotalGravado+n1.Perc_TotalExento;
    if(n1.TotalPercepciones!=dif_t) {
     ReportError(n1," No coinciden total percecpciones con Gravado+Exento  1="+n1.TotalPercepciones.ToString()+"   2="+dif_t.ToString()+"  "+n1.FechaPago.ToString());
    
    }  else {
    
     dif_t=n1.Deduc_TotalOtrasDeducciones+n1.Deduc_TotalImpuestosRetenidos;
     if(n1.TotalDeducciones!=dif_t)      {   
      ReportError(n1," No coinciden total deduciones   1="+n1.TotalDeducciones.ToString()+"   2="+dif_t.ToString()+"  "+n1.FechaPago.ToString());
   
     } else 

     if(n1.TotalOtrosPagos!=toOtros)     {   
      ReportError(n1," No coinciden total otrosPagos  1="+n1.TotalOtrosPagos.ToString()+"   2="+toOtros.ToString()+"  "+n1.FechaPago.ToString());
     } else {
      // Batch sums include only receipts that passed every check. Any failure also sets hay_error,
      // which stops the run before the batch comparison.
      Perce_t+=n1.TotalPercepciones;
      Dedu_t+=n1.TotalDeducciones;
      Otros_t+=n1.TotalOtrosPagos;
      // Net pay is perceptions plus other payments minus deductions; for example 1700 + 100 − 300
      // = 1500.
      n1.total_a_pagar=n1.TotalPercepciones+ n1.TotalOtrosPagos-n1.TotalDeducciones;
      err1=solvolor.Clases.ef40Comple.valida(n1);
      if(err1!="") { ReportError(n1,err1+"  "+n1.FechaPago.ToString());  }
     }
    }
   }
  }
  if(hay_error) { Log("Hay errores, no se generan XML"); return; }

  // The TOT header totals must match the sums over all receipts exactly, since the comparison is
  // decimal equality.
  if(subt!=Perce_t) {
    Log("NO coinciden total Percecpiones con suma de empleados regE00="+subt.ToString()+"   suma="+Perce_t.ToString());
    return;
  }
  if(desc_t!=Dedu_t) {
    Log("NO coinciden total Deducciones con suma de empleados regE00="+desc_t.ToString()+"   suma="+Dedu_t.ToString());
    return;
  }
  if(tot_otros!=Otros_t) {
    Log("NO Coinciden total OtrosPagos con suma de empleados en regE00="+tot_otros.ToString()+"   suma="+Otros_t.ToString());
    return;
  }
  //*** GENERA XMLS
  string resp="";
  string sellonom="";
  string err_m="";
  string strXmlResp="";
  string n_rfce="";
  string cadena="";
  byte[] bytes=null;
  string s_hora=Q.editf("hhmmss");
  // Base name for stamped output: directory, input file name, expedition date, run time and a
  // trailing underscore. The employee number and a sequence number are appended later.
  string currentPath3f=dir_home+archivo+"_"+Q.editf(fecha_exp,"aaaa-mm-dd")+"_"+s_hora+"_";

  Log("Generando XML "+listnomina.Count.ToString());

  int ii12=0;
  eComprobante40 cfdi=null;
  foreach(Nomina12 n1 in listnomina) {
   ii12++;
   if(ii12 % 500==0) System.Console.WriteLine("i="+ii12.ToString());
   if(listnomina.Count<500) System.Console.WriteLine(n1.NumEmpleado);
   cfdi = new eComprobante40();
   cfdi.tipo="N";
   cfdi.serie=serie;
   // The folio is incremented before use, so with a starting folio of 100 the first receipt gets
   // 101.
   ifolio++;
   cfdi.folio=ifolio.ToString();
   cfdi.fecha=fecha_exp;
   cfdi.metodo_pago="PUE";
   cfdi.moneda="MXN";
   cfdi.exportacion="01";
   cfdi.tipo_cambio=0;

   // The subtotal carries perceptions plus other payments and the discount carries deductions, so
   // the total equals net pay; for example 1800 − 300 = 1500.
   cfdi.subtotal=n1.TotalPercepciones+n1.TotalOtrosPagos;
   cfdi.descuento=n1.TotalDeducciones;
   cfdi.total=cfdi.subtotal-cfdi.descuento;
   cfdi.emisor_rfc=rfcEmisor;
   cfdi.emisor_nombre=nomEmisor;
   cfdi.receptor_rfc=n1.rfc;
   cfdi.receptor_nombre=n1.nombre;
   cfdi.receptor_usoCFDI="CN01";
   cfdi.receptor_regimen="605";
   cfdi.receptor_codigoPostal=n1.cp;

   cfdi.lugar_expedicion=domicilio;
   cfdi.emisor_regimen=RegimenFiscalEmisor;
   cfdi.observaciones=obs;

   // The scan finds at most one entry, because dictionary keys are unique. That UUID is added as a
   // related document with relation type "04".
   foreach(KeyValuePair<string,string> kv in c_rel) {
    if(kv.Key!=n1.NumEmpleado) continue;
    CfdiRelacionados40 rel1 = new CfdiRelacionados40();
    rel1.tipoRel="04";
    rel1.uuidRel=kv.Value;
    cfdi.relacionados.Add(rel1);
   }
   cfdi.nominas12 = new List<Nomina12>();
   cfdi.nominas12.Add(n1);

   // A single concept line carries the whole receipt amount, with deductions as its discount.
   Concepto40 c2 = new Concepto40();
   c2.partida=1;
   c2.cantidad=1;
   c2.unidad="";
   c2.noIdentificacion="";
   c2.claveProdServ="84111505";
   c2.claveUnidad="ACT";
   c2.descripcion="Pago de nómina";
   c2.valorUnitario=n1.TotalPercepciones+n1.TotalOtrosPagos;
   c2.importe=c2.valorUnitario;
   c2.objetoImp="01";
   c2.descuento=n1.TotalDeducciones;
   cfdi.conceptos.Add(c2);

   // The model is checked before the certificate is attached; any failure ends the whole run, not
   // just this receipt.
   err1=Ef40gen.verifica(cfdi,false);
   if(err1!="") { Log("Error Verifica Empleado "+n1.NumEmpleado+"  "+err1); return; }
   cfdi.num_cert=numCert1;
   cfdi.cert=strCert1;

   cadena="";
   // genXml puts the XML into resp. An empty resp, or one starting with '@', signals an error.
   cadena=Ef40gen.genXml(cfdi, out resp);
 
   if(resp=="" || resp[0]=='@') { Log("Error genXml Empleado "+n1.NumEmpleado+" al generar xml "+resp); return; }
   // The original chain is computed from the unsigned XML and signed with the decrypted key; the
   // signature bytes are then Base64-encoded.
   cfdi.cadena_orig=cfdi40Xslt.calc_cadena_orig( resp, out err1);
   if(err1!="") { Log("Error CadenaOrig Empleado "+n1.NumEmpleado+" al crear cadena original "+err1+"\n"); return; }

   err1=lib_sella.Sella.sellar256_pem(Encoding.UTF8.GetBytes(cfdi.cadena_orig), clavePem, out bytes);
   if(err1!="") { Log("Error Sellar Empleado "+n1.NumEmpleado+"  Generar Sello Orignal de este CFDI= "+err1); return; }

   try {
     sellonom=Convert.ToBase64String(bytes);
   } catch(Exception exc) { 
     Log("Error Sellar Empleado "+n1.NumEmpleado+"  conv a Base64= "+exc.ToString()); return; }

   cfdi.sello_orig=sellonom;

   // The signature goes into an existing empty Sello attribute, or is inserted as the first
   // attribute of the root element when none exists.
   if(resp.Contains("Sello=\"")) {
    resp=resp.Replace("Sello=\"\"","Sello=\""+sellonom+"\"");
   } else {
    resp=resp.Replace("<cfdi:Comprobante ","<cfdi:Comprobante Sello=\""+sellonom+"\" ");
   }
   
   // n1.xml keeps the signed XML for the stamping pass that follows.
   n1.xml=resp;

   // NOTIMBRE mode needs both WS0 fields to equal NOTIMBRE. It writes signed, unstamped XML named
   // from the run time, employee number and position, overwriting any file already there.
   if(transaccion_timbre=="NOTIMBRE" && folios=="NOTIMBRE") {
    n_rfce=n1.NumEmpleado;
    currentPath3=dir_home+"RN"+s_hora+"_"+n_rfce+"_"+ii12.ToString()+".xml";

    if(File.Exists(currentPath3)) {
     Log(currentPath3+" ya existe, se borro y se puso nuevo");
     File.Delete(currentPath3);
    }

    // The email and observations are put in an XML comment ahead of the document; the header and
    // receipt observations are joined with the @@LF@@ marker.
    if(n1.email!="" && R.valida_email(n1.email)) {
     string s90=obs; 
     if(n1.obs!="") s90=s90+"@@LF@@"+n1.obs;
     resp="<!-- |email|"+n1.email+ "|obs|"+s90+"| -->\n"+resp;
    }

    bits_xml=Encoding.UTF8.GetBytes(resp);
    ss_rfc=R.saveFile5( currentPath3, bits_xml); 
    if(ss_rfc!="") { err_m="Error grabar XML "+currentPath3+"   "+ss_rfc; Log(err_m); } 
   }
  }  // ciclo nomina

  if(transaccion_timbre=="NOTIMBRE" && folios=="NOTIMBRE") return;

  Log("Pidiendo Saldo");
  
  // The balance is queried only for other hosts: the test host, localhost and any host containing
  // "10." skip it.
  if(host!="pruebas.pac-service.example" && host!="localhost" && !host.Contains("10.")) {
   int saldo=0; 
   string ret_saldo="";
   int err_saldo=0;
   lib_wsV5.wsV5.getSaldo(transaccion_timbre, folios, out err_saldo, out ret_saldo, out saldo);
   if(err_saldo!=0) { 
    Log("Error al pedir saldo de timbres  "+err_saldo.ToString()+"  "+ret_saldo);
    return;
   }
   // The batch is refused as a whole when the balance is below the receipt count, so stamping
   // never starts only to run out part way.
   if(saldo<listnomina.Count) {
    Log("Error no hay suficiente saldo de timbres, hay="+saldo.ToString()+"   se necesitan="+listnomina.Count.ToString());
    return;
   }
  }

  string msg_error="";
  string timbre_xml="";
  string xml_timbrado="";
  string lrespuesta_sat="";
  string uuid_timb="";
  string ss_hash_cfd="";
  string no_cert_sat="";
  string arch_sat="";
  int err_timb=0;
  int num_err=0;
  int n_timbrados=0;
  byte[] bits_pdf=null;
  // One RES line per stamped receipt is appended to <input>.folios, across runs.
  string arch_folios=archivo+".folios";

 // ENVIA XML A TIMBRAR 
 Log("Enviando XML a Timbrar");
 // Error codes handled apart from the others; for them the .sat result reads "Error Usuario -
 // Password timbrado".
 int[] a_errores = new []{700,701,702,703,704,803,804,805};
 ii12=0;
 foreach(Nomina12 n1 in listnomina) {
  ii12++;
  if(ii12 % 500==0) System.Console.WriteLine("i="+ii12.ToString());
  if(listnomina.Count<500) System.Console.WriteLine(n1.NumEmpleado);
    
  n_rfce=n1.NumEmpleado;
  cfdi = new eComprobante40();
  // The signed XML is read back so that messages can show the receptor RFC, serie and folio. A
  // read failure becomes this receipt's .sat content.
  err1=solvolor.Clases.ef40Xml.lee_xml(cfdi,"USR",n1.xml);
  if(err1!="") { 
   err_m="Error leer XML Emp="+n1.NumEmpleado+"   "+err1+"\n"+n1.xml+"\n"; Log(err_m);
   strXmlResp="2\n"+err_m;
  } else {
   // continue skips the .sat write, so such a receipt leaves no result file.
   if(cfdi.nominas12.Count==0) { 
     Log("no hay nomina para "+n1.NumEmpleado);
     continue;
   }

   // The provisional "_00" path is where the .sat file lands when stamping fails before a numbered
   // path is assigned.
   currentPath3=currentPath3f+n_rfce+"_00";
   if(listnomina.Count<500) Log("Timbrando: "+currentPath3+"   "+host); else 
    if(ii12==1) Log("Timbrando: "+currentPath3+"   "+host);

   // An invalid email is cleared before the service is called with it.
   if(!R.valida_email(n1.email)) { n1.email=""; }
   // Per-receipt addenda text goes before the closing Comprobante tag, wrapped in cfdi:Addenda
   // when the ADD header was present. With the ADD header but no receipt addenda, an empty Addenda
   // element is added.
   if(n1.addenda!="") {
    int ipos_comp=n1.xml.IndexOf("</cfdi:Comprobante>");
    string s_xml3=n1.xml.Substring(0,ipos_comp);
    string s_add2=n1.addenda;
    if(lleva_adenda) s_add2="<cfdi:Addenda>"+n1.addenda+"</cfdi:Addenda>";
    s_xml3+=s_add2+"\n</cfdi:Comprobante>";
    n1.xml=s_xml3;

   } else {
    if(lleva_adenda) {
    int ipos_comp=n1.xml.IndexOf("</cfdi:Comprobante>");
    string s_xml3=n1.xml.Substring(0,ipos_comp);
    s_xml3+=n1.addenda+"\n<cfdi:Addenda></cfdi:Addenda>\n</cfdi:Comprobante>";
    n1.xml=s_xml3;
    }
   }
   // On code 771 the email is cleared and the same XML is sent again. Success or any other code
   // ends the loop.
   do {
    solvolor.Clases.StampingService.StampingClient.timbrarV5Xml(host,transaccion_timbre, folios, "XML", Encoding.UTF8.GetBytes(n1.xml),  n1.email, out err_timb, out lrespuesta_sat,  out xml_timbrado, out uuid_timb, out num_err, out msg_error);
    if(err_timb==0) break;
    if(err_timb==771) {
      n1.email="";
    } else break;
   } while(true);

   // If nothing has been stamped yet, the run stops at once. Otherwise this receipt's .sat file
   // records the failure and the loop moves on.
   if(iDentro(err_timb,a_errores)) { 
    Log("Empleado: "+n_rfce+"  "+err_timb.ToString()+"  "+lrespuesta_sat);
    if(n_timbrados==0) return;
    strXmlResp="2\nError Usuario - Password timbrado"; 
    goto seguir_n1;
   }
   // Other failures are logged along with the returned XML, or the sent XML when none came back.
   // As above, a failure before any success ends the run.
   if(err_timb!=0) { 
    err_m="Empleado: "+n_rfce+"  "+cfdi.receptor_rfc+"  "+cfdi.serie+cfdi.folio+"  codigo="+err_timb.ToString()+"   "+lrespuesta_sat;
    Log(err_m);
    if(xml_timbrado!="") Log("\n\n"+xml_timbrado+"\n"); else Log("\n\n"+n1.xml+"\n");
    if(n_timbrados==0) return;
    strXmlResp="2\n"+err_m;
    // A response containing "CFDI40145" goes straight to the .sat write for this receipt.
    if(lrespuesta_sat.Contains("CFDI40145")) goto seguir_n1;
   }

   // n_timbrados numbers the output files, so the second successfully stamped receipt gets the
   // suffix "_2".
   n_timbrados++;
   currentPath3=currentPath3f+n_rfce+"_"+n_timbrados.ToString();
   arch_out=currentPath3+".xml";
   if(File.Exists(arch_out)) File.Delete(arch_out);
   bits_xml=Encoding.UTF8.GetBytes(xml_timbrado);
   ss_rfc=R.saveFile5( arch_out, bits_xml); 
   if(ss_rfc!="") { 
    err_m="Error grabar XML de "+cfdi.nominas12[0].NumEmpleado+"  arch="+arch_out+"   "+ss_rfc; Log(err_m); 
    strXmlResp="2\n"+err_m;
   } else {
   
    timbre_xml="";   
    // The timbre node is parsed for the UUID, the stamp date and the SAT certificate, and the UUID
    // inside the XML must match the one the service reported.
    err1=get_nodoTimbre(xml_timbrado, out timbre_xml);
    if(err1!=""  || timbre_xml==""  ) { 
     err_m="Error nodo timbre de "+cfdi.nominas12[0].NumEmpleado+"  arch="+arch_out+"   "+err1; Log(err_m); 
     strXmlResp="2\n"+err_m;
    } else { 
      R.get_timbre11(timbre_xml, out cfdi.uuid, out cfdi.fecha_timbre, out cfdi.sello_sat, out cfdi.serie_sat, out ss_hash_cfd, out cfdi.cadena_timbre, out no_cert_sat) ;
      if(cfdi.uuid!=uuid_timb) { err_m="Error UUID distintas en XML y Peticion Timbradoe "+cfdi.nominas12[0].NumEmpleado+"   uuidXml="+cfdi.uuid+"   uuidHttp="+uuid_timb; Log(err_m); strXmlResp="2\n"+err_m; } 
      else {
       // The @@LF@@ markers become real newlines for the PDF text, and the receipt's own
       // observation is added on a new line.
       cfdi.observaciones=obs.Replace("@@LF@@","\n");
       if(n1.obs!="") cfdi.observaciones+="\n"+n1.obs;

       cfdi.cadena_timbre=""; 
       if(genPdf=="SI") {
        solvolor.Clases.lib_ef40pdf cpdf1 = new solvolor.Clases.lib_ef40pdf();
        int resol=0;
        int h_barcode=0;
        solvolor.Clases.lib_ef40pdf.Odatos od1 = new solvolor.Clases.lib_ef40pdf.Odatos();
        // The PDF is drawn from the stamped XML read into the full 4.0 model.
        var cfdiPdf = new sellaTimbra40.Clases.lib_ef40.eComprobante40();
        // The PDF is built from the stamped XML read into the full 4.0 model, so it shows the
        // timbre data. A read error skips PDF creation.
        err1=sellaTimbra40.Clases.lib_ef40.eComprobante40.lee_xml(cfdiPdf,"USR",xml_timbrado);
        cfdiPdf.observaciones=cfdi.observaciones;
        if(err1=="") err1=cpdf1.crea_pdf(cfdiPdf, out bits_pdf, logo_bits, tipo_img,resol,h_barcode, false, false, od1);
        if(err1!="") {
         Log("Error gen PDF empleado="+n_rfce+"    "+err1);
        }

        arch_out=currentPath3+".pdf";
        if(File.Exists(arch_out)) File.Delete(arch_out);
        ss_rfc= R.saveFile5( arch_out, bits_pdf );
        if(ss_rfc!="") { 
         Log("Error grabar PDF de "+cfdi.nominas12[0].NumEmpleado+"  arch="+arch_out+"   "+ss_rfc);
        }
       } 

        // RES line fields: employee number, UUID, stamp date and SAT certificate number.
        err_m="RES|"+n1.NumEmpleado+"|"+cfdi.uuid+"|"+R.fecha_xml(cfdi.fecha_timbre)+"|"+cfdi.serie_sat+"|\n";
        Q.appendfile2( arch_folios, err_m);
      
        n1.arch_xml=currentPath3+".xml";
        n1.arch_pdf=arch_out;
        // A ".sat" file starting with "1" means stamped and lists the timbre data; one starting
        // with "2" holds an error message.
        strXmlResp="1\nUUID="+cfdi.uuid+"\nFECHA-TIMBRE="+R.fecha_xml(cfdi.fecha_timbre)+"\nSERIE-SAT="+cfdi.serie_sat+"\nSELLO-SAT="+cfdi.sello_sat+"\nSERIE-CER="+cfdi.num_cert+"\nSELLO-ORIG="+cfdi.sello_orig+"\n";
      }
    }
   }
  }
  // Reached by normal flow and by the goto jumps. The result text is written next to the receipt's
  // output, or under the "_00" name when stamping failed.
  seguir_n1:
    //*** guarda SAT
  arch_sat=currentPath3+".sat";
  if(File.Exists(arch_sat)) File.Delete(arch_sat);
  bits_xml=Encoding.UTF8.GetBytes(strXmlResp);
  ss_rfc=R.saveFile5( arch_sat, bits_xml); 
  if(ss_rfc!="") { 
   Log("Error grabar SAT de "+cfdi.nominas12[0].NumEmpleado+"  arch="+arch_sat+"   "+strXmlResp); 
  }
 } // ciclo 2do for

  } catch(Exception ex3) { 
   // Any exception, including parse errors from short records, is logged with its stack trace and
   // ends the run.
   Log("Error "+ex3.ToString()); 
  }
 }
 /// <summary>
 /// Every message goes to the console and is also appended, with a timestamp, to solvolor.log in
 /// the working directory.
 /// </summary>
 public static void Log(string s) {
  Console.WriteLine(s);
  Q.appendfile2("solvolor.log",Q.editf("aaaa-mm-dd hh:mm:ss")+ "   "+s+ "\n"); 
 }
 /// <summary>
 /// Logs the message with the employee number and sets hay_error. The empty return value is ignored
 /// by every caller.
 /// </summary>
 public static string ReportError(Nomina12 n1,string txt) {
  string s1="Error Empleado="+n1.NumEmpleado+"   "+txt;
  Log(s1);
  hay_error = true;
  return "";
 }
 /// <summary>
 /// Linear membership test over a small error-code list.
 /// </summary>
 public static bool iDentro(int i1, int[] lista) {
  foreach(int e1 in lista) {
   if(i1==e1) return true;
  }
  return false;
 }
 /// <summary>
 /// External resolution is off and whitespace is preserved, so OuterXml returns the timbre exactly
 /// as it was stamped. Exactly one TimbreFiscalDigital under Complemento is required. A missing
 /// Complemento makes the null dereference throw, and that error comes back with an "@@@" prefix.
 /// </summary>
 public static string get_nodoTimbre(string xml1, out string nodo_tim) {
  nodo_tim="";
  try {
   XmlDocument xdoc= new XmlDocument();
   xdoc.XmlResolver=null;
   xdoc.PreserveWhitespace=true;
   xdoc.LoadXml(xml1); 
   XmlNamespaceManager xnm = new XmlNamespaceManager(xdoc.NameTable);
   xnm.AddNamespace("cfdi","http://www.sat.gob.mx/cfd/4");
   xnm.AddNamespace("tfd","http://www.sat.gob.mx/TimbreFiscalDigital");
   XmlNode nodo_cfdi=xdoc.SelectSingleNode("//cfdi:Comprobante/cfdi:Complemento",xnm);
   XmlNodeList lnodos = nodo_cfdi.SelectNodes("./tfd:TimbreFiscalDigital",xnm);
   if(lnodos.Count>0) {
    if(lnodos.Count>1) return "Hay mas de un Complemento de Timbre Fiscal";
    nodo_tim=lnodos[0].OuterXml;
    return "";
   }
   return "No hay nodo timbre Fiscal";
  } catch(Exception ex) { 
   return "@@@"+ex.ToString(); 
  }
 }
 /// <summary>
 /// With a blank method or "IMSS", seniority is counted in whole weeks over inclusive days; a start
 /// and final date 13 days apart give (13 + 1) / 7 = 2, so "P2W". Otherwise the result is built
 /// from years, months and days, leaving out zero years and months, so 2 years, 0 months and 5 days
 /// give "P2Y5D". A date-difference failure is logged and returns an empty string.
 /// </summary>
 public static string Calc_Antiguedad(string ant1, DateTime FechaInicioRelLaboral, DateTime FechaFinalPago) {
  if(ant1=="" || ant1=="IMSS") {
   TimeSpan t1 = FechaFinalPago.Subtract(FechaInicioRelLaboral);
   int t2=(int)t1.TotalDays +1;
   t2/=7;
   return "P"+t2.ToString()+"W";

  } else {
   int d_years=0,d_months=0,d_days=0;
   string ret=R.DT_dif3(FechaFinalPago,FechaInicioRelLaboral, out d_years, out d_months, out d_days);
   if(ret!="") { Log("ERR calc antiguedad dias:  "+ret); return "";  }
   ret="P";
   if(d_years>0) ret+=d_years.ToString()+"Y";
   if(d_months>0) ret+=d_months.ToString()+"M";
   if(d_days>=0) ret+=d_days.ToString()+"D";
   return ret;
  }
 }
}}}
