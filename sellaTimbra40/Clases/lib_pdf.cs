/*
 * Draws text, lines, filled boxes, images, templates and barcodes with iTextSharp onto a
 * Letter-based PDF that is written to a stream the caller supplies. Callers work in tenths of a
 * millimetre (3.5277 per point), with y counted down from the top of the page. Pdf_itext converts
 * these values to PDF points, with the origin at the bottom left, and keeps the document, writer,
 * content layer and current font. lib_pdf and its nested Pdf_imp are identical front ends to it.
 * pg_open must succeed first; later calls check the open flag, shift line and box y values by
 * resta_y and set has_page, and pg_print closes the document only once something has been drawn.
 * Failures come back as negative codes, or as a message string from barcode2.
 */
namespace sellaTimbra40.Clases
{
/// <summary>
/// Wrapper around one Pdf_itext. Except pg_largoText, its methods return -99 until pg_open succeeds
/// and -82 while pdf_doc is null. Some methods first reject over-long text or out-of-range
/// coordinates before those checks.
/// </summary>
public class lib_pdf
  {
  /// <summary>
  /// pg_open creates this on first use. Later pg_open calls reuse it and reopen it on the new
  /// stream.
  /// </summary>
  public Pdf_itext pdf_doc;
  /// <summary>
  /// Becomes 'S' only after a successful open. Each pg_open resets it to 'N' first, so a failed
  /// reopen blocks drawing.
  /// </summary>
  char pg_abierto = 'N';
  /// <summary>
  /// When positive, pg_box, pg_box2 and pg_line subtract it from both y values, which moves those
  /// shapes up the page. Text, images and templates ignore it. Example: resta_y 200 turns y1 500
  /// into 300.
  /// </summary>
  public int resta_y = 0;
  /// <summary>
  /// Set by drawing, font and new-page calls and never cleared here. pg_print skips closing the
  /// document while it is false.
  /// </summary>
  public bool has_page = false; //indica si ya se imprimio al menos un elemento en el documento

