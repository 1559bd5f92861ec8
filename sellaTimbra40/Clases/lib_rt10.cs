using System;
using System.Text;
using System.Xml;

namespace sellaTimbra40.Clases
{
    public class lib_rt10
    {
        public class eRetencion
            {
            public int id = 0;
            public string emp_id = "";
            public string version = "1.0";
            public string folio = "";
            public DateTime fecha = new DateTime(1900, 1, 1);
            public string clave = "";
            public string desc = "";
            public string emisor_rfc = "";
            public string emisor_nom = "";
            public string emisor_curp = "";
            public string receptor_nacionalidad = "Nacional";
            public string receptor_rfc = "";
            public string receptor_nom = "";
            public string receptor_curp = "";
            public int mes_ini = 0;
            public int mes_fin = 0;
            public int anio = 2015;
            public decimal monto_op = 0;
            public decimal monto_grav = 0;
            public decimal monto_exento = 0;
            public decimal monto_reten = 0;
            public string tipo_comple = "";
            public string complemento = "";

            ///======================================
            public class eImpRetenidos
                {
                public decimal BaseRet = 0;
                public string Impuesto = "";
                public decimal montoRet = 0;
                public string TipoPagoRet = "";
                }
            public System.Collections.Generic.List<eImpRetenidos> lImpRetenido = new System.Collections.Generic.List<eImpRetenidos>();

            //================== Salida del TImbrado ==============
            public string cert = "";
            public string num_cert = "";
            public string sello_orig = "";
            public string uuid = "";
            public DateTime fecha_sat = new DateTime(1900, 1, 1);
            public string hash = "";
            public string serie_sat = "";
            public string sello_sat = "";
            public string user = "";
            public string status = "N";
            public string ip = "";
            //===== COMPLEMENTO NodoComple
            public lib_rtComple.RC.eDividendo dividendo = null;
            public lib_rtComple.RC.ePagoExtranjero pagoExt = null;
            public lib_rtComple.RC.eFideicomiso fideicom = null;
            public lib_rtComple.RC.eArrenda arrenda = null;
            public lib_rtComple.RC.eAcciones acciones = null;
            public lib_rtComple.RC.eIntereses intereses = null;
            public lib_rtComple.RC.eInteresHipotecario interesHipo = null;
            public lib_rtComple.RC.eDerivados derivados = null;
            public lib_rtComple.RC.eRetiro retiro = null;
            public lib_rtComple.RC.ePremios premios = null;
            public lib_rtComple.RC.eSectorFin sectorF = null;

