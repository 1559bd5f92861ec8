/*
 * Builds XML fragments as plain strings for several fiscal complements: payroll 1.2, notaries,
 * INE, currency exchange, airlines and fiscal legends. Each of the six genXML overloads takes its
 * model object, appends hand-written tags to a StringBuilder and returns the text; every one
 * returns "" when its argument is null. Free-text values such as names, keys, concepts and
 * addresses pass through lib_r.R.b before they go into an attribute. Codes, amounts and dates go
 * in as they are or through the Q formatting helpers. The overloads share no state, so they can be
 * called in any order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using lib_q;

namespace sellaTimbra40.Clases
{
    public partial class lib_complemento
    {

        public partial class CC
        {
            /// <summary>
            /// Writes one nomina12:Nomina element per list entry, one after another with no
            /// wrapping root. Element order inside each one is fixed: Emisor, Receptor,
            /// Percepciones with its detail, Deducciones, OtrosPagos, Incapacidades. Optional
            /// numeric attributes are left out when zero or negative, and optional text attributes
            /// are left out when the value equals "".
            /// </summary>
            public static string genXML(List<Nomina12> nominas)
            {

                // A null list and an empty list both give "", so the caller cannot tell them apart
                // from the result.
                if (nominas == null) return "";
                if (nominas.Count <= 0) return "";

                StringBuilder buff = new StringBuilder();
                // Each payroll entry is written whole before the next starts, so the fragments for
                // several entries sit side by side in one string.
                foreach (Nomina12 n in nominas)
                {
                    buff.Append("<nomina12:Nomina ");
                    buff.Append(" Version=\"1.2\" ");
                    buff.Append(" TipoNomina=\"" + n.TipoNomina + "\" ");
                    // All three payment dates go through Q.editf with the same "aaaa-mm-dd"
                    // pattern, and they are always written, with no empty check.
                    buff.Append(" FechaPago=\"" + Q.editf(n.FechaPago, "aaaa-mm-dd") + "\" ");
                    buff.Append(" FechaInicialPago=\"" + Q.editf(n.FechaInicialPago, "aaaa-mm-dd") + "\" ");
                    buff.Append(" FechaFinalPago=\"" + Q.editf(n.FechaFinalPago, "aaaa-mm-dd") + "\" ");
                    buff.Append(" NumDiasPagados=\"" + n.NumDiasPagados.ToString() + "\" ");
                    // The header totals appear only when strictly positive. For example,
                    // TotalDeducciones = 0 drops the attribute entirely instead of writing "0".
                    if (n.TotalPercepciones > 0)
                    {
                        buff.Append(" TotalPercepciones=\"" + n.TotalPercepciones.ToString() + "\" ");
                    }
                    if (n.TotalDeducciones > 0)
                    {
                        buff.Append(" TotalDeducciones=\"" + n.TotalDeducciones.ToString() + "\" ");
                    }
                    if (n.TotalOtrosPagos > 0)
                    {
                        buff.Append(" TotalOtrosPagos=\"" + n.TotalOtrosPagos.ToString() + "\" ");
                    }

                    // Closes the opening Nomina tag; the matching end tag is appended only after
                    // all child sections.
                    buff.Append(" >\n");
                    //datos del emisor
                    buff.Append("<nomina12:Emisor ");
                    // The employer attributes Curp, RegistroPatronal and RfcPatronOrigen are each
                    // optional, tested against "", and passed through lib_r.R.b when present.
                    if (n.EmisorCurp != "")
                    {
                        string tmp = lib_r.R.b(n.EmisorCurp);
                        buff.Append(" Curp=\"" + tmp + "\" ");
                    }
                    if (n.RegistroPatronal != "")
                    {
                        string tmp = lib_r.R.b(n.RegistroPatronal);
                        buff.Append(" RegistroPatronal=\"" + tmp + "\" ");
                    }
                    if (n.RfcPatronOrigen != "")
                    {
                        string tmp = lib_r.R.b(n.RfcPatronOrigen);
                        buff.Append(" RfcPatronOrigen=\"" + tmp + "\" ");
                    }

                    buff.Append(" >\n");
                    // EntidadSNCF is written when either the origin is non-empty or the
                    // own-resource amount is positive. If the origin is "" and the amount is 100,
                    // the element still appears, with OrigenRecurso="" and no amount.
                    if (n.SNCF_OrigenRecurso != "" || n.SNCF_MontoRecursoPropio > 0)
                    {
                        buff.Append("<nomina12:EntidadSNCF ");
                        buff.Append(" OrigenRecurso=\"" + n.SNCF_OrigenRecurso + "\" ");
                        // MontoRecursoPropio is written only when the origin is exactly "IM",
                        // case-sensitive; any other origin drops the amount even when it is
                        // positive.
                        if (n.SNCF_OrigenRecurso == "IM")
                        {
                            buff.Append(" MontoRecursoPropio=\"" + n.SNCF_MontoRecursoPropio + "\" ");
                        }
                        buff.Append("/>\n");
                    }

                    // EntidadSNCF sits inside Emisor, so Emisor is always written with an explicit
                    // end tag even when it has no child.
                    buff.Append("</nomina12:Emisor>\n");

                    //datos receptor
                    buff.Append("<nomina12:Receptor ");
                    {
                        // The receptor's CURP and NumEmpleado are written unconditionally; these
                        // bare braces only scope the tmp variable.
                        string tmp = lib_r.R.b(n.CURP);
                        buff.Append(" Curp=\"" + tmp + "\" ");
                    }

                    if (n.NumSeguridadSocial != "")
                    {
                        string tmp = lib_r.R.b(n.NumSeguridadSocial);
                        buff.Append(" NumSeguridadSocial=\"" + tmp + "\" ");
                    }

                    // 1 January 1900 acts as the "no date" marker; any other value is formatted
                    // and written.
                    if (n.FechaInicioRelLaboral != new DateTime(1900, 1, 1))
                    {
                        buff.Append(" FechaInicioRelLaboral=\"" + Q.editf(n.FechaInicioRelLaboral, "aaaa-mm-dd") + "\" ");
                    }

                    if (n.Antiguedad != "")
                    {
                        // The attribute name is spelled with ü while the model property is not;
                        // the value is written without passing through lib_r.R.b.
                        buff.Append(" Antigüedad=\"" + n.Antiguedad + "\" ");
                    }

                    // TipoContrato, TipoRegimen, PeriodicidadPago and ClaveEntFed are written
                    // unconditionally, even when empty.
                    buff.Append(" TipoContrato=\"" + n.TipoContrato + "\" ");

                    if (n.Sindicalizado != "")
                    {
                        string tmp = "No";
                        // Only the first character decides the value: "S" or "SI" give "Sí", while
                        // "N", "No" or a lowercase "si" all give "No".
                        if (n.Sindicalizado[0] == 'S') tmp = "Sí";
                        buff.Append(" Sindicalizado=\"" + tmp + "\" ");
                    }

                    if (n.TipoJornada != "")
                    {
                        buff.Append(" TipoJornada=\"" + n.TipoJornada + "\" ");
                    }

                    buff.Append(" TipoRegimen=\"" + n.TipoRegimen + "\" ");

                    {
                        string tmp = lib_r.R.b(n.NumEmpleado);
                        buff.Append(" NumEmpleado=\"" + tmp + "\" ");
                    }

                    if (n.Departamento != "")
                    {
                        string tmp = lib_r.R.b(n.Departamento);
                        buff.Append(" Departamento=\"" + tmp + "\" ");
                    }

                    if (n.Puesto != "")
                    {
                        string tmp = lib_r.R.b(n.Puesto);
                        buff.Append(" Puesto=\"" + tmp + "\" ");
                    }

                    if (n.RiesgoPuesto != "")
                    {
                        buff.Append(" RiesgoPuesto=\"" + n.RiesgoPuesto + "\" ");
                    }


                    buff.Append(" PeriodicidadPago=\"" + n.PeriodicidadPago + "\" ");

                    if (n.Banco != "")
                    {
                        buff.Append(" Banco=\"" + n.Banco + "\" ");
                    }

                    if (n.CuentaBancaria != "")
                    {
                        buff.Append(" CuentaBancaria=\"" + n.CuentaBancaria + "\" ");
                    }

                    // The salary attributes follow the same rule as the header totals: zero or
                    // negative means omitted.
                    if (n.SalarioBaseCotApor > 0)
                    {
                        buff.Append(" SalarioBaseCotApor=\"" + n.SalarioBaseCotApor.ToString() + "\" ");
                    }

                    if (n.SalarioDiarioIntegrado > 0)
                    {
                        buff.Append(" SalarioDiarioIntegrado=\"" + n.SalarioDiarioIntegrado.ToString() + "\" ");
                    }

                    buff.Append(" ClaveEntFed=\"" + n.ClaveEntFed + "\" ");

                    // Closes the Receptor start tag so SubContratacion children can follow before
                    // the end tag.
                    buff.Append(" >\n");

                    if (n.subcontratacion != null)
                    {
                        foreach (eSubContratacion12 e in n.subcontratacion)
                        {
                            buff.Append(" <nomina12:SubContratacion RfcLabora=\"" + lib_r.R.b(e.RfcLabora) + "\" ");
                            // The percentage is formatted through Q.editn with the "zz9.999"
                            // pattern and then trimmed of surrounding whitespace.
                            buff.Append(" PorcentajeTiempo=\"" + lib_q.Q.editn(e.PorcentajeTiempo, "zz9.999").Trim() + "\" />\n");
                        }
                    }
                    buff.Append("</nomina12:Receptor>\n");

                    //percepciones
                    bool bPercepciones = false;
                    // bPercepciones records whether the Percepciones start tag was written, so the
                    // end tag later matches it. bPercepcionDetalle is set when any of the three
                    // detail lists has entries.
                    bool bPercepcionDetalle = false;

                    #region buscando

                    // A list that is non-null but empty does not count as detail, so it cannot
                    // force the wrapper open by itself.
                    if (n.percepcion != null)
                    {
                        if (n.percepcion.Count > 0) bPercepcionDetalle = true;
                    }

                    if (n.jubilacion != null)
                    {
                        if (n.jubilacion.Count > 0) bPercepcionDetalle = true;
                    }

                    if (n.separacion != null)
                    {
                        if (n.separacion.Count > 0) bPercepcionDetalle = true;
                    }
                    #endregion
                    // The wrapper opens if any total is positive or any detail list has entries.
                    // Because any non-empty detail list forces it open, detail elements written
                    // below always land inside an open Percepciones element.
                    if (n.TotalSueldos > 0 || n.TotalSeparacionIndemnizacion > 0 || n.TotalJubiliacionPensionRetiro > 0 || bPercepcionDetalle)
                    {
                        bPercepciones = true;
                        buff.Append("<nomina12:Percepciones ");
                        // Note that TotalGravado and TotalExento below are written unconditionally
                        // once the wrapper is open, even when they are zero.
                        if (n.TotalSueldos > 0)
                            buff.Append(" TotalSueldos=\"" + n.TotalSueldos.ToString() + "\" ");

                        if (n.TotalSeparacionIndemnizacion > 0)
                        {
                            buff.Append(" TotalSeparacionIndemnizacion=\"" + n.TotalSeparacionIndemnizacion.ToString() + "\" ");
                        }
                        if (n.TotalJubiliacionPensionRetiro > 0)
                        {
                            buff.Append(" TotalJubilacionPensionRetiro=\"" + n.TotalJubiliacionPensionRetiro.ToString() + "\" ");
                        }
                        buff.Append(" TotalGravado=\"" + n.Perc_TotalGravado.ToString() + "\" ");
                        buff.Append(" TotalExento=\"" + n.Perc_TotalExento.ToString() + "\" ");
                        buff.Append(">\n");
                    }
                    //detalle percepciones
                    if ((n.percepcion != null) && (n.percepcion.Count > 0))
                    {
                        // Each Percepcion always carries its type, key, concept and both amounts;
                        // the key and concept go through lib_r.R.b.
                        foreach (ePercepcion12 p in n.percepcion)
                        {
                            {
                                buff.Append("<nomina12:Percepcion ");
                                buff.Append("TipoPercepcion=\"" + p.TipoPercepcion + "\" ");
                                {
                                    string tmp = lib_r.R.b(p.Clave);
                                    buff.Append("Clave=\"" + tmp + "\" ");
                                }
                                {
                                    string tmp = lib_r.R.b(p.Concepto);
                                    buff.Append("Concepto=\"" + tmp + "\" ");
                                }
                                buff.Append("ImporteGravado=\"" + p.ImporteGravado.ToString() + "\" ");
                                buff.Append("ImporteExento=\"" + p.ImporteExento.ToString() + "\" ");

                                #region detalle agregacion
                                // The element self-closes only when both sub-lists are null. An
                                // empty but non-null list still produces an open tag and an end
                                // tag with nothing between them.
                                if (p.acciones == null && p.horasExtra == null)
                                {
                                    buff.Append("/>\n");
                                }
                                else
                                {
                                    buff.Append(">\n");
                                    if (p.acciones != null)
                                    {
                                        foreach (eAccionesOTitulos12 g in p.acciones)
                                        {
                                            // AccionesOTitulos items are written before HorasExtra
                                            // items, and each item is self-closed.
                                            buff.Append("<nomina12:AccionesOTitulos  ValorMercado=\"" + g.ValorMercado.ToString() + "\"");
                                            buff.Append(" PrecioAlOtorgarse=\"" + g.PrecioAlOtorgarse.ToString() + "\" />\n");

                                        }
                                    }


                                    if (p.horasExtra != null)
                                    {
                                        foreach (eHorasExtra12 h in p.horasExtra)
                                        {
                                            buff.Append("<nomina12:HorasExtra ");
                                            buff.Append("Dias=\"" + h.Dias.ToString() + "\" ");
                                            buff.Append("TipoHoras=\"" + h.TipoHoras + "\" ");
                                            buff.Append("HorasExtra=\"" + h.HorasExtra.ToString() + "\" ");
                                            buff.Append("ImportePagado=\"" + h.ImportePagado.ToString() + "\" />\n");
                                        }
                                    }
                                    // End tag for the expanded form; the self-closed branch above
                                    // needs none.
                                    buff.Append("</nomina12:Percepcion>\n");

                                }
                                #endregion
                            }
                        }
                    }
                    //percepciondetalle
                    #region jubilacion
                    if ((n.jubilacion != null) && (n.jubilacion.Count > 0))
                    {
                        // Retirement entries are written after all Percepcion elements but still
                        // inside the Percepciones wrapper.
                        foreach (eJubilacionPensionRetiro12 j in n.jubilacion)
                        {
                            buff.Append("<nomina12:JubilacionPensionRetiro ");
                            // The three retirement totals are each optional and dropped when not
                            // positive, while both income amounts below are always written.
                            if (j.TotalUnaExhibicion > 0)
                            {

                                buff.Append(" TotalUnaExhibicion=\"" + j.TotalUnaExhibicion.ToString() + "\" ");
                            }

                            if (j.TotalParcialidad > 0)
                            {
                                buff.Append(" TotalParcialidad=\"" + j.TotalParcialidad.ToString() + "\" ");
                            }

                            if (j.MontoDiario > 0)
                            {
                                buff.Append(" MontoDiario=\"" + j.MontoDiario.ToString() + "\" ");
                            }

                            buff.Append(" IngresoAcumulable=\"" + j.IngresoAcumulable.ToString() + "\" ");
                            buff.Append(" IngresoNoAcumulable=\"" + j.IngresoNoAcumulable.ToString() + "\" ");

                            buff.Append(" />\n");
                        }
                    }
                    #endregion

                    #region separacion
                    // Severance entries come after retirement entries; every attribute is written
                    // unconditionally.
                    if ((n.separacion != null) && (n.separacion.Count > 0))
                    {
                        foreach (eSeparacionIndemnizacion12 s in n.separacion)
                        {
                            buff.Append("<nomina12:SeparacionIndemnizacion ");
                            buff.Append(" TotalPagado=\"" + s.TotalPagado.ToString() + "\" ");
                            // The attribute name contains ñ while the model property is spelled
                            // NumAnosServicio.
                            buff.Append(" NumAñosServicio=\"" + s.NumAnosServicio.ToString() + "\" ");
                            buff.Append(" UltimoSueldoMensOrd=\"" + s.UltimoSueldoMensOrd.ToString() + "\" ");
                            buff.Append(" IngresoAcumulable=\"" + s.IngresoAcumulable.ToString() + "\" ");
                            buff.Append(" IngresoNoAcumulable=\"" + s.IngresoNoAcumulable.ToString() + "\" ");
                            buff.Append(" />\n");
                        }
                    }
                    #endregion

                    // Closes the wrapper only if it was opened above, keeping the start and end
                    // tags paired.
                    if (bPercepciones) buff.Append("</nomina12:Percepciones>\n");

                    #region deducciones
                    // Deducciones is governed only by the detail list: positive totals with an
                    // empty or null list produce no element at all.
                    if ((n.deduccion != null) && (n.deduccion.Count > 0))
                    {
                        buff.Append("<nomina12:Deducciones ");
                        // Both deduction totals are optional and left out when not positive.
                        if ((n.Deduc_TotalOtrasDeducciones > 0))
                        {
                            buff.Append(" TotalOtrasDeducciones=\"" + n.Deduc_TotalOtrasDeducciones.ToString() + "\" ");
                        }
                        if ((n.Deduc_TotalImpuestosRetenidos > 0))
                        {
                            buff.Append(" TotalImpuestosRetenidos=\"" + n.Deduc_TotalImpuestosRetenidos.ToString() + "\" ");
                        }
                        buff.Append(" >\n");

                        // Each deduction is self-closed, and its key and concept go through
                        // lib_r.R.b.
                        foreach (eDeduccion12 d in n.deduccion)
                        {
                            buff.Append("<nomina12:Deduccion ");
                            buff.Append("TipoDeduccion=\"" + d.TipoDeduccion + "\" ");
                            {
                                string tmp = lib_r.R.b(d.Clave);
                                buff.Append("Clave=\"" + tmp + "\" ");
                            }
                            {
                                string tmp = lib_r.R.b(d.Concepto);
                                buff.Append("Concepto=\"" + tmp + "\" ");
                            }
                            buff.Append("Importe=\"" + d.Importe.ToString() + "\" ");
                            buff.Append("/>\n");
                        }
                        buff.Append("</nomina12:Deducciones>\n");
                    }
                    #endregion
                    #region otropago
                    // OtrosPagos carries no attributes and appears only when the list has at least
                    // one entry.
                    if ((n.otrosPagos != null) && (n.otrosPagos.Count > 0))
                    {
                        buff.Append("<nomina12:OtrosPagos>\n");
                        foreach (eOtrosPagos12 o in n.otrosPagos)
                        {
                            buff.Append("<nomina12:OtroPago ");

                            buff.Append(" TipoOtroPago=\"" + o.TipoOtroPago + "\" ");
                            {
                                string tmp = lib_r.R.b(o.Clave);
                                buff.Append("Clave=\"" + tmp + "\" ");
                            }
                            {
                                string tmp = lib_r.R.b(o.Concepto);
                                buff.Append("Concepto=\"" + tmp + "\" ");
                            }
                            buff.Append("Importe=\"" + o.Importe.ToString() + "\" ");
                            // OtroPago is always written with a start tag and an end tag, even
                            // when neither child list has entries.
                            buff.Append(">\n");

                            // SubsidioAlEmpleo children are written before
                            // CompensacionSaldosAFavor children, whatever order they were added to
                            // the model.
                            if ((o.subsidio != null) && (o.subsidio.Count > 0))
                            {
                                foreach (eSubsidioAlEmpleo12 e in o.subsidio)
                                {
                                    buff.Append("<nomina12:SubsidioAlEmpleo ");
                                    buff.Append(" SubsidioCausado=\"" + e.SubsidioCausado.ToString() + "\" ");
                                    buff.Append("/>\n");
                                }
                            }

                            if ((o.saldoFavor != null) && (o.saldoFavor.Count > 0))
                            {
                                foreach (eCompensacionSaldosAFavor12 c in o.saldoFavor)
                                {
                                    buff.Append("<nomina12:CompensacionSaldosAFavor ");
                                    buff.Append(" SaldoAFavor=\"" + c.SaldoAFavor.ToString() + "\" ");
                                    // The attribute is named Año, while the model property is Ano.
                                    buff.Append(" Año=\"" + c.Ano.ToString() + "\" ");
                                    buff.Append(" RemanenteSalFav=\"" + c.RemanenteSalFav.ToString() + "\" ");
                                    buff.Append(" />\n");
                                }
                            }

                            buff.Append("</nomina12:OtroPago>\n");
                        }
                        buff.Append("</nomina12:OtrosPagos>\n");
                    }
                    #endregion
                    #region incapacidad
                    // Incapacidades appears only when the list is non-empty, and each entry writes
                    // all three attributes.
                    if ((n.incapacidades != null) && (n.incapacidades.Count > 0))
                    {
                        buff.Append("<nomina12:Incapacidades>\n");
                        foreach (eIncapacidad12 i in n.incapacidades)
                        {
                            buff.Append("<nomina12:Incapacidad ");
                            buff.Append("DiasIncapacidad=\"" + i.DiasIncapacidad.ToString() + "\" ");
                            buff.Append("TipoIncapacidad=\"" + i.TipoIncapacidad + "\" ");
                            buff.Append("ImporteMonetario=\"" + i.ImporteMonetario.ToString() + "\" ");
                            buff.Append("/>\n");
                        }
                        buff.Append("</nomina12:Incapacidades>\n");
                    }
                    #endregion
                    //fin
                    buff.Append("</nomina12:Nomina>\n");
                }
                // Returns the concatenated fragments of every payroll entry in list order.
                return buff.ToString();
            }

            /// <summary>
            /// Builds the NotariosPublicos fragment in a fixed order: properties, operation data,
            /// notary, transferors, acquirers. It can return an error message instead of XML when a
            /// single-party section does not hold exactly one person.
            /// </summary>
            public static string genXML(NotariosPublicos notario)
            {
                if (notario == null) return "";

                StringBuilder buff = new StringBuilder();
                // The version is fixed at 1.0. DescInmuebles is always written even when there are
                // no properties.
                buff.Append("<notariospublicos:NotariosPublicos ");
                buff.Append(" Version=\"1.0\" >\n");

                //descripcion de Inmuebles
                buff.Append("<notariospublicos:DescInmuebles>\n");
                // Each property writes street, municipality, state, country and postal code
                // unconditionally; the other address parts appear only when not "".
                foreach (eDescInmueble i in notario.lista_inmuebles)
                {
                    buff.Append("<notariospublicos:DescInmueble ");
                    buff.Append("TipoInmueble=\"" + i.TipoInmueble + "\" ");
                    buff.Append("Calle=\"" + lib_r.R.b(i.Calle) + "\" ");
                    if (i.NoExterior != "") buff.Append("NoExterior=\"" + lib_r.R.b(i.NoExterior) + "\" ");
                    if (i.NoInterior != "") buff.Append("NoInterior=\"" + lib_r.R.b(i.NoInterior) + "\" ");
                    if (i.Colonia != "") buff.Append("Colonia=\"" + lib_r.R.b(i.Colonia) + "\" ");
                    if (i.Localidad != "") buff.Append("Localidad=\"" + lib_r.R.b(i.Localidad) + "\" ");
                    if (i.Referencia != "") buff.Append("Referencia=\"" + lib_r.R.b(i.Referencia) + "\" ");
                    buff.Append("Municipio=\"" + lib_r.R.b(i.Municipio) + "\" ");
                    buff.Append("Estado=\"" + lib_r.R.b(i.Estado) + "\" ");
                    buff.Append("Pais=\"" + lib_r.R.b(i.Pais) + "\" ");
                    buff.Append("CodigoPostal=\"" + lib_r.R.b(i.CodigoPostal) + "\" ");
                    buff.Append("/>\n");
                }
                buff.Append("</notariospublicos:DescInmuebles>\n");

                //datos de la operacion
                buff.Append("<notariospublicos:DatosOperacion ");
                // Only the instrument number goes through lib_r.R.b. The date and the three
                // amounts are concatenated directly, so their text is whatever their string
                // conversion produces.
                buff.Append("NumInstrumentoNotarial=\"" + lib_r.R.b(notario.do_NumInstrumentoNotarial) + "\" ");
                buff.Append("FechaInstNotarial=\"" + notario.do_FechaInstNotarial + "\" ");
                buff.Append("MontoOperacion=\"" + notario.do_MontoOperacion + "\" ");
                buff.Append("Subtotal=\"" + notario.do_Subtotal + "\" ");
                buff.Append("IVA=\"" + notario.do_IVA + "\" ");
                buff.Append("/>\n");

                //datos del Notario
                buff.Append("<notariospublicos:DatosNotario ");
                buff.Append("CURP=\"" + notario.dn_CURP + "\" ");
                buff.Append("NumNotaria=\"" + notario.dn_NumNotaria + "\" ");
                buff.Append("EntidadFederativa=\"" + notario.dn_EntidadFederativa + "\" ");
                // Adscripcion is the only optional notary attribute.
                if (notario.dn_Adscripcion != "")
                    buff.Append("Adscripcion=\"" + lib_r.R.b(notario.dn_Adscripcion) + "\" ");
                buff.Append("/>\n");

                //datos de los enajenantes
                buff.Append("<notariospublicos:DatosEnajenante ");
                buff.Append("CoproSocConyugalE=\"" + notario.de_CoproSocConyugalE + "\" ");
                buff.Append(">\n");
                // Exact comparison with "No": any other value, including "no" or "Si", takes the
                // co-ownership branch that lists every transferor with a Porcentaje.
                if (notario.de_CoproSocConyugalE == "No")
                {
                    // The list must hold exactly one entry. With zero or two entries the partial
                    // buffer is discarded and this message is returned in place of the XML.
                    if (notario.lista_enajenantes.Count != 1) return "Error mas de un Enajenante con NO ";

                    // The element type is eAdquiriente, the same type used for acquirers, so both
                    // sections write the same fields.
                    eAdquiriente n = notario.lista_enajenantes[0];

                    buff.Append("<notariospublicos:DatosUnEnajenante ");
                    buff.Append("Nombre=\"" + lib_r.R.b(n.Nombre) + "\" ");
                    if (n.ApellidoPaterno != "")
                        buff.Append("ApellidoPaterno=\"" + lib_r.R.b(n.ApellidoPaterno) + "\" ");
                    if (n.ApellidoMaterno != "")
                        buff.Append("ApellidoMaterno=\"" + lib_r.R.b(n.ApellidoMaterno) + "\" ");
                    buff.Append("RFC=\"" + lib_r.R.b(n.RFC) + "\" ");
                    if (n.CURP != "") buff.Append("CURP=\"" + lib_r.R.b(n.CURP) + "\" ");
                    buff.Append("/>\n");

                }
                else
                {
                    // In the co-ownership form every entry is written, and an empty list yields an
                    // empty wrapper.
                    buff.Append("<notariospublicos:DatosEnajenantesCopSC>\n");
                    foreach (eAdquiriente n in notario.lista_enajenantes)
                    {
                        buff.Append("<notariospublicos:DatosEnajenanteCopSC ");
                        buff.Append("Nombre=\"" + lib_r.R.b(n.Nombre) + "\" ");
                        if (n.ApellidoPaterno != "")
                            buff.Append("ApellidoPaterno=\"" + lib_r.R.b(n.ApellidoPaterno) + "\" ");
                        if (n.ApellidoMaterno != "")
                            buff.Append("ApellidoMaterno=\"" + lib_r.R.b(n.ApellidoMaterno) + "\" ");
                        buff.Append("RFC=\"" + lib_r.R.b(n.RFC) + "\" ");
                        if (n.CURP != "") buff.Append("CURP=\"" + lib_r.R.b(n.CURP) + "\" ");
                        // Porcentaje is written only in the co-ownership forms, never in the
                        // single-party element.
                        buff.Append("Porcentaje=\"" + n.Porcentaje + "\" ");
                        buff.Append("/>\n");


                    }
                    buff.Append("</notariospublicos:DatosEnajenantesCopSC>\n");
                }
                buff.Append("</notariospublicos:DatosEnajenante>\n");

                //datos del Adquiriente
                buff.Append("<notariospublicos:DatosAdquiriente ");
                buff.Append("CoproSocConyugalE=\"" + notario.da_CoproSocConyugalE + "\" ");
                buff.Append(">\n");
                // Same rule as for transferors, now tested against da_CoproSocConyugalE and the
                // acquirer list.
                if (notario.da_CoproSocConyugalE == "No")
                {
                    // As with transferors, a count other than one abandons the XML and returns
                    // this message instead.
                    if (notario.lista_adquirientes.Count != 1) return "Error mas de un Adquiriente con NO ";

                    eAdquiriente n = notario.lista_adquirientes[0];

                    buff.Append("<notariospublicos:DatosUnAdquiriente ");
                    buff.Append("Nombre=\"" + lib_r.R.b(n.Nombre) + "\" ");
                    if (n.ApellidoPaterno != "")
                        buff.Append("ApellidoPaterno=\"" + lib_r.R.b(n.ApellidoPaterno) + "\" ");
                    if (n.ApellidoMaterno != "")
                        buff.Append("ApellidoMaterno=\"" + lib_r.R.b(n.ApellidoMaterno) + "\" ");
                    buff.Append("RFC=\"" + lib_r.R.b(n.RFC) + "\" ");
                    if (n.CURP != "") buff.Append("CURP=\"" + lib_r.R.b(n.CURP) + "\" ");
                    buff.Append("/>\n");

                }
                else
                {
                    buff.Append("<notariospublicos:DatosAdquirientesCopSC>\n");
                    foreach (eAdquiriente n in notario.lista_adquirientes)
                    {
                        buff.Append("<notariospublicos:DatosAdquirienteCopSC ");
                        buff.Append("Nombre=\"" + lib_r.R.b(n.Nombre) + "\" ");
                        if (n.ApellidoPaterno != "")
                            buff.Append("ApellidoPaterno=\"" + lib_r.R.b(n.ApellidoPaterno) + "\" ");
                        if (n.ApellidoMaterno != "")
                            buff.Append("ApellidoMaterno=\"" + lib_r.R.b(n.ApellidoMaterno) + "\" ");
                        buff.Append("RFC=\"" + lib_r.R.b(n.RFC) + "\" ");
                        if (n.CURP != "") buff.Append("CURP=\"" + lib_r.R.b(n.CURP) + "\" ");
                        buff.Append("Porcentaje=\"" + n.Porcentaje + "\" ");
                        buff.Append("/>\n");


                    }
                    buff.Append("</notariospublicos:DatosAdquirientesCopSC>\n");
                }
                // Both end tags are written only on the paths that did not return an error
                // message.
                buff.Append("</notariospublicos:DatosAdquiriente>\n");
                buff.Append("</notariospublicos:NotariosPublicos>\n");

                return buff.ToString();
            }

            /// <summary>
            /// Builds the INE fragment. Lowercase codes for process, committee and scope are mapped
            /// to their display labels, and unknown values pass through unchanged.
            /// </summary>
            public static string genXML(Ine ine)
            {
                if (ine == null) return "";
                StringBuilder buff = new StringBuilder();
                string tmp = "";
                // The version comes from the model rather than a constant, unlike the other
                // overloads.
                buff.Append("<ine:INE  Version=\"" + ine.version + "\" ");

                buff.Append("TipoProceso=\"");
                tmp = "";
                // For example, "campana" becomes "Campaña", while "Campaña" or "Ordinario" is
                // written as given because it matches no case. TipoProceso is always written.
                switch (ine.proceso)
                {
                    case "ordinario":
                        tmp = "Ordinario";
                        break;
                    case "precampana":
                        tmp = "Precampaña";
                        break;
                    case "campana":
                        tmp = "Campaña";
                        break;
                    default:
                        tmp = ine.proceso;
                        break;
                }

                buff.Append(tmp);
                buff.Append("\" ");

                // TipoComite is left out when the committee is "". Otherwise "nacional", "estatal"
                // and "directivo" map to their labels and anything else is copied.
                if (ine.comite != "")
                {
                    tmp = "";
                    switch (ine.comite)
                    {
                        case "nacional":
                            tmp = "Ejecutivo Nacional";
                            break;
                        case "estatal":
                            tmp = "Ejecutivo Estatal";
                            break;
                        case "directivo":
                            tmp = "Directivo Estatal";
                            break;
                        default:
                            tmp = ine.comite;
                            break;
                    }

                    buff.Append("TipoComite=\"" + tmp + "\" ");
                }

                // Zero means no accounting id, so the attribute is left out.
                if (ine.contaOrd != 0)
                    buff.Append("IdContabilidad=\"" + ine.contaOrd.ToString() + "\" ");

                buff.Append(">\n");

                // One Entidad per entry. Each Ambito case assigns tmp, so the value left over from
                // the committee switch is never written here.
                foreach (IneEntidad e in ine.entidades)
                {
                    buff.Append("<ine:Entidad ClaveEntidad=\"" + e.estado + "\" ");
                    // An empty scope drops the Ambito attribute; "local" and "federal" are
                    // capitalised and other values are copied.
                    if (e.ambito != "")
                    {
                        switch (e.ambito)
                        {
                            case "local":
                                tmp = "Local";
                                break;
                            case "federal":
                                tmp = "Federal";
                                break;
                            default:
                                tmp = e.ambito;
                                break;
                        }
                        buff.Append("Ambito=\"" + tmp + "\" ");
                    }
                    buff.Append(" >\n");
                    // Each entity has up to three accounting ids in fixed fields. Each non-zero
                    // one becomes its own Contabilidad element, in the order conta1, conta2,
                    // conta3.
                    if (e.conta1 != 0)
                    {
                        buff.Append("<ine:Contabilidad IdContabilidad=\"" + e.conta1.ToString() + "\" />\n");
                    }
                    if (e.conta2 != 0)
                    {
                        buff.Append("<ine:Contabilidad IdContabilidad=\"" + e.conta2.ToString() + "\" />\n");
                    }
                    if (e.conta3 != 0)
                    {
                        buff.Append("<ine:Contabilidad IdContabilidad=\"" + e.conta3.ToString() + "\" />\n");
                    }
                    buff.Append("</ine:Entidad>\n");

                }

                // An INE with no entities still gets a start tag and an end tag.
                buff.Append("</ine:INE>\n");

                return buff.ToString();
            }

            /// <summary>
            /// Writes a single self-closed Divisas element with the fixed version 1.0 and the
            /// operation type taken as given.
            /// </summary>
            public static string genXML(Divisas divisas)
            {
                if (divisas == null) return "";
                StringBuilder buff = new StringBuilder();
                buff.Append("<divisas:Divisas  version=\"1.0\" ");
                buff.Append("tipoOperacion=\"" + divisas.tipoOperacion + "\" ");
                buff.Append("/>\n");
                return buff.ToString();

            }

            /// <summary>
            /// Builds the airline fragment. TotalCargos is computed here from the charges rather
            /// than read from the model.
            /// </summary>
            public static string genXML(Aerolineas aerolineas)
            {
                if (aerolineas == null) return "";
                StringBuilder buff = new StringBuilder();
                buff.Append("<aerolineas:Aerolineas Version=\"1.0\" ");
                buff.Append("TUA=\"" + aerolineas.TUA.ToString() + "\" ");
                buff.Append(">\n");
                // First pass: sum the charge amounts. For example, charges of 100.50 and 20 give
                // TotalCargos="120.50".
                decimal importeTotalOtrosCargos = 0;
                foreach (Aerolineas2 e in aerolineas.OtrosCargos)
                {
                    importeTotalOtrosCargos += e.Importe;
                }

                // OtrosCargos is always written; with no charges it carries TotalCargos="0" and
                // has no Cargo children.
                buff.Append("<aerolineas:OtrosCargos  TotalCargos=\"" + importeTotalOtrosCargos.ToString() + "\" >\n");

                // Second pass over the same list writes one Cargo per entry, so the total always
                // matches the listed amounts.
                foreach (Aerolineas2 e in aerolineas.OtrosCargos)
                {
                    buff.Append("<aerolineas:Cargo  CodigoCargo=\"" + e.CodigoCargo + "\" Importe=\"" + e.Importe.ToString() + "\" />\n");
                }
                buff.Append("</aerolineas:OtrosCargos>\n");
                buff.Append("</aerolineas:Aerolineas>\n");
                return buff.ToString();
            }

            /// <summary>
            /// Builds the LeyendasFiscales fragment, one Leyenda per list entry in list order.
            /// </summary>
            public static string genXML(List<LeyendasF> leyendas)
            {
                if (leyendas == null) return "";
                // As with payroll, a null list and an empty list both give "", so no empty wrapper
                // element is produced.
                if (leyendas.Count <= 0) return "";

                StringBuilder buff = new StringBuilder();
                // The fiscal provision and the standard attributes are written for each legend
                // without an empty check.
                buff.Append("<leyendasFisc:LeyendasFiscales version=\"1.0\" >\n");
                foreach (LeyendasF e in leyendas)
                {
                    buff.Append("<leyendasFisc:Leyenda  disposicionFiscal=\"" + e.disposicionFiscal + "\" ");
                    buff.Append("norma=\"" + e.norma + "\" ");
                    // The legend text passes through lib_r.R.b like the name and address fields
                    // elsewhere.
                    buff.Append("textoLeyenda=\"" + lib_r.R.b(e.textoLeyenda) + "\" />\n");
                }
                buff.Append("</leyendasFisc:LeyendasFiscales>\n");

                // The wrapper's end tag is appended only after every legend has been written.
                return buff.ToString();
            }

        }
    }
}
