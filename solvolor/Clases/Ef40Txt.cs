/*
 * Renders a version 4.0 invoice model and its payroll records as plain multi-line text, with each
 * line built from "Label= value" pairs. The caller picks the line separator, which is passed down
 * to every helper. crea_txt_comple writes the header, issuer, receiver, related documents and
 * totals. It then appends one block per concept through crea_txtConc, then the tax totals, and
 * finally the complement block from crea_txt_general. CreatePayrollText is separate from that path
 * and formats a list of payroll records on its own. txtDom formats an address record in the same
 * style.
 */
namespace solvolor.Clases
{
    using System;
    using static solvolor.Clases.Cfdi40Models;
    using static solvolor.Clases.ef40Comple;
    using lib_q;
    using System.Collections.Generic;

    public class Ef40Txt
    {
        /// <summary>
        /// Convenience overload that uses a bare "\n" separator. Callers that need Windows line
        /// endings must call the two-argument form with "\r\n".
        /// </summary>
        public static string crea_txt_comple(eComprobante40 c1) { return crea_txt_comple(c1, "\n"); }
        public static string crea_txt_comple(eComprobante40 c1, string lf)
        {
            // A null model yields an empty string rather than an exception, so callers can append
            // the result unconditionally.
            if (c1 == null) return "";
            string txt = lf + "********************************************************************************************" + lf;
            txt += "Version= 4.0" + lf;
            // The stamp block (UUID, stamp date, certificate number, RFC and legend) appears only
            // when a UUID is present. Leaving uuid empty therefore hides all of these lines, even
            // if the other stamp fields have values.
            if (c1.uuid != "")
            {
                txt += "Folio Fiscal(UUID)= " + c1.uuid + "  FechaTimbre= " + Q.editf(c1.fecha_timbre,"aaaa-mm-dd hh:mm:ss") + lf;
                txt += "NumCertificadoPAC= " + c1.serie_sat + "  RfcPAC= " + c1.rfcPAC + lf;
                if (c1.leyendaTim != "") txt += "LeyendaTimbrado= " + c1.leyendaTim + lf;
            }
            // Serie and folio are joined with no separator, so serie "A" with folio "15" prints as
            // "Serie/Folio= A15". Both dates go through Q.editf with the same date-time pattern.
            txt += "Serie/Folio= " + c1.serie + c1.folio + "  FechaCFDI= " + Q.editf(c1.fecha, "aaaa-mm-dd hh:mm:ss") + "  TipoComprobante= " + c1.tipo + "  LugarExpedicion= " + c1.lugar_expedicion + lf;
            txt += "FormaPago= " + c1.forma_pago + " MetodoPago= " + c1.metodo_pago + "  Exportacion= " + c1.exportacion + " CondicionesPago= " + c1.cond_pago + lf;
            if (c1.confirmacion != "")
            {
                txt += "Confirmacion= " + c1.confirmacion + lf;
            }
            if(c1.num_cert != "")
            {
                txt += "NumCertCFDI= " + c1.num_cert + lf;
            }
            txt += "Moneda= " + c1.moneda + "  tipoCambio= " + c1.tipo_cambio + lf;
            txt += "Subtotal= " + c1.subtotal + "  Descuento= " + c1.descuento + " Total= " + c1.total + lf;
            // Tax totals are concatenated with the default string conversion of their fields. Any
            // rounding or formatting depends on those fields' types, not on this method.
            txt += "TotalImpuestosRetenidos=" + c1.totIMPUreten + "   TotalImpuestosTrasladados=" + c1.totIMPUtras + lf;
            txt += lf;
            txt += "Emisor= " + c1.emisor_rfc + "   regimen=" + c1.emisor_regimen + " FacAdq="+c1.emisor_facAtrAdquirente+"  Nombre=" + c1.emisor_nombre + lf;
            if (c1.dirEmisor != "") txt += "Domicilio= " + c1.dirEmisor + lf;
            txt += lf;
            txt += "Receptor= " + c1.receptor_rfc + "   " + c1.receptor_nombre + "  Uso=" + c1.receptor_usoCFDI + "  CP=" + c1.receptor_codigoPostal + " Regimen= " + c1.receptor_regimen + lf;

            // The foreign residence line is controlled by the tax ID alone. A residence value with
            // an empty receptor_numRegIdTrib is not printed.
            if (c1.receptor_numRegIdTrib != "")
            {
                txt += "Residencia=" + c1.receptor_residenciaFiscal + "  taxID= " + c1.receptor_numRegIdTrib + lf;
            }
            txt += lf;
            // A null list and an empty list are both skipped, so the "CfdiRelacionados" heading
            // appears only when at least one related UUID exists.
            if (c1.relacionados != null && c1.relacionados.Count > 0)
            {
                txt += "CfdiRelacionados" + lf;
                foreach (CfdiRelacionados40 r1 in c1.relacionados)
                {
                    txt += "Uuid=" + r1.uuidRel + "  TipoRelacion=" + r1.tipoRel + lf;
                }
            }
            // Observations are written raw, without a label, between the related documents and the
            // concept list.
            if (c1.observaciones != "") txt += c1.observaciones + lf;
            txt += lf + "Conceptos" + lf + "-----------------------------------------" + lf;

            // Each concept block ends with its own dashed separator, which is why only the heading
            // above carries one.
            foreach (Concepto40 c2 in c1.conceptos)
            {
                txt += crea_txtConc(c2, lf);
            }

            // The tax summary is printed only when at least one entry exists. Each entry prints
            // its type, base, factor, rate and amount on a single line.
            if (c1.impuestos.Count > 0)
            {
                txt += lf + lf + "Totales de Impuestos: " + lf;
                foreach (Impuestos40 ip in c1.impuestos)
                {
                    txt += "  Tipo= " + ip.tipo + "  Impuesto=" + ip.impuesto + "  Base=" + ip.baseimp + "  TipoFactor=" + ip.tipoFactor + "  TasaOCuota=" + ip.tasaOCuota + "  Importe=" + ip.importe + lf;
                }
            }
            txt += lf;
            // The complement section is always the last part of the output. It comes back empty
            // when the model has neither a complement type nor complement text.
            txt += crea_txt_general(c1, lf);
            return txt;
        }
        /// <summary>
        /// Formats one concept line group. The output has an identity line, the description,
        /// prices, then optional third-party, property account and customs lines, and ends with a
        /// dashed separator.
        /// </summary>
        public static string crea_txtConc(Concepto40 cp, string lf)
        {
            if (cp == null) return "";

            string txt = "";
            // The tab before Cantidad roughly aligns quantities across concepts. Only the quantity
            // goes through Q.dToStr; the other numeric fields use default conversion.
            txt += "Partida= " + cp.partida + "  ClaveProd= " + cp.claveProdServ + "  Um= " + cp.unidad + "  CveUm= " + cp.claveUnidad + "\tCantidad= " + Q.dToStr(cp.cantidad) + "  ObjImp= " + cp.objetoImp + lf;
            txt += cp.descripcion;
            // The identification number stays on the description line, so a description "Tornillo"
            // with noIdentificacion "T-1" prints "Tornillo Identificacion= T-1".
            if (cp.noIdentificacion != "") txt += " Identificacion= " + cp.noIdentificacion;
            txt += lf;
            txt += "ValorUnit= $" + cp.valorUnitario + "  Importe= $" + cp.importe + " Descuento=$" + cp.descuento + lf;

            // The third-party line is controlled by the RFC alone. A name or regime without an RFC
            // is not shown.
            if (cp.terceros_rfc != "")
            {
                txt += "\tTerceros  rfc=" + cp.terceros_rfc + "    " + cp.terceros_nombre + "   regimen=" + cp.terceros_regimen + "   CP=" + cp.terceros_codigoPostal + lf;
            }

            if (cp.predial != "") txt += "CuentaPredial= " + cp.predial + lf;
            if (cp.pedimento != "") txt += "Pedimento=" + cp.pedimento + lf;
            txt += lf + "-----------------------------------------" + lf;
            return txt;
        }

