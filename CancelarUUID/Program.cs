/*
 * Command-line tool that cancels one document by UUID. Main reads and checks the positional
 * arguments, loads the key and certificate files, Base64-encodes them and calls
 * cte_canc.cancelarPorUUIDconCSD. On a non-zero code it writes the code and message to
 * CANC_<uuid>.sat in the output directory. On success with a non-empty acuse it saves the acuse as
 * CANC_<uuid>.xml, then renders it with CAN3.canc_pdf into CANC_<uuid>.pdf. Every message goes
 * through log, which prints it and appends a timestamped line to a log file.
 */
using System;
using System.Text;
using lib_r;
using lib_q;
using System.IO;
using CancelarUUID.Clases;
using lib_canc3;
//
//  Cancelacion simple 
//
namespace CancelarUUID
{
    class Program
    {

        static void Main(string[] args)
        {


            // At least 14 arguments are required; the fifteenth, the output directory, is the only
            // one that may be left out.
            if (args.Length < 14)
            {
                log("Uso:  CancelaPorUUID.exe  tipo(cfdi/reten)  user-ws  pwd_ws  rfcEmisor  uuid  pwd_key  archivo_Key  archivoCer  motivo  uuidRel  emailE  [rfcR]  [total]  [tipoC]  [dir]");
                return;
            }


            string script = "pruebas.cfg";
            string msgErr = "";

            // Parametros
            string tipo1 = args[0].Trim();
            // The user, RFC and UUID are upper-cased, so the checks and the output file names
            // below all see a single case.
            string usr_ws = args[1].Trim().ToUpper();
            string pass1 = args[2].Trim();
            string rfcE = args[3].Trim().ToUpper();
            string uuid = args[4].Trim().ToUpper();
            string pwd_key = args[5].Trim();
            string archKey = args[6].Trim();
            string archCer = args[7].Trim();
            string motivo = args[8].Trim();
            // uuidRel is not trimmed; the literal NO means no related UUID and is replaced by an
            // empty string further down.
            string uuidRel = args[9];
            string emailE = args[10].Trim();
            string rfcR = "";
            string total = "";
            string tipoC = "";
            string dir1 = "";

            if (args.Length >= 12)
            {
                rfcR = args[11];
            }

            if (args.Length>=13)
            {
                total = args[12];
            }
            if (args.Length>=14)
            {
                tipoC = args[13];
            }

            // Without a fifteenth argument, output files go to the current working directory.
            dir1 = Directory.GetCurrentDirectory() + "/";
            if (args.Length >= 15)
            {
                // A slash is appended so that file names can be concatenated directly; the
                // directory must already exist.
                dir1 = args[14].Trim() + "/";
                if (dir1.Trim() == "/")
                {
                    dir1 = "";
                }

                if (!Directory.Exists(dir1))
                {
                    log("Directorio: " + dir1 + "  no existe");
                    return;
                }

            }

            // Revision de parametros

            if (!R.valida_email(emailE))
            {
                log("email invalido: " + emailE); 
                return;
            }



            // Only a lower bound is checked here; cancelarPorUUIDconCSD also rejects names longer
            // than 13 characters.
            if (usr_ws.Length < 12)
            {
                log("Usuario Web Service  invalido");
                return;
            }
            if (pass1 == "")
            {
                log("Password del WebService vacio");
                return;
            }
            if (!R.valida_RFC(rfcE))
            {
                log("RFCE invalido");
                return;
            }

            if (!R.valida_uuid(uuid))
            {
                log("UUID invalida");
                return;
            }
            if (pwd_key == "")
            {
                log("Password invalido");
                return;

            }
            if (!File.Exists(archKey))
            {
                log("Archivo  " + archKey + " no existe");
                return;
            }

            if (!File.Exists(archCer))
            {
                log("Archivo  " + archCer + " no existe");
                return;
            }

            if (rfcR != "")
            {
                if (!R.valida_RFC(rfcR))
                {
                    log("RFCR invalido");
                    return;
                }
            }

            // Any value other than the exact, case-sensitive NO must pass R.valida_uuid.
            if (uuidRel != "NO")
            {
                if (!R.valida_uuid(uuidRel))
                {
                    log("uuid Relacionada ");
                    return;
                }
            }
            if (uuidRel == "NO")
            {
                uuidRel = "";
            }


            
            // The files exist at this point, but a null or zero-length read still stops the run
            // before anything is sent.
            byte[] kb = R.file_bytes(archKey);
            if (kb == null || kb.Length==0)
            {
                log("Archivo " + archKey  + " vacio");
                return;
            }
            byte[] cb = R.file_bytes(archCer);
            if (cb == null || cb.Length == 0)
            {
                log("Archivo " + archCer + " vacio");
                return;
            }




            string fecf = "";
            fecf = R.fecha_xml(DateTime.Now);

            log("RFC=" + rfcE + "  UUID=" + uuid + "   arch-Key=" + archKey  + "\tarchCer=" + archCer + "  email=" + emailE + "  dir=" + dir1 + " rfcr=" + rfcR + "  total=" + total + " tipoC=" + tipoC);


            // The binary key and certificate are sent as Base64 text so that each fits on one
            // KEY=VALUE line of the request body.
            string kbb = Convert.ToBase64String(kb);
            string cbb = Convert.ToBase64String(cb);



            string acuse = "";
            string ss = "";
            int rr = 0;

            // Only the existence of pruebas.cfg in the working directory matters, not its
            // contents: it switches the host label from cancela to pruebas.
            if (!File.Exists(script))
            {
                script = "cancela";
            }
            else
            {
                script = "pruebas";
            }

            
            // The receiver email is always passed empty, so no EMAILR line is sent; script is
            // passed as host2.
            cte_canc.cancelarPorUUIDconCSD(tipo1, usr_ws, pass1, rfcE, uuid, pwd_key, kbb, cbb, emailE, "", rfcR, total, tipoC, motivo, uuidRel, script, out rr, out ss, out acuse);

            log("codigo=" + rr.ToString() + "  " + ss + "\n");
            log("acuse=\n" + acuse + "\n");

            byte[] bb = null;
            // A non-zero code produces only the .sat file, with the code on its first line and the
            // message on its second.
            if (rr != 0)
            {
                msgErr = rr.ToString() + "\n" + ss + "\n";
                bb = Encoding.UTF8.GetBytes(msgErr);
                string archS = dir1 + "CANC_" + uuid + ".sat";

                // Any existing file with the same name is deleted first, so the directory holds
                // only the latest result for this UUID.
                if (File.Exists(archS))
                {
                    File.Delete(archS);
                }

                msgErr = R.saveFile5(archS, bb);

                if (msgErr != "")
                {
                    log("\nError Grabar archivo .SAT cancelacion " + archS + "  " + msgErr + "\n");
                }

            }
            else
            {

                // Success with an empty acuse leaves no output files.
                if (acuse == "")
                {
                    return;
                }


                string arch2 = dir1 + "CANC_" + uuid + ".xml";

                if (File.Exists(arch2))
                {
                    File.Delete(arch2);
                }

                bb = Encoding.UTF8.GetBytes(acuse);
                msgErr = R.saveFile5(arch2, bb);

                if (msgErr != "")
                {
                    log("\nError Grabar archivo Acuse XML de cancelacion " + arch2 + "  " + msgErr + "\n");
                }
                else 
                {
                    byte[] pb = null;

                    // The PDF is attempted only after the XML was saved; an exception is logged
                    // and ends the run, and the XML stays in place.
                    try
                    {
                        msgErr = CAN3.canc_pdf(acuse, out pb, null, false);
                    }
                    catch (Exception x1)
                    {
                        log("Error generar PDF : " + x1.ToString());
                        return;
                    }

                    // The PDF is written only when canc_pdf returns an empty message and non-empty
                    // bytes; otherwise its message is logged.
                    if (msgErr == "" && pb != null && pb.Length > 0)
                    {
                        string arch3 = dir1 + "CANC_" + uuid + ".pdf";
                        if (File.Exists(arch3))
                        {
                            File.Delete(arch3);
                        }

                        msgErr = R.saveFile5(arch3, pb);
                        if (msgErr != "")
                        {
                            log("\nError Grabar archivo PDF " + arch3 + "\n");
                        }
                    }
                    else
                    {
                        log("Error generar PDF 114: " + msgErr);
                    }


                }


            }

        }

        /// <summary>
        /// Every message is printed and also appended to logCancelarPorUUID.txt, a relative path,
        /// after a timestamp prefix built by Q.editf.
        /// </summary>
        public static void log(string s)
        {
            Console.WriteLine(s);
            Q.appendfile2("logCancelarPorUUID.txt", Q.editf("aaaa-mm-dd h:mm:ss") + "   " + s + "\n");
        }



    }
}
