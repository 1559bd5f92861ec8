/*
 * Turns a stamped CFDI XML string into PDF bytes. The shorter overloads pass empty observations,
 * extra fields and invoice type to the full one. The full overload checks the text, then sorts it
 * into a version 3.2 or 3.3 comprobante or a retenciones document. It loads the XML into the
 * matching model, copies in the extra fields and the stamp chain string, and hands the model to
 * the matching PDF generator. The returned string is an error message or the generator's result,
 * and bPdf stays null on every early return.
 */
using System;
using System.Linq;
using static sellaTimbra40.Clases.lib_rt10pdf;
using static sellaTimbra40.Clases.lib_rt10;
using lib_ef33;
using lib_ef33pdf;
using lib_ef32;
using lib_ef32pdf;

namespace lib_genpdf
{
    public class genpdf
    {
            //---------------------------------------------------
			public static string creaPdf(string xml1, out byte[] bPdf, byte[] logo1, string extLogo, int yIni,  int yFin, bool recuadro, bool cancelada)
			{
				return creaPdf(xml1, out bPdf, logo1, extLogo, yIni, yFin, recuadro, cancelada, "", "");
			}

			public static string creaPdf(string xml1, out byte[] bPdf, byte[] logo1, string extLogo, int yIni,  int yFin, bool recuadro, bool cancelada, string obs1, string campos)
			{
				return creaPdf(xml1, out bPdf, logo1, extLogo, yIni, yFin, recuadro, cancelada, obs1, campos, "");
			}
			public static string creaPdf(string xml1, out byte[] bPdf, byte[] logo1, string extLogo, int yIni,  int yFin, bool recuadro, bool cancelada, string obs1, string campos, string tipoFact)
			{
				bPdf=null;
				string Result="";
				// Text shorter than 100 characters is rejected before any parsing.
				if (xml1.Length<100 ) return "XML invalido";
				if (xml1.Contains("<tfd:TimbreFiscalDigital") ==false) return "XML no tiene timbre";
				if (xml1.Contains("<cfdi:Comprobante"))
				{
            		// Result is used here only to find the version attribute, and the leading
            		// characters are cut off before that search: 38 when the text starts with an
            		// XML declaration, otherwise 10.
            		int n=38;
            		if (xml1.Substring(0,19)!="<?xml version=\"1.0\"") n=10;
					Result=xml1.Substring(n);
					string v="";
					// Version 3.2 is matched by a lowercase attribute and 3.3 by a capitalised
					// one; if both appear, 3.3 wins because it is checked last.
					if (Result.Contains("version=\"3.2\"")) v="3.2";
					if (Result.Contains("Version=\"3.3\"")) v="3.3";

					string remision="";
					string vendedor="";
					string ord_compra="";
					string embarque_por="";
					string talon_embarque="";
					string pedido_por="";
					string num_cliente="";
					string num_pedido="";
					// campos holds one KEY=value pair per line, for example "REM=123\nOBS=nota"
					// sets remision to "123" and appends " nota" to obs1. Keys not listed in the
					// switch are ignored.
					if (campos!="")
					{
                        campos=campos.Replace("\r","");
						string[] sl2=campos.Split('\n');
						foreach( string l in sl2)
						{
							string[] sl3=l.Split('=');
							switch (sl3[0]) 
							{
								case "REM" :remision=sl3[1];break;
								case "VEN" :vendedor=sl3[1];break;
								case "OCO" :ord_compra=sl3[1];break;
								case "EMP" :embarque_por=sl3[1];break;
								case "TEM" :talon_embarque=sl3[1];break;
								case "PEP" :pedido_por=sl3[1];break;
								case "NCL" :num_cliente=sl3[1];break;
								case "NPE" :num_pedido=sl3[1];break;
								case "OBS" :obs1+=" " + sl3[1];break;
							}
						}
					}

					switch (v)
					{
						case "3.2" :
							eComprobante c=new eComprobante();
							Result=eComprobante.lee_xml(c,"0","CFDI",xml1);
							if (Result!="")	return Result;
    						c.tipo_fact=tipoFact;
							c.observaciones=obs1;
							c.remision=remision;
							c.vendedor=vendedor;
							c.ord_compra=ord_compra;
							c.embarque_por=embarque_por;
							c.talon_embarque=talon_embarque;
							c.pedido_por=pedido_por;
							c.num_cliente=num_cliente;
							c.num_pedido=num_pedido;
						    // The 3.2 stamp chain is built from individual stamp fields read by
						    // lee_xml.
						    c.cadena_timbre=lib_r.R.gen_cadena_tim(c.uuid,c.fecha_timbre,c.sello_orig,c.serie_sat);
            				ef32pdf g=new ef32pdf();
							if (c.emisor_rfc=="AAA010101AAA") g.nom_conceptos="U";
							Result=g.crea_pdf(c,ref bPdf,logo1,extLogo,yIni,yFin,recuadro,cancelada);
							return Result;
						case "3.3" :
							eComprobante33 c1=new eComprobante33();
							Result=eComprobante33.lee_xml(c1,"CFDI",xml1);
							if (Result!="")  return Result;
							c1.observaciones=obs1;
							c1.remision=remision;
							c1.vendedor=vendedor;
							c1.ord_compra=ord_compra;
							c1.embarque_por=embarque_por;
							c1.talon_embarque=talon_embarque;
							c1.pedido_por=pedido_por;
							c1.num_cliente=num_cliente;
							c1.num_pedido=num_pedido;
    						c1.tipo_fact=tipoFact;
        			        string vTimbreFiscalDigital="";
            				// For 3.3 the whole TimbreFiscalDigital node is extracted and the
            				// chain is built from it, so a missing node ends here with its error.
            				Result=lib_r.R.get_nodoTimbre(xml1,out vTimbreFiscalDigital);
							if (Result!="")  return Result;
						    c1.cadena_timbre=lib_r.R.gen_cadena_tim11(vTimbreFiscalDigital);
            				ef33pdf g1=new ef33pdf();
							Result=g1.crea_pdf(c1,out bPdf,logo1,extLogo,yIni,yFin,recuadro,cancelada);
							return Result;
					}
					// Reached when neither version attribute was found.
					return "Version de CFDI es invalida";
				}
				else if (xml1.Contains("<retenciones:Retenciones"))
				{
					eRetencion c4=new eRetencion();
					Result=eRetencion.lee_xml(c4,"0","CFDI",xml1);
					if (Result!="")	return Result;
					else
					{
						// Retention PDFs always get recuadro true and cancelada false, whatever
						// the caller passed.
						Result=eRetencionPdf.crea_pdf(c4,out bPdf,logo1,extLogo,yIni,yFin,true,false);
						return Result;
					}
				}
				// Neither a Comprobante nor a Retenciones root was found.
				return "CFDI no es reconocido";
				
			}
			//---------------------------------------------------
    }
}
