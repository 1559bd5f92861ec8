/*
 * Reads the text of a CFDI 4.0 XML document into an eComprobante40 and reports the outcome as a
 * string: empty means every check passed, and any other text is the first error found. lee_xml
 * parses the text, checks the root node, the version and the namespace declarations, then walks
 * the Comprobante node. It copies related documents, global information, issuer, receiver,
 * concepts, document-level taxes and the fiscal stamp into the object. When the Complemento holds
 * payroll nodes, it passes them, the shared namespace manager and the same object to
 * complementoNomina12, and it returns that helper's error text unchanged. Both methods fill the
 * object as they read, so a failed read leaves it partly populated.
 */
using System;
using System.Xml;
using lib_q;
using lib_r;
using static solvolor.Clases.Cfdi40Models;
using System.Collections.Generic;
using static solvolor.Clases.ef40Comple;

namespace solvolor.Clases
{
    /// <summary>
    /// A static-only class; its one public entry point is lee_xml, and the payroll part is handled
    /// by the private helper.
    /// </summary>
    public class ef40Xml
    {
        /// <summary>
        /// Takes the comprobante to fill and the XML text, and returns "" on success. Otherwise it
        /// returns the first failed check or, on an exception, the exception text. c.conceptos and
        /// c.impuestos are appended to but never created or cleared here, so the caller must supply
        /// them ready to use. c.relacionados and c.nominas12 are created when null.
        /// </summary>
        public static string lee_xml( eComprobante40 c, string user, string buf)
        {
            try
            {
                // Only the exact empty string gets this message; other unparsable text fails in
                // LoadXml and comes back as exception text from the catch block.
                if (buf == "") return " Archivo XML vacio";

                XmlDocument xmlDoc = new XmlDocument();   // Crear el objeto XmlDocument.
                // With no resolver, loading does not fetch external DTDs or entities that the text
                // refers to, so the result depends only on buf.
                xmlDoc.XmlResolver = null;
                xmlDoc.LoadXml(buf);
                // The prefixes registered on this manager are the ones every XPath below uses. The
                // nomina12 prefix must be registered here because the same manager is handed to
                // complementoNomina12. Elements in any other namespace URI simply match nothing.
                XmlNamespaceManager nsmgr = new System.Xml.XmlNamespaceManager(xmlDoc.NameTable);
                nsmgr.AddNamespace("cfdi", "http://www.sat.gob.mx/cfd/4");
                nsmgr.AddNamespace("tfd", "http://www.sat.gob.mx/TimbreFiscalDigital");
                nsmgr.AddNamespace("nomina12", "http://www.sat.gob.mx/nomina12");
                // Only a root element named Comprobante in the CFDI 4 namespace matches, and all
                // later selections are relative to this node n.
                XmlNode n = xmlDoc.SelectSingleNode("/cfdi:Comprobante", nsmgr);  // selecciona nodo
                if (n == null) return "No hay Nodo Comprobante";
                // The version must be exactly the text 4.0, so a value such as 4.00 is rejected.
                c.version = R.xml4("Version", n); if (c.version != "4.0") return "El valor del atributo cfdi:Comprobante:version debe ser 4.0";

                // OJO! n es el nodo CFDI, NO EL NODO PRINCIPAL
                string x_ns = "";
                string sv = "";

                XmlNode n1, n2;
                XmlNodeList lista = null;
                XmlNodeList lista2 = null;
                XmlNodeList lista3 = null;

                //
                //                    VALIDA NOMBRE SPACE
                //
                x_ns = R.get_xml(buf, "xmlns:xsi");
                // These namespace checks work on the raw text buf rather than on the parsed
                // document. The xsi and cfdi URIs must match exactly, while the schema location
                // only has to contain cfdv40.xsd somewhere in its value.
                if (x_ns != "http://www.w3.org/2001/XMLSchema-instance") return "XSI Invalido " + x_ns;
                x_ns = R.get_xml(buf, "xmlns:cfdi");
                if (x_ns != "http://www.sat.gob.mx/cfd/4") return "Namespace invalido " + x_ns;
                x_ns = R.get_xml(buf, "xsi:schemaLocation");
                if (!x_ns.Contains("cfdv40.xsd") ) return "Schema Location Invalido " + x_ns;
                //
                //
                //
                c.user = "LEEXML";
                // From here the Comprobante attributes are copied into c; numeric ones such as
                // TipoCambio, SubTotal, Descuento and Total go through Q.tod.
                c.tipo = R.xml4("TipoDeComprobante", n);
                c.serie = R.xml4("Serie", n);
                c.folio = R.xml4("Folio", n);
                // Fecha is the only Comprobante attribute that is required here; an empty value
                // stops the read.
                sv = R.xml4("Fecha", n); if (sv == "") return "No viene Fecha";
                // DateTime.TryParse without a culture argument uses the current culture's rules;
                // text that does not parse stops the whole read with the offending value in the
                // message.
                if (!DateTime.TryParse(sv, out c.fecha)) return "Fecha del CFDI invalida: " + sv;  // fc
                c.forma_pago = R.xml4("FormaPago", n);
                c.cond_pago = R.xml4("CondicionesDePago", n);
                c.metodo_pago = R.xml4("MetodoPago", n).Trim();
                c.moneda = R.xml4("Moneda", n);
                c.tipo_cambio = Q.tod(R.xml4("TipoCambio", n));
                c.subtotal = Q.tod(R.xml4("SubTotal", n));
                c.descuento = Q.tod(R.xml4("Descuento", n));
                c.total = Q.tod(R.xml4("Total", n));
                c.num_cert = R.xml4("NoCertificado", n);
                c.sello_orig = R.xml4("Sello", n);         // clave factura, generada
                c.cert = R.xml4("Certificado", n);      // es la cadena del certificado que se debe poner 
                c.lugar_expedicion = R.xml4("LugarExpedicion", n);
                c.confirmacion = R.xml4("Confirmacion", n);
                c.exportacion = R.xml4("Exportacion", n);
                //
                //
                string tipoRelacion = "";
                // The list is created if absent and emptied, so a reused c does not keep relations
                // from an earlier read.
                if (c.relacionados == null) c.relacionados = new List<CfdiRelacionados40>();
                c.relacionados.Clear();
                string uuidRel = "";
                // Every CfdiRelacionados group is flattened into one list, and each
                // CfdiRelacionado child becomes an entry carrying its group's TipoRelacion. For
                // example, groups holding 2 and 1 UUIDs give three entries, the first two sharing
                // the first group's TipoRelacion.
                lista = n.SelectNodes("./cfdi:CfdiRelacionados", nsmgr);
                foreach (XmlNode r1 in lista)
                {
                    // A group with an empty TipoRelacion stops the read; entries from groups
                    // before it remain in c.relacionados.
                    tipoRelacion = R.xml4("TipoRelacion", r1); if (tipoRelacion == "") return "CFDI40999 CfdiRelacionados:TipoRelacion vacia";
                    // Reassigning lista here does not disturb the outer foreach, which took its
                    // enumerator from the list selected before the loop began. The same holds for
                    // the later reuse of lista inside the Conceptos loop.
                    lista = r1.SelectNodes("./cfdi:CfdiRelacionado", nsmgr);
                    foreach (XmlNode r2 in lista)
                    {
                        // The UUID itself is not checked; whatever value comes back is stored.
                        uuidRel = R.xml4("UUID", r2);
                        CfdiRelacionados40 r = new CfdiRelacionados40();
                        r.tipoRel = tipoRelacion;
                        r.uuidRel = uuidRel;
                        c.relacionados.Add(r);
                    }
                }
                //
                //
                //  INFO GLOBAL
                //
                n1 = n.SelectSingleNode("./cfdi:InformacionGlobal", nsmgr); if (n1 != null)
                {
                    // c.global is assigned only when InformacionGlobal exists; otherwise it keeps
                    // whatever value it had. The year attribute name contains ñ and must match the
                    // file exactly.
                    c.global = new InformacionGlobal40();
                    c.global.periodicidad = R.xml4("Periodicidad", n1);
                    c.global.meses = Q.tod(R.xml4("Meses", n1));
                    c.global.anio = Q.tod(R.xml4("Año", n1));
                }
                //
                //                EMISOR
                // 
                n1 = n.SelectSingleNode("./cfdi:Emisor", nsmgr); if (n1 == null) return "CFDI40999 NO hay Emisor";
                // The Emisor node is required. The RFC is stored upper-cased and the name trimmed.
                c.emisor_rfc = R.xml4("Rfc", n1).ToUpper();
                c.emisor_nombre = R.xml4("Nombre", n1).Trim();
                c.emisor_regimen = R.xml4("RegimenFiscal", n1);
                c.emisor_facAtrAdquirente = R.xml4("FacAtrAdquirente", n1);
                //
                //                receptor
                //
                n1 = n.SelectSingleNode("./cfdi:Receptor", nsmgr); if (n1 == null) return "CFDI40999 NO hay Receptor";
                // The Receptor node is required. DomicilioFiscalReceptor is stored in
                // receptor_codigoPostal, and RFC, name and regime are normalised the same way as
                // for the issuer.
                c.receptor_rfc = R.xml4("Rfc", n1).ToUpper();
                c.receptor_nombre = R.xml4("Nombre", n1).Trim();
                c.receptor_codigoPostal = R.xml4("DomicilioFiscalReceptor", n1).Trim();
                c.receptor_regimen = R.xml4("RegimenFiscalReceptor", n1).Trim();
                c.receptor_residenciaFiscal = R.xml4("ResidenciaFiscal", n1);
                c.receptor_numRegIdTrib = R.xml4("NumRegIdTrib", n1);
                c.receptor_usoCFDI = R.xml4("UsoCFDI", n1);
                //
                //
                //                     CONCEPTOS
                //
                lista = n.SelectNodes("./cfdi:Conceptos/cfdi:Concepto", nsmgr);
                // At least one Concepto is required.
                if (lista.Count == 0) return "No viene Conceptos";
                int partida = 0;
                Concepto40 cp;
                decimal sum_imp = 0;
                decimal sum_des = 0;
                decimal sum_ieps = 0;
                int dec_cant = 0;
                int dec_valor = 0;

                // Each Concepto becomes a Concepto40 numbered from 1 in document order, so the
                // third Concepto gets partida 3.
                foreach (XmlNode n4 in lista)
                {
                    partida++;
                    cp = new Concepto40();
                    cp.partida = partida;
                    cp.claveProdServ = R.xml4("ClaveProdServ", n4);
                    cp.noIdentificacion = R.xml4("NoIdentificacion", n4).Trim();
                    cp.cantidad = Q.tod(R.xml4("Cantidad", n4));
                    cp.claveUnidad = R.xml4("ClaveUnidad", n4);
                    cp.unidad = R.xml4("Unidad", n4).Trim();
                    cp.descripcion = R.xml4("Descripcion", n4).Trim();
                    cp.valorUnitario = Q.tod(R.xml4("ValorUnitario", n4));
                    cp.importe = Q.tod(R.xml4("Importe", n4));
                    cp.descuento = Q.tod(R.xml4("Descuento", n4));
                    cp.objetoImp = R.xml4("ObjetoImp", n4);
                    // The description check runs after all attributes are read but before the
                    // concept is added. A concept without a description is therefore never placed
                    // in c.conceptos, while the concepts before it already are.
                    if (cp.descripcion == "") return "No viene descripcion en concepto  " + partida.ToString();
                    dec_cant = R.dec1(cp.cantidad);
                    dec_valor = R.dec1(cp.valorUnitario);

                    // Running totals of concept Importe and Descuento. sum_imp is reset to zero
                    // and reused when the document-level taxes are read.
                    sum_imp += cp.importe;
                    sum_des += cp.descuento;
                    // The third-party fields are set to empty strings first, so a concept without
                    // an ACuentaTerceros node still has defined values.
                    cp.terceros_rfc = "";
                    cp.terceros_nombre = "";
                    cp.terceros_regimen = "";
                    cp.terceros_codigoPostal = "";
                    XmlNode ACuentaTerceros = n4.SelectSingleNode("./cfdi:ACuentaTerceros", nsmgr);
                    if (ACuentaTerceros != null)
                    {
                        cp.terceros_rfc = R.xml4("RfcACuentaTerceros", ACuentaTerceros);
                        cp.terceros_nombre = R.xml4("NombreACuentaTerceros", ACuentaTerceros);
                        cp.terceros_regimen = R.xml4("RegimenFiscalACuentaTerceros", ACuentaTerceros);
                        cp.terceros_codigoPostal = R.xml4("DomicilioFiscalACuentaTerceros", ACuentaTerceros);
                    }

                    // The concept is added to c.conceptos, which must already exist; this method
                    // neither creates nor clears it.
                    c.conceptos.Add(cp);
                    //
                    //
                    n1 = n4.SelectSingleNode("./cfdi:Impuestos", nsmgr);
                    if (n1 == null)
                    {

                    }
                    else
                    {

                        XmlNodeList Traslados = n1.SelectNodes("./cfdi:Traslados/cfdi:Traslado", nsmgr);
                        XmlNodeList Retenciones = n1.SelectNodes("./cfdi:Retenciones/cfdi:Retencion", nsmgr);
                    }

                    // CuentaPredial is optional; when present, its Numero is stored in cp.predial.
                    n1 = n4.SelectSingleNode("./cfdi:CuentaPredial", nsmgr); if (n1 != null)
                    {
                        cp.predial = R.xml4("Numero", n1);
                    }

                    // Each InformacionAduanera node overwrites cp.pedimento, so only the last
                    // NumeroPedimento is kept. With pedimentos A and then B, cp.pedimento ends as
                    // B.
                    lista = n4.SelectNodes("./cfdi:InformacionAduanera", nsmgr);
                    foreach (XmlNode lp in lista)
                    {
                        cp.pedimento = R.xml4("NumeroPedimento", lp);
                    }
                    n2 = n4.SelectSingleNode("./cfdi:ComplementoConcepto", nsmgr); if (n2 == null)
                    {
                    }
                }
                //
                //                    impuestos
                //
                c.totIMPUreten = 0;
                c.totIMPUtras = 0;
                //
                //
                //
                n1 = n.SelectSingleNode("./cfdi:Impuestos", nsmgr);
                if (n1 == null)
                {
                }
                else
                {

                    c.totIMPUreten = Q.tod(R.xml4("TotalImpuestosRetenidos", n1));
                    c.totIMPUtras = Q.tod(R.xml4("TotalImpuestosTrasladados", n1));
                    // Each retention is added with tipo R and only needs a non-empty Impuesto.
                    // sum_imp restarts at zero and adds each Importe.
                    lista = n1.SelectNodes("./cfdi:Retenciones/cfdi:Retencion", nsmgr); sum_imp = 0;
                    foreach (XmlNode Reten in lista)
                    {
                        Impuestos40 imp = new Impuestos40();
                        imp.tipo = "R";
                        imp.impuesto = R.xml4("Impuesto", Reten);
                        imp.importe = Q.tod(R.xml4("Importe", Reten));
                        if (imp.impuesto == "") return "retencion:Impuesto Invalido";
                        c.impuestos.Add(imp);
                        sum_imp += imp.importe;
                    }

                    // Each transfer is added with tipo T and also carries TipoFactor and
                    // TasaOCuota as text. Both kinds share c.impuestos and are told apart only by
                    // tipo. sum_imp restarts here, so after this loop it holds only the transfer
                    // total.
                    lista = n1.SelectNodes("./cfdi:Traslados/cfdi:Traslado", nsmgr); sum_imp = 0;
                    foreach (XmlNode Traslado in lista)
                    {
                        Impuestos40 imp = new Impuestos40();
                        imp.tipo = "T";
                        imp.impuesto = R.xml4("Impuesto", Traslado);
                        imp.tipoFactor = R.xml4("TipoFactor", Traslado);
                        imp.tasaOCuota = R.xml4("TasaOCuota", Traslado);
                        imp.importe = Q.tod(R.xml4("Importe", Traslado));

                        if (imp.impuesto == "") return "Clave Impuesto Transaldo vacia";

                        c.impuestos.Add(imp);
                        sum_imp += imp.importe;
                    }
                }
                //
                //                    EL TIMBRE FISCAL
                //  
                decimal tot_ieps = 0;
                decimal tot_iva16 = 0;
                // The Complemento node is optional; without it the read succeeds with no UUID,
                // stamp data or payroll data.
                n2 = n.SelectSingleNode("./cfdi:Complemento", nsmgr); if (n2 == null)
                {
                }
                else
                {
                    // No timbre node is accepted, and two or more are rejected. A single timbre
                    // node must have Version exactly 1.1.
                    lista2 = n2.SelectNodes("./tfd:TimbreFiscalDigital", nsmgr);
                    if (lista2.Count > 0)
                    {
                        if (lista2.Count > 1) return "Hay mas de un Complemento de Timbre Fiscal";
                        n1 = lista2[0];
                        if (R.xml4("Version", n1) != "1.1") return "Version de TimbreFiscal no es 1.1";
                        c.uuid = R.xml4("UUID", n1);
                        // An empty UUID skips the format check and is stored as empty; a non-empty
                        // UUID must pass R.valida_uuid.
                        if (c.uuid != "")
                        {
                            if (!R.valida_uuid(c.uuid)) return "UUID no es de 36 caracteres";
                        }

                        sv = R.xml4("FechaTimbrado", n1);
                        // A converted stamp date whose year is 1900 is replaced by the current
                        // local time rather than rejected.
                        c.fecha_timbre = R.str_dt(sv);
                        if (c.fecha_timbre.Year == 1900 ) c.fecha_timbre = DateTime.Now;

                        c.serie_sat = R.xml4("NoCertificadoSAT", n1); // fc
                        c.sello_sat = R.xml4("SelloSAT", n1);   // Fc
                        sv = R.xml4("SelloCFD", n1);

                        // The timbre's SelloCFD must equal the Comprobante Sello read earlier,
                        // compared exactly as text. On a mismatch, both values are returned, each
                        // on its own line.
                        if (sv != c.sello_orig)
                        {
                            return "SelloCFD del Timbre no corresponde a Comprobante:Sello\n" + sv + "\n" + c.sello_orig + "\n";
                        }
                        c.rfcPAC = R.xml4("RfcProvCertif", n1);
                        c.leyendaTim = R.xml4("Leyenda", n1);

                    } // Termina el if del timbre


                    //
                    //   COMPLEMENTO DE NOMINA 1.2
                    //
                    lista3 = n2.SelectNodes("./nomina12:Nomina", nsmgr);
                    //
                    if (lista3 != null && lista3.Count > 0)
                    {
                        string x_err = "";
                        // Payroll nodes sit in the same Complemento as the timbre and are read
                        // whether or not a timbre was found. They are handed over together with
                        // the shared namespace manager and c.
                        x_err = complementoNomina12(buf, n, lista3, nsmgr, c);
                        // Any non-empty reply from the helper becomes this method's result
                        // unchanged.
                        if (x_err != "") return x_err;

                    }


                } // Termina do complemento 
                // Reaching this point means every check passed; the empty string is the success
                // value.
                return "";

            }
            catch (Exception ex)
            {
                // Any exception, including XML parse errors from LoadXml, is returned as its full
                // ToString text with the stack trace instead of being thrown to the caller.
                string s = ex.ToString();
                return s;
            }
        }

