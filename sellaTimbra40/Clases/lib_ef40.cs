/*
 * Parses the text of a CFDI 4.0 invoice into an eComprobante40 object and reports problems as a
 * message string, with an empty string meaning success. lee_xml loads the XML and registers the
 * namespace prefixes that every XPath query here relies on. It checks the root version and
 * namespace declarations, then fills the header, related documents, global information, issuer,
 * receiver, line items with their taxes, and document-level taxes, in that order. It then walks
 * cfdi:Complemento: the stamp, local taxes, donations and legends are read inline, several
 * complements are kept only as raw XML text, and the rest go to the complemento* helpers or to the
 * pago20 and porte20 readers. The helpers it calls get the same namespace manager and write into
 * the same eComprobante40, and the first message any of them returns stops the whole parse.
 */
using lib_r;
using lib_q;

namespace sellaTimbra40.Clases
{
    /// <summary>
    /// Only an outer holder for the nested CFDI 4.0 entity classes below. It declares no fields or
    /// methods of its own, which is why the rest of the code spells the types as
    /// lib_ef40.Concepto40, lib_ef40.Impuestos40 and so on.
    /// </summary>
    public class lib_ef40
    {

        /// <summary>
        /// One line item of the invoice. lee_xml creates one per cfdi:Concepto node, in document
        /// order. It adds the item to eComprobante40.conceptos before attaching its taxes and
        /// complement data, so all of those land on the object that is already in the list.
        /// </summary>
        public class Concepto40
        {
            /// <summary>
            /// Position of the item in the document, counted from 1 by lee_xml's loop counter
            /// rather than read from the XML. The third cfdi:Concepto node gets partida 3, and the
            /// missing-description error message uses the same number.
            /// </summary>
            public int partida = 0;
            public string claveProdServ = "";
            public string noIdentificacion = "";
            /// <summary>
            /// Quantity and the money fields below are decimal, so values such as 1.5 units at
            /// 33.33 keep their exact decimal digits instead of the rounding a binary floating type
            /// would bring.
            /// </summary>
            public decimal cantidad = 0;
            public string claveUnidad = "";
            public string unidad = "";
            public string descripcion = "";
            public decimal valorUnitario = 0;
            public decimal importe = 0;
            public decimal descuento = 0;
            /// <summary>
            /// ObjetoImp value copied as text. lee_xml does not check it, and it reads the item's
            /// cfdi:Impuestos node whether or not this value is present.
            /// </summary>
            public string objetoImp = "";
            /// <summary>
            /// Number from the item's cfdi:CuentaPredial node; left empty when that node is absent.
            /// </summary>
            public string predial = "";
            /// <summary>
            /// Customs document number from cfdi:InformacionAduanera. An item may carry several of
            /// these nodes, but this single string keeps only the last one read: with two nodes,
            /// the second NumeroPedimento overwrites the first.
            /// </summary>
            public string pedimento = "";

            // v4.0
            public string terceros_rfc = "";
            /// <summary>
            /// These third-party fields come from the item's cfdi:ACuentaTerceros node. lee_xml
            /// resets all four to empty before looking for it, so an item without that node always
            /// ends with empty values here.
            /// </summary>
            public string terceros_nombre = "";
            public string terceros_regimen = "";
            public string terceros_codigoPostal = "";

            /// <summary>
            /// Item-level transfers and withholdings share this one list and are told apart by
            /// ImpuestoConcepto40.tipo, "T" or "R". It starts as an empty list so lee_xml can add
            /// to it without a null check. An item with no cfdi:Impuestos node keeps it empty.
            /// </summary>
            public System.Collections.Generic.List<lib_ef40.ImpuestoConcepto40> impu = new System.Collections.Generic.List<lib_ef40.ImpuestoConcepto40>();
            /// <summary>
            /// Stays null until an iedu:instEducativas complement is found on the item, so readers
            /// must check for null. lee_xml adds at most one entry per item because it looks for a
            /// single node.
            /// </summary>
            public System.Collections.Generic.List<lib_ef40.Educativas40> l_edu = null;
            /// <summary>
            /// Null unless the item carries a ventavehiculos:VentaVehiculos complement. When it
            /// does, lee_xml fills only ClaveVehicular and VIN, leaving pedimento and partes at
            /// their defaults.
            /// </summary>
            public lib_ef40.VentaVehiculos40 veh = null;


        } // Concepto40

        /// <summary>
        /// School-tuition complement data for one item, taken attribute by attribute from
        /// iedu:instEducativas with no checks on the values.
        /// </summary>
        public class Educativas40
        {
            public string nombreAlumno = "";
            public string CURP = "";
            public string nivelEducativo = "";
            public string autRVOE = "";
            public string rfcPago = "";
        }

        /// <summary>
        /// Vehicle-sale complement data for one item; see Concepto40.veh for which fields lee_xml
        /// fills.
        /// </summary>
        public class VentaVehiculos40
        {
            public string ClaveVehicular = "";
            /// <summary>
            /// Filled from the XML attribute named Niv, not from an attribute called VIN.
            /// </summary>
            public string VIN = "";
            public string pedimento = "";
            public System.Collections.Generic.List<lib_complemento.ePartes> partes = null;
        }


        /// <summary>
        /// One tax line of an item. tipo is "T" for a cfdi:Traslado and "R" for a cfdi:Retencion.
        /// Both kinds read Base, Impuesto, TipoFactor, TasaOCuota and Importe, so every field here
        /// is filled for either kind.
        /// </summary>
        public class ImpuestoConcepto40
        {
            public string tipo = "";
            public decimal baseimp = 0;
            public string impuesto = "";
            public string tipoFactor = "";
            /// <summary>
            /// Kept as the text found in the XML rather than as a number, so its exact written form
            /// is preserved.
            /// </summary>
            public string tasaOCuota = "";
            public decimal importe = 0;
        }

        /// <summary>
        /// One entry of the document-level cfdi:Impuestos summary. lee_xml fills withholdings (tipo
        /// "R") with only impuesto and importe, and transfers (tipo "T") also with tipoFactor and
        /// tasaOCuota. baseimp is never set there and stays 0.
        /// </summary>
        public class Impuestos40
        {
            public string tipo = "";
            public decimal baseimp = 0;
            public string impuesto = "";
            public string tipoFactor = "";
            public string tasaOCuota = "";
            public decimal importe = 0;

        }

        /// <summary>
        /// One related document. lee_xml makes an entry per cfdi:CfdiRelacionado UUID and repeats
        /// on each the TipoRelacion of the enclosing cfdi:CfdiRelacionados group, so a group with
        /// two UUIDs gives two entries with the same tipoRel.
        /// </summary>
        public class CfdiRelacionados40
        {
            public string tipoRel = "";
            public string uuidRel = "";
        }

        /// <summary>
        /// Global-information block of the invoice. lee_xml creates it only when
        /// cfdi:InformacionGlobal exists, so for a fresh eComprobante40 the global field stays null
        /// otherwise.
        /// </summary>
        public class InformacionGlobal40
        {
            public string periodicidad = "";
            /// <summary>
            /// Month and year are stored as decimal and filled through the same Q.tod call used for
            /// money amounts. The year comes from the attribute spelled Año.
            /// </summary>
            public decimal meses = 0;
            public decimal anio = 0;

        }


