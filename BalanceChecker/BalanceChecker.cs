/*
 * Reads a user and password from the command line and asks wsV5.getSaldo for a balance. On success
 * it passes the balance as UTF-8 text to R.saveFile5 under the name usr + ".saldo". Progress,
 * errors and elapsed seconds go to the console.
 */
using System;

using System.IO;

using lib_wsV5;

using lib_r;

public class BalanceChecker {

  public static void Main (string[] args) {
    if (args.Length >= 2) {
      try {
        DateTime ahora = DateTime.Now;
        String archivo_ack = "";
        String usr = args[0], pwd = args[1];
        int ret = 0, saldo = 0;
        String msg = "";
        log ("usr=" + usr);
        wsV5.getSaldo (usr, pwd, out ret, out msg, out saldo);
        log (ret + "  " + msg + "  saldo=" + saldo);
        String nombre_f = usr + ".saldo";
        // The old balance file is deleted before ret is checked, so a nonzero ret leaves no file
        // behind.
        if (File.Exists (nombre_f)) {
          File.Delete (nombre_f);
        }
        if (ret != 0) {
          return;
        }
        archivo_ack = R.saveFile5 (nombre_f, System.Text.Encoding.UTF8.GetBytes (saldo.ToString ()));
        System.TimeSpan span = DateTime.Now.Subtract (ahora);
        decimal tardo = (decimal)span.TotalSeconds;
        log ("Tardo= " + tardo);

      }
      catch (Exception e) {
        log ("Error " + e.ToString ());
      }
    }
    else {
      log ("Uso:  cd_saldo  rfc  pwd  ");
    }
  }
  public static void log (string s) {
    System.Console.WriteLine (s);
  }
}