            public static string lee_xml(lib_rt10.eRetencion c, string emp_id, string user, string buf)
                {
                try
                    {
                    if (buf == "")
                        {
                        return " Archivo XML vacio";
                        }

                    //====== Validar si xml es retencion    
                    string xsi = lib_r.R.get_xml(buf, "xmlns:xsi");
                    string retePa = lib_r.R.get_xml(buf, "xmlns:retenciones");

                    if (xsi != "http://www.w3.org/2001/XMLSchema-instance")
                        {
                        return "XSI Invalido " + xsi;
                        }
                    if (retePa != "http://www.sat.gob.mx/esquemas/retencionpago/2")
                        {
                        return "Namesapce invalido " + retePa;
                        }


                    //=== validar datos
                    XmlDocument xml = new XmlDocument();
                    // With no resolver, external entities and DTD references in the input are not
                    // fetched while loading.
                    xml.XmlResolver = null;
                    xml.LoadXml(buf);
                    XmlNamespaceManager ns = new XmlNamespaceManager(xml.NameTable);

                    //=== busca nodo raiz Retenciones
                    ns.AddNamespace("retenciones", "http://www.sat.gob.mx/esquemas/retencionpago/2");
                    ns.AddNamespace("tfd", "http://www.sat.gob.mx/TimbreFiscalDigital");
                    ns.AddNamespace("enajenaciondeacciones", "http://www.sat.gob.mx/esquemas/retencionpago/1/enajenaciondeacciones");
                    ns.AddNamespace("dividendos", "http://www.sat.gob.mx/esquemas/retencionpago/1/dividendos");
                    ns.AddNamespace("intereses", "http://www.sat.gob.mx/esquemas/retencionpago/1/intereses");
                    ns.AddNamespace("arrendamientoenfideicomiso", "http://www.sat.gob.mx/esquemas/retencionpago/1/arrendamientoenfideicomiso");
                    ns.AddNamespace("pagosaextranjeros", "http://www.sat.gob.mx/esquemas/retencionpago/1/pagosaextranjeros");
                    ns.AddNamespace("premios", "http://www.sat.gob.mx/esquemas/retencionpago/1/premios");
                    ns.AddNamespace("fideicomisonoempresarial", "http://www.sat.gob.mx/esquemas/retencionpago/1/fideicomisonoempresarial");
                    ns.AddNamespace("planesderetiro", "http://www.sat.gob.mx/esquemas/retencionpago/1/planesderetiro");
                    ns.AddNamespace("intereseshipotecarios", "http://www.sat.gob.mx/esquemas/retencionpago/1/intereseshipotecarios");
                    ns.AddNamespace("operacionesconderivados", "http://www.sat.gob.mx/esquemas/retencionpago/1/operacionesconderivados");
                    ns.AddNamespace("sectorfinanciero", "http://www.sat.gob.mx/esquemas/retencionpago/1/sectorfinanciero");

                    string buf2 = "";
                    // The company and user are set on the object before any validation, so they
                    // stay set even when reading stops with an error partway through.
                    c.emp_id = emp_id;
                    c.user = user;
                    XmlNode n1 = xml.SelectSingleNode("/retenciones:Retenciones", ns);
                    if (n1 == null)
                        {
                        return "No hay Nodo retenciones:Retenciones";
                        }

                    //=== Validaciones
                    c.version = lib_r.R.xml4("Version", n1);
                    // Only version "2.0" is accepted; any other value, including a missing
                    // attribute, ends reading here.
                    if (c.version != "2.0")
                        {
                        return "version invalida " + c.version;
                        }

                    string sl = lib_r.R.get_xml(buf, "xsi:schemaLocation");
                    if (!sl.Contains("retencionpagov2.xsd"))
                        {
                        return "Schema Location Invalido " + sl;
                        }

                    c.folio = lib_r.R.xml4("FolioInt", n1).Trim();
                    // A '|' is rejected in folio, RFC, names and tax ID, since that character
                    // separates fields in the pipe-delimited text these values go into.
                    if (c.folio.Contains("|"))
                        { return "Folio tiene |"; }

                    buf2 = lib_r.R.xml4("FechaExp", n1).Trim();
                    if (buf2 == "")
                        {
                        return "No viene Fecha";
                        }
                    try
                        {
                        // TryParse does not throw on bad input; it leaves the date at
                        // DateTime.MinValue (year 1), which the year 1900 check does not catch, so
                        // the year < 2014 check is what rejects an unparseable date.
                        DateTime.TryParse(buf2, out c.fecha);
                        }
                    catch (Exception)
                        {
                        return "Fecha Retencion invalida: " + buf2;
                        }
                    if (c.fecha.Year == 1900)
                        {
                        return "Fecha Retencion Invalida: " + buf2;
                        }
                    // The cutoff is year 2014 while the message says 2015, so a 2014 date still
                    // passes.
                    if (c.fecha.Year < 2014)
                        {
                        return "Fecha Retencion antes 2015 " + c.fecha.ToString();
                        }

                    c.num_cert = lib_r.R.xml4("NoCertificado", n1);
                    c.sello_orig = lib_r.R.xml4("Sello", n1);
                    c.cert = lib_r.R.xml4("Cert", n1);

                    c.clave = lib_r.R.xml4("CveRetenc", n1);
                    c.desc = lib_r.R.xml4("DescRetenc", n1);

                    //======================= Emisor
                    XmlNode n2 = n1.SelectSingleNode("./retenciones:Emisor", ns);
                    if (n2 == null)
                        {
                        return "NO hay Emisor";
                        }
                    c.emisor_rfc = lib_r.R.xml4("RfcE", n2).Trim().ToUpper();
                    if (c.emisor_rfc == "")
                        {
                        return "No hay RFC  Emisor";
                        }

                    if (c.emisor_rfc.Contains("|"))
                        { return "RFC Emisor tiene |"; }

                    if (!lib_r.R.valida_RFC(c.emisor_rfc))
                        {
                        return "RFC Emisor invalido";
                        }

                    c.emisor_nom = lib_r.R.xml4("NomDenRazSocE", n2);
                    if (c.emisor_nom.Contains("|"))
                        { return "Nombre Emisor tiene |"; }

                    // ====== CURP Emisor
                    c.emisor_curp = lib_r.R.xml4("CURPE", n2);
                    // CURP is optional; it is only validated when present.
                    if (c.emisor_curp != "")
                        {
                        if (!lib_r.R.valida_CURP(c.emisor_curp))
                            {
                            return "CURP Emisor Invalida";
                            }
                        }

                    //======================= Receptor
                    XmlNode n3 = n1.SelectSingleNode("./retenciones:Receptor", ns);
                    if (n3 == null)
                        {
                        return "NO hay Receptor";
                        }


                    c.receptor_nacionalidad = lib_r.R.xml4("NacionalidadR", n3).Trim();

                    // The nationality value decides which child node is read: "Nacional" needs a
                    // valid RFC, "Extranjero" takes a free-text tax ID; anything else ends
                    // reading.
                    if (c.receptor_nacionalidad == "Nacional")
                        {
                        XmlNode n4 = n3.SelectSingleNode("./retenciones:Nacional", ns);
                        if (n4 == null)
                            {
                            return "Error no hay nodo nacional";
                            }
                        //================ RFC receptor
                        c.receptor_rfc = lib_r.R.xml4("RfcR", n4).ToUpper();
                        if (!lib_r.R.valida_RFC(c.receptor_rfc))
                            {
                            return "RFC Receptor invalido " + c.receptor_rfc;
                            }

                        //===================Nombre
                        c.receptor_nom = lib_r.R.xml4("NomDenRazSocR", n4).Trim();
                        if (c.receptor_nom.Contains("|"))
                            { return "Nombre Receptor tiene |"; }

                        //================ CURP
                        c.receptor_curp = lib_r.R.xml4("CURPR", n4).Trim();
                        if (c.receptor_curp != "")
                            {
                            if (!lib_r.R.valida_CURP(c.receptor_curp))
                                {
                                return "CURP Receptor Invalida";
                                }
                            }
                        }
                    else if (c.receptor_nacionalidad == "Extranjero")
                        {
                        XmlNode n4 = n3.SelectSingleNode("./retenciones:Extranjero", ns);
                        if (n4 == null)
                            {
                            return "NO hay Nodo Extranjero";
                            }

                        //======================== TaxID
                        c.receptor_rfc = lib_r.R.xml4("NumRegIdTrib", n4).ToUpper();
                        if (c.receptor_rfc.Contains("|"))
                            { return "TaxId Extranjero contiene |"; }

                        //====================== Nombre
                        c.receptor_nom = lib_r.R.xml4("NomDenRazSocR", n4);
                        if (c.receptor_nom == "")
                            { return "Nombre receptor Extranjero vacio"; }
                        if (c.receptor_nom.Contains("|"))
                            { return "Nombre Extranjero contiene |"; }
                        }
                    else
                        {
                            return "Tipo Nacionalidad del Receptor Invalido: " + c.receptor_nacionalidad;
                        }

                    //===============Periodo
                    XmlNode n5 = n1.SelectSingleNode("./retenciones:Periodo", ns);
                    if (n5 == null)
                        { return "NO hay Nodo Periodo"; }

                    // Month and year are taken as given, with no range check, so out-of-range or
                    // non-numeric values reach the object unchanged apart from what toi does.
                    c.mes_ini = lib_q.Q.toi(lib_r.R.xml4("MesIni", n5)); ;
                    c.mes_fin = lib_q.Q.toi(lib_r.R.xml4("MesFin", n5)); ;
                    c.anio = lib_q.Q.toi(lib_r.R.xml4("Ejercicio", n5));

                    //============ Totales
                    XmlNode n6 = n1.SelectSingleNode("./retenciones:Totales", ns);
                    if (n6 == null)
                        { return "NO hay Nodo Totales"; }
                    c.monto_op = lib_q.Q.tod(lib_r.R.xml4("MontoTotOperacion", n6));
                    c.monto_grav = lib_q.Q.tod(lib_r.R.xml4("MontoTotGrav", n6));
                    c.monto_exento = lib_q.Q.tod(lib_r.R.xml4("MontoTotExent", n6));
                    c.monto_reten = lib_q.Q.tod(lib_r.R.xml4("MontoTotRet", n6));

                    // ========= Nodos ImpRetenidos
                    XmlNodeList nn = xml.SelectNodes("//retenciones:ImpRetenidos", ns);
                    int cont = 0;
                    foreach (XmlNode n in nn)
                        {
                        cont++;
                        eImpRetenidos I1 = new eImpRetenidos();
                        I1.BaseRet = lib_q.Q.tod(lib_r.R.xml4("BaseRet", n));
                        I1.Impuesto = lib_r.R.xml4("ImpuestoRet", n);
                        I1.montoRet = lib_q.Q.tod(lib_r.R.xml4("MontoRet", n));
                        I1.TipoPagoRet = lib_r.R.xml4("TipoPagoRet", n);

                        // Items are appended to the existing list; reading twice into the same
                        // object duplicates the withheld-tax entries.
                        c.lImpRetenido.Add(I1);

                        }

                    XmlNode n333 = n1.SelectSingleNode("./retenciones:Complemento", ns);
                    // The Complemento node is optional; with no stamp, uuid stays empty and the
                    // text summary leaves out the stamp lines.
                    if (n333 != null)
                        {
                        XmlNode n100 = n333.SelectSingleNode("./tfd:TimbreFiscalDigital", ns);
                        if (n100 != null)
                            {
                            //==== TimbreFiscalDigital
                            c.uuid = lib_r.R.xml4("UUID", n100).ToUpper();
                            c.fecha_sat = lib_r.R.str_dt(lib_r.R.xml4("FechaTimbrado", n100));
                            // A missing or unreadable stamp date is replaced with the local
                            // current time, so fecha_sat always has a usable value after a stamp
                            // is found.
                            if (c.fecha_sat.Year == 1900)
                                { c.fecha_sat = DateTime.Now; }

                            c.serie_sat = lib_r.R.xml4("NoCertificadoSAT", n100);
                            c.sello_sat = lib_r.R.xml4("selloSAT", n100);
                            }

                        // Each supplement type is checked in turn, and tipo_comple and complemento
                        // are overwritten by each match, so with several supplements only the last
                        // one in this order is kept as raw XML.
                        n100 = n333.SelectSingleNode("./arrendamientoenfideicomiso:Arrendamientoenfideicomiso", ns);
                        if (n100 != null)
                            {
                            c.tipo_comple = "Arrendamientoenfideicomiso";
                            c.complemento = n100.OuterXml;
                            }

                        n100 = n333.SelectSingleNode("./dividendos:Dividendos", ns);
                        if (n100 != null)
                            {
                            c.tipo_comple = "Dividendos";
                            c.complemento = n100.OuterXml;
                            // Only dividends and foreign payments are parsed into typed objects;
                            // the other supplements are kept only as raw OuterXml, so their typed
                            // fields stay null.
                            c.dividendo = new lib_rtComple.RC.eDividendo();

                            XmlNode dt1 = n100.SelectSingleNode("./dividendos:DividOUtil", ns);
                            if (dt1 != null)
                                {
                                c.dividendo.clave = lib_r.R.xml4("CveTipDivOUtil", dt1);
                                c.dividendo.importe_mexico = lib_q.Q.tod(lib_r.R.xml4("MontISRAcredRetMexico", dt1));
                                c.dividendo.importe_ext = lib_q.Q.tod(lib_r.R.xml4("MontISRAcredRetExtranjero", dt1));
                                c.dividendo.tipo_doc = lib_r.R.xml4("TipoSocDistrDiv", dt1);
                                c.dividendo.ret_ext = lib_q.Q.tod(lib_r.R.xml4("MontRetExtDivExt", dt1));
                                c.dividendo.isr = lib_q.Q.tod(lib_r.R.xml4("MontISRAcredNal", dt1));
                                c.dividendo.div_acum_nacional = lib_q.Q.tod(lib_r.R.xml4("MontDivAcumNal", dt1));
                                c.dividendo.div_acum_ext = lib_q.Q.tod(lib_r.R.xml4("MontDivAcumExt", dt1));
                                }

                            XmlNode dt2 = n100.SelectSingleNode("./dividendos:Remanente", ns);
                            if (dt2 != null)
                                {
                                c.dividendo.porc_participa = lib_q.Q.tod(lib_r.R.xml4("ProporcionRem", dt2));
                                }
                            }

                        n100 = n333.SelectSingleNode("./enajenaciondeacciones:EnajenaciondeAcciones", ns);
                        if (n100 != null)
                            {
                            //===EnajenacionDeAcciones
                            c.tipo_comple = "EnajenacionDeAcciones";
                            c.complemento = n100.OuterXml;
                            }

                        n100 = n333.SelectSingleNode("./fideicomisonoempresarial:Fideicomisonoempresarial", ns);
                        if (n100 != null)
                            {
                            //== Fideicomisonoempresarial
                            c.tipo_comple = "Fideicomisonoempresarial";
                            c.complemento = n100.OuterXml;
                            }

                        n100 = n333.SelectSingleNode("./intereses:intereses", ns);
                        if (n100 != null)
                            {
                            c.tipo_comple = "intereses";
                            c.complemento = n100.OuterXml;
                            }

                        n100 = n333.SelectSingleNode("./intereseshipotecarios:intereseshipotecarios", ns);
                        if (n100 != null)
                            {
                            c.tipo_comple = "intereseshipotecarios";
                            c.complemento = n100.OuterXml;
                            }

                        n100 = n333.SelectSingleNode("./operacionesconderivados:operacionesconderivados", ns);
                        if (n100 != null)
                            {
                            c.tipo_comple = "operacionesconderivados";
                            c.complemento = n100.OuterXml;
                            }

                        n100 = n333.SelectSingleNode("./pagosaextranjeros:Pagosaextranjeros", ns);
                        if (n100 != null)
                            {
                            c.tipo_comple = "pagosaextranjeros";
                            c.complemento = n100.OuterXml;
                            c.pagoExt = new lib_rtComple.RC.ePagoExtranjero();
                            c.pagoExt.mismo_benef = lib_r.R.xml4("EsBenefEfectDelCobro", n100);
                            XmlNode dt2 = n100.SelectSingleNode("./pagosaextranjeros:NoBeneficiario", ns);

                            if (dt2 != null)
                                {
                                c.pagoExt.PaisDeResidParaEfecFisc = lib_r.R.xml4("PaisDeResidParaEfecFisc", dt2);
                                c.pagoExt.ConceptoPago = lib_r.R.xml4("ConceptoPago", dt2);
                                c.pagoExt.DescripcionConcepto = lib_r.R.xml4("DescripcionConcepto", dt2);
                                }

                            // If both NoBeneficiario and Beneficiario are present, the concept and
                            // description from Beneficiario overwrite the earlier ones.
                            dt2 = n100.SelectSingleNode("./pagosaextranjeros:Beneficiario", ns);
                            if (dt2 != null)
                                {
                                c.pagoExt.rfc = lib_r.R.xml4("RFC", dt2);
                                c.pagoExt.nombre = lib_r.R.xml4("NomDenRazSocB", dt2);
                                c.pagoExt.curp = lib_r.R.xml4("CURP", dt2);
                                c.pagoExt.ConceptoPago = lib_r.R.xml4("ConceptoPago", dt2);
                                c.pagoExt.DescripcionConcepto = lib_r.R.xml4("DescripcionConcepto", dt2);
                                }
                            }


                        n100 = n333.SelectSingleNode("./planesderetiro:planesderetiro", ns);
                        if (n100 != null)
                            {
                            c.tipo_comple = "planesderetiro";
                            c.complemento = n100.OuterXml;
                            }

                        n100 = n333.SelectSingleNode("./premios:premios", ns);
                        if (n100 != null)
                            {
                            c.tipo_comple = "premios";
                            c.complemento = n100.OuterXml;
                            }

                        n100 = n333.SelectSingleNode("./sectorfinanciero:sectorfinanciero", ns);
                        if (n100 != null)
                            {
                            c.tipo_comple = "sectorfinanciero";
                            c.complemento = n100.OuterXml;
                            }

                        }//==== fin Complementos

                    // An empty string means success; every other return is an error message.
                    return "";
                    }

                catch (Exception ex)
                    {
                    string paso = ex.ToString();
                    // The message is cut before the first " at System" stack frame and then after
                    // the first ':' to drop the exception type; e.g. "System.FormatException: Bad
                    // value at System..." gives " Bad value". If no such frame is found, the
                    // exception message is returned.
                    int p1 = paso.IndexOf(" at System");
                    if (p1 < 0)
                        {
                        return ex.Message;
                        }
                    paso = paso.Substring(0, p1);
                    p1 = paso.IndexOf(":");
                    if (p1 > 0)
                        {
                        paso = paso.Substring(p1 + 1);
                        }
                    return paso;
                    }
                }