  /// <summary>
  /// Returns -1 for an empty orientation and -9 unless its first character is 'L' or 'P'; otherwise
  /// it returns the Pdf_itext.open result. Only the first character is read, so "Portrait" is
  /// accepted.
  /// </summary>
  public int pg_open(System.IO.Stream arch, string orienta)
    {
    pg_abierto = 'N';
    if (orienta.Length < 1)
        return -1;
    char c = orienta[0];
    if (c != 'L' && c != 'P')
        return -9;
    if (pdf_doc == null)
        pdf_doc = new Pdf_itext();
    int i9 = pdf_doc.open(arch, c);
    if (i9 < 0)
        return i9;
    pg_abierto = 'S';
    return 0;
    }
  /// <summary>
  /// Template sizes are in tenths of a millimetre. The result comes straight from
  /// Pdf_itext.openTemplate.
  /// </summary>
  public int pg_open_template(int ancho, int largo)
    {
    if (pg_abierto == 'N')
        return -99;
    if (pdf_doc == null)
        return -82;
    return pdf_doc.openTemplate(ancho, largo);
    }
  public int pg_add_template(int posX, int posY)
    {
    if (pg_abierto == 'N')
        return -99;
    if (pdf_doc == null)
        return -82;
    return pdf_doc.addTemplate(posX, posY);
    }
  /// <summary>
  /// Text over 4000 characters gives -1, even before the open check. Empty text returns 0 without
  /// touching the template. The template must already exist from pg_open_template.
  /// </summary>
  public int pg_write_template(string text)
    {
    if (text.Length > 4000)
        return -1;
    if (pg_abierto == 'N')
        return -99;
    if (pdf_doc == null)
        return -82;
    if (text.Length <= 0)
        return 0;
    return pdf_doc.writeTemplate(text);
    }
  /// <summary>
  /// Fills the rectangle between corners (x1,y1) and (x2,y2). color is a colour name or an "r,g,b"
  /// string, parsed by conv_color.
  /// </summary>
  public int pg_box(int x1, int y1, int x2, int y2, int pen, string color)
    {
    if (pg_abierto == 'N')
        return -99;
    if (pdf_doc == null)
        return -82;
    if (resta_y > 0) { y1 -= resta_y; y2 -= resta_y; }
    int rtn = pdf_doc.pg_box(x1, y1, x2, y2, pen, color);
    has_page = true;
    return rtn;
    }
  /// <summary>
  /// Outlines the rectangle with four separate stroked lines instead of filling it. The value
  /// returned is that of the last, bottom edge.
  /// </summary>
  public int pg_box2(int x1, int y1, int x2, int y2, int pen, string color)
    {
    if (pg_abierto == 'N')
        return -99;
    if (pdf_doc == null)
        return -82;
    if (resta_y > 0) { y1 -= resta_y; y2 -= resta_y; }
    int rtn = pdf_doc.pg_line(x1, y1, x1, y2, pen, color);
    rtn = pdf_doc.pg_line(x1, y1, x2, y1, pen, color);
    rtn = pdf_doc.pg_line(x2, y1, x2, y2, pen, color);
    rtn = pdf_doc.pg_line(x1, y2, x2, y2, pen, color);
    has_page = true;
    return rtn;
    }
  public int pg_line(int x1, int y1, int x2, int y2, int pen, string color)
    {
    if (pg_abierto == 'N')
        return -99;
    if (pdf_doc == null)
        return -82;
    if (resta_y > 0) { y1 -= resta_y; y2 -= resta_y; }
    int rtn = pdf_doc.pg_line(x1, y1, x2, y2, pen, color);
    has_page = true;
    return 0;
    }
  /// <summary>
  /// Only the first character of box is passed on, and 'S' adds a white border. No resta_y shift is
  /// applied to images.
  /// </summary>
  public int pg_image(string arch, int x1, int y1, int x2, int y2, string box)
    {
    if (pg_abierto == 'N')
        return -99;
    if (pdf_doc == null)
        return -82;
    int i9 = -85;
    i9 = pdf_doc.pg_image(arch, x1, y1, x2, y2, box[0]);
    has_page = true;
    return i9;
    }
  /// <summary>
  /// Null or empty image bytes give -71 before the library is called.
  /// </summary>
  public int pg_image4(byte[] imagen, int x1, int y1, int x2, int y2, string tipo_i)
    {
    if (pg_abierto == 'N')
        return -99;
    if (pdf_doc == null)
        return -82;
    if (imagen == null || imagen.Length == 0)
        return -71;
    int i9 = -85;
    i9 = pdf_doc.pg_image4(imagen, x1, y1, x2, y2, tipo_i);
    has_page = true;
    return i9;
    }
  /// <summary>
  /// Negative results from Pdf_itext.font are offset by -8600. For example, an unknown font name
  /// (-4) becomes -8604 and a bad text colour (-2) becomes -8602. has_page is set only on success.
  /// </summary>
  public int pg_font(string fontx, int size, string colorf, string colorb, string modo)
    {
    if (pg_abierto == 'N')
        return -99;
    if (pdf_doc == null)
        return -82;
    fontx = fontx.ToUpper();
    int rtn = pdf_doc.font(fontx, size, modo, colorf, colorb);
    if (rtn < 0)
        return (-8600) + rtn;
    has_page = true;
    return rtn;
    }
  /// <summary>
  /// Coordinates outside 0..5000 give -2 here, although Pdf_itext narrows them further to 10..page
  /// size. Empty text returns 0 and leaves has_page unchanged.
  /// </summary>
  public int pg_text(string str, int x1, int y1)
    {
    if (str.Length > 4000)
        return -1;
    if (x1 < 0 || y1 < 0 || x1 > 5000 || y1 > 5000)
        return -2;
    if (pg_abierto == 'N')
        return -99;
    if (pdf_doc == null)
        return -82;
    if (str.Length <= 0)
        return 0;
    int i9 = -85;
    i9 = pdf_doc.text2(str, x1, y1);
    has_page = true;
    return i9;
    }
  /// <summary>
  /// Wraps the text between x1 and x2 and on success returns the number of lines drawn. Unlike the
  /// other text calls, it accepts up to 8000 characters.
  /// </summary>
  public int pg_text_c(string str, int x1, int y1, int x2)
    {
    if (str.Length > 8000)
        return -1;
    if (x1 < 0 || y1 < 0 || x1 > 5000 || y1 > 5000)
        return -2;
    if (pg_abierto == 'N')
        return -99;
    if (pdf_doc == null)
        return -82;
    if (str.Length <= 0)
        return 0;
    int i9 = -85;
    i9 = pdf_doc.text3(str, x1, y1, x2);
    has_page = true;
    return i9;
    }
  /// <summary>
  /// Right-aligns the text so that it ends at x2. x1 is range-checked but does not set where the
  /// text is placed.
  /// </summary>
  public int pg_text_d(string str, int x1, int y1, int x2)
    {
    if (str.Length > 4000)
        return -1;
    if (x1 < 0 || y1 < 0 || x1 > 5000 || y1 > 5000)
        return -2;
    if (pg_abierto == 'N')
        return -99;
    if (pdf_doc == null)
        return -82;
    if (str.Length <= 0)
        return 0;
    int i9 = -85;
    i9 = pdf_doc.text_right(str, x1, y1, x2);
    has_page = true;
    return i9;
    }
  /// <summary>
  /// Measures without drawing. It returns the y, in caller units, just below the wrapped text,
  /// using a line height of font size plus one point, and it does not set has_page.
  /// </summary>
  public int pg_render(string str, int x1, int y1, int x2)
    {
    if (str.Length > 4000)
        return -1;
    if (x1 < 0 || y1 < 0 || x1 > 5000 || y1 > 5000)
        return -2;
    if (pg_abierto == 'N')
        return -99;
    if (pdf_doc == null)
        return -82;
    if (str.Length <= 0)
        return 0;
    return pdf_doc.render4(str, x1, y1, x2);
    }
  /// <summary>
  /// Same measurement, but largo is the line height in caller units. Text that wraps to zero lines
  /// returns y1 unchanged.
  /// </summary>
  public int pg_render(string str, int x1, int y1, int x2, int largo)
    {
    if (str.Length > 4000)
        return -1;
    if (x1 < 0 || y1 < 0 || x1 > 5000 || y1 > 5000)
        return -2;
    if (pg_abierto == 'N')
        return -99;
    if (pdf_doc == null)
        return -82;
    if (str.Length <= 0)
        return 0;
    return pdf_doc.render4(str, x1, y1, x2, largo);
    }
  /// <summary>
  /// Closing the document finishes the PDF on the stream. When nothing was drawn, the document
  /// stays open and 0 is still returned.
  /// </summary>
  public int pg_print()
    {
    if (pg_abierto == 'N')
        return -99;
    if (pdf_doc == null)
        return -82;
    if (has_page)
        pdf_doc.close();
    return 0;
    }
  /// <summary>
  /// Setting has_page here lets pg_print close even a document that has only blank pages.
  /// </summary>
  public int pg_pagina()
    {
    if (pg_abierto == 'N')
        return -99;
    if (pdf_doc == null)
        return -82;
    pdf_doc.new_page();
    has_page = true;
    return 0;
    }
  /// <summary>
  /// Width in points of s in the current font. No open check is made, so pdf_doc must already
  /// exist.
  /// </summary>
  public int pg_largoText(string s)
    {
    return pdf_doc.pg_largoText(s);
    }

  /// <summary>
  /// Nested class with the same fields, return codes and delegation to Pdf_itext as the enclosing
  /// class. Its state is its own; it shares a document only if handed the same pdf_doc.
  /// </summary>
  public class Pdf_imp
    {
      public Pdf_itext pdf_doc;
      char pg_abierto = 'N';
      public int resta_y = 0;
      public bool has_page = false; //indica si ya se imprimio al menos un elemento en el documento

      public int pg_open(System.IO.Stream arch,string orienta)
        {
        pg_abierto = 'N';
        if (orienta.Length < 1)
            return -1;
        char c = orienta[0];
        if (c != 'L' && c != 'P')
            return -9;
          // Reusing the existing Pdf_itext means its open closes any earlier document before
          // starting the new one.
          if (pdf_doc == null)
              pdf_doc = new Pdf_itext();
          int i9 = pdf_doc.open(arch,c);
          if (i9 < 0)
              return i9;
          pg_abierto = 'S';
          return 0;
        }
      public int pg_open_template(int ancho, int largo)
        {
          if (pg_abierto == 'N')
              return -99;
          if (pdf_doc == null)
              return -82;
          return pdf_doc.openTemplate(ancho, largo);
        }