        /// <summary>
        /// Reads each nomina12:Nomina node in listaZ into a new Nomina12 appended to c.nominas12,
        /// returning "" on success or the first error text. Receptor and FechaPago are required;
        /// every other section is skipped when absent. x_err records the last step reached, and the
        /// catch block puts it in front of the exception text, so an exception while reading a
        /// Deduccion reports paso20.
        /// </summary>
        private static string complementoNomina12(string buf, XmlNode nodo_cfdi, XmlNodeList listaZ, XmlNamespaceManager nsmgr, eComprobante40 c)
        {
            string valor = "";
            string x_err = "X";

            try
            {
                XmlNodeList lista2 = null, lista3 = null;
                XmlNode n1, n2;
                //
                //  NO todos los CFDI nomina, son de relaciones laborales
                //
                int num = 0;
                Nomina12 n = null;
                //
                x_err = "1";
                // c.nominas12 is created when null but never cleared, so the nominas read here are
                // appended after any already present.
                if (c.nominas12 == null) c.nominas12 = new List<Nomina12>();
                foreach (XmlNode n40 in listaZ)
                {
                    num++;

                    x_err = "2";
                    // The Nomina12 is added to the list before its fields are filled. When a later
                    // required check returns early, the partly filled entry stays in c.nominas12.
                    n = new Nomina12();
                    c.nominas12.Add(n);
                    n.TipoNomina = R.xml4("TipoNomina", n40);
                    valor = R.xml4("FechaInicialPago", n40);
                    n.FechaInicialPago = Q.str_dt(valor);
                    valor = R.xml4("FechaFinalPago", n40);
                    n.FechaFinalPago = Q.str_dt(valor);
                    // FechaPago is the only payroll date that is required, and it is parsed with
                    // DateTime.TryParse. The initial and final payment dates go through
                    // Q.str_dt and never make the method fail.
                    valor = R.xml4("FechaPago", n40); if (valor == "") return "No viene FechaPago en Nomina";
                    if (!DateTime.TryParse(valor, out n.FechaPago)) return "FechaPago de Nomina invalida: " + valor;

                    // Days paid and the three totals are taken as numbers through Q.tod.
                    n.NumDiasPagados = Q.tod(R.xml4("NumDiasPagados", n40));
                    n.TotalPercepciones = Q.tod(R.xml4("TotalPercepciones", n40));
                    n.TotalDeducciones = Q.tod(R.xml4("TotalDeducciones", n40));
                    n.TotalOtrosPagos = Q.tod(R.xml4("TotalOtrosPagos", n40));
                    x_err = "3";
                    // The payroll Emisor node is optional; its fields stay unset when it is
                    // absent.
                    n1 = n40.SelectSingleNode("./nomina12:Emisor", nsmgr);
                    if (n1 != null)
                    {
                        n.EmisorCurp = R.xml4("Curp", n1);
                        n.RegistroPatronal = R.xml4("RegistroPatronal", n1);
                        n.RfcPatronOrigen = R.xml4("RfcPatronOrigen", n1);
                    }
                    x_err = "4";
                    // EntidadSNCF is looked up from the Nomina node through the Emisor path, so it
                    // is read only when it is nested under nomina12:Emisor.
                    n2 = n40.SelectSingleNode("./nomina12:Emisor/nomina12:EntidadSNCF", nsmgr);
                    if (n2 != null)
                    {
                        n.SNCF_OrigenRecurso = R.xml4("OrigenRecurso", n2);
                        n.SNCF_MontoRecursoPropio = Q.tod(R.xml4("MontoRecursoPropio", n2));
                    }
                    //
                    x_err = "5";
                    // Unlike the payroll Emisor, the payroll Receptor node is required.
                    n1 = n40.SelectSingleNode("./nomina12:Receptor", nsmgr); if (n1 == null) return "NO hay Nodo Receptor de Nomina";
                    n.CURP = R.xml4("Curp", n1);
                    n.NumSeguridadSocial = R.xml4("NumSeguridadSocial", n1);
                    n.FechaInicioRelLaboral = Q.str_dt(R.xml4("FechaInicioRelLaboral", n1));
                    // Attribute names such as Antigüedad here, and Año and NumAñosServicio further
                    // down, contain non-ASCII letters and must match the file's names exactly.
                    n.Antiguedad = R.xml4("Antigüedad", n1);
                    n.TipoContrato = R.xml4("TipoContrato", n1);
                    n.Sindicalizado = R.xml4("Sindicalizado", n1);
                    n.TipoJornada = R.xml4("TipoJornada", n1);
                    n.TipoRegimen = R.xml4("TipoRegimen", n1);
                    n.NumEmpleado = R.xml4("NumEmpleado", n1);
                    n.Departamento = R.xml4("Departamento", n1);
                    n.Puesto = R.xml4("Puesto", n1);
                    n.RiesgoPuesto = R.xml4("RiesgoPuesto", n1);
                    n.PeriodicidadPago = R.xml4("PeriodicidadPago", n1);
                    n.Banco = R.xml4("Banco", n1);
                    n.CuentaBancaria = R.xml4("CuentaBancaria", n1);
                    n.ClaveEntFed = R.xml4("ClaveEntFed", n1);
                    n.SalarioBaseCotApor = Q.tod(R.xml4("SalarioBaseCotApor", n1));
                    n.SalarioDiarioIntegrado = Q.tod(R.xml4("SalarioDiarioIntegrado", n1));

                    //
                    x_err = "6";
                    // SubContratacion is read from under the Receptor node n1 before n1 is reused
                    // for Percepciones. Its list is created only when at least one entry exists,
                    // so it stays null otherwise.
                    lista2 = n1.SelectNodes("./nomina12:SubContratacion", nsmgr);  // Opcional 
                    if (lista2 != null && lista2.Count > 0)
                    {
                        if (n.subcontratacion == null) n.subcontratacion = new List<eSubContratacion12>();
                        foreach (XmlNode n25 in lista2)
                        {
                            eSubContratacion12 x = new eSubContratacion12();
                            x.RfcLabora = R.xml4("RfcLabora", n25);
                            x.PorcentajeTiempo = Q.tod(R.xml4("PorcentajeTiempo", n25));
                            n.subcontratacion.Add(x);
                        }

                    }
                    lista2 = null;
                    //
                    //   Percepciones
                    x_err = "7";
                    // Percepciones is optional. When it is absent, the percepcion, jubilacion and
                    // separacion lists and the perception totals are left untouched.
                    n1 = n40.SelectSingleNode("./nomina12:Percepciones", nsmgr); if (n1 == null)
                    {
                    }
                    else
                    {
                        n.TotalSueldos = Q.tod(R.xml4("TotalSueldos", n1));
                        n.TotalSeparacionIndemnizacion = Q.tod(R.xml4("TotalSeparacionIndemnizacion", n1));
                        n.TotalJubiliacionPensionRetiro = Q.tod(R.xml4("TotalJubilacionPensionRetiro", n1));
                        n.Perc_TotalGravado = Q.tod(R.xml4("TotalGravado", n1));
                        n.Perc_TotalExento = Q.tod(R.xml4("TotalExento", n1));
                        //
                        //   Percepcion
                        //
                        x_err = "8";
                        // n.percepcion is created whenever the selection is non-null, so a
                        // Percepciones node without Percepcion children leaves an empty list
                        // rather than null. The jubilacion, separacion, deduccion, otrosPagos and
                        // incapacidades lists follow the same rule. HorasExtra, AccionesOTitulos,
                        // SubsidioAlEmpleo and CompensacionSaldosAFavor lists are created only
                        // when entries exist.
                        lista2 = n1.SelectNodes("./nomina12:Percepcion", nsmgr);
                        if (lista2 != null)
                        {
                            if (n.percepcion == null) n.percepcion = new List<ePercepcion12>();
                            foreach (XmlNode nPerc in lista2)
                            {
                                x_err = "9";
                                ePercepcion12 p = new ePercepcion12();
                                p.TipoPercepcion = R.xml4("TipoPercepcion", nPerc);
                                p.Clave = R.xml4("Clave", nPerc);
                                p.Concepto = R.xml4("Concepto", nPerc);
                                p.ImporteGravado = Q.tod(R.xml4("ImporteGravado", nPerc));
                                p.ImporteExento = Q.tod(R.xml4("ImporteExento", nPerc));
                                n.percepcion.Add(p);
                                //
                                //   Percepcion    Horas Extra
                                //
                                x_err = "10";
                                // Overtime entries belong to the current perception p. Dias goes
                                // through Q.toi while hours and amount go through Q.tod.
                                lista3 = nPerc.SelectNodes("./nomina12:HorasExtra", nsmgr);
                                if (lista3 != null && lista3.Count > 0)
                                {
                                    if (p.horasExtra == null) p.horasExtra = new List<eHorasExtra12>();
                                    foreach (XmlNode n3 in lista3)
                                    {
                                        eHorasExtra12 h = new eHorasExtra12();
                                        h.Dias = Q.toi(R.xml4("Dias", n3));
                                        h.TipoHoras = R.xml4("TipoHoras", n3);
                                        h.HorasExtra = Q.tod(R.xml4("HorasExtra", n3));
                                        h.ImportePagado = Q.tod(R.xml4("ImportePagado", n3));
                                        p.horasExtra.Add(h);
                                    }

                                }
                                //
                                //   Percepcion    Acciones o Titulos
                                //
                                x_err = "11";
                                // Share or title entries are likewise attached to the current
                                // perception; only market value and grant price are read.
                                lista3 = nPerc.SelectNodes("./nomina12:AccionesOTitulos", nsmgr);
                                if (lista3 != null && lista3.Count > 0)
                                {
                                    if (p.acciones == null) p.acciones = new List<eAccionesOTitulos12>();
                                    foreach (XmlNode n3 in lista3)
                                    {
                                        eAccionesOTitulos12 a = new eAccionesOTitulos12();
                                        a.ValorMercado = Q.tod(R.xml4("ValorMercado", n3));
                                        a.PrecioAlOtorgarse = Q.tod(R.xml4("PrecioAlOtorgarse", n3));
                                        p.acciones.Add(a);
                                    }
                                }
                                x_err = "12";
                            }
                        }
                        //
                        //   Jubilacion, pensiones o retiros
                        //
                        lista2 = n1.SelectNodes("./nomina12:JubilacionPensionRetiro", nsmgr);
                        // JubilacionPensionRetiro is selected under the Percepciones node, so it
                        // is read only when Percepciones exists.
                        x_err = "13";
                        if (lista2 != null)
                        {
                            if (n.jubilacion == null) n.jubilacion = new List<eJubilacionPensionRetiro12>();
                            foreach (XmlNode nJub in lista2)
                            {
                                x_err = "14";
                                eJubilacionPensionRetiro12 j = new eJubilacionPensionRetiro12();
                                j.TotalUnaExhibicion = Q.tod(R.xml4("TotalUnaExhibicion", nJub));
                                j.TotalParcialidad = Q.tod(R.xml4("TotalParcialidad", nJub));
                                j.MontoDiario = Q.tod(R.xml4("MontoDiario", nJub));
                                j.IngresoAcumulable = Q.tod(R.xml4("IngresoAcumulable", nJub));
                                j.IngresoNoAcumulable = Q.tod(R.xml4("IngresoNoAcumulable", nJub));
                                n.jubilacion.Add(j);
                            }
                        }
                        //
                        //   Separacion Indemnizacion
                        //
                        x_err = "16";
                        // SeparacionIndemnizacion is also read from under Percepciones;
                        // NumAñosServicio is taken through Q.toi and the amounts through Q.tod.
                        lista2 = n1.SelectNodes("./nomina12:SeparacionIndemnizacion", nsmgr);
                        if (lista2 != null)
                        {
                            if (n.separacion == null) n.separacion = new List<eSeparacionIndemnizacion12>();
                            foreach (XmlNode nSep in lista2)
                            {
                                x_err = "17";
                                eSeparacionIndemnizacion12 s = new eSeparacionIndemnizacion12();
                                s.TotalPagado = Q.tod(R.xml4("TotalPagado", nSep));
                                s.NumAnosServicio = Q.toi(R.xml4("NumAñosServicio", nSep));
                                s.UltimoSueldoMensOrd = Q.tod(R.xml4("UltimoSueldoMensOrd", nSep));
                                s.IngresoAcumulable = Q.tod(R.xml4("IngresoAcumulable", nSep));
                                s.IngresoNoAcumulable = Q.tod(R.xml4("IngresoNoAcumulable", nSep));
                                n.separacion.Add(s);
                            }
                        }
                    }
                    //
                    //            Deducciones
                    //
                    x_err = "18";
                    // Deducciones is optional and is selected from the Nomina node itself. Its two
                    // totals are read before the individual Deduccion entries.
                    n2 = n40.SelectSingleNode("./nomina12:Deducciones", nsmgr);
                    if (n2 == null)
                    {
                    }
                    else
                    {
                        n.Deduc_TotalOtrasDeducciones = Q.tod(R.xml4("TotalOtrasDeducciones", n2));
                        n.Deduc_TotalImpuestosRetenidos = Q.tod(R.xml4("TotalImpuestosRetenidos", n2));

                        lista2 = n2.SelectNodes("./nomina12:Deduccion", nsmgr);
                        x_err = "19";
                        if (lista2 != null)
                        {
                            if (n.deduccion == null) n.deduccion = new List<eDeduccion12>();
                            foreach (XmlNode n3 in lista2)
                            {
                                x_err = "20";
                                eDeduccion12 d = new eDeduccion12();
                                d.TipoDeduccion = R.xml4("TipoDeduccion", n3);
                                d.Clave = R.xml4("Clave", n3);
                                d.Concepto = R.xml4("Concepto", n3);
                                d.Importe = Q.tod(R.xml4("Importe", n3));
                                n.deduccion.Add(d);

                            }
                        }

                    }
                    //
                    ///          Otros Pagos
                    //
                    x_err = "21";
                    n2 = n40.SelectSingleNode("./nomina12:OtrosPagos", nsmgr); if (n2 == null)
                    {
                    }
                    else
                    {
                        // Each OtroPago becomes an eOtrosPagos12; its SubsidioAlEmpleo and
                        // CompensacionSaldosAFavor children are stored on that same entry, not on
                        // the nomina.
                        lista2 = n2.SelectNodes("./nomina12:OtroPago", nsmgr);
                        x_err = "22";
                        if (lista2 != null)
                        {
                            if (n.otrosPagos == null) n.otrosPagos = new List<eOtrosPagos12>();
                            foreach (XmlNode nOpc in lista2)
                            {
                                x_err = "23";

                                eOtrosPagos12 d = new eOtrosPagos12();
                                d.TipoOtroPago = R.xml4("TipoOtroPago", nOpc);
                                d.Clave = R.xml4("Clave", nOpc);
                                d.Concepto = R.xml4("Concepto", nOpc);
                                d.Importe = Q.tod(R.xml4("Importe", nOpc));
                                n.otrosPagos.Add(d);
                                //
                                //
                                lista3 = nOpc.SelectNodes("./nomina12:SubsidioAlEmpleo", nsmgr);
                                // The subsidy list of the current other-payment is created only
                                // when at least one SubsidioAlEmpleo node exists.
                                x_err = "24";
                                if (lista3 != null && lista3.Count > 0)
                                {
                                    if (d.subsidio == null) d.subsidio = new List<eSubsidioAlEmpleo12>();
                                    foreach (XmlNode nOpa3 in lista3)
                                    {
                                        eSubsidioAlEmpleo12 s = new eSubsidioAlEmpleo12();
                                        s.SubsidioCausado = Q.tod(R.xml4("SubsidioCausado", nOpa3));
                                        d.subsidio.Add(s);
                                    }
                                }

                                lista3 = nOpc.SelectNodes("./nomina12:CompensacionSaldosAFavor", nsmgr);
                                x_err = "25";
                                if (lista3 != null && lista3.Count > 0)
                                {
                                    if (d.saldoFavor == null) d.saldoFavor = new List<eCompensacionSaldosAFavor12>();
                                    foreach (XmlNode nOpa3 in lista3)
                                    {
                                        eCompensacionSaldosAFavor12 s = new eCompensacionSaldosAFavor12();
                                        s.SaldoAFavor = Q.tod(R.xml4("SaldoAFavor", nOpa3));
                                        // The year is read from the attribute named Año through
                                        // Q.toi, while balance and remainder go through Q.tod.
                                        s.Ano = Q.toi(R.xml4("Año", nOpa3));
                                        s.RemanenteSalFav = Q.tod(R.xml4("RemanenteSalFav", nOpa3));
                                        d.saldoFavor.Add(s);
                                    }
                                }
                            }
                        }
                    }
                    //
                    ///         Incapacidad
                    //
                    x_err = "26";
                    // Incapacidades is optional; each Incapacidad child becomes an eIncapacidad12
                    // appended to n.incapacidades.
                    n2 = n40.SelectSingleNode("./nomina12:Incapacidades", nsmgr); if (n2 == null)
                    {
                    }
                    else
                    {
                        lista2 = n2.SelectNodes("./nomina12:Incapacidad", nsmgr);
                        x_err = "27";
                        if (lista2 != null)
                        {
                            if (n.incapacidades == null) n.incapacidades = new List<eIncapacidad12>();
                            foreach (XmlNode incNom in lista2)
                            {
                                x_err = "28";
                                eIncapacidad12 i = new eIncapacidad12();
                                // DiasIncapacidad goes through Q.tod like the amounts, unlike the
                                // day counts elsewhere that use Q.toi.
                                i.DiasIncapacidad = Q.tod(R.xml4("DiasIncapacidad", incNom));
                                i.TipoIncapacidad = R.xml4("TipoIncapacidad", incNom);
                                i.ImporteMonetario = Q.tod(R.xml4("ImporteMonetario", incNom));
                                n.incapacidades.Add(i);
                            }
                        }
                        x_err = "29";
                    }

                }
                // Every nomina node was read without a failed check, so the empty success value is
                // returned to lee_xml.
                return "";
            }

            catch (Exception ex)
            {
                // The message combines the last x_err step with the exception's full text. Since
                // it is never empty, lee_xml returns it to its caller unchanged.
                return "ERR Nomina12  paso" + x_err + "    " + ex.ToString();
            }
        }

    }
}
