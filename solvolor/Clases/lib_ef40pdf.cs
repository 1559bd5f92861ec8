/*
 * Renders a CFDI 4.0 comprobante as a PDF, using the Pdf_imp drawing calls to write into a memory
 * stream, and returns the bytes through buf. crea_pdf opens a portrait document and fills in the
 * timbre chain when it is empty. For tipo "N" it hands off to imp_nomina12, which draws one page
 * set per nómina entry. Otherwise it lays out the invoice itself: emisor, receptor and
 * fiscal-folio boxes, the conceptos table, totals, the QR code, tax detail, extra text and the
 * seals. Every section advances a running vertical coordinate. The helpers prt_tit, brincapag,
 * prt_tit_concepto and prt1 move that coordinate and start new pages, sharing the page counter
 * pag. Failures come back as a non-empty message string, and an empty string means buf holds the
 * finished PDF.
 */
using System;
using System.Collections.Generic;
using System.IO;
using static sellaTimbra40.Clases.lib_pdf;
using lib_pdf = sellaTimbra40.Clases.lib_pdf;
using lib_q;

namespace solvolor.Clases {
	/// <summary>
	/// Per-instance renderer; the only state it keeps between helper calls is the page counter.
	/// </summary>
	public class lib_ef40pdf {
		/// <summary>
		/// Current page number printed by prt_tit. crea_pdf sets it to 1 before the first header,
		/// and it is incremented on every page break done by brincapag or by the conceptos loop.
		/// </summary>
		private int pag=0;
		//--------------------------------------------
		private static string getTitFact(string tipo,string fact) {
			var tit="";
			tit="FACTURA";
			if (tipo=="E") tit="EGRESO";
			else if (tipo=="T") tit="CFDI de TRASLADO";
			else if (tipo=="P") tit="CFDI de PAGO";
			else if (tipo=="N") tit="RECIBO NOMINA";
			// The switch runs after the tipo test, so a matching fact always wins over the tipo
			// title; the empty cases deliberately leave it unchanged.
			switch (fact) {
				case "HONORARIOS": tit="RECIBO DE HONORARIOS"; break;
				case "NC": tit= "NOTA DE CREDITO"; break;
				case "NOTACREDITO": tit= "NOTA DE CREDITO"; break;
				case "ARRENDA2": tit= "FACTURA"; break;
				case "ARRENDA": tit= "RECIBO DE ARRENDAMIENTO"; break;
				case "DONAT": tit= "RECIBO DE DONATIVOS"; break;
				case "CFDI": tit= "RECIBO"; break;
				case "PAGO": tit= "RECIBO DE PAGO"; break;
				case "NOTACARGO": tit= "NOTA DE CARGO"; break;
				case "COLEGIATURA":  break;
				case "AUTOS":  break;
				case "OTRO":  break;
				case "PROD":  break;
				case "SERV":  break;
			}
			return tit;
		}//--------------------------------------------
		/// <summary>
		/// Entry point. y_ini and y_fin are the top and bottom drawing limits in page units, and
		/// zero means the defaults 10 and 2700. cancelada adds a cancellation note next to the CFDI
		/// type. dat2 carries printable data that is not part of the comprobante. The method
		/// returns "" on success with buf filled; any other return is an error text and buf stays
		/// null.
		/// </summary>
		public string crea_pdf(
		 sellaTimbra40.Clases.lib_ef40.eComprobante40 c1,
		 out byte[] buf
		,byte[] logo
		,string ext_logo  //HOR
		,int y_ini,int y_fin
		,bool recuadro
		,bool cancelada  //ya esta cancelada
		,Odatos dat2
		) {
			// Set first so every early error return leaves the caller with no partial output.
			buf=null;
			var r="";
			var paso="1";
			var sbr="\n";
			if (y_ini==0) y_ini=10;
			if (y_fin==0) y_fin=2700;
			try {
				var ms0=new MemoryStream();
				var px=new Pdf_imp();
				int i,i1,x,y,z,k;
				int ki,ki1,zx,zv,zi,y8;
				int col1,col2,col3,col4,val1,val2,val3;
				decimal d0,dSubtotal,dTraslados,dRetenciones;
				string t,t1,t2;
				try {
					// A negative result from pg_open means the document could not be started;
					// nothing else is drawn.
					if (px.pg_open(ms0,"PORTRAIT")<0) return "Error abrir PDF";
				} catch(Exception ex) {
					return "Error open PDF   error="+ex.ToString();
				}

				// Normalises the UUID on the caller's object itself, so the printed folio and the
				// QR URL use the same upper-case trimmed value.
				c1.uuid=c1.uuid.ToUpper().Trim();
				// The timbre chain is printed near the end (and in the nómina pages), so when the
				// caller did not supply it, it is generated here from the timbre fields and stored
				// back into c1.
				if (c1.cadena_timbre=="") {
					c1.cadena_timbre=timNodo.TimbreFiscalHelper.gen_cadena_tim11(
					   c1.uuid,c1.fecha_timbre,c1.rfcPAC,
					   c1.sello_orig,c1.serie_sat,c1.sello_sat,c1.leyendaTim);
				}
				// Must be set before the first prt_tit call, which prints it as the page number.
				pag=1;

				// Nómina receipts use their own layout and their own limits (30 and 2500), so
				// y_ini and y_fin from the caller do not apply there; afterwards control falls
				// through to pg_print.
				if (c1.tipo=="N") {
					r=imp_nomina12(px,c1,cancelada,logo,ext_logo
					,dat2
					);
					if (r!="") return r;
				} else {
					i=0;
					// prt_tit prints the page number and footer and returns y_ini+30, where the
					// emisor block begins.
					k=prt_tit(px,y_ini,y_fin);
					//LOGOTIPO
					if (logo!=null && logo.Length>0) {
						int j;
						// "HOR" is a wide banner across the top (drawn from 100,60 to 2100,300 as
						// JPG). It pushes y_ini to 320 so the fiscal box (placed at y_ini+50)
						// starts below it. Any other value draws the logo in the middle band
						// 720..1200, with ext_logo as its format.
						if (ext_logo=="HOR") {
							j=px.pg_image4(logo,100,60,2100,300,"JPG");
							y_ini=320;
						} else {
							j=px.pg_image4(logo,720,20,1200,300,ext_logo);
						}
						// pg_image4 signals failure with a negative code, which is returned as the
						// error text.
						if (j<0) return "Error "+j.ToString();
					}
					//Datos del Emisor
					y=k-27;
					i=px.pg_font("Arial",9,"NEGRO","","BOLD");
					i=px.pg_text("Emisor:",100,k);
					k+=40;
					i=px.pg_font("Arial",8,"NEGRO","","B");
					i=px.pg_text("RFC: "+c1.emisor_rfc,100,k);
					k+=40;
					i=px.pg_font("Arial",8,"NEGRO","","N");
					if (c1.emisor_nombre!="") {
						// Only the first character is upper-cased; the non-empty check guards the
						// index. pg_text_c returns the number of wrapped lines, so a name that
						// wraps to 2 lines moves k down 80.
						r=char.ToUpper(c1.emisor_nombre[0])+c1.emisor_nombre.Substring(1);
						i=px.pg_text_c(r,100,k,680);
						k+=40*i;
					}
					// Wrapped to x 690 so it stays inside the emisor box, which is 700 wide; each
					// wrapped line adds 25.
					i=px.pg_text_c("Regimen Fiscal: "+lib_catCfdi40.CfdiCatalog.RegimenFiscal_desc(c1.emisor_regimen),100,k,690);
					k+=i*25;
					if (dat2.dirEmisor!="") {
						k+=20;
						// Stored addresses hold a literal backslash-n, which is turned into a real
						// line break before wrapping.
						i=px.pg_text_c(dat2.dirEmisor.Replace("\\n","\n"), 100,k,690); k+=i*25;
					}
					i=px.pg_box2(60,y,700,k,3, "BLACK");  k+=6;
					paso="3";
					//Datos del Receptor
					k+=100;
					y=k-25;
					k+=5;
					i=px.pg_font("Arial",9,"NEGRO","","B");
					i=px.pg_text("Receptor:",100,k);
					k+=40;

					i=px.pg_font("Arial",8,"NEGRO","","B");
					i=px.pg_text("RFC: "+c1.receptor_rfc,100,k);
					k+=32;

					i=px.pg_font("Arial",8,"NEGRO","","N");
					// Right edge of the receptor box and wrap limit of its name: 1000 normally,
					// 700 when any logo is present.
					x=1000;
					if (logo!=null && logo.Length>0) x=700;
					// Unlike the emisor name, the receptor name is also checked for null. The
					// capitalised value is written back into c1.
					if (c1.receptor_nombre!=null && c1.receptor_nombre!="") {
						c1.receptor_nombre=char.ToUpper(c1.receptor_nombre[0])+c1.receptor_nombre.Substring(1);
						i=px.pg_text_c(c1.receptor_nombre,100,k,x-10);
						k+=40*i;
					}
					i=px.pg_font("Arial",7,"NEGRO","","N");
					if (dat2.dirReceptor!="") {
						i=px.pg_text_c(dat2.dirReceptor.Replace("\\n","\n"), 100,k,700); k+=i*25;
						k+=10;
					}
					i=px.pg_text_c("Uso CFDI: "+lib_catEf40.UsoCfdiDesc(c1.receptor_usoCFDI), 100,k,700); k+=i*25;

					// Foreign-receptor fields are printed on a single unwrapped line, one after
					// the other.
					if (c1.receptor_numRegIdTrib!="" || c1.receptor_residenciaFiscal!="") {
						r="";
						if (c1.receptor_residenciaFiscal!="") r+="ResidenciaFiscal: "+c1.receptor_residenciaFiscal;
						if (c1.receptor_numRegIdTrib!="") r+="NumRegistroTributario: "+c1.receptor_numRegIdTrib;
						i=px.pg_text(r, 100,k); k+=30;
					}
					i=px.pg_box2(60,y,x,k,3, "BLACK");  k+=6;
					// y now marks the bottom of the left column; it is compared later with the
					// bottom of the fiscal box.
					y=k;  //linea de alto max con el QR
					paso="2";
					//Folio Fiscal
					r=getTitFact(c1.tipo,dat2.tipoFact);
					// The fiscal box sits at the right (x 1500..2100, 360 tall), anchored to y_ini
					// rather than to k, so it is drawn beside the emisor and receptor boxes.
					k=y_ini+50;
					i=px.pg_box2(1500,k,2100,k+360,2,"NEGRO");
					i=px.pg_font("Arial",7,"NEGRO","","BOLD");
					i=px.pg_text("Comprobante Fiscal Digital por Internet",1550,k+22);
					x=1800;
					// Rough centring of the title: x moves 8 units left for each character past 7.
					// "FACTURA" (7) stays at 1800, "RECIBO DE PAGO" (14) goes to 1744, and
					// "EGRESO" (6) shifts right to 1808.
					i1=r.Length-7; //(recibo de pago)
					x-=i1*8;
					i=px.pg_text(r,x,k+60);

					i=px.pg_font("Arial",7,"NEGRO","","N");
					i=px.pg_text("Folio Fiscal",1510,k+100);
					i=px.pg_text("Serie Certificado del SAT",1510,k+180);
					i=px.pg_text("Fecha y Hora de Certificacion",1510,k+260);
					i=px.pg_text("Tipo CFDI:",1510,k+340);

					i=px.pg_font("Arial",7,"NEGRO","","B");
					i=px.pg_text(c1.uuid,1510,k+140);
					i=px.pg_text(c1.serie_sat,1510,k+220);
					i=px.pg_text(Q.editf(c1.fecha_timbre,"aaaa-mm-dd hh:mm:ss"),1510,k+300);

					t=lib_catEf40.TipoDeComprobanteDesc(c1.tipo);
					// The cancellation note is appended to the type description printed on the
					// last row of the fiscal box.
					if (cancelada) t+="   Cancelada en SAT";

					i=px.pg_text(t,1650,k+340);

					// y_ini+410 is the lowest the fiscal box reaches. The taller
					// of the two columns wins.
					k=y_ini+410;
					if (k<y) k=y;
					k+=15;
					i=px.pg_font("Arial",7,"NEGRO","","N");
					// Grey strip 90 tall holding the labels at k+22; the values are printed after
					// k is moved down 85, just under the strip.
					i=px.pg_box(60,k,2100,k+90,2,"GRIS");
					i=px.pg_text("Lugar Expedicion",70,k+22);
					i=px.pg_text("Fecha Expedicion",280,k+22);
					i=px.pg_text("Serie y Folio",600,k+22);
					// This label is split into two rows because it is too long for its column.
					i=px.pg_text("No. Certificado de Sello",1400,k+19);
					i=px.pg_text("Digital del Emisor",1400,k+45);
					i=px.pg_text("Moneda",1800,k+22);
					i=px.pg_text("Tipo Cambio",1950,k+22);
					k+=85;
					paso="4";
					i=px.pg_font("Arial",7,"NEGRO","","B");
					i=px.pg_text(c1.lugar_expedicion,70,k);
					i=px.pg_text(Q.editf(c1.fecha,"aaaa-mm-dd hh:mm:ss"),280,k);
					i=px.pg_text(c1.num_cert,1400,k);
					i=px.pg_text(c1.moneda,1800,k);
					// The exchange rate is printed only when it is positive.
					if (c1.tipo_cambio>0) i=px.pg_text(Q.dToStr(c1.tipo_cambio),1950,k);
					i=px.pg_font("Arial",8,"NEGRO","","B");
					i=px.pg_text(c1.serie+" "+c1.folio,600,k);
					paso="5";
					//CFDI Relacionados
					k+=40;
					// Each related CFDI gets its own line, wrapped to 1700 with 30 per wrapped
					// line; a 20-unit gap follows the list.
					if (c1.relacionados!=null && c1.relacionados.Count>0 ) {
						foreach (var d in c1.relacionados) {
							k+=20;
							r="Cfdi Relacionado="+d.uuidRel+"  TipoRel="+lib_catEf40.TipoDeComprobanteDesc(d.tipoRel);
							i=px.pg_font("Arial",7,"NEGRO","","N");
							i=px.pg_text_c(r,100,k,1700);
							k+=i*30;
						}
						k+=20;
					}
					// Printed in whichever font was last set: the related-CFDI font if that list
					// printed, otherwise the bold size 8 used for serie and folio.
					if (c1.confirmacion!="") {
						i=px.pg_text("Clave Confirmacion: "+c1.confirmacion,200,k);
						k+=40;
					}

					// Three payment columns: a label at col1..col3, a value at val1..val3 wrapped
					// to the next column minus 30. i1 holds the tallest wrapped value, so if forma
					// 1 line, metodo 2 and condiciones 1, k moves down 70.
					col1=60; col2=800; col3=1400; col4=2000;
					i1=0;
					val1=290; val2=1030; val3=1680;

					// Traslado CFDIs (tipo "T") omit the payment row.
					if (c1.tipo!="T") {
						i=px.pg_font("Arial",7,"NEGRO","","BOLD");
						//FormaPago
						i=px.pg_text("Forma de Pago:",col1,k);
						i=px.pg_font("Arial",7,"NEGRO","","N");
						i=px.pg_text_c(lib_catEf40.FormaPagoDesc(c1.forma_pago),val1,k,col2-30);
						i1=i;
						//metodo de Pago
						i=px.pg_font("Arial",7,"NEGRO","","BOLD");
						i=px.pg_text("Metodo de Pago:",col2,k);
						i=px.pg_font("Arial",7,"NEGRO","","N");
						r=lib_catEf40.MetodoPagoDesc(c1.metodo_pago); i=px.pg_text_c(r,val2,k,col3-30);
						if (i>i1) i1=i;
						i=px.pg_font("Arial",7,"NEGRO","","BOLD");
						i=px.pg_text("Condiciones de Pago:",col3,k);
						i=px.pg_font("Arial",7,"NEGRO","","N");
						i=px.pg_text_c(c1.cond_pago,val3,k,col4-30);
						if (i>i1) i1=i;
						k+=i1*35;
					}
					paso="6";
					z=0;
					// The remisión, vendedor and orden row appears when any of the three is set.
					// The grey box starts 30 above the labels so it encloses labels and values.
					if ((dat2.remision!="" || dat2.vendedor!="") || dat2.ord_compra!="") {
						k+=10;
						x=k-30;
						i=px.pg_box(65,x,2100,x+80,2,"GRIS");
						k+=1;
						i=px.pg_font("Arial",7,"NEGRO","","N");
						i=px.pg_text("Remision",80,k);
						i=px.pg_text("Vendedor",360,k);
						i=px.pg_text("Orden de Compra",700,k);
						k+=32;
						i=px.pg_font("Arial",7,"NEGRO","","B");
						i=px.pg_text(dat2.remision,80,k);
						i=px.pg_text(dat2.vendedor,360,k);
						i=px.pg_text(dat2.ord_compra,700,k);
						k+=65;
					}
					// Hotel stay block, shown only when noches is positive. The price summary line
					// below it needs at least one positive amount.
					if (dat2.noches>0) {
						k+=10;
						x=k-30;
						i=px.pg_box(65,x,2100,x+80,2,"GRIS");
						k+=1;
						i=px.pg_font("Arial",7,"NEGRO","","N");
						i=px.pg_text("Habitacion",80,k);
						i=px.pg_text("Huesped",360,k);
						i=px.pg_text("Reservacion",700,k);
						i=px.pg_text("Entrada",1100,k);
						i=px.pg_text("Salida",1400,k);
						i=px.pg_text("Noches",1700,k);
						k+=32;
						i=px.pg_font("Arial",7,"NEGRO","","B");
						i=px.pg_text(dat2.habitacion,80,k);
						i=px.pg_text(dat2.huesped,360,k);
						i=px.pg_text(dat2.reservacion,700,k);
						i=px.pg_text(dat2.fecha_entrada,1100,k);
						i=px.pg_text(dat2.fecha_salida,1400,k);
						i=px.pg_text(dat2.noches.ToString(),1700,k);
						k+=65;
						if (dat2.precio>0 || dat2.otros_cargos>0 || dat2.porc_ish>0) {
							r="Precio: "+dat2.precio.ToString()+
							  "   OtrosCargos: "+dat2.otros_cargos.ToString()+"  "+
							  dat2.desc_otros_cargos+
							  "   ImpuestoHotelero: "+dat2.porc_ish.ToString();
							i=px.pg_text(r,100,k);
							k+=40;
						}	
					}

					y=k-30;
					y=k-30;
					// prt_tit_concepto draws the grey header with its top at y and moves k down
					// 50. y stays as the table top from which the column separators are drawn.
					prt_tit_concepto(px,y,ref k);

					paso="7";
					k+=10;
					z=0;
					r="";
					i=px.pg_font("Arial",7,"NEGRO","","NORMAL");
					d0=0;
					// Scans every concept. If any unit price has more than two decimals
					// (valorUnitario*100 not whole), the unit-price pattern for all rows becomes
					// the one ending in .9999. For example 12.345 gives 1234.5 against 1234, which
					// sets z=1. With no concepts the .99 pattern is kept.
					foreach (var cc in c1.conceptos) {
						d0=Math.Truncate(cc.valorUnitario*100);
						if (d0!=cc.valorUnitario*100) z=1;
					}
					// z has served its purpose here and is reused below as a per-row line count.
					t1="zzzzzz,zzz.9999"; if (z==0) t1="zzzzzz,zzz.99";
					t2="zzzz,zzz,zzz.99";
					t="";
					ki1=0;
					foreach (var o in c1.conceptos) {
						// Each cell is wrapped on its own and returns its line count; the row
						// height is the largest count times 35.
						z=px.pg_text_c(Q.dToStr(o.cantidad),80,k,200);
						// The unit cell holds the lower-cased unit and, on a second line, the SAT
						// unit key.
						ki=px.pg_text_c(o.unidad.ToLower()+"\nsat: "+o.claveUnidad,210,k,350);
						ki1=ki*35;

						r=o.claveProdServ+"  ";
						if (o.noIdentificacion!="") r=r+o.noIdentificacion+"  ";
						// Literal backslash-n in the description becomes a line break. Predial,
						// pedimento, discount and third-party data are appended only when present.
						r+=o.descripcion.Replace("\\n","\n");
						if (o.predial!="") r=r+"  Predial: "+o.predial+", ";
						if (o.pedimento!="") r=r+"  Pedimento "+o.pedimento+",  ";
						if (o.descuento>0) r=r+"  Descuento: "+Q.editn(o.descuento,t2)+",  ";

						if (o.terceros_rfc!="") {
							r=r+"Tercero Rfc= "+o.terceros_rfc+"  "+o.terceros_nombre+
							"  CP="+o.terceros_codigoPostal+"  regimen="+o.terceros_regimen;
						}
						zx=px.pg_text_c(r,370,k,1450);
						t=Q.editn(o.valorUnitario,t1);
						// The unit price and the amount are drawn with pg_text_d between
						// 1520..1800 and 1810..2050, matching the Valor Unit. and Importe header
						// columns.
						zv=px.pg_text_d(t,1520,k,1800);
						zi=px.pg_text_d(Q.editn(o.importe,t2),1810,k,2050);

						// z ends as the tallest of the quantity, unit, description, price and
						// amount cells.
						if (ki>z) z=ki;	if (zx>z) z=zx;  if (zv>z) z=zv;  if (zi>z) z=zi;
						k+=35*z;
						// Checked after the row is drawn. When fewer than 150 units remain, the
						// table is closed on this page: a bottom rule and the separators at 205,
						// 355, 1505 and 1805 down from y. Then a page is added, the header and
						// concept titles are reprinted, and y is reset to the new table top.
						if (k+150>y_fin) {
							i=px.pg_line(65,k-30,2100,k-30,2, "BLACK");
							i=px.pg_line(205,y,205,k-30,2, "BLACK");
							i=px.pg_line(355,y,355,k-30,2, "BLACK");
							i=px.pg_line(1505,y,1505,k-30,2, "BLACK");
							i=px.pg_line(1805,y,1805,k-30,2, "BLACK");
							i=px.pg_pagina();
							pag++;
							k=prt_tit(px,y_ini,y_fin);
							y=k-30;
							prt_tit_concepto(px,y,ref k);
							k+=10;
							i=px.pg_font("Arial",7,"NEGRO","","NORMAL");
						}
						// A negative count from pg_text_c for the description triggers this
						// fallback. The text is rebuilt without the third-party part and without
						// converting backslash-n, split by parte_desc into chunks of about 80
						// characters, and printed chunk by chunk with its own page-break check (70
						// units).
						if (zx<0) {
							r=o.claveProdServ+"  ";
							if (o.noIdentificacion!="") r=r+o.noIdentificacion+"  ";
							r+=o.descripcion;
							if (o.predial!="") r=r+"  Predial: "+o.predial;
							if (o.pedimento!="") r=r+"  Pedimento "+o.pedimento+"   ";
							if (o.descuento>0) r=r+"  Descuento: "+Q.editn(o.descuento,t2);
							List<string> p=parte_desc(r,80);
							if (p!=null && p.Count>0) {
								zv=0;
								foreach (var pp in p) {
									zx=px.pg_text_c(pp,370,k,1500);
									k+=35*zx;
									if (k+70>y_fin) {
										i=px.pg_line(65,k-30,2100,k-30,2, "BLACK");
										i=px.pg_line(205,y,205,k-30,2, "BLACK");
										i=px.pg_line(355,y,355,k-30,2, "BLACK");
										i=px.pg_line(1505,y,1505,k-30,2, "BLACK");
										i=px.pg_line(1805,y,1805,k-30,2, "BLACK");
										i=px.pg_pagina();
										pag++;
										k=prt_tit(px,y_ini,y_fin);
										y=k-30;
										prt_tit_concepto(px,y,ref k);
										k+=10;
										i=px.pg_font("Arial",7,"NEGRO","","NORMAL");
									}
								}
							}
						}
						// ki1 is the unit cell's height in units (lines times 35), not a page
						// position; k is kept at least that large.
						if (k<ki1) k=ki1;
					}
					paso="8";
					// Closes the table after the last row: a bottom rule at k-30 and the four
					// column separators from the table top y, as in the page-break code.
					i=px.pg_line(65,k-30,2100,k-30,2, "BLACK");
					i=px.pg_line(205,y,205,k-30,2, "BLACK");
					i=px.pg_line(355,y,355,k-30,2, "BLACK");
					i=px.pg_line(1505,y,1505,k-30,2, "BLACK");
					i=px.pg_line(1805,y,1805,k-30,2, "BLACK");
					k+=10;
					paso="9";
					// The totals block needs 160 units; otherwise it starts on a new page.
					brincapag(px,160,ref k,y_ini,y_fin);
					// y is the top of the totals. It becomes the QR reference row and the start of
					// the tax detail (y+20) on the left.
					y=k;
					dSubtotal= c1.subtotal-c1.descuento;
					// prt1 prints a normal-weight label and a bold value on one row and returns
					// the row 35 lower.
					k=prt1(px,"Subtotal","$"+Q.editn(c1.subtotal,t2),1500,1810,k);
					if (c1.descuento>0) { k=prt1(px,"Descuento","$"+Q.editn(c1.descuento,t2),1500,1810,k); }
					dTraslados=0;
					dRetenciones=0;
					// Both accumulators start at 0, so the traslados row prints only when
					// c1.totIMPUtras is positive, and the retenciones row only when
					// c1.totIMPUreten is positive.
					if (c1.totIMPUtras>0 || dTraslados>0)  {
						dTraslados+=c1.totIMPUtras;
						k=prt1(px,"Impuesto Trasladados","$"+Q.editn(dTraslados,t2),1500,1810,k);
					}
					if (c1.totIMPUreten>0 || dRetenciones>0)  {
						dRetenciones+=c1.totIMPUreten;
						k=prt1(px,"Retenciones","$"+Q.editn(dRetenciones,t2),1500,1810,k);
					}
					k=prt1(px,"Total","$"+Q.editn(c1.total,t2),1500,1810,k);
					// y8 is the bottom of the totals block and the anchor of the QR code.
					y8=k;

					//CODIGO BARRA
					paso="10";
					// The verification URL used in the QR carries the UUID, emisor and receptor
					// RFC, the total, and the last 8 characters of the emisor seal (the whole seal
					// if it is 8 or shorter).
					t=c1.sello_orig;
					if (t.Length>8) t=t.Substring(t.Length-8);
					r="https://verificacfdi.facturaelectronica.sat.gob.mx/default.aspx?id="+
						c1.uuid+"&re="+c1.emisor_rfc+"&rr="+c1.receptor_rfc+"&tt="+Q.dToStr(c1.total)+"&fe="+t;
					try {
						// Reserves 400 units. If brincapag started a new page, k is now smaller
						// than y8, so the QR anchor and the tax-detail start move to the new page
						// top.
						brincapag(px,400,ref k,y_ini,y_fin);
						if (k<y8) { y8=k; y=k; }
						// The QR is drawn at y8+500. When that would fall within 600 of y_fin,
						// asking for y_fin units forces a fresh page. With y_fin 2700 this happens
						// for y8 above 1600.
						if (y8+500>(y_fin-600)) {
							brincapag(px,y_fin,ref k,y_ini,y_fin);
							y8=k; y=k;
						}
						// QR drawn 130x130 at x 1700; barcode2 returns "" on success, otherwise a
						// message that is returned with the positions used.
						r=px.pdf_doc.barcode2("QR","BLACK",1700,y8+500,130,130,r);
						if (r!="") return "Error Codigo Barra = "+r+"  y="+k.ToString()+"  y8="+y8.ToString();
					} catch(Exception ex) {
						return "Error QR barcode="+r+"\n"+ex.ToString();
					}

					paso="11";
					// Tax detail and the amount in words run down the left side (wrapped at 1400),
					// beside the totals and the QR on the right.
					k=y+20;
					i=px.pg_font("Arial",7,"NEGRO","","NORMAL");
					r="";
					foreach (var xx1 in c1.impuestos) {
						// "R" entries are withholdings; tax code "002" gets an extra legal note.
						// Every other entry is printed as a transfer with its factor type and
						// rate.
						if (xx1.tipo=="R") {
							r=r+"Retenido  "+lib_catEf40.ImpuestoDesc(xx1.impuesto)+"   "+Q.editn(xx1.importe,"zzzzzz,zzz.999999");
							if (xx1.impuesto=="002") r+=" (impuesto retenido de conformidad con la ley del iva)";
							r+="\n";
						} else {
							r=r+lib_catEf40.ImpuestoDesc(xx1.impuesto)+"  TipoFactor="+xx1.tipoFactor+"  TasaOCuota="+xx1.tasaOCuota+"  "+Q.editn(xx1.importe,"zzzzzz,zzz.999999")+"\n";
						}
					}
					if (r!="" ) {
						i=px.pg_text_c(r,60,k,1400);
						k+=i*35;
					}

					r=Q.num_to_letter("E", c1.moneda, Q.dToStr(c1.total));
					if (r!="" ) {
						// Upper-cases only the first character of the Q.num_to_letter result.
						t=r.Substring(0,1).ToUpper(); r=t+r.Substring(1);
						i=px.pg_text_c(r,60,k,1400);
						k+=i*40;
					}

				paso="12";
					r="";
					// r is emptied so it can hold the observation text block below; at least 80
					// units are reserved first.
					brincapag(px,80,ref k,y_ini,y_fin);

						t="";
						// Each extra field adds one line only when it is set; desc_ppago is shown
						// followed by a percent sign.
						if (dat2.obs1!="") t=t+dat2.obs1.Replace("\\n","\n")+"\n"; //texto largo que si respete los saltos de linea
						if (dat2.dia_revision!="") t=t+"Dia Revision: "+dat2.dia_revision+"\n";
						if (dat2.desc_ppago>0) t=t+"Descuento ProntoPago: "+dat2.desc_ppago.ToString()+"% \n";
						if (dat2.embarque_por!="") t=t+"Embarque Por: "+dat2.embarque_por+"\n";
						if (dat2.pedido_por!="") t=t+"Pedido Por: "+dat2.pedido_por+"\n";
						if (dat2.num_cliente!="") t=t+"Numero Cliente: "+dat2.num_cliente+"\n";
						if (dat2.talon_embarque!="") t=t+"Talon Embarque: "+dat2.talon_embarque+"\n";
						if (dat2.num_pedido!="") t=t+"Numero Pedido: "+dat2.num_pedido+"\n";
						// Appends the text produced by Ef40Txt.crea_txt_general for c1, with "\n"
						// as the separator.
						t+=sellaTimbra40.Clases.ef40Txt.Ef40Txt.crea_txt_general(c1,sbr);
					

					if (t!="") {
						// y7 keeps the observations box at least 120 tall; yx is its top edge.
						var y7=k+120;
						var yx=k; k+=30;
						i=px.pg_font("Arial",6,"NEGRO","","N");
						// Long text gets a line break after every "/>", so tag-like fragments can
						// wrap instead of forming one huge line.
						if (t.Length>1000) t=t.Replace("/>","/>\n");
						r=r+"\n"+t+"\n";
						// Text containing "cce11" or "<detallista" is printed line by line, with a
						// page-break check after each line. Lines over 80 characters are wrapped,
						// shorter ones take 36. Any other text is printed as one wrapped block
						// without page checks.
						if (r.Contains("cce11") || r.Contains("<detallista")) {
							foreach (var ss in r.Split('\n')) {
								 if (ss.Length>80) {
									  i=px.pg_text_c(ss,70,k,1400); k+=36*i;
								 } else {
									  i=px.pg_text(ss,70,k); k+=36;
								 }
								 brincapag(px,80,ref k,y_ini,y_fin);
							}
						} else {
							i=px.pg_text_c(r,70,k,1400); k+=40*i;
						}

						if (k<y7) k=y7;
						// The box is drawn after the text so its height matches the printed lines.
						i=px.pg_box2(60,yx,1470,k,4,"NEGRO");
						brincapag(px,80,ref k,y_ini,y_fin);
					}
					//sello digital del emisor
					paso="12b";
					// Each seal section checks for 80 free units before its heading and before its
					// body, so a heading is not left alone at the page bottom.
					k+=30;
					i=px.pg_font("Arial",7,"NEGRO","","B");
					i=px.pg_text("Sello Digital del Emisor:",60,k);
					brincapag(px,80,ref k,y_ini,y_fin);
					i=px.pg_font("Arial",6,"NEGRO","","N");
					k+=35;
					i=px.pg_text_c(c1.sello_orig,60,k,1450);
					k+=40*i;
					paso="13";
					brincapag(px,80,ref k,y_ini,y_fin);
					i=px.pg_font("Arial",7,"NEGRO","","B");
					i=px.pg_text("Sello Digital del SAT:",60,k);
					brincapag(px,80,ref k,y_ini,y_fin);
					i=px.pg_font("Arial",6,"NEGRO","","N");
					k+=35;
					i=px.pg_text_c(c1.sello_sat,60,k,1450);
					k+=40*i;

					paso="14";
					brincapag(px,80,ref k,y_ini,y_fin);
					i=px.pg_font("Arial",7,"NEGRO","","B");
					i=px.pg_text("Cadena Complemento de Certificacion del SAT:",60,k);
					i=px.pg_font("Arial",6,"NEGRO","","N");
					k+=40;
					i=px.pg_text_c(c1.cadena_timbre,60,k,1450);
					k+=40*i;
				paso="15";
					brincapag(px,80,ref k,y_ini,y_fin);
					// The last invoice page is closed before the document is written out.
					i=px.pg_pagina();
				}
				try {
					// pg_print writes the document into ms0, which is only then copied into buf.
					px.pg_print();
					buf=ms0.ToArray();
					ms0.Close();
					ms0.Dispose();
				} catch(Exception ex) {
					return "Error cerrar PDF   error="+ex.ToString();
				}
			} catch(Exception ex) {
				// paso tells which layout section was being drawn when the exception occurred.
				return "Error crear PDF paso="+paso+"   "+ex.ToString();
			}
			return "";
		}//---------------------------------------------------
		/// <summary>
		/// Draws the grey concept header (60 tall) at y7 and moves y down 50 in total (10 before
		/// the titles, 40 after). The unit title sits 12 higher because it wraps to two lines.
		/// </summary>
		private void prt_tit_concepto(lib_pdf.Pdf_imp pf, int y7, ref int y) {
			int i;
			i=pf.pg_box(65,y7,2100,y7+60,2,"GRIS");
			y=y+10;
			i=pf.pg_font("Arial",7,"NEGRO","","BOLD");
			i=pf.pg_text_c("Cantidad",80,y,200);
			i=pf.pg_text_c("Unidad Medida",210,y-12,350);
			i=pf.pg_text_c("Descripcion e Identificacion",360,y,1500);
			i=pf.pg_text_c("Valor Unit.",1510,y,1800);
			i=pf.pg_text_c("Importe",1810,y,2050);
			y=y+40;
		}//--------------------------------------------
		/// <summary>
		/// Prints "tit:" in normal weight at x1 and val in bold at x2 on row y, and returns y+35
		/// for the next row.
		/// </summary>
		private int prt1(lib_pdf.Pdf_imp pf,string tit,string val,int x1,int x2, int y) {
			int i;
			i=pf.pg_font("Arial",7,"NEGRO","","NORMAL");
			i=pf.pg_text(tit+":",x1,y);
			i=pf.pg_font("Arial",7,"NEGRO","","BOLD");
			i=pf.pg_text(val,x2,y);
			y+=35;
			return y;
		}//---------------------------------------------
		//--------------------------------------------
		private int prt_tit(lib_pdf.Pdf_imp pf,int y_ini,int y_fin) {
			// Prints the page number at the top right and the fixed printed-representation footer
			// at y_fin-50, then returns y_ini+30 as the first usable row of the page. It draws on
			// whatever page is current, so callers call it right after opening a page.
			var i=0;
			var k=0;

			k=y_ini;
			i=pf.pg_font("Arial",6,"NEGRO","","NORMAL");
			i=pf.pg_text("Pagina "+pag.ToString(),1900,k);
			k+=30;

			i=pf.pg_font("Arial",6,"NEGRO","","N");
			var y2=y_fin-50;
			i=pf.pg_text("Este documento es una representacion impresa de un CFDI",200,y2);
			return k;
		}//-------------------------------------------------------
		/// <summary>
		/// Starts a new page when y+i would pass y_fin. It increments pag and moves y to the
		/// header's return value. For example y=2600, i=160, y_fin=2700 breaks and y becomes
		/// y_ini+30. Passing y_fin as i forces a break for any positive y.
		/// </summary>
		private void brincapag(lib_pdf.Pdf_imp pf,int i,ref int y,int y_ini,int y_fin) {
			if (y+i>y_fin) {
				pf.pg_pagina();
				pag++;
				y=prt_tit(pf,y_ini,y_fin);
			}
		}//-----------------------------------------------------
		/// <summary>
		/// Splits str at newlines. Lines up to len1 long are kept whole; longer ones are cut near
		/// len1 at the last space, with leading spaces stripped. "aaaa bbbb cccc" with len1 6 gives
		/// "aaaa ", "bbbb ", "cccc": pieces keep the trailing space. An empty input gives one empty
		/// entry.
		/// </summary>
		public List<string> parte_desc(string str, int len1) {
			int i;
			string s1;
			string s2="";
			var s0=str.Split('\n');
			var ss=new List<string>();
			int y=0;
			for(int i1=0;i1<s0.Length;i1++) {
				s1=s0[i1];
				if (s1.Length<=len1) {
					ss.Add(s1);
					continue;
				}
				for(;;) {
					if (s1=="") break;
					i=len1;
					if (i>=s1.Length) { ss.Add(s1);  break; }
					// The check reads s1[i+1] only when it exists. A
					// cut at a double space keeps the full len1.
					if (s1[i]!=' ' || (i+1<s1.Length && s1[i+1]!=' ')) {
						// Cuts at the last space before position i; a space at index 0 is ignored,
						// and with no usable space the piece is len1+1 characters long.
						y=s1.Substring(0,i).LastIndexOf(' ');
						if (y>0) i=y;
					}
					// The piece includes the character at i, so that character (usually the space)
					// is removed from s1 as well.
					s2=s1.Substring(0,i+1);
					for(;;) {
						if (s2.Length>0 && s2[0]==' ') s2=s2.Remove(0,1);
						else break;
					}
					ss.Add(s2);
					s1=s1.Remove(0,i+1);
				}
			}
			return ss;
		}
		/// <summary>
		/// Draws one receipt per entry of c1.nominas12 with fixed limits y_ini 30 and y_fin 2500,
		/// and closes a page after each one. Returns "" on success, otherwise the error text with
		/// the 1-based index of the nómina being drawn.
		/// </summary>
		private string imp_nomina12(lib_pdf.Pdf_imp pf,
		 sellaTimbra40.Clases.lib_ef40.eComprobante40 c1,
		 bool cancelada,
		 byte[] logo, string ext_logo,
		 Odatos dat2) {
			int i=0;
			int y=0,http;
			int x,x1,y2,pc1;
			int y_ini=30;
			int y_fin=2500;
			string t="";
			var k=0;
			var nNom=0;
			string s="";
			try {
			nNom=0;
				foreach (var n in c1.nominas12) {
					nNom++;
					var tt=n.TipoRegimen;
					// Turns the TipoRegimen code into its description; unknown codes print the
					// code itself, since tt starts as the code.
					switch (n.TipoRegimen) {
						case "01": tt="Asimilados a Salarios";  break;
						case "02": tt="Sueldos y Salarios";  break;
						case "03": tt="Jubilados";  break;
						case "04": tt="Pensionados";  break;
						case "05": tt="Asimilados a salarios, Miembros de las Sociedades Cooperativas de Produccion";  break;
						case "06": tt="Asimilados a salarios, Integrantes de Sociedades y Asociaciones Civiles";  break;
						case "07": tt="Asimilados a salarios, Miembros de consejos directivos, de vigilancia, consultivos, honorarios a administradores, comisarios y gerentes generales";  break;
						case "08": tt="Asimilados a salarios, Actividad empresarial (comisionistas)";  break;
						case "09": tt="Asimilados a salarios, Honorarios asimilados a salarios";  break;
						case "10": tt="Asimilados a salarios, Ingresos acciones o titulos valor";  break;
						case "11": tt="Asimilados otros";  break;
						case "12": tt="Jubilaciones";  break;
						case "13": tt="Indemnizacion o Separacion";  break;
						case "99": tt="Otro Regimen";  break;
					}
					k=prt_tit(pf,y_ini,y_fin);
					i=pf.pg_font("Arial",7,"NEGRO","","BOLD");
					i=pf.pg_text("Comprobante Fiscal Digital por Internet",1000,y_ini);
					t="RECIBO DE NOMINA";
					// Title variants: codes 04 and 09 print RECIBO DE PAGO. One specific emisor
					// RFC with TipoNomina "E" prints RECIBO DE PREVISION SOCIAL.
					if (n.TipoRegimen=="04" || n.TipoRegimen=="09") t="RECIBO DE PAGO";
					if (c1.emisor_rfc=="AAA010101AA1" && n.TipoNomina=="E") t="RECIBO DE PREVISION SOCIAL";
					i=pf.pg_text(t,1000,y_ini+60);
					y=k;
					i=pf.pg_font("Arial",7,"NEGRO","","BOLD");
					i=pf.pg_text("Emisor:",100,y+22);
					i=pf.pg_text(c1.emisor_nombre,100,y+52);
					i=pf.pg_text("RFC: "+c1.emisor_rfc,100,y+82);
					y+=112;
					if (dat2.dirEmisor!="") {
						y+=20;
						i=pf.pg_text_c(dat2.dirEmisor.Replace("\\n","\n"), 100,y,690); y+=i*25;
					}
					if (n.EmisorCurp!="") {
						i=pf.pg_text("CURP: "+n.EmisorCurp,100,y);
						y+=30;
					}
					i=pf.pg_text("Lugar Expedicion: "+c1.lugar_expedicion,100,y);
					y+=30;
					i=pf.pg_text("Regimen Fiscal: "+c1.emisor_regimen,100,y);
					y+=30;
					if (n.RegistroPatronal!="") {
						i=pf.pg_text("Registro Patronal: "+n.RegistroPatronal,100,y);
						y+=30;
					}
					if (n.SNCF_OrigenRecurso!="") {
						// The SNCF line is left out for this one emisor RFC; the same RFC gets a
						// shorter labor block further down.
						if (c1.emisor_rfc=="BBB010101BB2") {
						} else {
							i=pf.pg_text("SNCF: OrigenRecurso="+n.SNCF_OrigenRecurso+"  MontoRecursoPropio= "+n.SNCF_MontoRecursoPropio.ToString(),100,y);
							y+=30;
						}
					}
					if (logo!=null && logo.Length>0) {
						// The logo goes under the emisor data at x 100..850, 300 tall; a negative
						// result from pg_image4 ends the method with an error.
						http=pf.pg_image4(logo,100,y,850,y+300,ext_logo);
						if (http<0) return "Error "+http.ToString();
					}
					// Returns to the header top so the fiscal data prints in the right column from
					// x 1000.
					y=k;
					i=pf.pg_font("Arial",7,"NEGRO","","N");
					i=pf.pg_text("Folio Fiscal  :",1000,y+100);
					i=pf.pg_text("Serie Cert SAT:",1000,y+140);
					i=pf.pg_text("Hora Certificacion:",1000,y+180);
					i=pf.pg_text("Tipo  CFDI:",1000,y+220);
					i=pf.pg_text("Sello SAT:",1000,y+260);
					i=pf.pg_font("Arial",7,"NEGRO","","B");
					i=pf.pg_text(c1.uuid,1300,y+100);
					i=pf.pg_text(c1.serie_sat,1300,y+140);
					i=pf.pg_text(Q.editf(c1.fecha_timbre,"aaaa-mm-dd hh:mm:ss"),1300,y+180);
					t=c1.tipo;
					if (cancelada) t+=" , Cancelada en SAT";
					i=pf.pg_text(t,1300,y+220);
					i=pf.pg_text_c(c1.sello_sat,1050,y+300,2100);
					// The employee grid always starts at row 700, whatever the header height. It
					// has three columns at x 60, 700 and 1400, with values 250 to the right of
					// each label.
					y=700;
					x=60;
					x1=250;
					i=pf.pg_font("Arial",7,"NEGRO","","BOLD");
					i=pf.pg_text("Folio CFDI: ",x,y);
					i=pf.pg_font("Arial",6,"NEGRO","","N");
					i=pf.pg_text(c1.serie+c1.folio,x+x1,y);

					x=700;
					t=Q.editf(c1.fecha,"aaaa-mm-dd hh:mm:ss");
					i=pf.pg_font("Arial",7,"NEGRO","","BOLD");
					i=pf.pg_text("Emision: ",x,y);
					i=pf.pg_font("Arial",6,"NEGRO","","N");
					i=pf.pg_text(t,x+x1,y);

					x=1400;
					i=pf.pg_font("Arial",7,"NEGRO","","BOLD");
					i=pf.pg_text("TipoNomina: ",x,y);
					i=pf.pg_font("Arial",6,"NEGRO","","N");
					i=pf.pg_text(n.TipoNomina,x+x1,y);

					y+=40;
					x=60;
					i=pf.pg_font("Arial",7,"NEGRO","","BOLD");
					i=pf.pg_text("FechaPago: ",x,y);
					i=pf.pg_font("Arial",6,"NEGRO","","N");
					i=pf.pg_text(Q.editf(n.FechaPago,"aaaa-mm-dd"),x+x1,y);

					x=700;
					i=pf.pg_font("Arial",7,"NEGRO","","BOLD");
					i=pf.pg_text("PeriodoPago: ",x,y);
					i=pf.pg_font("Arial",6,"NEGRO","","N");
					i=pf.pg_text(Q.editf(n.FechaInicialPago,"aaaa-mm-dd")+" al "+Q.editf(n.FechaFinalPago,"aaaa-mm-dd"),x+x1,y);

					x=1400;
					i=pf.pg_font("Arial",7,"NEGRO","","BOLD");
					i=pf.pg_text("DiasPeriodoPago: ",x,y);
					i=pf.pg_font("Arial",6,"NEGRO","","N");
					i=pf.pg_text(n.NumDiasPagados.ToString(),x+x1,y);

					y+=40;
					x=60;
					i=pf.pg_font("Arial",7,"NEGRO","","BOLD");
					i=pf.pg_text("Num Empleado:",x,y);
					i=pf.pg_font("Arial",6,"NEGRO","","N");
					i=pf.pg_text(n.NumEmpleado,x+x1,y);

					x=700;
					i=pf.pg_font("Arial",7,"NEGRO","","BOLD");
					i=pf.pg_text("Nombre:",x,y);
					i=pf.pg_font("Arial",6,"NEGRO","","N");
					i=pf.pg_text(c1.receptor_nombre,x+x1,y);

					x=1400;
					i=pf.pg_font("Arial",7,"NEGRO","","BOLD");
					i=pf.pg_text("RFC:",x,y);
					i=pf.pg_font("Arial",6,"NEGRO","","N");
					i=pf.pg_text(c1.receptor_rfc,x+x1,y);

					y+=40;
					x=60;
					i=pf.pg_font("Arial",7,"NEGRO","","BOLD");
					i=pf.pg_text("S.Social:",x,y);
					i=pf.pg_font("Arial",6,"NEGRO","","N");
					i=pf.pg_text(n.NumSeguridadSocial,x+x1,y);

					x=700;
					i=pf.pg_font("Arial",7,"NEGRO","","BOLD");
					i=pf.pg_text("CURP:",x,y);
					i=pf.pg_font("Arial",6,"NEGRO","","N");
					i=pf.pg_text(n.CURP,x+x1,y);
					
					x=1400;
					i=pf.pg_font("Arial",7,"NEGRO","","BOLD");
					i=pf.pg_text("Regimen / CP:",x,y);
					i=pf.pg_font("Arial",6,"NEGRO","","N");
					i=pf.pg_text(c1.receptor_regimen+" / "+c1.receptor_codigoPostal,x+x1,y);

					y+=40;
					int o1=0;
					x=60;
					i=pf.pg_font("Arial",7,"NEGRO","","BOLD");
					i=pf.pg_text("TipoRegimen:",x,y);
					i=pf.pg_font("Arial",6,"NEGRO","","N");
					i=pf.pg_text_c(n.TipoRegimen+" "+tt,x+x1,y,690);
					// The regime description can wrap, so the next row moves down by its line
					// count times 38 instead of a fixed 40. Two lines give 76.
					o1=i*38;

					x=700;
					i=pf.pg_font("Arial",7,"NEGRO","","BOLD");
					i=pf.pg_text("TipoContrato:",x,y);
					i=pf.pg_font("Arial",6,"NEGRO","","N");
					i=pf.pg_text(n.TipoContrato,x+x1,y);

					x=1400;
					i=pf.pg_font("Arial",7,"NEGRO","","BOLD");
					i=pf.pg_text("TipoJornada:",x,y);
					i=pf.pg_font("Arial",6,"NEGRO","","N");
					i=pf.pg_text(n.TipoJornada,x+x1,y);

					y+=o1;
					x=60;
					i=pf.pg_font("Arial",7,"NEGRO","","BOLD");
					i=pf.pg_text("Depto:",x,y);
					i=pf.pg_font("Arial",6,"NEGRO","","N");
					i=pf.pg_text(n.Departamento,x+x1,y);

					x=700;
					i=pf.pg_font("Arial",7,"NEGRO","","BOLD");
					i=pf.pg_text("Puesto:",x,y);
					i=pf.pg_font("Arial",6,"NEGRO","","N");
					i=pf.pg_text(n.Puesto,x+x1,y);

					x=1400;
					i=pf.pg_font("Arial",7,"NEGRO","","BOLD");
					i=pf.pg_text("Periodicidad:",x,y);
					i=pf.pg_font("Arial",6,"NEGRO","","N");
					i=pf.pg_text(n.PeriodicidadPago,x+x1,y);

					y+=40;
					x=60;
					i=pf.pg_font("Arial",7,"NEGRO","","BOLD");
					i=pf.pg_text("Entidad Fed:",x,y);
					i=pf.pg_font("Arial",6,"NEGRO","","N");
					i=pf.pg_text(n.ClaveEntFed,x+x1,y);

					x=700;
					i=pf.pg_font("Arial",7,"NEGRO","","BOLD");
					i=pf.pg_text("Banco:",x,y);
					i=pf.pg_font("Arial",6,"NEGRO","","N");
					i=pf.pg_text(n.Banco,x+x1,y);

					x=1400;
					i=pf.pg_font("Arial",7,"NEGRO","","BOLD");
					i=pf.pg_text("CuentaBanco:",x,y);
					i=pf.pg_font("Arial",6,"NEGRO","","N");
					i=pf.pg_text(n.CuentaBancaria,x+x1,y);
					
					y+=40;
					// When Q.dentro accepts TipoRegimen with this code list, the labor-relation
					// rows are skipped; other codes print them.
					if (Q.dentro(n.TipoRegimen,"01,05,06,07,08,09,10")) {
					} else {
						if (c1.emisor_rfc=="BBB010101BB2") {
							x=1400;
							i=pf.pg_font("Arial",7,"NEGRO","","BOLD");
							i=pf.pg_text("RiesgoPuesto:",x,y);
							i=pf.pg_font("Arial",6,"NEGRO","","N");
							i=pf.pg_text(n.RiesgoPuesto,x+x1,y);
							y+=40;
						} else {
							x=60;
							s=Q.editf(n.FechaInicioRelLaboral,"aaaa-mm-dd");
							// 1900-01-01 is treated as no start date and printed blank.
							if (s=="1900-01-01") s="";
							i=pf.pg_font("Arial",7,"NEGRO","","BOLD");
							i=pf.pg_text("Inicio Relacion:",x,y);
							i=pf.pg_font("Arial",6,"NEGRO","","N");
							i=pf.pg_text(s,x+x1,y);

							x=700;
							i=pf.pg_font("Arial",7,"NEGRO","","BOLD");
							i=pf.pg_text("Antiguedad:",x,y);
							i=pf.pg_font("Arial",6,"NEGRO","","N");
							i=pf.pg_text(n.Antiguedad,x+x1,y);

							x=1400;
							i=pf.pg_font("Arial",7,"NEGRO","","BOLD");
							i=pf.pg_text("RiesgoPuesto:",x,y);
							i=pf.pg_font("Arial",6,"NEGRO","","N");
							i=pf.pg_text(n.RiesgoPuesto,x+x1,y);
							y+=40;
						}
						x=60;
						i=pf.pg_font("Arial",7,"NEGRO","","BOLD");
						i=pf.pg_text("SalDiarioInt:",x,y);
						i=pf.pg_font("Arial",6,"NEGRO","","N");
						i=pf.pg_text(Q.dToStr(n.SalarioDiarioIntegrado),x+x1,y);

						x=700;
						i=pf.pg_font("Arial",7,"NEGRO","","BOLD");
						i=pf.pg_text("SalBaseCotAp:",x,y);
						i=pf.pg_font("Arial",6,"NEGRO","","N");
						i=pf.pg_text(Q.dToStr(n.SalarioBaseCotApor),x+x1,y);

						x=1400;
						i=pf.pg_font("Arial",7,"NEGRO","","BOLD");
						i=pf.pg_text("Sindicalizado:",x,y);
						i=pf.pg_font("Arial",6,"NEGRO","","N");
						i=pf.pg_text(n.Sindicalizado,x+x1,y);
						y+=40;
					}
					if (n.RfcPatronOrigen!="") {
						x=60;
						i=pf.pg_font("Arial",7,"NEGRO","","BOLD");
						i=pf.pg_text("RFC Origen:",x,y);
						i=pf.pg_font("Arial",6,"NEGRO","","N");
						i=pf.pg_text(n.RfcPatronOrigen,x+x1,y);
						y+=40;
					}

					if (n.subcontratacion!=null) {
						foreach (var x1z in n.subcontratacion) {
							i=pf.pg_text("SubContratacion:  RfcLabora= "+x1z.RfcLabora,60,y);
							i=pf.pg_text("PorcTiempo= "+Q.dToStr(x1z.PorcentajeTiempo),700,y);
							y+=40;
						}
					}
					// pc1 is the concept's wrapped line count. Any wrap adds a single extra
					// 30-unit row, whatever the count.
					pc1=0;
					if (n.percepcion!=null && n.percepcion.Count>0) {
						i=pf.pg_font("Arial",7,"NEGRO","","BOLD");
						i=pf.pg_text("Percepciones:",70,y);
						i=pf.pg_font("Arial",6,"NEGRO","","N");
						i=pf.pg_text("Tipo",370,y);
						i=pf.pg_text("Clave",500,y);
						i=pf.pg_text("Concepto",650,y);
						i=pf.pg_text("ImporteGravado",1600,y);
						i=pf.pg_text("ImporteExento",1800,y);
						y+=30;
						foreach (var n1 in n.percepcion) {
							i=pf.pg_text(n1.TipoPercepcion,370,y);
							i=pf.pg_text(n1.Clave,500,y);
							pc1=pf.pg_text_c(n1.Concepto,650,y,1550);
							i=pf.pg_text(Q.editn(n1.ImporteGravado,"zzzz,zzz.99"),1600,y);
							i=pf.pg_text(Q.editn(n1.ImporteExento,"zzzz,zzz.99"),1800,y);
							y+=30;
							if (pc1>1) y+=30;
							if (n1.horasExtra!=null && n1.horasExtra.Count>0) {
								foreach (var n2 in n1.horasExtra) {
									i=pf.pg_text("Horas Extra  "+n2.TipoHoras+"   dias="+n2.Dias.ToString()+"   Horas="+n2.HorasExtra.ToString()+"    Importe="+n2.ImportePagado.ToString(),370,y);
									y+=40;
								}
							}
							if (n1.acciones!=null) {
								foreach (var n3 in n1.acciones) {
									i=pf.pg_text("AccionesOTitulos ValorMercado= "+n3.ValorMercado.ToString()+"  PrecioAlOtorgarse= "+n3.PrecioAlOtorgarse.ToString(),370,y);
									y+=40;
								}
							}
							// Checked after each percepción row so long lists continue on a new
							// page with a fresh header.
							brincapag(pf,80,ref y,y_ini,y_fin);
						}
						i=pf.pg_text("Total Percepciones",650,y);
						i=pf.pg_text(Q.editn(n.TotalPercepciones,"zzzz,zzz.99"),1600,y);
						y+=50;
						brincapag(pf,80,ref y,y_ini,y_fin);
					}
					if (n.otrosPagos!=null && n.otrosPagos.Count>0) {
						i=pf.pg_font("Arial",7,"NEGRO","","BOLD");
						i=pf.pg_text("Otros Pagos:",70,y);
						i=pf.pg_font("Arial",6,"NEGRO","","N");
						i=pf.pg_text("Tipo",370,y);
						i=pf.pg_text("Clave",500,y);
						i=pf.pg_text("Concepto",650,y);
						i=pf.pg_text("Importe",1600,y);
						y+=30;
						foreach (var n1 in n.otrosPagos) {
							// Otros pagos of type "002" with a zero amount are not listed.
							if (n1.TipoOtroPago=="002" && n1.Importe==0) continue;
							i=pf.pg_text(n1.TipoOtroPago,370,y);
							i=pf.pg_text(n1.Clave,500,y);
							pc1=pf.pg_text_c(n1.Concepto,650,y,1150);
							i=pf.pg_text(Q.editn(n1.Importe,"zzzz,zzz.99"),1600,y);
							if (n1.subsidio!=null) {
								foreach (var n2 in n1.subsidio) {
									 i=pf.pg_text("SubsidioCausado:  "+n2.SubsidioCausado.ToString(),1700,y);
								}
							}
							if (n1.saldoFavor!=null) {
								foreach (var n2 in n1.saldoFavor) {
									 i=pf.pg_text("SaldoFavor:  Anio="+n2.Ano.ToString()+"  SaldoAFavor="+n2.SaldoAFavor.ToString()+"  RemanenteSalFav="+n2.RemanenteSalFav.ToString(),1700,y);
								}
							}
							y+=30;
							if (pc1>1) y+=30;
							brincapag(pf,80,ref y,y_ini,y_fin);
						}
						i=pf.pg_text("Total Otros Pagos",650,y);
						i=pf.pg_text(Q.editn(n.TotalOtrosPagos,"zzzz,zzz.99"),1600,y);
						y+=50;
						brincapag(pf,80,ref y,y_ini,y_fin);
					}
					if (n.jubilacion!=null && n.jubilacion.Count>0) {
						foreach (var jp in n.jubilacion) {
							t="JubilacionPensionRetiro:  TotalUnaExhibicion= "+jp.TotalUnaExhibicion.ToString()+
							"  TotalParcialidad= "+jp.TotalParcialidad.ToString()+
							"  MontoDiario= "+jp.MontoDiario.ToString()+
							"  IngresoAcumulable= "+jp.IngresoAcumulable.ToString()+
							"  IngresoNoAcumulable= "+jp.IngresoNoAcumulable.ToString();
							i=pf.pg_text(t,70,y);
							y+=40;
						}
					}
					if (n.separacion!=null) {
						foreach (var si in n.separacion) {
							t="SeparacionIndemnizacion:  TotalPagado= "+si.TotalPagado.ToString()+
							" NumAñosServicio= "+si.NumAnosServicio.ToString()+
							" UltimoSueldoMensOrd= "+si.UltimoSueldoMensOrd.ToString()+
							" IngresoAcumulable= "+si.IngresoAcumulable.ToString()+
							" IngresoNoAcumulable= "+si.IngresoNoAcumulable.ToString();
							i=pf.pg_text(t,70,y);
							y+=40;
						}
					}
					if (n.deduccion!=null && n.deduccion.Count>0) {
						i=pf.pg_font("Arial",7,"NEGRO","","BOLD");
						i=pf.pg_text("Deducciones:",70,y);
						i=pf.pg_font("Arial",6,"NEGRO","","N");
						i=pf.pg_text("Tipo",370,y);
						i=pf.pg_text("Clave",500,y);
						i=pf.pg_text("Concepto",650,y);
						i=pf.pg_text("Importe",1600,y);
						y+=30;
						foreach (var n1 in n.deduccion) {
							i=pf.pg_text(n1.TipoDeduccion,370,y);
							i=pf.pg_text(n1.Clave,500,y);
							pc1=pf.pg_text_c(n1.Concepto,650,y,1150);
							i=pf.pg_text(Q.editn(n1.Importe,"zzzz,zzz.99"),1600,y);
							y+=30;
							if (pc1>1) y+=30;
							brincapag(pf,80,ref y,y_ini,y_fin);
						}
						i=pf.pg_text("Total Deducciones",650,y);
						i=pf.pg_text(Q.editn(n.TotalDeducciones,"zzzz,zzz.99"),1600,y);
						y+=50;
						brincapag(pf,80,ref y,y_ini,y_fin);
					}
					if (n.incapacidades!=null && n.incapacidades.Count>0) {
						i=pf.pg_font("Arial",7,"NEGRO","","BOLD");
						i=pf.pg_text("Incapacidades:",70,y);
						i=pf.pg_font("Arial",6,"NEGRO","","N");
						i=pf.pg_text("Tipo",370,y);
						i=pf.pg_text("Dias",500,y);
						i=pf.pg_text("ImporteMonetario",650,y);
						y+=30;
						foreach (var n1 in n.incapacidades) {
							i=pf.pg_text(Q.editn(n1.TipoIncapacidad,"999"),370,y);
							i=pf.pg_text(Q.editn(n1.DiasIncapacidad,"zzzz"),500,y);
							i=pf.pg_text(Q.editn(n1.ImporteMonetario,"zzzz,zzz.99"),650,y);
							y+=30;
						}
						brincapag(pf,80,ref y,y_ini,y_fin);
					}
					i=pf.pg_font("Arial",7,"NEGRO","","BOLD");
					t="Neto a Pagar: ";
					i=pf.pg_text(t,70,y);
					i=pf.pg_font("Arial",7,"NEGRO","","N");
					// When no net amount was supplied it is computed and stored into n. For
					// example 10000 percepciones + 200 otros − 1500 deducciones gives 8700.
					if (n.total_a_pagar==0) 
						n.total_a_pagar=n.TotalPercepciones+n.TotalOtrosPagos-n.TotalDeducciones;
					// Q.num_to_letter is called with "pesos" and followed by " M.N.", unlike the
					// invoice path, which passes the CFDI currency.
					s=Q.num_to_letter("E","pesos",Q.dToStr(n.total_a_pagar))+" M.N.";
					i=pf.pg_text(Q.editn(n.total_a_pagar,"$$$$$,$$$.99")+"  son: "+s,370,y);
					y+=35;
				brincapag(pf,80,ref y,y_ini,y_fin);

					if (dat2.obs1!="") {
						i=pf.pg_text_c(dat2.obs1,60,y,2000);
						y+=i*35;
					}
					if (n.obs!="") {
						i=pf.pg_text_c(n.obs,60,y,2000);
						y+=i*35;
					}
					if (n.let_recibo!="") {
						i=pf.pg_font("Arial",7,"NEGRO","","BOLD");
						// Signature text: the amount, the let_recibo concept and the employee
						// name, ending with blank lines for the signature.
						t="Recibi de "+c1.emisor_nombre+"  la cantidad de "+Q.editn(n.total_a_pagar,"zzzz,zzz.99")+" por concepto de "+n.let_recibo+" y no se me adeuda nada de lo anterior.\nAtentamente\n\n"+n.nombre+"\n\n";
						i=pf.pg_text_c(t,70,y,1000);
						y+=25*i;
					}
					brincapag(pf,80,ref y,y_ini,y_fin);
					y+=50;
					// y2 fixes the QR position before the chains are printed, so the QR is drawn
					// at y2+500 beside them unless a page break follows.
					y2=y+50;
					i=pf.pg_font("Arial",7,"NEGRO","","BOLD");
					i=pf.pg_text("Cadena Original del Complemento de Certificacion Digital del SAT:",60,y);
					i=pf.pg_font("Arial",6,"NEGRO","","N");
					y+=40;
					i=pf.pg_text_c(c1.cadena_timbre,60,y,1450);
					y+=40*i;

					i=pf.pg_font("Arial",7,"NEGRO","","BOLD");
					i=pf.pg_text("Sello CFDI:",60,y);
					y+=40;
					i=pf.pg_font("Arial",6,"NEGRO","","N");
					i=pf.pg_text_c(c1.sello_orig,60,y,1450);
					y+=40*i;
					// Same verification URL as the invoice: UUID, both RFCs, total and the last 8
					// characters of the emisor seal.
					t=c1.sello_orig;
					if (t.Length>8) t=t.Substring(t.Length-8);
					s="https://verificacfdi.facturaelectronica.sat.gob.mx/default.aspx?id="+
						c1.uuid+"&re="+c1.emisor_rfc+"&rr="+c1.receptor_rfc+"&tt="+Q.dToStr(c1.total)+"&fe="+t;
					try {
						// A page break before the QR happens past row 2400 or when the QR would not fit.
						if (y>2400 || y2+500+130>y_fin) {
							brincapag(pf,y_fin,ref y,y_ini,y_fin);
							y2=y;
						}
						// QR drawn 130x130 at x 1700, 500 below the row fixed in y2; barcode2
						// returns "" on success.
						s=pf.pdf_doc.barcode2("QR","BLACK",1700,y2+500,130,130,s);
						if (s!="") return "Error Codigo Barra = "+s+"  y="+y.ToString()+"  y8="+k.ToString();
					} catch(Exception ex) {
						return "Error QR barcode="+s+"\n"+ex.ToString();
					}

				// Closes the page of this nómina, so the next entry starts on a new one.
				i=pf.pg_pagina();
				}
			} catch(Exception ex) {
				return "Error EXcep Nomina n="+nNom.ToString()+"   "+ex.ToString();
			}
			return "";
		}//----------------------------------------------
		/// <summary>
		/// Printable data that is not part of the comprobante. Every field defaults to empty or
		/// zero, and the layout code skips any section whose field is still at its default.
		/// </summary>
		public class Odatos {
			/// <summary>
			/// Passed to getTitFact as the fact code that can override the title.
			/// </summary>
			public string tipoFact="";
			/// <summary>
			/// obs1 is printed in the observations box (invoice, with backslash-n turned into line
			/// breaks) and as plain wrapped text under the net amount (nómina).
			/// </summary>
			public string obs1="";public string addenda="";
			/// <summary>
			/// Printed under the emisor data; literal backslash-n becomes a line break.
			/// </summary>
			public string dirEmisor="";
			/// <summary>
			/// Printed in the receptor box of invoices, in size-7 font.
			/// </summary>
			public string dirReceptor="";
			public string dia_revision="";
			public string embarque_por="";
			public string pedido_por="";
			public string num_cliente="";
			public string talon_embarque="";
			public string num_pedido="";
			public string vendedor="";
			public string remision="";
			public string ord_compra="";
			/// <summary>
			/// Prompt-payment discount, printed with a percent sign when positive.
			/// </summary>
			public decimal desc_ppago=0;
			public string habitacion="";
			public string huesped="";
			public string reservacion="";
			public string fecha_entrada="";
			public string fecha_salida="";
			/// <summary>
			/// Gates the whole hotel block: nothing from habitacion through porc_ish prints unless
			/// this is positive.
			/// </summary>
			public int noches=0;
			public Decimal precio=0;
			public decimal otros_cargos=0;
			public string desc_otros_cargos="";
			/// <summary>
			/// Printed as ImpuestoHotelero in the price line, which needs precio, otros_cargos or
			/// porc_ish to be positive.
			/// </summary>
			public decimal porc_ish=0;
			public string otros="";
			public bool cancelada=false;
		}
	}//--------
}//-------------