        /// <summary>
        /// The parsed invoice: header, issuer and receiver values, item and tax lists, and one slot
        /// per complement. lee_xml fills an instance passed in by the caller. Many fields at the
        /// end of the class are not touched by lee_xml and keep their initial values.
        /// </summary>
        public class eComprobante40
        {
            /// <summary>
            /// Fills c from the XML text in buf. Returns an empty string when everything was read,
            /// or a message describing the first problem found. Checks stop at the first failure,
            /// so c may be left partly filled: items, taxes and complements added before the
            /// failure stay in their lists. Any exception thrown while loading or reading becomes a
            /// message that starts with "ERR 12345", followed by the exception's full text.
            /// </summary>
            public static string lee_xml(eComprobante40 c, string user, string buf)
            {
                try
                {
                    // Only the exact empty string is caught here. A null buf passes this test,
                    // fails inside LoadXml, and then lands in the catch block at the end.
                    if (buf == "") return " Archivo XML vacio";

                    System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
                    // With no resolver, references in the incoming text to external resources such
                    // as a DTD or external entities are not fetched while the document loads.
                    doc.XmlResolver = null;
                    doc.LoadXml(buf);

                    // The prefixes registered here are the ones used in every XPath expression in
                    // this class and in the helpers it calls. XPath matches on the namespace URI,
                    // not on the prefix written in the document. An invoice that binds the 4.0
                    // namespace to some other prefix is therefore still found by
                    // /cfdi:Comprobante.
                    System.Xml.XmlNamespaceManager nsmgr = new System.Xml.XmlNamespaceManager(doc.NameTable);
                    nsmgr.AddNamespace("cfdi", "http://www.sat.gob.mx/cfd/4");
                    nsmgr.AddNamespace("tfd", "http://www.sat.gob.mx/TimbreFiscalDigital");

                    nsmgr.AddNamespace("donat", "http://www.sat.gob.mx/donat");
                    nsmgr.AddNamespace("implocal", "http://www.sat.gob.mx/implocal");
                    nsmgr.AddNamespace("divisas", "http://www.sat.gob.mx/divisas");
                    nsmgr.AddNamespace("leyendasFisc", "http://www.sat.gob.mx/leyendasFiscales");
                    nsmgr.AddNamespace("pfic", "http://www.sat.gob.mx/pfic");
                    nsmgr.AddNamespace("tpe", "http://www.sat.gob.mx/TuristaPasajeroExtranjero");
                    nsmgr.AddNamespace("registrofiscal", "http://www.sat.gob.mx/registrofiscal");
                    nsmgr.AddNamespace("pagoenespecie", "http://www.sat.gob.mx/pagoenespecie");

                    nsmgr.AddNamespace("nomina12", "http://www.sat.gob.mx/nomina12");
                    nsmgr.AddNamespace("aerolineas", "http://www.sat.gob.mx/aerolineas");
                    nsmgr.AddNamespace("valesdedespensa", "http://www.sat.gob.mx/valesdedespensa");
                    nsmgr.AddNamespace("notariospublicos", "http://www.sat.gob.mx/notariospublicos");
                    nsmgr.AddNamespace("vehiculousado", "http://www.sat.gob.mx/vehiculousado");
                    nsmgr.AddNamespace("servicioparcial", "http://www.sat.gob.mx/servicioparcialconstruccion");
                    nsmgr.AddNamespace("destruccion", "http://www.sat.gob.mx/certificadodestruccion");
                    nsmgr.AddNamespace("obrasarte", "http://www.sat.gob.mx/arteantiguedades");
                    nsmgr.AddNamespace("decreto", "http://www.sat.gob.mx/renovacionysustitucionvehiculos");
                    nsmgr.AddNamespace("ine", "http://www.sat.gob.mx/ine");
                    nsmgr.AddNamespace("pago20", "http://www.sat.gob.mx/Pagos20");
                    nsmgr.AddNamespace("nomina", "http://www.sat.gob.mx/nomina11");

                    nsmgr.AddNamespace("cce11", "http://www.sat.gob.mx/ComercioExterior11");
                    nsmgr.AddNamespace("detallista", "http://www.sat.gob.mx/detallista");
                    nsmgr.AddNamespace("consumodecombustibles11", "http://www.sat.gob.mx/ConsumoDeCombustibles11");
                    nsmgr.AddNamespace("ecc12", "http://www.sat.gob.mx/EstadoDeCuentaCombustible12");
                    nsmgr.AddNamespace("ieeh", "http://www.sat.gob.mx/IngresosHidrocarburos10");
                    nsmgr.AddNamespace("gceh", "http://www.sat.gob.mx/GastosHidrocarburos10");
                    nsmgr.AddNamespace("cartaporte20", "http://www.sat.gob.mx/CartaPorte20");
                    nsmgr.AddNamespace("ventavehiculos", "http://www.sat.gob.mx/ventavehiculos");
                    nsmgr.AddNamespace("iedu", "http://www.sat.gob.mx/iedu");

                    
                    
                    //************************************************
                    // Nodo Cfdi   /Comprobante
                    // 
                    //************************************
                    System.Xml.XmlNode n, nodo_cfdi, nodo_comple;
                    // The root must be cfdi:Comprobante in the 4.0 namespace. A root in any other
                    // namespace, such as an older CFDI version's, yields null here and ends the
                    // parse.
                    nodo_cfdi = doc.SelectSingleNode("/cfdi:Comprobante", nsmgr);
                    if (nodo_cfdi == null) return "No hay Nodo Comprobante";

                    c.version = R.xml4("Version", nodo_cfdi);
                    // Exact string comparison: "4.0" passes, while "4" or "4.00" are rejected.
                    if (c.version != "4.0") return "El valor del atributo cfdi:Comprobante:version debe ser 4.0";

                    string tmp = "";
                    System.Xml.XmlNodeList lc,listaZ;

                    // The three declaration checks below take their values from the raw text in
                    // buf instead of the parsed document. The first two compare exactly; the
                    // schemaLocation only has to contain cfdv40.xsd somewhere in its value.
                    tmp = R.get_xml(buf, "xmlns:xsi");
                    if (tmp != "http://www.w3.org/2001/XMLSchema-instance") return "XSI Invalido " + tmp;

                    tmp = R.get_xml(buf, "xmlns:cfdi");
                    if (tmp != "http://www.sat.gob.mx/cfd/4") return "Namespace invalido " + tmp;

                    tmp = R.get_xml(buf, "xsi:schemaLocation");
                    if (tmp.Contains("cfdv40.xsd") == false) return "Schema Location Invalido " + tmp;
                    //***************************************************************
                    // Informacion general
                    // lee datos conocidos
                    //**************************************************************
                    c.user = "LEEXML";
                    
                    // Of these header attributes only Fecha is required and checked; the others
                    // are stored without checks.
                    c.tipo = R.xml4("TipoDeComprobante", nodo_cfdi);
                    c.serie = R.xml4("Serie", nodo_cfdi);
                    c.folio = R.xml4("Folio", nodo_cfdi);
                    tmp = R.xml4("Fecha", nodo_cfdi);
                    if (tmp == "") return "No viene Fecha";
                    // DateTime.TryParse follows the current culture's rules. On failure it leaves
                    // DateTime.MinValue in c.fecha before the error is returned, replacing the
                    // field's initial value.
                    if (System.DateTime.TryParse(tmp, out c.fecha) == false)
                        return "Fecha del CFDI invalida: " + tmp;

                    c.forma_pago = R.xml4("FormaPago", nodo_cfdi);
                    c.cond_pago = R.xml4("CondicionesDePago", nodo_cfdi);
                    // MetodoPago is the only header value trimmed here, so stray spaces around it
                    // do not affect later comparisons; the others keep their text as read.
                    c.metodo_pago = R.xml4("MetodoPago", nodo_cfdi).Trim();
                    c.moneda = R.xml4("Moneda", nodo_cfdi);
                    c.tipo_cambio = Q.tod(R.xml4("TipoCambio", nodo_cfdi));
                    c.subtotal = Q.tod(R.xml4("SubTotal", nodo_cfdi));
                    c.descuento = Q.tod(R.xml4("Descuento", nodo_cfdi));
                    c.total = Q.tod(R.xml4("Total", nodo_cfdi));
                    c.num_cert = R.xml4("NoCertificado", nodo_cfdi);
                    // Kept so it can be compared with the stamp's SelloCFD further down; the two
                    // must match exactly.
                    c.sello_orig = R.xml4("Sello", nodo_cfdi);
                    c.cert = R.xml4("Certificado", nodo_cfdi);
                    c.lugar_expedicion = R.xml4("LugarExpedicion", nodo_cfdi);
                    c.confirmacion = R.xml4("Confirmacion", nodo_cfdi);

                    c.exportacion = R.xml4("Exportacion", nodo_cfdi);

                    // Relacion con otros CFDI
                    if (c.relacionados == null) c.relacionados = new System.Collections.Generic.List<CfdiRelacionados40>();
                    // relacionados is emptied before filling, so it reflects only this buf even
                    // when c is reused. The other lists filled below are appended to as they
                    // stand.
                    c.relacionados.Clear();
                    string TipoRelacion = "", uuidr = "";
                    lc = nodo_cfdi.SelectNodes("./cfdi:CfdiRelacionados", nsmgr);
                    foreach (System.Xml.XmlNode nc in lc)
                    {
                        // tiporelacion tiene un uuid
                        TipoRelacion = R.xml4("TipoRelacion", nc);
                        // A group without TipoRelacion stops the parse. The check runs before any
                        // of the group's UUIDs are added.
                        if (TipoRelacion == "") return "CFDI40999 CfdiRelacionados:TipoRelacion vacia";

                        lc = nc.SelectNodes("./cfdi:CfdiRelacionado", nsmgr);
                        // Every UUID inside the group becomes its own entry. The UUID text is not
                        // validated here, unlike the stamp UUID further down.
                        foreach (System.Xml.XmlNode nc2 in lc)
                        {
                            uuidr = R.xml4("UUID", nc2);
                            CfdiRelacionados40 cr = new CfdiRelacionados40();
                            cr.tipoRel = TipoRelacion;
                            cr.uuidRel = uuidr;


                            c.relacionados.Add(cr);
                        }
                    }



                    // *********************************************
                    // Informacion Global
                    // ********************************************
                    n = nodo_cfdi.SelectSingleNode("./cfdi:InformacionGlobal", nsmgr);
                    // global is replaced with a new object only when the node exists; otherwise it
                    // keeps whatever it held, which is null for a fresh instance.
                    if (n != null)
                    {
                        c.global = new InformacionGlobal40();
                        c.global.periodicidad = R.xml4("Periodicidad", n);
                        c.global.meses = Q.tod(R.xml4("Meses", n));
                        // The year attribute is spelled with ñ, so the XML must carry Año exactly
                        // as written here.
                        c.global.anio = Q.tod(R.xml4("Año", n));
                    }

                    
                    // *********************************************
                    // Emisor
                    // ********************************************
                    n = nodo_cfdi.SelectSingleNode("./cfdi:Emisor", nsmgr);
                    // Issuer and receiver nodes are both required; the absence of either returns a
                    // CFDI40999 message.
                    if (n == null) return "CFDI40999 NO hay Emisor";

                    // The issuer's RFC is upper-cased and the name trimmed, so mixed-case RFC text
                    // in the XML is stored in one form. Regime and FacAtrAdquirente are stored as
                    // read.
                    c.emisor_rfc = R.xml4("Rfc", n).ToUpper();
                    c.emisor_nombre = R.xml4("Nombre", n).Trim();
                    c.emisor_regimen = R.xml4("RegimenFiscal", n);
                    c.emisor_facAtrAdquirente = R.xml4("FacAtrAdquirente", n);
                    
                    //****************************************
                    // Receptor
                    // 
                    // 
                    // 
                    //********************************************
                    n = nodo_cfdi.SelectSingleNode("./cfdi:Receptor", nsmgr);
                    if (n == null) return "CFDI40999 NO hay Receptor";

                    c.receptor_rfc = R.xml4("Rfc", n).ToUpper();
                    c.receptor_nombre = R.xml4("Nombre", n).Trim();
                    // The receiver's postal-code field is filled from DomicilioFiscalReceptor.
                    // Name, postal code and regime are trimmed and the RFC upper-cased; residence,
                    // tax id and UsoCFDI are stored as read.
                    c.receptor_codigoPostal = R.xml4("DomicilioFiscalReceptor", n).Trim();
                    c.receptor_regimen = R.xml4("RegimenFiscalReceptor", n).Trim();
                    c.receptor_residenciaFiscal = R.xml4("ResidenciaFiscal", n); // v4.0;
                    c.receptor_numRegIdTrib = R.xml4("NumRegIdTrib", n); // v4.0;
                    c.receptor_usoCFDI = R.xml4("UsoCFDI", n);

                    // ************************************
                    // conceptos
                    // 
                    // 
                    // 
                    // *********************************************
                    lc = nodo_cfdi.SelectNodes("./cfdi:Conceptos/cfdi:Concepto", nsmgr);
                    // At least one cfdi:Concepto under cfdi:Conceptos is required. An empty or
                    // missing Conceptos block ends the parse.
                    if (lc.Count <= 0) return "No viene Conceptos";
                    System.Xml.XmlNodeList lcx;


                    int ia = 0;
                    decimal totimporte = 0, totdescu = 0;
                    int ientero = 0, idecimal = 0;
                    lib_ef40.Concepto40 c2;

                    foreach (System.Xml.XmlNode n2 in lc)
                    {
                        // A fresh Concepto40 for each node, numbered through ia. Because ia is
                        // local, numbering restarts at 1 on every call to lee_xml, even when c
                        // already holds items.
                        c2 = new Concepto40();
                        ia++;
                        c2.partida = ia;

                        
                        c2.claveProdServ = R.xml4("ClaveProdServ", n2);

                        // NoIdentificacion, Unidad and Descripcion are trimmed; ClaveProdServ and
                        // ClaveUnidad are stored as read.
                        c2.noIdentificacion = R.xml4("NoIdentificacion", n2).Trim();
                        // Cantidad, ValorUnitario, Importe and Descuento go through Q.tod. Nothing
                        // here checks that importe equals cantidad times valorUnitario.
                        c2.cantidad = Q.tod(R.xml4("Cantidad", n2));
                        c2.claveUnidad = R.xml4("ClaveUnidad", n2);
                        
                        
                        c2.unidad = R.xml4("Unidad", n2).Trim();
                        c2.descripcion = R.xml4("Descripcion", n2).Trim();
                        c2.valorUnitario = Q.tod(R.xml4("ValorUnitario", n2));
                        c2.importe = Q.tod(R.xml4("Importe", n2));
                        c2.descuento = Q.tod(R.xml4("Descuento", n2));
                        c2.objetoImp = R.xml4("ObjetoImp", n2); // obligatorio xsd 

                        // Checked after trimming, so a description of only spaces also fails. The
                        // message carries the 1-based item number, for example "...concepto  2"
                        // for the second item.
                        if (c2.descripcion == "") return "No viene descripcion en concepto  " + ia.ToString();

                        ientero = R.dec1(c2.cantidad);
                        idecimal = R.dec1(c2.valorUnitario);
                        
                        totimporte += c2.importe;
                        totdescu += c2.descuento;
                        // impuestos del concepto

                        
                        
                        c2.terceros_rfc = "";       // v4.0
                        c2.terceros_nombre = "";
                        c2.terceros_regimen = "";
                        c2.terceros_codigoPostal = "";

                        // cfdi:ACuentaTerceros is optional, and only the first match is read. Its
                        // four attributes overwrite the empty values set just above.
                        System.Xml.XmlNode nn = n2.SelectSingleNode("./cfdi:ACuentaTerceros", nsmgr);
                        if (nn != null)
                        {
                            c2.terceros_rfc = R.xml4("RfcACuentaTerceros", nn);       // v4.0
                            c2.terceros_nombre = R.xml4("NombreACuentaTerceros", nn);
                            c2.terceros_regimen = R.xml4("RegimenFiscalACuentaTerceros", nn);
                            c2.terceros_codigoPostal = R.xml4("DomicilioFiscalACuentaTerceros", nn);
                        }



                        // v4.0
                        c.conceptos.Add(c2);


                        // impuestos existe opcional
                        n = n2.SelectSingleNode("./cfdi:Impuestos", nsmgr);
                        // c2 is already in c.conceptos at this point, so the taxes, CuentaPredial,
                        // customs and complement data read below land on the listed object. An
                        // early return from here on leaves a partly filled item in the list.
                        if (n == null)
                        {
                            // no hay impuestos
                        }
                        else
                        { 
                            System.Xml.XmlNodeList listaT, listaR;

                            // Transfers and withholdings are collected separately and added
                            // transfers first. Within impu, all "T" entries of an item therefore
                            // come before its "R" entries.
                            listaT = n.SelectNodes("./cfdi:Traslados/cfdi:Traslado", nsmgr);
                            listaR = n.SelectNodes("./cfdi:Retenciones/cfdi:Retencion", nsmgr);

                            foreach (System.Xml.XmlNode nodoImpu in listaT)
                            {
                                ImpuestoConcepto40 nc;
                                nc = new ImpuestoConcepto40();
                                nc.tipo = "T";
                                nc.baseimp = Q.tod(R.xml4("Base", nodoImpu));
                                nc.impuesto = R.xml4("Impuesto", nodoImpu);
                                nc.tipoFactor = R.xml4("TipoFactor", nodoImpu);
                                nc.tasaOCuota = R.xml4("TasaOCuota", nodoImpu);
                                nc.importe = Q.tod(R.xml4("Importe", nodoImpu));

                                c2.impu.Add(nc);

                            }
                            foreach (System.Xml.XmlNode nodoImpu in listaR)
                            {
                                ImpuestoConcepto40 nc;

                                nc = new ImpuestoConcepto40();
                                nc.tipo = "R";

                                nc.baseimp = Q.tod(R.xml4("Base", nodoImpu));
                                nc.impuesto = R.xml4("Impuesto", nodoImpu);
                                nc.tipoFactor = R.xml4("TipoFactor", nodoImpu);
                                nc.tasaOCuota = R.xml4("TasaOCuota", nodoImpu);
                                nc.importe = Q.tod(R.xml4("Importe", nodoImpu));
                                // A withholding without an Impuesto value stops the parse before
                                // it is added; item-level transfers have no such check.
                                if (nc.impuesto == "") return "retencion:Impuesto Invalido";
                                c2.impu.Add(nc);
                            }

                        } // impuestos

                        // Predial
                        n = n2.SelectSingleNode("./cfdi:CuentaPredial", nsmgr);
                        if (n != null)
                        {
                            c2.predial = R.xml4("Numero", n);
                        }


                        // Pedimento
                        lcx = n2.SelectNodes("./cfdi:InformacionAduanera", nsmgr);
                        // Each InformacionAduanera node overwrites pedimento, so only the last
                        // number survives.
                        foreach (System.Xml.XmlNode nax in lcx)
                        {
                            c2.pedimento = R.xml4("NumeroPedimento", nax);
                        }



                        // Complemento Concepto
                        nn = n2.SelectSingleNode("./cfdi:ComplementoConcepto", nsmgr);
                        // Item complements are optional. Inside cfdi:ComplementoConcepto only
                        // iedu:instEducativas and ventavehiculos:VentaVehiculos are looked for,
                        // each through a single-node query; other child complements are passed
                        // over.
                        if (nn == null)
                        {
                            // no lleva complemento
                        }
                        else
                        {
                            // ieduc
                            n = nn.SelectSingleNode("./iedu:instEducativas", nsmgr);
                            if (n != null)
                            {
                                lib_ef40.Educativas40 ed = new Educativas40();

                                ed.nombreAlumno = R.xml4("nombreAlumno", n);
                                ed.CURP = R.xml4("CURP", n);
                                ed.nivelEducativo = R.xml4("nivelEducativo", n);
                                ed.autRVOE = R.xml4("autRVOE", n);
                                ed.rfcPago = R.xml4("rfcPago", n);
                                
                                // The list is created on first use, so l_edu stays null for items
                                // without the school complement.
                                if (c2.l_edu == null) c2.l_edu = new System.Collections.Generic.List<Educativas40>();
                                c2.l_edu.Add(ed);
                            }

                            //ventavehiculos
                            n = nn.SelectSingleNode("./ventavehiculos:VentaVehiculos", nsmgr);
                            if (n != null)
                            {
                                // A new VentaVehiculos40 replaces veh; only one node per item is
                                // read.
                                c2.veh = new VentaVehiculos40();
                                c2.veh.ClaveVehicular = R.xml4("ClaveVehicular", n);
                                c2.veh.VIN = R.xml4("Niv", n);
                            }
                        } // complento concepto

                        

                    } // for each conceptos

                    
                    // impuestos globales
                    c.totIMPUreten = 0;
                    // Both totals are zeroed first, so a document without a cfdi:Impuestos summary
                    // ends with 0 for each rather than values left from an earlier use of c.
                    c.totIMPUtras = 0;
                    n = nodo_cfdi.SelectSingleNode("./cfdi:Impuestos", nsmgr);
                    if (n == null)
                    {
                        // el cfdi no lleva impuestos
                        
                    }
                    else
                    {
                        // The declared totals are stored as given. Nothing here checks them
                        // against the item taxes or against the summary entries read below.
                        c.totIMPUreten = Q.tod(R.xml4("TotalImpuestosRetenidos", n));
                        c.totIMPUtras = Q.tod(R.xml4("TotalImpuestosTrasladados", n));

                        // Document-level withholdings are read before transfers and both are
                        // appended to c.impuestos, so the list holds all "R" entries ahead of the
                        // "T" ones.
                        lc = n.SelectNodes("./cfdi:Retenciones/cfdi:Retencion", nsmgr);
                        decimal impoImpu = 0;
                        foreach (System.Xml.XmlNode nImpu in lc)
                        {
                            lib_ef40.Impuestos40 nc;

                            nc = new Impuestos40();
                            nc.tipo = "R";

                            nc.impuesto = R.xml4("Impuesto", nImpu);
                            nc.importe = Q.tod(R.xml4("Importe", nImpu));
                            // Each summary entry needs an Impuesto value. An empty one stops the
                            // parse before the entry is added, with different messages for
                            // withholdings and transfers.
                            if (nc.impuesto == "") return "retencion:Impuesto Invalido";
                            c.impuestos.Add(nc);
                            impoImpu = impoImpu + nc.importe;
                        }
                        lc = n.SelectNodes("./cfdi:Traslados/cfdi:Traslado", nsmgr);
                        impoImpu = 0;
                        foreach (System.Xml.XmlNode nImpu in lc)
                        {
                            lib_ef40.Impuestos40 nc;

                            nc = new Impuestos40();
                            nc.tipo = "T";
                            
                            nc.impuesto = R.xml4("Impuesto", nImpu);
                            nc.tipoFactor = R.xml4("TipoFactor", nImpu);
                            nc.tasaOCuota = R.xml4("TasaOCuota", nImpu);
                            nc.importe = Q.tod(R.xml4("Importe", nImpu));
                            if (nc.impuesto == "") return "Clave Impuesto Transaldo vacia";

                            c.impuestos.Add(nc);
                            impoImpu = impoImpu + nc.importe;
                        }
                    }

                    // totales
                    decimal sumaIEPS = 0;
                    decimal sumaIVA = 0;


                    //************************************
                    // Complemento Comprobante
                    // 
                    // 
                    // 
                    //************************************
                    nodo_comple = nodo_cfdi.SelectSingleNode("./cfdi:Complemento", nsmgr);
                    // cfdi:Complemento is optional; without it the parse ends successfully after
                    // the taxes.
                    if (nodo_comple == null)
                    {
                        //  el compropbante no lleva complemento
                        
                    }
                    else
                    {
                       

                        //****************  Timbre Fiscal  *************************
                        //
                        //
                        //
                        //
                        //
                        //**********************************************************
                        // leer el timbre fiscal
                        lc = nodo_comple.SelectNodes("./tfd:TimbreFiscalDigital", nsmgr);
                        // Zero TimbreFiscalDigital nodes is allowed, which suits an unstamped
                        // invoice. Two or more is an error, and exactly one is read.
                        if (lc.Count > 0)
                        {
                            if (lc.Count > 1) return "Hay mas de un Complemento de Timbre Fiscal";
                            n = lc[0];

                            tmp = R.xml4("Version", n);
                            // The stamp must declare Version exactly "1.1".
                            if (tmp != "1.1") return "Version de TimbreFiscal no es 1.1";
                            c.uuid = R.xml4("UUID", n);
                            // An empty UUID is accepted; a non-empty one must pass R.valida_uuid
                            // or the parse stops.
                            if (c.uuid != "") // no siempre hay timbre en cfdi
                            {
                                if (R.valida_uuid(c.uuid) == false) return "UUID no es de 36 caracteres";
                            }

                            c.fecha_timbre = R.str_dt(R.xml4("FechaTimbrado", n));
                            // A year of 1900 matches the initial value of fecha_timbre. When the
                            // converted FechaTimbrado comes out with that year, the current local
                            // time is stored instead.
                            if (c.fecha_timbre.Year == 1900) c.fecha_timbre = System.DateTime.Now;

                            c.serie_sat = R.xml4("NoCertificadoSAT", n);
                            c.sello_sat = R.xml4("SelloSAT", n);
                            tmp = R.xml4("SelloCFD", n);
                            // The stamp's SelloCFD must equal the Sello read from the root,
                            // character for character. On a mismatch the message shows the stamp
                            // value first and the root value second, each on its own line.
                            if (tmp != c.sello_orig) return "SelloCFD del Timbre no corresponde a Comprobante:Sello\n" + tmp + "\n" + c.sello_orig + "\n";
                            
                            c.rfcPAC = R.xml4("RfcProvCertif", n);
                            c.leyendaTim = R.xml4("Leyenda", n);

                        }



                        //**********************************************
                        // ImpuestosLocales
                        //
                        // 
                        // 
                        //***********************************************
                        n = nodo_comple.SelectSingleNode("./implocal:ImpuestosLocales", nsmgr);
                        // Local taxes: each RetencionesLocales child becomes an entry with tipo
                        // "R" and each TrasladosLocales child one with tipo "T". Both go into
                        // c.implocal, withholdings first.
                        if (n != null)
                        {

                            // las retenciones del impuesto local
                            lc = n.SelectNodes("./implocal:RetencionesLocales", nsmgr);
                            if (lc != null)
                            {
                                foreach (System.Xml.XmlNode nre in lc)
                                {
                                    lib_complemento.eIMPLocal nc = new lib_complemento.eIMPLocal();
                                    nc.tipo = "R";
                                    nc.clave = R.xml4("ImpLocRetenido", nre);
                                    nc.tasa = Q.tod(R.xml4("TasadeRetencion", nre));
                                    nc.importe = Q.tod(R.xml4("Importe", nre));
                                    // The clave check runs after the entry is built but before it
                                    // is added, so a rejected entry never reaches c.implocal.
                                    if (nc.clave == "") return "Impuesto Local Retenido invalido";
                                    // c.implocal is created on the first local tax, so it stays
                                    // null when the complement has no entries.
                                    if (c.implocal == null) c.implocal = new System.Collections.Generic.List<lib_complemento.eIMPLocal>();
                                    c.implocal.Add(nc);
                                    sumaIVA += nc.importe;
                                }
                            }

                            // los traslados del impuesto local
                            listaZ = n.SelectNodes("./implocal:TrasladosLocales", nsmgr);
                            if (listaZ != null)
                            {
                                foreach (System.Xml.XmlNode nre in listaZ)
                                {
                                    lib_complemento.eIMPLocal nc = new lib_complemento.eIMPLocal();
                                    nc.tipo = "T";
                                    nc.clave = R.xml4("ImpLocTrasladado", nre);
                                    nc.tasa = Q.tod(R.xml4("TasadeTraslado", nre));
                                    nc.importe = Q.tod(R.xml4("Importe", nre));
                                    if (nc.clave == "") return "Impuesto Local Traslado invalido";
                                    if (c.implocal == null) c.implocal = new System.Collections.Generic.List<lib_complemento.eIMPLocal>();
                                    c.implocal.Add(nc);
                                    sumaIEPS += nc.importe;
                                }
                            }

                        } // del complemento impuesto locales

                        // ***********************************
                        // Donatarias
                        // 
                        // 
                        // 
                        // *************************************
                        n = nodo_comple.SelectSingleNode("./donat:Donatarias", nsmgr);
                        // Only the first donat:Donatarias node is read. The donat list is created
                        // on first use, so it stays null without this complement.
                        if (n != null)
                        {
                            
                            lib_complemento.Donatarias dd = new lib_complemento.Donatarias();
                            dd.noAutorizacion = R.xml4("noAutorizacion", n);
                            // fechaAutorizacion goes through Q.str_dt, the same conversion call
                            // used for the payroll start and end dates.
                            dd.fechaAutorizacion = Q.str_dt(R.xml4("fechaAutorizacion", n));
                            dd.leyenda = R.xml4("leyenda", n);

                            if (c.donat == null) c.donat = new System.Collections.Generic.List<lib_complemento.Donatarias>();
                            c.donat.Add(dd);
                        }





                        // ************************************
                        // Leyendas Fiscales
                        // 
                        // 
                        // 
                        //**************************************
                        n = nodo_comple.SelectSingleNode("./leyendasFisc:LeyendasFiscales", nsmgr);
                        if (n != null)
                        {
                            // A new list replaces any earlier leyendas whenever the complement is
                            // present, so only legends from this document remain. Without the
                            // node, the field keeps its previous value.
                            c.leyendas = new System.Collections.Generic.List<lib_complemento.LeyendasF>();
                            System.Xml.XmlNodeList ll = n.SelectNodes("./leyendasFisc:Leyenda", nsmgr);
                            // Each Leyenda child adds one entry with disposicionFiscal, norma and
                            // textoLeyenda, in document order.
                            foreach (System.Xml.XmlNode nLey in ll)
                            {
                                lib_complemento.LeyendasF ley = new lib_complemento.LeyendasF();
                                ley.disposicionFiscal = R.xml4("disposicionFiscal", nLey);
                                ley.norma = R.xml4("norma", nLey);
                                ley.textoLeyenda = R.xml4("textoLeyenda", nLey);
                                c.leyendas.Add(ley);
                            }
                        }



                        // *****************************************
                        // Complemento Detallista
                        // 
                        // 
                        // 
                        //******************************************
                        n = nodo_comple.SelectSingleNode("./detallista:detallista", nsmgr);
                        // The complements from here through VehiculoUsado are not parsed into
                        // objects. The code keeps the node's full XML text in txtComple and a
                        // label in tipoComple. Each match overwrites both fields, so when a
                        // document holds several, the one checked last wins: with Divisas and
                        // Aerolineas both present, tipoComple ends as "Aerolineas".
                        if (n != null)
                        {
                            c.tipoComple = "detallista";
                            c.txtComple = n.OuterXml;
                        }

                        // ************************************
                        // Complemento de Renovacion de vehiculos
                        //*************************************
                        n = nodo_comple.SelectSingleNode("./decreto:renovacionysustitucionvehiculos", nsmgr);
                        // The label here is the element name renovacionysustitucionvehiculos, all
                        // lower case. Like the other raw-text blocks, it changes only txtComple
                        // and tipoComple, not the dedicated renova field.
                        if (n != null)
                        {
                            c.tipoComple = "renovacionysustitucionvehiculos";
                            c.txtComple = n.OuterXml;
                        }


                        // **************************************
                        // Complemento divisas
                        //***************************************
                        n = nodo_comple.SelectSingleNode("./divisas:Divisas", nsmgr);
                        // Divisas is stored the same way; the divisas field itself is not filled
                        // here.
                        if (n != null)
                        {
                            c.tipoComple = "Divisas";
                            c.txtComple = n.OuterXml;
                        }


                        // Aerolineas overwrites any label and text stored by the blocks above it.
                        n = nodo_comple.SelectSingleNode("./aerolineas:Aerolineas", nsmgr);
                        if (n != null)
                        {
                            c.tipoComple = "Aerolineas";
                            c.txtComple = n.OuterXml;
                        }


                        n = nodo_comple.SelectSingleNode("./pfic:PFintegranteCoordinado", nsmgr);
                        if (n != null)
                        {
                            c.tipoComple = "PFintegranteCoordinado";
                            c.txtComple = n.OuterXml;
                        }


                        n = nodo_comple.SelectSingleNode("./pagoenespecie:PagoEnEspecie", nsmgr);
                        if (n != null)
                        {
                            c.tipoComple = "PagoEnEspecie";
                            c.txtComple = n.OuterXml;
                        }


                        n = nodo_comple.SelectSingleNode("./valesdedespensa:ValesDeDespensa", nsmgr);
                        if (n != null)
                        {
                            c.tipoComple = "ValesDeDespensa";
                            c.txtComple = n.OuterXml;
                        }


                        // TuristaPasajeroExtranjero is stored as raw text like the others; its
                        // label equals the element's local name.
                        n = nodo_comple.SelectSingleNode("./tpe:TuristaPasajeroExtranjero", nsmgr);
                        if (n != null)
                        {
                            c.tipoComple = "TuristaPasajeroExtranjero";
                            c.txtComple = n.OuterXml;
                        }


                        // The label ObrasArteAntiguedades differs from the element name
                        // obrasarteantiguedades, so code that switches on tipoComple must use the
                        // label, not the element name.
                        n = nodo_comple.SelectSingleNode("./obrasarte:obrasarteantiguedades", nsmgr);
                        if (n != null)
                        {
                            c.tipoComple = "ObrasArteAntiguedades";
                            c.txtComple = n.OuterXml;

                        }


                        // Label CertificadoDestruccionVehiculo is likewise not the element name
                        // certificadodedestruccion.
                        n = nodo_comple.SelectSingleNode("./destruccion:certificadodedestruccion", nsmgr);
                        if (n != null)
                        {
                            c.tipoComple = "CertificadoDestruccionVehiculo";
                            c.txtComple = n.OuterXml;
                        }


                        // Label ParcialesConstruccion is stored for the element
                        // parcialesconstruccion.
                        n = nodo_comple.SelectSingleNode("./servicioparcial:parcialesconstruccion", nsmgr);
                        if (n != null)
                        {
                            c.tipoComple = "ParcialesConstruccion";
                            c.txtComple = n.OuterXml;

                        }


                        // VehiculoUsado is the last raw-text complement checked, so it takes
                        // precedence over any earlier one in the same document.
                        n = nodo_comple.SelectSingleNode("./vehiculousado:VehiculoUsado", nsmgr);
                        if (n != null)
                        {
                            c.tipoComple = "VehiculoUsado";
                            c.txtComple = n.OuterXml;
                        }

                        //****************************************
                        // Comercio Exterior
                        // 
                        // 
                        // 
                        // 
                        //***********************************************
                        n = nodo_comple.SelectSingleNode("./cce11:ComercioExterior", nsmgr);
                        // The foreign-trade complement is parsed into c.cce11 by complementoCCE11;
                        // any non-empty message from it ends the parse unchanged.
                        if (n != null )
                        {
                            tmp = complementoCCE11(buf, nodo_cfdi, n, nsmgr, c);
                            if (tmp != "") return tmp;
                        }


                        //******************************************
                        // Complemento Estado de Cuenta Combustible
                        // 
                        // 
                        // 
                        //******************************************
                        lc = nodo_comple.SelectNodes("./ecc12:EstadoDeCuentaCombustible", nsmgr);
                        // The whole node list is passed so complementoECC12 can reject a document
                        // holding more than one statement node. The call happens only when at
                        // least one exists.
                        if (lc.Count > 0)
                        {
                            tmp = complementoECC12(buf, nodo_cfdi,lc, nsmgr, c);
                            if (tmp != "") return tmp;
                        }

                        // ==========================================
                        //  INE
                        //   
                        //   
                        //   
                        //   
                        // ==========================================
                        n = nodo_comple.SelectSingleNode("./ine:INE ", nsmgr);
                        // complementoIne returns an empty string on every path, so this branch
                        // only fills c.ine.
                        if (n != null)
                        {
                            tmp = complementoIne(buf, nodo_cfdi, n, nsmgr, c);
                            if (tmp != "") return tmp;
                        }

                        //********************************************
                        //  Consumo de Combustible
                        //
                        //
                        //
                        //
                        //*********************************************
                        n = nodo_comple.SelectSingleNode("./consumodecombustibles11:ConsumoDeCombustibles", nsmgr);
                        // The fuel-consumption complement goes to complementoCC11, which fails
                        // when the node has no Conceptos child or a concept has no Determinado
                        // entry.
                        if ( n != null)
                        {
                            tmp = complementoCC11(buf, nodo_cfdi, n, nsmgr, c);
                            if (tmp !="") return tmp;
                        }
                        

                        
                        
                        //********************************************
                        // Notarios Publicos
                        // 
                        // 
                        // 
                        //********************************************
                        n = nodo_comple.SelectSingleNode("./notariospublicos:NotariosPublicos", nsmgr);
                        if (n != null)
                        {
                            c.notario = new lib_complemento.NotariosPublicos();
                            // complementoNotarios returns a message only when handed a null node,
                            // so after the null test above its result is normally empty and its
                            // effect is filling c.notario.
                            tmp = complementoNotarios(buf, nodo_cfdi, n, nsmgr, c);
                            if (tmp != "") return tmp;
                        }
                        
                        
                        // nomina
                        listaZ = nodo_comple.SelectNodes("./nomina12:Nomina", nsmgr);
                        // Several nomina12:Nomina nodes are allowed; complementoNomina12 appends
                        // one Nomina12 per node to c.nominas12.
                        if (listaZ.Count > 0)
                        {
                            
                            string txt = "";
                            txt = complementoNomina12(buf, nodo_cfdi, listaZ, nsmgr, c);
                            if (txt != "") return txt;
                        }

                        // Complemento de Pago 20
                        listaZ = nodo_comple.SelectNodes("./pago20:Pagos", nsmgr);
                        if (listaZ.Count > 0)
                        {
                            // At most one pago20:Pagos node is accepted.
                            if (listaZ.Count > 1) return "Complemento Pago20 solo puede haber uno";
                            string ret = "";
                            pago20.Pago20 ppv;
                            // The reader reports problems through its return string, which gets
                            // the "ERR 1811" prefix here, and hands the parsed payment back
                            // through ppv. A null ppv with no message is treated as a failure of
                            // its own.
                            ret = Pago20Xml.complementoPago20(buf, nodo_cfdi, listaZ, nsmgr, c, false, out ppv);
                            if (ret != "") return "ERR 1811 " + ret;
                            if (ppv == null) return "ERR 1812 pago no viene OK";
                            // A fresh list replaces any previous one, so after this block c.pago20
                            // holds exactly the one payment complement of this document.
                            c.pago20 = new System.Collections.Generic.List<pago20.Pago20>();
                            c.pago20.Add(ppv);

                        }
                        //**************************************************
                        // carta porte 
                        // 
                        // 
                        // 
                        // 
                        //**************************************************

                        n = nodo_comple.SelectSingleNode("./cartaporte20:CartaPorte", nsmgr);
                        if (n != null)
                        {
                            string rets = "";
                            porte20.CP20 cp = null;
                            // porte20Xml.leeXml receives the raw buf as well as the node. Its
                            // message is returned unchanged, and c.cartaPorte20 is set only when
                            // it reports no problem.
                            rets = porte20Xml.leeXml(buf, n, nsmgr, out cp);
                            if (rets != "") return rets;
                            c.cartaPorte20 = cp;
                        }
                            
                        
                    }   // del complemento

                    // Reaching here means every required node was present and every check passed.
                    return "";
                }
                catch (System.Exception ex)
                {
                    string tet = ex.ToString();
                    // ex.ToString() includes the exception type, message and stack trace, so the
                    // returned text can be long. The "ERR 12345" prefix sets it apart from the
                    // validation messages above.
                    return "ERR 12345   " + tet;
                }

            }

            