      public int pg_add_template(int posX, int posY)
        {
          if (pg_abierto == 'N')
              return -99;
          if (pdf_doc == null)
              return -82;
          return pdf_doc.addTemplate(posX,posY);
        }
      public int pg_write_template(string text)
        {
          if (text.Length > 4000)
              return -1;
          if (pg_abierto == 'N')
              return -99;
          if (pdf_doc == null)
              return -82;
          if (text.Length <= 0)
              return 0;
          return pdf_doc.writeTemplate(text);
        }
      public int pg_box(int x1, int y1, int x2, int y2, int pen, string color)
        {
          if (pg_abierto == 'N')
              return -99;
          if (pdf_doc == null)
              return -82;
          // The shift applies to both corners, so the rectangle keeps its height and only moves.
          if (resta_y > 0)
            {
            y1 -= resta_y; y2 -= resta_y;
            }
            int rtn = pdf_doc.pg_box(x1, y1, x2, y2, pen, color);
       has_page = true;
       return rtn;
        }
      public int pg_box2(int x1, int y1, int x2, int y2, int pen, string color)
        {
          if (pg_abierto == 'N')
              return -99;
          if (pdf_doc == null)
              return -82;
          // The edges go left, top, right, bottom, each with the given pen width in tenths of a
          // millimetre.
          if (resta_y > 0) { y1 -= resta_y; y2 -= resta_y; }
          int rtn = pdf_doc.pg_line(x1,y1,x1, y2, pen, color);
          rtn = pdf_doc.pg_line(x1, y1, x2,y1, pen, color);
          rtn = pdf_doc.pg_line(x2, y1, x2, y2, pen, color);
          rtn = pdf_doc.pg_line(x1, y2, x2, y2, pen, color);
          has_page = true;
          return rtn;
        }
      public int pg_line(int x1,  int y1,  int x2,  int y2, int pen, string color)
        {
          if (pg_abierto == 'N')
              return -99;
          if (pdf_doc == null)
              return -82;
          if (resta_y > 0) { y1 -= resta_y; y2 -= resta_y; }
          int rtn = pdf_doc.pg_line(x1, y1, x2, y2, pen, color);
          has_page = true;
          return 0;
        }

      public int pg_image(string arch,  int x1, int y1, int x2, int y2 ,string box)
        {
          if (pg_abierto == 'N')
              return -99;
          if (pdf_doc == null)
              return -82;
       int i9 = -85;
       i9 = pdf_doc.pg_image(arch, x1, y1, x2, y2,box[0]);
       has_page = true;
       return i9;
        }
      public int pg_image4(byte[] imagen, int x1, int y1, int x2, int y2, string tipo_i)
      {
        if (pg_abierto == 'N')
          return -99;
        if (pdf_doc == null)
          return -82;
        // The byte check comes after the open checks, so an unopened document reports -99 even for
        // empty bytes.
        if (imagen == null || imagen.Length == 0)
          return -71;
        int i9 = -85;
        i9 = pdf_doc.pg_image4(imagen,x1, y1, x2, y2,tipo_i);
        has_page = true;
        return i9;
      }
        public int pg_font(string fontx, int size, string colorf, string colorb,string modo)
        {
          if (pg_abierto == 'N')
              return -99;
          if (pdf_doc == null)
              return -82;
          fontx = fontx.ToUpper();
          int rtn = pdf_doc.font(fontx, size, modo, colorf, colorb);
          // Example: a mode other than b, i or n makes font return -1, which becomes -8601 here.
          if (rtn < 0)
              return (-8600) + rtn;
       has_page = true;
       return rtn;
        }

      public int pg_text(string str,int x1,int y1)
        {
          if (str.Length > 4000)
              return -1;
          // The range check runs before the open check, so bad coordinates give -2 even when no
          // document is open.
          if (x1 < 0 || y1 < 0 || x1 > 5000 || y1 > 5000)
              return -2;
          if (pg_abierto == 'N')
              return -99;
          if (pdf_doc == null)
              return -82;
          if(str.Length <= 0)
              return 0;
          int i9 = -85;
       i9 = pdf_doc.text2(str, x1, y1);
       has_page = true;
       return i9;
        }
      public int pg_text_c(string str,int x1,int y1,int x2)
        {
          if (str.Length > 8000)
              return -1;
          if (x1 < 0 || y1 < 0 || x1 > 5000 || y1 > 5000)
              return -2;
          if (pg_abierto == 'N')
              return -99;
          if (pdf_doc == null)
              return -82;
          if (str.Length <= 0)
              return 0;
          int i9 = -85;
       // text3 returns the line count, and that count becomes the result.
       i9 = pdf_doc.text3(str, x1, y1, x2);
       has_page = true;
       return i9;
        }
      public int pg_text_d(string str,int x1,int y1,int x2)
        {
          if (str.Length > 4000)
              return -1;
          if (x1 < 0 || y1 < 0 || x1 > 5000 || y1 > 5000)
              return -2;
          if (pg_abierto == 'N')
              return -99;
          if (pdf_doc == null)
              return -82;
          if (str.Length <= 0)
              return 0;
          int i9 = -85;
       i9 = pdf_doc.text_right(str, x1, y1,x2);
       has_page = true;
       return i9;
        }
      public int pg_render(string str,int x1,int y1,int x2)
        {
          if (str.Length > 4000)
              return -1;
          if (x1 < 0 || y1 < 0 || x1 > 5000 || y1 > 5000)
              return -2;
          if (pg_abierto == 'N')
              return -99;
          if (pdf_doc == null)
              return -82;
          if (str.Length <= 0)
              return 0;
          return pdf_doc.render4(str, x1, y1,x2);
        }
       
      public int pg_render(string str, int x1, int y1, int x2,int largo)
      {
        if (str.Length > 4000)
          return -1;
        if (x1 < 0 || y1 < 0 || x1 > 5000 || y1 > 5000)
          return -2;
        if (pg_abierto == 'N')
          return -99;
        if (pdf_doc == null)
          return -82;
        if (str.Length <= 0)
          return 0;
        return pdf_doc.render4(str, x1, y1, x2,largo);
      }
      public int pg_print()
        {
          if (pg_abierto == 'N')
              return -99;
          if (pdf_doc == null)
              return -82;
       // The document is closed only when has_page is true; pg_abierto stays 'S' in both cases.
       if (has_page)
           pdf_doc.close();
          return 0;
        }
      public int pg_pagina()
        {
          if (pg_abierto == 'N')
              return -99;
          if (pdf_doc == null)
              return -82;
          pdf_doc.new_page();
       has_page = true;
       return 0;
        }
      public int pg_largoText(string s)
        {
          // Relies on pdf_doc and its font having been set by an earlier pg_open.
          return pdf_doc.pg_largoText(s);
        }
    }
    
