/*
 * Turns a cancellation acknowledgment XML into a PDF receipt. canc_resp reads the acknowledgment
 * and splits each Folios entry into a 36-character UUID and a trailing status code. canc_pdf and
 * cancReten_pdf both hand off to canc_pdf_general, passing a type string. canc_pdf_general opens a
 * page on a memory stream, draws the logo, parses the acknowledgment, pulls the signature, date
 * and issuer RFC from the raw text, then writes rows downward and returns the bytes through buf.
 * Each method returns an empty string on success and a message otherwise.
 */
using System;
using System.IO;
using System.Xml;
using System.Net.Security;

using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

using static sellaTimbra40.Clases.lib_pdf;
using lib_r;

namespace lib_canc3
{
	//Cancelacion de CFDI
	//Sep/2022 Nueva version 4.0

	public class CAN3
	{
		//******************************************************

		//Acuse de Cancelacion
		public static string canc_resp( string xml_acuse, out string err_no,
              out string[] l_uuid, out string[] l_sts )
		{
			// The out parameters are set first so every early return leaves them defined; l_uuid
			// and l_sts stay null unless parsing reaches the Folios loop.
			err_no="";
	        l_uuid=null;
	        l_sts=null;

			// An empty acknowledgment is rejected before any text search or XML parsing.
			if( xml_acuse=="" ) return "Acuse de Cancelacion viene vacio";
			string val="";
			
			//Error
	        if( xml_acuse.Contains("CodEstatus") ){
	        	// A CodEstatus anywhere in the text is treated as an SAT error; its value and
	        	// R.err_sat's text for it become the returned message.
	        	val = R.get_xml( xml_acuse, "CodEstatus" );
	        	return "Error SAT= "+val+"  "+R.err_sat(val);
	        }

            //Exito
	        if( !xml_acuse.Contains("<Folios") )
	        	 return "Error SAT, No hay Folios devueltos";
	        
	        try{
	        	
	        	XmlDocument xdoc = new XmlDocument();		
				xdoc.PreserveWhitespace = false;
				
				// Malformed XML throws here and is returned as a message by the catch below.
				xdoc.LoadXml( xml_acuse );

				//Obtener el acuse de cancelacion
				//<Folios> UUID (36) + estatus </Folios>

				XmlNodeList eleme= xdoc.GetElementsByTagName("Folios");
				// j starts at -1 and is incremented at the top of the loop, so the first Folios
				// lands at index 0; both arrays have one slot per element.
				int j=-1;
				l_uuid= new String[ eleme.Count ];
		        l_sts= new String[ eleme.Count ];		     
				String uuid="",sts="",sval="";
				
		      	foreach( XmlNode ele in eleme ) {
		        	
		        	j++;		
		        	
		        	sval= ele.InnerText;		        	
		        	// At least 39 characters are required: 36 for the UUID plus a status of three
		        	// or more, e.g. a UUID followed by "201" gives sts "201". A short entry aborts
		        	// the whole parse with the arrays only partly filled.
		        	if( sval.Length<39 )
						 return "Error en UUID="+sval;
					uuid= sval.Substring(0,36);
			        sts = sval.Substring(36);
			        
		        	l_uuid[j]=uuid;
			        l_sts[j]=sts;
		        } //foreach

		   		return "";
		
            }catch( Exception ex ){
                return "ERR 7835 canc_resp  " + ex.ToString();
            }

		} //canc_resp()

		//------------------------------------------------
		//Cancelacion de Comprobantes
		//------------------------------------------------

		public static string canc_pdf( string xml1, out byte[] buf, byte[] logo, bool es_prueba )	
	    {		
	    	return canc_pdf_general( xml1, "CFDI", out buf, logo, es_prueba);
	    }

	    //------------------------------------------------
				    
	    public static string cancReten_pdf( string xml1, out byte[] buf, byte[] logo, bool es_prueba )	
	    {		
	    	return canc_pdf_general( xml1, "RETENCION", out buf, logo, es_prueba);
	    }