        /// <summary>
        /// Returns "NO HAY c1" for a null model. crea_txt_comple checks for null before calling
        /// here, so that marker only shows up when this method is called directly.
        /// </summary>
        public static string crea_txt_general(eComprobante40 c1, string lf)
        {
            if (c1 == null) return "NO HAY c1";
            string txt = "";

            // Either field alone triggers the block. With an empty tipoComple the heading reads
            // "Complemento " followed by the complement text.
            if (c1.tipoComple != "" || c1.txtComple != "")
            {
                txt += "Complemento " + c1.tipoComple + lf;
                txt += c1.txtComple + lf;
            }
            return txt;
        }

        /// <summary>
        /// An address with an empty street returns nothing, even if the colony, city or postal code
        /// are filled in.
        /// </summary>
        private static string txtDom(eDomicilio d1, string lf)
        {
            if (d1 == null) return "";
            if (d1.calle == "") return "";
            string txt = "";
            // The exterior number is printed even when empty, but the interior number is added
            // only when present.
            txt += "Calle= " + d1.calle + "  noExt=" + d1.noExterior;
            if (d1.noInterior != "") txt += "  noInt=" + d1.noInterior;
            txt += lf;
            if (d1.colonia != "") txt += "  Colonia=" + d1.colonia + lf;
            if (d1.localidad != "") txt += "  Localidad=" + d1.localidad + lf;
            if (d1.referencia != "") txt += "  Referencia=" + d1.referencia + lf;
            // Municipality, state, postal code and country always close the address on one line,
            // whatever their contents.
            txt += "  Municipio=" + d1.municipio + ", " + d1.estado + "  C.P.=" + d1.cp + "  " + d1.pais + lf;
            return txt;
        }

