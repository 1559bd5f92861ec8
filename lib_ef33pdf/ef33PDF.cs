/*
 * Renders a stamped CFDI held in an eComprobante33 into PDF bytes through Pdf_imp, returning an
 * empty string on success or an error text, with buf set only after the document is printed.
 * crea_pdf opens the PDF on a MemoryStream and fills cadena_timbre if it is empty. It then takes
 * one of three paths by c1.tipo: imp_nomina12 for "N"; imp_pago followed by the seal section for
 * "P"; and, for other types, the inline header, concept table, totals, QR and observation layout
 * followed by the same seal section. The vertical position y is threaded through the helpers by
 * value or by ref and grows down the page. A new page starts when brincapag, or the concept loop's
 * own check, finds that a reserve would pass y_fin. The instance field pag is reset to 1 by
 * crea_pdf, incremented on every page break and printed by prt_tit, so one instance renders one
 * document at a time.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using lib_ef33;
using lib_q;
using lib_r;
using catEf33 = solvolor.Clases.lib_catEf40;
using static sellaTimbra40.Clases.lib_pdf;
using static sellaTimbra40.Clases.lib_complemento;
using lib_complemento = sellaTimbra40.Clases.lib_complemento;
using lib_pago10;

namespace lib_ef33pdf
{
	/// <summary>
	/// Holds only the page counter pag as state. All drawing uses absolute coordinates: x runs from
	/// about 60 to 2100 in the drawing calls, and y increases down the page.
	/// </summary>
	public class ef33pdf
	{
		/// <summary>
		/// Chooses the heading printed in the header box: tipo sets a default, then tipo_fact
		/// overrides it for the listed codes. For example, tipo "E" with fact "NC" yields NOTA DE
		/// CREDITO, while tipo "T" with an unlisted fact keeps CFDI de TRASLADO. Cases with only a
		/// break, such as COLEGIATURA, keep the tipo-based title.
		/// </summary>
		static string getTitFact(string tipo, string fact)
		{
			string tit = "";

			tit = "FACTURA";
			if (tipo == "E")
				tit = "EGRESO";
			else if (tipo == "T")
				tit = "CFDI de TRASLADO";
			else if (tipo == "P")
				tit = "CFDI de PAGO";

			// FACTURA, NOTA CRED
			switch (fact)
			{
				case "HONORARIOS": tit = "RECIBO DE HONORARIOS"; break;
				case "NC": tit = "NOTA DE CREDITO"; break;
				case "NOTACREDITO": tit = "NOTA DE CREDITO"; break;
				case "ARRENDA2": tit = "FACTURA"; break;
				case "ARRENDA": tit = "RECIBO DE ARRENDAMIENTO"; break;
				case "DONAT": tit = "RECIBO DE DONATIVOS"; break;
				case "CFDI": tit = "RECIBO"; break;
				case "PAGO": tit = "RECIBO DE PAGO"; break;
				case "NOTACARGO": tit = "NOTA DE CARGO"; break;
				case "COLEGIATURA": break;
				case "AUTOS": break;
				case "OTRO": break;
				case "PROD": break;
				case "SERV": break;
			}
			return tit;
		}

		/// <summary>
		/// Shortest overload: forwards with no logo and an empty extension.
		/// </summary>
		public string crea_pdf(eComprobante33 c1, out byte[] buf)
		{
			return crea_pdf(c1,out buf,null,"");
		}

		/// <summary>
		/// Passes zero for y_ini and y_fin, which the full overload replaces with 10 and 2700, and
		/// false for the box and cancelled flags.
		/// </summary>
		public string crea_pdf(eComprobante33 c1, out byte[] buf,byte[] logo, string ext_logo)
		{
			return crea_pdf(c1, out buf,logo,ext_logo,0,0,false,false);
		}

		/// <summary>
		/// Full renderer. y_ini is the top margin reused after every page break and y_fin is the
		/// lowest y drawn before breaking. cancelada appends a cancelled note to the CFDI type
		/// text. Failures return a message instead of throwing, and buf stays null in those cases.
		/// </summary>
		public string crea_pdf(eComprobante33 c1, out byte[] buf,byte[] logo,string ext_logo,int y_ini, int y_fin,bool recuadro,bool cancelada)
		{
			buf = null;
			string s = "";
			// paso records the last section reached; the outer catch reports it, so the message
			// shows where an exception arose.
			string paso = "1";
			// Zero means the value was not supplied: the defaults give a top margin of 10 and a
			// page bottom of 2700 units.
			if (y_ini == 0) y_ini = 10;
			if (y_fin == 0) y_fin = 2700;

			try {
			// The PDF is written into this stream, and its bytes are copied to buf only after
			// pg_print succeeds.
			MemoryStream stio = new MemoryStream();

			Pdf_imp pdf_v33 = new Pdf_imp();     // creo objeto pdf
			try {
				// A negative result from pg_open is treated as failure. Exceptions while opening
				// get their own message before any drawing happens.
				if (pdf_v33.pg_open(stio, "PORTRAIT") < 0)
					return "Error abrir PDF";
			}
			catch ( Exception ex)
			{
				return "Error open PDF   error="+ex.ToString();
			}

			// The UUID is upper-cased and trimmed before it appears in the header and in the QR
			// query.
			c1.uuid = c1.uuid.ToUpper().Trim();
			// When no stamp chain was supplied, it is built from the stamp fields so that the seal
			// section at the end has text to print.
			if (c1.cadena_timbre == "")
			{
				c1.cadena_timbre = R.gen_cadena_tim11(c1.uuid, c1.fecha_timbre, c1.rfcPAC, c1.sello_orig, c1.serie_sat, c1.sello_sat, c1.leyendaTim);
			}


			// Resets the shared page counter, which prt_tit prints and which brincapag and the
			// concept loop increment.
			pag = 1;

			// Payroll CFDIs take a separate layout that draws and pages its own receipts and skips
			// the seal section below.
			if (c1.tipo=="N")
			{
					s = imp_nomina12(pdf_v33, c1,cancelada,logo,ext_logo);
				if (s!="")
					return s;
			}
			else
			{

				int comp = 0;
				int comp1 = 0;
				int comp2 = 0;
				int lin_unidad = 0;
				int lin_desc = 0;
				int y = 0;
				int y8 = 0;

				// Prints the page number and footer notice and returns y_ini + 30, the first free
				// line for the emisor block.
				y = prt_tit(pdf_v33, y_ini, y_fin);

				if (c1.tipo == "P")
				{
						// Payment CFDIs get their header and payment list from imp_pago, which
						// advances y by ref so the seal section continues below it.
						s = imp_pago(pdf_v33, c1,cancelada,logo,ext_logo, ref y);
					if (s!="")
						return s;
				}
				else
				{

						// An HOR logo is drawn with the wide coordinates in JPG format and moves
						// y_ini to 320, which pushes down the comprobante box drawn later at y_ini
						// + 50. Any other logo uses the narrower coordinates starting at x 720 and
						// the extension passed in.
						if (logo != null && logo.Length > 0) {
							int img1 = 0;
						if (ext_logo=="HOR")
						{
							img1 = pdf_v33.pg_image4(logo, 100, 60, 2100, 300, "JPG");
							y_ini = 320;
						}
						else
						{
							img1 = pdf_v33.pg_image4(logo, 720, 20, 1200, 300, ext_logo);
						}

							// A negative image result stops the render and returns that code.
							if (img1 < 0)
								return "Error " + img1;
						}

					// y1 marks the top edge of the emisor box, 27 units above the first label, so
					// the box drawn after the text encloses it.
					int y1 = y - 27;

					// emisor
					comp = pdf_v33.pg_font("Arial", 9, "NEGRO", "", "BOLD");
					comp = pdf_v33.pg_text("Emisor:", 100, y);
					// Each emisor line advances y: fixed labels move 40, the wrapped name moves 40
					// per line, and the regime description and address move 25 per line.
					y = y + 40;
					comp = pdf_v33.pg_font("Arial", 8, "NEGRO", "", "B");
					comp = pdf_v33.pg_text("RFC: " + c1.emisor_rfc, 100, y);
					y = y + 40;
					comp = pdf_v33.pg_font("Arial", 8, "NEGRO", "", "N");

					if (c1.emisor_nombre != "")
					{
						// Only the first letter is capitalised; the rest of the name is kept as
						// given. The value returned by pg_text_c is treated as a line count when
						// advancing y.
						s = char.ToUpper(c1.emisor_nombre[0]) + c1.emisor_nombre.Substring(1);
						comp = pdf_v33.pg_text_c(s, 100, y, 680);
						y = y + 40 * comp;
					}
					comp = pdf_v33.pg_text_c("Regimen Fiscal: " + catEf33.RegimenFiscalDesc(c1.emisor_regimen), 100, y, 690);
					y = y + comp * 25;
					if (c1.dirEmisor != "")
					{
						y = y + 20;
						// Literal backslash-n sequences in the stored address become real line
						// breaks before wrapping.
						comp = pdf_v33.pg_text_c(c1.dirEmisor.Replace("\\n","\n"), 100, y, 690);
						y = y + comp * 25;
					}

					// The box is drawn after the text because its bottom edge is the final y of
					// the emisor block.
					comp = pdf_v33.pg_box2(60, y1, 700, y, 3, "BLACK");
					y = y + 6;

					// receptor
					paso = "3";
					// Leaves a 100-unit gap, then sets the receptor box top 25 units above its
					// first label.
					y = y + 100;
					y1 = y - 25;
					y = y + 5;

					comp = pdf_v33.pg_font("Arial", 9, "NEGRO", "", "B");
					comp = pdf_v33.pg_text("Receptor:", 100, y);
					y = y + 40;
					comp = pdf_v33.pg_font("Arial", 8, "NEGRO", "", "B");
					comp = pdf_v33.pg_text("RFC: " + c1.receptor_rfc, 100, y);
					y = y + 32;

					comp = pdf_v33.pg_font("Arial", 8, "NEGRO", "", "N");
					// The receptor box and the name wrap width are 1000 wide, or 700 when a logo
					// is present.
					int ancho = 1000; if (logo!=null && logo.Length>0)   ancho = 700;
					if (c1.receptor_nombre != null && c1.receptor_nombre!="")
					{
						c1.receptor_nombre = Char.ToUpper(c1.receptor_nombre[0]) + c1.receptor_nombre.Substring(1);
						comp = pdf_v33.pg_text_c((c1.receptor_nombre), 100, y,ancho-10);
						y = y + comp * 40;
					}

					comp = pdf_v33.pg_font("Arial", 7, "NEGRO", "", "N");
					if (c1.dirReceptor != "")
					{
						comp = pdf_v33.pg_text_c(c1.dirReceptor.Replace("\\n", "\n"), 100, y, 700);
						y = y + comp * 25;
						y=y + 10;
					}

					// The use-of-CFDI description wraps to 700 and moves 25 units per line.
					comp = pdf_v33.pg_text_c("Uso CFDI: " + catEf33.UsoCfdiDesc(c1.receptor_UsoCFDI), 100, y,700);
					y = y + comp * 25;

					// Either foreign-receptor value triggers one unwrapped line, holding the
					// residence first and then the tax registration number.
					if (c1.receptor_NumRegIdTrib != "" || c1.receptor_ResidenciaFiscal != "")
					{
						s = "";
						if (c1.receptor_ResidenciaFiscal!="")    s = s + "ResidenciaFiscal: " + c1.receptor_ResidenciaFiscal;
						if (c1.receptor_NumRegIdTrib != "")   s = s + "NumRegistroTributario: " + c1.receptor_NumRegIdTrib;
						comp = pdf_v33.pg_text(s, 100, y);
						y = y + 30;
					}

					comp = pdf_v33.pg_box2(60, y1, ancho, y, 3, "BLACK");
					y = y + 6;


					// y1 keeps the bottom of the receptor box so the layout can resume below it
					// after the right-hand header is drawn.
					y1 = y;
					// comprobante

					paso = "2";
					s = getTitFact(c1.tipo, c1.tipo_fact);

					// Jumps back up to draw the comprobante box on the right, independent of the
					// left column's height. The box runs from y_ini + 50 down 360 units, for
					// example from 60 to 420 with the default top margin.
					y = y_ini + 50;
					comp = pdf_v33.pg_box2(1500, y, 2100, y + 360, 2, "NEGRO");


					comp = pdf_v33.pg_font("Arial", 7, "NEGRO", "", "BOLD");
					comp = pdf_v33.pg_text("Comprobante Fiscal Digital por Internet", 1550, y + 22);

					int x2 = 1800;
					// Shifts the title left by 8 units per character beyond seven to keep it
					// roughly centred. FACTURA (7 characters) prints at x 1800; NOTA DE CREDITO
					// (15) prints at 1736.
					int big1 = s.Length - 7;
					x2 = x2 - big1 * 8;
					comp = pdf_v33.pg_text(s, x2,y+ 60);

					comp = pdf_v33.pg_font("Arial", 7, "NEGRO", "", "N");
					comp = pdf_v33.pg_text("Folio Fiscal", 1510, y + 100);
					comp = pdf_v33.pg_text("Serie Certificado del SAT", 1510, y + 180);
					comp = pdf_v33.pg_text("Fecha y Hora de Certificacion", 1510, y + 260);
					comp = pdf_v33.pg_text("Tipo CFDI:", 1510, y + 340);

					comp = pdf_v33.pg_font("Arial", 7, "NEGRO", "", "B");
					comp = pdf_v33.pg_text(c1.uuid, 1510, y + 140);
					comp = pdf_v33.pg_text(c1.serie_sat, 1510, y + 220);
					comp = pdf_v33.pg_text(Q.editf(c1.fecha_timbre, "aaaa-mm-dd hh:mm:ss"), 1510, y + 300);
					s = catEf33.TipoDeComprobanteDesc(c1.tipo);
					// Cancelled documents show the note next to the CFDI type description.
					if (cancelada) s += "   Cancelada en SAT";
					comp = pdf_v33.pg_text(s, 1650, y + 340);

					// Resumes at y 370 or below the receptor box, whichever is lower, plus 15.
					y = 370;
					if (y < y1) y = y1;
					y = y + 15;

					comp = pdf_v33.pg_font("Arial", 7, "NEGRO", "", "N");
					// Grey band for the issue data: labels sit inside it and the values print on
					// the row 85 units lower.
					comp = pdf_v33.pg_box(60, y, 2100, y + 90, 2, "GRIS");
					comp = pdf_v33.pg_text("Lugar Expedicion", 70, y + 22);
					comp = pdf_v33.pg_text("Fecha Expedicion", 280, y + 22);
					comp = pdf_v33.pg_text("Serie y Folio", 600, y + 22);
					comp = pdf_v33.pg_text("No. Certificado de Sello", 1400, y + 19);
					comp = pdf_v33.pg_text("Digital del Emisor", 1400, y + 45);
					comp = pdf_v33.pg_text("Moneda", 1800, y + 22);
					comp = pdf_v33.pg_text("Tipo Cambio", 1950, y + 22);
					y = y + 85;

					paso = "4";
					comp = pdf_v33.pg_font("Arial", 7, "NEGRO", "", "B");
					comp = pdf_v33.pg_text(c1.lugar_expedicion, 70, y);
					comp = pdf_v33.pg_text(Q.editf(c1.fecha, "aaaa-mm-dd hh:mm:ss"), 280, y);
					comp = pdf_v33.pg_text(c1.num_cert, 1400, y);
					comp = pdf_v33.pg_text(c1.moneda, 1800, y);
					// The exchange rate is printed only when it is positive.
					if (c1.tipo_cambio > 0)
						comp = pdf_v33.pg_text(Q.dToStr(c1.tipo_cambio), 1950, y);
					comp = pdf_v33.pg_font("Arial", 8, "NEGRO", "", "B");
					comp = pdf_v33.pg_text(c1.serie + " " + c1.folio, 600, y);

					paso = "5";
					y = y + 40;

					// Each related-CFDI group becomes one wrapped paragraph listing its UUIDs
					// separated by commas, at 30 units per line.
					if (c1.relacionados != null && c1.relacionados.Count > 0)
					{
						foreach (eCfdiRelacionados33 r in c1.relacionados)
						{
							y = y + 20;
							s = "Cfdi Relacionados con TipoRelacion=" + catEf33.TipoRelacionDesc(r.TipoRelacion) + "   Folios: ";
							int ii = 0;
							foreach (string l in r.lrel)
							{
								ii++;
								if (ii > 1) s = s + ", ";
								s = s + l;
							}
							comp = pdf_v33.pg_font("Arial", 7, "NEGRO", "", "N");
							comp = pdf_v33.pg_text_c(s, 100, y,1700);
							y = y + comp * 30;
						}
						y = y + 20;
					}

					// The confirmation key line appears only when a key is present.
					if (c1.confirmacion != "")
					{
						comp = pdf_v33.pg_text("Clave Confirmacion: " + c1.confirmacion, 200, y);
						y = y + 40;
					}

					if (c1.tipo == "P")
					{
						y = y + 40;
						s = ePago10.txt(c1.pago10);

						char[] p1 = { '\n' };
						String[] slines = s.Split(p1);
						foreach (string sl in slines)
						{
							comp = pdf_v33.pg_text(sl, 200, y);
							y = y + 35;
							brincapag(pdf_v33, 70, ref y, y_ini, y_fin);

						}
						y = y + 30;

						string s1 = c1.sello_orig;
						if (s1.Length > 8)
							s1 = s1.Substring(s1.Length - 8);

						string s3 = "https://verificacfdi.facturaelectronica.sat.gob.mx/default.aspx?id=" + c1.uuid + "&re=" + c1.emisor_rfc
							 + "&rr=" + c1.receptor_rfc + "&tt=" + Q.dToStr(c1.total) + "&fe=" + s1;

						try
						{
							s = pdf_v33.pdf_doc.barcode2("QR", "BLACK", 1700, y + 500, 130, 130, s3);
							if (s != "")
								return "Error Codigo Barra = " + s + "  y=" + y;
						}
						catch (Exception ex)
						{
							return "Error QR barcode=" + s3 + "\n" + ex.ToString();
						}

					}
					else
					{

						// The y_* variables are used as x positions for the values. Each label and
						// its value share a row, and each value wraps up to 30 units before the
						// next label.
						int x_forma_pago = 60;
						int x_metodo_pago = 800;
						int x_cond_pago = 1400;
						int x_banco = 2000;
						int y_forma_pago = 290;
						int y_metodo_pago = 1030;
						int y_cond_pago = 1680;

						// Skipped for traslado CFDIs. y8 keeps the greatest line count of the
						// three wrapped values. For example, a forma de pago wrapping to two lines
						// moves y down 70 even if the others take one line.
						if (c1.tipo != "T") {
							comp = pdf_v33.pg_font("Arial", 7, "NEGRO", "", "BOLD");
							comp = pdf_v33.pg_text("Forma de Pago:", x_forma_pago, y);
							comp = pdf_v33.pg_font("Arial", 7, "NEGRO", "", "N");
							comp = pdf_v33.pg_text_c(catEf33.FormaPagoDesc(c1.forma_pago), y_forma_pago, y, x_metodo_pago - 30);
							y8 = comp;
							comp = pdf_v33.pg_font("Arial", 7, "NEGRO", "", "BOLD");
							comp = pdf_v33.pg_text("Metodo de Pago:", x_metodo_pago, y);
							comp = pdf_v33.pg_font("Arial", 7, "NEGRO", "", "N");
							s = catEf33.MetodoPagoDesc(c1.metodo_pago);
							comp = pdf_v33.pg_text_c(s, y_metodo_pago, y, x_cond_pago - 30);
							if (comp > y8) y8 = comp;
							comp = pdf_v33.pg_font("Arial", 7, "NEGRO", "", "BOLD");
							comp = pdf_v33.pg_text("Condiciones de Pago:", x_cond_pago, y);
							comp = pdf_v33.pg_font("Arial", 7, "NEGRO", "", "N");
							comp = pdf_v33.pg_text_c(c1.cond_pago, y_cond_pago, y, x_banco - 30);
							if (comp > y8) y8 = comp;
							y = y + y8 * 35;
						}


						// remisiones
						paso = "6";
						int y6 = 0;
						int y7 = 0;
						// The order-data band appears when any of remision, vendedor or ord_compra
						// is set; its grey box starts 30 above the labels.
						if (c1.remision != "" || c1.vendedor != "" || c1.ord_compra != "")
						{
							y = y + 10;
							y6 = y - 30;
							comp = pdf_v33.pg_box(65, y6, 2100, y6 + 80, 2, "GRIS");
							y = y + 1;
							comp = pdf_v33.pg_font("Arial", 7, "NEGRO", "", "N");
							comp = pdf_v33.pg_text("Remision", 80, y);
							comp = pdf_v33.pg_text("Vendedor", 360, y);
							comp = pdf_v33.pg_text("Orden de Compra", 700, y);
							y = y + 32;
							comp = pdf_v33.pg_font("Arial", 7, "NEGRO", "", "BOLD");
							comp = pdf_v33.pg_text(c1.remision, 80, y);
							comp = pdf_v33.pg_text(c1.vendedor, 360, y);
							comp = pdf_v33.pg_text(c1.ord_compra, 700, y);
							y = y + 65;
						}

						// hotelera
						if (c1.noches > 0)
						{
							// The hotel block prints only for a positive night count. Its price
							// line is added only when the price, other charges or hotel tax
							// percentage is positive.
							y = y + 10;
							y6 = y - 30;
							comp = pdf_v33.pg_box(65, y6, 2100, y6 + 80, 2, "GRIS");
							y = y + 1;
							comp = pdf_v33.pg_font("Arial", 7, "NEGRO", "", "N");
							comp = pdf_v33.pg_text("Habitacion", 80, y);
							comp = pdf_v33.pg_text("Huesped", 360, y);
							comp = pdf_v33.pg_text("Reservacion", 700, y);
							comp = pdf_v33.pg_text("Entrada", 1100, y);
							comp = pdf_v33.pg_text("Salida", 1400, y);
							comp = pdf_v33.pg_text("Noches", 1700, y);
							y = y + 32;
							comp = pdf_v33.pg_font("Arial", 7, "NEGRO", "", "BOLD");
							comp = pdf_v33.pg_text(c1.habitacion, 80, y);
							comp = pdf_v33.pg_text(c1.huesped, 360, y);
							comp = pdf_v33.pg_text(c1.reservacion, 700, y);
							comp = pdf_v33.pg_text(c1.fecha_entrada, 1100, y);
							comp = pdf_v33.pg_text(c1.fecha_salida, 1400, y);
							comp = pdf_v33.pg_text(c1.noches.ToString(), 1700, y);
							y = y + 65;
							if (c1.precio>0 || c1.otros_cargos>0 || c1.porc_ish >0)
							{
								s = "Precio: " + c1.precio + "   OtrosCargos: " + c1.otros_cargos + "  " + c1.desc_otros_cargos + "   ImpuestoHotelero: " + c1.porc_ish;
								comp = pdf_v33.pg_text(s, 100, y);
								y = y + 40;
							}
						}

						y7 = y - 30;

						// Notary data is printed by imp_notario, which advances y by ref.
						if (c1.notario != null)
						{
							imp_notario(pdf_v33, c1, ref y, y_ini, y_fin);
							y = y + 65;
						}

						// Conceptos
						// titulos de conceptos
						y7 = y - 30;
						// y7 is the top of the concept table; the column lines drawn at page
						// breaks and after the loop start there.
						prt_tit_concepto(pdf_v33, y7, ref y);

						// conceptos
						paso = "7";
						y = y + 10;
						int sb = 0;
						String sc = "";
						comp = pdf_v33.pg_font("Arial", 7, "NEGRO", "", "NORMAL");
						decimal i1 = 0;
						// First pass over the concepts: sb becomes 1 when any unit value has more
						// than two decimals. For example, 12.345 gives 1234.5 against a truncated
						// 1234. That switches the unit-price mask to four decimals for every row.
						foreach (eConcepto33 cc2 in c1.conceptos)
						{
							eConcepto33 co = cc2;
							i1 = Math.Truncate(co.ValorUnitario * 100);
							if (i1 != co.ValorUnitario * 100)
								sb = 1;
						}

						String formua = "zzzzzz,zzz.9999";
						if (sb == 0)
							formua = "zzzzzz,zzz.99";
						String formuimp = "zzzz,zzz,zzz.99";

						sc = "";
						int parte_desc_l = 0;
						foreach (eConcepto33 cc1 in c1.conceptos)
						{
							eConcepto33 co = cc1;

							// sb is reused here as the row height in lines. The tallest of the
							// quantity, unit, description, unit price and amount cells sets how
							// far y moves, at 35 units per line.
							sb = pdf_v33.pg_text_c(Q.dToStr(co.Cantidad), 80, y, 200);
							lin_unidad = pdf_v33.pg_text_c(co.Unidad.ToLower() + "\nsat: " + co.ClaveUnidad, 210, y, 350);
							parte_desc_l = lin_unidad * 35;
							s = co.ClaveProdServ + "  ";
							if (co.NoIdentificacion != "")
								s = s + co.NoIdentificacion + "  ";
							// The description gathers the product key, optional identifier, text,
							// predial account, customs pedimentos and discount, then wraps in the
							// column starting at x 370.
							s = s + co.Descripcion.Replace("\\n","\n");
							if (co.predial != "")
								s = s + " Complemento Predial: " + co.predial;
							if (co.inf_adu != null)
							{
								foreach (eInf_aduanera33 a in co.inf_adu)
								{
									s = s + "   Pedimento " + a.pedimento + "   ";
								}
							}
							if (co.Descuento > 0)
								s = s + "    Descuento: " + Q.editn(co.Descuento, formuimp);
							lin_desc = pdf_v33.pg_text_c(s, 370, y, 1450);
							// Unit price and amount are drawn with pg_text_d inside their column
							// limits; their returned counts also feed the row height.
							sc = Q.editn(co.ValorUnitario, formua);
							comp1 = pdf_v33.pg_text_d(sc, 1520, y, 1800);
							comp2 = pdf_v33.pg_text_d(Q.editn(co.Importe, formuimp), 1810, y, 2050);

							if (lin_unidad > sb) sb = lin_unidad;
							if (lin_desc > sb) sb = lin_desc;
							if (comp1 > sb) sb = comp1;
							if (comp2 > sb) sb = comp2;

							y = y + 35 * sb;
							// When the row leaves less than 150 units above y_fin, the current
							// table is closed with its bottom line and four column separators from
							// y7. A new page then starts, the page header and column titles are
							// reprinted, and y7 is reset for the next page.
							if ((y + 150) > y_fin)
							{
								pdf_v33.pg_line(65, y - 30, 2100, y - 30, 2, "BLACK");
								pdf_v33.pg_line(205, y7, 205, y - 30, 2, "BLACK");
								pdf_v33.pg_line(355, y7, 355, y - 30, 2, "BLACK");
								pdf_v33.pg_line(1505, y7, 1505, y - 30, 2, "BLACK");
								pdf_v33.pg_line(1805, y7, 1805, y - 30, 2, "BLACK");

								pdf_v33.pg_pagina();
								pag++;
								y = prt_tit(pdf_v33, y_ini, y_fin);

								y7 = y - 30;
								prt_tit_concepto(pdf_v33, y7, ref y);
								y = y + 10;
								comp = pdf_v33.pg_font("Arial", 7, "NEGRO", "", "NORMAL");
							}

							// A negative line count from pg_text_c sends the description through
							// parte_desc in 80-character pieces. Each piece is printed and checked
							// against a 70-unit reserve, using the same table-closing page break.
							if (lin_desc < 0)
							{
								s = co.ClaveProdServ + "  ";
								if (co.NoIdentificacion != "")
									s = s + co.NoIdentificacion + "  ";
								s = s + co.Descripcion;
								if (co.predial != "")
									s = s + "  Cuenta Predial: " + co.predial;
								if (co.inf_adu != null)
								{
									foreach (eInf_aduanera33 a in co.inf_adu)
									{
										s = s + "   Pedimento " + a.pedimento + "   ";
									}
								}
								if (co.Descuento > 0)
									s = s + "  Descuento: " + Q.editn(co.Descuento, formuimp);
								List<string> lrr = parte_desc(s, 80);
								if (lrr != null && lrr.Count > 0)
								{
									comp1 = 0;
									foreach (string r in lrr)
									{
										lin_desc = pdf_v33.pg_text_c(r, 370, y, 1500);
										y = y + lin_desc * 35;
										if ((y + 70) > y_fin)
										{
											pdf_v33.pg_line(65, y - 30, 2100, y - 30, 2, "BLACK");
											pdf_v33.pg_line(205, y7, 205, y - 30, 2, "BLACK");
											pdf_v33.pg_line(355, y7, 355, y - 30, 2, "BLACK");
											pdf_v33.pg_line(1505, y7, 1505, y - 30, 2, "BLACK");
											pdf_v33.pg_line(1805, y7, 1805, y - 30, 2, "BLACK");
											pdf_v33.pg_pagina();
											pag++;
											y = prt_tit(pdf_v33, y_ini, y_fin);

											y7 = y - 30;
											prt_tit_concepto(pdf_v33, y7, ref y);
											y = y + 10;
											comp = pdf_v33.pg_font("Arial", 7, "NEGRO", "", "NORMAL");
										}
									}
								}
							}

							// Per-concept taxes become one wrapped block with one line per tax,
							// labelled Retenido for tipo R and trasladado otherwise.
							if (co.impu != null && co.impu.Count > 0)
							{
								sc = "";
								foreach (eImpConc33 imp in co.impu)
								{
									s = "trasladado"; if (imp.tipo == "R") s = "Retenido";
									sc = sc + "Impuesto  " + s + " " + catEf33.ImpuestoDesc(imp.Impuesto) + "  Base=" + imp.Base + "  " + imp.TipoFactor + "  " + imp.TasaOCuota + "  $" + Q.editn(imp.Importe, formuimp) + "\n";
								}
								lin_desc = pdf_v33.pg_text_c(sc, 370, y, 1500);
								y = y + 35 * lin_desc;
							}

							// Complement data on the concept (veh, l_edu, terceros) is printed
							// from CC.txt in the description column, and each advances y by its
							// line count.
							if (co.veh != null)
							{
								sc = CC.txt(co.veh);
								lin_desc = pdf_v33.pg_text_c(sc, 370, y, 1500);
								y = y + 35 * lin_desc;
							}

							if (co.l_edu != null && co.l_edu.Count > 0)
							{
								sc = CC.txt(co.l_edu);
								lin_desc = pdf_v33.pg_text_c(sc, 370, y, 1500);
								y = y + 35 * lin_desc;
							}

							if (co.terceros != null)
							{
								sc = CC.txt(co.terceros);
								lin_desc = pdf_v33.pg_text_c(sc, 370, y, 1500);
								y = y + 35 * lin_desc;
							}

							if (y < parte_desc_l) y = parte_desc_l;
						}

						// lineas intermedias conceptos
						paso = "8";
						// Closes the concept table on the final page: a bottom rule plus
						// separators at x 205, 355, 1505 and 1805, matching the column starts in
						// prt_tit_concepto.
						pdf_v33.pg_line(65, y - 30, 2100, y - 30, 2, "BLACK");
						pdf_v33.pg_line(205, y7, 205, y - 30, 2, "BLACK");
						pdf_v33.pg_line(355, y7, 355, y - 30, 2, "BLACK");
						pdf_v33.pg_line(1505, y7, 1505, y - 30, 2, "BLACK");
						pdf_v33.pg_line(1805, y7, 1805, y - 30, 2, "BLACK");

						// totales
						y = y + 10;
						paso = "9";
						// The totals need 160 units free, otherwise they move to a new page. y7
						// records where the totals start so the tax detail can be printed beside
						// them.
						brincapag(pdf_v33, 160, ref y, y_ini, y_fin);
						y7 = y;
						decimal importe = c1.subtotal - c1.descuento;
						y = prt1(pdf_v33, "Subtotal", "$" + Q.editn(c1.subtotal, formuimp), 1500, 1810, y);
						if (c1.descuento > 0)
							y = prt1(pdf_v33, "Descuento", "$" + Q.editn(c1.descuento, formuimp), 1500, 1810, y);

						decimal imp1 = 0;
						decimal imp2 = 0;
						// Local taxes are split: tipo R sums into imp1 (retentions) and anything
						// else into imp2 (transfers). Each sum is added to the document total of
						// its kind before printing. For example, totIMPUtras 160 with one local
						// transfer of 20 prints Impuesto Trasladados 180.
						if (c1.implocal != null)
						{
							foreach (lib_complemento.eIMPLocal x in c1.implocal)
							{
								lib_complemento.eIMPLocal l = x;
								if (l.tipo == "R") imp1 = imp1 + l.importe;
								else imp2 = imp2 + l.importe;
							}
						}
						if (c1.totIMPUtras>0 || imp2>0)
						{
							imp2 = imp2 + c1.totIMPUtras;
							y = prt1(pdf_v33, "Impuesto Trasladados", "$" + Q.editn(imp2, formuimp), 1500, 1810, y);
						}
						if (c1.totIMPUreten>0 || imp1>0)
						{
							imp1 = imp1 + c1.totIMPUreten;
							y = prt1(pdf_v33, "Retenciones", "$" + Q.editn(imp1, formuimp), 1500, 1810, y);
						}
						y = prt1(pdf_v33, "Total", "$" + Q.editn(c1.total, formuimp), 1500, 1810, y);
						int yy1 = y;

						paso = "10";
						// qr-cedula

						String s1 = c1.sello_orig;
						// The QR query carries the UUID, both RFCs, the total and the last eight
						// characters of the emisor seal.
						if (s1.Length > 8)
							s1 = s1.Substring(s1.Length - 8);
						String s3 = "https://verificacfdi.facturaelectronica.sat.gob.mx/default.aspx?id=" + c1.uuid + "&re=" + c1.emisor_rfc
							 + "&rr=" + c1.receptor_rfc + "&tt=" + Q.dToStr(c1.total) + "&fe=" + s1;

						try
						{
							// After a page break, y drops below yy1, so the QR anchor and the
							// tax-detail start move to the new page. The QR is drawn 500 units
							// below yy1 at x 1700. When that spot passes y_fin - 600, a further
							// 400-unit check on y follows.
							brincapag(pdf_v33, 400, ref y, y_ini, y_fin);
							if (y < yy1)
							{
								yy1 = y;
								y7 = y;
							}
							if (yy1 + 500 > (y_fin - 600))
							{
								brincapag(pdf_v33, 400, ref y, y_ini, y_fin);
							}
							s = pdf_v33.pdf_doc.barcode2("QR", "BLACK", 1700, yy1 + 500, 130, 130, s3);
							if (s != "")
								return "Error Codigo Barra = " + s + "  y=" + y + "  y8=" + yy1;
						}
						catch (Exception ex)
						{
							return "Error QR barcode=" + s3 + "\n" + ex.ToString();
						}

						paso = "11";
						// Tax detail starts 20 below the first totals row, to their left, wrapping
						// up to x 1400.
						y = y7 + 20;
						comp = pdf_v33.pg_font("Arial", 7, "NEGRO", "", "NORMAL");
						s = "";

						foreach (eImpuestos33 imp in c1.impuestos)
						{
							if (imp.tipo=="R")
							{
								s = s + "Retenido  "+catEf33.ImpuestoDesc(imp.Impuesto)+"   "+Q.editn(imp.Importe,"zzzzzz,zzz.999999");
								// Retained tax code 002 gets the IVA-law note appended.
								if (imp.Impuesto == "002")
									s = s + " (impuesto retenido de conformidad con la ley del iva)";
								s = s + "\n";
							}
							else
							  s = s + catEf33.ImpuestoDesc(imp.Impuesto) + "  TipoFactor=" + imp.TipoFactor + "  TasaOCuota=" + imp.TasaOCuota + "  " + Q.editn(imp.Importe, "zzzzzz,zzz.999999") + "\n";
						}

						if (c1.implocal != null)
						{
							foreach (lib_complemento.eIMPLocal x in c1.implocal)
							{
								lib_complemento.eIMPLocal l = x;
								if (l.tipo == "R")
									s = s + "Retencion:  "+l.clave+"   $"+ Q.editn(l.importe, "zzzzz,zzz.999999") + "\n";
								else
								s = s + l.clave + "  " + l.tasa + "%  $" + Q.editn(l.importe, "zzzzz,zzz.999999") + "\n";
							}
						}

						if (s != "")
						{
							comp = pdf_v33.pg_text_c(s, 60, y, 1400);
							y = y + 35 * comp;
						}

						// The total is passed to Q.num_to_letter; a non-empty result has its first
						// letter capitalised and is printed wrapped.
						s = Q.num_to_letter("E", c1.moneda, Q.dToStr(c1.total));
						if (s != "")
						{
							String big = s.Substring(0, 1).ToUpper();
							s = big + s.Substring(1);
							comp = pdf_v33.pg_text_c(s, 60, y, 1400);
							y = y + 40 * comp;
						}

						paso = "12";
						brincapag(pdf_v33, 80, ref y, y_ini, y_fin);
						String observa = "";
						// Without notary data, the general text from crea_txt_general is added to
						// the observations for non-payment types; with notary data nothing is
						// added here.
						if (c1.notario==null)
						{
							if (c1.tipo == "P")
							{
								observa = observa + ePago10.txt(c1.pago10);
							}
							else
							{ 
								observa = observa + eComprobante33.crea_txt_general(c1);
							}
						}

						// The observations box is drawn only when any of these fields has content.
						if (c1.observaciones != "" || observa!="" || c1.dia_revision!="" || c1.descuento_ppago > 0
							|| c1.embarque_por!="" || c1.pedido_por != "" || c1.num_cliente != "" || c1.talon_embarque != "" || c1.num_pedido != ""  )
						{ 
						// y12 enforces a minimum box height of 120 units measured from its top,
						// y11.
						int y12 = y + 120;
						int y11 = y;
						y = y + 30;
						comp = pdf_v33.pg_font("Arial", 6, "NEGRO", "", "N");

						s = "Observaciones:\n";
						if (c1.observaciones != "") 
							s = s+c1.observaciones.Replace("\\n", "\n") + "\n";
						if (c1.dia_revision != "")
							s = s + "Dia Revision: "+c1.dia_revision+"\n";
						if (c1.descuento_ppago>0)
							s = s + "Descuento Por Pronto pago: "+c1.descuento_ppago+"% \n";
						if (c1.embarque_por!="") s = s + "Embarque Por: " + c1.embarque_por + "\n";
						if (c1.pedido_por!="") s = s + "Pedido Por: " + c1.pedido_por + "\n";
						if (c1.num_cliente!="") s = s + "Numero Cliente: " + c1.num_cliente + "\n";
						if (c1.talon_embarque!="") s = s + "Talon Embarque: " + c1.talon_embarque + "\n";
						if (c1.num_pedido!="") s = s + "Numero Pedido: " + c1.num_pedido + "\n";
						if (observa != "")
						{
							// Only text longer than 1000 characters is split this way.
							if (observa.Length > 1000)
								observa = observa.Replace("/>", "/>\n");    // ayuda a saltos de linea en xml concatenados
							s = s + "\n" + observa + "\n";
						}
						// Text containing cce11 or <detallista is printed line by line, with a
						// page check after each line so long XML can span pages. Lines of up to 80
						// characters print unwrapped and longer ones wrap to 1400. Other text is
						// printed as one wrapped block with no page check inside it.
						if (s.Contains("cce11") || s.Contains("<detallista")) {     // formato xml
							char[] p1 = { '\n' };
							String[] slines = s.Split(p1);
							foreach (string sl in slines) {
								if (sl.Length <= 80) {
									comp = pdf_v33.pg_text(sl, 70, y);
									y = y + 36;
								} else {
									comp1 = pdf_v33.pg_text_c(sl, 70, y,1400);
									y = y + 36 * comp1;
								}
								brincapag(pdf_v33, 80, ref y, y_ini, y_fin);
							}
						} else {
							comp = pdf_v33.pg_text_c(s, 70, y, 1400);
							y = y + 40 * comp;
						}
						if (y < y12) y = y12;
						// The box closes from y11 to the final y, out to x 1470, after which an
						// 80-unit check may start a new page.
						comp = pdf_v33.pg_box2(60, y11, 1470, y, 4, "NEGRO");
						brincapag(pdf_v33, 80, ref y, y_ini, y_fin);
					}
					}
				}

					// Seal section shared by payment and general CFDIs: the emisor seal, the SAT
					// seal and the stamp chain. Each wraps to 1450 at 40 units per line, with
					// 80-unit page checks around the labels.
					paso = "12b";

				y = y + 30;
				comp = pdf_v33.pg_font("Arial", 7, "NEGRO", "", "B");
				comp = pdf_v33.pg_text("Sello Digital del Emisor:", 60, y);
				brincapag(pdf_v33, 80, ref y, y_ini, y_fin);
				comp = pdf_v33.pg_font("Arial", 6, "NEGRO", "", "N");
				y = y + 35;
				comp = pdf_v33.pg_text_c(c1.sello_orig, 60, y, 1450);
				y = y + 40 * comp;

				paso = "13";
				brincapag(pdf_v33, 80, ref y, y_ini, y_fin);

				comp = pdf_v33.pg_font("Arial", 7, "NEGRO", "", "B");
				comp = pdf_v33.pg_text("Sello Digital del SAT:", 60, y);
				brincapag(pdf_v33, 80, ref y, y_ini, y_fin);
				comp = pdf_v33.pg_font("Arial", 6, "NEGRO", "", "N");
				y = y + 35;
				comp = pdf_v33.pg_text_c(c1.sello_sat, 60, y, 1450);
				y = y + 40 * comp;

				paso = "14";
				brincapag(pdf_v33, 80, ref y, y_ini, y_fin);

				comp = pdf_v33.pg_font("Arial", 7, "NEGRO", "", "B");
				comp = pdf_v33.pg_text("Cadena Complemento de Certificacion del SAT:", 60, y);
				comp = pdf_v33.pg_font("Arial", 6, "NEGRO", "", "N");
				y = y + 40;
				comp = pdf_v33.pg_text_c(c1.cadena_timbre, 60, y, 1450);
				y = y + 40 * comp;

				paso = "15";
				brincapag(pdf_v33, 80, ref y, y_ini, y_fin);

				// Closes the last page before printing.
				comp = pdf_v33.pg_pagina();
			}

			try
			{
				// pg_print writes the document into stio; only then are the bytes copied to buf
				// and the stream released.
				pdf_v33.pg_print();
				buf = stio.ToArray();
				stio.Close();
				stio.Dispose();
			}
			catch (Exception ex)
			{
				return "Error cerrar PDF   error=" + ex.ToString();
			}

			}     // fin del try
			catch (Exception ex)
			{
				// Any exception not caught earlier lands here with the last paso value, for
				// example paso=7 for a failure while drawing concepts.
				return "Error crear PDF paso=" + paso + "   " + ex.ToString();
			}
			return "";    // ok
		}

		/// <summary>
		/// Draws the grey concept-title band at y7, 60 units high, with the five column titles. It
		/// advances the caller's y by 50 in total: 10 before the titles and 40 after.
		/// </summary>
		void prt_tit_concepto(Pdf_imp pf, int y7, ref int y)
		{
			int ii = pf.pg_box(65, y7, 2100, y7 + 60, 2, "GRIS");
			y = y + 10;
			ii = pf.pg_font("Arial", 7, "NEGRO", "", "BOLD");
			ii = pf.pg_text_c("Cantidad", 80, y,200);
			ii = pf.pg_text_c("Unidad Medida", 210, y-12,350);
			ii = pf.pg_text_c("Descripcion e Identificacion", 360, y,1500);
			ii = pf.pg_text_c("Valor Unit.", 1510, y,1800);
			ii = pf.pg_text_c("Importe", 1810, y,2050);
			y = y + 40;
		}

		/// <summary>
		/// Prints one totals row, a normal label with a colon at x1 and a bold value at x2, and
		/// returns y + 35 as the next row position.
		/// </summary>
		int prt1(Pdf_imp pf, string tit, string val, int x1, int x2, int y)
		{
			int i1 = 0;
			i1 = pf.pg_font("Arial", 7, "NEGRO", "", "NORMAL");
			i1 = pf.pg_text(tit + ":", x1, y);
			i1 = pf.pg_font("Arial", 7, "NEGRO", "", "BOLD");
			i1 = pf.pg_text(val, x2, y);
			y = y + 35;
			return y;
		}

		/// <summary>
		/// Current page number, printed by prt_tit. crea_pdf sets it to 1, and each page break in
		/// crea_pdf and brincapag increments it before the new header is printed.
		/// </summary>
		int pag = 0;
		/// <summary>
		/// Lays out the page frame: the page number near the top right at y_ini and the
		/// printed-representation notice 50 above y_fin. It returns y_ini + 30 as the first free
		/// line and draws on whatever page is current, so callers start the page first.
		/// </summary>
		int prt_tit(Pdf_imp pf, int y_ini,int y_fin)
		{
			int i1 = 0;
			int y = 0;
			y = y_ini;
			i1 = pf.pg_font("Arial", 6, "NEGRO", "", "NORMAL");
			i1 = pf.pg_text("Pagina " + pag.ToString(), 1900, y);
			y = y + 30;
			i1 = pf.pg_font("Arial", 6, "NEGRO", "", "N");
			int y3 = y_fin - 50;
			i1 = pf.pg_text("Este documento es una representacion impresa de un CFDI", 200, y3);
			return y;
		}

		/// <summary>
		/// Page-break check: when y + i would pass y_fin, it starts a new page, increments pag and
		/// sets y to the line after the new header. For example, y 2650 with i 80 and y_fin 2700
		/// gives 2730, so y becomes y_ini + 30; y 2600 with the same reserve stays.
		/// </summary>
		void brincapag(Pdf_imp pf, int i, ref int y, int y_ini, int y_fin)
		{
			if ((y + i) > y_fin)
			{
				pf.pg_pagina();
				pag++;
				y = prt_tit(pf, y_ini, y_fin);
			}
		}

		/// <summary>
		/// Splits text into pieces of roughly len1 characters. Each newline-separated line of up to
		/// len1 is kept whole. A longer line is cut after the last space before len1, unless
		/// positions len1 and len1+1 are both spaces, and leading spaces are stripped from each
		/// piece. With len1 80, a 100-character line whose last earlier space is at index 70 yields
		/// a 71-character piece and a 29-character piece.
		/// </summary>
		public List<String> parte_desc(string str, int len1)
		{
			String mast = "";
			String s2 = "";
			String str2 = str;
			int idx = 0;

			char[] p1 = { '\n' };
			String[] slines = str2.Split(p1);
			List<String> lrr = new List<string>();
			for (int i = 0; i < slines.Length; i++)
			{
				mast = slines[i];
				if (mast.Length <= len1)
				{
					lrr.Add(mast);
					continue;
				}
				while (true)
				{
					if (mast == "")
						break;
					int xx = len1;
					// The remainder fits, so it becomes the last piece of this line.
					if (xx >= mast.Length)
					{
						lrr.Add(mast);
						break;
					}
					if (mast[xx] != ' ' || (xx + 1 < mast.Length && mast[xx + 1] != ' '))
					{
						idx = mast.Substring(0, xx).LastIndexOf(' ');
						// With no space after index 0, the cut stays at len1 and the piece is len1
						// + 1 characters long.
						if (idx > 0)
							xx = idx;
					}
					s2 = mast.Substring(0, xx + 1);
					while (true)
					{
						if (s2.Length > 0 && s2[0] == ' ')
						{
							s2 = s2.Remove(0, 1);
							continue;
						}
						break;
					}
					lrr.Add(s2);
					// Removes the piece from the source, including the character at the cut.
					mast = mast.Remove(0, xx + 1);
				}
			}
			return lrr;
		}

		/// <summary>
		/// Prints the notary block: a grey band with nine column titles and one row of notary and
		/// operation values. Then comes one unwrapped line per property, per transferor and per
		/// acquirer, 35 units each. It reads y by ref and leaves it 5 below the last line.
		/// </summary>
		void imp_notario(Pdf_imp pf, eComprobante33 c1, ref int y, int y_ini, int y_fin)
		{
			int i = 0;
			string s = "";
			y = y + 10;
			int y6 = y - 30;
			i = pf.pg_box(65, y6, 2100, y6 + 80, 2, "GRIS");
			y = y + 1;
			i = pf.pg_font("Arial", 7, "NEGRO", "", "N");
			i = pf.pg_text("CURP Notario", 70, y);
			i = pf.pg_text("Num Notaria", 350, y);
			i = pf.pg_text("EntidadFederativa", 500, y);
			i = pf.pg_text("Adscripcion", 750, y);
			i = pf.pg_text("Instrumento Notarial", 900, y);
			i = pf.pg_text("Fecha", 1250, y);
			i = pf.pg_text("Subtotal", 1500, y);
			i = pf.pg_text("IVA", 1700, y);
			i = pf.pg_text("Monto Operacion", 1820, y);
			y = y + 32;
			i = pf.pg_font("Arial", 6, "NEGRO", "", "N");
			i = pf.pg_text(c1.notario.dn_CURP, 70, y);
			i = pf.pg_text(c1.notario.dn_NumNotaria, 350, y);
			i = pf.pg_text(c1.notario.dn_EntidadFederativa, 500, y);
			i = pf.pg_text(c1.notario.dn_Adscripcion, 750, y);
			i = pf.pg_text(c1.notario.do_NumInstrumentoNotarial, 900, y);
			i = pf.pg_text(Q.editf(c1.notario.do_FechaInstNotarial, "aaaa-mm-dd"), 1250, y);
			i = pf.pg_text_d(Q.editn(c1.notario.do_Subtotal, "zzzzzz,zzz.99"), 1400, y,1580);
			i = pf.pg_text_d(Q.editn(c1.notario.do_IVA, "zzzzzz,zzz.99"), 1600, y,1780);
			i = pf.pg_text_d(Q.editn(c1.notario.do_MontoOperacion, "zzzzzz,zzz.99"), 1800, y,2000);


			y = y + 40;
			i = pf.pg_font("Arial", 7, "NEGRO", "", "BOLD");
			i = pf.pg_text("Inmuebles:", 150, y);
			y = y + 35;
			foreach (eDescInmueble inm in c1.notario.lista_inmuebles)
			{
				// Optional address parts are appended only when non-empty; state, postal code and
				// country are added in every case.
				s = "Tipo: " + inm.TipoInmueble + "   " + inm.Calle + "  " + inm.NoExterior;
				if (inm.NoInterior != "")
					s = s + "  Interior:" + inm.NoInterior;
				if (inm.Colonia != "")
					s = s + "  Colonia: " + inm.Colonia;
				if (inm.Localidad != "")
					s = s + "  " + inm.Localidad;
				if (inm.Referencia != "")
					s = s + "  " + inm.Referencia;
				if (inm.Municipio != "")
					s = s + "  " + inm.Municipio;
				s = s + "  " + inm.Estado+"  CP: "+inm.CodigoPostal+"  "+inm.Pais;
				i = pf.pg_text(s, 150, y);
				y = y + 35;
			}
			y = y + 5;
			i = pf.pg_text("Enajenantes           Copropiedad: "+c1.notario.de_CoproSocConyugalE, 150, y);
			y = y + 35;
			foreach (eAdquiriente inm in c1.notario.lista_enajenantes)
			{
				// Name parts, RFC, CURP and a positive share percentage form one line per person;
				// the acquirer loop below uses the same format.
				s = "Nombre: " + inm.Nombre;
				if (inm.ApellidoPaterno!="")
					s = s+" "+inm.ApellidoPaterno;
				if (inm.ApellidoMaterno != "")
					s = s + " " + inm.ApellidoMaterno;
				if (inm.RFC != "")
					s = s + " RFC: " + inm.RFC;
				if (inm.CURP != "")
					s = s + " CURP:" + inm.CURP;
				if (inm.Porcentaje>0)
					s = s + " "+inm.Porcentaje+"%";
				i = pf.pg_text(s, 150, y);
				y = y + 35;
			}
			y = y + 5;
			i = pf.pg_text("Adquirientes           Copropiedad: "+c1.notario.da_CoproSocConyugalE, 150, y);
			y = y + 35;
			foreach (eAdquiriente inm in c1.notario.lista_adquirientes)
			{
				s = "Nombre: " + inm.Nombre;
				if (inm.ApellidoPaterno != "")
					s = s + " " + inm.ApellidoPaterno;
				if (inm.ApellidoMaterno != "")
					s = s + " " + inm.ApellidoMaterno;
				if (inm.RFC != "")
					s = s + " RFC: " + inm.RFC;
				if (inm.CURP != "")
					s = s + " CURP:" + inm.CURP;
				if (inm.Porcentaje > 0)
					s = s + " " + inm.Porcentaje + "%";
				i = pf.pg_text(s, 150, y);
				y = y + 35;
			}
			y = y + 5;

		}

		/// <summary>
		/// Draws one receipt per payroll complement in c1.nominas12, each ending with pg_pagina.
		/// Its own top of 30 and bottom of 2500 replace crea_pdf's margins. Returns an empty
		/// string, an image or QR error, or an exception message carrying ne, the 1-based index of
		/// the receipt being drawn.
		/// </summary>
		String imp_nomina12(Pdf_imp pf, eComprobante33 c1,bool cancelada, byte[] logo,string ext_logo)
		{
			// nomina emisor y receptor
			int i = 0;
			int y = 0;
			// y1 and mx are this layout's top margin and page bottom, passed to prt_tit and every
			// brincapag check.
			int y1 = 30;
			int mx = 2500;
			int y_ini_global = 0;
			string s = "";

			int ne = 0;
			try
			{
				foreach (lib_complemento.Nomina12 n in c1.nominas12)
				{
					ne++;
					string s4 = n.TipoRegimen;

					// The regime code is shown with its description; codes outside the list show
					// the raw code as the text.
					switch (n.TipoRegimen)
					{
						case "01": s4 = "Asimilados a Salarios"; break;
						case "02": s4 = "Sueldos y Salarios"; break;
						case "03": s4 = "Jubilados"; break;
						case "04": s4 = "Pensionados"; break;
						case "05": s4 = "Asimilados a salarios, Miembros de las Sociedades Cooperativas de Produccion"; break;
						case "06": s4 = "Asimilados a salarios, Integrantes de Sociedades y Asociaciones Civiles"; break;
						case "07": s4 = "Asimilados a salarios, Miembros de consejos directivos, de vigilancia, consultivos, honorarios a administradores, comisarios y gerentes generales"; break;
						case "08": s4 = "Asimilados a salarios, Actividad empresarial (comisionistas)"; break;
						case "09": s4 = "Asimilados a salarios, Honorarios asimilados a salarios"; break;
						case "10": s4 = "Asimilados a salarios, Ingresos acciones o titulos valor"; break;
						case "11": s4 = "Asimilados otros"; break;
						case "12": s4 = "Jubilaciones"; break;
						case "13": s4 = "Indemnizacion o Separacion"; break;
						case "99": s4 = "Otro Regimen"; break;
					}

					y_ini_global = prt_tit(pf, y1, mx);


					i = pf.pg_font("Arial", 7, "NEGRO", "", "BOLD");
					i = pf.pg_text("Comprobante Fiscal Digital por Internet", 1000, y1);
					s = "RECIBO DE NOMINA";
					// Regimes 04 and 09 are titled RECIBO DE PAGO. One specific emisor RFC with
					// TipoNomina E gets the social-welfare title instead.
					if (n.TipoRegimen == "04" || n.TipoRegimen == "09") s = "RECIBO DE PAGO";
					if (c1.emisor_rfc == "XAX010101AB1" && n.TipoNomina == "E") s = "RECIBO DE PREVISION SOCIAL";
					i = pf.pg_text(s, 1000, y1 + 60);

					// The left column starts at the line returned by prt_tit; the comprobante
					// fields on the right are drawn later from the same y_ini_global.
					y = y_ini_global;

					// emisor
					i = pf.pg_font("Arial", 7, "NEGRO", "", "BOLD");
					i = pf.pg_text("Emisor:", 100, y + 22);
					i = pf.pg_text(c1.emisor_nombre, 100, y + 52);
					i = pf.pg_text("RFC: " + c1.emisor_rfc, 100, y + 82);
					y = y_ini_global + 112;
					if (c1.dirEmisor != "")
					{
						y = y + 20;
						i = pf.pg_text_c(c1.dirEmisor.Replace("\\n", "\n"), 100, y, 690);
						y = y + i * 25;
					}
					if (n.EmisorCurp != "")
					{
						i = pf.pg_text("CURP: " + n.EmisorCurp, 100, y);
						y = y + 30;
					}

					i = pf.pg_text("Lugar Expedicion: " + c1.lugar_expedicion, 100, y);
					y = y + 30;

					
						i = pf.pg_text("Regimen Fiscal: " + c1.emisor_regimen, 100, y);
						y = y + 30;
				
					

					if (n.RegistroPatronal!="")
					{
						i = pf.pg_text("Registro Patronal: " + n.RegistroPatronal, 100, y);
						y = y + 30;
					}

					if (n.SNCF_OrigenRecurso != "")
					{
						// For one specific emisor RFC, the SNCF line is left out.
						if (c1.emisor_rfc == "XBX020202CD2") { }  // nada
						else
						{
							i = pf.pg_text("SNCF: OrigenRecurso=" + n.SNCF_OrigenRecurso + "  MontoRecursoPropio= " + n.SNCF_MontoRecursoPropio, 100, y);
							y = y + 30;
						}
					}


					// The logo goes below the emisor lines, from the current y down 300 units.
					if (logo != null && logo.Length > 0) {
					int img1 = pf.pg_image4(logo, 100, y, 850, y + 300, ext_logo);
					if (img1 < 0)
						return "Error " + img1;
				}

					// comprobante
					y = y_ini_global;
					i = pf.pg_font("Arial", 7, "NEGRO", "", "N");
					i = pf.pg_text("Folio Fiscal  :", 1000, y + 100);
					i = pf.pg_text("Serie Cert SAT:", 1000, y + 140);
					i = pf.pg_text("Hora Certificacion:", 1000, y + 180);
					i = pf.pg_text("Tipo  CFDI:", 1000, y + 220);
					i = pf.pg_text("Sello SAT:", 1000, y + 260);
					i = pf.pg_font("Arial", 7, "NEGRO", "", "B");
					i = pf.pg_text(c1.uuid, 1300, y + 100);
					i = pf.pg_text(c1.serie_sat, 1300, y + 140);
					i = pf.pg_text(Q.editf(c1.fecha_timbre, "aaaa-mm-dd hh:mm:ss"), 1300, y + 180);
					s = c1.tipo;
					if (cancelada) s = s + " , Cancelada en SAT";
					i = pf.pg_text(s, 1300, y + 220);
					// The SAT seal wraps across the right column from x 1050 to 2100, starting 300
					// below the header line.
					i = pf.pg_text_c(c1.sello_sat, 1050, y + 300, 2100);


					// conceptos
					y = 700;
					int c1x = 60;
					int c1x2 = 250;

					i = pf.pg_font("Arial", 7, "NEGRO", "", "BOLD");
					i = pf.pg_text("Folio CFDI: ", c1x, y);
					i = pf.pg_font("Arial", 6, "NEGRO", "", "N");
					i = pf.pg_text(c1.serie + c1.folio, c1x + c1x2, y);

					c1x = 700;
					s = Q.editf(c1.fecha, "aaaa-mm-dd hh:mm:ss");
					i = pf.pg_font("Arial", 7, "NEGRO", "", "BOLD");
					i = pf.pg_text("Emision: ", c1x, y);
					i = pf.pg_font("Arial", 6, "NEGRO", "", "N");
					i = pf.pg_text(s, c1x +c1x2, y);

					c1x = 1400;

					i = pf.pg_font("Arial", 7, "NEGRO", "", "BOLD");
					i = pf.pg_text("TipoNomina: ", c1x, y);
					i = pf.pg_font("Arial", 6, "NEGRO", "", "N");
					i = pf.pg_text(n.TipoNomina, c1x + c1x2, y);

					y = y + 40;
					c1x = 60;

					i = pf.pg_font("Arial", 7, "NEGRO", "", "BOLD");
					i = pf.pg_text("FechaPago: ", c1x, y);
					i = pf.pg_font("Arial", 6, "NEGRO", "", "N");
					i = pf.pg_text(Q.editf(n.FechaPago, "aaaa-mm-dd"), c1x + c1x2, y);
					c1x = 700;

					i = pf.pg_font("Arial", 7, "NEGRO", "", "BOLD");
					i = pf.pg_text("PeriodoPago: ", c1x, y);
					i = pf.pg_font("Arial", 6, "NEGRO", "", "N");
					i = pf.pg_text(Q.editf(n.FechaInicialPago, "aaaa-mm-dd") + " al " + Q.editf(n.FechaFinalPago, "aaaa-mm-dd"), c1x + c1x2, y);
					c1x = 1400;

					i = pf.pg_font("Arial", 7, "NEGRO", "", "BOLD");
					i = pf.pg_text("DiasPeriodoPago: ", c1x, y);
					i = pf.pg_font("Arial", 6, "NEGRO", "", "N");
					i = pf.pg_text(n.NumDiasPagados.ToString(), c1x + c1x2, y);


					y = y + 40;
					c1x = 60;
					i = pf.pg_font("Arial", 7, "NEGRO", "", "BOLD");
					i = pf.pg_text("Num Empleado:", c1x, y);
					i = pf.pg_font("Arial", 6, "NEGRO", "", "N");
					i = pf.pg_text(n.NumEmpleado, c1x + c1x2, y);
					c1x = 700;

					i = pf.pg_font("Arial", 7, "NEGRO", "", "BOLD");
					i = pf.pg_text("Nombre:", c1x, y);
					i = pf.pg_font("Arial", 6, "NEGRO", "", "N");
					i = pf.pg_text(c1.receptor_nombre, c1x + c1x2, y);
					c1x = 1400;

					i = pf.pg_font("Arial", 7, "NEGRO", "", "BOLD");
					i = pf.pg_text("RFC:", c1x, y);
					i = pf.pg_font("Arial", 6, "NEGRO", "", "N");
					i = pf.pg_text(c1.receptor_rfc, c1x + c1x2, y);

					y = y + 40;
					c1x = 60;
					i = pf.pg_font("Arial", 7, "NEGRO", "", "BOLD");
					i = pf.pg_text("S.Social:", c1x, y);
					i = pf.pg_font("Arial", 6, "NEGRO", "", "N");
					i = pf.pg_text(n.NumSeguridadSocial, c1x + c1x2, y);
					c1x = 700;

					i = pf.pg_font("Arial", 7, "NEGRO", "", "BOLD");
					i = pf.pg_text("CURP:", c1x, y);
					i = pf.pg_font("Arial", 6, "NEGRO", "", "N");
					i = pf.pg_text(n.CURP, c1x + c1x2, y);

					y = y + 40;
					int y2 = 0;

					c1x = 60;
					i = pf.pg_font("Arial", 7, "NEGRO", "", "BOLD");
					i = pf.pg_text("TipoRegimen:", c1x, y);
					i = pf.pg_font("Arial", 6, "NEGRO", "", "N");
					i = pf.pg_text_c(n.TipoRegimen + " " + s4, c1x + c1x2, y, 690);
					// The regime description can wrap, and y2 (38 per line) sets the advance to
					// the next row; for example, two lines push it 76 down.
					y2 = i * 38;
					c1x = 700;

					i = pf.pg_font("Arial", 7, "NEGRO", "", "BOLD");
					i = pf.pg_text("TipoContrato:", c1x, y);
					i = pf.pg_font("Arial", 6, "NEGRO", "", "N");
					i = pf.pg_text(n.TipoContrato, c1x + c1x2, y);
					c1x = 1400;

					i = pf.pg_font("Arial", 7, "NEGRO", "", "BOLD");
					i = pf.pg_text("TipoJornada:", c1x, y);
					i = pf.pg_font("Arial", 6, "NEGRO", "", "N");
					i = pf.pg_text(n.TipoJornada, c1x + c1x2, y);

					y = y + y2;
					c1x = 60;
					i = pf.pg_font("Arial", 7, "NEGRO", "", "BOLD");
					i = pf.pg_text("Depto:", c1x, y);
					i = pf.pg_font("Arial", 6, "NEGRO", "", "N");
					i = pf.pg_text(n.Departamento, c1x + c1x2, y);
					c1x = 700;

					i = pf.pg_font("Arial", 7, "NEGRO", "", "BOLD");
					i = pf.pg_text("Puesto:", c1x, y);
					i = pf.pg_font("Arial", 6, "NEGRO", "", "N");
					i = pf.pg_text(n.Puesto, c1x + c1x2, y);
					c1x = 1400;

					i = pf.pg_font("Arial", 7, "NEGRO", "", "BOLD");
					i = pf.pg_text("Periodicidad:", c1x, y);
					i = pf.pg_font("Arial", 6, "NEGRO", "", "N");
					i = pf.pg_text(n.PeriodicidadPago, c1x + c1x2, y);

					y = y + 40;
					c1x = 60;

					i = pf.pg_font("Arial", 7, "NEGRO", "", "BOLD");
					i = pf.pg_text("Entidad Fed:", c1x, y);
					i = pf.pg_font("Arial", 6, "NEGRO", "", "N");
					i = pf.pg_text(n.ClaveEntFed, c1x + c1x2, y);
					c1x = 700;

					i = pf.pg_font("Arial", 7, "NEGRO", "", "BOLD");
					i = pf.pg_text("Banco:", c1x, y);
					i = pf.pg_font("Arial", 6, "NEGRO", "", "N");
					i = pf.pg_text(n.Banco, c1x + c1x2, y);
					c1x = 1400;

					i = pf.pg_font("Arial", 7, "NEGRO", "", "BOLD");
					i = pf.pg_text("CuentaBanco:", c1x, y);
					i = pf.pg_font("Arial", 6, "NEGRO", "", "N");
					i = pf.pg_text(n.CuentaBancaria, c1x + c1x2, y);

					y = y + 40;

					// Employment details are printed only when the Q.dentro test over the listed
					// regimen codes is false. The specific-RFC branch prints only the risk class
					// before the salary row.
					if (!Q.dentro(n.TipoRegimen, "01,05,06,07,08,09,10"))
					{
						if (c1.emisor_rfc == "XBX020202CD2")
						{

							c1x = 1400;
							i = pf.pg_font("Arial", 7, "NEGRO", "", "BOLD");
							i = pf.pg_text("RiesgoPuesto:", c1x, y);
							i = pf.pg_font("Arial", 6, "NEGRO", "", "N");
							i = pf.pg_text(n.RiesgoPuesto, c1x + c1x2, y);
							y = y + 40;

						}
						else
						{
							c1x = 60;
							string s1 = Q.editf(n.FechaInicioRelLaboral, "aaaa-mm-dd");
							if (s1 == "1900-01-01") s1 = "";
							i = pf.pg_font("Arial", 7, "NEGRO", "", "BOLD");
							i = pf.pg_text("Inicio Relacion:", c1x, y);
							i = pf.pg_font("Arial", 6, "NEGRO", "", "N");
							i = pf.pg_text(s1, c1x + c1x2, y);
							c1x = 700;

							i = pf.pg_font("Arial", 7, "NEGRO", "", "BOLD");
							i = pf.pg_text("Antiguedad:", c1x, y);
							i = pf.pg_font("Arial", 6, "NEGRO", "", "N");
							i = pf.pg_text(n.Antiguedad, c1x + c1x2, y);
							c1x = 1400;

							i = pf.pg_font("Arial", 7, "NEGRO", "", "BOLD");
							i = pf.pg_text("RiesgoPuesto:", c1x, y);
							i = pf.pg_font("Arial", 6, "NEGRO", "", "N");
							i = pf.pg_text(n.RiesgoPuesto, c1x + c1x2, y);
							y = y + 40;
						}

						c1x = 60;

						i = pf.pg_font("Arial", 7, "NEGRO", "", "BOLD");
						i = pf.pg_text("SalDiarioInt:", c1x, y);
						i = pf.pg_font("Arial", 6, "NEGRO", "", "N");
						i = pf.pg_text(Q.dToStr(n.SalarioDiarioIntegrado), c1x + c1x2, y);
						c1x = 700;

						i = pf.pg_font("Arial", 7, "NEGRO", "", "BOLD");
						i = pf.pg_text("SalBaseCotAp:", c1x, y);
						i = pf.pg_font("Arial", 6, "NEGRO", "", "N");
						i = pf.pg_text(Q.dToStr(n.SalarioBaseCotApor), c1x + c1x2, y);
						c1x = 1400;

						i = pf.pg_font("Arial", 7, "NEGRO", "", "BOLD");
						i = pf.pg_text("Sindicalizado:", c1x, y);
						i = pf.pg_font("Arial", 6, "NEGRO", "", "N");
						i = pf.pg_text(n.Sindicalizado, c1x + c1x2, y);
						y = y + 40;
					}

					// The origin employer RFC and the subcontracting lines follow when present, 40
					// units each.
					if (n.RfcPatronOrigen != "")
					{
						c1x = 60;
						i = pf.pg_font("Arial", 7, "NEGRO", "", "BOLD");
						i = pf.pg_text("RFC Origen:", c1x, y);
						i = pf.pg_font("Arial", 6, "NEGRO", "", "N");
						i = pf.pg_text(n.RfcPatronOrigen, c1x + c1x2, y);
						y = y + 40;
					}

					if (n.subcontratacion != null)
					{
						foreach (eSubContratacion12 sc in n.subcontratacion)
						{
							i = pf.pg_text("SubContratacion:  RfcLabora= " + sc.RfcLabora, 60, y);
							i = pf.pg_text("PorcTiempo= " + Q.dToStr(sc.PorcentajeTiempo), 700, y);
							y = y + 40;
						}
					}

					// percepciones
					int xy = 0;
					// Each perception prints type, key, wrapped concept, and taxed and exempt
					// amounts. A concept wrapping past one line adds 30 more, and overtime and
					// share lines add 40 each before an 80-unit page check.
					if (n.percepcion != null && n.percepcion.Count > 0)
					{
						i = pf.pg_font("Arial", 7, "NEGRO", "", "BOLD");
						i = pf.pg_text("Percepciones:", 70, y);
						i = pf.pg_font("Arial", 6, "NEGRO", "", "N");
						i = pf.pg_text("Tipo", 370, y);
						i = pf.pg_text("Clave", 500, y);
						i = pf.pg_text("Concepto", 650, y);
						i = pf.pg_text("ImporteGravado", 1600, y);
						i = pf.pg_text("ImporteExento", 1800, y);
						y = y + 30;
						foreach (ePercepcion12 pe in n.percepcion)
						{
							i = pf.pg_text(pe.TipoPercepcion, 370, y);
							i = pf.pg_text(pe.Clave, 500, y);
							xy = pf.pg_text_c(pe.Concepto, 650, y,1550);
							i = pf.pg_text(Q.editn(pe.ImporteGravado, "zzzz,zzz.99"), 1600, y);
							i = pf.pg_text(Q.editn(pe.ImporteExento, "zzzz,zzz.99"), 1800, y);
							y = y + 30;
							if (xy>1) y = y + 30;

							if (pe.horasExtra != null && pe.horasExtra.Count > 0)
							{
								foreach (eHorasExtra12 d in pe.horasExtra)
								{
									i = pf.pg_text("Horas Extra  " + d.TipoHoras + "   dias=" + d.Dias + "   Horas=" + d.HorasExtra + "    Importe=" + d.ImportePagado, 370, y);
									y = y + 40;
								}
							}

							if (pe.acciones != null)
							{
								foreach (eAccionesOTitulos12 ao in pe.acciones)
								{
									i = pf.pg_text("AccionesOTitulos ValorMercado= " + ao.ValorMercado + "  PrecioAlOtorgarse= " + ao.PrecioAlOtorgarse, 370, y);
									y = y + 40;
								}
							}
							brincapag(pf, 80, ref y, y1, mx);

						}
						i = pf.pg_text("Total Percepciones", 650, y);
						i = pf.pg_text(Q.editn(n.TotalPercepciones, "zzzz,zzz.99"), 1600, y);
						y = y + 50;
						brincapag(pf, 80, ref y, y1, mx);
					}

					// Otros pagos
					if (n.otrosPagos != null && n.otrosPagos.Count > 0)
					{
						i = pf.pg_font("Arial", 7, "NEGRO", "", "BOLD");
						i = pf.pg_text("Otros Pagos:", 70, y);
						i = pf.pg_font("Arial", 6, "NEGRO", "", "N");
						i = pf.pg_text("Tipo", 370, y);
						i = pf.pg_text("Clave", 500, y);
						i = pf.pg_text("Concepto", 650, y);
						i = pf.pg_text("Importe", 1600, y);
						y = y + 30;
						foreach (eOtrosPagos12 pe in n.otrosPagos)
						{
							i = pf.pg_text(pe.TipoOtroPago, 370, y);
							i = pf.pg_text(pe.Clave, 500, y);
							xy = pf.pg_text_c(pe.Concepto, 650, y,1150);
							i = pf.pg_text(Q.editn(pe.Importe, "zzzz,zzz.99"), 1600, y);
							// Subsidy and balance-in-favour notes print on the payment's own row
							// at x 1700.
							if (pe.subsidio != null)
							{
								foreach (eSubsidioAlEmpleo12 s1 in pe.subsidio)
								{
									i = pf.pg_text("SubsidioCausado:  " + s1.SubsidioCausado, 1700, y);
								}
							}
							if (pe.saldoFavor != null)
							{
								foreach (eCompensacionSaldosAFavor12 s2 in pe.saldoFavor)
								{
									i = pf.pg_text("SaldoFavor:  Anio=" + s2.Ano + "  SaldoAFavor=" + s2.SaldoAFavor + "  RemanenteSalFav=" + s2.RemanenteSalFav, 1700, y);
								}
							}
							y = y + 30;
							if (xy>1) y = y + 30;
							brincapag(pf, 80, ref y, y1, mx);
						}
						i = pf.pg_text("Total Otros Pagos", 650, y);
						i = pf.pg_text(Q.editn(n.TotalOtrosPagos, "zzzz,zzz.99"), 1600, y);
						y = y + 50;
						brincapag(pf, 80, ref y, y1, mx);
					}

					// JubilacionPensionRetiro
					if (n.jubilacion != null && n.jubilacion.Count > 0)
					{
						// Retirement and severance entries print one unwrapped line each, 40 units
						// apart.
						foreach (eJubilacionPensionRetiro12 jp in  n.jubilacion)
						{
							s = "JubilacionPensionRetiro:  TotalUnaExhibicion= " + jp.TotalUnaExhibicion + "  TotalParcialidad= " + jp.TotalParcialidad + "  MontoDiario= " + jp.MontoDiario + "  IngresoAcumulable= " + jp.IngresoAcumulable + "  IngresoNoAcumulable= " + jp.IngresoNoAcumulable;
							i = pf.pg_text(s, 70, y);
							y = y + 40;
						}
					}


					// SeparacionIndemnizacion
					if (n.separacion != null)
					{
						foreach (eSeparacionIndemnizacion12 si in n.separacion)
						{
							s = "SeparacionIndemnizacion:  TotalPagado= " + si.TotalPagado + " NumAñosServicio= " + si.NumAnosServicio + " UltimoSueldoMensOrd= " + si.UltimoSueldoMensOrd + " IngresoAcumulable= " + si.IngresoAcumulable + " IngresoNoAcumulable= " + si.IngresoNoAcumulable;
							i = pf.pg_text(s, 70, y);
							y = y + 40;
						}
					}


					// deducciones
					xy = 0;
					if (n.deduccion != null && n.deduccion.Count > 0)
					{
						i = pf.pg_font("Arial", 7, "NEGRO", "", "BOLD");
						i = pf.pg_text("Deducciones:", 70, y);
						i = pf.pg_font("Arial", 6, "NEGRO", "", "N");
						i = pf.pg_text("Tipo", 370, y);
						i = pf.pg_text("Clave", 500, y);
						i = pf.pg_text("Concepto", 650, y);
						i = pf.pg_text("Importe", 1600, y);
						y = y + 30;
						foreach (eDeduccion12 de in n.deduccion)
						{
							i = pf.pg_text(de.TipoDeduccion, 370, y);
							i = pf.pg_text(de.Clave, 500, y);
							xy = pf.pg_text_c(de.Concepto, 650, y, 1150);
							i = pf.pg_text(Q.editn(de.Importe, "zzzz,zzz.99"), 1600, y);
							y = y + 30;
							if (xy>1) y = y + 30;
							brincapag(pf, 80, ref y, y1, mx);
						}


						i = pf.pg_text("Total Deducciones", 650, y);
						i = pf.pg_text(Q.editn(n.TotalDeducciones, "zzzz,zzz.99"), 1600, y);
						y = y + 50;
						brincapag(pf, 80, ref y, y1, mx);
					}

					// incapacidades
					if (n.incapacidades != null && n.incapacidades.Count > 0)
					{
						// Incapacity rows get a single page check after the whole list rather than
						// one per row.
						i = pf.pg_font("Arial", 7, "NEGRO", "", "BOLD");
						i = pf.pg_text("Incapacidades:", 70, y);
						i = pf.pg_font("Arial", 6, "NEGRO", "", "N");
						i = pf.pg_text("Tipo", 370, y);
						i = pf.pg_text("Dias", 500, y);
						i = pf.pg_text("ImporteMonetario", 650, y);
						y = y + 30;
						foreach (eIncapacidad12 inc in n.incapacidades)
						{
							i = pf.pg_text(Q.editn(inc.TipoIncapacidad, "999"), 370, y);
							i = pf.pg_text(Q.editn(inc.DiasIncapacidad, "zzzz"), 500, y);
							i = pf.pg_text(Q.editn(inc.ImporteMonetario, "zzzz,zzz.99"), 650, y);
							y = y + 30;
						}
						brincapag(pf, 80, ref y, y1, mx);
					}

					i = pf.pg_font("Arial", 7, "NEGRO", "", "BOLD");
					String lpago = "Neto a Pagar: ";
					i = pf.pg_text(lpago, 70, y);
					i = pf.pg_font("Arial", 7, "NEGRO", "", "N");

					// A zero net amount is computed and stored back into the nomina as perceptions
					// plus other payments minus deductions; for example, 10000 + 500 - 1500 =
					// 9000.
					if (n.total_a_pagar == 0)
						n.total_a_pagar = n.TotalPercepciones + n.TotalOtrosPagos - n.TotalDeducciones;

					// The net amount is passed to Q.num_to_letter with pesos, suffixed with M.N.,
					// and printed after the masked figure.
					String letra = Q.num_to_letter("E", "pesos", Q.dToStr(n.total_a_pagar))+" M.N.";
					i = pf.pg_text(Q.editn(n.total_a_pagar, "$$$$$,$$$.99")+"  son: "+letra,370, y);
					y = y + 35;
					brincapag(pf, 80, ref y, y1, mx);

					if (c1.observaciones!="")
					{
						i = pf.pg_text_c(c1.observaciones, 60, y,2000);
						y = y + i * 35;
					}
					if (n.obs != "")
					{
						i = pf.pg_text_c(n.obs, 60, y,2000);
						y = y + i * 35;
					}

					// A non-empty let_recibo adds a receipt statement with the emisor name, the
					// net amount, that concept and n.nombre, wrapped to 1000.
					if (n.let_recibo!="")
					{
						i = pf.pg_font("Arial", 7, "NEGRO", "", "BOLD");
						String obse = "Recibi de " + c1.emisor_nombre + "  la cantidad de " + Q.editn(n.total_a_pagar,"zzzz,zzz.99") + " por concepto de " + n.let_recibo + " y no se me adeuda nada de lo anterior.\nAtentamente\n\n"+n.nombre+"\n\n";
						i = pf.pg_text_c(obse, 70, y,1000);
						y = y + (25*i);
					}

					brincapag(pf, 80, ref y, y1, mx);
					y = y + 50;

					// y8, 50 below the chain title, is the QR anchor. If the 400-unit check moves
					// y to a new page, the anchor follows it. A 630-unit check on the anchor
					// itself then covers the 500 offset plus the 130-unit code.
					int y8 = y + 50;
					i = pf.pg_font("Arial", 7, "NEGRO", "", "BOLD");
					i = pf.pg_text("Cadena Original del Complemento de Certificacion Digital del SAT:", 60, y);
					i = pf.pg_font("Arial", 6, "NEGRO", "", "N");
					y = y + 40;

					i = pf.pg_text_c(c1.cadena_timbre, 60, y, 1450);
					y = y + 40 * i;
					brincapag(pf, 80, ref y, y1, mx);

					i = pf.pg_font("Arial", 7, "NEGRO", "", "BOLD");
					i = pf.pg_text("Sello CFDI:", 60, y);
					y = y + 40;

					i = pf.pg_font("Arial", 6, "NEGRO", "", "N");
					i = pf.pg_text_c(c1.sello_orig, 60, y, 1450);
					y = y + 40 * i;

					String fe = c1.sello_orig;
					if (fe.Length > 8)
						fe = fe.Substring(fe.Length - 8);
					String url = "https://verificacfdi.facturaelectronica.sat.gob.mx/default.aspx?id=" + c1.uuid + "&re=" + c1.emisor_rfc
						+ "&rr=" + c1.receptor_rfc + "&tt=" + Q.dToStr(c1.total) + "&fe=" + fe;

					try
					{
						brincapag(pf, 400, ref y, y1, mx);
						if (y < y8) y8 = y;
						brincapag(pf, 500 + 130, ref y8, y1, mx);
						s = pf.pdf_doc.barcode2("QR", "BLACK", 1700, y8 + 500, 130, 130, url);
						if (s != "")
							return "Error Codigo Barra = " + s + "  y=" + y + "  y8=" + y_ini_global;
					}
					catch (Exception ex)
					{
						return "Error QR barcode=" + url + "\n" + ex.ToString();
					}
					// Each receipt ends its page here, so the next nomina starts on a fresh page.
					i = pf.pg_pagina();

				}
			}
			catch (Exception ex)
			{
				return "Error EXcep Nomina n=" + ne + "   " + ex.ToString();
			}

			return "";

		}

		/// <summary>
		/// Draws the payment CFDI header and payment list from the caller's y and returns y
		/// advanced by ref; crea_pdf then prints the seals below it. A missing pago10 list returns
		/// an error before any drawing. Page checks use a top of 30 (320 after an HOR logo) and a
		/// bottom of 2500.
		/// </summary>
		String imp_pago(Pdf_imp pf, eComprobante33 c1,bool cancelada,byte [] logo,string ext_logo,ref int y)
		{
			int y_ini_global = 30;
			int mx = 2500;

			if (c1.pago10 == null)
				return "CFDI no tiene Pagos";

			string s;
			int i = 0;

			if (logo != null && logo.Length > 0)
			{
				int img1 = 0;
				if (ext_logo == "HOR")
				{
					img1 = pf.pg_image4(logo, 100, 60, 2100, 300, "JPG");
					y_ini_global = 320;
				}
				else
				{
					img1 = pf.pg_image4(logo, 720, 20, 1200, 300, ext_logo);
				}

				if (img1 < 0)
					return "Error " + img1;
			}

			// y_ini keeps the starting line; the comprobante fields on the right are drawn from
			// y_ini + 50.
			int y_ini = y;

			// emisor
			i = pf.pg_font("Arial", 7, "NEGRO", "", "BOLD");
			i = pf.pg_text("Emisor:", 100, y + 22);
			i = pf.pg_text(c1.emisor_nombre, 100, y + 52);
			i = pf.pg_text("RFC: " + c1.emisor_rfc, 100, y + 82);
			i = pf.pg_text("Regimen Fiscal: " + c1.emisor_regimen, 100, y + 112);
			i = pf.pg_text("Lugar Expedicion: " + c1.lugar_expedicion, 100, y + 142);
			// Five emisor lines occupy a fixed 250 units before the optional address.
			y = y + 250;
			if (c1.dirEmisor != "")
			{
				y = y + 20;
				i = pf.pg_text_c(c1.dirEmisor.Replace("\\n", "\n"), 100, y, 690);
				y = y + i * 25;
			}

			// PAGOS receptor
			i = pf.pg_font("Arial", 8, "NEGRO", "", "B");
			i = pf.pg_text("Receptor:", 100, y);
			y = y + 40;
			i = pf.pg_text("RFC: " + c1.receptor_rfc, 100, y);
			y = y + 32;

			if (c1.receptor_nombre != null && c1.receptor_nombre != "")
			{
				c1.receptor_nombre = Char.ToUpper(c1.receptor_nombre[0]) + c1.receptor_nombre.Substring(1);
				i = pf.pg_text_c((c1.receptor_nombre), 100, y,2000);
				y = y + 40 * i;
			}

			i = pf.pg_font("Arial", 7, "NEGRO", "", "N");
			i = pf.pg_text("Uso CFDI: " + c1.receptor_UsoCFDI, 100, y);
			y = y + 35;

			if (c1.receptor_NumRegIdTrib != "" || c1.receptor_ResidenciaFiscal != "")
			{
				s = "";
				if (c1.receptor_ResidenciaFiscal != "") s = s + "ResidenciaFiscal: " + c1.receptor_ResidenciaFiscal;
				if (c1.receptor_NumRegIdTrib != "") s = s + "NumRegistroTributario: " + c1.receptor_NumRegIdTrib;
				i = pf.pg_text(s, 100, y);
				y = y + 35;
			}

			// comprobante
			y = y_ini + 50;
			i = pf.pg_font("Arial", 7, "NEGRO", "", "BOLD");
			i = pf.pg_text("Comprobante Fiscal Digital por Internet", 1510, y);
			i = pf.pg_text("COMPROBANTE DE PAGO", 1510, y + 40);
			i = pf.pg_font("Arial", 7, "NEGRO", "", "N");
			i = pf.pg_text("Folio Fiscal", 1510, y + 80);
			i = pf.pg_text("Serie Certificado SAT", 1510, y + 160);
			i = pf.pg_text("Fecha-Hora Certificacion", 1510, y + 240);
			i = pf.pg_font("Arial", 7, "NEGRO", "", "B");
			i = pf.pg_text(c1.uuid, 1510, y + 120);
			i = pf.pg_text(c1.serie_sat, 1510, y + 200);
			i = pf.pg_text(Q.editf(c1.fecha_timbre, "aaaa-mm-dd hh:mm:ss"), 1510, y + 280);

			// The issue-data band starts 350 below the comprobante block's first line, whatever
			// height the left column reached.
			y = y + 350;

			i = pf.pg_font("Arial", 7, "NEGRO", "", "N");
			i = pf.pg_box(60, y, 2100, y + 90, 2, "GRIS");
			i = pf.pg_text("Fecha Expedicion", 70, y + 22);
			i = pf.pg_text("Serie y Folio", 500, y + 22);
			i = pf.pg_text("No. Certificado de Sello", 900, y + 19);
			i = pf.pg_text("Digital del Emisor", 900, y + 45);
			i = pf.pg_text("Moneda", 1400, y + 22);
			i = pf.pg_text("Tipo Cambio", 1800, y + 22);
			y = y + 85;

			i = pf.pg_text(Q.editf(c1.fecha, "aaaa-mm-dd hh:mm:ss"), 70, y);
			i = pf.pg_text(c1.num_cert, 900, y);
			i = pf.pg_text(c1.moneda, 1400, y);
			if (c1.tipo_cambio > 0)
				i = pf.pg_text(Q.dToStr(c1.tipo_cambio), 1800, y);
			i = pf.pg_font("Arial", 9, "NEGRO", "", "B");
			i = pf.pg_text(c1.serie + " " + c1.folio, 500, y);
			i = pf.pg_font("Arial", 7, "NEGRO", "", "N");
			y = y + 40;

			if (c1.relacionados != null && c1.relacionados.Count > 0)
			{
				foreach (eCfdiRelacionados33 r in c1.relacionados)
				{
					y = y + 20;
					s = "Cfdi Relacionados con TipoRelacion=" + catEf33.TipoRelacionDesc(r.TipoRelacion) + "   Folios: ";
					int ii = 0;
					foreach (string l in r.lrel)
					{
						ii++;
						if (ii > 1) s = s + ", ";
						s = s + l;
					}
					i = pf.pg_font("Arial", 7, "NEGRO", "", "N");
					i = pf.pg_text_c(s, 100, y, 1700);
					y = y + i * 30;
				}

				y = y + 20;
			}

			// y6, 100 below the related documents, anchors the QR, which is drawn 500 lower at x
			// 1700 beside the payment list.
			int y6 = y + 100;

			// PAGOS
			int p = 1;
			// Payments are numbered from 1. Each starts with an 80-unit page check and prints
			// date, form, amount and currency, then the bank, chain and seal lines only when they
			// have content.
			foreach (ePago10 px in c1.pago10)
			{
				brincapag(pf, 80, ref y, y_ini_global, mx);
				s = "Pago Numero: " + p;

				i = pf.pg_text(s, 100, y);
				y = y + 30;

				s = "Fechadel Pago = " + Q.editf(px.FechaPago, "aaaa-mm-dd hh:mm:ss");
				i = pf.pg_text(s, 200, y);
				y = y + 30;
				s = "Forma De Pago =" + px.FormaDePagoP;
				i = pf.pg_text(s, 200, y);
				y = y + 30;
				s = "Monto Pagado= " + Q.dToStr(px.Monto);
				i = pf.pg_text(s, 200, y);
				y = y + 30;
				s = "Moneda Pago = " + px.MonedaP + "   Tipo Cambio Pago= " + Q.dToStr(px.TipoCambioP);
				i = pf.pg_text(s, 200, y);
				y = y + 30;
				if (px.NumOperacion != "" || px.RfcEmisorCtaOrd != "")
				{
					s = "NumOperacion= " + px.NumOperacion + "    RfcEmisorCtaOrd= " + px.RfcEmisorCtaOrd;
					i = pf.pg_text(s, 200, y);
					y = y + 30;
				}
				if (px.NomBancoOrdExt != "" || px.CtaOrdenante != "")
				{
					s = "NomBancoOrdExt= " + px.NomBancoOrdExt + "    CtaOrdenante= " + px.CtaOrdenante;
					i = pf.pg_text(s, 200, y);
					y = y + 30;
				}
				if (px.RfcEmisorCtaBen != "" || px.CtaBeneficiario != "")
				{
					s = "RfcEmisorCtaBen= " + px.RfcEmisorCtaBen + "   CtaBeneficiario= " + px.CtaBeneficiario;
					i = pf.pg_text(s, 200, y);
					y = y + 30;
				}

				if (px.TipoCadPago != "" || px.CertPago != "")
				{
					s = "TipoCadPago= " + px.TipoCadPago + "   CertPago= " + px.CertPago;
					i = pf.pg_text(s, 200, y);
					y = y + 30;
				}
				if (px.CadPago != "")
				{
					s = "CadPago= " + px.CadPago;
					i = pf.pg_text(s, 200, y);
					y = y + 30;
				}

				if (px.SelloPago != "")
				{
					s = "SelloPago= " + px.SelloPago;
					i = pf.pg_text(s, 200, y);
					y = y + 30;
				}

				// Each related document takes five 30-unit lines and is followed by a 160-unit
				// page check.
				foreach (eDoctoRelacionado d in px.listaDocRel)
				{
					s = "DoctoRelacionado    IdDocumento= " + d.IdDocumento;
					i = pf.pg_text(s, 200, y);
					y = y + 30;

					s = "Serie= " + d.Serie + "   Folio=" + d.Folio;
					i = pf.pg_text(s, 300, y);
					y = y + 30;
					s = "Moneda= " + d.MonedaDR + "   TipoCambio= " + d.TipoCambioDR;
					i = pf.pg_text(s, 300, y);
					y = y + 30;
					s = "MetodoDePago= " + d.MetodoDePagoDR + "   NumParcialidad= " + d.NumParcialidad;
					i = pf.pg_text(s, 300, y);
					y = y + 30;
					s = "ImpSaldoAnt= " + d.ImpSaldoAnt + "   ImpPagado= " + d.ImpPagado + "   ImpSaldoInsoluto= " + d.ImpSaldoInsoluto;
					i = pf.pg_text(s, 300, y);
					y = y + 30;

					brincapag(pf, 160, ref y, y_ini_global, mx);
				}

				p++;
			}

			// Reserves 200 units before returning, ahead of the seal section that crea_pdf prints
			// next.
			brincapag(pf, 200, ref y, y_ini_global, mx);

			y = y + 50;

			// A null emisor seal is read as empty here, so the QR query then ends with an empty fe
			// value.
			s = c1.sello_orig ?? "";
			if (s.Length > 8)
				s = s.Substring(s.Length - 8);

			String s2 = "https://verificacfdi.facturaelectronica.sat.gob.mx/default.aspx?id=" + c1.uuid + "&re=" + c1.emisor_rfc
					+ "&rr=" + c1.receptor_rfc + "&tt=" + Q.dToStr(c1.total) + "&fe=" + s;

			try
			{
				// The page check runs on the anchor y6, so a QR that would pass the bottom moves
				// to a new page.
				brincapag(pf, 400, ref y6, y_ini_global, mx);
				s = pf.pdf_doc.barcode2("QR", "BLACK", 1700, y6 + 500, 130, 130, s2);
				if (s != "")
					return "Error Codigo Barra = " + s + "  y=" + y + "  y8=" + y_ini;
			}
			catch (Exception ex)
			{
				return "Error QR barcode=" + s2 + "\n" + ex.ToString();
			}

			return "";
		}
	}
}