            /// <summary>
            /// Fills c.notario from a notariospublicos:NotariosPublicos node, in order: property
            /// descriptions, operation data, notary data, then sellers and buyers. Every section
            /// below the node is optional and is skipped when absent. It returns a message only for
            /// a null node and an empty string otherwise; an exception is not caught here and
            /// reaches the caller.
            /// </summary>
            static string complementoNotarios( string buf, System.Xml.XmlNode nodo_cfdi, System.Xml.XmlNode n1, System.Xml.XmlNamespaceManager nsmgr, eComprobante40 c)
            {
                if (n1 == null) return "NO viene Nodo Notarios";
                
                c.notario = new lib_complemento.NotariosPublicos();
                System.Xml.XmlNodeList l1;

                // ***  inmuebles
                l1 = n1.SelectNodes("./notariospublicos:DescInmuebles/notariospublicos:DescInmueble", nsmgr);
                // Each DescInmueble becomes one entry in lista_inmuebles, in document order, with
                // every address attribute copied as text.
                foreach (System.Xml.XmlNode no in l1)
                {
                    lib_complemento.eDescInmueble no1 = new lib_complemento.eDescInmueble();

                    no1.TipoInmueble = R.xml4("TipoInmueble", no);
                    no1.Calle = R.xml4("Calle", no);
                    no1.NoExterior = R.xml4("NoExterior", no);
                    no1.NoInterior = R.xml4("NoInterior", no);
                    no1.Colonia = R.xml4("Colonia", no);
                    no1.Localidad = R.xml4("Localidad", no);
                    no1.Referencia = R.xml4("Referencia", no);
                    no1.Municipio = R.xml4("Municipio", no);
                    no1.Estado = R.xml4("Estado", no);
                    no1.Pais = R.xml4("Pais", no);
                    no1.CodigoPostal = R.xml4("CodigoPostal", no);
                    c.notario.lista_inmuebles.Add(no1);
                }

                // Datos Operacion
                System.Xml.XmlNode no2;
                
                no2 = n1.SelectSingleNode("./notariospublicos:DatosOperacion", nsmgr);
                if (no2 != null)
                {
                    c.notario.do_NumInstrumentoNotarial = R.xml4("NumInstrumentoNotarial", no2);
                    // The instrument date is stored as the text found, not converted.
                    // MontoOperacion, Subtotal and IVA go through Q.tod into decimal fields.
                    c.notario.do_FechaInstNotarial = R.xml4("FechaInstNotarial", no2);
                    c.notario.do_MontoOperacion = Q.tod(R.xml4("MontoOperacion", no2));
                    c.notario.do_Subtotal = Q.tod(R.xml4("Subtotal", no2));
                    c.notario.do_IVA = Q.tod(R.xml4("IVA", no2));
                }


                // Datos Notario
                no2 = n1.SelectSingleNode("./notariospublicos:DatosNotario", nsmgr);
                if (no2 != null)
                {
                    c.notario.dn_CURP = R.xml4("CURP", no2);
                    c.notario.dn_NumNotaria = R.xml4("NumNotaria", no2);
                    c.notario.dn_EntidadFederativa = R.xml4("EntidadFederativa", no2);
                    c.notario.dn_Adscripcion = R.xml4("Adscripcion", no2);
                }

                // Datos de los Enajenantes
                //
                // 
                //
                //
                //
                //
                no2 = n1.SelectSingleNode("./notariospublicos:DatosEnajenante", nsmgr);
                if (no2 != null)
                {

                    c.notario.de_CoproSocConyugalE = R.xml4("CoproSocConyugalE", no2);

                    // Upper-casing makes "No" and "no" choose the single-seller branch. Any other
                    // value, including "Si" or an empty attribute, takes the co-ownership branch
                    // and looks for DatosEnajenantesCopSC instead.
                    if (c.notario.de_CoproSocConyugalE.ToUpper() == "NO")
                    {
                        // un solo enajenante
                        l1 = no2.SelectNodes("./notariospublicos:DatosUnEnajenante", nsmgr);
                        if (l1 != null)
                        {

                            foreach (System.Xml.XmlNode n7 in l1)
                            {
                                lib_complemento.eAdquiriente no1 = new lib_complemento.eAdquiriente();

                                no1.Nombre = R.xml4("Nombre", n7);
                                no1.ApellidoPaterno = R.xml4("ApellidoPaterno", n7);
                                no1.ApellidoMaterno = R.xml4("ApellidoMaterno", n7);

                                no1.RFC = R.xml4("RFC", n7);
                                no1.CURP = R.xml4("CURP", n7);
                                // The code reads no percentage in this branch and records a lone
                                // seller with Porcentaje 100.
                                no1.Porcentaje = 100;

                                c.notario.lista_enajenantes.Add(no1);
                            }
                        }
                    }
                    else
                    {
                        // varios enajenantes
                        l1 = no2.SelectNodes("./notariospublicos:DatosEnajenantesCopSC/notariospublicos:DatosEnajenanteCopSC", nsmgr);
                        if (l1 != null)
                        {
                            foreach (System.Xml.XmlNode nn in l1)
                            {
                                lib_complemento.eAdquiriente no1 = new lib_complemento.eAdquiriente();
                                no1.Nombre = R.xml4("Nombre", nn);
                                no1.ApellidoPaterno = R.xml4("ApellidoPaterno", nn);
                                no1.ApellidoMaterno = R.xml4("ApellidoMaterno", nn);
                                no1.RFC = R.xml4("RFC", nn);
                                no1.CURP = R.xml4("CURP", nn);
                                // In the co-ownership branch, each participant's share comes from
                                // its own Porcentaje attribute. Nothing checks that the shares add
                                // up to 100.
                                no1.Porcentaje = Q.tod(R.xml4("Porcentaje", nn));
                                c.notario.lista_enajenantes.Add(no1);
                            }
                        }
                    }
                } // enajenante

                // *************************************
                // Datos Adquirientes
                // 
                // 
                // 
                //*************************************

                no2 = n1.SelectSingleNode("./notariospublicos:DatosAdquiriente", nsmgr);
                // Buyers follow the same rule as sellers, keyed on DatosAdquiriente's
                // CoproSocConyugalE. "NO" in any case reads DatosUnAdquiriente with Porcentaje
                // 100; anything else reads the CopSC list with its own percentages. Sellers and
                // buyers are both stored as eAdquiriente objects.
                if (no2 != null)
                {
                    c.notario.da_CoproSocConyugalE = R.xml4("CoproSocConyugalE", no2);

                    if (c.notario.da_CoproSocConyugalE.ToUpper() == "NO")
                    {
                        // un solo adquiriente
                        l1 = no2.SelectNodes("./notariospublicos:DatosUnAdquiriente", nsmgr);
                        if (l1 != null)
                        {
                            foreach (System.Xml.XmlNode n7 in l1)
                            {
                                lib_complemento.eAdquiriente no1 = new lib_complemento.eAdquiriente();

                                no1.Nombre = R.xml4("Nombre", n7);
                                no1.ApellidoPaterno = R.xml4("ApellidoPaterno", n7);
                                no1.ApellidoMaterno = R.xml4("ApellidoMaterno", n7);

                                no1.RFC = R.xml4("RFC", n7);
                                no1.CURP = R.xml4("CURP", n7);
                                no1.Porcentaje = 100;


                                c.notario.lista_adquirientes.Add(no1);
                            }
                        }
                    }
                    else
                    {
                        // varios adquirientes
                        l1 = no2.SelectNodes("./notariospublicos:DatosAdquirientesCopSC/notariospublicos:DatosAdquirienteCopSC", nsmgr);
                        if (l1 != null)
                        {
                            foreach (System.Xml.XmlNode nn in l1)
                            {
                                lib_complemento.eAdquiriente no1 = new lib_complemento.eAdquiriente();
                                no1.Nombre = R.xml4("Nombre", nn);
                                no1.ApellidoPaterno = R.xml4("ApellidoPaterno", nn);
                                no1.ApellidoMaterno = R.xml4("ApellidoMaterno", nn);
                                no1.RFC = R.xml4("RFC", nn);
                                no1.CURP = R.xml4("CURP", nn);
                                no1.Porcentaje = Q.tod(R.xml4("Porcentaje", nn));

                                c.notario.lista_adquirientes.Add(no1);
                            }
                        }
                    }
                } // adquirientes

                return "";
            } // extraer complemento notarios