            //====================================================================
            // SALIDA DEL TIMBRADO
            //====================================================================
            public static string genera_xml(lib_rt10.eRetencion r1)
            {
                StringBuilder buf = new StringBuilder();
                buf.Append("<?xml version=\"1.0\" encoding=\"utf-8\"?>\n");
                buf.Append("<retenciones:Retenciones ");
                buf.Append("xmlns:retenciones=\"http://www.sat.gob.mx/esquemas/retencionpago/2\"\n");
                buf.Append("xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\"\n");
                buf.Append("xsi:schemaLocation=\"http://www.sat.gob.mx/esquemas/retencionpago/2 http://www.sat.gob.mx/esquemas/retencionpago/2/retencionpagov2.xsd\"\n");

                buf.Append("Version=\"2.0\" FechaExp=\"");
                buf.Append(lib_r.R.fecha_xml(r1.fecha));
                buf.Append("\" FolioInt=\"");
                // Free-text values go through lib_r.R.b before being written, while clave,
                // nacionalidad, Impuesto and TipoPagoRet are written as is.
                buf.Append(lib_r.R.b(r1.folio));
                buf.Append("\" CveRetenc=\"");
                buf.Append(r1.clave);
                buf.Append("\" ");
                if (r1.desc != "")
                {
                    buf.Append("DescRetenc=\"");
                    buf.Append(lib_r.R.b(r1.desc));
                    buf.Append("\" ");
                }
                buf.Append(" >\n");

                //======== Emisor
                buf.Append("<retenciones:Emisor NomDenRazSocE=\"");
                buf.Append(lib_r.R.b(r1.emisor_nom));
                buf.Append("\" RfcE=\"");
                buf.Append(lib_r.R.b(r1.emisor_rfc));
                buf.Append("\" ");
                if (r1.emisor_curp != "")
                {
                    buf.Append("CURPE=\"");
                    buf.Append(lib_r.R.b(r1.emisor_curp));
                    buf.Append("\" ");
                }
                buf.Append(" />\n");
                
                //======== Receptor
                buf.Append("<retenciones:Receptor NacionalidadR=\"");
                buf.Append(r1.receptor_nacionalidad );
                buf.Append("\" >\n");

                if (r1.receptor_nacionalidad == "Nacional"){
                    buf.Append("<retenciones:Nacional RfcR=\"");
                    buf.Append(lib_r.R.b(r1.receptor_rfc));
                    buf.Append("\" NomDenRazSocR=\"");
                    buf.Append(lib_r.R.b(r1.receptor_nom));
                    buf.Append("\" ");
                    if (r1.receptor_curp != "")
                    {
                        buf.Append("CURPR=\"");
                        buf.Append(lib_r.R.b(r1.receptor_curp));
                        buf.Append("\" ");
                    }
                    buf.Append(" />\n");
                }
                else if (r1.receptor_nacionalidad == "Extranjero")
                {
                    buf.Append("<retenciones:Extranjero  ");
                    if (r1.receptor_rfc != "")
                    {
                        buf.Append(" NumRegIdTrib=\"");
                        buf.Append(lib_r.R.b(r1.receptor_rfc));
                        buf.Append("\" ");
                    }
                    buf.Append(" NomDenRazSocR=\"");
                    buf.Append(lib_r.R.b(r1.receptor_nom));
                    buf.Append("\" />\n");
                }
                buf.Append("</retenciones:Receptor>\n");

                //======== Periodo
                buf.Append("<retenciones:Periodo MesIni=\"");
                buf.Append(lib_q.Q.editn(r1.mes_ini, "99"));
                buf.Append("\" MesFin=\"");
                buf.Append(lib_q.Q.editn(r1.mes_fin, "99"));
                buf.Append("\" Ejercicio=\"");
                buf.Append(lib_q.Q.editn(r1.anio, "9999"));
                buf.Append("\" />\n");

                //=============== Totales
                buf.Append("<retenciones:Totales MontoTotOperacion=\"");
                buf.Append(lib_r.R.t_importe(r1.monto_op));
                buf.Append("\" MontoTotGrav=\"");
                buf.Append(lib_r.R.t_importe(r1.monto_grav));
                buf.Append("\" MontoTotExent=\"");
                buf.Append(lib_r.R.t_importe(r1.monto_exento));
                buf.Append("\" MontoTotRet=\"");
                buf.Append(lib_r.R.t_importe(r1.monto_reten));
                buf.Append("\" >\n");

                //=========== Nodos
                foreach (var P in r1.lImpRetenido){
                    buf.Append("<retenciones:ImpRetenidos ");
                    // A zero base or amount leaves the attribute out entirely, so it is not
                    // written as 0.
                    if (P.BaseRet != 0){
                        buf.Append("BaseRet=\"");
                        buf.Append(lib_r.R.t_importe(P.BaseRet));
                        buf.Append("\" ");
                    }
                    buf.Append("ImpuestoRet=\"");
                    buf.Append(P.Impuesto);
                    buf.Append("\" ");
                    if (P.montoRet != 0){
                        buf.Append("MontoRet=\"");
                        buf.Append(lib_r.R.t_importe(P.montoRet));
                        buf.Append("\" ");
                    }
                    buf.Append("TipoPagoRet=\"");
                    buf.Append(P.TipoPagoRet);
                    buf.Append("\" />\n");
                }
                buf.Append("</retenciones:Totales>\n");


                //========= Complemento  procesa los nodos que esten entrados
                buf.Append("<retenciones:Complemento>\n");
                buf.Append(lib_rtComple.RC.genXML(r1.dividendo));
                buf.Append(lib_rtComple.RC.genXML(r1.pagoExt));
                buf.Append(lib_rtComple.RC.genXML(r1.fideicom));
                buf.Append(lib_rtComple.RC.genXML(r1.arrenda));
                buf.Append(lib_rtComple.RC.genXML(r1.acciones));
                buf.Append(lib_rtComple.RC.genXML(r1.intereses));
                buf.Append(lib_rtComple.RC.genXML(r1.interesHipo));
                buf.Append(lib_rtComple.RC.genXML(r1.derivados));
                buf.Append(lib_rtComple.RC.genXML(r1.retiro));
                buf.Append(lib_rtComple.RC.genXML(r1.premios));
                buf.Append(lib_rtComple.RC.genXML(r1.sectorF));

                buf.Append("</retenciones:Complemento>\n");

                buf.Append("</retenciones:Retenciones>\n");
                return buf.ToString();
                }