        /// <summary>
        /// Produces one shared "Complemento de Nomina 1.2" heading followed by a block per payroll
        /// record. A null or empty list gives an empty string, so no heading appears without
        /// records.
        /// </summary>
        public static string CreatePayrollText(List<Nomina12> nominas, string lf)
        {
            if (nominas == null) return "";
            if (nominas.Count <= 0) return "";
            string txt = "";
            txt += "Complemento de Nomina 1.2" + lf;
            foreach (Nomina12 n1 in nominas)
            {
                if (n1.clave_nomina != "") txt += "Clave_Nomina= " + n1.clave_nomina + lf;
                // Payment dates use a date-only Q.editf pattern, unlike the date-time pattern used
                // for the invoice.
                txt += "TipoNomina= " + n1.TipoNomina + "  FechaPago= " + Q.editf(n1.FechaPago, "aaaa-mm-dd") + " NumDiasPagados= " + n1.NumDiasPagados + lf;
                if (n1.EmisorCurp != "") txt += "EmisorCurp= " + n1.EmisorCurp + lf;
                txt += "RegistroPatronal= " + n1.RegistroPatronal + "  EntidadFederativa= " + n1.ClaveEntFed + "  RfcPatronOrigen= " + n1.RfcPatronOrigen + lf;
                if (n1.SNCF_OrigenRecurso != "") txt += "SNCF: OrigenRecurso=" + n1.SNCF_OrigenRecurso + "  MontoRecursoPropio= " + n1.SNCF_MontoRecursoPropio + lf;
                txt += "FechaInicioPago= " + Q.editf(n1.FechaInicialPago, "aaaa-mm-dd") + "  FechaFinalPago= " + Q.editf(n1.FechaFinalPago, "aaaa-mm-dd") + lf;
                txt += "TotalPercepciones= " + n1.TotalPercepciones + "  TotalDeducciones= " + n1.TotalDeducciones + "  TotalOtrosPagos= " + n1.TotalOtrosPagos+lf;
                txt += "NumEmpleado="+n1.NumEmpleado +", Nombre="+n1.nombre+",  CURP="+n1.CURP+",  IMSS="+n1.NumSeguridadSocial+lf;
                txt += "Depto=" + n1.Departamento + ",  Puesto=" + n1.Puesto + ", Riesgo=" + n1.RiesgoPuesto+lf;
                // The bank line appears if either the bank or the account is set. With only an
                // account, the line starts with "Banco= " followed by the account.
                if (n1.Banco != "" || n1.CuentaBancaria != "")
                {
                    txt += "Banco=" + n1.Banco + " " + n1.CuentaBancaria + lf;
                }
                txt += "Fecha Inicio Relacion=" + Q.editf(n1.FechaInicioRelLaboral, "aaaa-mm-dd") + "   Antiguedad=" + n1.Antiguedad + lf;
                txt += "TipoRegimen=" + n1.TipoRegimen + ",  TipoContrato=" + n1.TipoContrato + ",  TipoJornada=" + n1.TipoJornada+" Sindicalizado= "+n1.Sindicalizado+lf ;
                txt += "Periodicidad=" + n1.PeriodicidadPago + " SalarioBase= "+n1.SalarioBaseCotApor+", SalarioDiarioIntegrado= "+n1.SalarioDiarioIntegrado+lf;
                // Every nested collection in a payroll record is null-checked before it is
                // iterated. An absent section just produces no lines, while its header totals are
                // still printed.
                if (n1.subcontratacion != null)
                {
                    foreach (eSubContratacion12 r1 in n1.subcontratacion)
                    {
                        txt += "SubContratacion:  RfcLabora= " + r1.RfcLabora + "PorcTiempo= "+r1.PorcentajeTiempo+lf;
                    }
                }
                // The perceptions header and totals are printed even when the perception list is
                // null, so a reader always sees the three totals.
                txt += lf+"Percepciones:  TotalSueldos= " + n1.TotalSueldos + "  TotalSeparacionIndemnizacion= " + n1.TotalSeparacionIndemnizacion + "  TotalJubiliacionPensionRetiro= "+n1.TotalJubiliacionPensionRetiro+lf;
                if (n1.percepcion != null)
                {
                    foreach (ePercepcion12 r1 in n1.percepcion)
                    {
                        txt += "Percepcion " + r1.TipoPercepcion + "    " + r1.Clave + "    " + r1.Concepto + "   gravado=" + r1.ImporteGravado+"   exento="+r1.ImporteExento+lf;
                        // Share-grant and overtime details are indented under the perception they
                        // belong to, which keeps the parent-child nesting visible in the flat
                        // text.
                        if (r1.acciones != null)
                        {
                            foreach (eAccionesOTitulos12 r2 in r1.acciones)
                            {
                                txt += "   AccionesOTitulos  ValorMercado= " + r2.ValorMercado + "  PrecioAlOtorgarse= "+r2.PrecioAlOtorgarse+ lf;
                            }
                        }
                        if (r1.horasExtra != null)
                        {
                            foreach (eHorasExtra12 r2 in r1.horasExtra)
                            {
                                txt += "   Horas Extra " + r2.TipoHoras + "   dias=" + r2.Dias + "   Horas=" + r2.HorasExtra + "    Importe=" + r2.ImportePagado + lf;
                            }
                        }
                    }
                }
                if (n1.jubilacion != null)
                {
                    foreach (eJubilacionPensionRetiro12 r1 in n1.jubilacion)
                    {
                        txt += "JubilacionPensionRetiro:  TotalUnaExhibicion= " + r1.TotalUnaExhibicion + "  TotalParcialidad= "+r1.TotalParcialidad +"  MontoDiario= "+r1.MontoDiario+ "  IngresoAcumulable= "+r1.IngresoAcumulable+ "  IngresoNoAcumulable= "+r1.IngresoNoAcumulable+lf;
                    }
                }
                if (n1.separacion!= null)
                {
                    foreach (eSeparacionIndemnizacion12 r1 in n1.separacion)
                    {
                        txt += "SeparacionIndemnizacion:  TotalPagado= " + r1.TotalPagado + " NumAñosServicio= " + r1.NumAnosServicio + " UltimoSueldoMensOrd= " + r1.UltimoSueldoMensOrd + " IngresoAcumulable= " + r1.IngresoAcumulable+" IngresoNoAcumulable= "+r1.IngresoNoAcumulable+lf;
                    }
                }
                // The deductions header is unconditional, like the perceptions header, and is
                // preceded by a blank line.
                txt += lf+"Deducciones:   TotalOtrasDeducciones= " + n1.Deduc_TotalOtrasDeducciones+"   TotalImpuestosRetenidos= "+n1.Deduc_TotalImpuestosRetenidos+lf;

                if (n1.deduccion != null)
                {
                    foreach (eDeduccion12 r1 in n1.deduccion)
                    {
                        txt += "Deduccion "+r1.TipoDeduccion+ "    " + r1.Clave + "    " + r1.Concepto + "   Importe=" + r1.Importe + lf;
                    }
                }
                txt += lf;
                if (n1.otrosPagos != null)
                {
                    foreach (eOtrosPagos12 r1 in n1.otrosPagos)
                    {
                        txt += "OtroPago: "+r1.TipoOtroPago+"    " + r1.Clave + "     " + r1.Concepto + "    Importe=" + r1.Importe + lf;
                        // Employment subsidy and balance-compensation entries are indented under
                        // their own other-payment line.
                        if (r1.subsidio != null)
                        {
                            foreach (eSubsidioAlEmpleo12 r2 in r1.subsidio)
                            {
                                txt += "   SubsidioCausado:  " + r2.SubsidioCausado+lf;
                            }
                        }
                        if (r1.saldoFavor != null)
                        {
                            foreach (eCompensacionSaldosAFavor12 r2 in r1.saldoFavor)
                            {
                                txt += "   SaldoFavor:  Anio=" + r2.Ano + "  SaldoAFavor=" + r2.SaldoAFavor + "  RemanenteSalFav=" + r2.RemanenteSalFav+lf;
                            }
                        }
                    }
                    // This blank line is added only when the other-payments list is non-null.
                    // Incapacities therefore follow with or without a gap, depending on that list.
                    txt += lf;
                }

                if (n1.incapacidades != null)
                {
                    foreach (eIncapacidad12 r1 in n1.incapacidades)
                    {
                        txt += "Incapacidad " + r1.TipoIncapacidad + "   dias=" + r1.DiasIncapacidad + "    ImporteMonetario=" + r1.ImporteMonetario+lf;
                    }
                }
                // A zero or negative total to pay is omitted, so a record whose total is 0 shows
                // no "Total a Pagar" line.
                if (n1.total_a_pagar > 0) txt += "Total a Pagar= " + n1.total_a_pagar + lf;
                if (n1.email != "") txt += "Email= " + n1.email + lf;
                if (n1.obs != "") txt += n1.obs + lf;
                // The receipt legend and observations are appended raw, without labels, at the end
                // of each payroll block.
                if (n1.let_recibo != "") txt += n1.let_recibo + lf;
                // A trailing blank line separates consecutive payroll records in the output.
                txt += lf;
            }
            return txt;
        }

    }
}
