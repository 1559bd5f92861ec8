/*
 * Builds the text of a CFDI 4.0 comprobante that carries a nomina 1.2 complement, and checks a
 * comprobante model before that text is built. verifica walks the model in a fixed order and
 * returns the message of the first failed rule, or an empty string, trimming several text fields
 * of the model in place as it goes. genXml does not call verifica, so those checks and trims apply
 * only when the caller runs verifica first. genXml writes the root attributes, related UUIDs,
 * emitter, receiver and concepts into one StringBuilder, then passes c1.nominas12 to genXML and
 * places the fragment it returns inside cfdi:Complemento. The public methods report problems
 * through their string return values and turn caught exceptions into text, while genXml hands the
 * finished document out through xmlGen.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace solvolor.Clases
{
    /// <summary>
    /// Holds only an empty constructor and the nested Ef40gen, whose static methods do all the
    /// work, so no instance of this outer class carries any state between calls.
    /// </summary>
    public class ef40gen
    {
        public ef40gen() { }

        /// <summary>
        /// Every member is static and works only on its arguments and locals, so calls share no
        /// state. Results and errors come back as strings rather than as exceptions, and callers
        /// must check the returned text to learn whether a call succeeded.
        /// </summary>
        public class Ef40gen
        {
            private static String detVal(decimal val)
            {
               return lib_q.Q.editn(val, "z(12).9(2)").Trim();
            }


         

            /// <summary>
            /// Builds the Q.editn pattern from the decimal count. Passing 2 gives z(14).9(2) and
            /// passing 6 gives z(14).9(6), while 0 or any negative count leaves plain z(14) with no
            /// fraction part. The edited text is trimmed before it is returned, so callers can
            /// place it straight into an attribute value.
            /// </summary>
            private static string importeMon(decimal val, int decimales_mon)
            {
                //depende de la moneda  los decimales
                string ret = "";
                string formato = "z(14)";
                if (decimales_mon > 0)
                    formato = formato + ".9(" + decimales_mon.ToString() + ")";

                ret = lib_q.Q.editn(val, formato).Trim();
                return ret;
            }

            //generar el xml
            public static String genXml(Cfdi40Models.eComprobante40 c1, out string xmlGen)
            {
                // The return value carries the outcome. An empty string means success, with the
                // document in xmlGen. A text starting with "@@" is a rejection by this method.
                // "Err genXml " followed by the exception text means something threw. xmlGen is
                // cleared first, so in both failure cases the caller sees it empty.
                xmlGen = "";
                try
                {
                    // A comprobante that already has a non-empty uuid is refused before anything
                    // is written, so the text of an already stamped document is never rebuilt
                    // here.
                    if (c1.uuid != "")
                        return "@@Ya tiene Timbre ";

                    // The decimal limit here is fixed at 2, and the checks below are skipped
                    // entirely for moneda XXX. verifica instead takes the limit from the currency
                    // catalog when valida_cat is set. Example: if dec1 reports 3 for a subtotal of
                    // 100.125 in MXN, the method stops with the Subtotal message and nothing else
                    // is written.
                    int xdecimales_mon = 2;
                    // valida que los importes tengan la cantidad de decimales que ampara la moneda
                    if (c1.moneda != "XXX")
                    {

                        if (lib_r.R.dec1(c1.subtotal) > xdecimales_mon)
                            return "@@Subtotal tiene mas decimales que permitidos por " + c1.moneda + "  d=" + xdecimales_mon.ToString();

                        if (lib_r.R.dec1(c1.descuento) > xdecimales_mon)
                            return "@@Descuento tiene mas decimales que permitidos por " + c1.moneda + "  d=" + xdecimales_mon.ToString();

                        if (lib_r.R.dec1(c1.total) > xdecimales_mon)
                            return "@@Total tiene mas  decimales  que permitidos por " + c1.moneda + "  d=" + xdecimales_mon.ToString();

                        if (lib_r.R.dec1(c1.totIMPUreten) > xdecimales_mon)
                            return "@@Total Impuestos retenidos  tiene mas  decimales  que permitidos por " + c1.moneda + "  d=" + xdecimales_mon.ToString();

                        if (lib_r.R.dec1(c1.totIMPUtras) > xdecimales_mon)
                            return "@@Total Impuestos trasladados tiene mas  decimales  que permitidos por " + c1.moneda + "  d=" + xdecimales_mon.ToString();
                    }

                    //inicio de creacion
                    StringBuilder c = new StringBuilder();

                    // Only a string is built here. The utf-8 in the declaration describes the
                    // text, and the bytes are produced later by whatever encoding the caller uses
                    // when it writes xmlGen out.
                    c.Append("<?xml version=\"1.0\" encoding=\"utf-8\"?>\n");

                    // The Comprobante start tag stays open across many Append calls until the " >"
                    // further down. Each attribute writer ends with a space so the next attribute
                    // can follow directly, and leaving out an optional one does not disturb its
                    // neighbours.
                    c.Append("<cfdi:Comprobante ");

                    //namespace y schemalocation
                    c.Append("xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" " +
                     "xmlns:cfdi=\"http://www.sat.gob.mx/cfd/4\"\n" +
                     "xmlns:nomina12=\"http://www.sat.gob.mx/nomina12\"\n" +
                       "xsi:schemaLocation=\"http://www.sat.gob.mx/cfd/4 http://www.sat.gob.mx/sitio_internet/cfd/4/cfdv40.xsd " +
                       "http://www.sat.gob.mx/nomina12 http://www.sat.gob.mx/sitio_internet/cfd/nomina/nomina12.xsd" +
                       "\"\n" +
                     "Version=\"4.0\" ");

                    // TipoDeComprobante, like several other coded values in this method, is
                    // appended as given without R.b, unlike the free-text fields that are passed
                    // through R.b first.
                    c.Append("TipoDeComprobante=\"");
                    c.Append(c1.tipo);
                    c.Append("\" ");

                    // Optional attributes are omitted when their text is empty, instead of being
                    // written as empty values. Free-text values go through R.b before they
                    // are appended.
                    if (c1.serie != "")
                    {
                        c.Append("Serie=\"");
                        c.Append(lib_r.R.b(c1.serie));
                        c.Append("\" ");
                    }

                    if (c1.folio != "")
                    {
                        c.Append("Folio=\"");
                        c.Append(lib_r.R.b(c1.folio));
                        c.Append("\" ");
                    }

                    c.Append("Fecha=\"");
                    // The date is written through R.fecha_xml, not DateTime.ToString, so
                    // the text does not depend on the current culture.
                    c.Append(lib_r.R.fecha_xml(c1.fecha));
                    c.Append("\" ");


                    if (c1.forma_pago != "")
                    {
                        c.Append("FormaPago=\"");
                        c.Append(lib_r.R.b(c1.forma_pago));
                        c.Append("\" ");
                    }

                    if (c1.cond_pago != "")
                    {
                        c.Append("CondicionesDePago=\"");
                        c.Append(lib_r.R.b(c1.cond_pago));
                        c.Append("\" ");
                    }


                    if (c1.metodo_pago != "")
                    {
                        c.Append("MetodoPago=\"");
                        c.Append(lib_r.R.b(c1.metodo_pago));
                        c.Append("\" ");
                    }

                    // SubTotal and Total are always written, and Descuento only when it is
                    // positive. All three use the same decimal count, so with 2 places a subtotal
                    // of 1500 goes to importeMon with the pattern z(14).9(2).
                    c.Append("SubTotal=\"");
                    c.Append(importeMon(c1.subtotal, xdecimales_mon));
                    c.Append("\" ");

                    if (c1.descuento > 0)
                    {
                        c.Append("Descuento=\"");
                        c.Append(importeMon(c1.descuento, xdecimales_mon));
                        c.Append("\" ");
                    }

                    c.Append("Total=\"");
                    c.Append(importeMon(c1.total, xdecimales_mon));
                    c.Append("\" ");


                    // TipoCambio is written only when positive. It goes through decimal.ToString,
                    // which follows the current culture, and not through importeMon, so the places
                    // written are whatever the stored decimal carries, e.g. 17.2500 stays 17.2500.
                    if (c1.tipo_cambio > 0)
                    {
                        c.Append("TipoCambio=\"");
                        c.Append(c1.tipo_cambio.ToString());
                        c.Append("\" ");
                    }

                    if (c1.moneda != "")
                    {
                        c.Append("Moneda=\"");
                        c.Append(lib_r.R.b(c1.moneda));
                        c.Append("\" ");
                    }

                    if (c1.lugar_expedicion != "")
                    {
                        c.Append("LugarExpedicion=\"");
                        c.Append(lib_r.R.b(c1.lugar_expedicion));
                        c.Append("\" ");
                    }

                    // Confirmacion and Exportacion are optional here. When present, each is
                    // appended exactly as given, without R.b.
                    if (c1.confirmacion != "")
                    {
                        c.Append("Confirmacion=\"");
                        c.Append(c1.confirmacion);
                        c.Append("\" ");
                    }
                    if (c1.exportacion != "")
                    {
                        c.Append("Exportacion=\"");
                        c.Append(c1.exportacion);
                        c.Append("\" ");
                    }

                    // The line breaks inside the start tag are whitespace between attributes, so a
                    // parser reads the same attributes. They only place the certificate-related
                    // attributes on their own lines.
                    c.Append("\n");
                    // NoCertificado, Sello and Certificado are each omitted when empty, so a
                    // document built before sealing has none of them. When set, num_cert,
                    // sello_orig and cert are appended verbatim.
                    if (c1.num_cert != "")
                    {
                        c.Append("NoCertificado=\"");
                        c.Append(c1.num_cert);
                        c.Append("\" ");
                    }


                    if (c1.sello_orig != "")
                    {
                        c.Append("Sello=\"");
                        c.Append(c1.sello_orig);
                        c.Append("\" ");
                    }

                    if (c1.cert != "")
                    {
                        c.Append("\n");
                        c.Append("Certificado=\"");
                        c.Append(c1.cert);
                        c.Append("\" ");
                    }

                    // Closes the Comprobante start tag. Every child element below is written after
                    // this point, and the matching end tag is the last thing appended.
                    c.Append(" >\n");

                    //informacion global
                    if (c1.global != null)
                    {
                        // InformacionGlobal is written only when the global object exists.
                        // Periodicidad, Meses and Año are then written unconditionally from
                        // periodicidad, meses and anio, and the self-closing tag is not followed
                        // by a line break.
                        c.Append("<cfdi:InformacionGlobal ");
                        c.Append("Periodicidad=\"");
                        c.Append(c1.global.periodicidad);
                        c.Append("\" ");

                        c.Append("Meses=\"");
                        c.Append(c1.global.meses.ToString());
                        c.Append("\" ");

                        c.Append("Año=\"");
                        c.Append(c1.global.anio.ToString());
                        c.Append("\" ");

                        c.Append(" />");
                    }

                    //cfdi relacionados
                    if (c1.relacionados != null && c1.relacionados.Count > 0)
                    {
                        // The group's TipoRelacion comes only from the first entry's tipoRel, and
                        // every UUID in the list is then emitted under that one group. With two
                        // entries of types 04 and 07, both UUIDs are written under TipoRelacion
                        // 04.
                        String xRelacionado, tipoRel;
                        tipoRel = c1.relacionados[0].tipoRel;   //la relacion es obligatoria si hay cfdi relacionados
                        c.Append("<cfdi:CfdiRelacionados  TipoRelacion=\"");
                        c.Append(tipoRel);
                        c.Append("\" >\n");


                        foreach (Cfdi40Models.CfdiRelacionados40 w1 in c1.relacionados)
                        {
                            //todas las relaciones son iguales
                            xRelacionado = w1.uuidRel;
                            c.Append("<cfdi:CfdiRelacionado UUID=\"");
                            c.Append(xRelacionado);
                            c.Append("\" />\n");
                        }
                        c.Append("</cfdi:CfdiRelacionados>\n");
                    }

                    //emisor
                    c.Append("<cfdi:Emisor Rfc=\"");
                    // The emitter's RFC and Nombre are escaped through R.b. RegimenFiscal
                    // is written raw. verifica limits it to three characters found in the catalog.
                    c.Append(lib_r.R.b(c1.emisor_rfc));
                    c.Append("\" ");

                    c.Append("Nombre=\"");
                    c.Append(lib_r.R.b(c1.emisor_nombre));
                    c.Append("\" ");

                    c.Append("RegimenFiscal=\"");
                    c.Append(c1.emisor_regimen);
                    c.Append("\" ");

                    // FacAtrAdquirente is optional and appended raw. The " />" after it closes
                    // Emisor as an empty element.
                    if (c1.emisor_facAtrAdquirente != "")
                    {
                        c.Append("FacAtrAdquirente=\"");
                        c.Append(c1.emisor_facAtrAdquirente);
                        c.Append("\" ");
                    }

                    c.Append(" />\n");       //termino de emisor


                    //receptor
                    c.Append("<cfdi:Receptor Rfc=\"");
                    // Rfc and Nombre go through R.b. UsoCFDI, DomicilioFiscalReceptor and
                    // RegimenFiscalReceptor are written unconditionally and raw, even when they
                    // are empty. ResidenciaFiscal and NumRegIdTrib appear only when set, which
                    // matches verifica's rule that the two come together.
                    c.Append(lib_r.R.b(c1.receptor_rfc));
                    c.Append("\" ");

                    c.Append(" Nombre=\"");
                    c.Append(lib_r.R.b(c1.receptor_nombre));
                    c.Append("\" ");

                    c.Append(" UsoCFDI=\"");
                    c.Append(c1.receptor_usoCFDI);
                    c.Append("\" ");

                    c.Append(" DomicilioFiscalReceptor=\"");
                    c.Append(c1.receptor_codigoPostal);
                    c.Append("\" ");

                    c.Append(" RegimenFiscalReceptor=\"");
                    c.Append(c1.receptor_regimen);
                    c.Append("\" ");

                    if (c1.receptor_residenciaFiscal != "")
                    {
                        c.Append(" ResidenciaFiscal=\"");
                        c.Append(c1.receptor_residenciaFiscal);
                        c.Append("\" ");
                    }

                    if (c1.receptor_numRegIdTrib != "")
                    {
                        c.Append(" NumRegIdTrib=\"");
                        c.Append(c1.receptor_numRegIdTrib);
                        c.Append("\" ");
                    }

                    c.Append(" />\n");

                    //termina receptor

                    //conceptos
                    c.Append("<cfdi:Conceptos> \n");

                    // ximporte and cant are shared by every concept. Each is overwritten before it
                    // is read in each pass, so no value from an earlier concept carries into the
                    // next.
                    String ximporte = "", cant = "";

                    int xDecCant, xDecImporte, xDecDescuento;

                    // conceptos is iterated without a null check. A null list throws, and the
                    // catch below returns that as the Err genXml message with xmlGen left empty.
                    foreach (Cfdi40Models.Concepto40 c2 in c1.conceptos)
                    {
                        // A quantity of exactly 1 is written as "1". Any other value goes through
                        // Q.dToStr.
                        if (c2.cantidad == 1)
                            cant = "1";
                        else
                            cant = lib_q.Q.dToStr(c2.cantidad);

                        // Attributes are emitted in a fixed order that mixes required and optional
                        // ones. XML gives attribute order no meaning, so moving an attribute here
                        // does not change the parsed element.
                        c.Append("<cfdi:Concepto Cantidad=\"");
                        c.Append(cant);
                        c.Append("\" ");
                        c.Append("ClaveUnidad=\"");
                        c.Append(c2.claveUnidad);
                        c.Append("\" ");


                        c.Append("ObjetoImp=\"");
                        c.Append(c2.objetoImp);
                        c.Append("\" ");


                        //no obligatorio
                        if (c2.unidad != "")
                        {
                            c.Append("Unidad=\"");
                            c.Append(lib_r.R.b(c2.unidad));
                            c.Append("\" ");
                        }


                        c.Append("ClaveProdServ=\"");
                        c.Append(c2.claveProdServ);
                        c.Append("\" ");


                        if (c2.noIdentificacion != "")
                        {
                            c.Append("NoIdentificacion=\"");
                            c.Append(lib_r.R.b(c2.noIdentificacion));
                            c.Append("\" ");
                        }

                        c.Append("Descripcion=\"");
                        c.Append(lib_r.R.b(c2.descripcion));
                        c.Append("\" ");


                        //decimales del valor unitario, maximo 6
                        xDecCant = lib_r.R.dec1(c2.valorUnitario);
                        // Example: if dec1 reports 8 places for valorUnitario, the cap makes it 6
                        // and importeMon gets z(14).9(6). With 2 places it stays z(14).9(2), so
                        // the written value keeps its own precision up to six places. verifica
                        // rejects more than six places, so the cap only matters for data that was
                        // not checked first.
                        if (xDecCant > 6) xDecCant = 6;
                        ximporte = importeMon(c2.valorUnitario, xDecCant);

                        // For tipo P the unit value is replaced by "0" after formatting, whatever
                        // valorUnitario holds. Importe gets the same treatment just below.
                        if (c1.tipo == "P") ximporte = "0";

                        c.Append("ValorUnitario=\"");
                        c.Append(ximporte);
                        c.Append("\" ");

                        // Importe is written with at least as many places as the concept's
                        // Descuento, after both are capped at 6. With importe at 2 places and
                        // descuento at 4, the importe is written with 4 places, so the two
                        // attributes share their precision.
                        xDecImporte = lib_r.R.dec1(c2.importe);
                        xDecDescuento = lib_r.R.dec1(c2.descuento);
                        if (xDecImporte > 6) xDecImporte = 6;   //recorte max
                        if (xDecDescuento > 6) xDecDescuento = 6;

                        if (xDecImporte < xDecDescuento)
                            xDecImporte = xDecDescuento;


                        ximporte = importeMon(c2.importe, xDecImporte);
                        if (c1.tipo == "P") ximporte = "0";

                        c.Append("Importe=\"");
                        c.Append(ximporte);
                        c.Append("\" ");




                        // The concept Descuento is written only when it is positive, using its own
                        // capped place count, which may be lower than the one used for Importe.
                        if (c2.descuento > 0)
                        {
                            c.Append("Descuento=\"");
                            c.Append(importeMon(c2.descuento, xDecDescuento));
                            c.Append("\" ");
                        }

                        // Ends the Concepto start tag. The optional child elements follow, and the
                        // end tag is written after them.
                        c.Append("  >\n");

                        //a cuenta de terceros
                        if (c2.terceros_rfc != "")
                        {
                            // The ACuentaTerceros block is triggered only by a non-empty
                            // terceros_rfc. Once triggered, all four attributes are written. The
                            // name goes through R.b, and the RFC, regime and postal code are
                            // appended raw.
                            c.Append("<cfdi:ACuentaTerceros ");

                            c.Append("RfcACuentaTerceros=\"");
                            c.Append(c2.terceros_rfc);
                            c.Append("\" ");

                            c.Append("NombreACuentaTerceros=\"");
                            c.Append(lib_r.R.b(c2.terceros_nombre));
                            c.Append("\" ");

                            c.Append("RegimenFiscalACuentaTerceros=\"");
                            c.Append(c2.terceros_regimen);
                            c.Append("\" ");

                            c.Append("DomicilioFiscalACuentaTerceros=\"");
                            c.Append(c2.terceros_codigoPostal);
                            c.Append("\" ");

                            c.Append(" />\n");
                        }



                        //informacion_aduanera
                        if (c2.pedimento != null && c2.pedimento != "")
                        {
                            // The pedimento test handles both null and empty, so either one leaves
                            // InformacionAduanera out.
                            c.Append("<cfdi:InformacionAduanera NumeroPedimento=\"");
                            c.Append(c2.pedimento);
                            c.Append("\" />\n");
                        }

                        //cuenta_predial
                        if (lib_r.R.b(c2.predial) != "")
                        {
                            // The test uses R.b's result, and the same R.b result is written as
                            // Numero, so what decides whether the element appears is also exactly
                            // what appears in it.
                            c.Append("<cfdi:CuentaPredial Numero=\"");
                            c.Append(lib_r.R.b(c2.predial));
                            c.Append("\" />\n");
                        }

                        c.Append("</cfdi:Concepto> \n");
                    }

                    c.Append("</cfdi:Conceptos> \n");

                    // Complementos
                    c.Append("<cfdi:Complemento>\n");

                    // genXML, with a capital ML and not this method, returns an empty string when
                    // nominas12 is null or empty. In that case Complemento is written with nothing
                    // inside.
                    c.Append(genXML(c1.nominas12));

                    c.Append("</cfdi:Complemento>\n");
                    //---- fin de complemento

                    //fin y salida del xml
                    c.Append("</cfdi:Comprobante>");

                    // xmlGen is assigned only here, after the whole document has been built. Every
                    // earlier return and any exception therefore leave it as the empty string set
                    // at the start.
                    xmlGen = c.ToString();

                    return "";

                }
                catch (Exception be)
                {
                    // Exception.ToString includes the type, message and stack trace, unlike
                    // verifica, which returns only the message.
                    return "Err genXml " + be.ToString();
                }
            }//----------------fin de generar xml

            /// <summary>
            /// Runs its checks in a fixed order and returns the message of the first failure, or an
            /// empty string when all pass. Several text fields of cm1 are trimmed in place along
            /// the way, so the model is changed even when a later check fails. valida_cat controls
            /// the catalog lookups for moneda, LugarExpedicion and the currency decimal count. The
            /// regime catalog and country checks run either way.
            /// </summary>
            public static string verifica(Cfdi40Models.eComprobante40 cm1, bool valida_cat)
            {

                // rie, rea and rfi receive the out values from RegimenFiscal_desc2. rea and rfi
                // decide whether the regime fits the emitter's RFC length.
                String rie = "", rea = "", rfi = "";


                string ret = "";
                try
                {
                    // Tipo must be accepted by Q.dentro against the list I,E,T,P,N. Any other
                    // value stops here, before any field is trimmed.
                    if (!lib_q.Q.dentro(cm1.tipo, "I,E,T,P,N"))
                    {
                        return "TipoComprobante Invalido:" + cm1.tipo;
                    }

                    // folio is trimmed and written back before the pipe test. A null folio throws,
                    // and the exception is returned as ERR Verifica text.
                    cm1.folio = cm1.folio.Trim();
                    if (cm1.folio.Contains("|"))
                    {
                        return "Folio tiene |";
                    }

                    // Rejects dates before year 1900. That includes an unset DateTime, whose year
                    // is 1.
                    if (cm1.fecha.Year < 1900)
                    {
                        return "Fecha Comprobante invalida";
                    }

                    // An empty metodo_pago passes here. Whether it may be empty depends on tipo
                    // and is decided further down.
                    if ((cm1.metodo_pago != "") && (lib_q.Q.dentro(cm1.metodo_pago, "PUE,PPD") == false))
                    {
                        return "MetodoPago invalido";
                    }

                    if (cm1.emisor_regimen == "")
                    {
                        return "No hay Regimen Fiscal";
                    }
                    // A non-empty regime must be exactly three characters, so 601 passes while 60
                    // or 6011 fail. Whether the code exists in the catalog is tested later.
                    if ((cm1.emisor_regimen.Length != 3))
                    {
                        return "Regimen Fiscal debe ser solo 3 numeros para Nomina 1.2";
                    }

                    if (cm1.lugar_expedicion == "")
                    {
                        return "Lugar Expedicion vacio";
                    }

                    // Runs only with valida_cat set. Any non-empty return from valida_moneda
                    // counts as a failure.
                    if ((valida_cat == true) && (lib_catCfdi40.CfdiCatalog.valida_moneda(cm1.moneda) != ""))
                    {
                        return "Moneda: " + cm1.moneda + "  invalida";
                    }
                    if ((cm1.tipo_cambio < 0))
                    {
                        return "Tipo de Cambio Invalido";
                    }


                    // Negative amounts are refused here. Because of that, the later T and P checks
                    // that test for values greater than zero are really requiring zero.
                    if (cm1.subtotal < 0)
                    {
                        return "subtotal invalido";
                    }
                    if (cm1.descuento < 0)
                    {
                        return "descuento invalido";
                    }
                    if (cm1.total < 0)
                    {
                        return "Total Negativo";
                    }

                    // A discount equal to the subtotal passes, and only a larger one fails.
                    if (cm1.descuento > cm1.subtotal)
                    {
                        return "Comprobante:Descuento debe ser menor igual que Comprobante:Subtotal";
                    }


                    // LugarExpedicion must be exactly five characters that Q.es_num accepts, for
                    // example 06600, while 6600 fails on length. The empty case was already caught
                    // above, so only the es_num and length tests can fire here.
                    if (cm1.lugar_expedicion == "" || lib_q.Q.es_num(cm1.lugar_expedicion) == false || cm1.lugar_expedicion.Length != 5)
                    {
                        return "LugarExpedicion es el Codigo Postal";
                    }
                    //LugarExpedicion
                    if ((valida_cat == true) && (lib_domicilio.DOM.valida_cp2(cm1.lugar_expedicion) == false))
                    {
                        return "El valor del atributo LugarExpedicion no cumple con un valor del catalogo c_CodigoPostal";
                    }

                    // Types T, P and N may not carry CondicionesDePago.
                    if (lib_q.Q.dentro(cm1.tipo, "T,P,N") && cm1.cond_pago != "")
                    {
                        return "Se debe omitir el atributo CondicionesDePago cuando el TipoDeComprobante es T, P o N.";
                    }

                    if (lib_q.Q.dentro(cm1.tipo, "T,P"))
                    {
                        if (cm1.forma_pago != "") { return "Se debe omitir los atributos FormaPago cuando el TipoDeComprobante es T o P."; }
                        if (cm1.metodo_pago != "") { return "Se debe omitir los atributos MetodoPago cuando el TipoDeComprobante es T o P."; }

                    }
                    if (lib_q.Q.dentro(cm1.tipo, "I,E") && cm1.metodo_pago == "")
                    {
                        return "MetodoPago vacio con TipoDeComprobante es I o E.";
                    }



                    //caso moneda  TipoCambio
                    if ((cm1.moneda != "MXN") && (cm1.moneda != "XXX"))
                    {
                        // Any currency other than MXN or XXX needs a positive tipo_cambio, and
                        // tipo N is refused for it. For a USD comprobante with tipo_cambio 0, the
                        // second message is returned.
                        if (cm1.tipo == "N")

                            return "Moneda debe ser MXN para TipoDeComprobante=N";

                        if (cm1.tipo_cambio <= 0)
                            return "TipoCambio se debe registrar cuando la moneda no es MXN ni XXX";
                    }

                    // MXN accepts a tipo_cambio of exactly 0 or 1, so 17.25 fails. Negative values
                    // never get here because they were rejected above.
                    if ((cm1.moneda == "MXN")
                        && (cm1.tipo_cambio != 1)
                        && (cm1.tipo_cambio != 0))
                        return "TipoCambio para moneda MXN debe ser \"1\" o no registrarse";


                    // For XXX, tipo N is refused and tipo_cambio must be exactly 0.
                    if (cm1.moneda == "XXX")
                    {
                        if (cm1.tipo == "N")
                            return "Moneda debe ser MXN para TipoDeComprobante=N";

                        if (cm1.tipo_cambio != 0)
                            return "No se debe registrar atributo Comprobante:TipoCambio para moneda XXX";
                    }

                    // For T and P, subtotal, descuento and total must all be zero. Negatives were
                    // rejected earlier, so testing for values above zero is enough.
                    if (cm1.tipo == "T" || cm1.tipo == "P")
                    {
                        if (cm1.subtotal > 0)
                            return "Cuando el TipoDeComprobante sea T o P el importe registrado en el atributo debe ser igual a cero.";
                        if (cm1.descuento > 0)
                            return "Descuento Global no debe exitir para TipoDeComprobante T o P";
                        if (cm1.total > 0)
                            return "Total debe ser cero para TipoDeComprobante T o P";
                    }

                    //==========
                    int xdecimales_mon = 2;  //Moneda depende de catalogo

                    // The catalog's decimal count replaces the default of 2 only when valida_cat
                    // is set. Every amount check below compares against the resulting limit.
                    if (valida_cat)
                        xdecimales_mon = lib_catCfdi40.CfdiCatalog.decimales_moneda(cm1.moneda);

                    // valida que los importes tengan la cantidad de decimales que ampara la moneda


                    if (lib_r.R.dec1(cm1.subtotal) > xdecimales_mon)
                        return "Subtotal tiene mas decimales que permitidos por " + cm1.moneda;

                    if (lib_r.R.dec1(cm1.descuento) > xdecimales_mon)
                        return "Descuento tiene mas decimales que permitidos por " + cm1.moneda;

                    if (lib_r.R.dec1(cm1.total) > xdecimales_mon)
                        return "Total tiene mas  decimales  que permitidos por " + cm1.moneda;

                    // The tax totals are held to the same place limit as the amounts. genXml
                    // writes neither of them, so this check is the only place they are
                    // constrained.
                    if (lib_r.R.dec1(cm1.totIMPUreten) > xdecimales_mon)
                        return "Total Impuestos retenidos  tiene mas  decimales  que permitidos por " + cm1.moneda;

                    if (lib_r.R.dec1(cm1.totIMPUtras) > xdecimales_mon)
                        return "Total Impuestos trasladados tiene mas  decimales  que permitidos por " + cm1.moneda;

                    //Valida regimen fiscal
                    if (!lib_catCfdi40.CfdiCatalog.RegimenFiscal_valida(cm1.emisor_regimen))
                    {
                        return "El valor del atributo Regimen no cumple con un valor del catálogo c_RegimenFiscal.";
                    }



                    //verifica  persona fisica o moral
                    ret = lib_catCfdi40.CfdiCatalog.RegimenFiscal_desc2(cm1.emisor_regimen, out rie, out rea, out rfi);
                    // RegimenFiscal_desc2 fills rie, rea and rfi. A non-empty return means the
                    // regime was not found, and ret keeps that value only on this failure path,
                    // because the valida_pais call below overwrites it.
                    if (ret != "")
                    {
                        return "Regimen Fiscal no encontrado " + cm1.emisor_regimen;
                    }

                    // rea and rfi are lowered and compared with "si", so "Si" or "SI" from the
                    // catalog pass. A 12-character RFC is checked against rea and a 13-character
                    // one against rfi, and any other length skips both checks.
                    rea = rea.ToLower();
                    rfi = rfi.ToLower();
                    if (cm1.emisor_rfc.Length == 12)
                    {
                        if (rea != "si")
                            return "El atributo Regimen " + cm1.emisor_regimen + "  no cumple con un valor de acuerdo al tipo de persona moral." + rea;
                    }
                    else if (cm1.emisor_rfc.Length == 13)
                    {
                        if (rfi != "si")
                            return "El atributo Regimen no cumple con un valor de acuerdo al tipo de persona física.";


                    }

                    if (cm1.receptor_nombre.Contains("|"))
                    {
                        return "Nombre Receptor tiene |";
                    }

                    // ResidenciaFiscal is for foreign receivers. MEX is refused, ResidenciaFiscal
                    // and NumRegIdTrib must be given together, and any residence must also pass
                    // DOM.valida_pais.
                    if (cm1.receptor_residenciaFiscal == "MEX")
                    {
                        return "Receptor:ResidenciaFiscal es para extranjeros solamente";
                    }

                    if (cm1.receptor_numRegIdTrib != "")
                    {
                        if (cm1.receptor_residenciaFiscal == "")
                        {
                            return "Receptor:ResidenciaFiscal es obligatorio si hay Receptor:NumRegIdTrib";
                        }
                    }

                    if (cm1.receptor_residenciaFiscal != "")
                    {
                        ret = lib_domicilio.DOM.valida_pais(cm1.receptor_residenciaFiscal);
                        if (ret != "")
                        {
                            return "Receptor:ResidenciaFiscal invalido " + cm1.receptor_residenciaFiscal;
                        }

                        if (cm1.receptor_numRegIdTrib == "")
                        {
                            return "Receptor:NumRegIdTrib es obligatoria si se pone Receptor:ResidenciaFiscal";
                        }

                        // For USA and CAN the tax id is passed to R.valida_expReg with the pattern
                        // [0-9]{9}. Other countries get no format check here.
                        if (cm1.receptor_residenciaFiscal == "USA" || cm1.receptor_residenciaFiscal == "CAN")
                        {
                            if ((lib_r.R.valida_expReg("[0-9]{9}", cm1.receptor_numRegIdTrib) == false))
                                return "Receptor:NumRegIdTrib no cumple con el patrón publicado en la columna \"Formato de registro de identidad tributaria\" del país";
                        }
                    }

                    //-----------
                    //total de impuestos

                    decimal dRetenidos = 0;
                    decimal dTraslados = 0;


                    // foreach throws on a null impuestos list, and the catch returns that as ERR
                    // Verifica text. Entries with tipo R add to dRetenidos, and every other tipo
                    // adds to dTraslados.
                    foreach (Cfdi40Models.Impuestos40 i in cm1.impuestos)
                    {
                        if (i.tipo == "R")
                        {
                            dRetenidos = dRetenidos + i.importe;
                        }
                        else
                        {
                            dTraslados = dTraslados + i.importe;
                        }

                    }

                    decimal mTotalRetenidos = 0, mTotalTraslados = 0;
                    decimal mtotal;

                    // The expected total is subtotal minus descuento plus totIMPUtras minus
                    // totIMPUreten, and the two m-prefixed terms are declared as zero just above.
                    // Example: 1000 - 50 + 152 - 0 = 1102. A total of 1102.00 passes because
                    // decimal equality ignores trailing zeros, while 1101.99 returns the breakdown
                    // message.
                    mtotal = cm1.subtotal - cm1.descuento + cm1.totIMPUtras - cm1.totIMPUreten
                            + mTotalTraslados - mTotalRetenidos;


                    if (cm1.total != mtotal)
                    {
                        return "Total invalido debe ser (" + mtotal.ToString() +
                        ")  subtotal=" + cm1.subtotal.ToString() +
                        "  -descuento=" + cm1.descuento.ToString() +
                        "  +impuestos_trasladados=" + cm1.totIMPUtras.ToString() +
                        "   -impuestos_retenidos=" + cm1.totIMPUreten.ToString() +
                        "  total=" + cm1.total.ToString();
                    }

                    //**********************************
                    cm1.emisor_rfc = cm1.emisor_rfc.Trim();

                    // From here on, the emitter and receiver RFCs and names are trimmed and
                    // written back into cm1 before their pipe and empty tests. An empty
                    // receptor_nombre is allowed.
                    if (cm1.emisor_rfc.Contains("|"))
                        return "RFC Emisor tiene |";

                    if (cm1.emisor_rfc == "")
                        return "RFC Emisor an blanco";


                    cm1.emisor_nombre = cm1.emisor_nombre.Trim();
                    if (cm1.emisor_nombre.Contains("|"))
                        return "Nombre Emisor tiene |";
                    if (cm1.emisor_nombre == "")
                        return "Nombre Emisor Requerido";

                    cm1.receptor_rfc = cm1.receptor_rfc.Trim();
                    if (cm1.receptor_rfc.Contains("|"))
                        return "RFC Receptor tiene |";

                    if (cm1.receptor_rfc == "")
                        return "RFC Receptor en blanco";


                    cm1.receptor_nombre = cm1.receptor_nombre.Trim();
                    if (cm1.receptor_nombre.Contains("|"))
                        return "Nombre Receptor tiene |";


                    //RelacionCFDI
                    if (cm1.relacionados != null)
                    {
                        // A null relacionados list is allowed, and each entry needs a tipoRel.
                        // uuidRel is passed to R.valida_uuid one character at a time, and the
                        // message shows the first character that fails. A null uuidRel throws and
                        // ends up as ERR Verifica text.
                        foreach (Cfdi40Models.CfdiRelacionados40 e in cm1.relacionados)
                        {
                            if (e.tipoRel == "")
                            {
                                return "TipoRelacion vacia";
                            }
                            string vUUID = e.uuidRel;
                            foreach (char c in vUUID)
                            {
                                if (!lib_r.R.valida_uuid(c.ToString()))
                                    return "UUID en Relacionados invalida: " + c.ToString();
                            }
                        }
                    }




                    // An empty concept list fails here. A null one throws on Count and goes to the
                    // catch.
                    if (cm1.conceptos.Count <= 0)
                    {
                        return "No hay Conceptos";
                    }


                    decimal suma_importe = 0;

                    foreach (Cfdi40Models.Concepto40 c2 in cm1.conceptos)
                    {
                        // The message mentions zero, but it is returned for negative quantities as
                        // well.
                        if (c2.cantidad <= 0)
                        {
                            return "Partida " + c2.partida.ToString() + " tiene cantidad cero";
                        }

                        // unidad, noIdentificacion and descripcion are trimmed in place, so genXml
                        // later writes the trimmed text. Only descripcion must be non-empty.
                        c2.unidad = c2.unidad.Trim();
                        if (c2.unidad.Contains("|"))
                        {
                            return "Partida: " + c2.partida.ToString() + " Unidad Medida contiene |";
                        }

                        c2.noIdentificacion = c2.noIdentificacion.Trim();
                        if (c2.noIdentificacion.Contains("|"))
                            return "Partida: " + c2.partida.ToString() + " Identificacion contiene |";

                        c2.descripcion = c2.descripcion.Trim();
                        if (c2.descripcion.Contains("|"))
                            return "Partida: " + c2.partida.ToString() + " Descripcion contiene |";

                        if (c2.descripcion == "")
                        {
                            return "Partida: " + c2.partida.ToString() + "  no tiene descripcion";
                        }


                        if (c2.valorUnitario < 0)
                        {
                            return "Partida: " + c2.partida.ToString() + "  valor unitario negativo";
                        }

                        if (c2.importe < 0)
                        {
                            return "Partida: " + c2.partida.ToString() + "  importe negativo";
                        }

                        if (c2.descuento < 0)
                        {
                            return "Partida: " + c2.partida.ToString() + "  descuento negativo";
                        }




                        // Up to six places are allowed for ValorUnitario and Importe whatever the
                        // currency, which matches the cap genXml applies. The Importe message
                        // quotes the currency and its decimal count only for context.
                        if (lib_r.R.dec1(c2.valorUnitario) > 6)
                        {
                            return "Partida: " + c2.partida.ToString() + " ValorUnitario mas de 6 decimales";
                        }

                        if (lib_r.R.dec1(c2.importe) > 6)
                        {
                            return "Partida: " + c2.partida.ToString() + " Importe mas decimales de los permitidos " + cm1.moneda + "  " + xdecimales_mon.ToString();
                        }

                        // T and P concepts may not carry a positive discount, which fits genXml
                        // writing their ValorUnitario and Importe as "0".
                        if (lib_q.Q.dentro(cm1.tipo,"T,P") && c2.descuento > 0)
                        {
                            return "Partida: " + c2.partida.ToString() + " tiene Descuento y es TipoDeComprobante T o P";
                        }


                        suma_importe += c2.importe;
                    }

                    // A uuid, when present, must be 36 characters long, the length of a hyphenated
                    // UUID string.
                    if (cm1.uuid != "")
                    {
                        if (cm1.uuid.Length != 36)
                        {
                            return "UUID no es de 36 caracteres";
                        }
                    }


                    if (ret != "")
                    {
                        return ret;
                    }

                }
                catch (Exception be)
                {
                    // Only the exception message is returned, without the stack trace that genXml
                    // includes.
                    return "ERR Verifica: " + be.Message;
                }
                // An empty string means every check passed.
                return "";
            }//-----------------fin verifica


            /// <summary>
            /// Genera xml de complemento de nomina xml version 1.2
            /// </summary>
            /// <param name="nominas"></param>
            /// <returns></returns>
            public static string genXML(System.Collections.Generic.List<ef40Comple.Nomina12> nominas)
            {

                // A null or empty list gives an empty string, so genXml can append the result
                // unconditionally.
                if (nominas == null)
                    return "";
                else if (nominas.Count <= 0)
                    return "";

                string tipoCont = "";
                StringBuilder c = new StringBuilder();

                // Each list item becomes one complete nomina12:Nomina element, appended after the
                // previous one in the same builder. tipoCont is refreshed for each item and read
                // further down to decide on the OtrosPagos wrapper.
                foreach (ef40Comple.Nomina12 nom in nominas)
                {
                    tipoCont = nom.TipoContrato;
                    //nomina12:Nomina
                    c.Append("<nomina12:Nomina ");
                    c.Append(" Version=\"1.2\" ");
                    c.Append(" TipoNomina=\"");
                    c.Append(nom.TipoNomina);
                    c.Append("\" ");

                    c.Append(" FechaPago=\"");
                    // All dates here go through Q.editf with the pattern aaaa-mm-dd.
                    c.Append(lib_q.Q.editf(nom.FechaPago, "aaaa-mm-dd"));
                    c.Append("\" ");

                    c.Append(" FechaInicialPago=\"");
                    c.Append(lib_q.Q.editf(nom.FechaInicialPago, "aaaa-mm-dd"));
                    c.Append("\" ");

                    c.Append(" FechaFinalPago=\"");
                    c.Append(lib_q.Q.editf(nom.FechaFinalPago, "aaaa-mm-dd"));
                    c.Append("\" ");

                    c.Append(" NumDiasPagados=\"");
                    // Day counts in this method, such as NumDiasPagados, Dias, HorasExtra and
                    // DiasIncapacidad, are edited with the pattern zzzz and trimmed.
                    c.Append(lib_q.Q.editn(nom.NumDiasPagados, "zzzz").Trim());
                    c.Append("\" ");

                    // TotalPercepciones and TotalDeducciones are written only when positive. They
                    // go through decimal.ToString, so the stored scale decides the places written.
                    if (nom.TotalPercepciones > 0)
                    {
                        c.Append(" TotalPercepciones=\"");
                        c.Append(nom.TotalPercepciones.ToString());
                        c.Append("\" ");
                    }

                    if (nom.TotalDeducciones > 0)
                    {
                        c.Append(" TotalDeducciones=\"");
                        c.Append(nom.TotalDeducciones.ToString());
                        c.Append("\" ");
                    }
                    // TotalOtrosPagos is also written when it is zero if otrosPagos has items. In
                    // that case TotalOtrosPagos.ToString() is written as it stands, zero included.
                    if (nom.TotalOtrosPagos > 0 || (nom.otrosPagos != null && nom.otrosPagos.Count > 0))
                    {
                        c.Append(" TotalOtrosPagos=\"");
                        c.Append(nom.TotalOtrosPagos.ToString());
                        c.Append("\" ");
                    }
                    //nomina12:Nomina
                    c.Append(" >\n");
                    //nomina12:Emisor
                    c.Append("<nomina12:Emisor ");

                    //patron
                    if (nom.EmisorCurp != "")
                    {
                        // Each Emisor attribute is optional, so with all three empty the element
                        // has no attributes. The start tag is still left open for the SNCF child.
                        c.Append(" Curp=\"");
                        c.Append(lib_r.R.b(nom.EmisorCurp));
                        c.Append("\" ");
                    }

                    if (nom.RegistroPatronal != "")
                    {
                        c.Append(" RegistroPatronal=\"");
                        c.Append(lib_r.R.b(nom.RegistroPatronal));
                        c.Append("\" ");
                    }

                    if (nom.RfcPatronOrigen != "")
                    {
                        c.Append(" RfcPatronOrigen=\"");
                        c.Append(lib_r.R.b(nom.RfcPatronOrigen));
                        c.Append("\" ");
                    }

                    //nomina12:Emisor
                    c.Append(" >\n");

                    // EntidadSNCF appears when either an origin is set or a positive amount
                    // exists. OrigenRecurso is then always written, and MontoRecursoPropio only
                    // when the origin is exactly IM.
                    if (nom.SNCF_OrigenRecurso != "" || nom.SNCF_MontoRecursoPropio > 0)
                    {
                        c.Append("<nomina12:EntidadSNCF ");
                        c.Append(" OrigenRecurso=\"");
                        c.Append(nom.SNCF_OrigenRecurso);
                        c.Append("\" ");
                        if (nom.SNCF_OrigenRecurso == "IM")
                        {
                            c.Append(" MontoRecursoPropio=\"");
                            c.Append(nom.SNCF_MontoRecursoPropio);
                            c.Append("\" ");
                        }
                        c.Append("/>\n");
                    }


                    // Emisor is closed with an end tag, because its start tag was written with "
                    // >" whether or not the SNCF child was added.
                    c.Append("</nomina12:Emisor>\n");
                    //*****************************************************
                    //nomina12:Receptor
                    c.Append("<nomina12:Receptor ");
                    // Curp is always written, even when empty, and goes through R.b.
                    c.Append(" Curp=\"");
                    c.Append(lib_r.R.b(nom.CURP));
                    c.Append("\" ");

                    if (nom.NumSeguridadSocial != "")
                    {
                        c.Append(" NumSeguridadSocial=\"");
                        c.Append(lib_r.R.b(nom.NumSeguridadSocial));
                        c.Append("\" ");
                    }

                    // The fixed date 1900-01-01 stands for no date: only a FechaInicioRelLaboral
                    // different from it is written.
                    if (nom.FechaInicioRelLaboral != new DateTime(1900, 01, 01))
                    {
                        c.Append(" FechaInicioRelLaboral=\"");
                        c.Append(lib_q.Q.editf(nom.FechaInicioRelLaboral, "aaaa-mm-dd"));
                        c.Append("\" ");
                    }

                    // Antigüedad is written raw when non-empty, with the accented attribute name.
                    if (nom.Antiguedad != "")
                    {
                        c.Append(" Antigüedad=\"");
                        c.Append(nom.Antiguedad);
                        c.Append("\" ");
                    }

                    //obligatorios
                    c.Append(" TipoContrato=\"");
                    c.Append(nom.TipoContrato);
                    c.Append("\" ");
                    // Any value starting with capital S is written as Sí, and anything else,
                    // including a lowercase s, as No. For example Si gives Sí and N gives No.
                    if (nom.Sindicalizado != "")
                    {
                        String w1 = "No"; ;
                        if (nom.Sindicalizado[0] == 'S') w1 = "Sí";
                        c.Append(" Sindicalizado=\"");
                        c.Append(w1);
                        c.Append("\" ");
                    }

                    if (nom.TipoJornada != "")
                    {
                        c.Append(" TipoJornada=\"");
                        c.Append(nom.TipoJornada);
                        c.Append("\" ");
                    }

                    c.Append(" TipoRegimen=\"");
                    c.Append(nom.TipoRegimen);
                    c.Append("\" ");

                    c.Append(" NumEmpleado=\"");
                    c.Append(lib_r.R.b(nom.NumEmpleado));
                    c.Append("\" ");

                    if (nom.Departamento != "")
                    {
                        c.Append(" Departamento=\"");
                        c.Append(lib_r.R.b(nom.Departamento));
                        c.Append("\" ");
                    }

                    if (nom.Puesto != "")
                    {
                        c.Append(" Puesto=\"");
                        c.Append(lib_r.R.b(nom.Puesto));
                        c.Append("\" ");
                    }

                    if (nom.RiesgoPuesto != "")
                    {
                        c.Append(" RiesgoPuesto=\"");
                        c.Append(nom.RiesgoPuesto);
                        c.Append("\" ");
                    }

                    c.Append(" PeriodicidadPago=\"");
                    c.Append(nom.PeriodicidadPago);
                    c.Append("\" ");

                    if (nom.Banco != "")
                    {
                        c.Append(" Banco=\"");
                        c.Append(nom.Banco);
                        c.Append("\" ");
                    }

                    if (nom.CuentaBancaria != "")
                    {
                        c.Append(" CuentaBancaria=\"");
                        c.Append(nom.CuentaBancaria);
                        c.Append("\" ");
                    }

                    //opcional
                    if (nom.SalarioBaseCotApor > 0)
                    {
                        // The two salary attributes are written only when positive, through
                        // decimal.ToString.
                        c.Append(" SalarioBaseCotApor=\"");
                        c.Append(nom.SalarioBaseCotApor.ToString());
                        c.Append("\" ");
                    }
                    if (nom.SalarioDiarioIntegrado > 0)
                    {
                        c.Append(" SalarioDiarioIntegrado=\"");
                        c.Append(nom.SalarioDiarioIntegrado.ToString());
                        c.Append("\" ");
                    }

                    // ClaveEntFed is written unconditionally, even when empty. It is the last
                    // attribute before Receptor's start tag closes.
                    c.Append(" ClaveEntFed=\"");
                    c.Append(nom.ClaveEntFed);
                    c.Append("\" ");

                    //nomina12:Receptor
                    c.Append(" >\n");

                    //subcontratacion
                    if (nom.subcontratacion != null)
                    {
                        // A null subcontratacion list is skipped. Each item becomes one
                        // SubContratacion child with PorcentajeTiempo edited as zz9.999.
                        foreach (ef40Comple.eSubContratacion12 z1 in nom.subcontratacion)
                        {
                            c.Append(" <nomina12:SubContratacion RfcLabora=\"");
                            c.Append(lib_r.R.b(z1.RfcLabora));
                            c.Append("\" ");

                            c.Append(" PorcentajeTiempo=\"");
                            c.Append(lib_q.Q.editn(z1.PorcentajeTiempo, "zz9.999").Trim());
                            c.Append("\" />\n");
                        }
                    }

                    c.Append("</nomina12:Receptor>\n");
                    // ***********************************************************

                    bool vHayPercep = false;
                    // vHayDatosPercepciones records whether any of the three percepcion-type lists
                    // has items. vHayPercep records whether the Percepciones wrapper was opened,
                    // so the wrapper can be closed later.
                    bool vHayDatosPercepciones = false;


                    if (nom.percepcion != null)
                    {
                        if (nom.percepcion.Count > 0)
                            vHayDatosPercepciones = true;
                    }

                    if (nom.jubilacion != null)
                    {
                        if (nom.jubilacion.Count > 0)
                            vHayDatosPercepciones = true;
                    }
                    if (nom.separacion != null)
                    {
                        if (nom.separacion.Count > 0)
                            vHayDatosPercepciones = true;
                    }


                    // The wrapper opens when any of the three totals is positive or any of the
                    // three lists has items. Because every non-empty list sets the flag, the child
                    // elements written below always land inside an open wrapper.
                    if (nom.TotalSueldos > 0 || nom.TotalSeparacionIndemnizacion > 0 ||
                        nom.TotalJubiliacionPensionRetiro > 0 || vHayDatosPercepciones)
                    {
                        //nomina12:Percepciones
                        vHayPercep = true;
                        c.Append("<nomina12:Percepciones ");

                        if (nom.TotalSueldos > 0)
                        {
                            c.Append(" TotalSueldos=\"");
                            c.Append(nom.TotalSueldos.ToString());
                            c.Append("\" ");
                        }

                        if (nom.TotalSeparacionIndemnizacion > 0)
                        {
                            c.Append(" TotalSeparacionIndemnizacion=\"");
                            c.Append(nom.TotalSeparacionIndemnizacion.ToString());
                            c.Append("\" ");
                        }

                        if (nom.TotalJubiliacionPensionRetiro > 0)
                        {
                            c.Append(" TotalJubilacionPensionRetiro=\"");
                            c.Append(nom.TotalJubiliacionPensionRetiro.ToString());
                            c.Append("\" ");
                        }

                        // TotalGravado and TotalExento are always written once the wrapper opens,
                        // zeros included.
                        c.Append(" TotalGravado=\"");
                        c.Append(nom.Perc_TotalGravado.ToString());
                        c.Append("\" ");

                        c.Append(" TotalExento=\"");
                        c.Append(nom.Perc_TotalExento.ToString());
                        c.Append("\" ");

                        //nomina12:Percepciones
                        c.Append(">\n");
                    }

                    //percepcion
                    if (nom.percepcion != null && nom.percepcion.Count > 0)
                    {
                        foreach (ef40Comple.ePercepcion12 p in nom.percepcion)
                        {
                            c.Append("<nomina12:Percepcion TipoPercepcion=\"");
                            c.Append(p.TipoPercepcion);
                            c.Append("\" Clave=\"");
                            c.Append(lib_r.R.b(p.Clave));

                            c.Append("\" Concepto=\"");
                            c.Append(lib_r.R.b(p.Concepto));

                            c.Append("\" ImporteGravado=\"");
                            c.Append(p.ImporteGravado.ToString());

                            c.Append("\" ImporteExento=\"");
                            c.Append(p.ImporteExento.ToString());
                            c.Append("\" ");

                            //asociados a la percepcion
                            if (p.acciones == null && p.horasExtra == null)
                            {
                                c.Append("/>\n");
                            }
                            else
                            {
                                c.Append(">\n");
                                //acciones
                                if (p.acciones != null)
                                {
                                    foreach (ef40Comple.eAccionesOTitulos12 a in p.acciones)
                                    {
                                        c.Append("<nomina12:AccionesOTitulos  ValorMercado=\"");
                                        c.Append(a.ValorMercado.ToString());

                                        c.Append("\" PrecioAlOtorgarse=\"");
                                        c.Append(a.PrecioAlOtorgarse.ToString());

                                        c.Append("\" />\n");
                                    }
                                }
                                //horas extra
                                if (p.horasExtra != null)
                                {
                                    foreach (ef40Comple.eHorasExtra12 h in p.horasExtra)
                                    {
                                        c.Append("<nomina12:HorasExtra Dias=\"");
                                        c.Append(lib_q.Q.editn(h.Dias, "zzzz").Trim());
                                        c.Append("\" TipoHoras=\"");
                                        c.Append(h.TipoHoras);
                                        c.Append("\" HorasExtra=\"");
                                        c.Append(lib_q.Q.editn(h.HorasExtra, "zzzz").Trim());
                                        c.Append("\" ImportePagado=\"");
                                        c.Append(h.ImportePagado.ToString());
                                        c.Append("\" />\n");
                            
                                    }
                                }


                                c.Append("</nomina12:Percepcion>\n");
                            }


                        }//percepcion
                    }



                    //jubilacion
                    if (nom.jubilacion != null && nom.jubilacion.Count > 0)
                    {
                        foreach (ef40Comple.eJubilacionPensionRetiro12 j in nom.jubilacion)
                        {
                            c.Append("<nomina12:JubilacionPensionRetiro ");

                            // The three payment attributes are each optional and written only when
                            // positive. The two ingreso attributes are always written.
                            if (j.TotalUnaExhibicion > 0)
                            {
                                c.Append(" TotalUnaExhibicion=\"");
                                c.Append(j.TotalUnaExhibicion.ToString());
                                c.Append("\" ");
                            }
                            if (j.TotalParcialidad > 0)
                            {
                                c.Append(" TotalParcialidad=\"");
                                c.Append(j.TotalParcialidad.ToString());
                                c.Append("\" ");
                            }
                            if (j.MontoDiario > 0)
                            {
                                c.Append(" MontoDiario=\"");
                                c.Append(j.MontoDiario.ToString());
                                c.Append("\" ");
                            }

                            c.Append(" IngresoAcumulable=\"");
                            c.Append(j.IngresoAcumulable.ToString());
                            c.Append("\" ");

                            c.Append(" IngresoNoAcumulable=\"");
                            c.Append(j.IngresoNoAcumulable.ToString());
                            c.Append("\" ");

                            c.Append(" />\n");

                        }//jubilacion
                    }


                    //separacion
                    if (nom.separacion != null && nom.separacion.Count > 0)
                    {
                        foreach (ef40Comple.eSeparacionIndemnizacion12 s in nom.separacion)
                        {
                            c.Append("<nomina12:SeparacionIndemnizacion ");

                            c.Append(" TotalPagado=\"");
                            c.Append(s.TotalPagado.ToString());
                            c.Append("\" ");

                            c.Append(" NumAñosServicio=\"");
                            c.Append(s.NumAnosServicio.ToString());
                            c.Append("\" ");

                            c.Append(" UltimoSueldoMensOrd=\"");
                            c.Append(s.UltimoSueldoMensOrd.ToString());
                            c.Append("\" ");

                            c.Append(" IngresoAcumulable=\"");
                            c.Append(s.IngresoAcumulable.ToString());
                            c.Append("\" ");

                            c.Append(" IngresoNoAcumulable=\"");
                            c.Append(s.IngresoNoAcumulable.ToString());
                            c.Append("\" ");

                            c.Append(" />\n");

                        }//separacion
                    }


                    // The wrapper is closed only if it was opened above, so the tags always pair.
                    if (vHayPercep)
                    {
                        c.Append("</nomina12:Percepciones>\n");
                    }

                    //deducciones
                    if (nom.deduccion != null && nom.deduccion.Count > 0)
                    {
                        ///nomina12:Deducciones
                        c.Append("<nomina12:Deducciones ");

                        // Deducciones is written only when the list has items. Both totals are
                        // optional and appear only when positive.
                        if (nom.Deduc_TotalOtrasDeducciones > 0)
                        {
                            c.Append(" TotalOtrasDeducciones=\"");
                            c.Append(nom.Deduc_TotalOtrasDeducciones.ToString());
                            c.Append("\" ");
                        }
                        if (nom.Deduc_TotalImpuestosRetenidos > 0)
                        {
                            c.Append(" TotalImpuestosRetenidos=\"");
                            c.Append(nom.Deduc_TotalImpuestosRetenidos.ToString());
                            c.Append("\" ");
                        }



                        c.Append(" >\n");

                        foreach (ef40Comple.eDeduccion12 d in nom.deduccion)
                        {
                            c.Append("<nomina12:Deduccion TipoDeduccion=\"");
                            c.Append(d.TipoDeduccion);
                            c.Append("\" Clave=\"");
                            c.Append(lib_r.R.b(d.Clave));

                            c.Append("\" Concepto=\"");
                            c.Append(lib_r.R.b(d.Concepto));

                            c.Append("\" Importe=\"");
                            c.Append(d.Importe.ToString());

                            c.Append("\" />\n");
                        }

                        c.Append("</nomina12:Deducciones>\n");
                    }

                    //nomina12:OtrosPagos


                    bool yaOtros = false;
                    //obligatorio para SCF
                    if (tipoCont == "02")
                        yaOtros = true;

                    // The OtrosPagos wrapper opens when TipoContrato is 02 or the list has items.
                    // With 02 and no items, an empty OtrosPagos element is written. The same flag
                    // closes it, so the open and close tags always pair.
                    if (nom.otrosPagos != null && nom.otrosPagos.Count > 0)
                        yaOtros = true;


                    if (yaOtros)
                        c.Append("<nomina12:OtrosPagos>\n");


                    if (nom.otrosPagos != null && nom.otrosPagos.Count > 0)
                    {
                        foreach (ef40Comple.eOtrosPagos12 o in nom.otrosPagos)
                        {
                            //OtrosPagos
                            c.Append("<nomina12:OtroPago ");
                            c.Append(" TipoOtroPago=\"");
                            c.Append(o.TipoOtroPago);

                            c.Append("\" Clave=\"");
                            c.Append(lib_r.R.b(o.Clave));

                            c.Append("\" Concepto=\"");
                            c.Append(lib_r.R.b(o.Concepto));

                            c.Append("\" Importe=\"");
                            c.Append(o.Importe.ToString());

                            // Every OtroPago is written with a start and an end tag, even when it
                            // has neither subsidio nor saldoFavor children.
                            c.Append("\" >\n");

                            if (o.subsidio != null && o.subsidio.Count > 0)
                            {
                                foreach (ef40Comple.eSubsidioAlEmpleo12 a in o.subsidio)
                                {
                                    c.Append("<nomina12:SubsidioAlEmpleo  SubsidioCausado=\"");
                                    c.Append(a.SubsidioCausado.ToString());
                                    c.Append("\" />\n");
                                }
                            }

                            if (o.saldoFavor != null && o.saldoFavor.Count > 0)
                            {
                                foreach (ef40Comple.eCompensacionSaldosAFavor12 c1 in o.saldoFavor)
                                {
                                    c.Append("<nomina12:CompensacionSaldosAFavor ");

                                    c.Append(" SaldoAFavor=\"");
                                    c.Append(c1.SaldoAFavor.ToString());
                                    c.Append("\" ");

                                    c.Append(" Año=\"");
                                    // The year is edited with zzzz and written as Año.
                                    c.Append(lib_q.Q.editn(c1.Ano, "zzzz").Trim());
                                    c.Append("\" ");


                                    c.Append(" RemanenteSalFav=\"");
                                    c.Append(c1.RemanenteSalFav.ToString());
                                    c.Append("\" ");

                                    c.Append(" />\n");
                                }
                            }


                            c.Append("</nomina12:OtroPago>\n");
                        }
                    }

                    if (yaOtros)
                        c.Append("</nomina12:OtrosPagos>\n");

                    //incapacidad
                    if (nom.incapacidades != null && nom.incapacidades.Count > 0)
                    {
                        // Incapacidades appears only when the list has items.
                        c.Append("<nomina12:Incapacidades>\n");
                        foreach (ef40Comple.eIncapacidad12 f in nom.incapacidades)
                        { 
                            c.Append("<nomina12:Incapacidad DiasIncapacidad=\"");
                            c.Append(lib_q.Q.editn(f.DiasIncapacidad, "zzzz").Trim());
                                                    
                            c.Append("\" TipoIncapacidad=\"");
                            c.Append(f.TipoIncapacidad);

                            c.Append("\" ImporteMonetario=\"");
                            c.Append(f.ImporteMonetario.ToString());

                            c.Append("\" />\n");

                        }
                        c.Append("</nomina12:Incapacidades>\n");
                    }
                    //incapacidad

                    c.Append("</nomina12:Nomina>\n");


                }//for

                // Holds the Nomina elements of every list item, one after another, ready to be
                // placed inside Complemento.
                return c.ToString();


            }//------fin gen 1.2


            /// <summary>
            /// Builds one self-closing element whose tag name is the caller's tit, appended as
            /// given. Each address field becomes an attribute only when non-empty and goes through
            /// R.b, and cp is written under the name codigoPostal.
            /// </summary>
            public static String xml_domicilio(ef40Comple.eDomicilio d1, String tit)
            {
                StringBuilder c = new StringBuilder();
                c.Append("<");
                c.Append(tit);

                if (d1.calle != "")
                {
                    c.Append(" calle=\"");
                    c.Append(lib_r.R.b(d1.calle));
                    c.Append("\"");
                }
                if (d1.noExterior != "")
                {
                    c.Append(" noExterior=\"");
                    c.Append(lib_r.R.b(d1.noExterior));
                    c.Append("\"");
                }

                if (d1.noInterior != "")
                {
                    c.Append(" noInterior=\"");
                    c.Append(lib_r.R.b(d1.noInterior));
                    c.Append("\"");
                }

                if (d1.colonia != "")
                {
                    c.Append(" colonia=\"");
                    c.Append(lib_r.R.b(d1.colonia));
                    c.Append("\"");
                }

                if (d1.localidad != "")
                {
                    c.Append(" localidad=\"");
                    c.Append(lib_r.R.b(d1.localidad));
                    c.Append("\"");
                }

                if (d1.referencia != "")
                {
                    c.Append(" referencia=\"");
                    c.Append(lib_r.R.b(d1.referencia));
                    c.Append("\"");
                }

                if (d1.municipio != "")
                {
                    c.Append(" municipio=\"");
                    c.Append(lib_r.R.b(d1.municipio));
                    c.Append("\"");
                }

                if (d1.estado != "")
                {
                    c.Append(" estado=\"");
                    c.Append(lib_r.R.b(d1.estado));
                    c.Append("\"");
                }

                if (d1.pais != "")
                {
                    c.Append(" pais=\"");
                    c.Append(lib_r.R.b(d1.pais));
                    c.Append("\"");

                }

                if (d1.cp != "")
                {
                    c.Append(" codigoPostal=\"");
                    c.Append(lib_r.R.b(d1.cp));
                    c.Append("\"");
                }


                // The element is always self-closing. With every field empty, the result is just
                // the tag name followed by " />".
                c.Append(" />\n");
                return c.ToString();
            }




        }
    }
}
