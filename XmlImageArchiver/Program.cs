/*
 * Reads the file named by the first command-line argument, decodes its bytes as UTF-8 and passes
 * that text to gen_cbb_arch along with a target path made of the input path plus ".jpg". Any
 * non-empty string it returns is printed, and all output goes to the console.
 */
using System;

public class XmlImageArchiver
    {
        public static void Main(string[] args)
            {
                if (args.Length < 1)
                    {
                        System.Console.WriteLine(" XmlTimbrado");
                    }
else
                    {
                        string pathXML = args[0];
                        if (!System.IO.File.Exists(pathXML))
                            {
                                System.Console.WriteLine("no hay archivo=" + pathXML);
                            }
else
                            {
                                String r = "";
                                String xmlText = "";
                                byte[] bx;
                                bx = lib_r.R.file_bytes(pathXML);
                                // When the first byte is not '<', the byte at index 3 is checked,
                                // and quita_BOM is applied before decoding either way; a missing
                                // '<' there only logs a message and processing continues.
                                if ((bx[0] != '<'))
                                    {
                                        if ((bx[3] != '<'))
                                        {
                                        LogMessage("NO es XML");
                                        }
                                        bx = lib_r.R.quita_BOM(bx);
                                    }

                                xmlText = System.Text.Encoding.UTF8.GetString(bx);
                                r = sellaTimbra40.Clases.lib_jpg.jpg33.gen_cbb_arch(pathXML + ".jpg", xmlText);
                                // An empty return is treated as nothing to report.
                                if ((r != ""))
                                    {
                                        LogMessage(r);
                                    }
                            }
                    }
            }

        public static void LogMessage(string s)
            {
                System.Console.WriteLine(s);
            }
    }
