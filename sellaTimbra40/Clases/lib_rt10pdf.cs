/*
 * Renders a withholding record (lib_rt10.eRetencion) into a PDF held in memory, drawing through
 * the Pdf_imp wrapper. crea_pdf opens a portrait document over a MemoryStream, then draws an
 * optional logo, the issuer block, a boxed certification panel, the text body built by crea_txt
 * and a QR code, and finally prints the document and copies the stream bytes into buf. A running Y
 * coordinate carries the vertical position from step to step, and brincapag starts a new page when
 * the next block would pass y_fin. Failures come back as a non-empty message string, while an
 * empty string means success.
 */
using System;
using System.IO;
using static sellaTimbra40.Clases.lib_pdf;
using sellaTimbra40.Clases;

namespace sellaTimbra40.Clases
{
    public class lib_rt10pdf
        {
        public class eRetencionPdf
            {
            /// <summary>
            /// Page counter shared by every call because it is static; crea_pdf resets it to 1 and
            /// brincapag increments it on each page break.
            /// </summary>
            private static int pag;

            /// <summary>
            /// Returns "" on success with buf holding the PDF bytes, and any failure returns a
            /// message with buf left null. A y_ini or y_fin of 0 falls back to 10 and 2700, the top
            /// and bottom limits used for page breaks.
            /// </summary>
            public static string crea_pdf(lib_rt10.eRetencion c1, out byte[] buf, byte[] logo, string ext_logo, int y_ini, int y_fin, bool recuadro, bool cancelada)
                {
                buf = null;
                string err = "";
                // s_paso holds the last checkpoint reached ("1", "2" or "10"), so the outer catch
                // can report how far drawing got.
                string s_paso = "1";

                if (y_ini == 0)
                    { y_ini = 10; }

                if (y_fin == 0)
                    { y_fin = 2700; }

                try
                    {
                    System.IO.MemoryStream mem1 = new System.IO.MemoryStream();

                    Pdf_imp pf = new Pdf_imp();

                    //============ Apertura salida 
                    int resp = 0;
                    try
                        {
                        resp = pf.pg_open(mem1, "PORTRAIT");
                        if (resp < 0)
                            {
                            return "Error abrir PDF";
                            }
                        }
                    catch (Exception ex3)
                        {
                        return "Error open PDF   error=" + ex3.ToString();
                        }
                    //==============================================

                    c1.uuid= c1.uuid.ToUpper().Trim();

                    pag = 1;
                    int Y = 0;
                    // YL is the wrap width for the issuer name and narrows from 1450 to 680 when a
                    // logo is drawn.
                    int YL = 1450;		//== Ancho de la Linea de captura
                                        //============= LOGO del cliente
                    if (logo != null && logo.Length != 0)
                        {
                        // A negative result from pg_image4 aborts the whole call and is returned
                        // inside the error text.
                        int res3 = pf.pg_image4(logo, 700, 20, 1200, 300, ext_logo);
                        if (res3 < 0)
                            {
                            return "Error " + res3.ToString();
                            }
                        YL = 680;
                        }
                    //======================================

                    //=============== Emisor y Totales
                    Y = 70;

                    resp = pf.pg_font("Arial", 8, "NEGRO", "", "BOLD");
                    resp = pf.pg_text("Emisor", 200, Y); Y += 32;
                    resp = pf.pg_text("RFC: " + c1.emisor_rfc, 70, Y); Y += 32;

                    // Uppercases only the first character of the issuer name; an empty name makes
                    // Substring throw, which the outer catch reports as step "1".
                    string n1 = c1.emisor_nom.Substring(0, 1).ToUpper() + c1.emisor_nom.Substring(1);

                    // pg_text_c's result is used as a count of wrapped lines, each moving Y down
                    // 40; for example, 3 lines move Y down 120.
                    resp = pf.pg_text_c(n1, 70, Y, YL); Y += 40 * resp;

                    s_paso = "2";

                    //=== Cuadro de Totales
                    resp = pf.pg_box2(1500, Y, 2100, Y + 360, 2, "NEGRO");
                    resp = pf.pg_font("Arial", 7, "NEGRO", "", "BOLD");
                    resp = pf.pg_text("Comprobante Fiscal Digital a Traves de Internet", 1510, Y + 22);
                    resp = pf.pg_font("Arial", 7, "NEGRO", "", "N");
                    resp = pf.pg_text("Retencion", 1510, Y + 60);
                    resp = pf.pg_text("Folio Fiscal", 1510, Y + 100);
                    resp = pf.pg_text("No. Serie de Certificado de Sello Digital del SAT", 1510, Y + 180);
                    resp = pf.pg_text("Fecha y Hora de Certificacion", 1510, Y + 260);

                    resp = pf.pg_font("Arial", 7, "NEGRO", "", "B");
                    resp = pf.pg_text(c1.uuid, 1510, Y + 140);
                    resp = pf.pg_text(c1.serie_sat, 1510, Y + 220);
                    resp = pf.pg_text(lib_q.Q.editf(c1.fecha_sat, "aaaa-mm-dd hh:mm:ss GMT"), 1510, Y + 300);
                    if (cancelada){
                        resp = pf.pg_text("Cancelada en SAT", 1510, Y + 340);
                    }
                    // Y advances only 140 while the box is 360 tall, so the body text at x 70
                    // starts beside the lower part of the box rather than below it.
                    Y += 140;

                    //================== Cuerpo, contenido segun la rentencion en txt
                    string buffer1 = "";
                    buffer1 = lib_rt10.eRetencion.crea_txt(c1);
                    resp = pf.pg_text_c(buffer1, 70, Y, 1450); Y += 40 * resp;

                    s_paso = "10";

                    //======== pie de Barcode QR
                    string buffer2 = "?re=" + c1.emisor_rfc + "&rr=" + c1.receptor_rfc
                        + "&tt=" + lib_q.Q.editn(c1.monto_reten, "9(10).999999") + "&id=" + c1.uuid;
                    try
                        {
                        // Starts a new page when fewer than 630 units are left, so the QR code is
                        // not split across a page break.
                        brincapag(pf, 630, ref Y, y_ini, y_fin);
                        // barcode2 returns "" on success, and any other text is treated as an
                        // error and returned.
                        err = pf.pdf_doc.barcode2("QR", "BLACK", 1700, Y + 500, 130, 130, buffer2);
                        if (err != "")
                            {
                            return "Error Codigo Barra = " + err;
                            }
                        }
                    catch (Exception esf)
                        {
                        return "Error QR barcode=" + buffer2 + "\n" + esf.ToString();
                        }

                    // Reserves 80 units before a final pg_pagina call.
                    brincapag(pf, 80, ref Y, y_ini, y_fin);
                    resp = pf.pg_pagina();

                    try
                        {
                        // pg_print must run before ToArray so that mem1 holds the complete
                        // document when its bytes are copied.
                        pf.pg_print();
                        buf = mem1.ToArray();
                        mem1.Close();
                        mem1.Dispose();
                        }
                    catch (Exception ex333)
                        {
                        return "Error cerrar PDF   error=" + ex333.ToString();
                        }


                    }
                catch (Exception ex)
                    {
                    // Catches anything not handled by the inner blocks and includes the s_paso
                    // checkpoint in the message.
                    return "Error crear PDF paso=" + s_paso + "   " + ex.ToString();
                    }

                return "";
                }//=== Fin crea PDF

            //======================= PDF
            static int prt1(Pdf_imp pf, string tit, string val, int x1, int x2, int y)
                {
                int resp = pf.pg_font("Arial", 7, "NEGRO", "", "NORMAL");
                resp = pf.pg_text(tit + ":", x1, y);
                resp = pf.pg_font("Arial", 7, "NEGRO", "", "BOLD");
                resp = pf.pg_text(val, x2, y);
                y += 35;

                return y;
                }

            /// <summary>
            /// Only adds a page when y + i passes y_fin; y is then reset to y_ini, so content after
            /// the break starts at the top of the new page.
            /// </summary>
            static void brincapag(Pdf_imp pf, int i, ref int y, int y_ini, int y_fin)
                {
                if ((y + i) > y_fin)
                    {
                    pf.pg_pagina();
                    pag++;
                    y = y_ini;
                    }
                }
            }

        }//clase
}
