/*
 * Reads a withholding-receipt (Retenciones) XML document into a Retencion object, checks it, saves
 * a summary row of it to a database table, and builds its original chain through an embedded XSLT.
 * lee_xml first runs cheap text checks on the prolog and namespace declarations. It then loads the
 * DOM and schema-validates the whole text through valida_xml, which uses VXML_reten and a schema
 * set compiled once and kept in a static cache. After that it reads the header, issuer, receiver,
 * period, totals and at most one complement into the object. lee_xml, valida_xml and GrabaGalera
 * return "" on success and a message on failure, and calc_cadena_orig reports errors through its
 * out parameter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using lib_r;
using lib_q;
using lib_00;
using System.IO;
using lib_ss;

using System.Xml;
using System.Xml.XPath;
using System.Xml.Xsl;
using System.Xml.Schema;

namespace sellaTimbra40.Clases {
  /// <summary>
  /// Outer container for the nested Retencion type; it holds no state of its own, and its
  /// constructor does nothing.
  /// </summary>
  public class lib_reten {
    public lib_reten() {

    }

    /// <summary>
    /// One withholding receipt as plain mutable fields. lee_xml fills it from XML, and
    /// GrabaLocal/GrabaGalera write it to efact.comprobantes.
    /// </summary>
    public class Retencion {
      #region  datos
      /// <summary>
      /// 0 means the receipt has not been saved yet. GrabaGalera inserts when it is 0 and then
      /// stores the new row id here; any other value makes it update that row.
      /// </summary>
      public int id = 0; // grabado local
      public string emp_id = "";   // 2.0 33
      /// <summary>
      /// The "2.0" default is overwritten by lee_xml with the root Version attribute, and lee_xml
      /// rejects any value other than "1.0".
      /// </summary>
      public string version = "2.0";
      public string folio = "";  // 2.0 34       Folio Interno de Retenciones max 40
      /// <summary>
      /// Year 1900 is the unset sentinel. lee_xml treats a parsed year of 1900 as an invalid date.
      /// </summary>
      public DateTime fecha = new DateTime(1900, 1, 1);  // 2.0 32 

      public string clave = "";  // PRD  21     Retenciones: Dividendos: Tipo de dividendo o utilidad:  http://omawww.sat.gob.mx/tramitesyservicios/Paginas/documentos/catDivUti.xls
      public string desc = "";  // PRD  22     Descripcion Tipo de dividendo o utilidad: http://omawww.sat.gob.mx/tramitesyservicios/Paginas/documentos/catDivUti.xls

      public string emisor_rfc = "";   // 2.0 35 PAC
      public string emisor_nom = "";   // 2.0 36
      public string emisor_curp = ""; 

      /// <summary>
      /// lee_xml accepts only the exact values "Nacional" or "Extranjero" and overwrites this
      /// default.
      /// </summary>
      public string receptor_nacionalidad = "Nacional";   // 2.0 37
      /// <summary>
      /// For a foreign receiver this holds NumRegIdTrib, not an RFC. GrabaGalera truncates it to 13
      /// characters when saving.
      /// </summary>
      public string receptor_rfc = "";   // 2.0 38
      public string receptor_nom = "";   // 2.0 39
      public string receptor_curp = "";    

      /// <summary>
      /// Filled by Q.toi from the MesIni, MesFin and Ejerc attributes of the Periodo node.
      /// </summary>
      public int mes_ini = 0; 
      public int mes_fin = 0;
      public int anio = 2015;  

      public decimal monto_op = 0;       // Monto Total de la Operacion  /retenciones/totales/MontoTotOperacion
      public decimal monto_grav = 0;     // Monto Total Gravado        /retenciones/totales/MontoTotGrav
      public decimal monto_exento = 0;   // Monto Total Excento        /retenciones/totales/MontoTotExent
      /// <summary>
      /// GrabaGalera stores this value as cm_total.
      /// </summary>
      public decimal monto_reten = 0;    // Monto Total de Retenciones (DIFERENCIA!!)   /retenciones/totales/MontoTotRet 

      /// <summary>
      /// These four fields come only from the first ImpRetenidos node under Totales. lee_xml resets
      /// them to 0 and "" before reading, so a receipt with no such node leaves them empty.
      /// </summary>
      public decimal BaseRet = 0; // 1 Unica /retenciones/totales/ImpRetenidos/BaseRet
      public string Impuesto = ""; // 1 Unica /retenciones/totales/ImpRetenidos/ImpuestoRet
      public decimal montoRet = 0; // 1 Unica /retenciones/totales/ImpRetenidos/montoRet
      public string TipoPagoRet = ""; // 1 Unica /retenciones/totales/ImpRetenidos/TipoPagoRet
      // de /retenciones/Totales/Retenidos y Retenidos/InformacionGranel Usamos la primera o no hay?

      public string cert = "";    // 2.0 40
      /// <summary>
      /// Copied from the root without validation. Of the three certificate fields, only num_cert is
      /// written by GrabaGalera.
      /// </summary>
      public string num_cert = "";    // 2.0 41
      public string sello_orig = "";    // 2.0 44
      public string addenda = "";

      /// <summary>
      /// tipo_comple names the one complement found, and complemento keeps that complement node's
      /// full OuterXml. Both stay "" when there is no complement.
      /// </summary>
      public string tipo_comple = "";
      public string complemento = "";

      /// <summary>
      /// GrabaGalera writes hash as cm_hash. cadena_orig is not set by the methods in this class.
      /// </summary>
      public string cadena_orig = "";
      public string hash = "";

      /// <summary>
      /// Set from the TimbreFiscalDigital node's UUID and uppercased. It stays "" when the receipt
      /// has no stamp.
      /// </summary>
      public string uuid = ""; // viene del SAT  4
      /// <summary>
      /// When FechaTimbrado cannot be parsed (R.str_dt yields year 1900), lee_xml puts the current
      /// local time here instead.
      /// </summary>
      public DateTime fecha_sat = new DateTime(1900, 1, 1);  // 5
      public string serie_sat = "";
      public string sello_sat = "";  //  7

      public string cadena_timbre = ""; //  8

      public string user = "";
      /// <summary>
      /// Written to cm_status. "N" is used until a caller changes it.
      /// </summary>
      public string status = "N";
      /// <summary>
      /// Written to the ff_factura column.
      /// </summary>
      public int factura = 0;  // fk

      /// <summary>
      /// ip, tiempo and server are not read from the XML; they are written as cm_ip, cm_tiempo and
      /// cm_server.
      /// </summary>
      public string ip = "";
      public decimal tiempo = 0;
      public string server = "";

      #endregion

      #region lee XML
      /// <summary>
      /// Fills c from buf and returns "" when every check passes, or else the first failing
      /// message. c can be partly filled on failure, because fields are assigned as they are
      /// checked. The checks run in a fixed order: raw-text prolog and namespace tests, then DOM
      /// load and root Version, then XSD validation, then the field reads and business rules. Any
      /// exception is turned into a short message by the catch at the end.
      /// </summary>
      public static string lee_xml(Retencion c, string emp_id, string user, string buf) {

        try {
          // An empty buffer is rejected before any parsing.
          if (buf == "") {
            return " Archivo XML vacio";
          }
          // The text must contain an XML declaration followed by a space; a document with no
          // declaration fails here.
          if (!buf.Contains("<?xml ")) {
            return "No es XML";
          }

          // R.get_xml reads attribute values from the raw text. The declaration's version must be
          // exactly "1.0".
          string xver = lib_r.R.get_xml(buf, "version");
          if (xver != "1.0") {
            return "Version XML no es 1.0";
          }
          // The encoding is uppercased, so "utf-8" and "UTF-8" both pass.
          string enc = (lib_r.R.get_xml(buf, "encoding")).ToUpper();
          if (enc != "UTF-8") {
            return "encoding XML no es utf-8";
          }

          // This test is on the literal prefix. A document that binds the same namespace to
          // another prefix is rejected here even though it is valid XML.
          if (!buf.Contains("<retenciones:Retenciones")) {
            return "NO es CFDI Retencion";
          }

          // The namespace URIs are compared as exact text, so an extra space or a different case
          // fails.
          string xsi = lib_r.R.get_xml(buf, "xmlns:xsi");
          if (xsi != "http://www.w3.org/2001/XMLSchema-instance") {
            return "XSI Invalido " + xsi;
          }

          string cfd = lib_r.R.get_xml(buf, "xmlns:retenciones");
          if (cfd != "http://www.sat.gob.mx/esquemas/retencionpago/1") {
            return "Namespace invalido " + cfd;
          }
          string xsiL = lib_r.R.get_xml(buf, "xsi:schemaLocation");

          // schemaLocation only needs to contain the root XSD file name somewhere in its value.
          if (!xsiL.Contains("retencionpagov1.xsd")) {
            return "Schema Location Invalido " + xsiL;
          }

          string err = "";

          XmlDocument xd = new XmlDocument();
          // LoadXml throws on malformed text; the outer catch turns that into the returned
          // message.
          xd.LoadXml(buf);
          // namespaces
          XmlNamespaceManager ns = new XmlNamespaceManager(xd.NameTable);
          // These prefixes are for the XPath queries below only. They must match the prefixes used
          // in SelectSingleNode, whatever prefixes the document itself uses.
          ns.AddNamespace("retenciones", "http://www.sat.gob.mx/esquemas/retencionpago/1");
          ns.AddNamespace("tfd", "http://www.sat.gob.mx/TimbreFiscalDigital");

          // One prefix per complement namespace. Each complement test further down queries through
          // one of them.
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
          // Planes de retiro 1.1 has its own namespace and prefix, separate from planesderetiro.
          ns.AddNamespace("planesderetiro11", "http://www.sat.gob.mx/esquemas/retencionpago/1/planesderetiro11");

          string dt = "";
          // emp_id and user are stored before any structural check, so they are set even when a
          // later check fails.
          c.emp_id = emp_id;
          c.user = user;

          var ncp = xd.SelectSingleNode("/retenciones:Retenciones", ns);
          if (ncp == null) {
            return "No hay Nodo retenciones:Retenciones";
          }
          // Version is the root attribute, which is distinct from the XML declaration's version
          // checked above. Both must be "1.0".
          c.version = R.xml4("Version", ncp);
          if (c.version != "1.0") {
            return "version invalida " + c.version;
          }

          // Schema validation runs before the fields are read, so the reads below work on a
          // document the XSDs have already accepted.
          err = valida_xml(buf);
          if (err != "") {
            return err;
          }

          // The folio is trimmed. The same pipe-character rejection is applied to the issuer name,
          // the receiver name and the foreign tax id.
          c.folio = R.xml4("FolioInt", ncp).Trim();
          if (c.folio.Contains("|")) {
            return "Folio tiene |";
          }


          // FechaExp is required, and blank values count as missing after the trim.
          dt = R.xml4("FechaExp", ncp).Trim();
          if (dt == "") {
            return "No viene Fecha";
          }
          try {
            // TryParse uses the current culture. On failure it returns the message at once.
            if (!DateTime.TryParse(dt, out c.fecha)) {
              return "Fecha Retencion invalida: " + dt;
            }
          }
          catch (Exception x99) {
            return "Fecha Retencion invalida: " + dt;
          }
          // This guards the year-1900 sentinel, so a value that parses to that year is also
          // treated as invalid.
          if (c.fecha.Year == 1900) { // si tryparse no le achunta pone 1900
            return "Fecha Retencion Invalida: " + dt;
          }
          // Any issue date with a year earlier than 2014 is rejected.
          if (c.fecha.Year < 2014) {
            return "Fecha Retencion antes 2015 " + c.fecha.ToString();
          }



          // The certificate number, seal and certificate are copied as-is; lee_xml does not check
          // them.
          c.num_cert = R.xml4("NumCert", ncp);
          c.sello_orig = R.xml4("Sello", ncp);
          c.cert = R.xml4("Cert", ncp);

          // The withholding key and its description are copied without checks.
          c.clave = R.xml4("CveRetenc", ncp);
          c.desc = R.xml4("DescRetenc", ncp);

          XmlNode no;

          // The Emisor node is required.
          no = ncp.SelectSingleNode("./retenciones:Emisor", ns);
          if (no == null) {
            return "NO hay Emisor";
          }
          // The RFC is trimmed and uppercased before it is checked, so a lowercase RFC in the file
          // is validated and stored in uppercase.
          c.emisor_rfc = R.xml4("RFCEmisor", no).Trim().ToUpper();
          if (c.emisor_rfc == "") {
            return "No hay RFC  Emisor";
          }
          if (c.emisor_rfc.Contains("|")) {
            return "RFC Emisor tiene |";
          }
          if (!lib_r.R.valida_RFC(c.emisor_rfc)) {
            return "RFC Emisor invalido";
          }
          // The name is not trimmed, and it is not required to be present.
          c.emisor_nom = R.xml4("NomDenRazSocE", no);
          if (c.emisor_nom.Contains("|")) {
            return "Nombre Emisor tiene |";
          }
          // The CURP is optional and is validated only when it is non-empty.
          c.emisor_curp = R.xml4("CURPE", no);
          if (c.emisor_curp != "") {
            if (!R.valida_CURP(c.emisor_curp)) {
              return "CURP Emisor Invalida";
            }
          }
          XmlNode no2;

          // The Receptor node is required.
          no = ncp.SelectSingleNode("./retenciones:Receptor", ns);
          if (no == null) {
            return "NO hay Emisor";
          }

          // Nacionalidad picks the branch by an exact, case-sensitive match after trimming.
          c.receptor_nacionalidad = R.xml4("Nacionalidad", no).Trim();
          if (c.receptor_nacionalidad == "Nacional") {
            no2 = no.SelectSingleNode("./retenciones:Nacional", ns);
            if (no2 == null) {
              return "Error no hay nodo nacional";
            }
            // The national RFC is uppercased but not trimmed, and it must pass R.valida_RFC. The
            // name is trimmed, and the CURP is optional as for the issuer.
            c.receptor_rfc = R.xml4("RFCRecep", no2).ToUpper();
            if (!R.valida_RFC(c.receptor_rfc)) {
              return "RFC Receptor invalido " + c.receptor_rfc;
            }
            c.receptor_nom = R.xml4("NomDenRazSocR", no2).Trim();
            if (c.receptor_nom.Contains("|")) {
              return "Nombre Receptor tiene |";
            }
            c.receptor_curp = R.xml4("CURPR", no2).Trim();
            if (c.receptor_curp != "") {
              if (!R.valida_CURP(c.receptor_curp)) {
                return "CURP Receptor Invalida";
              }
            }
          }
          else if (c.receptor_nacionalidad == "Extranjero") {
            no2 = no.SelectSingleNode("./retenciones:Extranjero", ns);
            if (no2 == null) {
              return "NO hay Nodo Extranjero";
            }
            // A foreign receiver's tax id goes into receptor_rfc and is checked only for pipes.
            // The name is mandatory in this branch, and receptor_curp is left as it was.
            c.receptor_rfc = R.xml4("NumRegIdTrib", no2).ToUpper();
            if (c.receptor_rfc.Contains("|")) {
              return "TaxId Extranjero contiene |";
            }
            c.receptor_nom = R.xml4("NomDenRazSocR", no2);
            if (c.receptor_nom == "") {
              return "Nombre receptor Extranjero vacio";
            }
            if (c.receptor_nom.Contains("|")) {
              return "Nombre Extranjero contiene |";
            }

          }
          else {
            // Any other value, including an empty attribute, ends parsing here.
            return "Tipo Nacionalidad del Receptor Invalido: " + c.receptor_nacionalidad;
          }
          // fin receptor

          XmlNode no3;
          // The Periodo node is required. Months and fiscal year are converted with Q.toi and are
          // not range-checked here.
          no3 = ncp.SelectSingleNode("./retenciones:Periodo", ns);
          if (no3 == null) {
            return "NO hay Nodo Periodo";
          }
          c.mes_ini = lib_q.Q.toi(lib_r.R.xml4("MesIni", no3));
          c.mes_fin = lib_q.Q.toi(lib_r.R.xml4("MesFin", no3));
          c.anio = lib_q.Q.toi(lib_r.R.xml4("Ejerc", no3));

          XmlNode no4;
          // The Totales node is required. Its four totals are converted with Q.tod.
          no4 = ncp.SelectSingleNode("./retenciones:Totales", ns);
          if (no4 == null) {
            return "NO hay Nodo Totales";
          }
          c.monto_op = Q.tod(lib_r.R.xml4("MontoTotOperacion", no4));
          c.monto_grav = Q.tod(lib_r.R.xml4("MontoTotGrav", no4));
          c.monto_exento = Q.tod(lib_r.R.xml4("MontoTotExent", no4));
          c.monto_reten = Q.tod(lib_r.R.xml4("MontoTotRet", no4));

          // These are reset so that values left from a previous use of c cannot survive when there
          // is no ImpRetenidos node.
          c.BaseRet = 0;
          c.Impuesto = "";
          c.montoRet = 0;
          c.TipoPagoRet = "";
          XmlNodeList no4a;
          no4a = no4.SelectNodes("./retenciones:ImpRetenidos", ns);
          int numItera4a = 0;
          // Every node is counted, but only the first is read. For example, with three
          // ImpRetenidos nodes only the first node's base, tax, amount and payment type are kept.
          foreach (XmlNode miNode in no4a) {
            numItera4a++;
            if (numItera4a == 1) {
              c.BaseRet = lib_q.Q.tod(lib_r.R.xml4("BaseRet", miNode));
              c.Impuesto = lib_r.R.xml4("ImpuestoRet", miNode);
              c.montoRet = lib_q.Q.tod(lib_r.R.xml4("montoRet", miNode));
              c.TipoPagoRet = lib_r.R.xml4("TipoPagoRet", miNode);
            }
          }

          // Complemento
          XmlNode no5 = ncp.SelectSingleNode("./retenciones:Complemento", ns);
          // The Complemento node is optional. Without it, the uuid, stamp fields, tipo_comple and
          // complemento keep their previous values.
          if (no5 != null) {
            // Si iremos por los Complemento
            bool var_arrendamientoRetencionesVar = false;
            bool var_dividendosRetencionesVar = false;
            bool var_enajenaciondeaccionesRetencionesVar = false;
            bool var_fideicomisonoempresarialRetencionesVar = false;
            bool var_interesesRetencionesVar = false;
            bool var_intereseshipotecariosRetencionesVar = false;
            bool var_operacionesconderivadosRetencionesVar = false;
            bool var_pagosaextranjerosRetencionesVar = false;
            bool var_planesderetiroRetencionesVar = false;
            bool var_premiosRetencionesVar = false;
            bool var_sectorfinancieroRetencionesVar = false;

            XmlNode no51;
            // The digital stamp is not counted as a complement kind, so it can appear next to one
            // business complement.
            no51 = no5.SelectSingleNode("./tfd:TimbreFiscalDigital", ns);
            if (no51 != null) {
              c.uuid = lib_r.R.xml4("UUID", no51).ToUpper();
              // R.str_dt yields year 1900 when it cannot parse the text; that case is replaced
              // with the current time.
              c.fecha_sat = lib_r.R.str_dt(lib_r.R.xml4("FechaTimbrado", no51));
              if (c.fecha_sat.Year == 1900) {
                c.fecha_sat = DateTime.Now;
              }
              c.serie_sat = lib_r.R.xml4("noCertificadoSAT", no51);
              c.sello_sat = lib_r.R.xml4("selloSAT", no51);
            }

            // Arrendamiento
            no51 = no5.SelectSingleNode("./arrendamientoenfideicomiso:Arrendamientoenfideicomiso", ns);
            if (no51 != null) {
              c.tipo_comple = "Arrendamientoenfideicomiso";
              c.complemento = no51.OuterXml;
              var_arrendamientoRetencionesVar = true;
            }

            // Dividendos
            no51 = no5.SelectSingleNode("./dividendos:Dividendos", ns);
            if (no51 != null) {
              // For example, a Complemento holding both Arrendamientoenfideicomiso and Dividendos
              // sets the arrendamiento flag first, so this test returns the mixing error.
              if (var_arrendamientoRetencionesVar | var_dividendosRetencionesVar | var_enajenaciondeaccionesRetencionesVar | var_fideicomisonoempresarialRetencionesVar | var_interesesRetencionesVar | var_intereseshipotecariosRetencionesVar | var_operacionesconderivadosRetencionesVar | var_pagosaextranjerosRetencionesVar | var_pagosaextranjerosRetencionesVar | var_planesderetiroRetencionesVar | var_premiosRetencionesVar | var_sectorfinancieroRetencionesVar) {
                return "No se pueden mezclar Complementos de Retenciones";
              }
              c.tipo_comple = "Dividendos";
              c.complemento = no51.OuterXml;
              var_dividendosRetencionesVar = true;
            }

            // Enajenaciondeacciones fideicomisonoempresarial interes
            no51 = no5.SelectSingleNode("./enajenaciondeacciones:EnajenacionDeAcciones", ns);
            if (no51 != null) {
              if (var_arrendamientoRetencionesVar | var_dividendosRetencionesVar | var_enajenaciondeaccionesRetencionesVar | var_fideicomisonoempresarialRetencionesVar | var_interesesRetencionesVar | var_intereseshipotecariosRetencionesVar | var_operacionesconderivadosRetencionesVar | var_pagosaextranjerosRetencionesVar | var_pagosaextranjerosRetencionesVar | var_planesderetiroRetencionesVar | var_premiosRetencionesVar | var_sectorfinancieroRetencionesVar) {
                return "No se pueden mezclar Complementos de Retenciones";
              }
              c.tipo_comple = "EnajenacionDeAcciones";
              c.complemento = no51.OuterXml;
              var_enajenaciondeaccionesRetencionesVar = true;
            }
            no51 = no5.SelectSingleNode("./fideicomisonoempresarial:Fideicomisonoempresarial", ns);
            if (no51 != null) {
              if (var_arrendamientoRetencionesVar | var_dividendosRetencionesVar | var_enajenaciondeaccionesRetencionesVar | var_fideicomisonoempresarialRetencionesVar | var_interesesRetencionesVar | var_intereseshipotecariosRetencionesVar | var_operacionesconderivadosRetencionesVar | var_pagosaextranjerosRetencionesVar | var_pagosaextranjerosRetencionesVar | var_planesderetiroRetencionesVar | var_premiosRetencionesVar | var_sectorfinancieroRetencionesVar) {
                return "No se pueden mezclar Complementos de Retenciones";
              }
              c.tipo_comple = "Fideicomisonoempresarial";
              c.complemento = no51.OuterXml;
              var_fideicomisonoempresarialRetencionesVar = true;
            }
            no51 = no5.SelectSingleNode("./intereses:intereses", ns);
            if (no51 != null) {
              if (var_arrendamientoRetencionesVar | var_dividendosRetencionesVar | var_enajenaciondeaccionesRetencionesVar | var_fideicomisonoempresarialRetencionesVar | var_interesesRetencionesVar | var_intereseshipotecariosRetencionesVar | var_operacionesconderivadosRetencionesVar | var_pagosaextranjerosRetencionesVar | var_pagosaextranjerosRetencionesVar | var_planesderetiroRetencionesVar | var_premiosRetencionesVar | var_sectorfinancieroRetencionesVar) {
                return "No se pueden mezclar Complementos de Retenciones";
              }
              c.tipo_comple = "intereses";
              c.complemento = no51.OuterXml;
              var_interesesRetencionesVar = true;
            }

            //intereses hipotecarios
            no51 = no5.SelectSingleNode("./intereseshipotecarios:intereseshipotecarios", ns);
            if (no51 != null) {
              if (var_arrendamientoRetencionesVar | var_dividendosRetencionesVar | var_enajenaciondeaccionesRetencionesVar | var_fideicomisonoempresarialRetencionesVar | var_interesesRetencionesVar | var_intereseshipotecariosRetencionesVar | var_operacionesconderivadosRetencionesVar | var_pagosaextranjerosRetencionesVar | var_pagosaextranjerosRetencionesVar | var_planesderetiroRetencionesVar | var_premiosRetencionesVar | var_sectorfinancieroRetencionesVar) {
                return "No se pueden mezclar Complementos de Retenciones";
              }
              c.tipo_comple = "intereseshipotecarios";
              c.complemento = no51.OuterXml;
              var_intereseshipotecariosRetencionesVar = true;
            }

            // intereses, operacionesconderivados, pagosaextranjeros, 
            no51 = no5.SelectSingleNode("./operacionesconderivados:operacionesconderivados", ns);
            if (no51 != null) {
              if (var_arrendamientoRetencionesVar | var_dividendosRetencionesVar | var_enajenaciondeaccionesRetencionesVar | var_fideicomisonoempresarialRetencionesVar | var_interesesRetencionesVar | var_intereseshipotecariosRetencionesVar | var_operacionesconderivadosRetencionesVar | var_pagosaextranjerosRetencionesVar | var_pagosaextranjerosRetencionesVar | var_planesderetiroRetencionesVar | var_premiosRetencionesVar | var_sectorfinancieroRetencionesVar) {
                return "No se pueden mezclar Complementos de Retenciones";
              }
              c.tipo_comple = "operacionesconderivados";
              c.complemento = no51.OuterXml;
              var_operacionesconderivadosRetencionesVar = true;
            }

            // pagosaextranjeros
            no51 = no5.SelectSingleNode("./pagosaextranjeros:Pagosaextranjeros", ns);
            if (no51 != null) {
              if (var_arrendamientoRetencionesVar | var_dividendosRetencionesVar | var_enajenaciondeaccionesRetencionesVar | var_fideicomisonoempresarialRetencionesVar | var_interesesRetencionesVar | var_intereseshipotecariosRetencionesVar | var_operacionesconderivadosRetencionesVar | var_pagosaextranjerosRetencionesVar | var_pagosaextranjerosRetencionesVar | var_planesderetiroRetencionesVar | var_premiosRetencionesVar | var_sectorfinancieroRetencionesVar) {
                return "No se pueden mezclar Complementos de Retenciones";
              }
              c.tipo_comple = "pagosaextranjeros";
              c.complemento = no51.OuterXml;
              var_pagosaextranjerosRetencionesVar = true;
            }


            //Planes de retiros
            no51 = no5.SelectSingleNode("./planesderetiro:planesderetiro", ns);
            if (no51 != null) {
              if (var_arrendamientoRetencionesVar | var_dividendosRetencionesVar | var_enajenaciondeaccionesRetencionesVar | var_fideicomisonoempresarialRetencionesVar | var_interesesRetencionesVar | var_intereseshipotecariosRetencionesVar | var_operacionesconderivadosRetencionesVar | var_pagosaextranjerosRetencionesVar | var_pagosaextranjerosRetencionesVar | var_planesderetiroRetencionesVar | var_premiosRetencionesVar | var_sectorfinancieroRetencionesVar) {
                return "No se pueden mezclar Complementos de Retenciones";
              }
              c.tipo_comple = "planesderetiro";
              c.complemento = no51.OuterXml;
              var_planesderetiroRetencionesVar = true;
            }

            // Premios
            no51 = no5.SelectSingleNode("./premios:premios", ns);
            if (no51 != null) {
              if (var_arrendamientoRetencionesVar | var_dividendosRetencionesVar | var_enajenaciondeaccionesRetencionesVar | var_fideicomisonoempresarialRetencionesVar | var_interesesRetencionesVar | var_intereseshipotecariosRetencionesVar | var_operacionesconderivadosRetencionesVar | var_pagosaextranjerosRetencionesVar | var_pagosaextranjerosRetencionesVar | var_planesderetiroRetencionesVar | var_premiosRetencionesVar | var_sectorfinancieroRetencionesVar) {
                return "No se pueden mezclar Complementos de Retenciones";
              }

              // A premios complement is refused when the issue date is on or after the cutoff
              // built here.
              if (c.fecha >= new DateTime(2019, 1, 1)) {
                return "PRD999 planes de retiro 1.0 termina en 2018-12-31";
              }
              c.tipo_comple = "premios";
              c.complemento = no51.OuterXml;
              var_premiosRetencionesVar = true;
            }

            // sector financiero
            no51 = no5.SelectSingleNode("./sectorfinanciero:sectorfinanciero", ns);
            if (no51 != null) {
              if (var_arrendamientoRetencionesVar | var_dividendosRetencionesVar | var_enajenaciondeaccionesRetencionesVar | var_fideicomisonoempresarialRetencionesVar | var_interesesRetencionesVar | var_intereseshipotecariosRetencionesVar | var_operacionesconderivadosRetencionesVar | var_pagosaextranjerosRetencionesVar | var_pagosaextranjerosRetencionesVar | var_planesderetiroRetencionesVar | var_premiosRetencionesVar | var_sectorfinancieroRetencionesVar) {
                return "No se pueden mezclar Complementos de Retenciones";
              }
              c.tipo_comple = "sectorfinanciero";
              c.complemento = no51.OuterXml;
              var_sectorfinancieroRetencionesVar = true;
            }

            // planesderetiro11
            no51 = no5.SelectSingleNode("./planesderetiro11:Planesderetiro", ns);
            if (no51 != null) {
              if (var_arrendamientoRetencionesVar | var_dividendosRetencionesVar | var_enajenaciondeaccionesRetencionesVar | var_fideicomisonoempresarialRetencionesVar | var_interesesRetencionesVar | var_intereseshipotecariosRetencionesVar | var_operacionesconderivadosRetencionesVar | var_pagosaextranjerosRetencionesVar | var_pagosaextranjerosRetencionesVar | var_planesderetiroRetencionesVar | var_premiosRetencionesVar | var_sectorfinancieroRetencionesVar) {
                return "No se pueden mezclar Complementos de Retenciones";
              }
              // Planes de retiro 1.1 needs an issue date on or after the same cutoff the premios
              // test uses, so for a given date at most one of those two complements can be
              // accepted.
              if (c.fecha < new DateTime(2019, 1, 1)) {
                return "PRD999 planes de retiro 1.1 empieza en 2019-01-01";
              }
              // The exact namespace-plus-XSD pair must appear literally in the text, separated by
              // one space; a different spacing or order fails.
              if (!buf.Contains("http://www.sat.gob.mx/esquemas/retencionpago/1/planesderetiro11 http://www.sat.gob.mx/esquemas/retencionpago/1/planesderetiro11/planesderetiro11.xsd")) {
                return "PDR999 SchemaLocation invalido";
              }
              c.tipo_comple = "planesderetiro11";
              c.complemento = no51.OuterXml;
              var_planesderetiroRetencionesVar = true;

              // veamos los dos atribuitos que deben de coincidir 
              if (no51.Attributes["MontTotRetiradoAnioInmAntPer"] != null) {
                if (no51.Attributes["MontTotExentRetiradoAnioInmAnt"] == null) {
                  return "PDR101 El atributo \"MontTotExentRetiradoAnioInmAnt\" debe de existir";
                }
                if (no51.Attributes["MontTotExedenteAnioInmAnt"] == null) {
                  return "PDR102 El atributo \"MontTotExedenteAnioInmAnt\" debe de existir";
                }
                decimal total = lib_q.Q.tod(lib_r.R.xml4("MontTotRetiradoAnioInmAntPer", no51));
                decimal parcial1 = lib_q.Q.tod(lib_r.R.xml4("MontTotExentRetiradoAnioInmAnt", no51));
                decimal parcial2 = lib_q.Q.tod(lib_r.R.xml4("MontTotExedenteAnioInmAnt", no51));
                if (total != (parcial1 + parcial2)) {
                  return "PDR103 El valor de este campo debe ser igual a la suma de \"MontTotExentRetiradoAnioInmAnt\" mas \"MontTotExedenteAnioInmAnt\"";
                }
              }

              // las aportaciones no deben repetirse
              XmlNodeList no511 = no51.SelectNodes("./planesderetiro11:AportacionesODepositos", ns);
              // This list collects every TipoAportacionODeposito value seen so far, and each new
              // value is scanned against it. For example, the values "A", "B", "A" fail on the
              // third node with a message ending in "A".
              List<string> TipoAportacionesRepetidos = new List<string>();
              string tipo = "";
              foreach (XmlNode miNode in no511) {
                tipo = R.xml4("TipoAportacionODeposito", miNode);
                foreach (string elemento in TipoAportacionesRepetidos) {
                  if (tipo == elemento) {
                    return "PDR104 El valor de cada uno de los campos \"TipoAportacionODeposito\" debe ser diferente entre si. " + tipo;
                  }
                }
                TipoAportacionesRepetidos.Add(tipo);
              }
            }// fin planesRetiro 11
           
          } // fin Complementos

          // An Addenda directly under the root is refused. This runs only after every other check
          // has passed.
          if (ncp.SelectSingleNode("./retenciones:Addenda", ns) != null) {
            return "XML no debe llevar Addenda";
          }

          // todo chido hijos
          return "";
        }
        catch (Exception xx) {
          // The exception text is cut before the first " at System", which removes the stack
          // trace. Everything up to the first colon, the exception type name, is then dropped. For
          // example, "System.Xml.XmlException: Root element is missing. at System..." becomes "
          // Root element is missing. ".
          string x = xx.ToString();
          int i = x.IndexOf(" at System");
          if (i < 0) return "";
          x = x.Substring(0, i);

          i = x.IndexOf(":");
          if (i > 0) {
            x = x.Substring(i + 1);
          }
          return x;
        }
      }
      #endregion

      #region graba_local
      /// <summary>
      /// Prepares a text value for SQL: R.cambia_char_malo runs first, then Q.sql_encode, then
      /// Q.sql wraps the result. The decimal and int overloads below pass straight to Q.sql.
      /// </summary>
      static string sql(string val) {
        string val1 = lib_r.R.cambia_char_malo(val);
        val1 = lib_q.Q.sql_encode(val1);
        return Q.sql(val1);
      }

      static string sql(decimal val) {
        return Q.sql(val);
      }
      static string sql(int val) {
        return Q.sql(val);
      }

      /// <summary>
      /// Only forwards to GrabaGalera; both names save the same way.
      /// </summary>
      public static string GrabaLocal(ss e2, string emp_id, Retencion c) {
        return GrabaGalera(e2, emp_id, c);
      }
      #endregion

      #region Graba_Remoto
      /// <summary>
      /// Saves c as one row of efact.comprobantes, with an update when c.id is non-zero and an
      /// insert otherwise. It returns "" on success or an error message. It changes the caller's
      /// object: both names are blanked, and after an insert c.id holds the new row id.
      /// </summary>
      public static string GrabaGalera(ss e2, string emp_id, Retencion c) {
        string cmd;
        string rec_rfc = "";
        // After this call, the names read by lee_xml are gone from c.
        c.receptor_nom = "";   // no cabe
        c.emisor_nom = "";

        rec_rfc = c.receptor_rfc;

        // A receiver id longer than 13 characters is cut to 13 for cm_receptor_rfc, and the full
        // value is kept in cm_receptor_nom. For example, an 18-character foreign tax id stores its
        // first 13 characters as the RFC and all 18 as the name.
        if (rec_rfc.Length > 13) {
          rec_rfc = rec_rfc.Substring(0, 13);
          c.receptor_nom = c.receptor_rfc;
        }
        // emisor y receptor CAMBIAN


        try {
          // actualiza o inserta
          if (c.id != 0) {
            // An existing row is rewritten in place. cm_tipo is always 'reten', and cm_serie,
            // cm_moneda and cm_emisor_nom are left untouched by the update.
            cmd = "update efact.comprobantes set cm_tipo='reten'," +
                      "cm_emp_id=" + sql(c.emp_id) + "," +
                      "cm_folio=" + sql(c.folio) + "," +
                      "cm_fecha=" + Q.sql(Q.editf(c.fecha, "aaaa-mm-dd hh:mm:ss")) + "," +
                      "cm_total=" + Q.sql(c.monto_reten) + "," +
                      "cm_emisor_rfc=" + sql(c.emisor_rfc) + "," +
                      "cm_receptor_rfc=" + sql(rec_rfc) + "," +
                      "cm_receptor_nom=" + sql(c.receptor_nom) + "," +
                      "cm_num_cert=" + sql(c.num_cert) + "," +
                      "ti_uuid=" + sql(c.uuid) + "," +
                      "ti_fecha=" + Q.sql(Q.editf(c.fecha_sat, "aaaa-mm-dd hh:mm:ss")) + "," +
                      "ti_serie=" + sql(c.serie_sat) + "," +
                      "ff_factura=" + Q.sql(c.factura) + "," +
                      "cm_status=" + sql(c.status) + "," +
                      "cm_ip=" + sql(c.ip) + "," +
                      "cm_tiempo=" + Q.sql(c.tiempo) + "," +
                      "cm_server=" + sql(c.server) + "," +
                      "cm_hash=" + sql(c.hash) +
                      " where cm_id=" + Q.sql(c.id);
          }
          else {
            // A new row gets a fixed empty serie, the currency 'MXN' and an empty issuer name, in
            // the column order listed.
            cmd = "insert into efact.comprobantes " +
                   "(cm_emp_id,cm_tipo,cm_serie,cm_folio,cm_fecha,cm_total,cm_moneda,cm_emisor_rfc,cm_emisor_nom,cm_receptor_rfc,cm_receptor_nom,cm_num_cert,ti_uuid,ti_fecha,ti_serie,ff_factura,cm_status,cm_ip,cm_tiempo,cm_server,cm_hash) values (" +
                    sql(c.emp_id) + "," +
                    "'reten'," +
                    "''," +  // serie
                    sql(c.folio) + "," +
                    sql(Q.editf(c.fecha, "aaaa-mm-dd hh:mm:ss")) + "," +
                    sql(c.monto_reten) + "," +
                    "'MXN'," +  // cm_moneda
                    sql(c.emisor_rfc) + "," +
                    "''," +  // cm_emisor_nom
                    sql(rec_rfc) + "," +
                    sql(c.receptor_nom) + "," +
                    sql(c.num_cert) + "," +
                    sql(c.uuid) + "," +
                    sql(Q.editf(c.fecha_sat, "aaaa-mm-dd hh:mm:ss")) + "," +
                    sql(c.serie_sat) + "," +
                    sql(c.factura) + "," +
                    sql(c.status) + "," +
                    sql(c.ip) + "," +
                    sql(c.tiempo) + "," +
                    sql(c.server) + "," +
                    sql(c.hash) + ")";
          }

          // A negative result from sql_exec means failure, and the text comes from e2.err_txt.
          if (e2.sql_exec(cmd) < 0) {
            return "Error GrabaRGalera: " + e2.err_txt;
          }
          // Only after an insert, the generated id is read back through last_id. A zero id is
          // reported as an error even though the insert ran.
          if (c.id == 0) {
            c.id = lib_q.Q.toi(e2.last_id());
            if (c.id == 0) {
              return "Error graba2 ID=cero";
            }
          }
        }
        catch (Exception x2) {
          // On an exception, the whole exception text, including its stack trace, is returned as
          // the message.
          return "Error Graba3 " + x2.ToString();
        }
        return "";
      }

      #endregion
      #region cadena_timbre
      /// <summary>
      /// Builds the original chain by running the embedded Retenciones_cadenaoriginal transform
      /// over doc. On any exception it returns "" and puts the message in err.
      /// </summary>
      public static string calc_cadena_orig(string doc, out string err) {
        err = "";
        try {
          // The XSLT is loaded from the assembly's manifest resource on every call. If no resource
          // has that exact name, the null stream makes XmlReader.Create throw, and the catch
          // reports it.
          XslCompiledTransform Transformador = new XslCompiledTransform();
          Transformador.Load(XmlReader.Create(typeof(Retencion).Assembly.GetManifestResourceStream("Retenciones_cadenaoriginal.xslt")));
          XmlReader Documento = new XmlTextReader(new StringReader(doc));
          TextWriter Cadena_Original = new StringWriter();
          // Null arguments mean no XSLT parameters. The whole transform output becomes the
          // returned string.
          Transformador.Transform(Documento, null, Cadena_Original);
          return Cadena_Original.ToString();
        }
        catch (Exception xx) {
          err = "Crear cadena Original " + xx.Message;
          return "";
        }
      }
      #endregion

      /// <summary>
      /// Checks xml1 against the cached schema set through a new VXML_reten on each call, so error
      /// text never carries over between calls. Errors come back prefixed with "XML Invalido ". Any
      /// exception gives the bare "XML Invalido" with no detail.
      /// </summary>
      public static string valida_xml(string xml1) {
        string err = "";
        try {
          VXML_reten validador = new VXML_reten();
          err = validador.valida_xml(xml1);
          if (err != "") {
            return "XML Invalido " + err;
          }
        }
        catch (Exception) {
          return "XML Invalido";
        }
        return "";
      }

      /// <summary>
      /// Validates XML text against all the retention XSDs. err gathers error text and warn1
      /// gathers warnings; valida_xml returns only err.
      /// </summary>
      internal class VXML_reten {
        public string err = "";
        public string warn1 = "";

        /// <summary>
        /// This cache is static and shared by all instances under the key "schemas". thisLock
        /// serialises the first load.
        /// </summary>
        private static Dictionary<string, XmlSchemaSet> CachedSchemas = null;
        private static Object thisLock = new Object();
        /// <summary>
        /// Adds each XSD under its namespace and compiles the set. lla records the current step, so
        /// a failure message names the schema being loaded. The cache is filled only after Compile
        /// succeeds; on failure err is set and the cache stays null, so a later call tries the load
        /// again.
        /// </summary>
        public void loadSchemas() {
          string lla = "";
          try {
            lla = "0";
            // Load up all schemaLocations given
            XmlSchemaSet Esquemas = new XmlSchemaSet();

            lla = "retenciones";
            log("retenciones");
            Esquemas.Add("http://www.sat.gob.mx/esquemas/retencionpago/1", Z.disco + @"/xsdRet/retencionpagov1.xsd");
            lla = "tfd";
            log("tfd");
            Esquemas.Add("http://www.sat.gob.mx/TimbreFiscalDigital", Z.disco + @"/xsdRet/TimbreFiscalDigital.xsd");

            lla = "arrendamientoenfideicomiso";
            log("arrendamientoenfideicomiso");
            Esquemas.Add("http://www.sat.gob.mx/esquemas/retencionpago/1/arrendamientoenfideicomiso", Z.disco + @"/xsdRet/arrendamientoenfideicomiso.xsd");

            lla = "Dividendos";
            log("Dividendos");
            Esquemas.Add("http://www.sat.gob.mx/esquemas/retencionpago/1/dividendos", Z.disco + @"/xsdRet/dividendos.xsd");

            lla = "enajenaciondeacciones";
            log("enajenaciondeacciones");
            Esquemas.Add("http://www.sat.gob.mx/esquemas/retencionpago/1/enajenaciondeacciones", Z.disco + @"/xsdRet/enajenaciondeacciones.xsd");

            lla = "Fideicomisonoempresarial";
            log("Fideicomisonoempresarial");
            Esquemas.Add("http://www.sat.gob.mx/esquemas/retencionpago/1/fideicomisonoempresarial", Z.disco + @"/xsdRet/Fideicomisonoempresarial.xsd");

            lla = "intereses";
            log("intereses");
            Esquemas.Add("http://www.sat.gob.mx/esquemas/retencionpago/1/intereses", Z.disco + @"/xsdRet/intereses.xsd");

            lla = "intereseshipotecarios";
            log("intereseshipotecarios");
            Esquemas.Add("http://www.sat.gob.mx/esquemas/retencionpago/1/intereseshipotecarios", Z.disco + @"/xsdRet/intereseshipotecarios.xsd");

            lla = "operacionesconderivados";
            log("operacionesconderivados");
            Esquemas.Add("http://www.sat.gob.mx/esquemas/retencionpago/1/operacionesconderivados", Z.disco + @"/xsdRet/operacionesconderivados.xsd");

            lla = "pagosaextranjeros";
            log("pagosaextranjeros");
            Esquemas.Add("http://www.sat.gob.mx/esquemas/retencionpago/1/pagosaextranjeros", Z.disco + @"/xsdRet/pagosaextranjeros.xsd");

            lla = "planesderetiro";
            log("planesderetiro");
            Esquemas.Add("http://www.sat.gob.mx/esquemas/retencionpago/1/planesderetiro", Z.disco + @"/xsdRet/planesderetiro.xsd");

            lla = "premios";
            log("premios");
            Esquemas.Add("http://www.sat.gob.mx/esquemas/retencionpago/1/premios", Z.disco + @"/xsdRet/premios.xsd");

            lla = "sectorfinanciero";
            log("sectorfinanciero");
            Esquemas.Add("http://www.sat.gob.mx/esquemas/retencionpago/1/sectorfinanciero", Z.disco + @"/xsdRet/sectorfinanciero.xsd");

            lla = "planesderetiro11";
            log("planesderetiro11");
            Esquemas.Add("http://www.sat.gob.mx/esquemas/retencionpago/1/planesderetiro11", Z.disco + @"/xsdRet/planesderetiro11.xsd");

            lla = "compilacion";
            // Compile resolves references across all the added schemas, and any inconsistency
            // throws here.
            Esquemas.Compile();

            lla = "add schemas";
            // The compiled set is stored only if the cache is still empty.
            if (CachedSchemas == null) {
              CachedSchemas = new Dictionary<string, XmlSchemaSet>();
              CachedSchemas.Add("schemas", Esquemas);
            }
            lla = "fin";
          }
          catch (Exception x) {
            err = "Error load_schemas " + lla + "   " + x.ToString();
          }
        }
        public static void log(string s) {
        }
        /// <summary>
        /// Loads the schemas on first use with a check, a lock, and a second check inside the lock,
        /// so only one thread builds the set. It then validates xml1 and returns the collected
        /// error text, where "" means valid.
        /// </summary>
        public string valida_xml(string xml1) {
          // Onetime only loading of these schemas
          if (CachedSchemas == null) {
            lock (thisLock) {
              if (CachedSchemas == null) {
                loadSchemas();
              }
            }
          }
          // A schema load failure in this instance is returned before any validation is tried.
          if (err != "") {
            return err;
          }

          // Prepare the document to be validated
          try {
            XmlReaderSettings Configuracion = new XmlReaderSettings();
            // Load Schemas and select validation type
            Configuracion.Schemas = CachedSchemas["schemas"];
            Configuracion.ValidationType = ValidationType.Schema;

            // Report all validation Errors
            Configuracion.ValidationEventHandler += new ValidationEventHandler(bsValidationEventHandler32);

            // Create the XmlReader object 
            XmlReader Documento = XmlReader.Create(new StringReader(xml1), Configuracion);

            // Parse the file 
            while (Documento.Read()) ;

            Documento.Close();

            return err;
          }
          catch (Exception x90) {
            // Malformed XML throws during Read. Its message is appended to any validation errors
            // already gathered.
            err = err + "XML mal formado " + x90.Message;
            return err;
          }
        }

        /// <summary>
        /// Warnings are added to warn1 with an "AVISO: " prefix and errors to err with an "ERROR: "
        /// prefix. Only err makes validation fail.
        /// </summary>
        private void bsValidationEventHandler32(object sender, ValidationEventArgs e) {
          if (e.Severity == XmlSeverityType.Warning) {
            warn1 = warn1 + "AVISO: " + e.Message;
          }
          else if (e.Severity == XmlSeverityType.Error) {
            err = err + "ERROR: " + e.Message;
          }
        }
      }
    }

  }
}
