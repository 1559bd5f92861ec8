/*
 * Renders an in-memory comprobante and its attached complements as a plain-text report, one
 * labelled "Name= value" line per field, with the caller choosing the line separator.
 * crea_txt_comple is the entry point. It writes the header, issuer, receiver, related documents,
 * concepts (through crea_txtConc) and tax totals, then hands off to crea_txt_general, which
 * appends each complement through porte20txt.creaTxt, txtPago20 and the txt overloads. All members
 * are static, keep no state and return a new string, so any renderer can also be called on its own
 * and in any order. Most renderers return an empty string for a null object or an empty list, and
 * many optional fields are printed only when their string is not "", so absent complements add
 * nothing to the report.
 */
using System;
using System.Collections.Generic;

namespace sellaTimbra40.Clases
{
    /// <summary>
    /// The outer class only wraps the nested Ef40Txt, so callers reach every renderer as
    /// ef40Txt.Ef40Txt.name.
    /// </summary>
    public class ef40Txt
    {
        /// <summary>
        /// Holds all the renderers as static methods. It has no fields, so concurrent calls share
        /// nothing but the objects passed in.
        /// </summary>
        public class Ef40Txt
        {
            /// <summary>
            /// Convenience overload that renders with a bare "\n" after each line. Use the
            /// two-argument form to choose another separator, such as "\r\n".
            /// </summary>
            public static string crea_txt_comple(lib_ef40.eComprobante40 c1) { return crea_txt_comple(c1, "\n"); }
            /// <summary>
            /// Every line of the report ends with lf, including the blank separator lines, which
            /// are just lf on its own. A null c1 yields "". c1.conceptos is enumerated and
            /// c1.impuestos.Count is read without a null check, so both must be non-null lists or a
            /// NullReferenceException is thrown. Sections appear in a fixed order: stamp data,
            /// header, issuer, receiver, related CFDIs, remarks, concepts, tax totals and finally
            /// the complements from crea_txt_general.
            /// </summary>
            public static string crea_txt_comple(lib_ef40.eComprobante40 c1, string lf)
            {
                if (c1 == null) return "";
                // The report starts with lf before the asterisk rule, so when it is appended to
                // other text it begins on a fresh line.
                string txt= lf+ "********************************************************************************************"+lf;
                // The version label is a literal and is not read from c1.
                txt += "Version= 4.4" + lf;
                // The stamp block depends only on uuid differing from "". A null uuid also
                // compares unequal to "", and concatenating null adds nothing, so in that case the
                // block would print with empty values.
                if (c1.uuid != "") {
                    txt += "Folio Fiscal(UUID)= " + c1.uuid + "  FechaTimbre= " + lib_q.Q.editf(c1.fecha_timbre, "aaaa-mm-dd hh:mm:ss") + lf;
                    txt += "NumCertificadoPAC= " + c1.serie_sat + "  RfcPAC= " + c1.rfcPAC + lf;
                    // The stamp legend line is written only when leyendaTim is not empty, and it
                    // stays inside the stamp block.
                    if (c1.leyendaTim != "") txt += "LeyendaTimbrado= " + c1.leyendaTim + lf;
                    }
                // serie and folio are joined with no separator between them, so serie "A" and
                // folio "123" print as "A123".
                txt += "Serie/Folio= " + c1.serie + c1.folio + "  FechaCFDI= " + lib_q.Q.editf(c1.fecha, "aaaa-mm-dd hh:mm:ss") + "  TipoComprobante= " + c1.tipo+"  LugarExpedicion= "+c1.lugar_expedicion+ lf;
                txt += "FormaPago= " + c1.forma_pago + " MetodoPago= " + c1.metodo_pago + "  Expotacion= "+c1.exportacion+" CondicionesPago= " + c1.cond_pago + lf;
                // The confirmation line is written only when confirmacion is not empty.
                if (c1.confirmacion != "")
                {
                    txt += "Confirmacion= " + c1.confirmacion + lf;
                }
                // The certificate number line is likewise omitted when num_cert is empty.
                if (c1.num_cert != "") {
                    txt += "NumCertCFDI= " + c1.num_cert + lf;
                    }
                // Numeric values here and throughout use ToString() with no format string, so
                // their text is whatever each value's own ToString produces.
                txt += "Moneda= " + c1.moneda + "  tipoCambio= " + c1.tipo_cambio.ToString() + lf;
                txt += "Subtotal= " + c1.subtotal.ToString() + "  Descuento= " + c1.descuento.ToString()+ " Total= "+ c1.total.ToString()+lf;
                // The totals for retained and transferred taxes always print, even when they are
                // zero.
                txt += "TotalImpuestosRetenidos=" + c1.totIMPUreten.ToString() + "   TotalImpuestosTrasladados=" + c1.totIMPUtras.ToString() + lf;
                txt += lf;
                txt += "Emisor= "+c1.emisor_rfc+"   regimen="+c1.emisor_regimen+" FacAdq="+c1.emisor_facAtrAdquirente+"  Nombre="+c1.emisor_nombre + lf;
                // The address line is written only when dirEmisor is not empty. The blank line
                // after it separates the issuer from the receiver.
                if (c1.dirEmisor!="") txt += "Domicilio= " + c1.dirEmisor + lf;
                txt += lf;
                txt += "Receptor= " + c1.receptor_rfc + "   "+c1.receptor_nombre +"  Uso="+ c1.receptor_usoCFDI+"  CP="+c1.receptor_codigoPostal+ " Regimen= "+c1.receptor_regimen + lf;
                // The residence line depends on receptor_numRegIdTrib alone. When a tax ID is
                // present, the residence is printed even if it is empty, and with no tax ID the
                // residence is never shown.
                if (c1.receptor_numRegIdTrib != "")
                {
                    txt += "Residencia=" + c1.receptor_residenciaFiscal +"  taxID= "+ c1.receptor_numRegIdTrib + lf;
                }
                txt += lf;
                // The null check and the Count check together let a missing related-CFDI list and
                // an empty one both skip the heading.
                if (c1.relacionados != null && c1.relacionados.Count > 0)
                {
                    txt += "CfdiRelacionados" + lf;
                    foreach (lib_ef40.CfdiRelacionados40 rr in c1.relacionados)
                    {
                        txt += "Uuid=" + rr.uuidRel + "  TipoRelacion=" + rr.tipoRel + lf;
                    }
                }
                // observaciones is written raw, with no label, on its own line after the related
                // documents.
                if (c1.observaciones != "") txt += c1.observaciones + lf;
                // The "Conceptos" heading always prints. c1.conceptos is then enumerated with no
                // null check, and each concept adds its own block ending in a dashed rule.
                txt += lf + "Conceptos" + lf+ "-----------------------------------------" + lf;
                foreach (lib_ef40.Concepto40 cp in c1.conceptos) {
                    txt += crea_txtConc(cp, lf);
                    }
                // An empty impuestos list skips the "Totales de Impuestos" heading entirely. A
                // null list throws here, because Count is read directly.
                if (c1.impuestos.Count > 0)
                {
                    txt += lf+lf+"Totales de Impuestos: " + lf;
                    foreach (lib_ef40.Impuestos40 cp in c1.impuestos)
                    {
                        // Each tax-total entry is one line: its kind, tax, factor type, rate or
                        // quota, and amount.
                        txt += "  Tipo= " + cp.tipo + "  Impuesto=" + cp.impuesto + "  TipoFactor=" + cp.tipoFactor + "  TasaOCuota=" + cp.tasaOCuota + "  Importe=" + cp.importe.ToString()+lf;
                    }
                }
                txt += lf;
                // The complement sections always come last, after the tax totals and one blank
                // line.
                txt += crea_txt_general(c1, lf);
                return txt;
                }
            /// <summary>
            /// Renders one concept as a block. It holds an identification line, the description,
            /// the money line, an optional third-party line, one line per concept tax, optional
            /// property-account and customs-entry lines, optional educational data, and a closing
            /// dashed rule. A null cp yields "". cp.impu is enumerated without a null check, so it
            /// must be a list, even if an empty one.
            /// </summary>
            public static string crea_txtConc(lib_ef40.Concepto40 cp,string lf)
            {
                if (cp == null) return "";
                string txt = "";
                // A tab separates Cantidad from the identification fields. The quantity goes
                // through lib_q.Q.dToStr, unlike the money values, which use plain ToString.
                txt += "Partida= "+cp.partida.ToString() +"  ClaveProd= "+cp.claveProdServ+"  Um= " +cp.unidad+"  CveUm= "+cp.claveUnidad+"\tCantidad= " + lib_q.Q.dToStr(cp.cantidad)+ lf;
                // The description and the optional identification share one line, and the lf after
                // them closes it whether or not the identification was added.
                txt += cp.descripcion ;
                if(cp.noIdentificacion!="") txt+=" Identificacion= " +cp.noIdentificacion ;
                txt+= lf;
                txt += "ValorUnit= $" +cp.valorUnitario.ToString()+ "  Importe= $" +cp.importe.ToString()+" Descuento=$"+cp.descuento.ToString() + lf;
                // The third-party line is gated on terceros_rfc only. Name, regime and postal code
                // print as they are, even when empty.
                if (cp.terceros_rfc != "")
                {
                    txt += "\tTerceros  rfc="+cp.terceros_rfc +"    "+cp.terceros_nombre +"   regimen="+cp.terceros_regimen +"   CP="+cp.terceros_codigoPostal +lf;
                }
                foreach (lib_ef40.ImpuestoConcepto40 ii in cp.impu)
                {
                    // Each concept tax line is indented with a tab and ends with the amount after
                    // a dollar sign.
                    txt+= "\tImpuestos  Tipo="+ii.tipo +"  Base="+ii.baseimp.ToString()+ "  Impuesto="+ii.impuesto+"  Tfactor="+ii.tipoFactor+ " TasaOCuota="+ii.tasaOCuota +" $"+ii.importe.ToString()+lf;
                }
                if (cp.predial != "") txt += "CuentaPredial= " + cp.predial + lf;
                if (cp.pedimento != "") txt += "Pedimento=" + cp.pedimento + lf;
                // This guard repeats the checks inside txtEdu40, so the call is made only when
                // there is at least one student entry.
                if (cp.l_edu != null && cp.l_edu.Count > 0)
                {
                    txt+=txtEdu40(cp.l_edu, lf);
                }
                // The dashed rule framed by lf leaves a blank line before it, which visually
                // separates consecutive concepts.
                txt += lf + "-----------------------------------------" + lf;
                return txt;
                }
            /// <summary>
            /// Appends every complement section in a fixed order. Unlike the other renderers, a
            /// null c1 returns the literal "NO HAY c1" rather than "", although crea_txt_comple has
            /// already rejected null before calling here.
            /// </summary>
            public static string crea_txt_general(lib_ef40.eComprobante40 c1,string lf)
            {
                if (c1 == null) return "NO HAY c1";
                string texto = "";

                // The generic complement block prints when either the type or the prebuilt text is
                // present. If only txtComple is set, the header line shows "Complemento " followed
                // by an empty type.
                if (c1.tipoComple != "" || c1.txtComple!="")
                {
                    texto += "Complemento " + c1.tipoComple  + lf;
                    texto += c1.txtComple + lf;
                }
                // The carta porte value is passed straight to porte20txt.creaTxt, and whatever it
                // returns is appended unchanged.
                texto += porte20txt.creaTxt(c1.cartaPorte20, lf);
                // Only the first element of pago20 is rendered. Any later payment complements in
                // the list are not written.
                if (c1.pago20 != null && c1.pago20.Count > 0)
                {
                    pago20.Pago20 p1 = c1.pago20[0];
                    texto += txtPago20(p1, lf);
                }
                // Each of these calls binds at compile time to the txt overload whose parameter
                // type matches the field's declared type. Every overload returns "" for null, so a
                // complement that is absent contributes nothing. The order of these lines fixes
                // the order of the sections in the report.
                texto += txt(c1.leyendas, lf);
                texto += txt(c1.donat, lf);
                texto += txt(c1.implocal, lf);
                texto += txt(c1.aerolineas, lf);
                texto += txt(c1.ine, lf);
                texto += txt(c1.nominas12, lf);
                texto += txt(c1.notario, lf);
                texto += txt(c1.divisas, lf);
                texto += txt(c1.pfic, lf);
                texto += txt(c1.pagoenespecie, lf);
                texto += txt(c1.tpe, lf);
                texto += txt(c1.arte, lf);
                texto += txt(c1.destruccion, lf);
                texto += txt(c1.parciales, lf);
                texto += txt(c1.cce11, lf);
                texto += txt(c1.ecc12, lf);
                texto += txt(c1.cdc, lf);
                texto += txt(c1.renova, lf);
                texto += txt(c1.vu, lf);
                texto += txt(c1.detallista, lf);
                texto += txt(c1.valesdedespensa, lf);
                return texto;
                }
            /// <summary>
            /// Formats an address as a street line followed by optional colony, locality and
            /// reference lines and a closing municipality/state/postal-code/country line. It
            /// returns "" for a null address and also when calle is empty, so an address that has
            /// only a postal code and state prints nothing at all.
            /// </summary>
            static string txtDom(lib_complemento.eDomicilio d1,string lf)
            {
                if (d1 == null) return "";
                if (d1.calle=="") return "";
                string txt = "";
                txt += "Calle= " + d1.calle + "  noExt=" + d1.noExterior;
                // The interior number is appended to the street line before lf, so "Calle= X
                // noExt=10  noInt=B" stays on one line.
                if (d1.noInterior != "") txt += "  noInt=" + d1.noInterior;
                txt += lf;
                if (d1.colonia != "") txt += "  Colonia=" + d1.colonia + lf;
                if (d1.localidad != "") txt += "  Localidad=" + d1.localidad + lf;
                if (d1.referencia != "") txt += "  Referencia=" + d1.referencia + lf;
                // Once a street is present, the municipality line is always written, even if its
                // parts are empty.
                txt += "  Municipio=" + d1.municipio + ", " + d1.estado + "  C.P.=" + d1.cp + "  " + d1.pais + lf;
                return txt;
                }
            /// <summary>
            /// Lists the educational data of one concept under a single heading. It writes one line
            /// per student, with the fields separated by three spaces, and returns "" for a null or
            /// empty list.
            /// </summary>
            public static string txtEdu40(List<lib_ef40.Educativas40> edu,string lf)
            {
                if (edu == null) return "";
                if (!(edu.Count>0)) return "";
                string txt = "Complemento Concepto  Educativas "+lf;
                foreach (lib_ef40.Educativas40 p1 in edu) {
                    txt += "Nombre= " + p1.nombreAlumno + "   ";
                    txt += "CURP= " + p1.CURP + "   ";
                    txt += "Nivel= " + p1.nivelEducativo + "   ";
                    txt += "autRVOE= " + p1.autRVOE + "   ";
                    txt += "RFCPaga= " + p1.rfcPago +lf;
                    }
                return txt;
                }
            /// <summary>
            /// Renders one payment complement. It writes a heading, the totals from p1.tot1, and
            /// then a block per payment in p1.pagos. Each payment block holds its date, form,
            /// amount and optional bank fields, then every related document with its taxes, then
            /// the payment-level retained and transferred taxes. A null p1 yields "". tot1, pagos
            /// and every nested list are used without null checks.
            /// </summary>
            public static string txtPago20(pago20.Pago20 p1, string lf)
            {
                if (p1 == null) return "";
                string txt = "";
                txt += "Complemento de Pago 2.0" + lf+lf;
                // The totals section always prints all the retained and transferred figures, so
                // tax rates with zero amounts still appear.
                txt += "Total Retenciones:  Iva = "+p1.tot1.TotalRetencionesIVA.ToString()+ "  Isr = " + p1.tot1.TotalRetencionesISR.ToString() + "  Ieps= " + p1.tot1.TotalRetencionesIEPS.ToString() + lf;
                txt += "Iva 16    Base= " +p1.tot1.TotalTrasladosBaseIVA16.ToString() + " Impuesto= "+p1.tot1.TotalTrasladosImpuestoIVA16.ToString() + lf;
                txt += "Iva 8     Base= " +p1.tot1.TotalTrasladosBaseIVA8.ToString() + " Impuesto= " +p1.tot1.TotalTrasladosImpuestoIVA8.ToString() + lf;
                txt += "Iva Cero  Base= " +p1.tot1.TotalTrasladosBaseIVA0.ToString() + " Impuesto= "+ p1.tot1.TotalTrasladosImpuestoIVA0.ToString() + lf;
                txt += "Iva Exento Impuesto= " + p1.tot1.TotalTrasladosBaseIVAExento.ToString() + lf;
                txt += "Monto Total Pagos= "+p1.tot1.MontoTotalPagos.ToString() + lf;
                foreach (pago20.Pago p2 in p1.pagos)
                {
                    txt += "FechaPago   = " + lib_q.Q.editf(p2.FechaPago,"aaaa-mm-dd hh:mm:ss") + lf;
                    txt += "FormaDePago = " + p2.FormaDePagoP + lf;
                    txt += "Monto Pagado= " + p2.Monto.ToString() + "  Moneda= " + p2.MonedaP + lf;
                    // The exchange rate line appears only for a value above zero. Zero or negative
                    // rates are left out.
                    if (p2.TipoCambioP > 0)
                    {
                        txt += "TipoCambio  = " + p2.TipoCambioP.ToString() + lf;
                    }
                    // Each optional bank or chain field prints only when it is not "". The padding
                    // before "=" lines the values up in a column.
                    if (p2.NumOperacion != "") txt += "NumOperacion   = " + p2.NumOperacion + lf;
                    if (p2.RfcEmisorCtaOrd != "") txt += "RfcEmisorCtaOrd= " + p2.RfcEmisorCtaOrd + lf;
                    if (p2.NomBancoOrdExt != "") txt += "NomBancoOrdExt = " + p2.NomBancoOrdExt + lf;
                    if (p2.CtaOrdenante != "") txt += "CtaOrdenante   = " + p2.CtaOrdenante + lf;
                    if (p2.RfcEmisorCtaBen != "") txt += "RfcEmisorCtaBen= " + p2.RfcEmisorCtaBen + lf;
                    if (p2.CtaBeneficiario != "") txt += "CtaBeneficiario= " + p2.CtaBeneficiario + lf;
                    if (p2.TipoCadPago != "") txt += "TipoCadPago    = " + p2.TipoCadPago + lf;
                    if (p2.CertPago != "") txt += "CertPago       = " + p2.CertPago + lf;
                    if (p2.CadPago != "") txt += "CadPago        = " + p2.CadPago + lf;
                    if (p2.SelloPago != "") txt += "SelloPago      = " + p2.SelloPago + lf;
                    // Each related document is framed by blank lines, one written before its
                    // heading and one after its tax lines.
                    foreach(pago20.DocRelacionados dr in p2.dr)
                    {
                        txt += lf;
                        txt += "DoctoRelacionado" + lf;
                        txt += "IdDocumento     = " + dr.IdDocumento + lf;
                        txt += "Serie           = " + dr.Serie +"   Folio="+dr.Folio +lf;
                        txt += "Moneda          = " + dr.MonedaDR +"   Equivalencia= "+ dr.EquivalenciaDR.ToString()+ lf;
                        txt += "ObjetoImpDR     = " + dr.ObjetoImpDR +lf;
                        txt += "NumParcialidad  = " + dr.NumParcialidad.ToString()+lf;
                        txt += "ImpSaldoAnt     = " + dr.ImpSaldoAnt.ToString()+lf;
                        txt += "ImpPagado       = " + dr.ImpPagado.ToString()+lf;
                        txt += "ImpSaldoInsoluto= " + dr.ImpSaldoInsoluto.ToString() + lf;
                        // Each tax of the related document is one line with its type, tax, base,
                        // factor, rate and amount.
                        foreach (pago20.ImpuRel i2 in dr.impRel)
                        {
                            txt += "Impuesto Documento "+i2.tipo+"   "+ i2.ImpuestoDR+"   base="+i2.BaseDR.ToString()+"  "+i2.TipoFactorDR +"   "+i2.TasaOCuotaDR+"   $"+i2.ImporteDR.ToString() + lf;
                        }
                        txt += lf;
                    }
                    // Payment-level retained taxes follow all related documents of that payment,
                    // and transferred taxes come after those.
                    foreach (pago20.ImpuPagoRet i3 in p2.impuPret)
                    {
                        txt += "Impuesto Global Retenido "+ i3.ImpuestoP +"   $"+i3.ImporteP.ToString()+ lf;
                    }
                    foreach (pago20.ImpuPagoTras i4 in p2.impuPtras)
                    {
                        txt += "Impuesto Global Trasladado "+i4.ImpuestoP+"  base="+i4.BaseP.ToString()+"  "+i4.TipoFactorP+"  "+i4.TasaOCuotaP+"  $"+i4.ImporteP.ToString() + lf;
                    }
                    }
                // One trailing blank line separates the whole payment complement from the next
                // section.
                txt += lf;
                return txt;
                }
            /// <summary>
            /// Lists local taxes under one heading. An entry whose tipo is exactly "R" is labelled
            /// Retencion. Any other value, including "" or lowercase "r", is labelled Traslado. A
            /// null or empty list yields "".
            /// </summary>
            public static string txt(List<lib_complemento.eIMPLocal> imp,string lf)
            {
                if (imp == null) return "";
                if (!(imp.Count>0)) return "";
                string txt = "";
                // The assignment replaces the empty initial value, so the heading is always the
                // first line.
                txt = "Complemento de Impuestos Locales" + lf;
                foreach (lib_complemento.eIMPLocal p1 in imp) {
                    string tip = "Traslado";
                    if (p1.tipo == "R") tip = "Retencion";
                    txt += tip + "   " + p1.clave + "    tasa=" + p1.tasa.ToString() + "   importe=" + p1.importe.ToString()+lf;
                    }
                txt += lf;
                return txt;
                }
            /// <summary>
            /// Writes the TUA amount and one line per other charge. OtrosCargos is enumerated
            /// without a null check, so it must be a list.
            /// </summary>
            public static string txt(lib_complemento.Aerolineas a1, string lf)
            {
                if (a1 == null) return "";
                string txt = "";
                txt = "Complemento de Aerolineas" + lf;
                txt += "TUA= " + a1.TUA.ToString() + lf;
                foreach (lib_complemento.Aerolineas2 p2 in a1.OtrosCargos) {
                    txt += "CodigoCargo=" + p2.CodigoCargo +"    importe="+p2.Importe.ToString()+ lf;
                    }
                txt += lf;
                return txt;
                }
            /// <summary>
            /// Each legend takes three lines (fiscal provision, norm, text) plus a blank line. One
            /// more blank line closes the section.
            /// </summary>
            public static string txt(List<lib_complemento.LeyendasF> ley,string lf)
            {
                if (ley == null) return "";
                if (!(ley.Count>0)) return "";
                string txt = "";
                txt = "Complemento de Leyendas" + lf;
                foreach (lib_complemento.LeyendasF p1 in ley) {
                    txt += "Leyenda   DisposicionFiscal=" + p1.disposicionFiscal + lf;
                    txt += "          Norma= " + p1.norma + lf;
                    txt += "          texto= " + p1.textoLeyenda + lf;
                    txt += lf;
                    }
                txt += lf;
                return txt;
                }
            /// <summary>
            /// Writes the process/committee header and then one line per entity. entidades is
            /// enumerated unguarded.
            /// </summary>
            public static string txt(lib_complemento.Ine ine, string lf)
            {
                if (ine == null) return "";
                string txt = "";
                txt= "Complemento INE  version= " + ine.version + lf;
                txt += "Proceso= "+ine.proceso + "   comite=" + ine.comite + "   Conta="+ine.contaOrd.ToString() + lf;
                foreach (lib_complemento.IneEntidad i in ine.entidades)
                {
                    txt += "Estado=" + i.estado + "  ambito=" + i.ambito + "  conta1=" + i.conta1.ToString() + "   conta2=" + i.conta2.ToString() + "   conta3=" + i.conta3.ToString() + lf;
                    }
                txt += lf;
                return txt;
                }
            /// <summary>
            /// Each authorisation block ends with its own blank line. Unlike most sections, no
            /// extra blank line is added after the loop.
            /// </summary>
            public static string txt(List<lib_complemento.Donatarias> donat,string lf)
            {
                if (donat == null) return "";
                if (!(donat.Count>0)) return "";
                string txt = "";
                txt = "Complemento Donatarias" + lf;
                foreach (lib_complemento.Donatarias d in donat ){
                    txt += "Numero Autorizacion="+d.noAutorizacion + lf;
                    txt += "Fecha  Autorizacion= " + lib_q.Q.editf(d.fechaAutorizacion, "aaaa-mm-dd hh:mm:ss") + lf;
                    txt += "Leyenda = " + d.leyenda + lf;
                    txt += lf;
                    }
                return txt;
            }
            /// <summary>
            /// Renders every payroll receipt in the list one after another under a single heading,
            /// and returns "" for a null or empty list. Per receipt, it writes the header and
            /// employer data, employee data, percepciones with their nested details, retirement and
            /// severance lines, deducciones, other payments, disabilities and the optional closing
            /// fields, then a blank line. Dates here use the date-only pattern.
            /// </summary>
            public static string txt(List<lib_complemento.Nomina12> nominas, string lf)
            {
                if (nominas == null) return "";
                if (!(nominas.Count>0)) return "";
                string txt = "";
                txt = "Complemento de Nomina 1.2" + lf;
                foreach (lib_complemento.Nomina12 no in nominas) {
                    // Lines gated on "" checks, such as this one and the CURP line, disappear when
                    // their field is empty. The other lines print even with empty values.
                    if (no.clave_nomina != "") txt += "Clave_Nomina= " + no.clave_nomina + lf;
                    txt += "TipoNomina= " + no.TipoNomina + "  FechaPago= " + lib_q.Q.editf(no.FechaPago, "aaaa-mm-dd") +" NumDiasPagados= "+no.NumDiasPagados.ToString()+ lf;
                    if (no.EmisorCurp != "") txt += "EmisorCurp= " + no.EmisorCurp + lf;
                    txt += "RegistroPatronal= " + no.RegistroPatronal + "  EntidadFederativa= " + no.ClaveEntFed + "  RfcPatronOrigen= " + no.RfcPatronOrigen + lf;
                    // The SNCF line depends only on the origin of resources. The own-resources
                    // amount prints only alongside it.
                    if (no.SNCF_OrigenRecurso != "") txt += "SNCF: OrigenRecurso=" + no.SNCF_OrigenRecurso + "  MontoRecursoPropio= " + no.SNCF_MontoRecursoPropio.ToString()+ lf;
                    txt += "FechaInicioPago= " + lib_q.Q.editf(no.FechaInicialPago, "aaaa-mm-dd") + "  FechaFinalPago= " + lib_q.Q.editf(no.FechaFinalPago, "aaaa-mm-dd") + lf;
                    txt += "TotalPercepciones= " + no.TotalPercepciones.ToString() + "  TotalDeducciones= " + no.TotalDeducciones.ToString() + "  TotalOtrosPagos= " + no.TotalOtrosPagos.ToString() + lf;
                    txt += "NumEmpleado="+ no.NumEmpleado+", Nombre="+no.nombre+",  CURP="+no.CURP+",  IMSS="+no.NumSeguridadSocial+lf;
                    txt += "Depto=" + no.Departamento + ",  Puesto=" + no.Puesto + ", Riesgo=" + no.RiesgoPuesto + lf;
                    // The bank line prints when either the bank or the account is present, with
                    // the other part left blank.
                    if (no.Banco != "" || no.CuentaBancaria != "")
                    {
                        txt += "Banco=" + no.Banco + " " + no.CuentaBancaria + lf;
                    }
                    txt += "Fecha Inicio Relacion=" + lib_q.Q.editf(no.FechaInicioRelLaboral, "aaaa-mm-dd")+"   Antiguedad="+no.Antiguedad+lf;
                    txt += "TipoRegimen=" + no.TipoRegimen + ",  TipoContrato=" + no.TipoContrato + ",  TipoJornada=" + no.TipoJornada + " Sindicalizado= " + no.Sindicalizado + lf;
                    txt += "Periodicidad=" + no.PeriodicidadPago + " SalarioBase= " + no.SalarioBaseCotApor.ToString() + ", SalarioDiarioIntegrado= " + no.SalarioDiarioIntegrado.ToString()+lf;
                    // Every nested list in a receipt is null-checked, so a missing list is skipped
                    // instead of throwing.
                    if(no.subcontratacion!=null)
                    {
                        foreach (lib_complemento.eSubContratacion12 sc in no.subcontratacion)
                        {
                            // No space separates RfcLabora from the "PorcTiempo=" label on this
                            // line.
                            txt += "SubContratacion:  RfcLabora= "+sc.RfcLabora+"PorcTiempo= "+sc.PorcentajeTiempo.ToString()+lf;
                            }
                        }
                    // The Percepciones totals heading always prints, even when the percepcion list
                    // is null.
                    txt += lf + "Percepciones:  TotalSueldos= " + no.TotalSueldos.ToString() + "  TotalSeparacionIndemnizacion= " + no.TotalSeparacionIndemnizacion.ToString() + "  TotalJubiliacionPensionRetiro= " + no.TotalJubiliacionPensionRetiro.ToString() + lf;
                    if (no.percepcion != null)
                    {
                        foreach (lib_complemento.ePercepcion12 p in no.percepcion)
                        {
                            txt += "Percepcion " + p.TipoPercepcion + "    " + p.Clave + "    " + p.Concepto + "   gravado=" + p.ImporteGravado.ToString() + "   exento=" + p.ImporteExento.ToString() + lf;
                            // Share details and overtime lines are indented under the percepcion
                            // they belong to.
                            if (p.acciones != null)
                            {
                                foreach (lib_complemento.eAccionesOTitulos12 t in p.acciones)
                                {
                                    txt += "   AccionesOTitulos  ValorMercado= "+t.ValorMercado.ToString()+"  PrecioAlOtorgarse= "+t.PrecioAlOtorgarse.ToString()+ lf;
                                    }
                                }
                            if (p.horasExtra != null)
                            {
                                foreach (lib_complemento.eHorasExtra12 h in p.horasExtra)
                                {
                                    txt += "   Horas Extra " + h.TipoHoras + "   dias=" + h.Dias.ToString() + "   Horas=" + h.HorasExtra.ToString() + "    Importe=" + h.ImportePagado.ToString() + lf;
                                    }
                                }
                            }
                        }
                    if (no.jubilacion != null)
                    {
                        foreach (lib_complemento.eJubilacionPensionRetiro12 j in no.jubilacion)
                        {
                            txt += "JubilacionPensionRetiro:  TotalUnaExhibicion= " +j. TotalUnaExhibicion.ToString() + "  TotalParcialidad= " + j.TotalParcialidad.ToString() + "  MontoDiario= " + j.MontoDiario.ToString() + "  IngresoAcumulable= " + j.IngresoAcumulable.ToString() + "  IngresoNoAcumulable= " + j.IngresoNoAcumulable.ToString() + lf;
                            }
                        }
                    if (no.separacion != null)
                    {
                        foreach (lib_complemento.eSeparacionIndemnizacion12 j in no.separacion)
                        {
                            txt += "SeparacionIndemnizacion:  TotalPagado= " + j.TotalPagado.ToString() + " NumAñosServicio= " + j.NumAnosServicio.ToString() + " UltimoSueldoMensOrd= " + j.UltimoSueldoMensOrd.ToString() + " IngresoAcumulable= " + j.IngresoAcumulable.ToString() + " IngresoNoAcumulable= " + j.IngresoNoAcumulable.ToString() + lf;
                            }
                        }
                    // The deductions heading and its totals always print, even when there are no
                    // deduction entries.
                    txt += lf + "Deducciones:   TotalOtrasDeducciones= " + no.Deduc_TotalOtrasDeducciones.ToString() + "   TotalImpuestosRetenidos= " + no.Deduc_TotalImpuestosRetenidos.ToString() + lf;
                    if (no.deduccion != null) {
                        foreach (lib_complemento.eDeduccion12 d in no.deduccion)
                        {
                            txt += "Deduccion " + d.TipoDeduccion + "    " + d.Clave + "    " + d.Concepto + "   Importe=" + d.Importe.ToString() + lf;
                            }
                        }
                    txt += lf;
                    if (no.otrosPagos != null)
                    {
                        foreach (lib_complemento.eOtrosPagos12 op in no.otrosPagos)
                        {
                            txt += "OtroPago: " + op.TipoOtroPago + "    " + op.Clave + "     " + op.Concepto + "    Importe=" + op.Importe.ToString() + lf;
                            // Subsidy and balance-in-favour lines are indented under the
                            // other-payment entry that owns them.
                            if (op.subsidio != null)
                            {
                                foreach (lib_complemento.eSubsidioAlEmpleo12 s in op.subsidio)
                                {
                                    txt += "   SubsidioCausado:  "+s.SubsidioCausado.ToString()+lf;
                                    }
                                }
                            if (op.saldoFavor != null)
                            {
                                foreach (lib_complemento.eCompensacionSaldosAFavor12 s in op.saldoFavor)
                                {
                                    txt += "   SaldoFavor:  Anio="+s.Ano.ToString()+"  SaldoAFavor="+s.SaldoAFavor.ToString()+"  RemanenteSalFav="+s.RemanenteSalFav.ToString() + lf;
                                    }
                                }
                            }
                        // This blank line sits inside the null check, so it is written only when
                        // otrosPagos exists.
                        txt+=lf;
                        }
                    if (no.incapacidades != null)
                    {
                        foreach (lib_complemento.eIncapacidad12 i in no.incapacidades)
                        {
                            txt += "Incapacidad " + i.TipoIncapacidad + "   dias=" + i.DiasIncapacidad.ToString() + "    ImporteMonetario=" + i.ImporteMonetario.ToString() + lf;
                            }
                        }
                    // The total to pay is written only when it is above zero.
                    if(no.total_a_pagar>0) txt+= "Total a Pagar= "+no.total_a_pagar.ToString() + lf;
                    if (no.email != "") txt += "Email= " + no.email + lf;
                    // obs and let_recibo are written raw, without labels, each on its own line
                    // when not empty.
                    if (no.obs != "") txt += no.obs + lf;
                    if (no.let_recibo != "") txt += no.let_recibo + lf;
                    txt+= lf;
                    }
                return txt;
                }
            /// <summary>
            /// Writes the notary data, the operation data, one line per property, then the
            /// transferors and acquirers. lista_inmuebles, lista_enajenantes and lista_adquirientes
            /// are enumerated without null checks, so all three must be lists.
            /// </summary>
            public static string txt(lib_complemento.NotariosPublicos notario, string lf)
            {
                if (notario == null) return "";
                string txt = "";
                txt = "Complemento del Notario Publico:"+lf;
                // This line has no lf. The adscription on the next line continues it, so both
                // print as one line.
                txt+= "CURP: " + notario.dn_CURP+ "  Num Notaria: " + notario.dn_NumNotaria + "  Entidad Federativa:" + notario.dn_EntidadFederativa;
                txt += "  Adscripcion: " + notario.dn_Adscripcion + lf;
                txt += lf+ "Datos de la Operacion:" + lf;
                txt += "Num Instrumento Notarial: " + notario.do_NumInstrumentoNotarial;
                // The instrument date is concatenated as it is, without going through
                // lib_q.Q.editf like the other dates in this file.
                txt += "  Fecha Instrumento Notarial: " + notario.do_FechaInstNotarial +" Subtotal: "+notario.do_Subtotal.ToString()+"  IVA: " + notario.do_IVA.ToString()+" Monto: "+notario.do_MontoOperacion.ToString()+lf;
                txt += "Enajenante Copropiedad: " + notario.de_CoproSocConyugalE + "   Adquiriente Copropiedad: "+notario.da_CoproSocConyugalE+ lf;
                txt += lf + "Datos de Inmuebles" + lf;
                foreach (lib_complemento.eDescInmueble i in notario.lista_inmuebles)
                {
                    txt += "Tipo: " + i.TipoInmueble + "  Calle: " + i.Calle + "  NoExterior:" + i.NoExterior + " NoInterior:" + i.NoInterior + "  Colonia: " + i.Colonia+ "  Loc:"+i.Localidad+"  Muni:"+i.Municipio + " Edo:"+i.Estado+"  CP:"+i.CodigoPostal+"  Pais:" + i.Pais + lf;
                }
                txt += lf+ "Datos Enajenante:" + lf;
                // Transferors and acquirers share the same eAdquiriente type and the same line
                // layout. Only the heading differs.
                foreach (lib_complemento.eAdquiriente e in notario.lista_enajenantes)
                {
                    txt += "Nombre: " + e.Nombre;
                    if (e.ApellidoPaterno != "") txt += "  Ap:" + e.ApellidoPaterno;
                    if (e.ApellidoMaterno != "") txt += "  AM: " + e.ApellidoMaterno;
                    // The CURP part is added only when CURP is not empty, so a row reads "RFC:X
                    // Porc:50" when there is no CURP.
                    txt += "  RFC:"+e.RFC+ ((e.CURP != "") ? "  CURP:"+ e.CURP : "") + "  Porc:" + e.Porcentaje.ToString() + lf;
                    }
                txt += lf+ "Datos Adquirientes:" + lf;
                foreach (lib_complemento.eAdquiriente e in notario.lista_adquirientes)
                {
                    txt += "Nombre: " + e.Nombre;
                    if (e.ApellidoPaterno != "") txt += "  Ap:" + e.ApellidoPaterno;
                    if (e.ApellidoMaterno != "") txt += "  AM: " + e.ApellidoMaterno;
                    txt += "  RFC:" + e.RFC + ((e.CURP != "") ? "  CURP:" + e.CURP : "") + "  Porc:" + e.Porcentaje.ToString() + lf;
                    }

                txt += lf;
                return txt;
                }
            /// <summary>
            /// Only the operation type is written. Together with the following lf, it leaves two
            /// blank lines after it.
            /// </summary>
            public static string txt(lib_complemento.Divisas divisas, string lf)
            {
                if (divisas == null) return "";
                string txt = "";
                txt = "Complemento de Divisas" + lf;
                txt += "tipoOperacion= " + divisas.tipoOperacion + lf + lf;

                txt += lf;
                return txt;
                }
            /// <summary>
            /// Writes a fixed set of three labelled lines and a blank line for a non-null value,
            /// and "" for null.
            /// </summary>
            public static string txt(lib_complemento.PFintegranteCoordinado pfic, string lf)
            {
                if (pfic == null) return "";
                string txt = "";
                txt = "Complemento de Personas Fisicas Integrante de Coordinados" + lf;
                txt += "Clave Vehicular= " + pfic.ClaveVehicular + lf;
                txt += "Placas= " + pfic.Placa + lf;
                txt += "RFCPF= " + pfic.RFCPF + lf;
                txt += lf;
                return txt;
                }
            /// <summary>
            /// Writes the six art-piece fields on their own lines, printing each even when it is
            /// empty.
            /// </summary>
            public static string txt(lib_complemento.PagoEnEspecie pagoenespecie, string lf)
            {
                if (pagoenespecie == null) return "";
                string txt="";
                txt = "Complemento de Pago en Especie" + lf;
                txt += "Clave Pieza Arte= " + pagoenespecie.CvePIC + lf;
                txt += "Num de Folio= " + pagoenespecie.FolioSolDon + lf;
                txt += "Nombre Pieza Arte= " + pagoenespecie.PzaArtNombre + lf;
                txt += "Tecnica Pieza Arte= " + pagoenespecie.PzaArtTecn + lf;
                txt += "Anio Produccion   = " + pagoenespecie.PzaArtAProd + lf;
                txt += "Dimensiones Pieza = " + pagoenespecie.PzaArtDim + lf;
                txt += lf;
                return txt;
                }
            /// <summary>
            /// Writes the header fields and then a block per voucher concept. conceptos is
            /// enumerated without a null check.
            /// </summary>
            public static string txt(lib_complemento.ValesDeDespensa valesdedespensa, string lf)
            {
                if (valesdedespensa == null) return "";
                string txt = "";
                txt = "Complemento de Vales De Despensa" + lf;
                txt += "tipoOperacion= " + valesdedespensa.tipoOperacion + lf;
                txt += "registroPatronal= " + valesdedespensa.registroPatronal +lf;
                txt += "numeroDeCuenta= " + valesdedespensa.numeroDeCuenta +lf;
                txt += "total=" + valesdedespensa.total.ToString() + lf;
                int i = 1;
                foreach (lib_complemento.ValesDeDespensa2 vale in valesdedespensa.conceptos)
                {
                    txt += "Concepto "+i.ToString()+lf;
                    txt += "identificador= " + vale.identificador + lf;
                    // The voucher date uses plain ToString rather than lib_q.Q.editf, so its text
                    // follows that type's default formatting.
                    txt += "fecha= " + vale.fecha.ToString() + lf;
                    txt += "rfc= " + vale.rfc + lf;
                    txt += "curp =" + vale.curp + lf;
                    txt += "nombre= " + vale.nombre + lf;
                    txt += "numSeguridadSocial= " + vale.numSeguridadSocial + lf;
                    txt += "importe= " + vale.importe.ToString() + lf;
                    txt += lf;
                    }
                txt += lf;
                return txt;
                }
            /// <summary>
            /// The transit date uses the date-only pattern. All the other fields print as they are,
            /// one per line.
            /// </summary>
            public static string txt(lib_complemento.TuristaPasajeroExtranjero tpe, string lf)
            {
                if (tpe == null) return "";
                string txt = "";
                txt = "Complemento TuristaPasajeroExtranjero" + lf;
                txt += "Fecha Transito = " + lib_q.Q.editf(tpe.fechadeTransito, "aaaa-mm-dd") + lf;
                txt += "Tipo  Transito = " + tpe.tipoTransito + lf;
                txt += "Via = " + tpe.Via + lf;
                txt += "Tipo Id = " + tpe.TipoId + lf;
                txt += "Numero Id = " + tpe.NumeroId + lf;
                txt += "Nacionalidad = " + tpe.Nacionalidad + lf;
                txt += "EmpresaTransporte= " + tpe.EmpresaTransporte + lf;
                txt += "Id Transporte = " + tpe.IdTransporte + lf;
                txt += lf;
                return txt;
                }
            /// <summary>
            /// The acquisition date is written with plain ToString, while the amounts use ToString
            /// as elsewhere.
            /// </summary>
            public static string txt(lib_complemento.ObrasArteAntiguedades arte, string lf)
            {
                if (arte == null) return "";
                string txt = "";
                txt = "Complemento Obras Arte Antiguedades" + lf;
                txt += "TipoBien = " + arte.TipoBien + lf;
                txt += "OtrosTipoBien = " + arte.OtrosTipoBien + lf;
                txt += "TituloAdquirido = " + arte.TituloAdquirido + lf;
                txt += "OtrosTituloAdquirido = " + arte.OtrosTituloAdquirido + lf;
                txt += "Subtotal = " + arte.Subtotal.ToString() + lf;
                txt += "IVA = " + arte.IVA.ToString() + lf;
                txt += "Fecha Adquisicion = " + arte.FechaAdquisicion.ToString() + lf;
                txt += "CaracterísticasDeObraoPieza= " + arte.CaracterísticasDeObraoPieza + lf;
                txt += lf;
                return txt;
                }
            /// <summary>
            /// Writes the vehicle block and the customs-entry block. Every field prints even when
            /// empty, and only the entry date goes through lib_q.Q.editf.
            /// </summary>
            public static string txt(lib_complemento.CertificadoDestruccion destruccion, string lf)
            {
                if (destruccion == null) return "";
                string txt = "";
                txt = "Complemento Certificado de Destruccion de Vehiculo" + lf;
                txt += "Serie = " + destruccion.Serie + lf;
                txt += "Folio Destruccion= " + destruccion.NumFolDesVeh + lf + lf;
                txt += "Datos del Vehiculo:" + lf;
                txt += " Marca = " + destruccion.veh_Marca + lf;
                txt += " Tipo o Clase = " + destruccion.veh_TipooClase + lf;
                txt += " Año = " + destruccion.veh_Anio + lf;
                txt += " Modelo = " + destruccion.veh_Modelo + lf;
                txt += " NIV = " + destruccion.veh_NIV + lf;
                txt += " Numero Serie = " + destruccion.veh_NumSerie + lf;
                txt += " Numero Placas = " + destruccion.veh_NumPlacas + lf;
                txt += " Numero Motor = " + destruccion.veh_NumMotor + lf;
                txt += " Numero Tarj Circulacion = " + destruccion.veh_NumFolTarjCir + lf;
                txt += "Datos del Pedimento:" + lf;
                txt += " Numero Pedimento = " + destruccion.ia_NumPedImp + lf;
                txt += " Fecha  Pedimento = " + lib_q.Q.editf(destruccion.ia_Fecha, "aaaa-mm-dd") + lf;
                txt += " Aduana = " + destruccion.ia_Aduana + lf;
                txt += lf;
                return txt;
                }
            /// <summary>
            /// All property fields print unconditionally, one per line. This differs from txtDom,
            /// which drops the whole address when the street is empty.
            /// </summary>
            public static string txt(lib_complemento.ParcialesConstruccion parciales, string lf)
            {
                if (parciales == null) return "";
                string txt = "";
                txt = "Complemento de Servicios Parciales de Construccion:"+ lf;
                txt += "permiso, licencia o autorización de construcción= " + parciales.NumPerLicoAut + lf;
                txt += "Calle = " + parciales.inm_Calle + lf;
                txt += "NoExterior = " + parciales.inm_NoExterior + lf;
                txt += "NoInterior = " + parciales.inm_NoInterior + lf;
                txt += "Colonia = " + parciales.inm_Colonia + lf;
                txt += "Localidad = " + parciales.inm_Localidad + lf;
                txt += "Referencia = " + parciales.inm_Referencia + lf;
                txt += "Municipio = " + parciales.inm_Municipio + lf;
                txt += "Estado = " + parciales.inm_Estado + lf;
                txt += "CodigoPostal = " + parciales.inm_CodigoPostal + lf;
                txt += lf;
                return txt;
                }
            /// <summary>
            /// Writes the operation header, the issuer CURP and address, the receiver, owner and
            /// recipient data, then numbered goods with their optional descriptions.
            /// </summary>
            public static string txt(lib_complemento.ComercioExterior11 cce, string lf)
            {
                if (cce == null) return "";
                string txt = "";
                txt = "Complemento de Comercio Exterior 1.1" + lf;
                txt += "MotivoTraslado= " + cce.MotivoTraslado + "   ";
                txt += "TipoOperacion= " + cce.TipoOperacion + "   ";
                txt += "ClaveDePedimento= " + cce.ClaveDePedimento + lf;
                txt += "CertificadoOrigen= " + cce.CertificadoOrigen + "   ";
                txt += "NumCertificadoOrigen= " + cce.NumCertificadoOrigen + "   ";
                txt += "NumeroExportadorConfiable= " + cce.NumeroExportadorConfiable + lf;
                txt += "Incoterm= " + cce.Incoterm + "   ";
                txt += "Subdivision= " + cce.Subdivision + "   ";
                txt += "TipoCambioUSD= " + cce.TipoCambioUSD.ToString() + "   ";
                txt += "TotalUSD= " + cce.TotalUSD.ToString() + lf;
                txt += "Observaciones=" + cce.Observaciones + lf;
                //....Emisor
                txt+= "Emisor_Curp= "+cce.Emisor_Curp +lf;
                // txtDom returns "" when the address is null or has no street, so only the label
                // line above remains in that case.
                txt += txtDom(cce.Emisor_dom, lf);
                //....Receptor
                txt += "Receptor NumRegIdTrib=" + cce.Recep_NumRegIdTrib + lf;
                txt += txtDom(cce.Recep_dom, lf);
                //....Propietario
                txt += "Propietario NumRegIdTrib=" + cce.Propietario_NumRegIdTrib + "  ResidenciaFiscal= " + cce.Propietario_ResidenciaFiscal + lf;
                txt += "Destinatario NumRegIdTrib=" + cce.Dest_NumRegIdTrib + "   " + cce.Dest_Nombre + lf;
                txt += txtDom(cce.Dest_dom, lf);
                // A null goods list skips the numbered section entirely.
                if (cce.merc != null)
                {
                    int x = 0;
                    foreach (lib_complemento.ComercioExteriorMerc11 m in cce.merc)
                    {
                        // x is incremented before it is printed, so the first item is numbered 1,
                        // the second 2, and so on.
                        x++;
                        txt += "Mercancia  " + x.ToString() + lf;
                        txt += "Identificacion= " + m.NoIdentificacion + lf;
                        txt += "FraccionArancelaria= " + m.FraccionArancelaria + "   ";
                        txt += "CantidadAduana= " + m.CantidadAduana.ToString() + "   ";
                        txt += "UnidadAduana= " + m.UnidadAduana + lf;
                        txt += "ValorDolares= " + m.ValorDolares.ToString() + "   ";
                        txt += "ValorUnit= " + m.ValorUnitarioAduana.ToString() + lf;
                        // continue skips the description lines for an item whose lDesc is null,
                        // and the numbering carries on with the next item.
                        if (m.lDesc == null) continue;
                        foreach (lib_complemento.ComercioExteriorDesc11 me in m.lDesc)
                        {
                            txt += "   NumSerie= " + me.NumeroSerie + "   Marca=" + me.Marca + lf;
                            txt += "   Modelo=" + me.Modelo + "  SubModelo=" + me.SubModelo + lf;
                            }
                        }
                }
                txt += lf;
                return txt;
                }
            /// <summary>
            /// Writes the statement header and then one block per fuel concept. conceptos is
            /// enumerated unguarded.
            /// </summary>
            public static string txt(lib_complemento.EstadoDeCuentaCombustible12 ecc12, string lf)
            {
                if (ecc12 == null) return "";
                string txt = "";
                txt = "Complemento de Estado De Cuenta Combustible 1.2" + lf;
                txt += "TipoOperacion= " + ecc12.TipoOperacion + "   ";
                txt += "NumeroDeCuenta= " + ecc12.NumeroDeCuenta + "   ";
                txt += "SubTotal= " + ecc12.SubTotal.ToString() + "   ";
                txt += "Total= " + ecc12.Total.ToString() + lf;
                foreach (lib_complemento.EstadoDeCuentaCombustibleConcepto12 cc in ecc12.conceptos)
                {
                    txt += "Concepto Identificador= " + cc.Identificador + "   ";
                    txt += "Fecha= " + lib_q.Q.editf(cc.Fecha, "aaaa-mm-dd hh:mm:ss") + lf;
                    txt += "Rfc= " + cc.Rfc + "   ";
                    txt += "ClaveEstacion= " + cc.ClaveEstacion + "   ";
                    txt += "TAR= " + cc.TAR + lf;
                    txt += "NoIdentificacion= " + cc.NoIdentificacion + "   ";
                    txt += "NombreCombustible= " + cc.NombreCombustible + lf;
                    txt += "Cantidad= " + cc.Cantidad.ToString() + "   ";
                    txt += "Unidad= " + cc.Unidad + lf;
                    txt += "FolioOperacion= " + cc.FolioOperacion + lf;
                    txt += "ValorUnitario= " + cc.ValorUnitario.ToString() + "   ";
                    txt += "Importe= " + cc.Importe.ToString() + lf;
                    // The IVA and IEPS lines appear only for amounts above zero, so a concept with
                    // a zero tax amount shows neither its rate nor that tax line.
                    if (cc.iva_importe > 0)
                    {
                        txt += "IVA Tasa= " + cc.iva_tasa.ToString() + "   ";
                        txt += "Importe= " + cc.iva_importe.ToString() + lf;
                    }
                    if (cc.ieps_importe > 0)
                    {
                        txt += "IEPS Tasa= " + cc.ieps_tasa.ToString() + "   ";
                        txt += "Importe= " + cc.ieps_importe.ToString() + lf;
                    }

                    }
                txt += lf;
                return txt;
                }
            /// <summary>
            /// Follows the same layout as the fuel statement renderer above, without the TAR,
            /// identification and unit fields, and with the same rule of printing taxes only when
            /// above zero.
            /// </summary>
            public static string txt(lib_complemento.ConsumoDeCombustible cdc, string lf)
            {
                if (cdc == null) return "";
                string txt = "";
                txt = "Complemento de Consumo de Combustible" + lf;
                txt += "TipoOperacion= " + cdc.tipoOperacion + "   ";
                txt += "NumeroDeCuenta= " + cdc.numeroDeCuenta + "   ";
                txt += "SubTotal= " + cdc.subTotal.ToString() + "   ";
                txt += "Total= " + cdc.total.ToString() + lf;
                foreach (lib_complemento.ConsumoDeCombustibleConcepto cc in cdc.conceptos)
                {
                    txt += "Concepto Identificador= " + cc.identificador + "   ";
                    txt += "Fecha= " + lib_q.Q.editf(cc.fecha, "aaaa-mm-dd hh:mm:ss") + lf;
                    txt += "Rfc= " + cc.rfc + "   ";
                    txt += "ClaveEstacion= " + cc.claveEstacion + "   ";
                    txt += "NombreCombustible= " + cc.nombreCombustible + lf;
                    txt += "Cantidad= " + cc.cantidad.ToString() + "   ";
                    txt += "FolioOperacion= " + cc.folioOperacion + lf;
                    txt += "ValorUnitario= " + cc.valorUnitario.ToString() + "   ";
                    txt += "Importe= " + cc.importe.ToString() + lf;
                    if (cc.iva_importe > 0)
                    {
                        txt += "IVA Tasa= " + cc.iva_tasa.ToString() + "   ";
                        txt += "Importe= " + cc.iva_importe.ToString() + lf;
                    }
                    if (cc.ieps_importe > 0)
                    {
                        txt += "IEPS Tasa= " + cc.ieps_tasa.ToString() + "   ";
                        txt += "Importe= " + cc.ieps_importe.ToString() + lf;
                    }

                    }
                txt += lf;
                return txt;
                }
            /// <summary>
            /// Writes the decree type and then a long block per vehicle, covering the used vehicle
            /// and the new vehicle. Each block ends with one blank line, and nothing extra is added
            /// after the loop.
            /// </summary>
            public static string txt(lib_complemento.RenovacionVehiculos renova, string lf)
            {
                if (renova == null) return "";
                string txt = "";
                txt= "Complemento de Renovacion y Sustitucion de Vehiculos" + lf;
                txt += "TipoDeDecreto= " + renova.TipoDeDecreto + lf;
                foreach (lib_complemento.RenovacionVehiculos2 ren in renova.veh)
                {
                    txt += "VehEnaj= " + ren.VehEnaj + lf;
                    txt += "NumFolAvisoint= " + ren.NumFolAvisoint + lf;
                    txt += "PrecioVehUsado= " + ren.PrecioVehUsado.ToString() + lf;
                    txt += "TipoVeh= " + ren.TipoVeh + lf;
                    txt += "Marca= " + ren.Marca + lf;
                    txt += "TipooClase= " + ren.TipooClase + lf;
                    txt += "Año= " + ren.Anio + lf;
                    txt += "Modelo= " + ren.Modelo + lf;
                    txt += "NIV= " + ren.NIV + lf;
                    txt += "NumSerie= " + ren.NumSerie + lf;
                    txt += "NumPlacas= " + ren.NumPlacas + lf;
                    txt += "NumMotor= " + ren.NumMotor + lf;
                    txt += "NumFolTarjCir= " + ren.NumFolTarjCir + lf;
                    txt += "NumPedIm= " + ren.NumPedIm + lf;
                    txt += "Aduana= " + ren.Aduana + lf;
                    txt += "FechaRegulVeh= " + lib_q.Q.editf(ren.FechaRegulVeh , "aaaa-mm-dd hh:mm:ss") + lf;
                    txt += "Foliofiscal= " + ren.Foliofiscal + lf;
                    txt += "Datos de Vehiculo Nuevo:"+lf;
                    txt += "Año= " + ren.nvo_Anio + lf;
                    txt += "Modelo= " + ren.nvo_Modelo + lf;
                    txt += "NumPlacas= " + ren.nvo_NumPlacas + lf;
                    txt += "RFC Arrendadora= " + ren.nvo_RFC + lf;
                    txt += lf;
                    }
                return txt;
                }
            /// <summary>
            /// Writes a fixed header line, the order, delivery, party, currency, payment and
            /// allowance data, and then one block per line item. AI and lineas are enumerated
            /// without null checks.
            /// </summary>
            public static string txt(lib_complemento.Detallista d, string lf)
            {
                if (d == null) return "";
                string txt = "";
                txt = "Complemento Detallista"+lf;
                // This header line is a literal and does not read any field of d.
                txt += "type= SimpleInvoiceType    contentVersion=1.3.1    documentStructureVersion=AMC8.1   documentStatus=ORIGINAL   entityType=INVOICE" + lf;
                txt += "Special Instructions:  type= "+d.spInst_type+"   text="+d.spInst_texto +lf;
                txt += "Order Identification:  "+d.Order_Identification+"  date= "+lib_q.Q.editf(d.Order_Date, "aaaa-mm-dd")+lf;
                // AI is walked as string key/value pairs, writing one line per pair in the order
                // its enumerator yields them.
                foreach(KeyValuePair<string,string> kp in d.AI)
                {
                    txt += "Additional Information:  type= "+kp.Key+"  texto="+kp.Value+lf;
                    }
                txt+= "DeliveryNote:  Identification= "+d.DNote_Identification+"  date= "+ lib_q.Q.editf(d.DNote_Date, "aaaa-mm-dd") + lf;
                txt += "Buyer:   gln= " + d.buyer_gln + "  contact= "+d.buyer_contact + lf;
                txt += "Seller:  gln= " + d.seller_gln + "  Id= " + d.seller_Identification + lf;
                txt += "ShipTo:  gln= " + d.ship_gln + "  name= " + d.ship_name + "  address= " + d.ship_address + "  city=" + d.ship_city + "  Zip= " + d.ship_postalCode + lf;
                txt += "Creator: gln= " + d.creator_gln + "  Id= " + d.creator_Identification + "  name= " + d.creator_name
                    +"  address= "+d.creator_address +"  city= "+d.creator_city + "  Zip= "+d.creator_postalCode+lf;
                txt += "Customs: gln= " + d.customs_gln+lf;
                txt += "Currency: Code= " + d.currency_ISOCode + " function= " + d.currency_Function + "  rateOfChange= " + d.currency_rateOfChange.ToString()+lf;
                txt += "Paymeny Terms:  Event= " + d.term_Event + "  Type= " + d.term_Type + "  Days= " + d.term_dias.ToString()
                    +"  discountType= "+d.term_discountType +"  percentage= "+ d.term_discountPercent.ToString()+lf;
                txt += "Shipment Detail= "+d.shipmentDetail+lf;
                txt += "Allowance Charge:  Type= " + d.ACharge_Type + "  settlement= " + d.ACharge_settlement + "  Number= " + d.ACharge_Number + "  ServicesType= " + d.ACharge_Services + "  percentage= " + d.ACharge_percentage.ToString() + lf;
                txt += "AllowanceType=  "+d.allowanceType +"  ServicesType= "+d.allowanceServices +" amount= "+d.allowanceAmount.ToString()+lf;
                txt += "Invoice Total Amount= "+d.totalAmount.ToString()+lf;
                // Each line-item block ends with a blank line. Nothing is appended after the loop.
                foreach (lib_complemento.Detallista2 dd in d.lineas)
                {
                    txt += "Line Number= " + dd.number + lf;
                    txt += "ItemIdentification= " + dd.ItemIdentification + "    alt= "+dd.ItemIdentificationAlterna + lf;
                    txt += "language= " + dd.language + "   Description= " +dd.ItemDescription+ lf;
                    txt += "Quantity= " +dd.invoicedQuantity.ToString()+"   "+dd.um +lf;
                    txt += "AdditionalType= " + dd.additionalType + "  qty= " +dd.additionalQuantity.ToString() + lf;
                    txt += "Price:   gross= " + dd.grossPrice.ToString() + "  net= " +dd.netPrice.ToString() + lf;
                    txt += "AdditionalInformation= " + dd.AdditionalInformation + lf;
                    txt += "Customs:  gln= " + dd.Customs_gln + "  PartyId= " + dd.Customs_PartyId + "  Date= "+lib_q.Q.editf(dd.Customs_Date, "aaaa-mm-dd") + "  name= " + dd.Customs_name + lf;
                    txt += "Logistics:  type= " + dd.Logistics_type + "  text= " +dd.Logistics_text+ lf;
                    txt += "Pallets:  qty= " + dd.pallet_qty.ToString() + "  type= " + dd.pallet_type + "  text= " +dd.pallet_text+" MethodOfPayment= "+dd.pallet_MPayment + lf;
                    txt += "Lot:  number= " + dd.lot_Number+"  date= "+lib_q.Q.editf(dd.lot_Date, "aaaa-mm-dd") + lf;
                    txt += "Allowance Charge:  type= " + dd.ACharge_Type +" settlement= "+dd.ACharge_settlementType+ "  ServicesType= " + dd.ACharge_Services + "  percent= " + dd.ACharge_percentage.ToString() + "  amount= " +dd.ACharge_amount.ToString()+ lf;
                    txt += "Tax:  type= "+dd.tax_Type +"  reference= " +dd.tax_reference +"  category= " +dd.tax_Category +"  perc= " +dd.tax_percentage.ToString() +"  amount= " +dd.tax_amount.ToString()+ lf;
                    txt += "Line Item Amount:   Gross= " +dd.lineGrossAmount.ToString() +"  net= " +dd.lineNetAmount.ToString()+ lf;
                    txt += lf;
                    }
                return txt;
                }
            /// <summary>
            /// Writes the used-vehicle fields one per line. Unlike most renderers, it adds no
            /// trailing blank line, so the next section starts right after the customs-entry line.
            /// </summary>
            public static string txt(lib_complemento.VehiculoUsado vu,string lf)
            {
                if (vu == null) return "";
                string txt = "";
                txt = "Complemento VehiculoUsado" + lf;
                txt += "claveVehicular= " + vu.claveVehicular + lf;
                txt += "marca= " + vu.marca + lf;
                txt += "tipo= " + vu.tipo + lf;
                txt += "modelo= " + vu.modelo + lf;
                txt += "numeroMotor= "+vu.numeroMotor+lf;
                txt += "numeroSerie= " + vu.numeroSerie + lf;
                txt += "NIV= "+vu.NIV+lf;
                txt += "valor= " + vu.valor.ToString() + lf;
                txt += "montoAdquisicion= " + vu.montoAdquisicion.ToString() + lf;
                txt += "montoEnajenacion= " + vu.montoEnajenacion.ToString() + lf;
                txt += "pedimento = "+vu.pedimento+ "  "+lib_q.Q.editf(vu.pedimentoFecha, "aaaa-mm-dd") +lf;
                return txt;
                }
            }
        }
    }
