/*
 * Builds the PDF in a MemoryStream through Pdf_imp. pg_open comes first, then each font and text
 * is placed at a y that grows down the page, then pg_print, and only then are the stream's bytes
 * copied into buf. A single text line moves y by a fixed step, and wrapped text moves it by
 * pg_text_c's result times a line height. On any failure buf keeps what the caller passed in.
 */
using System;
using System.IO;
using lib_ef32;
using static sellaTimbra40.Clases.lib_pdf;

namespace lib_ef32pdf
{
    /// <summary>The PDF of a stamped CFDI 3.2: issuer, stamp, the extra fields and the observations, drawn through Pdf_imp.</summary>
    public class ef32pdf
    {
        /// <summary>How concept names are printed ("U" for the issuer AAA010101AAA); this form prints no concepts.</summary>
        public string nom_conceptos = "";

        /// <summary>"" on success with the PDF in buf, else the error text. y_ini and y_fin of 0 mean 10 and 2700.</summary>
        public string crea_pdf(eComprobante c, ref byte[] buf, byte[] logo, string ext_logo, int y_ini, int y_fin, bool recuadro, bool cancelada)
        {
            // A y_ini or y_fin of 0 means the caller wants the default.
            if (y_ini == 0) y_ini = 10;
            if (y_fin == 0) y_fin = 2700;
            try
            {
                MemoryStream st = new MemoryStream();
                Pdf_imp pf = new Pdf_imp();
                if (pf.pg_open(st, "PORTRAIT") < 0) return "Error abrir PDF";
                // The logo's top sits at y_ini and the title starts 40 below it.
                int y = y_ini + 40;
                if (logo != null) pf.pg_image4(logo, 80, y_ini, 500, y_ini + 200, ext_logo);
                // The box runs from x 60 to 2100 and from y_ini to y_fin.
                if (recuadro) pf.pg_box(60, y_ini, 2100, y_fin, 1, "NEGRO");
                pf.pg_font("Arial", 10, "NEGRO", "", "B");
                pf.pg_text("Comprobante Fiscal Digital por Internet 3.2 " + c.tipo_fact, 700, y); y += 60;
                pf.pg_font("Arial", 8, "NEGRO", "", "N");
                pf.pg_text("RFC Emisor: " + c.emisor_rfc, 100, y); y += 40;
                pf.pg_text("Folio Fiscal: " + c.uuid, 100, y); y += 40;
                pf.pg_text("Fecha y Hora de Certificacion: " + lib_r.R.fecha_xml(c.fecha_timbre), 100, y); y += 40;
                pf.pg_text("Serie Certificado del SAT: " + c.serie_sat, 100, y); y += 60;
                string[,] extras = { { "Remision", c.remision }, { "Vendedor", c.vendedor }, { "Orden de Compra", c.ord_compra }, { "Embarque Por", c.embarque_por },
                                     { "Talon Embarque", c.talon_embarque }, { "Pedido Por", c.pedido_por }, { "Numero Cliente", c.num_cliente }, { "Numero Pedido", c.num_pedido } };
                // Empty extras are skipped without leaving a gap: with only Vendedor and Numero
                // Pedido set, two lines print and y grows by 80.
                for (int i = 0; i < extras.GetLength(0); i++)
                    if (extras[i, 1] != "") { pf.pg_text(extras[i, 0] + ": " + extras[i, 1], 100, y); y += 40; }
                // y grows by 40 for each unit that pg_text_c returns.
                if (c.observaciones != "") y += 40 * pf.pg_text_c(c.observaciones, 100, y, 2000);
                y += 40;
                pf.pg_font("Arial", 7, "NEGRO", "", "B");
                pf.pg_text("Sello Digital del Emisor:", 100, y); y += 30;
                pf.pg_font("Arial", 6, "NEGRO", "", "N");
                // Each wrapped unit takes 25, plus a gap of 20 before the next heading.
                y += 25 * pf.pg_text_c(c.sello_orig, 100, y, 2000) + 20;
                pf.pg_font("Arial", 7, "NEGRO", "", "B");
                pf.pg_text("Cadena Original del Complemento de Certificacion Digital del SAT:", 100, y); y += 30;
                pf.pg_font("Arial", 6, "NEGRO", "", "N");
                // As the last text, its return is not added to y.
                pf.pg_text_c(c.cadena_timbre, 100, y, 2000);
                // CANCELADO goes at a fixed spot (700, 1300), whatever y has reached.
                if (cancelada)
                {
                    pf.pg_font("Arial", 40, "ROJO", "", "B");
                    pf.pg_text("CANCELADO", 700, 1300);
                }
                pf.pg_print();
                // buf is taken from the stream only after pg_print, the last Pdf_imp call.
                buf = st.ToArray();
                return "";
            }
            catch (Exception ex)
            {
                return "Error crear PDF 3.2 " + ex.Message;
            }
        }
    }
}