    /// <summary>
    /// Does the iTextSharp work on one document at a time. open must run first. It fixes the page
    /// limits in caller units, the writer, the direct content layer cb and a default font. Most
    /// drawing methods check abierto before using them. The font, size and text colour set by
    /// font() are shared by all text, template and measuring methods.
    /// </summary>
    public class Pdf_itext
    {
      iTextSharp.text.Document document;
      iTextSharp.text.pdf.PdfWriter writer;
      iTextSharp.text.pdf.PdfTemplate template;                                // El Template.
      iTextSharp.text.pdf.PdfContentByte cb;                                // El ContentByte del Documento
      /// <summary>
      /// Current font. It is used for drawing and for width measurement in render52, render5 and
      /// pg_largoText.
      /// </summary>
      iTextSharp.text.pdf.BaseFont b_font;

      /// <summary>
      /// Text fill colour from font(), re-applied on each text draw.
      /// </summary>
      int font_fc_red, font_fc_green, font_fc_blue;
      int font_bc_red, font_bc_green, font_bc_blue;
      /// <summary>
      /// Font size in points. The line step and the wrapping widths both derive from it.
      /// </summary>
      int font_size = 8;
      /// <summary>
      /// Page limits in tenths of a millimetre, swapped for landscape. All coordinate conversions
      /// range-check against them.
      /// </summary>
      int size_x , size_y;
      char abierto = 'N';

      /// <summary>
      /// Returns -41 for a mode other than 'P' or 'L', -11 on a DocumentException, -21 on an
      /// IOException, and 0 once open.
      /// </summary>
      public int open(System.IO.Stream arch,char modo)
        {
        if (document != null)
            document.Close();
        abierto = 'N';
        if (modo != 'P' && modo != 'L')
            return -41;
        if (modo == 'L')
          {
          // Landscape rotates the Letter page and swaps the width and height limits.
          document = new iTextSharp.text.Document(iTextSharp.text.PageSize.Letter.Rotate());
          size_x = 2720;
          size_y = 2100;
          }
        else
          { 
          document = new iTextSharp.text.Document(iTextSharp.text.PageSize.Letter);
          size_x = 2100; //8.5"
          size_y = 2720; //11"
          }       
        try
          {            
          // The writer must be bound before Open so the document streams to arch; cb is taken
          // after Open.
          writer = iTextSharp.text.pdf.PdfWriter.GetInstance(document, arch);
          document.Open();
          cb = writer.DirectContent;
          // Default font: Helvetica 8 pt, normal, black text on white.
          font("HELVETICA", 8, "n", "BLACK","WHITE");
          }
        catch (iTextSharp.text.DocumentException de)
          {
          System.Console.Error.WriteLine(de.Message);
          return -11;
          }
        catch (System.IO.IOException ioe)
          {
          System.Console.Error.WriteLine(ioe.Message);
          return -21;
          }
        abierto = 'S';
        return 0;
        }

      #region PDF ITEXT TEMPLATE
      public int openTemplate(int ancho, int largo)
      {
        if (abierto != 'S')
          return -1;
        int px, py;
        // Width and height are converted as sizes, so each must lie within 10..page size.
        px = conv_mm2(ancho);
        // Width is rejected through conv_mm2's -1, and height is checked here directly. Example:
        // ancho 500 and largo 300 give a 141 by 85 point template.
        if (px < 0 || largo < 10 || largo > size_y)
          return -2;
        py = (int)(largo / 3.5277777);
        template = cb.CreateTemplate(px, py);
        return 0;
      }

      /// <summary>
      /// Places the template so that its lower-left corner sits at the converted point.
      /// openTemplate must have created it first.
      /// </summary>
      public int addTemplate(int posX, int posY)
      {
        if (abierto != 'S')
          return -1;

        int px, py;
        if (conv_mm_p(posX, posY, out px, out py) < 0)
          return -2;
        cb.AddTemplate(template, px, py);
        return 0;
      }
      /// <summary>
      /// Writes into the template with the current font and size. No open check or text position is
      /// set here.
      /// </summary>
      public int writeTemplate(string text)
      {
        template.BeginText();
        template.SetFontAndSize(b_font, font_size);
        template.ShowText(text);
        template.EndText();
        return 0;
      }
      #endregion

      /// <summary>
      /// Closing finishes the PDF on the stream. document is cleared, so any later call needs a
      /// fresh open.
      /// </summary>
      public int close()
        {
        if(document == null)
            return -1;
        document.Close();
        document = null;
        abierto = 'N';
        return 0;
        }

      public int font(string font_name,int font_size2,string modo,string f_color,string b_color)
        {
        // modo must be non-empty; only its first character counts, ignoring case.
        char m = char.ToLower(modo[0]);
        if (m != 'b' && m != 'i' && m != 'n')
            return -1;
        // An empty background defaults to white instead of failing the parse.
        if(b_color == "")
            b_color = "WHITE";
        // The colours are stored before the font name is checked, so they take effect even when
        // the name proves unknown.
        if(conv_color(f_color,out font_fc_red,out font_fc_green,out font_fc_blue) < 0)
            return -2;
        if(conv_color(b_color,out font_bc_red,out font_bc_green,out font_bc_blue) < 0)
            return -3;
        string font_f="Helvetica";
        switch(font_name.ToUpper())
          {
          case "HELVETICA":
            switch(m)
              {
              case 'n':
                  font_f = "Helvetica";
                  break;
              case 'b':
                  font_f = "Helvetica-Bold";
                  break;
              case 'i':
                  font_f = "Helvetica-Oblique";
                  break;
              }
            break;

          case "COURIER":
            switch(m)
              {
              case 'n':
                  font_f = "Courier";
                  break;
              case 'b':
                  font_f = "Courier-Bold";
                  break;
              case 'i':
                  font_f = "Courier-Oblique";
                  break;
              }
            break;

          case "TIMES_ROMAN":
          case "TIMES ROMAN":
            switch(m)
              {
              case 'n':
                  font_f = "Times-Roman";
                  break;
              case 'b':
                  font_f = "Times-Bold";
                  break;
              case 'i':
                  font_f = "Times-Italic";
                  break;
              }
            break;

          // ARIAL maps to the Helvetica family.
          case "ARIAL":
            switch(m)
              {
              case 'n':
                  font_f = "Helvetica";
                  break;
              case 'b':
                  font_f = "Helvetica-Bold";
                  break;
              case 'i':
                  font_f = "Helvetica-Oblique";
                  break;
              }
           break;
          // Unknown names still switch to plain Helvetica and apply the size, but report -4.
          default:
            b_font = iTextSharp.text.pdf.BaseFont.CreateFont("Helvetica", "Cp1252", false);
            font_size = font_size2;
            return -4;
          }//end swith
        // These are standard Type 1 font names, created unembedded with Windows-1252 (Cp1252)
        // encoding.
        b_font = iTextSharp.text.pdf.BaseFont.CreateFont(font_f, "Cp1252", false);
        font_size = font_size2;
        return 0;
        }

