/*
 * Turns a CFDI 3.3 invoice XML string into an eComprobante33 object and renders that object back
 * as a plain-text report. lee_xml checks the root element, namespaces and schema location, then
 * copies and checks header, seal and certificate data, related documents, Emisor, Receptor,
 * Conceptos, Impuestos and Complemento in that order, handing Nomina and Pagos nodes to two
 * private helpers. Each parsing method returns an empty string on success or the first error met,
 * and the object keeps whatever was already filled when it stops. The crea_txt methods read a
 * filled object and join lines with a caller-chosen separator, and crea_txt_general sets the
 * shared CC.lf before its CC.txt calls.
 */
using System;
using System.Xml;
using lib_r;
using lib_q;
using static sellaTimbra40.Clases.lib_complemento;
using lib_complemento = sellaTimbra40.Clases.lib_complemento;
using lib_pago10;
using System.Collections.Generic;

namespace lib_ef33 {

    /// <summary>
    /// Holds one invoice: header values, parties, seal and stamp data, concept and tax lists,
    /// optional complement objects and extra print fields. Fields start at values the code treats
    /// as absent, such as empty strings, zero, and 1900-01-01 for dates.
    /// </summary>
    public class eComprobante33 {
        public int id = 0;
        public string user = "";
        public string version = "3.3";
        public string tipo = "I";
        public string serie = "";
        public string folio = "";
        /// <summary>
        /// The 1900-01-01 default stays only if lee_xml is never run or stops before reading Fecha;
        /// a successful read always replaces it, because an empty or unparsable Fecha ends parsing
        /// with an error.
        /// </summary>
        public DateTime fecha = new DateTime(1900, 1, 1);
        public string forma_pago = "";
        public string cond_pago = "";
        public string metodo_pago = "";
        public string moneda = "MXN";
        public decimal tipo_cambio = (decimal)0;
        public decimal subtotal = (decimal)0;
        public decimal descuento = (decimal)0;
        public decimal total = (decimal)0;
        public string emisor_rfc = "", emisor_nombre = "", emisor_regimen = "";
        public string receptor_rfc = "", receptor_nombre = "", receptor_ResidenciaFiscal = "", receptor_NumRegIdTrib = "", receptor_UsoCFDI = "";
        public string confirmacion = "";
        public string lugar_expedicion = "";
        /// <summary>
        /// Both totals are reset to zero by lee_xml before the Comprobante-level Impuestos node is
        /// read, so they stay zero when that node is absent.
        /// </summary>
        public decimal totIMPUreten = (decimal)0;
        public decimal totIMPUtras = (decimal)0;
        /// <summary>
        /// After lee_xml, cert holds the Certificado attribute with newlines, carriage returns,
        /// spaces and the escaped newline texts removed, and it has passed the Base64 checks.
        /// </summary>
        public string cadena_orig = "", cert = "";
        public string num_cert = "";
        /// <summary>
        /// The Sello attribute as read, which must also appear unchanged as SelloCFD in the stamp
        /// when a TimbreFiscalDigital is present.
        /// </summary>
        public string sello_orig = "";
        /// <summary>
        /// Stays empty when the document has no TimbreFiscalDigital; crea_txt_comple prints the
        /// whole stamp block only when this is not empty.
        /// </summary>
        public string uuid = "";
        /// <summary>
        /// lee_xml replaces a stamp date whose year comes out as 1900, the same year as this
        /// default, with DateTime.Now.
        /// </summary>
        public DateTime fecha_timbre =new DateTime(1900,1,1) ;
        public string serie_sat = "";
        public string sello_sat = "", rfcPAC = "", leyendaTim = ""  ;
        public string cadena_timbre = "", status = "N";
        public int ff_factura = 0;
        /// <summary>
        /// When not empty, crea_txt_comple adds a cancellation line carrying this value.
        /// </summary>
        public string xa_acuse = "";
        public DateTime xa_fecha = new DateTime(1900,1,1);
        public string addenda = "";

        /// <summary>
        /// lee_xml clears this list, or recreates it if null, at the start of the related-document
        /// step, so a second call does not keep the first document's entries.
        /// </summary>
        public List<eCfdiRelacionados33> relacionados = new List<eCfdiRelacionados33>() ;

        /// <summary>
        /// lee_xml appends to this list without clearing it, so parsing a second document into the
        /// same object leaves the first document's concepts in front of the new ones.
        /// </summary>
        public List<eConcepto33> conceptos = new List<eConcepto33>();
        /// <summary>
        /// Holds Comprobante-level tax rows with tipo "R" for retentions and "T" for transfers;
        /// like conceptos, lee_xml appends without clearing.
        /// </summary>
        public List<eImpuestos33> impuestos = new List<eImpuestos33>();
        // complementos
        public List<eIMPLocal> implocal = null;
        /// <summary>
        /// Among these complement members lee_xml assigns only implocal, donat, nominas12, notario,
        /// ine, leyendas and pago10, creating each list or object when its node is found; for the
        /// other complement types it keeps the raw XML in txtComple and tipoComple instead.
        /// </summary>
        public List<Donatarias> donat = null;
        public List<Nomina12> nominas12 = null;
        public NotariosPublicos notario = null;
        public Ine ine = null;
        public List<LeyendasF> leyendas = null;
        public Aerolineas aerolineas = null;
        public Divisas divisas = null;
        public PFintegranteCoordinado pfic = null;
        public CFDIRegistroFiscal registrofiscal = null;
        public PagoEnEspecie pagoenespecie = null;
        public ValesDeDespensa valesdedespensa = null;
        public TuristaPasajeroExtranjero tpe = null;
        public ObrasArteAntiguedades arte = null;
        public CertificadoDestruccion destruccion = null;
        public ParcialesConstruccion parciales = null;
        public ComercioExterior11 cce11 = null;
        public EstadoDeCuentaCombustible11 ecc11 = null;
        public ConsumoDeCombustible cdc = null;
        public RenovacionVehiculos renova = null;
        public VehiculoUsado vu = null;
        public Detallista detallista = null;
        public List<ePago10> pago10 = null;
        /// <summary>
        /// Holds the outer XML of a whole complement node found by lee_xml, and tipoComple names
        /// its type. crea_txt_general prints both when either one is not empty.
        /// </summary>
        public string txtComple = "";
        public string tipoComple = "" ;
        public string observaciones = "";
        public string remision = "";
        public string vendedor = "";
        public string ord_compra = "";
        public string embarque_por = "";
        public string pedido_por = "";
        public string num_cliente = "";
        public string talon_embarque = "";
        public string num_pedido = "";
        public decimal descuento_ppago = (decimal)0;
        public string tipo_fact = "" ;
        public string dia_revision = "";
        // hotelero
        public string habitacion = "";
        public string huesped = "";
        public string reservacion = "";
        public string fecha_entrada = "";
        public string fecha_salida = "";
        public int noches = 0;
        public decimal precio = (decimal)0;
        public decimal otros_cargos = (decimal)0;
        public string desc_otros_cargos = "";
        public decimal porc_ish = (decimal)0;
        // domicilios
        public string dirEmisor = "", dirReceptor = "";

