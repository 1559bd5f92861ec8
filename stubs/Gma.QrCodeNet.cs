// Stand-in for the Gma.QrCodeNet library (QrCode.Net), which no registry serves: only the members
// that lib_jpg calls. The encoding is handed on to the QRCoder package; the image is drawn with
// System.Drawing.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using QRCoder;

namespace Gma.QrCodeNet.Encoding
{
    public enum ErrorCorrectionLevel { M }

    /// <summary>The modules of a code, true for dark, without a quiet zone.</summary>
    public class BitMatrix
    {
        readonly bool[,] m;
        public BitMatrix(bool[,] m) { this.m = m; }
        public int Width { get { return m.GetLength(0); } }
        public bool this[int x, int y] { get { return m[x, y]; } }
    }

    public class QrCode
    {
        public BitMatrix Matrix { get; internal set; }
    }

    public class QrEncoder
    {
        readonly ErrorCorrectionLevel nivel;
        public QrEncoder(ErrorCorrectionLevel nivel) { this.nivel = nivel; }

        public bool TryEncode(string content, out QrCode qrCode)
        {
            qrCode = new QrCode();
            try
            {
                QRCodeGenerator.ECCLevel ecc = (QRCodeGenerator.ECCLevel)Enum.Parse(typeof(QRCodeGenerator.ECCLevel), nivel.ToString());
                QRCodeData data = new QRCodeGenerator().CreateQrCode(content, ecc);
                // QRCoder keeps a four-module quiet zone around the code.
                int borde = 4, n = data.ModuleMatrix.Count - 2 * borde;
                bool[,] m = new bool[n, n];
                for (int y = 0; y < n; y++)
                    for (int x = 0; x < n; x++)
                        m[x, y] = data.ModuleMatrix[y + borde][x + borde];
                qrCode.Matrix = new BitMatrix(m);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}

namespace Gma.QrCodeNet.Encoding.Windows.Render
{
    public enum QuietZoneModules { Zero = 0 }

    /// <summary>A square image of a fixed size in pixels around a quiet zone of so many modules.</summary>
    public class FixedCodeSize
    {
        public int QrCodeWidth { get; private set; }
        public QuietZoneModules QuietZone { get; private set; }
        public FixedCodeSize(int qrCodeWidth, QuietZoneModules quietZone)
        {
            QrCodeWidth = qrCodeWidth;
            QuietZone = quietZone;
        }
    }

    public class GraphicsRenderer
    {
        readonly FixedCodeSize size;
        readonly Brush dark, light;

        public GraphicsRenderer(FixedCodeSize size, Brush darkBrush, Brush lightBrush)
        {
            this.size = size;
            dark = darkBrush;
            light = lightBrush;
        }

        public void WriteToStream(BitMatrix matrix, ImageFormat format, Stream stream)
        {
            int px = size.QrCodeWidth, modulos = matrix.Width + 2 * (int)size.QuietZone;
            float lado = (float)px / modulos;
            using (Bitmap bmp = new Bitmap(px, px))
            {
                using (Graphics g = Graphics.FromImage(bmp))
                {
                    g.FillRectangle(light, 0, 0, px, px);
                    for (int y = 0; y < matrix.Width; y++)
                        for (int x = 0; x < matrix.Width; x++)
                            if (matrix[x, y])
                                g.FillRectangle(dark, (x + (int)size.QuietZone) * lado, (y + (int)size.QuietZone) * lado, lado, lado);
                }
                bmp.Save(stream, format);
            }
        }
    }
}
