/*
 * Command-line tool that cancels a list of UUIDs one at a time and saves the outcome of each. Main
 * checks the arguments and input files, base64-encodes the key and certificate once, then reads
 * the list as UUID|Motivo|UUIDRelacionada lines and calls cte_canc.cancelarPorUUIDconCSD for each
 * entry. A success with a receipt writes CANC_<uuid>.xml and CANC_<uuid>.pdf, and a
 * CANC_<uuid>.sat status file records the outcome, all under the optional directory. Every message
 * goes through log.
 */
using System;
using System.IO;
using System.Text;


namespace CancelarListaNomina
{
    class Program
    {

        static void Main(string[] args)
        {
            // Seven arguments are required; the eighth, an output directory, is optional, and
            // further arguments are ignored.
            if (args.Length < 7)
            {
                log("Uso:  CancelarListaNomina33.exe  user_ws  pwd_ws  rfcEmisor  archivo_lista_uuid  archivo_key  archivo_cer  pwd_key  [dir]");
                return;
            }                        
            string archivoPruebas = "pruebas.cfg";
            string erMsg = "";
            string user_ws = args[0].Trim().ToUpper();
            string pwd_ws = args[1].Trim();                       
            string rfcEmisor = args[2].Trim().ToUpper();
            string archivoRFCs = args[3].Trim();                        
            string archivoKey = args[4].Trim();
            string archivoCer = args[5].Trim();
            string pwdKey = args[6].Trim();   
            string dir1 = "";            
            if (args.Length >= 8)
            {                
                // Without an eighth argument dir1 stays empty and every output file is written to
                // the working directory.
                dir1 = args[7].Trim() + "/";                
                if (!Directory.Exists(dir1))
                {
                    log("Directorio: " + dir1 + "  no existe");
                    return;
                }
            }
            if (user_ws.Length < 12)
            {
                log("Usuario Web Service  invalido");
                return;
            }
            if (pwd_ws=="")
            {
                log("Password del WebService vacio");
                return;
            }
            if (!lib_r.R.valida_RFC(rfcEmisor))
            {
                log("RFC invalido " + rfcEmisor);
                return;
            }
            if (!File.Exists(archivoRFCs))
            {
                log("Archivo con Lista de UUID no exise " + archivoRFCs);
                return;
            }
            if (pwdKey=="")
            {
                log("Password invalido");
                return;
            }            
            if (!File.Exists(archivoKey))
            {
                log("Archivo  " + archivoKey + " no existe");
                return;
            }
            if (!File.Exists(archivoCer))
            {
                log("Archivo  " + archivoCer + " no existe");
                return;
            }
            byte[] key = lib_r.R.file_bytes(archivoKey);
            if (key == null || key.Length==0)
            {
                log("Archivo " + archivoKey + " vacio");
                return;
            }

            byte[] cer = lib_r.R.file_bytes(archivoCer);
            if (cer == null || cer.Length == 0)
            {
                log("Archivo " + archivoCer + " vacio");
                return;                
            }            
            string tsPP= lib_r.R.fecha_xml(DateTime.Now);
            string txt = lib_r.R.lee_arch_ut8(archivoRFCs);
            if (txt == "")
            {
                log("Archivo " + archivoRFCs + "  esta vacio");
                return;
            }
            // Carriage returns are removed so lists with Windows line endings split cleanly on \n.
            txt = txt.Replace("\r", "");
            string[] rfcs = txt.Split('\n');
            if (rfcs.Length == 0)
            {
                log("Archivo " + archivoRFCs + "  no tiene lista de UUID");
                return;
            }
            log("RFC=" + rfcEmisor);
                        
            string b64Key = Convert.ToBase64String(key);
            string b64Cer = Convert.ToBase64String(cer);
            string msg1 = "";
            string archivoPrb = "";
            string tipoServ = "";
            string resp="3\nError";
            int codigo=0;
            byte[] sat1=null;
            byte[] pdfB=null;
            foreach (string uuidLR in rfcs)
            {
                string[] datos = uuidLR.Split('|');
                

                for (int i = 0; i < datos.Length; i++)
                { datos[i] = datos[i].Trim(); }

                // A short line stops the whole loop, not just this entry, so a blank line,
                // including the empty entry after a final newline, ends processing there.
                if (datos.Length < 3)
                {
                    log("Faltan Datos El formato del txt debe ser el siguiente   UUID|Motivo|UUIDRelacionada");
                    break;
                }
                string uuid = datos[0];
                string motivo = datos[1];
                string uuidRel = datos[2];
                log("UUID=" + uuid);
                // A UUID shorter than 36 characters is skipped after being logged and gets no
                // status file.
                if (uuid.Length < 36)
                {
                    continue;
                }
                //---inicia cancelacion ---
                if (!File.Exists(archivoPruebas))
                {
                    tipoServ = "cancela";
                }
                else {
                    tipoServ = "pruebas";
                }

                // pruebas.cfg is looked up in the working directory for each entry, and its
                // presence sends the request to the pruebas host; emails, receiver RFC and total
                // are empty so they are left out of the request, while tipoC is always N.
                CancelarListaNomina.Clases.cte_canc.cancelarPorUUIDconCSD("cfdi",
                    user_ws,
                    pwd_ws,
                    rfcEmisor,
                    uuid, 
                    pwdKey,
                    b64Key,
                    b64Cer,
                    "",
                    "",
                    "",
                    "",
                    "N",
                    motivo,
                    uuidRel,
                     tipoServ,
                    out codigo,
                    out msg1,
                    out archivoPrb);
                
                log(uuid + "  codigo=" + codigo.ToString() + "  " + msg1 + "\n");
                // Success needs both code 0 and a non-empty receipt; resp lives outside the loop,
                // but both branches set it, so the .sat file always reflects the current entry.
                if (codigo == 0 && archivoPrb != "")
                {
                    resp = "1\nOK";
                    string archivoGrab = dir1 + "CANC_" + uuid + ".xml";
                    // Each output file is deleted first if it exists, so lib_r.R.saveFile5
                    // receives a path with no file on it.
                    if (File.Exists(archivoGrab))
                    {
                        File.Delete(archivoGrab);
                    }
                    sat1 = Encoding.UTF8.GetBytes(archivoPrb);
                    erMsg = lib_r.R.saveFile5(archivoGrab, sat1);
                    if (erMsg != "")
                    {
                        log("\nError Grabar archivo Acuse XML de cancelacion " + archivoGrab + "  " + erMsg + "\n");
                        // This continue and the two PDF failures below skip the .sat file for this
                        // entry, while a failed PDF save still falls through to it.
                        continue;
                    }
                    try
                    {
                        erMsg = lib_canc3.CAN3.canc_pdf(archivoPrb, out pdfB, null, false);
                    }
                    catch (Exception exPDF)
                    {
                        log("Error generar PDF : " + exPDF.ToString());
                        continue;
                    }
                    // A non-empty message, a null pdfB or an empty pdfB from canc_pdf all count as
                    // failure.
                    if (erMsg != "" || pdfB == null || pdfB.Length == 0)
                    {
                        log("Error generar PDF 114: " + erMsg);
                        continue;
                    }
                    string arcPDF = dir1 + "CANC_" + uuid + ".pdf";
                    if (File.Exists(arcPDF))
                    {
                        File.Delete(arcPDF);
                    }
                    erMsg = lib_r.R.saveFile5(arcPDF, pdfB);
                    
                    if (erMsg != "")
                    {                            
                        log("\nError Grabar archivo PDF " + arcPDF + "\n");
                    }


                }
                else
                {                        
                    // When the service returned neither a message nor a receipt, the status file
                    // still gets a reason, for example "3\nAcuse vacio".
                    if (msg1 == "" && archivoPrb == "")
                    {
                        msg1 = "Acuse vacio";
                    }
                    resp = "3\n" + msg1;
                }
                string archivo1 = "";
                //Archivo1
                archivo1 = dir1 + "CANC_" + uuid + ".sat";
                if (File.Exists(archivo1))
                {
                    File.Delete(archivo1);
                }
                // The status file starts with 1 on success or 3 on failure, then a newline and OK
                // or the message.
                sat1 = Encoding.UTF8.GetBytes(resp);
                erMsg = lib_r.R.saveFile5(archivo1, sat1);
                
            }
        }
        /// <summary>
        /// Writes s to the console, then passes it to lib_q.Q.appendfile2 for
        /// logCancelaListaNomina33.txt, prefixed with lib_q.Q.editf's result and three spaces and
        /// ended with a newline.
        /// </summary>
        public static void log(string s)
        {
            Console.WriteLine(s);
            lib_q.Q.appendfile2("logCancelaListaNomina33.txt", lib_q.Q.editf("aaaa-mm-dd h:mm:ss") + "   " + s + "\n");
        }
    }
}