      /// <summary>
      /// Draws one left-aligned line with its baseline at the converted point. The fill colour is
      /// set on every call because box() also changes the fill colour.
      /// </summary>
      public int text2(string str,int x,int y)
        {
        if (abierto != 'S')
            return -1;
        int px, py;
        if (conv_mm_p(x, y, out px, out py) < 0)
            return -2;
        cb.BeginText();
        cb.SetFontAndSize(b_font, font_size);
        cb.SetRgbColorFill(font_fc_red, font_fc_green, font_fc_blue);
        cb.ShowTextAligned(iTextSharp.text.Element.ALIGN_LEFT,str,px,py,0);
        cb.EndText();
        return 0;
       }

      /// <summary>
      /// The text ends at x_fin. The start point is validated only for its y, which gives the
      /// baseline.
      /// </summary>
      public int text_right(string str, int x, int y,int x_fin)
        {
        if (abierto != 'S')
            return -1;
        int px, py;
        if (conv_mm_p(x, y, out px, out py) < 0)
            return -2;
        int px_fin;
            px_fin = conv_mm2(x_fin);
        // conv_mm2 returns -1 when out of range, so this test also catches an invalid x_fin.
        if (px_fin <= 10)
            return -3;
        cb.BeginText();
        cb.SetFontAndSize(b_font, font_size);
        cb.SetRgbColorFill(font_fc_red, font_fc_green, font_fc_blue);
        cb.ShowTextAligned(iTextSharp.text.Element.ALIGN_RIGHT,str,px_fin,py,0);
        cb.EndText();
        return 0;
       }

      /// <summary>
      /// Wraps str to the width between x and x_fin using render52 (at most 200 lines). It checks
      /// that the block fits before the bottom of the page, then draws each line left-aligned.
      /// </summary>
      public int text3(string str, int x, int y,int x_fin)
        {
        if (abierto != 'S')
          return -1;
        int px, py;
        if (conv_mm_p(x, y, out px, out py) < 0)
          return -2;
        int px_fin = conv_mm2(x_fin);
        if (px_fin <= 10)
          return -3;
        string[] ls_line = new string[200];
        int lin = render52(str, ls_line, px_fin - px);
        if (lin < 0)
          return -5;
        // Example: an 8 pt font gives a 9 pt line step, counted here as 31 units, so three lines
        // starting at y 100 end at 193. Past size_y, nothing is drawn and -1 is returned.
        int y_fin = y+(lin*(int)((font_size+1)*3.52777));
        if(y_fin > size_y)
            return -1;
        cb.BeginText();
        cb.SetFontAndSize(b_font, font_size);
        cb.SetRgbColorFill(font_fc_red, font_fc_green, font_fc_blue);
        for (int i9 = 0; i9 < lin; i9++)
          {
          cb.ShowTextAligned(iTextSharp.text.Element.ALIGN_LEFT, ls_line[i9], px, py, 0);
          // Each next line goes down, which in PDF space means a smaller py.
          py -=( font_size + 1);
          }
        cb.EndText();
        return lin;
       }

      /// <summary>
      /// Same wrapping and fit check as text3, but nothing is drawn. It returns the y just below
      /// the block, in caller units.
      /// </summary>
      public int render4(string str, int x, int y, int x_fin)
        {
        if (abierto != 'S')
          return -1;
        int px, py;
        if (conv_mm_p(x, y, out px, out py) < 0)
          return -2;
        int x_fin_p = conv_mm2(x_fin);
        if (x_fin_p <= 10)
          return -3;
        string[] lin = new string[200];
        int lin2 = render52(str, lin,x_fin_p - px);
        if (lin2 < 0)
          return -5;
        int y_fin = y + (lin2 * (int)((font_size + 1) * 3.52777));
        if (y_fin > size_y)
            return -1;
        return y_fin;
        }
      public int render4(string str, int x, int y, int x_fin,int largo)
        {
        if (abierto != 'S')
          return -1;
        int px, py;
        if (conv_mm_p(x, y, out px, out py) < 0)
          return -2;
        int x_fin_p = conv_mm2(x_fin);
        if (x_fin_p <= 10)
          return -3;
        string[] lin = new string[200];
        int lin2 = render52(str, lin,x_fin_p - px);
        if (lin2 < 0)
          return -5;
        // With no lines to lay out, the start y is the answer.
        if (lin2 == 0)
            return y;
        // Example: 4 lines with largo 40 from y 500 give 660.
        int y_fin = y + (lin2 * largo);
        if (y_fin > size_y)
            return -1;
        return y_fin;
      }
      /// <summary>
      /// Simpler wrapping variant. It cuts each line at the width-proportional point without
      /// looking for spaces and trims only leading spaces of each piece. It returns the number of
      /// lines written to lin.
      /// </summary>
      public int render5(string str, string[] lin, int len1)
        {
        int cont2 = 0;
        string[] lin2 = new string[200];
        // The first 99 slots start empty so that += builds each '\n'-separated source line from
        // characters.
        for (int i9 = 0; i9 < 99; i9++)
            lin2[i9] = "";
        int i2 = 0;
        for (int i9 = 0; i9 < str.Length; i9++)
            {
            if (str[i9] != '\n')
                lin2[i2] += str[i9];
            else
                i2++;
            }
        cont2 = 0;
        for (int i9 = 0; i9 <= i2; i9++)
            {
            string str2 = lin2[i9];
            // The loop stops once lin is full; further text is dropped.
            while (cont2 < lin.Length && str2 != null && str2.Length > 0)
                {
                int largo =(int)(b_font.GetWidthPoint(str2, font_size));
                if (largo <= len1)
                    {
                    lin[cont2] = str2;
                    cont2++;
                    break;
                    }
                // Proportional estimate of where to cut. Example: 40 characters measuring 160 pt
                // against a 100 pt limit cut after 25 characters.
                int fin_p = (int)(str2.Length*len1/largo);
                string strx = str2.Substring(0, fin_p);
                while (strx.Length > 0 && strx[0] == ' ')
                    strx = strx.Remove(0, 1);
                lin[cont2] = strx;
                cont2++;
                str2 = str2.Remove(0,fin_p);
                }
            }
        return cont2;
        }

