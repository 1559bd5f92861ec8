/*
 * Builds XML fragments, as plain strings, for three CFDI complements: a fuel-consumption
 * complement at version 1.0, a fuel account statement at version 1.1, and one or more payroll
 * Nomina 1.1 nodes. The three genXML overloads of the nested CC class share no state. Each takes
 * its data object and returns an empty string when there is nothing to write; otherwise it appends
 * elements and attributes to a StringBuilder in a fixed order, adding optional attributes and
 * child groups only when their values are non-empty or positive. The two fuel overloads also check
 * each concept's tax rates and return a Spanish message instead of XML when a rate exceeds 1. None
 * of the fragments declares its namespace prefix, so the text only forms valid XML inside a
 * document that does.
 */
using lib_r;
using lib_q;

namespace sellaTimbra40.Clases
{
    // Complementos V1.1 Nomina,ECC,CC
    public partial class lib_complemento
    {
        // --------------------------------------------
        // CC Consumo de Combustibles
        // --------------------------------------------
        public partial class CC
        {
            /// <summary>
            /// Returns the consumodecombustibles element for cdc, with its concepts in list order,
            /// or an empty string when cdc is null or has no concepts. cdc.conceptos itself must
            /// not be null, because its Count is read right after the null check on cdc.
            /// </summary>
            public static string genXML(lib_complemento.ConsumoDeCombustible cdc)
            {
                if (cdc == null) return "";
                else
                if (!(cdc.conceptos.Count > 0)) return "";
                else
                {
                    // Header attributes come first. version and tipoOperacion are fixed literals,
                    // while numeroDeCuenta, subTotal and total come from cdc; the totals are
                    // written with their default ToString and are not recomputed from the
                    // concepts.
                    System.Text.StringBuilder str =
                    new System.Text.StringBuilder();
                    str.Append("<consumodecombustibles:ConsumoDeCombustibles ");
                    str.Append(" version=\"1.0\"  tipoOperacion=\"monedero electrónico\" ");
                    str.Append("numeroDeCuenta=\"");
                    str.Append(cdc.numeroDeCuenta);
                    str.Append("\" ");
                    str.Append("subTotal=\"");
                    str.Append(cdc.subTotal.ToString());
                    str.Append("\" ");
                    str.Append("total=\"");
                    str.Append(cdc.total.ToString());
                    str.Append("\" ");
                    str.Append(" >\n");
                    // Concepts are wrapped in a single Conceptos element and written in the order
                    // of cdc.conceptos.
                    str.Append("<consumodecombustibles:Conceptos>\n");
                    foreach (lib_complemento.ConsumoDeCombustibleConcepto c in cdc.conceptos)
                    {
                        // Rates are checked per concept just before that concept is written. A
                        // rate above 1 in a later concept therefore discards the text already
                        // built for earlier ones and returns only the message. For example, an
                        // iva_tasa of 0.16 passes, while 16 returns the IVA message; IVA is tested
                        // before IEPS.
                        if (c.iva_tasa > 1) return "Tasa de IVA va de 0 a 1 ";
                        if (c.ieps_tasa > 1) return "Tasa de IEPS va de 0 a 1";
                        str.Append("<consumodecombustibles:ConceptoConsumoDeCombustibles ");
                        str.Append("identificador=\"");
                        // identificador, claveEstacion and nombreCombustible pass through R.b
                        // before being written, while rfc and folioOperacion are appended
                        // unchanged.
                        str.Append(R.b(c.identificador));
                        str.Append("\" ");
                        str.Append("fecha=\"");
                        // fecha goes through R.fecha_gmt, whereas the account-statement overload
                        // below uses R.fecha_xml for its Fecha.
                        str.Append(R.fecha_gmt(c.fecha)); // gmt
                        str.Append("\" ");
                        // rfc and nombreCombustible are optional, and an empty string leaves the
                        // attribute out entirely. A null value is not equal to "" and so still
                        // writes the attribute, with nothing between the quotes, since appending a
                        // null string adds no text.
                        if (c.rfc != "")
                        {
                            str.Append("rfc=\"");
                            str.Append(c.rfc);
                            str.Append("\" ");
                        }
                        str.Append("claveEstacion=\"");
                        str.Append(R.b(c.claveEstacion));
                        str.Append("\" ");
                        str.Append("cantidad=\"");
                        str.Append(c.cantidad.ToString());
                        str.Append("\" ");
                        if (c.nombreCombustible != "")
                        {
                            str.Append("nombreCombustible=\"");
                            str.Append(R.b(c.nombreCombustible));
                            str.Append("\" ");
                        }
                        str.Append("folioOperacion=\"");
                        str.Append(c.folioOperacion);
                        str.Append("\" ");
                        str.Append("valorUnitario=\"");
                        str.Append(c.valorUnitario.ToString());
                        str.Append("\" ");
                        str.Append("importe=\"");
                        str.Append(c.importe.ToString());
                        str.Append("\" ");
                        str.Append(" >\n");
                        // The Determinados group is written only when at least one tax amount is
                        // positive, and each Determinado only for its own positive amount; the
                        // rate is not tested here. So iva_tasa 0.16 with iva_importe 0 writes no
                        // IVA node, and with both amounts at 0 the concept has no children at all.
                        if (c.iva_importe > 0 || c.ieps_importe > 0)
                        {
                            str.Append("<consumodecombustibles:Determinados>\n");
                            if (c.iva_importe > 0)
                            {
                                str.Append("<consumodecombustibles:Determinado impuesto=\"IVA\" tasa=\"");
                                str.Append(c.iva_tasa.ToString());
                                str.Append("\" ");
                                str.Append("importe=\"");
                                str.Append(c.iva_importe.ToString());
                                str.Append("\" />\n");
                            }
                            if (c.ieps_importe > 0)
                            {
                                str.Append("<consumodecombustibles:Determinado  impuesto=\"IEPS\" tasa=\"");
                                str.Append(c.ieps_tasa.ToString());
                                str.Append("\" ");
                                str.Append("importe=\"");
                                str.Append(c.ieps_importe.ToString());
                                str.Append("\" />\n");
                            }
                            str.Append("</consumodecombustibles:Determinados>\n");
                        }
                        // Every concept gets an explicit closing tag, even without Determinados,
                        // because its start tag was closed with > rather than />.
                        str.Append("</consumodecombustibles:ConceptoConsumoDeCombustibles>\n");
                    }
                    str.Append("</consumodecombustibles:Conceptos>\n");
                    str.Append("</consumodecombustibles:ConsumoDeCombustibles>\n");
                    return str.ToString();
                }
            }
            // -------------------------------------------
            public static string genXML(lib_complemento.EstadoDeCuentaCombustible11 ecc11)
            {
                // Returns the ecc11 account-statement element, version 1.1 with TipoOperacion
                // fixed to Tarjeta, following the same shape as the consumption overload. It
                // returns an empty string for a null argument or no concepts, checks rates per
                // concept, and writes tax nodes only for positive amounts. ecc11.conceptos must be
                // non-null.
                if (ecc11 == null) return "";
                else
                if (!(ecc11.conceptos.Count > 0)) return "";
                else
                {
                    System.Text.StringBuilder str =
                    new System.Text.StringBuilder();
                    str.Append("<ecc11:EstadoDeCuentaCombustible ");
                    // Attribute names here are capitalised, unlike in the consumodecombustibles
                    // element, and NumeroDeCuenta, SubTotal and Total are again taken straight
                    // from ecc11.
                    str.Append(" Version=\"1.1\"  TipoOperacion=\"Tarjeta\" ");
                    str.Append("NumeroDeCuenta=\"");
                    str.Append(ecc11.NumeroDeCuenta);
                    str.Append("\" ");
                    str.Append("SubTotal=\"");
                    str.Append(ecc11.SubTotal.ToString());
                    str.Append("\" ");
                    str.Append("Total=\"");
                    str.Append(ecc11.Total.ToString());
                    str.Append("\" ");
                    str.Append(" >\n");
                    str.Append("<ecc11:Conceptos>\n");
                    foreach (lib_complemento.EstadoDeCuentaCombustibleConcepto11 c in ecc11.conceptos)
                    {
                        // As in the consumption overload, a rate above 1 abandons the partial
                        // output. The returned string then starts with the message text rather
                        // than with <ecc11:.
                        if (c.iva_tasa > 1) return "Tasa de IVA va de 0 a 1 ";
                        if (c.ieps_tasa > 1) return "Tasa de IEPS va de 0 a 1";
                        str.Append("<ecc11:ConceptoEstadoDeCuentaCombustible ");
                        str.Append("Identificador=\"");
                        str.Append(c.Identificador);
                        str.Append("\" ");
                        str.Append("Fecha=\"");
                        str.Append(R.fecha_xml(c.Fecha));
                        str.Append("\" ");
                        // Rfc and NombreCombustible are the only optional concept attributes here;
                        // an empty string omits them, while TAR and NoIdentificacion are written
                        // unconditionally.
                        if (c.Rfc != "")
                        {
                            str.Append("Rfc=\"");
                            str.Append(c.Rfc);
                            str.Append("\" ");
                        }
                        str.Append("ClaveEstacion=\"");
                        str.Append(c.ClaveEstacion);
                        str.Append("\" ");
                        str.Append("TAR=\"");
                        str.Append(c.TAR);
                        str.Append("\" ");
                        str.Append("NoIdentificacion=\"");
                        str.Append(c.NoIdentificacion);
                        str.Append("\" ");
                        str.Append("Cantidad=\"");
                        str.Append(c.Cantidad.ToString());
                        str.Append("\" ");
                        str.Append("Unidad=\"");
                        // Unidad and NombreCombustible pass through R.b, while Identificador,
                        // ClaveEstacion, TAR, NoIdentificacion and FolioOperacion are appended as
                        // stored.
                        str.Append(R.b(c.Unidad));
                        str.Append("\" ");
                        if (c.NombreCombustible != "")
                        {
                            str.Append("NombreCombustible=\"");
                            str.Append(R.b(c.NombreCombustible));
                            str.Append("\" ");
                        }
                        str.Append("FolioOperacion=\"");
                        str.Append(c.FolioOperacion);
                        str.Append("\" ");
                        str.Append("ValorUnitario=\"");
                        str.Append(c.ValorUnitario.ToString());
                        str.Append("\" ");
                        str.Append("Importe=\"");
                        str.Append(c.Importe.ToString());
                        str.Append("\" ");
                        str.Append(" >\n");
                        // Traslados follow the same rule as Determinados above: the group appears
                        // when either amount is positive, and each Traslado carries its rate in
                        // TasaoCuota alongside its Importe.
                        if (c.iva_importe > 0 || c.ieps_importe > 0)
                        {
                            str.Append("<ecc11:Traslados>\n");
                            if (c.iva_importe > 0)
                            {
                                str.Append("<ecc11:Traslado Impuesto=\"IVA\" TasaoCuota=\"");
                                str.Append(c.iva_tasa.ToString());
                                str.Append("\" ");
                                str.Append("Importe=\"");
                                str.Append(c.iva_importe.ToString());
                                str.Append("\" />\n");
                            }
                            if (c.ieps_importe > 0)
                            {
                                str.Append("<ecc11:Traslado Impuesto=\"IEPS\" TasaoCuota=\"");
                                str.Append(c.ieps_tasa.ToString());
                                str.Append("\" ");
                                str.Append("Importe=\"");
                                str.Append(c.ieps_importe.ToString());
                                str.Append("\" />\n");
                            }
                            str.Append("</ecc11:Traslados>\n");
                        }
                        // The concept is closed explicitly because its start tag ended with >,
                        // even when no Traslados were written.
                        str.Append("</ecc11:ConceptoEstadoDeCuentaCombustible>\n");
                    }
                    str.Append("</ecc11:Conceptos>\n");

                    str.Append("</ecc11:EstadoDeCuentaCombustible>\n");
                    return str.ToString();
                }
            }
            // -------------------------------------------
            // Nomina 1.1 con tipos y percepciones, deducciones, incapacidades, horasextra
            // -------------------------------------------
            