            /// <summary>
            /// Reads each nomina12:Nomina node into a new Nomina12 appended to c.nominas12. It
            /// takes header dates and totals, issuer and SNCF data, and the required receiver. Then
            /// come optional perceptions (with overtime, shares, pension and severance),
            /// deductions, other payments (with employment subsidy and balance compensation) and
            /// disabilities. FechaPago and the Receptor node are required, and their absence
            /// returns a message.
            /// </summary>
            static string complementoNomina12(string buf, System.Xml.XmlNode nodo_cfdi, System.Xml.XmlNodeList listaZ, System.Xml.XmlNamespaceManager nsmgr, eComprobante40 c)
            {

                string temp = "";
                // paso is updated before each stage and reported in the catch message. If reading
                // an overtime entry throws, for example, the message says paso 10, which points to
                // that stage.
                string paso = "1";

                try
                {
                    
                    System.Xml.XmlNodeList l1 = null, lp = null;
                    System.Xml.XmlNode n1, nn;
                    
                    int wi = 0;
                    lib_complemento.Nomina12 p1 = null;
                    
                    // The list is created only when missing, so nominas from an earlier use of c
                    // remain and the new ones follow them.
                    if (c.nominas12 == null) c.nominas12 = new System.Collections.Generic.List<lib_complemento.Nomina12>();

                    foreach (System.Xml.XmlNode nodoZ in listaZ)
                    {
                        wi++;
                        // version 12
                        paso = "2";
                        p1 = new lib_complemento.Nomina12();    // v12
                        // The Nomina12 is added before its fields are filled, so an early return
                        // for a missing FechaPago or Receptor leaves a partly filled entry in
                        // c.nominas12.
                        c.nominas12.Add(p1);        // v12 lista en el comprobante

                        p1.TipoNomina = R.xml4("TipoNomina", nodoZ);

                        temp = R.xml4("FechaInicialPago", nodoZ);
                        p1.FechaInicialPago = Q.str_dt(temp);
                        temp = R.xml4("FechaFinalPago", nodoZ);
                        p1.FechaFinalPago = Q.str_dt(temp);
                        temp = R.xml4("FechaPago", nodoZ);
                        if (temp == "") return "No viene FechaPago en Nomina";
                        // FechaPago is parsed with DateTime.TryParse under the current culture,
                        // unlike the start and end dates, which go through Q.str_dt; only
                        // FechaPago is required.
                        if (System.DateTime.TryParse(temp, out p1.FechaPago) == false) return "FechaPago de Nomina invalida: " + temp;
                        p1.NumDiasPagados = Q.tod(R.xml4("NumDiasPagados", nodoZ));
                        p1.TotalPercepciones = Q.tod(R.xml4("TotalPercepciones", nodoZ));
                        p1.TotalDeducciones = Q.tod(R.xml4("TotalDeducciones",nodoZ));
                        p1.TotalOtrosPagos = Q.tod(R.xml4("TotalOtrosPagos", nodoZ));

                        //*******************************
                        // Emisor
                        // 
                        // 
                        // 
                        //*******************************
                        paso = "3";
                        n1 = nodoZ.SelectSingleNode("./nomina12:Emisor", nsmgr);
                        // The payroll issuer node is optional; without it EmisorCurp,
                        // RegistroPatronal and RfcPatronOrigen keep their initial values.
                        if (n1 != null)
                        {
                            p1.EmisorCurp = R.xml4("Curp", n1);
                            p1.RegistroPatronal = R.xml4("RegistroPatronal", n1);
                            p1.RfcPatronOrigen = R.xml4("RfcPatronOrigen", n1);
                        } // del emisor

                        //***********************************
                        // Entidad SNCF             
                        // 
                        // 
                        // 
                        //**********************************
                        paso = "4";
                        // EntidadSNCF is looked up from the nomina node through the Emisor path,
                        // so it is found only when nested under nomina12:Emisor.
                        nn = nodoZ.SelectSingleNode("./nomina12:Emisor/nomina12:EntidadSNCF", nsmgr);
                        if (nn != null)
                        {
                            p1.SNCF_OrigenRecurso = R.xml4("OrigenRecurso", nn);
                            p1.SNCF_MontoRecursoPropio = Q.tod(R.xml4("MontoRecursoPropio", nn));

                        } // del SNCF

                        //*******************************
                        // Receptor
                        // 
                        // 
                        // 
                        //*******************************
                        paso = "5";
                        n1 = nodoZ.SelectSingleNode("./nomina12:Receptor", nsmgr);
                        // The receiver node is required and is also the parent for the
                        // SubContratacion lookup below.
                        if (n1 == null) return "NO hay Nodo Receptor de Nomina";

                        p1.CURP = R.xml4("Curp", n1);
                        p1.NumSeguridadSocial = R.xml4("NumSeguridadSocial", n1);
                        p1.FechaInicioRelLaboral = Q.str_dt(R.xml4("FechaInicioRelLaboral", n1));
                        
                        // The attribute name is spelled with ü; a value under a plain Antiguedad
                        // attribute would not be picked up by this name.
                        p1.Antiguedad = R.xml4("Antigüedad", n1);
                        p1.TipoContrato = R.xml4("TipoContrato", n1);
                        p1.Sindicalizado = R.xml4("Sindicalizado", n1);
                        p1.TipoJornada = R.xml4("TipoJornada", n1);
                        p1.TipoRegimen = R.xml4("TipoRegimen", n1);
                        p1.NumEmpleado = R.xml4("NumEmpleado", n1);
                        p1.Departamento = R.xml4("Departamento", n1);
                        p1.Puesto = R.xml4("Puesto", n1);
                        p1.RiesgoPuesto = R.xml4("RiesgoPuesto", n1);
                        p1.PeriodicidadPago = R.xml4("PeriodicidadPago", n1);

                        p1.Banco = R.xml4("Banco", n1);
                        p1.CuentaBancaria = R.xml4("CuentaBancaria", n1);

                        p1.ClaveEntFed = R.xml4("ClaveEntFed", n1);
                        p1.SalarioBaseCotApor = Q.tod(R.xml4("SalarioBaseCotApor", n1));
                        p1.SalarioDiarioIntegrado = Q.tod(R.xml4("SalarioDiarioIntegrado", n1));

                        
                        paso = "6";
                        // Each SubContratacion child of the receiver adds one entry with RfcLabora
                        // and PorcentajeTiempo. The list is created only when at least one exists.
                        l1= n1.SelectNodes("./nomina12:SubContratacion", nsmgr);
                        if (l1 != null && l1.Count > 0)
                        {
                            if (p1.subcontratacion == null) p1.subcontratacion = new System.Collections.Generic.List<lib_complemento.eSubContratacion12>();
                            foreach (System.Xml.XmlNode n2 in l1)
                            {
                                lib_complemento.eSubContratacion12 sc = new lib_complemento.eSubContratacion12();
                                sc.RfcLabora = R.xml4("RfcLabora", n2);
                                sc.PorcentajeTiempo = Q.tod(R.xml4("PorcentajeTiempo",n2));

                                p1.subcontratacion.Add(sc);
                            }
                        }


                        //********************************
                        // Percepciones  Detalles
                        // 
                        // 
                        // 
                        //********************************
                        l1 = null;
                        paso = "7";
                        // Perceptions are optional. When present, their totals, the individual
                        // Percepcion entries, JubilacionPensionRetiro and SeparacionIndemnizacion
                        // are all read from under this node.
                        n1 = nodoZ.SelectSingleNode("./nomina12:Percepciones", nsmgr);
                        if (n1 == null)
                        {
                            // no hay percepciones
                        }
                        else
                        {
                            p1.TotalSueldos = Q.tod(R.xml4("TotalSueldos", n1));
                            p1.TotalSeparacionIndemnizacion = Q.tod(R.xml4("TotalSeparacionIndemnizacion", n1));
                            // The XML attribute is TotalJubilacionPensionRetiro, while the target
                            // field is spelled TotalJubiliacionPensionRetiro; this line does the
                            // mapping, not the names.
                            p1.TotalJubiliacionPensionRetiro = Q.tod(R.xml4("TotalJubilacionPensionRetiro", n1));
                            p1.Perc_TotalGravado = Q.tod(R.xml4("TotalGravado", n1));
                            p1.Perc_TotalExento = Q.tod(R.xml4("TotalExento", n1));


                            paso = "8";
                            l1 = n1.SelectNodes("./nomina12:Percepcion", nsmgr);
                            if (l1 != null)
                            {
                                if (p1.percepcion == null) p1.percepcion = new System.Collections.Generic.List<lib_complemento.ePercepcion12>();

                                foreach (System.Xml.XmlNode nodoP in l1)
                                {
                                    paso = "9";
                                    lib_complemento.ePercepcion12 p2 = new lib_complemento.ePercepcion12();

                                    p2.TipoPercepcion = R.xml4("TipoPercepcion", nodoP);
                                    p2.Clave = R.xml4("Clave", nodoP);
                                    p2.Concepto = R.xml4("Concepto", nodoP);
                                    p2.ImporteGravado = Q.tod(R.xml4("ImporteGravado", nodoP));
                                    p2.ImporteExento = Q.tod(R.xml4("ImporteExento", nodoP));
                                    // The perception is added to the list before its overtime and
                                    // share entries are attached to p2; they still end up on the
                                    // same object.
                                    p1.percepcion.Add(p2);

                                    //*************************************
                                    // Horas Extra
                                    // 
                                    // 
                                    // 
                                    //*************************************
                                    paso = "10";
                                    // Overtime entries belong to the individual perception, not to
                                    // the payroll. Each one gives days, hours type, hours and
                                    // amount paid.
                                    lp = nodoP.SelectNodes("./nomina12:HorasExtra", nsmgr);
                                    if (lp != null && lp.Count > 0)
                                    {
                                        if (p2.horasExtra == null) p2.horasExtra = new System.Collections.Generic.List<lib_complemento.eHorasExtra12>();

                                        foreach (System.Xml.XmlNode nodoD in lp)
                                        {
                                            lib_complemento.eHorasExtra12 x2 = new lib_complemento.eHorasExtra12();
                                            x2.Dias = Q.toi(R.xml4("Dias", nodoD));
                                            x2.TipoHoras = R.xml4("TipoHoras", nodoD);
                                            x2.HorasExtra = Q.tod(R.xml4("HorasExtra", nodoD));
                                            x2.ImportePagado = Q.tod(R.xml4("ImportePagado", nodoD));
                                            p2.horasExtra.Add(x2);
                                        }
                                    } // horas extra existentes


                                    //***************
                                    // acciones
                                    //***************
                                    paso = "11";
                                    // AccionesOTitulos entries also hang off the perception,
                                    // recording market value and grant price.
                                    lp = nodoP.SelectNodes("./nomina12:AccionesOTitulos", nsmgr);
                                    if (lp != null && lp.Count > 0)
                                    {
                                        if (p2.acciones == null) p2.acciones = new System.Collections.Generic.List<lib_complemento.eAccionesOTitulos12>();

                                        foreach (System.Xml.XmlNode nodoD in lp)
                                        {
                                            lib_complemento.eAccionesOTitulos12 x2 = new lib_complemento.eAccionesOTitulos12();
                                            x2.ValorMercado = Q.tod(R.xml4("ValorMercado", nodoD));
                                            x2.PrecioAlOtorgarse = Q.tod(R.xml4("PrecioAlOtorgarse", nodoD));
                                            p2.acciones.Add(x2);
                                        }
                                    } // acciones existentes


                                    paso = "12";

                                } // for each nodo percepcion v12
                            } // si hay percepciones


                            //******************************
                            // Jubilacion Pension Retirp
                            // 
                            // 
                            // 
                            //******************************
                            l1 = n1.SelectNodes("./nomina12:JubilacionPensionRetiro", nsmgr);
                            paso = "13";
                            // Pension and severance blocks are read from the Percepciones node,
                            // not from each Percepcion. Within one Nomina, every
                            // JubilacionPensionRetiro node adds one entry.
                            if (l1 != null)
                            {
                                if (p1.jubilacion == null) p1.jubilacion = new System.Collections.Generic.List<lib_complemento.eJubilacionPensionRetiro12>();


                                foreach (System.Xml.XmlNode nn2 in l1)
                                {
                                    paso = "14";
                                    lib_complemento.eJubilacionPensionRetiro12 np = new lib_complemento.eJubilacionPensionRetiro12();

                                    np.TotalUnaExhibicion = Q.tod(R.xml4("TotalUnaExhibicion", nn2));
                                    np.TotalParcialidad = Q.tod(R.xml4("TotalParcialidad", nn2));
                                    np.MontoDiario = Q.tod(R.xml4("MontoDiario", nn2));
                                    np.IngresoAcumulable = Q.tod(R.xml4("IngresoAcumulable", nn2));
                                    np.IngresoNoAcumulable = Q.tod(R.xml4("IngresoNoAcumulable", nn2));
                                    p1.jubilacion.Add(np);
                                }
                            } // hay pensiones

                            
                            //***********************************
                            // Separacion Indemnizacion
                            // 
                            // 
                            // 
                            // 
                            //***********************************
                            paso = "16";
                            l1 = n1.SelectNodes("./nomina12:SeparacionIndemnizacion", nsmgr);
                            if (l1 != null)
                            {
                                if (p1.separacion == null) p1.separacion = new System.Collections.Generic.List<lib_complemento.eSeparacionIndemnizacion12>();
                                foreach (System.Xml.XmlNode nn2 in l1)
                                {
                                    paso = "17";
                                    lib_complemento.eSeparacionIndemnizacion12 np = new lib_complemento.eSeparacionIndemnizacion12();

                                    np.TotalPagado = Q.tod(R.xml4("TotalPagado", nn2));
                                    // The years-of-service attribute name contains ñ
                                    // (NumAñosServicio); its value goes through Q.toi.
                                    np.NumAnosServicio = Q.toi(R.xml4("NumAñosServicio", nn2));
                                    np.UltimoSueldoMensOrd = Q.tod(R.xml4("UltimoSueldoMensOrd", nn2));
                                    np.IngresoAcumulable = Q.tod(R.xml4("IngresoAcumulable", nn2));
                                    np.IngresoNoAcumulable = Q.tod(R.xml4("IngresoNoAcumulable", nn2));
                                    p1.separacion.Add(np);
                                }
                            } // hay separaciones



                        } // del nodo de percepciones




                        //******************************
                        // Deducciones
                        //
                        //
                        //
                        //
                        //
                        //******************************
                        paso = "18";
                        // Deductions are optional. The two totals are read from the Deducciones
                        // node, and each Deduccion child adds one entry with type, key, concept
                        // and amount.
                        n1 = nodoZ.SelectSingleNode("./nomina12:Deducciones", nsmgr);
                        if (n1 == null)
                        {
                            // no hay deducciones
                        }
                        else
                        {
                            p1.Deduc_TotalOtrasDeducciones = Q.tod(R.xml4("TotalOtrasDeducciones", n1));
                            p1.Deduc_TotalImpuestosRetenidos = Q.tod(R.xml4("TotalImpuestosRetenidos", n1));


                            //**************************
                            // Deduccion detalle
                            //
                            //
                            //
                            //
                            //**************************
                            l1 = n1.SelectNodes("./nomina12:Deduccion", nsmgr);
                            paso = "19";
                            if (l1 != null)
                            {
                                if (p1.deduccion == null) p1.deduccion = new System.Collections.Generic.List<lib_complemento.eDeduccion12>();

                                foreach (System.Xml.XmlNode nodoD in l1)
                                {
                                    paso = "20";
                                    lib_complemento.eDeduccion12 nd = new lib_complemento.eDeduccion12();

                                    nd.TipoDeduccion = R.xml4("TipoDeduccion", nodoD);
                                    nd.Clave = R.xml4("Clave", nodoD);
                                    nd.Concepto = R.xml4("Concepto", nodoD);
                                    nd.Importe = Q.tod(R.xml4("Importe", nodoD));
                                    p1.deduccion.Add(nd);
                                }

                            }

                        } // de las deducciones


                        //***************************************
                        // otros pagos
                        // 
                        // 
                        // 
                        // 
                        //***************************************

                        paso = "21";
                        // Other payments are optional. Each OtroPago adds an entry, and its
                        // SubsidioAlEmpleo and CompensacionSaldosAFavor children are attached to
                        // that entry.
                        n1 = nodoZ.SelectSingleNode("./nomina12:OtrosPagos", nsmgr);
                        if (n1 == null)
                        {
                            // nno hay otros pagos
                        }
                        else
                        {
                            l1 = n1.SelectNodes("./nomina12:OtroPago", nsmgr);
                            paso = "22";
                            if (l1 != null)
                            {
                                if (p1.otrosPagos == null) p1.otrosPagos = new System.Collections.Generic.List<lib_complemento.eOtrosPagos12>();

                                foreach (System.Xml.XmlNode nodoD in l1)
                                {
                                    paso = "23";
                                    lib_complemento.eOtrosPagos12 nd = new lib_complemento.eOtrosPagos12();

                                    nd.TipoOtroPago = R.xml4("TipoOtroPago", nodoD);
                                    nd.Clave = R.xml4("Clave", nodoD);
                                    nd.Concepto = R.xml4("Concepto", nodoD);
                                    nd.Importe = Q.tod(R.xml4("Importe", nodoD));
                                    p1.otrosPagos.Add(nd);


                                    //******************************
                                    // Otros pagos Subsidiao
                                    // 
                                    // 
                                    // 
                                    // 
                                    //******************************
                                    lp = nodoD.SelectNodes("./nomina12:SubsidioAlEmpleo", nsmgr);
                                    paso = "24";
                                    // The subsidy list on nd is created only when a
                                    // SubsidioAlEmpleo child exists, so it stays null for other
                                    // payments without one.
                                    if (lp != null && lp.Count > 0)
                                    {
                                        if (nd.subsidio == null) nd.subsidio = new System.Collections.Generic.List<lib_complemento.eSubsidioAlEmpleo12>();
                                        foreach (System.Xml.XmlNode nodoDs in lp)
                                        {
                                            lib_complemento.eSubsidioAlEmpleo12 ns = new lib_complemento.eSubsidioAlEmpleo12();
                                            ns.SubsidioCausado = Q.tod(R.xml4("SubsidioCausado", nodoDs));
                                            nd.subsidio.Add(ns);
                                        }
                                    }

                                    //***********************************
                                    // Otros pagos Saldo A Favor
                                    // 
                                    // 
                                    // 
                                    // 
                                    //*************************************
                                    lp = nodoD.SelectNodes("./nomina12:CompensacionSaldosAFavor", nsmgr);
                                    paso = "25";
                                    if (lp != null && lp.Count > 0)
                                    {
                                        if (nd.saldoFavor == null) nd.saldoFavor = new System.Collections.Generic.List<lib_complemento.eCompensacionSaldosAFavor12>();

                                        foreach (System.Xml.XmlNode nodoDs in lp)
                                        {
                                            lib_complemento.eCompensacionSaldosAFavor12 ns = new lib_complemento.eCompensacionSaldosAFavor12();
                                            ns.SaldoAFavor = Q.tod(R.xml4("SaldoAFavor", nodoDs));
                                            // The year attribute here is spelled Año with ñ, as in
                                            // InformacionGlobal.
                                            ns.Ano = Q.toi(R.xml4("Año", nodoDs));
                                            ns.RemanenteSalFav = Q.tod(R.xml4("RemanenteSalFav", nodoDs));
                                            nd.saldoFavor.Add(ns);
                                        }
                                    }
                                }
                            }


                        } // de otros pagos


                        // *****************************
                        // Incapacidades
                        // 
                        // 
                        // 
                        //******************************
                        paso = "26";
                        // Disabilities are optional; each Incapacidad adds its days, type and
                        // amount.
                        n1 = nodoZ.SelectSingleNode("./nomina12:Incapacidades", nsmgr);
                        if (n1 == null)
                        {
                            // no hay incapacidades
                        }
                        else
                        {
                            l1 = n1.SelectNodes("./nomina12:Incapacidad", nsmgr);
                            paso = "27";
                            if (l1 != null)
                            {
                                if (p1.incapacidades == null) p1.incapacidades = new System.Collections.Generic.List<lib_complemento.eIncapacidad12>();

                                foreach (System.Xml.XmlNode nodoD in l1)
                                {
                                    paso = "28";
                                    lib_complemento.eIncapacidad12 nd = new lib_complemento.eIncapacidad12();

                                    nd.DiasIncapacidad = Q.tod(R.xml4("DiasIncapacidad", nodoD));
                                    nd.TipoIncapacidad = R.xml4("TipoIncapacidad", nodoD);
                                    nd.ImporteMonetario = Q.tod(R.xml4("ImporteMonetario", nodoD));
                                    p1.incapacidades.Add(nd);
                                }
                            }
                            paso = "29";

                        } // de las incapacidades



                    } // nominas

                    return "";

                }
                catch (System.Exception ex)
                {
                    // Only the step marker and the exception text are returned. The Nomina12 being
                    // read stays in c.nominas12 as far as it was filled.
                    return "ERR Nomina12  paso" + paso + "    " + ex.ToString();

                }
            } // complementoNomina12