      /// <summary>
      /// Word-aware wrapping used by text3 and render4. It splits str on '\n', then breaks each
      /// source line into pieces no wider than len1 points, preferring a space. It stores the
      /// pieces in lin and returns how many it wrote.
      /// </summary>
      public int render52(string str, string[] lin, int len1)
        {
        string str3 = string.Empty;
        int cont2 = 0;
        string[] lin2 = new string[200];
        for (int i9 = 0; i9 < 99; i9++)
            lin2[i9] = "";
        int i2 = 0;
        for (int i9 = 0; i9 < str.Length; i9++)
            {
            if (str[i9] != '\n')
                lin2[i2] += str[i9];
            else
                i2++;
            }
        cont2 = 0;
        for (int i9 = 0; i9 <= i2; i9++)
            {
            string str2 = lin2[i9];
            // The loop runs until the remaining text fits, or until lin is full.
            while (cont2 < lin.Length && str2 != null && str2.Length > 0)
                {
                int largo = (int)(b_font.GetWidthPoint(str2, font_size));
                if (largo <= len1)
                    {
                    // A piece that fits loses a single leading space left over from the previous
                    // cut.
                    if (str2.Length > 0 && str2[0] == ' ')
                        str2 = str2.Remove(0, 1);
                    lin[cont2] = str2;
                    cont2++;
                    break;
                    }
                // Example: 30 characters measuring 150 pt against a 100 pt limit give fin_p 20.
                int fin_p = (int)(str2.Length * len1 / largo);
                if (fin_p >= str2.Length - 1)
                    str3 = str2.Substring(0, fin_p);
                else
                    {
                    // Two spaces at the cut point allow cutting there as is. Otherwise the cut
                    // moves back to the last space before it, if that space is past the start.
                    if (str2[fin_p] == ' ' && str2[fin_p + 1] == ' ')   //cortar ok    
                        { }
                    else
                        {
                        int pos = str2.Substring(0, fin_p).LastIndexOf(' ');
                        if (pos > 0)
                            fin_p = pos;
                        }
                    }
                // The piece runs through index fin_p inclusive. Example: a last space at 17 takes
                // characters 0..17, and the rest starts at 18.
                str3 = str2.Substring(0, fin_p + 1);
                while (str3.Length > 0 && str3[0] == ' ')
                    str3 = str3.Remove(0, 1);
                lin[cont2] = str3;
                cont2++;
                str2 = str2.Remove(0, fin_p + 1);
                }
            }
        return cont2;
        }
      /// <summary>
      /// Width in points at the current size. It needs a font, which exists only after open.
      /// </summary>
      public int pg_largoText(string s)
        {
          return (int)b_font.GetWidthPoint(s, font_size);
        }
    /// <summary>
    /// Returns -1 if colord is neither a known name nor an r,g,b list; otherwise it fills via box.
    /// </summary>
    public int pg_box(int x1,int y1,int x2,int y2,int lsize,string colord)
        {
        int red, green, blue;
        if (conv_color(colord, out red, out green, out blue) < 0)
            return -1;
        return box(x1, y1, x2, y2, lsize,red,green,blue);
        }
      /// <summary>
      /// Traces the four corners from (x1,y1) and fills the shape with the colour. Fill does not
      /// stroke, so no outline is drawn.
      /// </summary>
      public int box(int x1, int y1, int x2, int y2, int lwidth, int red, int green, int blue)
        {
        if (valida_color(red, green, blue) < 0)
            return -9;
        if (abierto != 'S')
            return -1;
        int px, py;
        if (conv_mm_p(x1, y1, out px, out py) < 0)
            return -2;
        int px_fin, py_fin;
        if (conv_mm_p(x2, y2, out px_fin, out py_fin) < 0)
            return -2;
        float linewidth = conv_pen_mm_p(lwidth);
        
        cb.SetLineWidth(linewidth);
        cb.SetRgbColorFill(red, green, blue);
        cb.MoveTo(px, py);
        cb.LineTo(px_fin, py);
        cb.LineTo(px_fin, py_fin);
        cb.LineTo(px, py_fin);
        cb.Fill();
        return 0;
        }
      //*****LINEAS
    public int pg_line(int x1,int y1,int x2,int y2,int lsize,string colord)
        {
        int red, green,blue;
        if (conv_color(colord, out red, out green, out blue) < 0)
            return -1;
        return line(x1,y1,x2,y2,lsize, red, green, blue);
        }
      public int line(int x1, int y1, int x2, int y2, int lwidth, int red, int green, int blue)
        {
        // The colour is checked first, so a bad colour returns -9 even on a closed document.
        if (valida_color(red, green, blue) < 0)
            return -9;
        if (abierto != 'S')
            return -1;
        int px, py;
        if (conv_mm_p(x1, y1, out px, out py) < 0)
            return -2;
        int px_fin, py_fin;
        if (conv_mm_p(x2, y2,out px_fin, out py_fin) < 0)
            return -2;
        // A stroke colour is used here; it does not affect the text fill colour.
        cb.SetRgbColorStroke(red, green, blue);
        float linewidth = conv_pen_mm_p(lwidth);
        cb.SetLineWidth(linewidth);
        cb.MoveTo(px, py);
        cb.LineTo(px_fin, py_fin);
        cb.Stroke();
        return 0;
        }
      /// <summary>
      /// Each component must be from 0 to 256 inclusive.
      /// </summary>
      int valida_color(int red, int green, int blue)
        {
        if (red < 0 || red > 256)
            return -1;
        if (green < 0 || green > 256)
            return -1;
        if (blue < 0 || blue > 256)
            return -1;
        return 0;
        }

      /// <summary>
      /// Converts a pen width in tenths of a millimetre to points. Example: 5 gives about 1.42 pt.
      /// </summary>
      float conv_pen_mm_p(int i_size)
        {
        float valor = (float)(i_size / 3.527777);
        return valor;
        }