            /// <summary>
            /// Builds the plain-text summary, which crea_pdf also uses as the PDF body; a null
            /// receipt gives an empty string.
            /// </summary>
            public static string crea_txt(lib_rt10.eRetencion c1)
            {   
                if (c1 == null)
                    {
                    return "";
                    }

                string buf = "";
                string br = "\n";
                // Amount layout passed to editn: grouped integer digits and six decimals.
                string fom = "zzz,zzz,zzz.999999";


                buf = "             ******** CFDI de RETENCION *********" + br + br;
                if (c1.uuid != "")
                {
                    buf += "Folio Fiscal:  " + c1.uuid + br;
                    buf += "Fecha Timbre:  " + lib_r.R.fecha_gmt(c1.fecha_sat) + br;
                    buf += "Serie SAT   :  " + c1.serie_sat + br + br;
                }

                buf += "Folio Interno: " + c1.folio + br;
                buf += "Fecha Expedicion: " + lib_r.R.fecha_gmt(c1.fecha) + br;
                buf += "Clave Retencion:  " + c1.clave + br;
                if (c1.desc != "")
                    {
                    buf += "Descripcion Retencion: " + c1.desc + br;
                    }
                buf += br;

                buf += "Emisor RFC:  " + c1.emisor_rfc + br;
                buf += "Emisor Nombre: " + c1.emisor_nom + br;
                buf += br;

                buf += "Receptor: " + c1.receptor_nacionalidad + br;
                buf += "Receptor Nombre: " + c1.receptor_nom + br;
                buf += "Receptor RFC/TaxId: " + c1.receptor_rfc + br;
                if (c1.receptor_curp != "")
                   {
                    buf += "Receptor CURP: " + c1.receptor_curp + br;
                    }
                buf += br;

                buf += "Periodo Comprendido: " + lib_q.Q.editn(c1.anio, "9999")
                    + " del Mes: " + lib_q.Q.editn(c1.mes_ini, "99")
                    + " al Mes: " + lib_q.Q.editn(c1.mes_fin, "99") + br;
                buf += br;
                buf += "Monto de la Operacion:  " + lib_q.Q.editn(c1.monto_op, fom) + br;
                buf += "Monto Gravado:  " + lib_q.Q.editn(c1.monto_grav, fom) + br;
                buf += "Monto Excento:  " + lib_q.Q.editn(c1.monto_exento, fom) + br;
                buf += "Monto Retenido:  " + lib_q.Q.editn(c1.monto_reten, fom) + br;

                //=================== ImpRetenidos
                buf += "Desglose de Impuestos:" + br;
                foreach (var P in c1.lImpRetenido)
                    {
                    // The formatted amounts are trimmed so the padding from the layout does not
                    // open wide gaps inside the line.
                    string impr = lib_q.Q.editn(P.BaseRet, fom).Trim();
                    string impr2 = lib_q.Q.editn(P.montoRet, fom).Trim();
                    buf += "   ImpuestoRet: " + P.Impuesto + "  " + P.TipoPagoRet + "  Base: " + impr + "  Retenido: " + impr2 + br;
                    }


                buf += br;
                //=== Complemento(S)
                buf += lib_rtComple.RC.txt(c1.dividendo);
                buf += lib_rtComple.RC.txt(c1.pagoExt);
                buf += lib_rtComple.RC.txt(c1.fideicom);
                buf += lib_rtComple.RC.txt(c1.arrenda);
                buf += lib_rtComple.RC.txt(c1.acciones);
                buf += lib_rtComple.RC.txt(c1.intereses);
                buf += lib_rtComple.RC.txt(c1.interesHipo);
                buf += lib_rtComple.RC.txt(c1.derivados);
                buf += lib_rtComple.RC.txt(c1.retiro);
                buf += lib_rtComple.RC.txt(c1.premios);
                buf += lib_rtComple.RC.txt(c1.sectorF);
                buf += br;

                buf += "Serie CSD:  " + c1.num_cert + br;
                buf += "\n\n";
                return buf;
            }
        
            }//=========== Clases eRetencion

        }

}