        /// <summary>
        /// Fills c from the XML text in buf and returns "" on success or an error message. Checks
        /// run in document order and the first failure returns at once, so c may be partly filled;
        /// conceptos and impuestos are appended to, while relacionados is reset. Any exception
        /// thrown inside, from the XML parser or from the helpers called, is caught and its full
        /// text returned, so callers must test for "" and never rely on an exception.
        /// </summary>
        public static string lee_xml(eComprobante33 c, string user, string buf) {
            try {
                // Only an empty string gets this message; any other unusable text reaches LoadXml,
                // and its failure comes back through the catch at the end.
                if (buf == "") return " Archivo XML vacio";
                XmlDocument doc;
                doc = new XmlDocument();
                // With no resolver, LoadXml does not fetch external DTDs or entities that the
                // document may reference.
                doc.XmlResolver = null;
                doc.LoadXml(buf);
                // Every XPath in this file uses these manager prefixes, and the manager is passed
                // into both helpers. The prefixes only need to match the XPath strings: the
                // document may bind the same namespace URIs to any prefixes it likes.
                XmlNamespaceManager nsmgr = new XmlNamespaceManager(doc.NameTable);
                nsmgr.AddNamespace("cfdi", "http://www.sat.gob.mx/cfd/3");
                nsmgr.AddNamespace("tfd", "http://www.sat.gob.mx/TimbreFiscalDigital");
                nsmgr.AddNamespace("ecc11", "http://www.sat.gob.mx/EstadoDeCuentaCombustible");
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
                nsmgr.AddNamespace("consumodecombustibles", "http://www.sat.gob.mx/consumodecombustibles");
                nsmgr.AddNamespace("valesdedespensa", "http://www.sat.gob.mx/valesdedespensa");
                nsmgr.AddNamespace("notariospublicos", "http://www.sat.gob.mx/notariospublicos");
                nsmgr.AddNamespace("vehiculousado", "http://www.sat.gob.mx/vehiculousado");
                nsmgr.AddNamespace("servicioparcial", "http://www.sat.gob.mx/servicioparcialconstruccion");
                nsmgr.AddNamespace("destruccion", "http://www.sat.gob.mx/certificadodestruccion");
                nsmgr.AddNamespace("obrasarte", "http://www.sat.gob.mx/arteantiguedades");
                nsmgr.AddNamespace("decreto", "http://www.sat.gob.mx/renovacionysustitucionvehiculos");
                nsmgr.AddNamespace("ine", "http://www.sat.gob.mx/ine");
                nsmgr.AddNamespace("cce11", "http://www.sat.gob.mx/ComercioExterior11");
                nsmgr.AddNamespace("pago10", "http://www.sat.gob.mx/Pagos");
                nsmgr.AddNamespace("detallista", "http://www.sat.gob.mx/detallista");
                nsmgr.AddNamespace("ventavehiculos", "http://www.sat.gob.mx/ventavehiculos");
                nsmgr.AddNamespace("iedu", "http://www.sat.gob.mx/iedu");
                nsmgr.AddNamespace("terceros", "http://www.sat.gob.mx/terceros");

                XmlNode nodo_cfdi=
                doc.SelectSingleNode("/cfdi:Comprobante", nsmgr);
                // Selection is by namespace URI, so a root Comprobante in any other namespace
                // counts as missing.
                if( nodo_cfdi == null ) return "No hay Nodo Comprobante";
                // The version is checked on the parsed node before the raw-text checks below, so a
                // 4.0 or 3.2 document is rejected with this message first.
                c.version = R.xml4("Version", nodo_cfdi);
                if (c.version != "3.3") return "El valor del atributo cfdi:Comprobante:version debe ser 3.3";
                string txt = "";
                XmlNodeList nodeList=null, nodeList2=null;
                // These three checks run on the raw string buf rather than on the parsed document,
                // and each failure message includes the value found.
                txt = R.get_xml(buf, "xmlns:xsi");
                if (txt != "http://www.w3.org/2001/XMLSchema-instance") return "XSI Invalido " + txt;
                txt = lib_r.R.get_xml(buf, "xmlns:cfdi");
                if (txt != "http://www.sat.gob.mx/cfd/3") return "Namespace invalido " + txt;
                txt = R.get_xml(buf, "xsi:schemaLocation");
                // A substring test, so a schemaLocation that lists complement schemas next to the
                // cfdv33.xsd file still passes.
                if ( txt.Contains("cfdv33.xsd")== false) return "Schema Location Invalido " + txt;
                c.user = user;
                c.tipo = R.xml4("TipoDeComprobante", nodo_cfdi);
                c.serie = R.xml4("Serie", nodo_cfdi);
                c.folio = R.xml4("Folio", nodo_cfdi);
                txt = R.xml4("Fecha", nodo_cfdi);
                // A missing Fecha and an unparsable one get different messages. TryParse follows
                // the current culture; an ISO value such as "2021-03-04T10:20:30" parses to that
                // date and time.
                if (txt == "") return "No viene Fecha";
                if (DateTime.TryParse(txt, out c.fecha) == false) return "Fecha del CFDI invalida: " + txt;
                c.forma_pago = R.xml4("FormaPago", nodo_cfdi);
                c.cond_pago = R.xml4("CondicionesDePago", nodo_cfdi);
                // MetodoPago is the only header attribute trimmed, so surrounding spaces in it are
                // dropped before it is stored.
                c.metodo_pago = R.xml4("MetodoPago", nodo_cfdi).Trim();
                c.moneda = R.xml4("Moneda", nodo_cfdi);
                // TipoCambio, SubTotal, Descuento and Total go through Q.tod; nothing in this
                // method compares these header amounts against each other or against the concept
                // sums.
                c.tipo_cambio = Q.tod(R.xml4("TipoCambio", nodo_cfdi));
                c.subtotal = Q.tod(R.xml4("SubTotal", nodo_cfdi));
                c.descuento = Q.tod(R.xml4("Descuento", nodo_cfdi));
                c.total = Q.tod(R.xml4("Total", nodo_cfdi));
                c.num_cert = R.xml4("NoCertificado", nodo_cfdi);
                c.sello_orig = R.xml4("Sello", nodo_cfdi);
                c.cert = R.xml4("Certificado", nodo_cfdi);
                c.lugar_expedicion = R.xml4("LugarExpedicion", nodo_cfdi);
                c.confirmacion = R.xml4("Confirmacion", nodo_cfdi);
                // A character-by-character screen that allows only A-Z, a-z, 0-9, '+', '/' and
                // '='. For example, "ab c" fails here on the space, before any decoding is tried.
                foreach (char c4f in c.sello_orig) {
                    if (c4f >= 'A' && c4f <= 'Z') { continue; }
                    if (c4f >= 'a' && c4f <= 'z') { continue; }
                    if (c4f >= '0' && c4f <= '9') { continue; }
                    if (c4f == '+') { continue; }
                    if (c4f == '/') { continue; }
                    if (c4f == '=') { continue; }
                    return "Sello Invalido, no es Base 64, tiene caracteres invalidos";
                }
                // Decoding is a second test: "abc" passes the character screen but has a length
                // that is not a multiple of four, so FromBase64String throws and this message is
                // returned. The decoded bytes are not kept.
                try {
                    byte[] txt3;
                    txt3 = Convert.FromBase64String(c.sello_orig);
                } catch (Exception e) {
                    return "Sello Invalido, no es Base 64";
                }
                // The certificate is cleaned before its checks, unlike the seal, so a Certificado
                // wrapped across lines or padded with spaces is accepted once these characters are
                // removed.
                if (c.cert.Contains("\n")) c.cert = c.cert.Replace("\n", "");
                if (c.cert.Contains("\r")) c.cert = c.cert.Replace("\r", "");
                if (c.cert.Contains(" ")) c.cert = c.cert.Replace(" ", "");
                // These are the literal escaped texts "&#xA;" and "&#xD;" as they may sit inside
                // the attribute value. Real newline characters were already removed by the two
                // Replace calls above.
                if (c.cert.Contains("&#xA;")) c.cert = c.cert.Replace("&#xA;", "");
                if (c.cert.Contains("&#xD;")) c.cert = c.cert.Replace("&#xD;", "");
                // Same character screen and decode test as for the seal, now applied to the
                // cleaned certificate text.
                foreach (char c4f in c.cert) {
                    if (c4f >= 'A' && c4f <= 'Z') { continue; }
                    if (c4f >= 'a' && c4f <= 'z') { continue; }
                    if (c4f >= '0' && c4f <= '9') { continue; }
                    if (c4f == '+') { continue; }
                    if (c4f == '/') { continue; }
                    if (c4f == '=') { continue; }
                    return "Certificado, no es Base 64, tiene caracteres invalidos";
                }

                try {
                    byte[] txt3;
                    txt3 = Convert.FromBase64String(c.cert);
                } catch (Exception e) {
                    return "Certificado Invalido, no es Base 64";
                }
                // NoCertificado must be exactly 20 characters long and pass Q.es_num; either
                // failure returns the same message with the value found.
                if (c.num_cert.Length != 20 || Q.es_num(c.num_cert) == false) return "NoCertificado deben ser 20 digitos " + c.num_cert;
                if (c.relacionados == null) c.relacionados = new List<eCfdiRelacionados33>();
                c.relacionados.Clear();
                // Each CfdiRelacionados group needs a non-empty TipoRelacion and at least one
                // CfdiRelacionado child. Every child UUID must pass R.valida_uuid, and all UUIDs
                // of a group go into one eCfdiRelacionados33 entry.
                nodeList = nodo_cfdi.SelectNodes("./cfdi:CfdiRelacionados", nsmgr);
                foreach( XmlNode nR in nodeList) {
                    txt = R.xml4("TipoRelacion", nR);
                    if (txt == "") return "CfdiRelacionados:TipoRelacion vacia";
                    XmlNodeList rel;
                    rel = nR.SelectNodes("./cfdi:CfdiRelacionado", nsmgr);
                    if (rel.Count <= 0) return "CfdiRelacionados no tiene dependientes";
                    eCfdiRelacionados33 o = new eCfdiRelacionados33();
                    o.TipoRelacion = txt;
                    foreach (XmlNode nR2 in rel) {
                        txt = R.xml4("UUID", nR2);
                        if (R.valida_uuid(txt) == false) return "cfdi:CfdiRelacionado:UUID invalida: " + txt;
                        o.lrel.Add(txt);
                    }
                    c.relacionados.Add(o);
                }
                XmlNode nodeEmisor;
                // The Rfc is upper-cased before R.valida_RFC runs, so a lowercase RFC in the XML
                // is stored and checked in upper case. The name is trimmed and the regime is
                // stored as read.
                nodeEmisor = nodo_cfdi.SelectSingleNode("./cfdi:Emisor", nsmgr);
                if (nodeEmisor == null) return "NO hay Emisor";
                c.emisor_rfc = R.xml4("Rfc", nodeEmisor).ToUpper();
                c.emisor_nombre = R.xml4("Nombre", nodeEmisor).Trim();
                c.emisor_regimen = R.xml4("RegimenFiscal", nodeEmisor);
                if ( c.emisor_rfc == "" || R.valida_RFC(c.emisor_rfc) == false) return "RFC Emisor invalido " + c.emisor_rfc;
                // The same variable is reused for the Receptor node; from here on nodeEmisor no
                // longer points at the Emisor.
                nodeEmisor = nodo_cfdi.SelectSingleNode("./cfdi:Receptor", nsmgr);
                if (nodeEmisor == null) return "NO hay Receptor";
                c.receptor_rfc = R.xml4("Rfc", nodeEmisor).ToUpper();
                c.receptor_nombre = R.xml4("Nombre", nodeEmisor).Trim();
                
                // ResidenciaFiscal, NumRegIdTrib and UsoCFDI are copied without checks; only the
                // receptor Rfc can stop parsing here.
                c.receptor_ResidenciaFiscal = R.xml4("ResidenciaFiscal", nodeEmisor);
                c.receptor_NumRegIdTrib = R.xml4("NumRegIdTrib", nodeEmisor);
                c.receptor_UsoCFDI = R.xml4("UsoCFDI", nodeEmisor);
                if (c.receptor_rfc == "" || R.valida_RFC(c.receptor_rfc) ==false ) return "RFC Receptor invalido " + c.receptor_rfc;
                nodeList = nodo_cfdi.SelectNodes("./cfdi:Conceptos/cfdi:Concepto", nsmgr);
                // At least one Concepto is required; a document with an empty Conceptos element or
                // none at all stops here.
                if (nodeList.Count <= 0) return "No viene Conceptos";
                // partida numbers concepts from 1 in document order; the second Concepto node gets
                // partida 2, and error messages below quote this number.
                int partida = 0;
                decimal subtotal = 0;
                decimal descuento = 0;
                decimal total = 0;
                int dec2 = 0;
                int dec4 = 0;
                foreach (XmlNode nC in nodeList) {
                    partida++;
                    // Cantidad, ValorUnitario and Importe must be present and non-empty before any
                    // of the concept's values are read.
                    if (R.xml4("Cantidad", nC) == "") return "No viene cantidad en concepto";
                    if (R.xml4("ValorUnitario", nC) == "") return "No viene valorUnitario en concepto";
                    if (R.xml4("Importe", nC) == "") return "No viene importe en concepto";
                    eConcepto33 o = new eConcepto33();
                    o.partida = partida;
                    o.ClaveProdServ = R.xml4("ClaveProdServ", nC);
                    o.NoIdentificacion = R.xml4("NoIdentificacion", nC).Trim();
                    o.Cantidad = Q.tod(R.xml4("Cantidad", nC));
                    o.ClaveUnidad = R.xml4("ClaveUnidad", nC);
                    o.Unidad = R.xml4("Unidad", nC).Trim();
                    o.Descripcion = R.xml4("Descripcion", nC).Trim();
                    o.ValorUnitario = Q.tod(R.xml4("ValorUnitario", nC));
                    o.Importe = Q.tod(R.xml4("Importe", nC));
                    o.Descuento = Q.tod(R.xml4("Descuento", nC));
                    // Descripcion is trimmed first, so a description made only of spaces is
                    // rejected as missing.
                    if (o.Descripcion == "") return "No viene descripcion en concepto  " + partida;
                    dec2 = R.dec1(o.Cantidad); dec4 = R.dec1(o.ValorUnitario);
                    // Running sums of each concept's Importe and Descuento across the loop.
                    total = total + o.Importe;
                    descuento = descuento + o.Descuento;
                    // The concept goes into c.conceptos before its taxes, customs data and
                    // complements are read. The list holds the same object, so later additions
                    // show up there, and an error further down leaves a half-filled concept in the
                    // list.
                    c.conceptos.Add(o);
                    XmlNode nodeI;
                    nodeI = nC.SelectSingleNode("./cfdi:Impuestos", nsmgr);
                    if (nodeI != null) {
                        // Concept-level transfers are stored with tipo "T" and retentions with
                        // tipo "R" in the same impu list, transfers first. A row without Impuesto
                        // stops parsing, with a different message for each kind.
                        nodeList2 = nodeI.SelectNodes("./cfdi:Traslados/cfdi:Traslado", nsmgr);
                        foreach (XmlNode nodeT in nodeList2) {
                            eImpConc33 oi = new eImpConc33();
                            oi.tipo = "T";
                            oi.Base = Q.tod(R.xml4("Base", nodeT));
                            oi.Impuesto = R.xml4("Impuesto", nodeT);
                            oi.TipoFactor = R.xml4("TipoFactor", nodeT);
                            oi.TasaOCuota = R.xml4("TasaOCuota", nodeT);
                            oi.Importe = Q.tod(R.xml4("Importe", nodeT));
                            if (oi.Impuesto == "") return "Partida: " + o.partida + " Clave Impuesto Transaldo vacia";
                            o.impu.Add(oi);
                        }
                        nodeList2 = nodeI.SelectNodes("./cfdi:Retenciones/cfdi:Retencion", nsmgr);
                        foreach (XmlNode nodeT in nodeList2) {
                            eImpConc33 oi = new eImpConc33();
                            oi.tipo = "R";
                            oi.Base = Q.tod(R.xml4("Base", nodeT));
                            oi.Impuesto = R.xml4("Impuesto", nodeT);
                            oi.TipoFactor = R.xml4("TipoFactor", nodeT);
                            oi.TasaOCuota = R.xml4("TasaOCuota", nodeT);
                            oi.Importe = Q.tod(R.xml4("Importe", nodeT));
                            if (oi.Impuesto == "") return "retencion:Impuesto Invalido";
                            o.impu.Add(oi);
                        }
                    }
                    // Only the first CuentaPredial of a concept is read, and only its Numero
                    // attribute.
                    nodeI = nC.SelectSingleNode("./cfdi:CuentaPredial", nsmgr);
                    if (nodeI != null) {
                        o.predial = R.xml4("Numero", nodeI);
                    }
                    // The inf_adu list is created on the first customs node, so it stays null for
                    // concepts without any. A non-empty NumeroPedimento is rejected when the raw
                    // text contains a ComercioExterior element under either the cce or cce11
                    // prefix; this is a substring test on the whole buffer.
                    nodeList2 = nC.SelectNodes("./cfdi:InformacionAduanera", nsmgr);
                    foreach (XmlNode nodea in nodeList2) {
                        if (o.inf_adu == null) o.inf_adu = new List<eInf_aduanera33>();
                        eInf_aduanera33 oa = new eInf_aduanera33();
                        oa.pedimento = R.xml4("NumeroPedimento", nodea);
                        if (oa.pedimento != "") {
                            if (buf.Contains("cce:ComercioExterior") || buf.Contains("cce11:ComercioExterior")) return "Partida: " + o.partida + " tiene Pedimentos y hay ComercioExterior";
                        }
                        o.inf_adu.Add(oa);
                    }
                    XmlNode nodeCom;
                    nodeCom = nC.SelectSingleNode("./cfdi:ComplementoConcepto", nsmgr);
                    // Concepts without ComplementoConcepto skip the rest of the loop body, which
                    // only handles concept complements.
                    if (nodeCom == null) continue;
                    // Only the first instEducativas node per concept is read, yet it is added to a
                    // list that is created on demand.
                    nodeI = nodeCom.SelectSingleNode("./iedu:instEducativas", nsmgr);
                    if (nodeI != null) {
                        Educativas ed = new Educativas();
                        ed.nombreAlumno = R.xml4("nombreAlumno", nodeI);
                        ed.CURP = R.xml4("CURP", nodeI);
                        ed.nivelEducativo = R.xml4("nivelEducativo", nodeI);
                        ed.autRVOE = R.xml4("autRVOE", nodeI);
                        ed.rfcPago = R.xml4("rfcPago", nodeI);
                        if (o.l_edu == null) o.l_edu = new List<Educativas>();
                        o.l_edu.Add(ed);
                    }
                    nodeI = nodeCom.SelectSingleNode("./ventavehiculos:VentaVehiculos", nsmgr);
                    if (nodeI != null) {
                        // The VentaVehiculos data is accepted only when the raw text contains the
                        // ventavehiculos 1.1 schema location; the Niv attribute is stored in VIN.
                        if (buf.Contains("http://www.sat.gob.mx/sitio_internet/cfd/ventavehiculos/ventavehiculos11.xsd") == false) return "No hay SchemaLocation de ventavehiculos";
                        o.veh = new VentaVehiculos11();
                        o.veh.ClaveVehicular = R.xml4("ClaveVehicular", nodeI);
                        o.veh.VIN = R.xml4("Niv", nodeI);
                    }
                    // This path has no leading "./", but a relative XPath step selects the same
                    // children as "./terceros:PorCuentadeTerceros". The terceros 1.1 schema
                    // location must appear in the raw text as well.
                    nodeI = nodeCom.SelectSingleNode("terceros:PorCuentadeTerceros", nsmgr);
                    if ( nodeI != null)
                    { 
                        if (buf.Contains("http://www.sat.gob.mx/sitio_internet/cfd/terceros/terceros11.xsd") == false) return "NO hay SchemaLocation terceros";
                        o.terceros = new PorCuentadeTerceros11();
                        o.terceros.rfc = R.xml4("rfc", nodeI);
                        o.terceros.nombre= R.xml4("nombre", nodeI);
                        o.terceros.predial = R.xml4("CuentaPredial", nodeI);
                    }

                }
                c.totIMPUreten = 0;
                c.totIMPUtras = 0;
                // Comprobante-level taxes: retentions are read before transfers, and only
                // transfers carry TipoFactor and TasaOCuota. A row with an empty Impuesto stops
                // parsing.
                nodeEmisor = nodo_cfdi.SelectSingleNode("./cfdi:Impuestos", nsmgr);
                if (nodeEmisor == null) { } else {
                    c.totIMPUreten = Q.tod(R.xml4("TotalImpuestosRetenidos", nodeEmisor));
                    c.totIMPUtras = Q.tod(R.xml4("TotalImpuestosTrasladados", nodeEmisor));
                    nodeList = nodeEmisor.SelectNodes("./cfdi:Retenciones/cfdi:Retencion", nsmgr);
                    subtotal = 0;
                    foreach (XmlNode nodeT in nodeList) {
                        eImpuestos33 oi = new eImpuestos33();
                        oi.tipo = "R";
                        oi.Impuesto = R.xml4("Impuesto", nodeT);
                        oi.Importe = Q.tod(R.xml4("Importe", nodeT));
                        if (oi.Impuesto == "") return "retencion:Impuesto Invalido";
                        c.impuestos.Add(oi);
                        subtotal = subtotal + oi.Importe;
                    }
                    nodeList = nodeEmisor.SelectNodes("./cfdi:Traslados/cfdi:Traslado", nsmgr);
                    subtotal = 0;
                    foreach (XmlNode nodeT in nodeList) {
                        eImpuestos33 oi = new eImpuestos33();
                        oi.tipo = "T";
                        oi.Impuesto = R.xml4("Impuesto", nodeT);
                        oi.TipoFactor = R.xml4("TipoFactor", nodeT);
                        oi.TasaOCuota = R.xml4("TasaOCuota", nodeT);
                        oi.Importe = Q.tod(R.xml4("Importe", nodeT));
                        if (oi.Impuesto == "") return "Clave Impuesto Transaldo vacia";
                        c.impuestos.Add(oi);
                        subtotal = subtotal + oi.Importe;
                    }
                }
                // complemento 
                decimal tot_impol_reten_tim = 0, tot_impol_tras_tim = 0;
                XmlNode nodeC;
                // The Complemento node is optional; without it parsing succeeds after the tax
                // step, and every complement member keeps its default.
                nodeC = nodo_cfdi.SelectSingleNode("./cfdi:Complemento", nsmgr);
                if ( nodeC == null) { } else {
                    nodeList2 = nodeC.SelectNodes("./tfd:TimbreFiscalDigital", nsmgr);
                    if ( nodeList2.Count > 0) {
                        // More than one TimbreFiscalDigital is rejected, and the single stamp must
                        // have version 1.1.
                        if (nodeList2.Count > 1) return "Hay mas de un Complemento de Timbre Fiscal";
                        nodeEmisor = nodeList2[0];
                        if (R.xml4("Version", nodeEmisor) != "1.1") return "Version de TimbreFiscal no es 1.1";
                        c.uuid = R.xml4("UUID", nodeEmisor);
                        // An empty stamp UUID is accepted as it is; a non-empty one must pass
                        // R.valida_uuid.
                        if (c.uuid != "") {
                            if (R.valida_uuid(c.uuid) == false) return "UUID no es de 36 caracteres";
                        }
                        c.fecha_timbre = R.str_dt(R.xml4("FechaTimbrado", nodeEmisor));
                        // When the value from FechaTimbrado yields year 1900, the current local
                        // time is used as the stamp date.
                        if (c.fecha_timbre.Year == 1900) c.fecha_timbre = DateTime.Now;
                        c.serie_sat = R.xml4("NoCertificadoSAT", nodeEmisor);
                        c.sello_sat = R.xml4("SelloSAT", nodeEmisor);
                        txt = R.xml4("SelloCFD", nodeEmisor);
                        // Exact string comparison with no trimming: any difference between
                        // SelloCFD and the Comprobante Sello, including whitespace, rejects the
                        // document. The message prints both values on separate lines.
                        if (txt != c.sello_orig) return "SelloCFD del Timbre no corresponde a Comprobante:Sello\n" + txt + "\n" + c.sello_orig + "\n";
                        c.rfcPAC = R.xml4("RfcProvCertif", nodeEmisor);
                        c.leyendaTim = R.xml4("Leyenda", nodeEmisor);
                    }

                    // Local retentions are read before local transfers into the shared implocal
                    // list, which is created on first use. tot_impol_reten_tim and
                    // tot_impol_tras_tim sum the Importe of each kind; an entry with an empty tax
                    // name stops parsing.
                    nodeEmisor = nodeC.SelectSingleNode("./implocal:ImpuestosLocales", nsmgr);
                    if (nodeEmisor != null) {
                        nodeList = nodeEmisor.SelectNodes("./implocal:RetencionesLocales", nsmgr);
                        if (nodeList != null) foreach ( XmlNode nodeT in nodeList) {
                            eIMPLocal imolo = new eIMPLocal();
                            imolo.tipo = "R";
                            imolo.clave = R.xml4("ImpLocRetenido", nodeT);
                            imolo.tasa = Q.tod(R.xml4("TasadeRetencion", nodeT));
                            imolo.importe = Q.tod(R.xml4("Importe", nodeT));
                            if (imolo.clave == "") return "Impuesto Local Retenido invalido";

                            if (c.implocal == null) c.implocal = new List<eIMPLocal>();
                            c.implocal.Add(imolo);
                            tot_impol_reten_tim += imolo.importe;
                        }
                        nodeList = nodeEmisor.SelectNodes("./implocal:TrasladosLocales", nsmgr);
                        if (nodeList != null) foreach (XmlNode nodeT in nodeList) {
                            eIMPLocal imolo = new eIMPLocal();
                            imolo.tipo = "T";
                            imolo.clave = R.xml4("ImpLocTrasladado", nodeT);
                            imolo.tasa = Q.tod(R.xml4("TasadeTraslado", nodeT));
                            imolo.importe = Q.tod(R.xml4("Importe", nodeT));
                            if (imolo.clave == "") return "Impuesto Local Traslado invalido";
                            if (c.implocal == null) c.implocal = new List<eIMPLocal>();
                            c.implocal.Add(imolo);
                            tot_impol_tras_tim += imolo.importe;
                        }
                    }

                    // Only the first Donatarias node is read; it is appended to c.donat, which is
                    // created if null.
                    nodeEmisor = nodeC.SelectSingleNode("./donat:Donatarias", nsmgr);
                    if (nodeEmisor != null) {
                        Donatarias don = new Donatarias();
                        don.noAutorizacion = R.xml4("noAutorizacion", nodeEmisor);
                        don.fechaAutorizacion = Q.str_dt(R.xml4("fechaAutorizacion", nodeEmisor));
                        don.leyenda = R.xml4("leyenda", nodeEmisor);
                        if (c.donat == null) c.donat = new List<Donatarias>();
                        c.donat.Add(don);
                    }
                    // Assigns a new leyendas list on every call, so earlier legends on the object
                    // are replaced rather than added to.
                    nodeEmisor = nodeC.SelectSingleNode("./leyendasFisc:LeyendasFiscales", nsmgr);
                    if (nodeEmisor != null) {
                        c.leyendas = new List<LeyendasF>();
                        XmlNodeList lista_ley = nodeEmisor.SelectNodes("./leyendasFisc:Leyenda", nsmgr);
                        foreach ( XmlNode nodeT in lista_ley) {
                            LeyendasF ley = new LeyendasF();
                            ley.disposicionFiscal = R.xml4("disposicionFiscal", nodeT);
                            ley.norma = R.xml4("norma", nodeT);
                            ley.textoLeyenda = R.xml4("textoLeyenda", nodeT);
                            c.leyendas.Add(ley);
                        }
                    }
                    // A notary complement creates a new NotariosPublicos and then fills each
                    // section only when its node exists: real-estate descriptions, operation data,
                    // notary data, sellers and buyers.
                    nodeEmisor = nodeC.SelectSingleNode("./notariospublicos:NotariosPublicos", nsmgr);
                    if (nodeEmisor != null) {
                        c.notario = new NotariosPublicos();
                        XmlNode nodeA;
                        nodeA = nodeEmisor.SelectSingleNode("./notariospublicos:DescInmuebles", nsmgr);
                        if (nodeA != null) {
                            nodeList = nodeA.SelectNodes("./notariospublicos:DescInmueble", nsmgr);
                            if (nodeList != null)
                            {
                                foreach ( XmlNode nodeT in nodeList) {
                                    eDescInmueble it = new eDescInmueble();
                                    it.TipoInmueble = R.xml4("TipoInmueble", nodeT);
                                    it.Calle = R.xml4("Calle", nodeT);
                                    it.NoExterior = R.xml4("NoExterior", nodeT);
                                    it.NoInterior = R.xml4("NoInterior", nodeT);
                                    it.Colonia = R.xml4("Colonia", nodeT);
                                    it.Localidad = R.xml4("Localidad", nodeT);
                                    it.Referencia = R.xml4("Referencia", nodeT);
                                    it.Municipio = R.xml4("Municipio", nodeT);
                                    it.Estado = R.xml4("Estado", nodeT);
                                    it.Pais = R.xml4("Pais", nodeT);
                                    it.CodigoPostal = R.xml4("CodigoPostal", nodeT);
                                    c.notario.lista_inmuebles.Add(it);
                                }
                            }
                        }
                        nodeA = nodeEmisor.SelectSingleNode("./notariospublicos:DatosOperacion", nsmgr);
                        if (nodeA!= null) {
                            c.notario.do_NumInstrumentoNotarial = R.xml4("NumInstrumentoNotarial",nodeA);
                            c.notario.do_FechaInstNotarial = R.xml4("FechaInstNotarial", nodeA);
                            c.notario.do_MontoOperacion= Q.tod(R.xml4("MontoOperacion", nodeA));
                            c.notario.do_Subtotal= Q.tod(R.xml4("Subtotal", nodeA));
                            c.notario.do_IVA= Q.tod(R.xml4("IVA", nodeA));
                        }
                        nodeA = nodeEmisor.SelectSingleNode("./notariospublicos:DatosNotario", nsmgr);
                        if (nodeA != null) {
                            c.notario.dn_CURP = R.xml4("CURP", nodeA);
                            c.notario.dn_NumNotaria = R.xml4("NumNotaria", nodeA);
                            c.notario.dn_EntidadFederativa= R.xml4("EntidadFederativa", nodeA);
                            c.notario.dn_Adscripcion = R.xml4("Adscripcion", nodeA);
                        }
                        nodeA = nodeEmisor.SelectSingleNode("./notariospublicos:DatosEnajenante", nsmgr);
                        if ( nodeA != null) {
                            c.notario.de_CoproSocConyugalE = R.xml4("CoproSocConyugalE", nodeA);
                            // The copropiedad flag is compared after ToUpper, so "No" or "no"
                            // takes the single-seller branch, where each seller gets Porcentaje
                            // 100. Any other value, empty included, reads the DatosEnajenanteCopSC
                            // entries with their own Porcentaje. Sellers are stored as
                            // eAdquiriente objects.
                            if (c.notario.de_CoproSocConyugalE.ToUpper() == "NO") {
                                nodeList = nodeA.SelectNodes("./notariospublicos:DatosUnEnajenante", nsmgr);
                                if (nodeList != null) {
                                    foreach ( XmlNode nodeT in nodeList) {
                                        eAdquiriente ad = new eAdquiriente();
                                        ad.Nombre = R.xml4("Nombre", nodeT);
                                        ad.ApellidoPaterno = R.xml4("ApellidoPaterno", nodeT);
                                        ad.ApellidoMaterno = R.xml4("ApellidoMaterno", nodeT);
                                        ad.RFC = R.xml4("RFC", nodeT);
                                        ad.CURP = R.xml4("CURP", nodeT);
                                        ad.Porcentaje = 100.0M;
                                        c.notario.lista_enajenantes.Add(ad);
                                    }
                                }
                            } else {
                                nodeList = nodeA.SelectNodes("./notariospublicos:DatosEnajenantesCopSC/notariospublicos:DatosEnajenanteCopSC", nsmgr);
                                if (nodeList != null) {
                                    foreach ( XmlNode nodeT in nodeList) {
                                        eAdquiriente ad = new eAdquiriente();
                                        ad.Nombre = R.xml4("Nombre", nodeT);
                                        ad.ApellidoPaterno = R.xml4("ApellidoPaterno", nodeT);
                                        ad.ApellidoMaterno = R.xml4("ApellidoMaterno", nodeT);
                                        ad.RFC = R.xml4("RFC", nodeT);
                                        ad.CURP = R.xml4("CURP", nodeT);
                                        ad.Porcentaje = Q.tod(R.xml4("Porcentaje", nodeT));
                                        c.notario.lista_enajenantes.Add(ad);
                                    }
                                }
                            }
                        }
                        nodeA = nodeEmisor.SelectSingleNode("./notariospublicos:DatosAdquiriente", nsmgr);
                        if (nodeA != null) {
                            c.notario.da_CoproSocConyugalE = R.xml4("CoproSocConyugalE", nodeA);
                            // Buyers follow the same rule as sellers: a flag equal to "NO" in any
                            // case gives 100 percent each, and anything else reads the percentages
                            // of the DatosAdquirienteCopSC entries.
                            if (c.notario.da_CoproSocConyugalE.ToUpper() == "NO") {
                                nodeList = nodeA.SelectNodes("./notariospublicos:DatosUnAdquiriente", nsmgr);
                                if (nodeList != null) {
                                    foreach ( XmlNode nodeT in nodeList) {
                                        eAdquiriente ad = new eAdquiriente();
                                        ad.Nombre = R.xml4("Nombre", nodeT);
                                        ad.ApellidoPaterno = R.xml4("ApellidoPaterno", nodeT);
                                        ad.ApellidoMaterno = R.xml4("ApellidoMaterno", nodeT);
                                        ad.RFC = R.xml4("RFC", nodeT);
                                        ad.CURP = R.xml4("CURP", nodeT);
                                        ad.Porcentaje = 100.0M;
                                        c.notario.lista_adquirientes.Add(ad);
                                    }
                                }
                            } else {
                                nodeList = nodeA.SelectNodes("./notariospublicos:DatosAdquirientesCopSC/notariospublicos:DatosAdquirienteCopSC", nsmgr);
                                if (nodeList != null) {
                                    foreach ( XmlNode nodeT in nodeList) {
                                        eAdquiriente ad = new eAdquiriente();
                                        ad.Nombre = R.xml4("Nombre", nodeT);
                                        ad.ApellidoPaterno = R.xml4("ApellidoPaterno", nodeT);
                                        ad.ApellidoMaterno = R.xml4("ApellidoMaterno", nodeT);
                                        ad.RFC = R.xml4("RFC", nodeT);
                                        ad.CURP = R.xml4("CURP", nodeT);
                                        ad.Porcentaje = Q.tod(R.xml4("Porcentaje", nodeT));
                                        c.notario.lista_adquirientes.Add(ad);
                                    }
                                }
                            }
                        }
                    }
                    nodeEmisor = nodeC.SelectSingleNode("./ine:INE ", nsmgr);
                    if (nodeEmisor != null) {
                        c.ine = new Ine();
                        c.ine.version = R.xml4("Version", nodeEmisor);
                        c.ine.proceso= R.xml4("TipoProceso", nodeEmisor);
                        c.ine.comite = R.xml4("TipoComite", nodeEmisor);
                        // The complement-level IdContabilidad goes through Q.toi into contaOrd;
                        // each Entidad keeps its own account ids.
                        c.ine.contaOrd = Q.toi(R.xml4("IdContabilidad", nodeEmisor));
                        XmlNodeList en;
                        en = nodeEmisor.SelectNodes("./ine:Entidad", nsmgr);
                        if (en != null) {
                            foreach ( XmlNode nodeT in en) {
                                IneEntidad ent = new IneEntidad();
                                ent.estado = R.xml4("ClaveEntidad", nodeT);
                                ent.ambito = R.xml4("Ambito", nodeT);
                                nodeList = nodeT.SelectNodes("./ine:Contabilidad", nsmgr);
                                // Counts Contabilidad children so that the first three ids fill
                                // conta1, conta2 and conta3 in order. With four children, the
                                // fourth gives it = 4, which matches no case and is not stored.
                                int it = 0;
                                if (nodeList != null) {
                                    foreach (XmlNode nodeE in nodeList) {
                                        it++;
                                        switch (it) { 
                                            case 1:ent.conta1= Q.toi(R.xml4("IdContabilidad", nodeE));break;
                                            case 2: ent.conta2 = Q.toi(R.xml4("IdContabilidad", nodeE)); break;
                                            case 3: ent.conta3 = Q.toi(R.xml4("IdContabilidad", nodeE)); break;
                                        }
                                    }
                                }
                                c.ine.entidades.Add(ent);
                            }
                        }
                    }
                    // Each whole-complement type found sets both tipoComple and txtComple to that
                    // node's outer XML. The checks run in this fixed order, so when several are
                    // present, the last one matched overwrites the earlier ones.
                    nodeEmisor = nodeC.SelectSingleNode("./detallista:detallista", nsmgr);
                    if (nodeEmisor != null) { c.tipoComple = "detallista";c.txtComple = nodeEmisor.OuterXml; }
                    nodeEmisor = nodeC.SelectSingleNode("./decreto:renovacionysustitucionvehiculos", nsmgr);
                    if (nodeEmisor != null) { c.tipoComple = "renovacionysustitucionvehiculos"; c.txtComple = nodeEmisor.OuterXml; }
                    nodeEmisor = nodeC.SelectSingleNode("./consumodecombustibles:ConsumoDeCombustibles", nsmgr);
                    if (nodeEmisor != null) { c.tipoComple = "ConsumoDeCombustibles"; c.txtComple = nodeEmisor.OuterXml; }
                    nodeEmisor = nodeC.SelectSingleNode("./ecc11:EstadoDeCuentaCombustible", nsmgr);
                    if (nodeEmisor != null) { c.tipoComple = "EstadoDeCuentaCombustible11"; c.txtComple = nodeEmisor.OuterXml; }
                    nodeEmisor = nodeC.SelectSingleNode("./divisas:Divisas", nsmgr);
                    if (nodeEmisor != null) { c.tipoComple = "Divisas"; c.txtComple = nodeEmisor.OuterXml; }
                    nodeEmisor = nodeC.SelectSingleNode("./aerolineas:Aerolineas", nsmgr);
                    if (nodeEmisor != null) { c.tipoComple = "Aerolineas"; c.txtComple = nodeEmisor.OuterXml; }
                    nodeEmisor = nodeC.SelectSingleNode("./pfic:PFintegranteCoordinado", nsmgr);
                    if (nodeEmisor != null) { c.tipoComple = "PFintegranteCoordinado"; c.txtComple = nodeEmisor.OuterXml; }
                    nodeEmisor = nodeC.SelectSingleNode("./pagoenespecie:PagoEnEspecie", nsmgr);
                    if (nodeEmisor != null) { c.tipoComple = "PagoEnEspecie"; c.txtComple = nodeEmisor.OuterXml; }
                    nodeEmisor = nodeC.SelectSingleNode("./valesdedespensa:ValesDeDespensa", nsmgr);
                    if (nodeEmisor != null) { c.tipoComple = "ValesDeDespensa"; c.txtComple = nodeEmisor.OuterXml; }
                    nodeEmisor = nodeC.SelectSingleNode("./tpe:TuristaPasajeroExtranjero", nsmgr);
                    if (nodeEmisor != null) { c.tipoComple = "TuristaPasajeroExtranjero"; c.txtComple = nodeEmisor.OuterXml; }
                    nodeEmisor = nodeC.SelectSingleNode("./obrasarte:obrasarteantiguedades", nsmgr);
                    if (nodeEmisor != null) { c.tipoComple = "ObrasArteAntiguedades"; c.txtComple = nodeEmisor.OuterXml; }
                    nodeEmisor = nodeC.SelectSingleNode("./destruccion:certificadodedestruccion", nsmgr);
                    if (nodeEmisor != null) { c.tipoComple = "CertificadoDestruccionVehiculo"; c.txtComple = nodeEmisor.OuterXml; }
                    nodeEmisor = nodeC.SelectSingleNode("./servicioparcial:parcialesconstruccion", nsmgr);
                    if (nodeEmisor != null) { c.tipoComple = "ParcialesConstruccion"; c.txtComple = nodeEmisor.OuterXml; }
                    nodeEmisor = nodeC.SelectSingleNode("./cce11:ComercioExterior", nsmgr);
                    if (nodeEmisor != null) { c.tipoComple = "ComercioExterior 1.1"; c.txtComple = nodeEmisor.OuterXml; }
                    nodeEmisor = nodeC.SelectSingleNode("./vehiculousado:VehiculoUsado", nsmgr);
                    if (nodeEmisor != null) { c.tipoComple = "VehiculoUsado"; c.txtComple = nodeEmisor.OuterXml; }
                    // All Nomina nodes are passed together to complementoNomina12, and a non-empty
                    // result from it is returned as this method's error.
                    nodeList = nodeC.SelectNodes("./nomina12:Nomina", nsmgr);
                    if (nodeList != null && nodeList.Count > 0) {
                        string erro = "";
                        erro = complementoNomina12(buf, nodo_cfdi, nodeList, nsmgr, c);
                        if (erro != "") return erro;
                    }
                    // Only one Pagos node is allowed; it is parsed by complementoPago10, whose
                    // error text is passed back unchanged.
                    nodeList = nodeC.SelectNodes("./pago10:Pagos", nsmgr);
                    if (nodeList != null && nodeList.Count > 0) {
                        if (nodeList.Count > 1) return "Complemento Pago10 solo puede haber uno";
                        string erro = "";
                        erro = complementoPago10(buf, nodo_cfdi, nodeList[0], nsmgr, c);
                        if (erro != "") return erro;
                    }
                }


                // Reached only after every check above has passed.
                return "";
            } catch (Exception xc) {
                // The full exception text, stack trace included, becomes the returned error, so
                // even an unexpected failure yields a non-empty string.
                string txt8;
                txt8 = xc.ToString();
                return txt8;
            }
        }
        /// <summary>
        /// Reads a Pagos 1.0 node into c.pago10, adding one ePago10 per Pago with its
        /// DoctoRelacionado entries. Returns "" on success; its own error messages start with
        /// "PAG099", and any exception is returned as "PAG099 ERR" followed by its text.
        /// </summary>
        private static string complementoPago10(string buf, XmlNode nodo_cfdi, XmlNode nPago , XmlNamespaceManager nsmgr , eComprobante33 c) {
            try {
                if (nPago == null) return "ERR pago10 nulo";
                XmlNodeList neL  = null, neL2 = null;
                string txt;
                txt = R.xml4("Version", nPago);
                // Only version "1.0" is accepted; checked before any payment is read.
                if (txt != "1.0") return "PAG099 Version Pago no es 1.0";
                neL = nPago.SelectNodes("./pago10:Pago", nsmgr);
                // The list is created only if null, so payments are appended to any already on the
                // object.
                if (c.pago10 == null) c.pago10 = new List<ePago10>();
                foreach ( XmlNode nodeT in neL) {
                    ePago10 p = new ePago10();
                    
                    p.FechaPago = R.str_dt2(R.xml4("FechaPago", nodeT));
                    p.FormaDePagoP = R.xml4("FormaDePagoP", nodeT);
                    p.MonedaP = R.xml4("MonedaP", nodeT);
                    p.TipoCambioP = Q.tod(R.xml4("TipoCambioP", nodeT));
                    p.Monto = Q.tod(R.xml4("Monto", nodeT));
                    p.NumOperacion  = R.xml4("NumOperacion", nodeT);
                    p.RfcEmisorCtaOrd = R.xml4("RfcEmisorCtaOrd", nodeT);
                    p.NomBancoOrdExt = R.xml4("NomBancoOrdExt", nodeT);
                    p.CtaOrdenante = R.xml4("CtaOrdenante", nodeT);
                    p.RfcEmisorCtaBen  = R.xml4("RfcEmisorCtaBen", nodeT);
                    p.CtaBeneficiario = R.xml4("CtaBeneficiario", nodeT);
                    p.TipoCadPago = R.xml4("TipoCadPago", nodeT);
                    p.CertPago = R.xml4("CertPago", nodeT);
                    p.CadPago = R.xml4("CadPago", nodeT);
                    p.SelloPago = R.xml4("SelloPago", nodeT);
                    // Payments with a Monto of zero or below are rejected; this is checked after
                    // all attributes of the payment are read but before it is added to the list.
                    if (p.Monto <= (decimal)0) return "PAG099 Pago:Monto debe ser mayor que CERO";
                    // The payment is added before its related documents are read; they go into
                    // p.listaDocRel afterwards and still appear through the list's reference.
                    c.pago10.Add(p);
                    // Every DoctoRelacionado is copied without checks; TipoCambioDR and the three
                    // amounts go through Q.tod and NumParcialidad through Q.toi.
                    neL2 = nodeT.SelectNodes("./pago10:DoctoRelacionado", nsmgr);
                    
                    foreach ( XmlNode nodeT2 in neL2) {
                        eDoctoRelacionado dr = new eDoctoRelacionado();
                        dr.IdDocumento = R.xml4("IdDocumento", nodeT2);
                        dr.Serie = R.xml4("Serie", nodeT2);
                        dr.Folio = R.xml4("Folio", nodeT2);
                        dr.MonedaDR = R.xml4("MonedaDR", nodeT2);
                        dr.TipoCambioDR = Q.tod(R.xml4("TipoCambioDR", nodeT2));
                        dr.MetodoDePagoDR = R.xml4("MetodoDePagoDR", nodeT2);
                        dr.NumParcialidad = Q.toi(R.xml4("NumParcialidad", nodeT2));
                        dr.ImpSaldoAnt = Q.tod(R.xml4("ImpSaldoAnt", nodeT2));
                        dr.ImpPagado = Q.tod(R.xml4("ImpPagado", nodeT2));
                        dr.ImpSaldoInsoluto = Q.tod(R.xml4("ImpSaldoInsoluto", nodeT2));
                        p.listaDocRel.Add(dr);
                    }
                }
                return "";
            } catch (Exception xc) {
                return "PAG099 ERR " + xc.ToString();
            }
        }
        /// <summary>
        /// Reads every Nomina node in listaZ into a new Nomina12 each, appended to c.nominas12,
        /// which is created if null. FechaPago and the Receptor node are required; Emisor,
        /// Percepciones, Deducciones, OtrosPagos and Incapacidades are optional. Returns "" on
        /// success or an error text.
        /// </summary>
        private static string complementoNomina12(string buf, XmlNode nodo_cfdi, XmlNodeList listaZ, XmlNamespaceManager nsmgr, eComprobante33 c) {
            string txt = "";
            // paso records the last section reached, so an exception message tells roughly where
            // it happened, for example "paso9" for a single Percepcion.
            string paso = "1";
            try {
                XmlNodeList nodeList = null , nodeList2=null;
                
                int cont = 0;
                XmlNode nodeE;
                Nomina12 nom = null;
                if (c.nominas12 == null) c.nominas12 = new List<Nomina12>();
                foreach ( XmlNode nodeT in listaZ) {
                    cont++;
                    paso = "2";
                    nom = new Nomina12();
                    // The Nomina12 is added before it is filled, so a return or exception further
                    // down leaves a partly filled entry in c.nominas12.
                    c.nominas12.Add(nom);
                    nom.TipoNomina = R.xml4("TipoNomina", nodeT);
                    txt = R.xml4("FechaInicialPago", nodeT);
                    nom.FechaInicialPago = Q.str_dt(txt);
                    txt = R.xml4("FechaFinalPago", nodeT);
                    nom.FechaFinalPago = Q.str_dt(txt);
                    txt = R.xml4("FechaPago", nodeT);
                    // FechaPago is the only required date: missing and unparsable values get
                    // separate messages. The start and end dates go through Q.str_dt without any
                    // check.
                    if (txt == "") return "No viene FechaPago en Nomina";
                    if (DateTime.TryParse(txt, out nom.FechaPago) == false ) return "FechaPago de Nomina invalida: " + txt;
                    nom.NumDiasPagados = Q.tod(R.xml4("NumDiasPagados", nodeT));
                    nom.TotalPercepciones = Q.tod(R.xml4("TotalPercepciones", nodeT));
                    nom.TotalDeducciones = Q.tod(R.xml4("TotalDeducciones", nodeT));
                    nom.TotalOtrosPagos = Q.tod(R.xml4("TotalOtrosPagos", nodeT));
                    paso = "3";
                    // The payroll Emisor is optional; EntidadSNCF inside it is read only when
                    // present.
                    nodeE = nodeT.SelectSingleNode("./nomina12:Emisor", nsmgr);
                    if ( nodeE != null) {
                        nom.EmisorCurp = R.xml4("Curp", nodeE);
                        nom.RegistroPatronal = R.xml4("RegistroPatronal", nodeE);
                        nom.RfcPatronOrigen = R.xml4("RfcPatronOrigen", nodeE);
                        XmlNode nodeE2;
                        nodeE2 = nodeE.SelectSingleNode("./nomina12:EntidadSNCF", nsmgr);
                        if ( nodeE2 != null) {
                            nom.SNCF_OrigenRecurso = R.xml4("OrigenRecurso", nodeE2);
                            nom.SNCF_MontoRecursoPropio = Q.tod(R.xml4("MontoRecursoPropio", nodeE2));
                        }
                    }
                    paso = "5";
                    nodeE = nodeT.SelectSingleNode("./nomina12:Receptor", nsmgr);
                    // The payroll Receptor is required, unlike the Emisor above.
                    if (nodeE == null) return "NO hay Nodo Receptor de Nomina";
                    nom.CURP = R.xml4("Curp", nodeE);
                    nom.NumSeguridadSocial= R.xml4("NumSeguridadSocial", nodeE);
                    nom.FechaInicioRelLaboral = Q.str_dt(R.xml4("FechaInicioRelLaboral", nodeE));
                    // Attribute names here must match the XML exactly, accented letters included,
                    // as in "Antigüedad".
                    nom.Antiguedad = R.xml4("Antigüedad", nodeE);
                    nom.TipoContrato= R.xml4("TipoContrato", nodeE);
                    nom.Sindicalizado= R.xml4("Sindicalizado", nodeE);
                    nom.TipoJornada= R.xml4("TipoJornada", nodeE);
                    nom.TipoRegimen= R.xml4("TipoRegimen", nodeE);
                    nom.NumEmpleado= R.xml4("NumEmpleado", nodeE);
                    nom.Departamento= R.xml4("Departamento", nodeE);
                    nom.Puesto= R.xml4("Puesto", nodeE);
                    nom.RiesgoPuesto= R.xml4("RiesgoPuesto", nodeE);
                    nom.PeriodicidadPago= R.xml4("PeriodicidadPago", nodeE);
                    nom.Banco= R.xml4("Banco", nodeE);
                    nom.CuentaBancaria= R.xml4("CuentaBancaria", nodeE);
                    nom.ClaveEntFed= R.xml4("ClaveEntFed", nodeE);
                    nom.SalarioBaseCotApor= Q.tod(R.xml4("SalarioBaseCotApor", nodeE));
                    nom.SalarioDiarioIntegrado= Q.tod(R.xml4("SalarioDiarioIntegrado", nodeE));
                    paso = "6";
                    // The subcontracting list is created only when at least one SubContratacion
                    // node exists, so it stays null otherwise.
                    nodeList = nodeE.SelectNodes("./nomina12:SubContratacion", nsmgr);
                    if (nodeList != null && nodeList.Count > 0) {
                        if (nom.subcontratacion == null) nom.subcontratacion = new List< eSubContratacion12>();
                        foreach ( XmlNode nodeE2 in nodeList) {
                            eSubContratacion12 sc = new eSubContratacion12();
                            sc.RfcLabora = R.xml4("RfcLabora", nodeE2);
                            sc.PorcentajeTiempo = Q.tod(R.xml4("PorcentajeTiempo", nodeE2));
                            nom.subcontratacion.Add(sc);
                        }
                    }
                    nodeList = null;
                    paso = "7";
                    // Percepciones totals are read first; the Percepcion, JubilacionPensionRetiro
                    // and SeparacionIndemnizacion nodes are all looked up inside this Percepciones
                    // element.
                    nodeE = nodeT.SelectSingleNode("./nomina12:Percepciones", nsmgr);
                    if ( nodeE != null) {
                        nom.TotalSueldos = Q.tod(R.xml4("TotalSueldos", nodeE));
                        nom.TotalSeparacionIndemnizacion = Q.tod(R.xml4("TotalSeparacionIndemnizacion", nodeE));
                        nom.TotalJubiliacionPensionRetiro = Q.tod(R.xml4("TotalJubilacionPensionRetiro", nodeE));
                        nom.Perc_TotalGravado = Q.tod(R.xml4("TotalGravado", nodeE));
                        nom.Perc_TotalExento = Q.tod(R.xml4("TotalExento", nodeE));
                        paso = "8";
                        nodeList = nodeE.SelectNodes("./nomina12:Percepcion", nsmgr);
                        if (nodeList != null) {
                            if (nom.percepcion == null) nom.percepcion = new List<ePercepcion12>();
                            foreach ( XmlNode nodeE2 in nodeList) {
                                paso = "9";
                                ePercepcion12 per = new ePercepcion12();
                                per.TipoPercepcion = R.xml4("TipoPercepcion", nodeE2);
                                per.Clave = R.xml4("Clave", nodeE2);
                                per.Concepto = R.xml4("Concepto", nodeE2);
                                per.ImporteGravado = Q.tod(R.xml4("ImporteGravado", nodeE2));
                                per.ImporteExento = Q.tod(R.xml4("ImporteExento", nodeE2));
                                nom.percepcion.Add(per);
                                paso = "10";
                                // HorasExtra and AccionesOTitulos lists are created per percepcion
                                // only when at least one matching node exists.
                                nodeList2 = nodeE2.SelectNodes("./nomina12:HorasExtra", nsmgr);
                                if (nodeList2 != null && nodeList2.Count > 0) {
                                    if (per.horasExtra == null) per.horasExtra = new List<eHorasExtra12>();
                                    foreach ( XmlNode nodeT3 in nodeList2) {
                                        eHorasExtra12 ex = new eHorasExtra12();
                                        ex.Dias= Q.toi(R.xml4("Dias", nodeT3));
                                        ex.TipoHoras= R.xml4("TipoHoras", nodeT3);
                                        ex.HorasExtra= Q.tod(R.xml4("HorasExtra", nodeT3));
                                        ex.ImportePagado= Q.tod(R.xml4("ImportePagado", nodeT3));
                                        per.horasExtra.Add(ex);
                                    }
                                }
                                paso = "11";
                                nodeList2 = nodeE2.SelectNodes("./nomina12:AccionesOTitulos", nsmgr);
                                if (nodeList2 != null && nodeList2.Count > 0) {
                                    if (per.acciones == null) per.acciones = new List<eAccionesOTitulos12>();
                                    foreach (XmlNode nodeT3 in nodeList2) {
                                        eAccionesOTitulos12 ac = new eAccionesOTitulos12();
                                        ac.ValorMercado= Q.tod(R.xml4("ValorMercado", nodeT3));
                                        ac.PrecioAlOtorgarse= Q.tod(R.xml4("PrecioAlOtorgarse", nodeT3));
                                        per.acciones.Add(ac);
                                    }
                                }
                                paso = "12";

                            }
                        }
                        // Retirement entries are read from inside Percepciones; the list is
                        // created whenever the query result is not null, before the loop runs.
                        nodeList = nodeE.SelectNodes("./nomina12:JubilacionPensionRetiro", nsmgr);
                        paso = "13";
                        if (nodeList != null) {
                            if (nom.jubilacion == null) nom.jubilacion = new List<eJubilacionPensionRetiro12>();
                            foreach ( XmlNode nodeE2 in nodeList) {
                                paso = "14";
                                eJubilacionPensionRetiro12 jub = new eJubilacionPensionRetiro12();
                                jub.TotalUnaExhibicion= Q.tod(R.xml4("TotalUnaExhibicion", nodeE2));
                                jub.TotalParcialidad= Q.tod(R.xml4("TotalParcialidad", nodeE2));
                                jub.MontoDiario = Q.tod(R.xml4("MontoDiario", nodeE2));
                                jub.IngresoAcumulable= Q.tod(R.xml4("IngresoAcumulable", nodeE2));
                                jub.IngresoNoAcumulable= Q.tod(R.xml4("IngresoNoAcumulable", nodeE2));
                                nom.jubilacion.Add(jub);
                            }
                        }
                        paso = "16";
                        nodeList = nodeE.SelectNodes("./nomina12:SeparacionIndemnizacion", nsmgr);
                        if (nodeList != null) {
                            if (nom.separacion == null) nom.separacion = new List<eSeparacionIndemnizacion12>();
                            foreach ( XmlNode nodeE2 in nodeList) {
                                paso = "17";
                                eSeparacionIndemnizacion12 sp = new eSeparacionIndemnizacion12();
                                sp.TotalPagado= Q.tod(R.xml4("TotalPagado", nodeE2));
                                // The attribute name contains "ñ" and must match exactly; the
                                // value goes through Q.toi into an integer field.
                                sp.NumAnosServicio= Q.toi(R.xml4("NumAñosServicio", nodeE2));
                                sp.UltimoSueldoMensOrd= Q.tod(R.xml4("UltimoSueldoMensOrd", nodeE2));
                                sp.IngresoAcumulable= Q.tod(R.xml4("IngresoAcumulable", nodeE2));
                                sp.IngresoNoAcumulable= Q.tod(R.xml4("IngresoNoAcumulable", nodeE2));
                                nom.separacion.Add(sp);

                            }
                        }
                    }
                    paso = "18";
                    // Deducciones totals are read before each Deduccion; the list is created
                    // whenever the query result is not null.
                    nodeE = nodeT.SelectSingleNode("./nomina12:Deducciones", nsmgr);
                    if ( nodeE != null) {
                        nom.Deduc_TotalOtrasDeducciones = Q.tod(R.xml4("TotalOtrasDeducciones", nodeE));
                        nom.Deduc_TotalImpuestosRetenidos= Q.tod(R.xml4("TotalImpuestosRetenidos", nodeE));
                        nodeList = nodeE.SelectNodes("./nomina12:Deduccion", nsmgr);
                        paso = "19";
                        if (nodeList != null) {
                            if (nom.deduccion == null) nom.deduccion = new List<eDeduccion12>();
                            foreach ( XmlNode nodeE2 in nodeList) {
                                paso = "20";
                                eDeduccion12 dd = new eDeduccion12();
                                dd.TipoDeduccion= R.xml4("TipoDeduccion", nodeE2);
                                dd.Clave= R.xml4("Clave", nodeE2);
                                dd.Concepto= R.xml4("Concepto", nodeE2);
                                dd.Importe= Q.tod(R.xml4("Importe", nodeE2));
                                nom.deduccion.Add(dd);
                            }
                        }
                    }
                    paso = "21";
                    // Each OtroPago may carry its own SubsidioAlEmpleo and
                    // CompensacionSaldosAFavor entries, each list created only when at least one
                    // such node exists.
                    nodeE = nodeT.SelectSingleNode("./nomina12:OtrosPagos", nsmgr);
                    if ( nodeE != null) {
                        nodeList = nodeE.SelectNodes("./nomina12:OtroPago", nsmgr);
                        paso = "22";
                        if (nodeList != null) {
                            if (nom.otrosPagos == null) nom.otrosPagos = new List<eOtrosPagos12>();
                            foreach ( XmlNode nodeE2 in nodeList) {
                                paso = "23";
                                eOtrosPagos12 otros = new eOtrosPagos12();
                                otros.TipoOtroPago= R.xml4("TipoOtroPago", nodeE2);
                                otros.Clave= R.xml4("Clave", nodeE2);
                                otros.Concepto= R.xml4("Concepto", nodeE2);
                                otros.Importe= Q.tod(R.xml4("Importe", nodeE2));
                                nom.otrosPagos.Add(otros);
                                nodeList2 = nodeE2.SelectNodes("./nomina12:SubsidioAlEmpleo", nsmgr);
                                paso = "24";
                                if (nodeList2 != null && nodeList2.Count > 0) {
                                    if (otros.subsidio == null) otros.subsidio = new List<eSubsidioAlEmpleo12>();
                                    foreach ( XmlNode nodeT3 in nodeList2) {
                                        eSubsidioAlEmpleo12 sub = new eSubsidioAlEmpleo12();
                                        sub.SubsidioCausado= Q.tod(R.xml4("SubsidioCausado", nodeT3));
                                        otros.subsidio.Add(sub);
                                    }
                                }
                                nodeList2 = nodeE2.SelectNodes("./nomina12:CompensacionSaldosAFavor", nsmgr);
                                paso = "25";
                                if (nodeList2 != null && nodeList2.Count > 0) {
                                    if (otros.saldoFavor == null) otros.saldoFavor = new List<eCompensacionSaldosAFavor12>();
                                    foreach ( XmlNode nodeT3 in nodeList2) {
                                        eCompensacionSaldosAFavor12 cfa = new eCompensacionSaldosAFavor12();
                                        cfa.SaldoAFavor= Q.tod(R.xml4("SaldoAFavor", nodeT3));
                                        // The year attribute is named "Año", with "ñ", and is read
                                        // as an integer.
                                        cfa.Ano= Q.toi(R.xml4("Año", nodeT3));
                                        cfa.RemanenteSalFav= Q.tod(R.xml4("RemanenteSalFav", nodeT3));
                                        otros.saldoFavor.Add(cfa);
                                    }
                                }
                            }
                        }
                    }
                    paso = "26";
                    // Incapacidad entries are read only inside an Incapacidades node;
                    // DiasIncapacidad is stored through Q.tod.
                    nodeE = nodeT.SelectSingleNode("./nomina12:Incapacidades", nsmgr);
                    if ( nodeE != null) {
                       
                        nodeList = nodeE.SelectNodes("./nomina12:Incapacidad", nsmgr);
                        paso = "27";
                        if (nodeList != null) {
                            if (nom.incapacidades ==null ) nom.incapacidades = new List<eIncapacidad12>();
                            foreach ( XmlNode nodeE2 in nodeList) {
                                paso = "28";
                                eIncapacidad12 inc = new eIncapacidad12();
                                inc.DiasIncapacidad= Q.tod(R.xml4("DiasIncapacidad", nodeE2));
                                inc.TipoIncapacidad= R.xml4("TipoIncapacidad", nodeE2);
                                inc.ImporteMonetario= Q.tod(R.xml4("ImporteMonetario", nodeE2));
                                nom.incapacidades.Add(inc);
                            }
                        }
                        paso = "29";
                    }
                }
                return "";
            } catch (Exception xc) {
                // The returned text starts with "ERR Nomina12" plus the step reached, followed by
                // the exception text.
                return "ERR Nomina12  paso"+paso+"    "+ xc.ToString();
            }
        }
        /// <summary>
        /// Same report with "\n" as the line separator.
        /// </summary>
        public static string crea_txt_comple(eComprobante33 c1) {
            return crea_txt_comple(c1, "\n");
        }
        /// <summary>
        /// Builds the full text report: header, stamp, parties, payment terms and totals, related
        /// documents, observations, one block per concept, tax totals, then the complement text
        /// from crea_txt_general. Every line ends with lf, and a null object gives "".
        /// </summary>
        public static string crea_txt_comple( eComprobante33 c1 , string lf) {
            string trama="";
            if (c1 == null) return "";
            // The report opens with lf, then a line of asterisks followed by lf.
            trama= lf + "********************************************************************************************" + lf;
            // Prints "3.3" as fixed text, not the version field of the object.
            trama += "Version= 3.3" + lf;
            // The stamp lines appear only when uuid is not empty; fecha_timbre is formatted
            // through Q.editf with the pattern shown.
            if ( c1.uuid != "") {
                trama = trama + "Folio Fiscal(UUID)= " + c1.uuid + lf;
                trama = trama + "FechaTimbre= " + lib_q.Q.editf(c1.fecha_timbre, "aaaa-mm-dd hh:mm:ss") + lf;
                trama= trama + "NumCertificadoPAC= " + c1.serie_sat + lf;
                trama = trama + "RfcPAC= " + c1.rfcPAC + lf;
                trama = trama + "LeyendaTimbrado= " + c1.leyendaTim + lf;
            }
            // Serie and folio are joined without a separator, so serie "A" and folio "123" print
            // as "A123".
            trama= trama + "Serie/Folio= " + c1.serie + c1.folio + lf;
            trama = trama + "FechaCFDI= " + Q.editf(c1.fecha , "aaaa-mm-dd hh:mm:ss") + lf;
            trama = trama + "Tipo= " + c1.tipo + lf;
            trama = trama + " LugarExpedicion= " + c1.lugar_expedicion + lf;
            trama = trama + "Emisor= " + c1.emisor_rfc + "   regimen=" + c1.emisor_regimen +
                "  Nombre=" + c1.emisor_nombre + lf;
            if ( c1.dirEmisor!= "") trama += "Domicilio= " + c1.dirEmisor + lf;
            trama = trama + "Receptor= " + c1.receptor_rfc + "   " + c1.receptor_nombre + "  Uso=" + c1.receptor_UsoCFDI + lf;
            // The residence line is printed only when the foreign tax id is not empty; a
            // ResidenciaFiscal without NumRegIdTrib is not printed.
            if ( c1.receptor_NumRegIdTrib != "") {
                trama = trama + "Residencia=" + c1.receptor_ResidenciaFiscal + "  taxID= " + c1.receptor_NumRegIdTrib + lf;
            }
            if (c1.dirReceptor != "") {
                trama += "Domiclio= " + c1.dirReceptor + lf;
            }
            trama += "FormaPago= " + c1.forma_pago + lf;
            trama += "MetodoPago=" + c1.metodo_pago + lf;
            trama += "CondicionesPago= " + c1.cond_pago + lf;
            // Decimal amounts use their default string conversion, so the decimal mark follows the
            // current culture and trailing zeros stored in the value are kept.
            trama = trama + "Subtotal= " + c1.subtotal + "  Descuento= " + c1.descuento + lf;
            trama = trama + "TotalImpuestosRetenidos=" + c1.totIMPUreten + "   TotalImpuestosTrasladados=" + c1.totIMPUtras + lf;
            trama = trama + "Total= " + c1.total + lf;
            trama = trama + "Moneda= " + c1.moneda + "  tipoCambio= " + c1.tipo_cambio + lf;
            if (c1.num_cert != "") {
                trama = trama + "NumCertCFDI= " + c1.num_cert + lf;
            }
            if (c1.confirmacion != "") {
                trama = trama + "Confirmacion= " + c1.confirmacion + lf;
            }
            if (c1.xa_acuse != "") trama = trama + "Cancelada en SAT: " + c1.xa_acuse + lf;
            // Each relation type is printed on its own line, followed by one indented UUID line
            // per related document.
            if ( c1.relacionados!= null) {
                foreach (eCfdiRelacionados33 t in c1.relacionados) {
                    trama= trama + "CfdiRelacionado TipoRelacion=" + t.TipoRelacion + lf;
                    foreach (string t2 in t.lrel) {
                        trama = trama + "   UUID=" + t2 + lf;
                    }
                }
            }
            if (c1.observaciones != "") trama = trama + c1.observaciones + lf;
            trama = trama + lf + "Conceptos" + lf + "-----------------------------------------" + lf;
            // Concept blocks come from crea_txtConc. CC.lf is assigned only inside
            // crea_txt_general, which runs after this loop, so the CC.txt calls made for concepts
            // see whatever CC.lf held before this call.
            foreach ( eConcepto33 o in c1.conceptos) {
                trama += crea_txtConc(o, lf);
            }
            // Comprobante-level taxes are printed one line each, with TipoFactor and TasaOCuota
            // empty for retentions, since lee_xml does not fill them for that kind.
            trama = trama + lf + lf + "Totales de Impuestos: " + lf;
            foreach ( eImpuestos33 t in c1.impuestos) {
                trama = trama + "  Tipo= " + t.tipo + 
                    "  Impuesto=" + t.Impuesto + 
                    "  TipoFactor=" + t.TipoFactor + 
                    "  TasaOCuota=" + t.TasaOCuota + 
                    "  Importe=" + t.Importe + lf;
            }
            trama += lf;
            // Complement text is appended last, using the same separator.
            trama += crea_txt_general(c1, lf);

            return trama;
        }
        /// <summary>
        /// Same concept block with "\n" as the line separator.
        /// </summary>
        public static string crea_txtConc( eConcepto33 cp3)
        {
            return crea_txtConc(cp3, "\n");
        }
        /// <summary>
        /// Renders one concept: code, quantity and units, optional identifier, description,
        /// amounts, one line per tax, then optional predial, customs numbers and concept
        /// complements, ending with a dashed line. A null concept gives "".
        /// </summary>
        public static string crea_txtConc( eConcepto33 cp3 , string lf)
        {
            string s;
            if (cp3 == null) return "";
            s = "";
            s = s + "Partida= " + cp3.partida + "   ClaveProd= " + cp3.ClaveProdServ + lf;
            s = s + "Cantidad= " + cp3.Cantidad + "   Um= " + cp3.Unidad + "   CveUM= " + cp3.ClaveUnidad + lf;
            // The identifier line is left out when NoIdentificacion is empty.
            if (cp3.NoIdentificacion != "") s = s + "Identificacion= " + cp3.NoIdentificacion + lf;
            s = s + cp3.Descripcion + lf;
            s = s + "ValorUnit= $" + cp3.ValorUnitario + "    Importe= $" + cp3.Importe + "   Descuento=$" + cp3.Descuento + lf;
            foreach (eImpConc33 o in cp3.impu)
            {
                s = s + "Impuestos  Tipo=" + o.tipo + "  Base=" + o.Base + "  Impuesto=" + o.Impuesto + "  Tfactor=" +
                   o.TipoFactor + " TasaOCuota=" + o.TasaOCuota + " $" + o.Importe + lf;
            }
            if (cp3.predial != "") s = s + "CuentaPredial= " + cp3.predial + lf;
            if (cp3.inf_adu != null && cp3.inf_adu.Count > 0)
            {
                
                foreach (eInf_aduanera33 o in cp3.inf_adu)
                {
                    s = s + "Pedimento= " + o.pedimento + lf;
                }
            }
            if ( cp3.l_edu != null && cp3.l_edu.Count>0)
            {
                s += CC.txt(cp3.l_edu);
            }

            // The object cast makes this a plain reference test, bypassing any == operator the
            // type may define.
            if ((object)cp3.veh != null)
            {
                s += CC.txt(cp3.veh);
            }
            if ( (object)cp3.terceros != null)
            {
                s += CC.txt(cp3.terceros);
            }

            // Each concept block ends with lf, a dashed line and lf, which separates it from the
            // next one.
            s = s + lf + "-----------------------------------------" + lf;
            

            return s;
        }

/// <summary>
/// Same complement text with "\n" as the line separator.
/// </summary>
public static string crea_txt_general(eComprobante33 c1)
        {
            return crea_txt_general(c1, "\n");
        }
        /// <summary>
        /// Concatenates the text form of each complement member in a fixed order, passing members
        /// to CC.txt or ePago10.txt even when they are null, then adds the raw complement XML if
        /// one was kept. A null object gives "".
        /// </summary>
        public static string crea_txt_general(eComprobante33 c1 , string lf )
        {
            if (c1 == null) return "";
            // CC.lf is a shared static value, so calls running at the same time with different
            // separators overwrite each other's setting.
            CC.lf = lf;
            string str;
            str = "";

            str += CC.txt(c1.leyendas);
            str+= CC.txt(c1.donat);

            

            // Payments are rendered through ePago10.txt rather than CC.txt.
            str += ePago10.txt(c1.pago10);
            str += CC.txt(c1.implocal);
            str += CC.txt(c1.aerolineas);
            str += CC.txt(c1.ine);
            str += CC.txt(c1.nominas12);
            str += CC.txt(c1.notario);
            str += CC.txt(c1.divisas);
            str += CC.txt(c1.pfic);
            str += CC.txt(c1.pagoenespecie);
            str += CC.txt(c1.tpe);
            str += CC.txt(c1.arte);
            str += CC.txt(c1.destruccion);
            str += CC.txt(c1.parciales);
            str += CC.txt(c1.cce11);

            str += CC.txt(c1.ecc11);
            str += CC.txt(c1.cdc);
            str += CC.txt(c1.renova);
            str += CC.txt(c1.vu);
            str += CC.txt(c1.detallista);
            str += CC.txt(c1.valesdedespensa);
            // The raw complement block is added when either the type or the XML text is set, so a
            // type with empty XML still prints a heading line.
            if ( c1.tipoComple != "" || c1.txtComple != "")
            {
                str += "Complemento " + c1.tipoComple + lf;
                str += c1.txtComple + lf;
            }
            

            return str;
        }

    }
}