            /// <summary>
            /// Checks a GastosHidrocarburos complement against two rules before walking it. More
            /// than one node returns a GCEH999 message, and a TipoDeComprobante other than "E" in
            /// c.tipo returns GCEH102; because it reads c.tipo, it must run after the header has
            /// been filled. It then goes through each Erogacion with its DocumentoRelacionado,
            /// Actividades and CentroCostos children and returns an empty string when nothing
            /// fails.
            /// </summary>
            static string complementoGH( string buf, System.Xml.XmlNode nodo_cfdi, System.Xml.XmlNodeList listaGH, System.Xml.XmlNamespaceManager nsmgr, eComprobante40 c)
            {
                //************************************
                // Complemento Gastos de Hidrocarburos 
                //    en producion                              
                //***********************************
                if (listaGH.Count > 1) return "999 GCEH999 Mas de un nodo de GastosHidrocarburos";
                if (c.tipo != "E") return "102 GCEH102 El atributo TipoDeComprobante no cumple con el valor permitido.";


                string tmp;

                System.Xml.XmlNodeList l2g = listaGH[0].SelectNodes("./gceh:Erogacion", nsmgr);

                foreach (System.Xml.XmlNode nErog in l2g)
                {
                    decimal Porcen = Q.tod(R.xml4("Porcentaje", nErog));
                    System.Xml.XmlNodeList l2g2 = nErog.SelectNodes("./gceh:DocumentoRelacionado", nsmgr);
                    if (l2g2 == null) return "999 GCEH999 No hay DocumentoRelacionado";

                    foreach (System.Xml.XmlNode nDocuRel in l2g2)
                    {
                        tmp = R.xml4("OrigenErogacion", nDocuRel);
                        int Mes = Q.toi(R.xml4("Mes", nDocuRel));

                        if (nDocuRel.Attributes["FolioFiscalVinculado"] != null)
                        {
                            System.DateTime FechaFolioFiscalVinculado = Q.str_dt(R.xml4("FechaFolioFiscalVinculado", nDocuRel));
                        }


                        
                    } // del for each de OrigenErogacion


                    //******************************
                    // Actividades
                    // 
                    // 
                    // 
                    //********************************
                    l2g2 = nErog.SelectNodes("./gceh:Actividades", nsmgr);

                    string SubActividadRelacionada = "", TareaRelacionada = "", ActividadRelacionada = "";
                    foreach (System.Xml.XmlNode nAct in l2g2)
                    {
                        ActividadRelacionada = R.xml4("ActividadRelacionada", nAct);


                        //******************************
                        // Sub Actividades
                        // Tareas Relacionadas
                        // 
                        // 
                        //********************************

                        System.Xml.XmlNodeList l2 = nAct.SelectNodes("./gceh:SubActividades", nsmgr);
                        foreach (System.Xml.XmlNode nSubAct in l2)
                        {
                            SubActividadRelacionada = R.xml4("SubActividadRelacionada", nSubAct);

                            System.Xml.XmlNodeList l3 = nSubAct.SelectNodes("./gceh:Tareas", nsmgr);
                            foreach (System.Xml.XmlNode nTareas in l3)
                            {
                                TareaRelacionada = R.xml4("TareaRelacionada", nTareas);
                            }
                        } // sub actividades


                    } // actividades



                    //*******************************
                    // 
                    // Centros de Costos
                    // 
                    // 
                    // 
                    //**********************
                    l2g2 = nErog.SelectNodes("./gceh:CentroCostos", nsmgr);

                    string Campo = "";
                    string Yacimiento = "";
                    string Pozo = "";
                    foreach (System.Xml.XmlNode nhidroc in l2g2)
                    {
                        // todos son atributos
                        Campo = R.xml4("Campo", nhidroc);

                        System.Xml.XmlNodeList l2 = nhidroc.SelectNodes("./gceh:Yacimientos", nsmgr);
                        foreach (System.Xml.XmlNode n5a in l2)
                        {
                            Yacimiento = R.xml4("Yacimiento", n5a);

                            System.Xml.XmlNodeList l3 = n5a.SelectNodes("./gceh:Pozos", nsmgr);
                            foreach (System.Xml.XmlNode nPozos in l3)
                            {
                                Pozo = R.xml4("Pozo", nPozos);
                            } // fo pozo
                        } // yacimiento
                    } // centro costos

                } // erogacion

                return "";
            } // complementoGH