      /// <summary>
      /// Converts a horizontal length or position to points and returns -1 outside 10..size_x.
      /// Example: 500 gives 141.
      /// </summary>
      int conv_mm2(int x)
        {
        if (x < 10 || x > size_x)
            return -1;
        double x2 = x;
        return (int)(x2/3.527777);
        }
      /// <summary>
      /// //this function makes the difference between iTextSharp and linux RASIP, they measure the origin oposite
      /// </summary>
      int conv_mm_p(int x_in,int y_in,out int x_out,out int y_out)
        {
          // Both outputs are zeroed so they are defined on the early returns. The method returns
          // -1 for x outside 10..size_x and -2 for y outside 10..size_y.
          x_out = 0;
            y_out = 0;
        if (x_in < 10 || x_in > size_x)
            return -1;
        if (y_in < 10 || y_in > size_y)
            return -2;
        // Flips y, because input y counts down from the top while PDF y counts up from the bottom.
        // Example (portrait): (100, 2000) gives y_in2 720 and then (28, 204) points.
        int y_in2 = (size_y - y_in);

        double x2 = x_in;
        x_out = (int)(x2/3.5277777);
        x2 = y_in2;
        y_out = (int)(x2 / 3.5277777);

        return 0;
        }

      /// <summary>
      /// Accepts English or Spanish colour names, matched exactly and case-sensitively, or an
      /// "r,g,b" decimal list. It returns -1 for null, empty, transparent or unparsable input.
      /// </summary>
      int conv_color(string c,out int red,out int green, out int blue)
        {
        int i2 = 0;
        red = 0;
        green = 0;
        blue = 0;
        if (c == null || c == "")
            return -1;
        // Transparent names are refused like an empty string, so callers treat them as a colour
        // error.
        if (c == "TRANSP")
            return -1;
        if (c == "TRANSPARENT")
            return -1;
        switch (c)
            {
            case "":
            case " ":
            case "WHITE":
            case "BLANCO":
                red = 255; green = 255; blue = 255;
                return 0;
            case "BLUE":
            case "AZUL":
                red = 0; green = 0; blue = 255;
                return 0;
            case "GRAY":
            case "GRIS":
                red = 175; green = 175; blue = 175;
                return 0;
            case "BLACK":
            case "NEGRO":
                red = 0; green = 0; blue = 0;
                return 0;
            case "RED":
            case "ROJO":
                red = 255; green = 0; blue = 0;
                return 0;
            case "GREEN":
            case "VERDE":
                red = 0; green = 255; blue = 0;
                return 0;
            }
        // Example: "10,20,30" gives 10, then 20, then 30. Red and green must each be followed by a
        // comma, because sigtok returns -1 on reaching the end; blue may end the string.
        i2 = sigtok(c, i2, out red);
        if (i2 < 0)
            return -1;
        i2 = sigtok(c, i2, out green);
        if (i2 < 0)
            return -1;
        i2 = sigtok(c, i2, out blue);
        return 0;
        }

      /// <summary>
      /// Reads decimal digits from index i up to a comma, building color2. It returns the index
      /// after the comma, -1 if the end was reached, or -2 on any other character. Example:
      /// ("255,0,0", 0) gives 255 and returns 4.
      /// </summary>
      public  int sigtok(string line,int i, out int color2)
        {
        const int tensdepotencia = 10;
        color2 = 0;
        if (line == null)
            return -1;
        while (i < line.Length)
            {
            char c = line[i];
            if (c == ',')
                {
                i++;
                break;
                }
            if (c < '0' || c > '9')
                return -2;
            int ni = c - '0';
            if (ni >= 0 && ni <= tensdepotencia - 1)
                color2 = ((color2 * tensdepotencia) + ni);
            i++;
            }
        // Reaching the end yields -1 even though color2 holds a full number, so the last
        // component's return is left untested by conv_color.
        if (i == line.Length)
            i = -1;
        return i;
        }
      /// <summary>
      /// Draws an image file scaled to the box between the two corners. If box is 'S', it also
      /// draws a white border.
      /// </summary>
      public int pg_image(string arch,int x1,int y1,int x2,int y2,char box)
        {
        if (abierto != 'S')
            return -1;
        int px, py;
        if (conv_mm_p(x1, y1, out px, out py) < 0)
            return -2;
        int px_fin, py_fin;
        if (conv_mm_p(x2, y2, out px_fin, out py_fin) < 0)
            return -2;
        int xwidth = px_fin - px;
        // Height is an absolute difference, so the corners may be given in either vertical order.
        // Width is not, so x2 must exceed x1.
        int ylength = py_fin > py ? py_fin - py : py - py_fin;
        // A missing file gives -1 without raising an exception.
        if(!System.IO.File.Exists(arch))
            return -1;

        try
            {
            System.IO.FileStream fs = new System.IO.FileStream(arch, System.IO.FileMode.Open, System.IO.FileAccess.Read);
            int sizex = (int)fs.Length;
            byte[] bimagen = new byte[sizex];
            fs.Read(bimagen, 0, sizex);
            fs.Close();

            iTextSharp.text.Image image = iTextSharp.text.Image.GetInstance(bimagen);

            // (px, py_fin) is the lower-left corner when y2 lies below y1 on the page.
            image.SetAbsolutePosition( px, py_fin);
            image.ScaleAbsolute( xwidth, ylength );

            document.Add(image);
            // The border lines are 5 units wide (about 1.42 pt) and drawn over the image edges.
            if (box == 'S')
                {
                line(x1,  y1,  x2,  y1, 5, 255, 255, 255);
                line(x1,  y1,  x1,  y2, 5, 255, 255, 255);
                line( x1, y2, x2,  y2, 5, 255, 255, 255);
                line( x2, y2, x2,  y1, 5, 255, 255, 255);
                }
            }
        catch (System.Exception x)
            {
            // Any read or image error is written to standard output and reported as -1.
            System.Console.WriteLine("Img:" + x.ToString());
            return -1;
            }
        return 0;
        }

        /// <summary>
        /// Same placement and scaling as pg_image, but from bytes already in memory, with no border
        /// option.
        /// </summary>
        public int pg_image4(byte[] imagen, int x1, int y1, int x2, int y2, string tipo_i)
        {
            if (abierto != 'S')
                return -1;
            int px, py;
            if (conv_mm_p(x1, y1, out px, out py) < 0)
                return -2;
            int px_fin, py_fin;
            if (conv_mm_p(x2, y2, out px_fin, out py_fin) < 0)
                return -2;
            int xwidth = px_fin - px;
            int ylength = py_fin > py ? py_fin - py : py - py_fin;

            try
            {
                tipo_i = tipo_i.ToLower();
                iTextSharp.text.Image image = iTextSharp.text.Image.GetInstance(imagen);
                image.SetAbsolutePosition(px, py_fin);
                image.ScaleAbsolute(xwidth, ylength);
                document.Add(image);
            }
            catch (System.Exception x)
            {
                System.Console.WriteLine("Img:" + x.ToString());
                return -1;
            }
         
            return 0;
        }
      //barcode comun

