// Stand-in for iTextSharp 5's BarcodeQRCode, which the served 4.1.6 port (iTextSharp.LGPLv2.Core)
// lacks: only the constructor and GetImage that Pdf_itext.barcode2 calls. The code is encoded by
// the QRCoder package and handed to the port as a raw greyscale image.
using System.Collections;
using QRCoder;

namespace iTextSharp.text.pdf
{
    public class BarcodeQRCode
    {
        readonly bool[,] modulos;
        readonly int ancho, alto;

        /// <summary>The code of the text, scaled to fit width x height pixels with a four-module quiet zone.</summary>
        public BarcodeQRCode(string content, int width, int height, IDictionary hints)
        {
            QRCodeData data = new QRCodeGenerator().CreateQrCode(content, QRCodeGenerator.ECCLevel.L, true);
            int n = data.ModuleMatrix.Count;
            modulos = new bool[n, n];
            for (int y = 0; y < n; y++)
                for (int x = 0; x < n; x++)
                    modulos[x, y] = data.ModuleMatrix[y][x];
            ancho = width < n ? n : width;
            alto = height < n ? n : height;
        }

        public Image GetImage()
        {
            int n = modulos.GetLength(0), lado = System.Math.Min(ancho, alto) / n;
            int x0 = (ancho - n * lado) / 2, y0 = (alto - n * lado) / 2;
            byte[] pix = new byte[ancho * alto];
            for (int i = 0; i < pix.Length; i++) pix[i] = 255;
            for (int y = 0; y < n * lado; y++)
                for (int x = 0; x < n * lado; x++)
                    if (modulos[x / lado, y / lado]) pix[(y0 + y) * ancho + x0 + x] = 0;
            return Image.GetInstance(ancho, alto, 1, 8, pix);
        }
    }
}