            /// <summary>
            /// Fills c.ine from the INE complement. It reads version, process, committee and an
            /// IdContabilidad from the root, then builds one IneEntidad per ine:Entidad with its
            /// state key and scope. Every path returns an empty string; only an exception can
            /// interrupt it, and that propagates to the caller.
            /// </summary>
            static string complementoIne(string buf, System.Xml.XmlNode nodo_cfdi, System.Xml.XmlNode n1, System.Xml.XmlNamespaceManager nsmgr, eComprobante40 c)
            {
                //**********************************************
                // ine 
                // 
                // 
                // 
                // 
                // 
                //*********************************************
                c.ine = new lib_complemento.Ine();
                c.ine.version = R.xml4("Version", n1);
                c.ine.proceso = R.xml4("TipoProceso", n1);
                c.ine.comite = R.xml4("TipoComite", n1);

                // The root's IdContabilidad goes into contaOrd through Q.toi.
                c.ine.contaOrd = Q.toi(R.xml4("IdContabilidad", n1));

                System.Xml.XmlNodeList l = n1.SelectNodes("./ine:Entidad", nsmgr);
                foreach (System.Xml.XmlNode n2 in l)
                {
                    lib_complemento.IneEntidad ee = new lib_complemento.IneEntidad();


                    ee.estado = R.xml4("ClaveEntidad", n2);
                    ee.ambito = R.xml4("Ambito", n2);
                    System.Xml.XmlNodeList l2 = n2.SelectNodes("./ine:Contabilidad", nsmgr);
                    int wi = 0;
                    int wid = 0;
                    string stemp = "";
                    // wi counts Contabilidad nodes within one entity and restarts at 0 for each
                    // entity. Only the first three ids are kept, in conta1, conta2 and conta3;
                    // with five nodes, the fourth and fifth fall through the switch and are
                    // dropped.
                    foreach (System.Xml.XmlNode n3 in l2)
                    {
                        wi++;
                        stemp = R.xml4("IdContabilidad", n3);
                        wid = Q.toi(stemp);
                        switch (wi)
                        {
                            case 1:
                                ee.conta1 = wid;
                                break;
                            case 2:
                                ee.conta2 = wid;
                                break;
                            case 3:
                                ee.conta3 = wid;
                                break;
                        }

                    }
                    // Entities are appended in document order, each with up to three accounting
                    // ids.
                    c.ine.entidades.Add(ee);

                }
                return "";
            } // del ine



