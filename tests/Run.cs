using System;
using System.Diagnostics;
using System.IO;

/// <summary>Runs the built programs of out/ under Mono in a folder of their own, as a user does.</summary>
public static class Run
{
    public static readonly string Root = FindRoot();
    public static readonly string Out = Path.Combine(Root, "out");

    static string FindRoot()
    {
        string d = AppDomain.CurrentDomain.BaseDirectory;
        while (d != null && !File.Exists(Path.Combine(d, "Enterprise.sln"))) d = Path.GetDirectoryName(d);
        return d;
    }

    /// <summary>A new empty working folder.</summary>
    public static string Dir()
    {
        string d = Path.Combine(Path.GetTempPath(), "eftest_" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(d);
        return d;
    }

    /// <summary>mono out/exe args... in the folder; gives what it printed.</summary>
    public static string Exe(string dir, string exe, params string[] args)
    {
        var psi = new ProcessStartInfo("mono") { WorkingDirectory = dir, UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true };
        string a = "\"" + Path.Combine(Out, exe) + "\"";
        foreach (string s in args) a += " \"" + s + "\"";
        psi.Arguments = a;
        using (var p = Process.Start(psi))
        {
            string o = p.StandardOutput.ReadToEnd() + p.StandardError.ReadToEnd();
            p.WaitForExit();
            return o;
        }
    }
}