		//------------------------------------------		
		public static string canc_pdf_general( string xml1, string tipo, out byte[] buf, byte[] logo, bool es_prueba )	
	    {
	    	 buf=null;
	    	 string err="";
	    	 
             try {

             	// The PDF is written into this stream, and pg_open signals failure with a negative
             	// result.
             	MemoryStream stream = new MemoryStream();
				Pdf_imp fp1 = new Pdf_imp();
				
				
				try{
					if( fp1.pg_open( stream,"PORTRAIT") < 0 )
			        	return "Error abrir PDF";
				}catch(Exception ex){
					return "Error open PDF   error="+ ex.ToString();
				}
	        	// y is the vertical position and only grows, by 60 between lines and 100 between
	        	// sections.
	        	int y=0, err2=0;
			    
			    // The logo is drawn only when bytes are supplied, and a negative result is
			    // returned as "Error" plus the code.
			    if( logo!=null && logo.Length>0 ){
					err2= fp1.pg_image4( logo, 700,20, 1200,300, "JPG");
					if( err2<0 ) return "Error "+ err2;			    	
				}

				//-----------------------------------
				//Datos Timbrado
				string hora="", selloSAT="", sRfcEmisor="", folsAcuse="";
				string[] l_uuid=null, l_sts=null;
				
				// Parsing happens after the page is opened, so a bad acknowledgment abandons the
				// partly built PDF.
				err= canc_resp( xml1, out folsAcuse, out l_uuid, out l_sts );
				if( err!="" ){
					return "Error Acuse XML "+ err ;
				}
				
				if( folsAcuse!="" ){
					return "Error Acuse XML "+ folsAcuse ;
				}
				
				//Verifica Sello SAT
	        	if( !xml1.Contains("<SignatureValue>") ){
					return "Acuse XML no tiene Firma SAT";
				}
				
				selloSAT= R.get_xml_val2( xml1, "<SignatureValue>" );
				if( selloSAT=="" ){
					return "Acuse XML no tiene Sella SAT";
				}
				
				// The leading space makes the check match an attribute named Fecha rather than a
				// longer name ending in it.
				if( !xml1.Contains(" Fecha=") ) return "Acuse XML no tiene Fecha";
				hora= R.get_xml( xml1, "Fecha=" );	
				if( hora=="" ) return "Acuse XML no tiene Fecha";
				string fecha_hora= hora;

				if( !xml1.Contains(" RfcEmisor=") ) return "Acuse XML no tiene RFC Emisor";
				// Only the attribute's presence is checked, and the extracted value is printed as
				// is.
				sRfcEmisor= R.get_xml( xml1, "RfcEmisor=" );	

								
		        //-----------------------------------
				//Impresion principal				
			    y= 100;			    
			    
			    //Datos Principales
				err2= fp1.pg_font("Arial", 10, "NEGRO", "","BOLD");
				err2= fp1.pg_text( "Empresa Ejemplo SA" ,600,y);
                y= y+ 60;			
			    err2= fp1.pg_font("Arial", 9, "NEGRO","", "BOLD");
			    err2= fp1.pg_text( "Proveedor Autorizado de Certificacion numero 58977" ,540,y);
                y= y+ 100;			
				err2= fp1.pg_font("Arial", 11, "NEGRO", "","BOLD");			    
				err2= fp1.pg_text( "Acuse de Cancelacion de CFDI ante el SAT" ,600,y);
                y= y+ 100;

			    //Fecha y hora	
			    err2= fp1.pg_font("Arial",8,"NEGRO", "","BOLD");			    
			    err2= fp1.pg_text("Fecha y Hora de Solicitud: " , 60,y);
			    // The same Fecha value is printed for both the request and the cancellation time.
			    err2= fp1.pg_text(fecha_hora ,600,y);
		        y= y+ 60;
		        
		        err2= fp1.pg_text("Fecha y Hora de Cancelacion: " , 60,y);			    
			    err2= fp1.pg_text( fecha_hora, 600,y);		        
		        y= y+ 60;		        
			    
			    //-----------------------------
			    //RFC Emisor
			    err2= fp1.pg_text("RFC Emisor: " , 60,y);			    
				err2= fp1.pg_text( sRfcEmisor ,600,y);
			    y= y+ 100;	
			    
			    //----------------------------------
			    //Folios
			    err2= fp1.pg_text("Folio Fiscal" , 60,y);			    
			    err2= fp1.pg_text("Estado CFDI" , 1000,y);
			    y= y+ 60;	
			    
			    // Both arrays come from canc_resp with equal length, and each row shows a UUID at
			    // x 60 and its status with R.err_sat text at x 1000.
			    for( int i=0;i<l_uuid.Length;i++){
			    	err2= fp1.pg_text( l_uuid[i] , 60,y);			    
			   		err2= fp1.pg_text( l_sts[i]+ "  "+R.err_sat( l_sts[i]) , 1000,y);
			    	y= y+ 60;
			    }
			    y= y+ 100;	

				//******
				//SELLOS
				err2= fp1.pg_text( "Sello Digital del SAT: "+selloSAT, 60,y);
			    
				// The test notice is placed below the SAT signature only when es_prueba is set.
				if( es_prueba ){
					y= y+ 100;
					err2= fp1.pg_text("**** Esto es una Prueba ***" , 600,y);
				}
			    
				// The page is closed before pg_print, and buf is copied only after printing, so
				// any failure leaves buf null.
				err2= fp1.pg_pagina();
				
				//print
				try{
				fp1.pg_print();
				
  	            //Regreso
				buf= stream.ToArray();
				stream.Close();
				stream.Dispose();  

		    }catch(Exception ex){
	           return "Error cerrar PDF   error="+ ex.ToString();
	        }
			
		    }catch(Exception ex){
	           return ex.ToString();
	        }
			
		    return "";
		}

		


	}//class
}//namespace