            /// <summary>
            /// Fills a new c.cdc from a fuel-consumption complement. It reads account number,
            /// subtotal, total and operation type from the root, then builds one
            /// ConsumoDeCombustibleConcepto per ConceptoConsumoDeCombustibles under each Conceptos
            /// node. It returns a message when there is no Conceptos node or a concept has no
            /// Determinado tax entry, and an empty string otherwise.
            /// </summary>
            static string complementoCC11(string buf, System.Xml.XmlNode nodo_cfdi, System.Xml.XmlNode n1, System.Xml.XmlNamespaceManager nsmgr, lib_ef40.eComprobante40 c)
            {
                //***************************************
                // Consumo de combustibles
                // 
                // 
                // 
                // 
                //***************************************
                string tmp = "";
                System.Xml.XmlNodeList lc;
                c.cdc = new lib_complemento.ConsumoDeCombustible();

                c.cdc.numeroDeCuenta = R.xml4("numeroDeCuenta", n1);
                c.cdc.subTotal = Q.tod( R.xml4("subTotal", n1));
                c.cdc.total = Q.tod(R.xml4("total", n1));
                c.cdc.tipoOperacion = R.xml4("tipoOperacion", n1);

                lc = n1.SelectNodes("./consumodecombustibles11:Conceptos", nsmgr);
                if (lc.Count <= 0) return "No hay Conceptos Combustible";

                string xxt, xxiu, xxa;
                xxt = "";
                xxiu = "";
                xxa = "";
                System.Xml.XmlNodeList lc2;

                foreach (System.Xml.XmlNode nc in lc)
                {
                    lc2 = nc.SelectNodes("./consumodecombustibles11:ConceptoConsumoDeCombustibles", nsmgr);
                    foreach (System.Xml.XmlNode nc2 in lc2)
                    {
                        lib_complemento.ConsumoDeCombustibleConcepto c2 = new lib_complemento.ConsumoDeCombustibleConcepto();

                        c2.rfc = R.xml4("rfc", nc2);
                        c2.identificador = R.xml4("identificador", nc2);
                        tmp = R.xml4("fecha", nc2);
                        // Dates here go through R.str_dt2, not the DateTime.TryParse used for the
                        // invoice date, and no failure check follows.
                        c2.fecha = R.str_dt2(tmp);
                        c2.claveEstacion = R.xml4("claveEstacion", nc2);
                        c2.cantidad = Q.tod(R.xml4("cantidad", nc2));
                        c2.nombreCombustible = R.xml4("nombreCombustible", nc2);
                        c2.folioOperacion = R.xml4("folioOperacion", nc2);
                        c2.valorUnitario = Q.tod(R.xml4("valorUnitario", nc2));
                        c2.importe = Q.tod(R.xml4("importe", nc2));

                        System.Xml.XmlNodeList lc3 = nc2.SelectNodes("./consumodecombustibles11:Determinados/consumodecombustibles11:Determinado", nsmgr);
                        // Every concept needs at least one Determinado. The check runs before the
                        // concept is added, so earlier concepts stay in c.cdc.conceptos while this
                        // one is dropped.
                        if (lc3.Count <= 0) return "No hay impuestos en Concepto de rfc ";

                        foreach (System.Xml.XmlNode nc3 in lc3)
                        {
                            xxt = R.xml4("impuesto", nc3);
                            xxiu = R.xml4("tasaOCuota", nc3);
                            xxa = R.xml4("importe", nc3);
                            // Each Determinado is sorted by its impuesto text: exactly "IEPS"
                            // fills the IEPS rate and amount, and any other value fills the IVA
                            // pair. A second entry of the same kind overwrites the first, so with
                            // two IEPS lines only the later rate and amount remain.
                            if (xxt == "IEPS")
                            {
                                c2.ieps_tasa = Q.tod(xxiu);
                                c2.ieps_importe = Q.tod(xxa);
                            }
                            else
                            {
                                c2.iva_tasa = Q.tod(xxiu);
                                c2.iva_importe = Q.tod(xxa);
                            }

                        }
                        // lista para subir a la BD
                        c.cdc.conceptos.Add(c2);

                    } // Conceptos de combustible


                } // de conceptos

                return "";
            } // termina la carga de cfd_comq

            /// <summary>
            /// Fills c.ecc12 from an EstadoDeCuentaCombustible node list holding one node. It reads
            /// header values, then builds one EstadoDeCuentaCombustibleConcepto12 per
            /// ConceptoEstadoDeCuentaCombustible, with IEPS and IVA split from its Traslado
            /// entries. More than one node, or a Version other than "1.2", returns a message before
            /// c.ecc12 is created.
            /// </summary>
            static string complementoECC12 (string buf, System.Xml.XmlNode nodo_cfdi, System.Xml.XmlNodeList listaECC, System.Xml.XmlNamespaceManager nsmgr, lib_ef40.eComprobante40 c)
            {
                if (listaECC.Count > 1) return "Hay mas de un Complemento de ECC12";

                // Reading index 0 relies on the caller passing a non-empty list, which lee_xml
                // ensures by testing lc.Count first.
                System.Xml.XmlNode n1 = listaECC[0];

                string tmp = "";
                tmp = R.xml4("Version", n1);
                if (tmp != "1.2") return "ECC12 no es vesion 1.2";

                // Created only after both checks pass, so a rejected statement leaves c.ecc12 as
                // it was.
                c.ecc12 = new lib_complemento.EstadoDeCuentaCombustible12();

                c.ecc12.TipoOperacion = R.xml4("TipoOperacion", n1);
                c.ecc12.NumeroDeCuenta = R.xml4("NumeroDeCuenta", n1);
                c.ecc12.SubTotal = Q.tod(R.xml4("SubTotal", n1));
                c.ecc12.Total = Q.tod(R.xml4("Total", n1));

                int wi=0;
                // Concepts are read through the Conceptos wrapper path in one query, in document
                // order.
                System.Xml.XmlNodeList ldc = n1.SelectNodes("./ecc12:Conceptos/ecc12:ConceptoEstadoDeCuentaCombustible", nsmgr);
                foreach (System.Xml.XmlNode nc12 in ldc)
                {
                    wi++;
                    lib_complemento.EstadoDeCuentaCombustibleConcepto12 cc12 = new lib_complemento.EstadoDeCuentaCombustibleConcepto12();
                    cc12.Identificador = R.xml4("Identificador", nc12);
                    tmp = R.xml4("Fecha", nc12);
                    // Fecha is converted with R.str_dt2, as in complementoCC11.
                    cc12.Fecha = R.str_dt2(tmp);
                    cc12.Rfc = R.xml4("Rfc", nc12);
                    cc12.ClaveEstacion = R.xml4("ClaveEstacion", nc12);
                    cc12.TAR = R.xml4("TAR", nc12);
                    cc12.Cantidad = Q.tod(R.xml4("Cantidad", nc12));
                    cc12.NoIdentificacion = R.xml4("NoIdentificacion", nc12);
                    cc12.Unidad = R.xml4("Unidad", nc12);
                    cc12.NombreCombustible = R.xml4("NombreCombustible", nc12);
                    cc12.FolioOperacion = R.xml4("FolioOperacion", nc12);
                    cc12.ValorUnitario = Q.tod(R.xml4("ValorUnitario", nc12));
                    cc12.Importe = Q.tod(R.xml4("Importe", nc12));

                    System.Xml.XmlNodeList lece = nc12.SelectNodes("./ecc12:Traslados/ecc12:Traslado", nsmgr);
                    string itr = "";
                    string iax = "";
                    string ima = "";
                    foreach (System.Xml.XmlNode ntr in lece)
                    {
                        itr = R.xml4("Impuesto", ntr);
                        iax = R.xml4("TasaOCuota", ntr);
                        ima = R.xml4("Importe", ntr);
                        // Same split as in complementoCC11: "IEPS" goes to the IEPS pair,
                        // everything else to the IVA pair, and a later entry of the same kind
                        // overwrites an earlier one. With no Traslado entries, both pairs keep
                        // their initial values.
                        if (itr == "IEPS")
                        {
                            cc12.ieps_tasa = Q.tod(iax);
                            cc12.ieps_importe = Q.tod(ima);
                        }
                        else
                        {
                            cc12.iva_tasa = Q.tod(iax);
                            cc12.iva_importe = Q.tod(ima);
                        }
                    }

                    c.ecc12.conceptos.Add(cc12);
                }
                return "";
            } // del complemento Estado de Cuenta de Combustible 12
            
            
            