            // -----------------------------
            // Este metodo genera XML de nominas Puros timbres se copia y pega en el XML principal de CFDI
            // -----------------------------
            public static string genXML(System.Collections.Generic.List<lib_complemento.Nomina11> nominas)
            {
                // Writes one nomina:Nomina element per list entry, concatenated in list order with
                // no wrapping element, so a list of two yields two sibling Nomina nodes. A null or
                // empty list yields an empty string. Each entry's percepciones, deducciones,
                // incapacidades and horas_extra lists must be non-null, because their Count is
                // read.
                if (nominas == null) return "";
                else
                if (!(nominas.Count > 0)) return "";
                else
                {
                    System.Text.StringBuilder str = new System.Text.StringBuilder();
                    foreach (lib_complemento.Nomina11 n in nominas)
                    {
                        // Version is fixed at 1.1. NumEmpleado, CURP, TipoRegimen, the three
                        // payment dates, NumDiasPagados and PeriodicidadPago are written
                        // unconditionally, while the other attributes depend on the checks below.
                        str.Append("<nomina:Nomina ");
                        str.Append("Version=\"1.1\" ");
                        // Optional string attributes are left out when empty, as here with
                        // RegistroPatronal and below with NumSeguridadSocial, Departamento, CLABE,
                        // Puesto, TipoContrato and TipoJornada.
                        if (n.RegistroPatronal != "")
                        {
                            str.Append("RegistroPatronal=\"");
                            str.Append(R.b(n.RegistroPatronal));
                            str.Append("\" ");
                        }
                        str.Append("NumEmpleado=\"");
                        str.Append(R.b(n.NumEmpleado));
                        str.Append("\" ");
                        str.Append("CURP=\"");
                        str.Append(R.b(n.CURP));
                        str.Append("\" ");
                        str.Append("TipoRegimen=\"");
                        str.Append(R.b(n.TipoRegimen));
                        str.Append("\" ");
                        if (n.NumSeguridadSocial != "")
                        {
                            str.Append("NumSeguridadSocial=\"");
                            str.Append(R.b(n.NumSeguridadSocial));
                            str.Append("\" ");
                        }
                        str.Append("FechaPago=\"");
                        // All three payment dates pass through Q.editf with the pattern
                        // aaaa-mm-dd, the same pattern used for FechaInicioRelLaboral further
                        // down.
                        str.Append(Q.editf(n.FechaPago, "aaaa-mm-dd"));
                        str.Append("\" ");
                        str.Append("FechaInicialPago=\"");
                        str.Append(Q.editf(n.FechaInicialPago, "aaaa-mm-dd"));
                        str.Append("\" ");
                        str.Append("FechaFinalPago=\"");
                        str.Append(Q.editf(n.FechaFinalPago, "aaaa-mm-dd"));
                        str.Append("\" ");
                        str.Append("NumDiasPagados=\"");
                        str.Append(n.NumDiasPagados.ToString());
                        str.Append("\" ");
                        if (n.Departamento!="")
                        {
                            str.Append("Departamento=\"");
                            str.Append(R.b(n.Departamento));
                            str.Append("\" ");
                        }
                        if (n.CLABE!= "")
                        {
                            str.Append("CLABE=\"");
                            str.Append(R.b(n.CLABE));
                            str.Append("\" ");
                        }
                        // Banco is left out when empty and also when it is exactly "000" or "0";
                        // any other text, such as "002", is written through R.b.
                        if (n.Banco!=""&&n.Banco!="000"&&n.Banco!="0")
                        {
                            str.Append("Banco=\"");
                            str.Append(R.b(n.Banco));
                            str.Append("\" ");
                        }
                        // Only a start date later than 1 January 1900 is written. A DateTime left
                        // at its default of 1 January 0001, or set exactly to 1900-01-01, omits
                        // the attribute.
                        if (n.FechaInicioRelLaboral > new System.DateTime(1900, 1, 1))
                        {
                            str.Append("FechaInicioRelLaboral=\"");
                            str.Append(Q.editf(n.FechaInicioRelLaboral, "aaaa-mm-dd"));
                            str.Append("\" ");
                        }
                        // Antiguedad, SalarioBaseCotApor and SalarioDiarioIntegrado are each
                        // written only when above zero, so a value of 0 or a negative value leaves
                        // them out.
                        if (n.Antiguedad > 0)
                        {
                            str.Append("Antiguedad=\"");
                            str.Append(n.Antiguedad.ToString());
                            str.Append("\" ");
                        }
                        if (n.Puesto!="")
                        {
                            str.Append("Puesto=\"");
                            str.Append(R.b(n.Puesto));
                            str.Append("\" ");
                        }
                        if (n.TipoContrato != "")
                        {
                            str.Append("TipoContrato=\"");
                            str.Append(R.b(n.TipoContrato));
                            str.Append("\" ");
                        }
                        if (n.TipoJornada != "")
                        {
                            str.Append("TipoJornada=\"");
                            str.Append(R.b(n.TipoJornada));
                            str.Append("\" ");
                        }
                        // PeriodicidadPago is appended as stored and never omitted; an empty value
                        // yields PeriodicidadPago="".
                        str.Append("PeriodicidadPago=\"");
                        str.Append(n.PeriodicidadPago);
                        str.Append("\" ");
                        if (n.SalarioBaseCotApor>0)
                        {
                            str.Append("SalarioBaseCotApor=\"");
                            str.Append(n.SalarioBaseCotApor.ToString());
                            str.Append("\" ");
                        }
                        // RiesgoPuesto needs both a non-empty string and a Q.toi result above
                        // zero. What gets written is the string passed through R.b, not the Q.toi
                        // result.
                        if (n.RiesgoPuesto!="" && lib_q.Q.toi(n.RiesgoPuesto)>0)
                        {
                            str.Append("RiesgoPuesto=\"");
                            str.Append(R.b(n.RiesgoPuesto));
                            str.Append("\" ");
                        }
                        if (n.SalarioDiarioIntegrado>0)
                        {
                            str.Append("SalarioDiarioIntegrado=\"");
                            str.Append(n.SalarioDiarioIntegrado.ToString());
                            str.Append("\" ");
                        }
                        // The Nomina start tag is closed with >, so a matching closing tag is
                        // written even when all four child lists are empty.
                        str.Append(" >\n");
                        //----------------------- percepciones
                        if (n.percepciones.Count > 0)
                        {
                            // Percepciones appear only when the list has entries. TotalGravado and
                            // TotalExento come from n.Perc_TotalGravado and n.Perc_TotalExento as
                            // stored, not summed from the items.
                            str.Append("<nomina:Percepciones TotalGravado=\"");
                            str.Append(n.Perc_TotalGravado.ToString());
                            str.Append("\" TotalExento=\"");
                            str.Append(n.Perc_TotalExento.ToString());
                            str.Append("\" >\n");
                            foreach (lib_complemento.ePercepcion p in n.percepciones)
                            {
                                str.Append("<nomina:Percepcion TipoPercepcion=\"");
                                // TipoPercepcion goes through Q.editn with the pattern 999, as
                                // TipoDeduccion and TipoIncapacidad do below.
                                str.Append(Q.editn(p.TipoPercepcion,"999"));
                                str.Append("\" Clave=\"");
                                str.Append(R.b(p.Clave));
                                str.Append("\" Concepto=\"");
                                str.Append(R.b(p.Concepto));
                                str.Append("\" ImporteGravado=\"");
                                str.Append(p.ImporteGravado.ToString());
                                str.Append("\" ImporteExento=\"");
                                str.Append(p.ImporteExento.ToString());
                                str.Append("\" />\n");
                            }
                            str.Append("</nomina:Percepciones>\n");
                        }
                        // ---------------------- deducciones
                        if (n.deducciones.Count > 0)
                        {
                            // Deducciones mirror Percepciones, with the totals taken from the
                            // Deduc_ fields rather than computed from the deducciones list.
                            str.Append("<nomina:Deducciones TotalGravado=\"");
                            str.Append(n.Deduc_TotalGravado.ToString());
                            str.Append("\" TotalExento=\"");
                            str.Append(n.Deduc_TotalExento.ToString());
                            str.Append("\" >\n");
                            foreach (lib_complemento.eDeduccion d in n.deducciones)
                            {
                                str.Append("<nomina:Deduccion TipoDeduccion=\"");
                                str.Append(Q.editn(d.TipoDeduccion, "999"));
                                str.Append("\" Clave=\"");
                                str.Append(R.b(d.Clave));
                                str.Append("\" Concepto=\"");
                                str.Append(R.b(d.Concepto));
                                str.Append("\" ImporteGravado=\"");
                                str.Append(d.ImporteGravado.ToString());
                                str.Append("\" ImporteExento=\"");
                                str.Append(d.ImporteExento.ToString());
                                str.Append("\" />\n");
                            }
                            str.Append("</nomina:Deducciones>\n");
                        }
                        //------------------------------ incapacidad
                        if (n.incapacidades.Count > 0)
                        {
                            // Incapacidades carries no totals attribute; each item writes
                            // DiasIncapacidad, a Q.editn-formatted TipoIncapacidad and Descuento.
                            str.Append("<nomina:Incapacidades>\n");
                            foreach (lib_complemento.eIncapacidad i in n.incapacidades)
                            {
                                str.Append("<nomina:Incapacidad DiasIncapacidad=\"");
                                str.Append(i.DiasIncapacidad.ToString());
                                str.Append("\" TipoIncapacidad=\"");
                                str.Append(Q.editn(i.TipoIncapacidad, "999"));
                                str.Append("\" Descuento=\"");
                                str.Append(i.Descuento.ToString());
                                str.Append("\" />\n");
                            }
                            str.Append("</nomina:Incapacidades>\n");
                        }
                        //-------------------------------- horas extra
                        if (n.horas_extra.Count > 0)
                        {
                            // Each HorasExtra item appends TipoHoras unchanged, while Dias,
                            // HorasExtra and ImportePagado use their default ToString.
                            str.Append("<nomina:HorasExtras>\n");
                            foreach(lib_complemento.eHorasExtra h in n.horas_extra)
                            {
                                str.Append("<nomina:HorasExtra Dias=\"");
                                str.Append(h.Dias.ToString());
                                str.Append("\" TipoHoras=\"");
                                str.Append(h.TipoHoras);
                                str.Append("\" HorasExtra=\"");
                                str.Append(h.HorasExtra.ToString());
                                str.Append("\" ImportePagado=\"");
                                str.Append(h.ImportePagado.ToString());
                                str.Append("\" />\n");
                            }
                            str.Append("</nomina:HorasExtras>\n");
                        }
                        //-------------------------------
                        str.Append("</nomina:Nomina>\n");
                    }
                    // With several payroll entries the result holds several top-level elements, so
                    // it is only well-formed once placed inside a parent element.
                    return str.ToString();
                }
            }
        }
    }
}