      public void new_page()
      {
        // Later drawing lands on the new page through the same cb.
        document.NewPage();
      }

    public int barcode(string tipo,string colord,int x1,int y1,int ancho,int largo,string str)
        {
        // An empty message from barcode2 means success, so it maps to 0; any message maps to -1.
        string ret = barcode2(tipo, colord, x1, y1, ancho, largo, str);
        int ret2 = 0;
        if (ret != "")
            ret2 = -1;
        return ret2;
        }

    /// <summary>
    /// Builds a barcode image and adds it with its lower-left corner at (x1,y1). It returns "" on
    /// success or a message describing the failure.
    /// </summary>
    public string barcode2(string tipo, string colord, int x1, int y1, int ancho, int largo, string str)
        {
        if (abierto != 'S')
            return "Documento NO Abierto";
        iTextSharp.text.Image image = null;
        //validate x1y1
        if (y1 > size_y)
            y1 = (size_y - 1);
        int x2,y2;
        int i9 = conv_mm_p(x1, y1,out x2,out y2);
        if (i9 < 0)
            return "Error convertir UM a MM x1=" + x1 + "  y1=" + y1 + "  i9=" + i9 + "  sizeX=" + size_x + "  sizeY=" + size_y;
        const float d_mm = 3.527777f;
        int ancho_p = (int)(ancho / d_mm);
        int largo_p = (int)(largo / d_mm);
        int red=0,green=0,blue=0;
        // Each supported type parses colord first, so a bad colour is refused before any barcode
        // is built.
        switch (tipo)
            {
            case "QR":
            case "PDF417":
            case "CODE128":
            case "CODE39":
            case "GDE39":
                i9 = conv_color(colord, out red, out green, out blue);
                if (i9 < 0)
                    return "Error Color:" + colord;
                break;
            }
        try
        {
            switch (tipo)
            {
             case "PDF417":
                    iTextSharp.text.pdf.BarcodePdf417 pdf417 = new iTextSharp.text.pdf.BarcodePdf417();
                    // PDF417 text must be 7-bit with no control characters other than LF; a CR is
                    // refused.
                    for(int i=0;i<str.Length;i++)
                    {
                        if(str[i] != '\r' && str[i] != '\n'  && str[i] <' ')
                            return "Texto tiene caracteres extraneos";
                        if(str[i] >= 128)
                            return "Texto tiene caracteres mayores a ASCII 128";
                        if(str[i] == '\r')
                            return "Texto tiene ASCII(13)";
                    }
                    // Each LF becomes CR LF in the encoded data. Bare CR was refused above, so no
                    // pair is doubled.
                    str = str.Replace("\n", "\r\n");
                    System.Text.ASCIIEncoding ascii = new System.Text.ASCIIEncoding();
                    byte[] temp = ascii.GetBytes(str);
                    pdf417.Text = temp;
                   image = pdf417.GetImage();
                    // Width is scaled to 80 percent, and height to 80 times the barcode's YHeight
                    // ratio.
                    image.ScalePercent(80f, 80f * pdf417.YHeight);
                    break;
            case "CODE128":
                    iTextSharp.text.pdf.Barcode128 code128 = new iTextSharp.text.pdf.Barcode128();
                    code128.Code = str;
                    // Bars in the parsed colour on a white background.
                    image = code128.CreateImageWithBarcode(cb, new iTextSharp.text.BaseColor(red, green, blue), new iTextSharp.text.BaseColor(255, 255, 255));
                    break;
                //Un código 39 simple puede representar 36 caracteres (dígitos del 0 al 9 y letras mayúsculas de la A a la Z).
                //Un código 39 ampliado puede representar todos los valores ASCII de 1 a 127.
                case "CODE39":
                    foreach(char c in str)
                        if (c< ' ')
                            return "Text tiene char < blanco";
                    iTextSharp.text.pdf.Barcode39 code39=new iTextSharp.text.pdf.Barcode39();
                    code39.Code = str;
                    code39.StartStopText = false; //sin asteriscos
                    image = code39.CreateImageWithBarcode(cb,new iTextSharp.text.BaseColor(red,green,blue),new iTextSharp.text.BaseColor(255,255,255));
                    break;
                // Same Code 39 as above, but with 36-point bars and a module width 1.8 times the
                // default.
                case "GDE39":
                    foreach (char c in str)
                        if (c < ' ')
                            return "Text tiene char < blanco";
                    iTextSharp.text.pdf.Barcode39 code39x = new iTextSharp.text.pdf.Barcode39();
                    code39x.Code = str;
                    code39x.StartStopText = false; //sin asteriscos
                    code39x.BarHeight = 2.25f * 16f; 
                    code39x.X*=1.8f;
                    image = code39x.CreateImageWithBarcode(cb, new iTextSharp.text.BaseColor(red, green, blue), new iTextSharp.text.BaseColor(255, 255, 255));
                    break;
                case "QR":
                    for (int i = 0; i < str.Length; i++)
                    {
                        
                        // Control characters other than LF are refused, and CR separately, before
                        // LF is expanded to CR LF.
                        if(str[i] != '\r' && str[i] != '\n'  && str[i] <' ')
                            return "Texto tiene caracteres extraneos";
                        if(str[i] == '\r')
                            return "Texto tiene ASCII(13)";
                    }
                    str = str.Replace("\n", "\r\n");
                      
                       // ancho and largo go to the QR encoder as given, without conversion to
                       // points, and no encoding hints are passed.
                       iTextSharp.text.pdf.BarcodeQRCode barcodeQRCode = new iTextSharp.text.pdf.BarcodeQRCode(str, ancho, largo, null);
                      //to generate an image from a barcode
                       image = barcodeQRCode.GetImage();
                    break;
              default:
                    return "Tipo Barra Invalido:" + tipo;
            }//end swtich
            // (x2, y2) now hold the converted point, which becomes the image's lower-left corner.
            image.SetAbsolutePosition(x2, y2);
            document.Add(image);
            }
        catch(System.Exception x)
            {
            // Any library failure comes back as text with the type, the input and the exception.
            return "Img Barcode " + tipo + " str=" + str +  " error=" + x.ToString();
            }
        return "";
        }
    }//END CLASS



}
}