            /// <summary>
            /// Fills c.cce11 from a ComercioExterior 1.1 node: root attributes, the required issuer
            /// and receiver with their Domicilio, optional owner and recipients, and the goods list
            /// with specific descriptions. c.cce11 is created before the try, so on any failure the
            /// caller's object holds whatever was read up to that point. Exceptions are caught and
            /// reported as "CCE999 error severo" followed by the exception message only. It is
            /// public, unlike the other complemento helpers.
            /// </summary>
            public static string complementoCCE11(string buf, System.Xml.XmlNode nodo_cfdi, System.Xml.XmlNode n1, System.Xml.XmlNamespaceManager nsmgr, eComprobante40 c)
            {
                c.cce11 = new lib_complemento.ComercioExterior11();

                
                try
                {
                    System.Xml.XmlNodeList l1 = null;
                    

                    c.cce11.MotivoTraslado = R.xml4("MotivoTraslado", n1);
                    c.cce11.TipoOperacion = R.xml4("TipoOperacion", n1);
                    c.cce11.TotalUSD = Q.tod(R.xml4("TotalUSD", n1));
                    c.cce11.TipoCambioUSD = Q.tod(R.xml4("TipoCambioUSD", n1));
                    c.cce11.ClaveDePedimento = R.xml4("ClaveDePedimento", n1);
                    c.cce11.Incoterm = R.xml4("Incoterm", n1);
                    c.cce11.CertificadoOrigen = R.xml4("CertificadoOrigen", n1);
                    c.cce11.NumCertificadoOrigen = R.xml4("NumCertificadoOrigen",n1);
                    c.cce11.NumeroExportadorConfiable = R.xml4("NumeroExportadorConfiable", n1);
                    c.cce11.Subdivision = R.xml4("Subdivision", n1);
                    c.cce11.Observaciones = R.xml4("Observaciones", n1);

                    // emisor
                    System.Xml.XmlNode nn4;
                    nn4 = n1.SelectSingleNode("./cce11:Emisor", nsmgr);
                    // The foreign-trade issuer node and its Domicilio are both required; either
                    // missing returns the same CCE-999 text.
                    if (nn4 == null) return "CCE-999 El nodo cce11:ComercioExterior:Emisor:Domicilio debe registrarse si la versión de CFDI es 3.3.";
                    
                    c.cce11.Emisor_Curp = R.xml4("Curp", nn4);
                    // Domicilio attributes map by name, except that NumeroExterior and
                    // NumeroInterior land in noExterior and noInterior and CodigoPostal in cp.
                    System.Xml.XmlNode nn2 = nn4.SelectSingleNode("./cce11:Domicilio", nsmgr);
                    if (nn2 == null) return "CCE-999 El nodo cce11:ComercioExterior:Emisor:Domicilio debe registrarse si la versión de CFDI es 3.3.";

                    c.cce11.Emisor_dom = new lib_complemento.eDomicilio();
                    c.cce11.Emisor_dom.calle = R.xml4("Calle", nn2);
                    c.cce11.Emisor_dom.noExterior = R.xml4("NumeroExterior", nn2);
                    c.cce11.Emisor_dom.noInterior = R.xml4("NumeroInterior", nn2);
                    c.cce11.Emisor_dom.colonia = R.xml4("Colonia", nn2);
                    c.cce11.Emisor_dom.localidad = R.xml4("Localidad", nn2);
                    c.cce11.Emisor_dom.referencia = R.xml4("Referencia", nn2);
                    c.cce11.Emisor_dom.municipio = R.xml4("Municipio", nn2);
                    c.cce11.Emisor_dom.estado = R.xml4("Estado", nn2);
                    c.cce11.Emisor_dom.pais = R.xml4("Pais", nn2);
                    c.cce11.Emisor_dom.cp = R.xml4("CodigoPostal", nn2);
                    //******************************************************

                    // Propietario
                    l1 = n1.SelectNodes("./cce11:Propietario", nsmgr);
                    // Owner data is optional. With several Propietario nodes, each one overwrites
                    // the two owner fields, so the last node's values remain.
                    if (l1 == null || l1.Count <= 0) {
                    }
                    else
                    {
                        // es un nodo de varias ocurrencias pero dice que solo admite uno
                        // http://www.sat.gob.mx/sitio_internet/cfd/ComercioExterior11/ComercioExterior11.xsd
                        foreach (System.Xml.XmlNode nnn5 in l1)
                        {


                            c.cce11.Propietario_NumRegIdTrib = R.xml4("NumRegIdTrib", nnn5);
                            c.cce11.Propietario_ResidenciaFiscal = R.xml4("ResidenciaFiscal", nnn5);
                        }
                    }


                    //************************************************

                    // receptor
                    nn4 = n1.SelectSingleNode("./cce11:Receptor", nsmgr);
                    // The receiver node and its Domicilio are required in the same way as the
                    // issuer's.
                    if (nn4 == null) return "CCE-999 El nodo cce11:ComercioExterior:Receptor:Domicilio debe registrarse si la versión de CFDI es 3.3.";

                    c.cce11.Recep_NumRegIdTrib = R.xml4("NumRegIdTrib", nn4);
                    nn2 = nn4.SelectSingleNode("./cce11:Domicilio", nsmgr);
                    if (nn2 == null) return "CCE-999 El nodo cce11:ComercioExterior:Receptor:Domicilio debe registrarse si la versión de CFDI es 3.3.";

                    c.cce11.Recep_dom = new lib_complemento.eDomicilio();
                    c.cce11.Recep_dom.calle = R.xml4("Calle", nn2);
                    c.cce11.Recep_dom.noExterior = R.xml4("NumeroExterior", nn2);
                    c.cce11.Recep_dom.noInterior = R.xml4("NumeroInterior", nn2);
                    c.cce11.Recep_dom.colonia = R.xml4("Colonia", nn2);
                    c.cce11.Recep_dom.localidad = R.xml4("Localidad", nn2);
                    c.cce11.Recep_dom.referencia = R.xml4("Referencia", nn2);
                    c.cce11.Recep_dom.municipio = R.xml4("Municipio", nn2);
                    c.cce11.Recep_dom.estado = R.xml4("Estado", nn2);
                    c.cce11.Recep_dom.pais = R.xml4("Pais", nn2);
                    c.cce11.Recep_dom.cp = R.xml4("CodigoPostal", nn2);


                    // Destinatario
                    l1 = n1.SelectNodes("./cce11:Destinatario", nsmgr);


                    // Recipients overwrite the same Dest_* fields, so with several Destinatario
                    // nodes only the last one's values remain. Dest_dom is replaced only when that
                    // recipient carries a Domicilio; otherwise the one from an earlier recipient
                    // stays.
                    foreach (System.Xml.XmlNode n3 in l1)
                    {
                        c.cce11.Dest_NumRegIdTrib = R.xml4("NumRegIdTrib", n3);
                        c.cce11.Dest_Nombre = R.xml4("Nombre", n3);

                        nn2 = n3.SelectSingleNode("./cce11:Domicilio", nsmgr);
                        if (nn2 != null)
                        {

                            c.cce11.Dest_dom = new lib_complemento.eDomicilio();

                            c.cce11.Dest_dom.calle = R.xml4("Calle", nn2);
                            c.cce11.Dest_dom.noExterior = R.xml4("NumeroExterior", nn2);
                            c.cce11.Dest_dom.noInterior = R.xml4("NumeroInterior", nn2);
                            c.cce11.Dest_dom.colonia = R.xml4("Colonia", nn2);
                            c.cce11.Dest_dom.localidad = R.xml4("Localidad", nn2);
                            c.cce11.Dest_dom.referencia = R.xml4("Referencia", nn2);
                            c.cce11.Dest_dom.municipio = R.xml4("Municipio", nn2);
                            c.cce11.Dest_dom.estado = R.xml4("Estado", nn2);
                            c.cce11.Dest_dom.pais = R.xml4("Pais", nn2);
                            c.cce11.Dest_dom.cp = R.xml4("CodigoPostal", nn2);
                        }
                    } // del for each de destinatarios
                    //****************************************

                    // mercancias
                    if (buf.Contains("<cce11:Mercancia ") == false)  
                    
                    {
                        // No lleva Mecancias
                    }
                    else
                    {
                        // This block runs only when the raw text in buf contains the exact
                        // characters "<cce11:Mercancia " with a trailing space. Goods are
                        // therefore read only from documents that write the cce11 prefix for them;
                        // a document binding the same namespace to another prefix skips the goods.
                        // An empty match returns success without adding anything.
                        l1 = n1.SelectNodes("./cce11:Mercancias/cce11:Mercancia", nsmgr);
                        if (l1 == null || l1.Count<=0) return "";

                        foreach (System.Xml.XmlNode nn3 in l1)
                        {
                            // One ComercioExteriorMerc11 per Mercancia. Its
                            // DescripcionesEspecificas are appended to lDesc before the item is
                            // added to c.cce11.merc.
                            lib_complemento.ComercioExteriorMerc11 m = new lib_complemento.ComercioExteriorMerc11();

                            m.NoIdentificacion = R.xml4("NoIdentificacion", nn3);
                            m.FraccionArancelaria = R.xml4("FraccionArancelaria", nn3);
                            m.ValorDolares = Q.tod(R.xml4("ValorDolares", nn3));
                            m.CantidadAduana = Q.tod(R.xml4("CantidadAduana", nn3));
                            m.UnidadAduana = R.xml4("UnidadAduana", nn3);
                            m.ValorUnitarioAduana = Q.tod(R.xml4("ValorUnitarioAduana", nn3));

                            // DecripcionesEspecificas
                            System.Xml.XmlNodeList l2 = nn3.SelectNodes("./cce11:DescripcionesEspecificas", nsmgr);
                            foreach (System.Xml.XmlNode n4 in l2)
                            {
                                lib_complemento.ComercioExteriorDesc11 c42 = new lib_complemento.ComercioExteriorDesc11();
                                c42.Marca = R.xml4("Marca", n4);
                                c42.Modelo = R.xml4("Modelo", n4);
                                c42.SubModelo = R.xml4("SubModelo", n4);
                                c42.NumeroSerie = R.xml4("NumeroSerie", n4);

                                m.lDesc.Add(c42);
                            }

                            c.cce11.merc.Add(m);

                        }

                    }  // mercancia
                    return "";


                }
                catch (System.Exception ex)
                {
                    // Unlike lee_xml's catch, this returns only ex.Message, without the exception
                    // type or stack trace.
                    return "CCE999 error severo  " + ex.Message;
                }
            }


            /// <summary>
            /// lee_xml does not assign id, emp_id or several fields further down:
            /// lleva_confirmacion, cadena_orig, hash, cadena_timbre, status, ip, tiempo, server,
            /// entro_global and the order-related strings at the end. They keep these initial
            /// values after a parse.
            /// </summary>
            public int id = 0;
            /// <summary>
            /// The initial "4.0" is overwritten by lee_xml with the root's Version, and anything
            /// other than "4.0" stops the parse there.
            /// </summary>
            public string version = "4.0";
            public string emp_id = "";
            /// <summary>
            /// Defaults to "I". lee_xml replaces it with TipoDeComprobante, and complementoGH
            /// requires "E" here.
            /// </summary>
            public string tipo = "I";
            public string serie = "";
            public string folio = "";
            /// <summary>
            /// The year-1900 value marks a date not yet read; lee_xml overwrites it with the parsed
            /// Fecha.
            /// </summary>
            public System.DateTime fecha = new System.DateTime(1900, 1, 1);
            public string forma_pago = "";
            public string cond_pago = "";
            public string metodo_pago = "";
            public string lugar_expedicion = "";
            /// <summary>
            /// Defaults to "MXN", but lee_xml overwrites it with the Moneda attribute as read.
            /// </summary>
            public string moneda = "MXN";
            public string exportacion = "";
            public decimal tipo_cambio = 0;
            public decimal subtotal = 0;
            public decimal descuento = 0;
            public decimal total = 0;
            /// <summary>
            /// Document-level tax totals. lee_xml zeroes both and fills them from the
            /// cfdi:Impuestos summary when present.
            /// </summary>
            public decimal totIMPUreten = 0;
            public decimal totIMPUtras = 0;
            public string confirmacion = "";
            public bool lleva_confirmacion = false;

            public string emisor_rfc = "";
            public string emisor_nombre = "";
            public string emisor_regimen = "";
            public string emisor_facAtrAdquirente = "";

            public string receptor_rfc = "";
            public string receptor_nombre = "";
            public string receptor_codigoPostal = "";
            public string receptor_regimen = "";
            public string receptor_residenciaFiscal = "";
            public string receptor_numRegIdTrib = "";
            public string receptor_usoCFDI = "";

            public string cadena_orig = "";
            public string cert = "";
            public string num_cert = "";
            /// <summary>
            /// Root Sello, compared character for character with the stamp's SelloCFD.
            /// </summary>
            public string sello_orig = "";
            public string hash = "";
            /// <summary>
            /// Stamp UUID. It may be empty for an unstamped document; otherwise it has passed
            /// R.valida_uuid.
            /// </summary>
            public string uuid = "";
            public string cadena_timbre = "";
            /// <summary>
            /// Replaced by the stamp date, or by the current time when the stamp date converts to
            /// year 1900.
            /// </summary>
            public System.DateTime fecha_timbre = new System.DateTime(1900, 1, 1);
            public string serie_sat = "";
            public string sello_sat = "";
            public string rfcPAC = "";
            public string leyendaTim = "";

            /// <summary>
            /// lee_xml sets this to the literal "LEEXML".
            /// </summary>
            public string user = "";
            public string status = "N";
            public string ip = "";
            public decimal tiempo = 0;
            public string server = "";
            public bool entro_global = false;

            /// <summary>
            /// The @ lets the contextual keyword global serve as a field name. Null unless the
            /// invoice has cfdi:InformacionGlobal.
            /// </summary>
            public lib_ef40.InformacionGlobal40 @global = null;
            /// <summary>
            /// Starts empty, and lee_xml clears it before each fill.
            /// </summary>
            public System.Collections.Generic.List<lib_ef40.CfdiRelacionados40> relacionados = new System.Collections.Generic.List<lib_ef40.CfdiRelacionados40>();
            /// <summary>
            /// These two start as empty lists and lee_xml only appends to them, so reusing one
            /// eComprobante40 across calls accumulates items and summary taxes.
            /// </summary>
            public System.Collections.Generic.List<lib_ef40.Concepto40> conceptos = new System.Collections.Generic.List<lib_ef40.Concepto40>();
            public System.Collections.Generic.List<lib_ef40.Impuestos40> impuestos = new System.Collections.Generic.List<lib_ef40.Impuestos40>();
            /// <summary>
            /// The list fields below start null and are created only when the matching complement
            /// is read, so null means the complement was absent. pago20 and leyendas are replaced
            /// with new lists rather than appended to.
            /// </summary>
            public System.Collections.Generic.List<lib_complemento.eIMPLocal> implocal = null;
            public System.Collections.Generic.List<lib_complemento.Donatarias> donat = null;
            public System.Collections.Generic.List<lib_complemento.Nomina12> nominas12 = null;
            public System.Collections.Generic.List<pago20.Pago20> pago20 = null;
            public System.Collections.Generic.List<lib_complemento.LeyendasF> leyendas = null;
            /// <summary>
            /// Single-object complement slots. notario, ine, cce11, ecc12 and cdc are filled by
            /// their helpers. aerolineas, divisas, pfic, pagoenespecie, valesdedespensa, tpe, arte,
            /// destruccion, parciales, renova, vu and detallista are not set by lee_xml, whose
            /// raw-text blocks write txtComple and tipoComple instead.
            /// </summary>
            public lib_complemento.NotariosPublicos notario = null;
            public lib_complemento.Ine ine = null;
            public lib_complemento.Aerolineas aerolineas = null;
            public lib_complemento.Divisas divisas = null;
            public lib_complemento.PFintegranteCoordinado pfic = null;
            public lib_complemento.PagoEnEspecie pagoenespecie = null;
            public lib_complemento.ValesDeDespensa valesdedespensa = null;
            public lib_complemento.TuristaPasajeroExtranjero tpe = null;
            public lib_complemento.ObrasArteAntiguedades arte = null;
            public lib_complemento.CertificadoDestruccion destruccion = null;
            public lib_complemento.ParcialesConstruccion parciales = null;
            public lib_complemento.ComercioExterior11 cce11 = null;
            public lib_complemento.EstadoDeCuentaCombustible12 ecc12 = null;
            public lib_complemento.ConsumoDeCombustible cdc = null;
            public lib_complemento.RenovacionVehiculos renova = null;
            public lib_complemento.VehiculoUsado vu = null;
            public lib_complemento.Detallista detallista = null;
            /// <summary>
            /// Set from the carta-porte reader only when it reports no problem.
            /// </summary>
            public porte20.CP20 cartaPorte20 = null;

            /// <summary>
            /// Full XML text and label of the last raw-text complement matched by lee_xml. Both
            /// stay at their previous value, empty for a fresh instance, when none of those
            /// complements is present.
            /// </summary>
            public string txtComple = "";
            public string tipoComple = "";
            public string addenda = "";
            public string observaciones = "";
            public string remision = "";
            public string vendedor = "";
            public string ord_compra = "";
            public string embarque_por = "";
            public string talon_embarque = "";
            public string pedido_por = "";
            public string num_cliente = "";
            public string num_pedido = "";
            public string tipo_fact = "";
            public string dirEmisor = "";
            public string dirReceptor = "";

        } // eComprobante40






    } // class lib_ef40

} // namespace
