using System.Diagnostics;

/// <summary>The text of a PDF (pdftotext) and the text of a QR image (zbarimg).</summary>
public static class Pdf
{
    static string Tool(string exe, string args)
    {
        var psi = new ProcessStartInfo(exe, args) { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true };
        using (var p = Process.Start(psi))
        {
            string o = p.StandardOutput.ReadToEnd();
            p.WaitForExit();
            return o;
        }
    }

    public static string Text(string pdf) => Tool("pdftotext", "-layout \"" + pdf + "\" -");

    public static string Qr(string image) => Tool("zbarimg", "-q --raw \"" + image + "\"").Trim();
}
