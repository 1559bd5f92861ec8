/*
 * Validates a payroll record held in the nested Nomina12 class. It returns the first broken rule
 * as a Spanish message, or an empty string when every check passes. valida works in a fixed order:
 * header and catalog codes, employer and employee fields, bank data, and the worker block that
 * depends on RegistroPatronal. Then it reads the percepcion, jubilacion, deduccion, otros pagos
 * and incapacidad lists, summing each into local totals that are finally compared with the totals
 * declared on the record. The nested classes are plain field holders whose defaults (empty string,
 * zero, null list, 1 January 1900) valida reads as absent. The method only reads nom5 and never
 * writes to it.
 */
using System;
using lib_r;
using lib_q;
using lib_nomina12;
using System.Collections.Generic;

namespace solvolor.Clases
{
    /// <summary>
    /// Holds the validator and the record types it reads. The nested Nomina12 here is the parameter
    /// type of valida, while the static checks named lib_nomina12.Nomina12 belong to a different
    /// type, written out in full.
    /// </summary>
    public class ef40Comple
    {
        /// <summary>
        /// Stops at the first failed rule, so a record with several problems reports only the
        /// earliest one in the order below. The list fields of nom5 are null-guarded, but string
        /// fields are read with .Length and compared to "", so they must be non-null, as their
        /// defaults make them.
        /// </summary>
        public static string valida(Nomina12 nom5)
        {
            //valida nodos 
            decimal total_sue = 0;
            // Sum of ImporteMonetario over all incapacidades, compared at the end with the
            // deduction 006 or percepcion 014 amounts.
            decimal imp_incap = 0;
            // Sum of gravado plus exento over every percepcion; it must equal TotalPercepciones in
            // the last checks.
            decimal imp_tot_percep = 0;  // TG+TE
            decimal total_sep = 0; // suma de importes de tipoPercepcion 022-023-025
            decimal total_sep2 = 0; // suma de importes de tipoPercepcion 039-044
            // Declared TotalSueldos + TotalSeparacionIndemnizacion +
            // TotalJubiliacionPensionRetiro, checked against Perc_TotalGravado + Perc_TotalExento
            // before any percepcion is summed.
            decimal verif1 = 0;
            // Sum of every deduction Importe; must equal TotalDeducciones at the end.
            decimal tot_deduc = 0;
            // Importe sum of type 002 deductions only, compared with
            // Deduc_TotalImpuestosRetenidos.
            decimal isr_retenido = 0;
            // Importe sum of every deduction not of type 002, type 006 included, compared with
            // Deduc_TotalOtrasDeducciones.
            decimal otras_deducciones = 0;
            // Sum of otros pagos importes, compared with TotalOtrosPagos at the end.
            decimal otrosPagos = 0;
            // imp_39 and imp_44 hold the amounts of percepciones 039 and 044 and drive the
            // TotalUnaExhibicion and TotalParcialidad rules in the jubilacion loop.
            decimal imp_39 = 0;
            decimal imp_44 = 0;
            decimal imp_14 = 0;   //suma de importes con TipoPercepcion 14
            decimal inc_deducc = 0;   //suma de inportes de deducciones con TipoDesduccion=006
            //Catalogo de TipoNomina valido
            if (!lib_nomina12.Nomina12.tipoNomina_valida(nom5.TipoNomina))
            {
                return "TipoNomina invalida " + nom5.TipoNomina;
            }
            else if ((nom5.TotalPercepciones == 0) && (nom5.TotalOtrosPagos == 0))
            {
                // At least one of the two totals must be nonzero; a record with only
                // TotalOtrosPagos is allowed.
                return "Nomina TotalPercepciones y TotalOtrosPagos estan en cero";
            }
            else if (nom5.FechaFinalPago < nom5.FechaInicialPago)
            {
                // Equal dates pass; only a final date earlier than the initial one fails. Both
                // default to 1 January 1900, so unset dates also pass here.
                return "FechaInicialPago es posterior a FechaFinalPago";
            }
            //Emisor
            else if ((nom5.EmisorCurp != "") && (!R.valida_CURP(nom5.EmisorCurp)))
            {//validacion de CURP
                // EmisorCurp is optional: an empty value skips R.valida_CURP.
                return "Curp Emisor invalida " + nom5.EmisorCurp;
            }
            else if (nom5.NumDiasPagados > 999)
            {
                // NumDiasPagados is decimal, so 999 passes and 999.5 fails.
                return "Max NumDiasPagados es 999";
            }
            else if ((nom5.SNCF_OrigenRecurso != "") && (!lib_nomina12.Nomina12.origen_recurso_valida(nom5.SNCF_OrigenRecurso)))
            {
                // An empty SNCF_OrigenRecurso skips the catalog check and below counts as an
                // origin other than IM.
                return "OrigenRecurso invalido " + nom5.SNCF_OrigenRecurso;
            }
            // Origin IM needs a nonzero MontoRecursoPropio; any other origin, empty included, must
            // not carry a positive one. Example: an empty origin with 5000 fails.
            if (nom5.SNCF_OrigenRecurso == "IM")
            {
                if (nom5.SNCF_MontoRecursoPropio == 0)
                {
                    return "NO existe atributo MontoRecursoPropio para OrigenRecurso=IM";
                }
            }
            else if (nom5.SNCF_MontoRecursoPropio > 0)
            {
                return "Existe atributo MontoRecursoPropio para OrigenRecurso <> IM";
            }
            // NumEmpleado may be empty; only its length is capped.
            if (nom5.NumEmpleado.Length > 15)
            {
                return "Num Empleado de 15 caracters maximo";
            }
            else if ((nom5.CURP == "") || (!R.valida_CURP(nom5.CURP)))
            {
                // Unlike EmisorCurp, the employee CURP is mandatory: empty fails before
                // R.valida_CURP is called.
                return "CURP empleado invalida";
            }
            else if (!lib_nomina12.Nomina12.tipoContrato_valida(nom5.TipoContrato))
            {
                return "Tipo Contrato invalido " + nom5.TipoContrato;
            }
            else if ((nom5.TipoJornada != "") && (!lib_nomina12.Nomina12.tipoJornada_valida(nom5.TipoJornada)))
            {
                // TipoJornada is optional; empty skips the catalog check.
                return "Tipo Jornada invalido " + nom5.TipoJornada;
            }
            else if (!lib_nomina12.Nomina12.periodicidad_valida(nom5.PeriodicidadPago))
            {
                return "Tipo PeriodicidadPago invalido " + nom5.PeriodicidadPago;
            }
            // TipoNomina E requires periodicity 99 and O forbids it; other TipoNomina values the
            // catalog accepts are not constrained here.
            if (nom5.TipoNomina == "E")
            {
                if (nom5.PeriodicidadPago != "99")
                {
                    return "Periodicidad debe ser 99 para TipoNomina E";
                }
            }
            else if ((nom5.TipoNomina == "O") && (nom5.PeriodicidadPago == "99"))
            {
                return "Periodicidad no debe ser 99 para TipoNomina O";
            }
            if (!lib_nomina12.Nomina12.tipoRegimen_valida(nom5.TipoRegimen))
            {
                return "Tipo Regimen invalido " + nom5.TipoRegimen;
            }
            // Contract and regime must agree both ways. A contract passing the Q.dentro test on 01
            // to 08 needs a regime passing it on 02,03,04, and a contract failing the first test
            // needs a regime failing the second. The same contract list is reused below to demand
            // or forbid RegistroPatronal.
            if (Q.dentro(nom5.TipoContrato, "01,02,03,04,05,06,07,08"))
            {
                //asalariados
                if (!Q.dentro(nom5.TipoRegimen, "02,03,04"))
                {
                    return "TipoRegimen " + nom5.TipoRegimen + " invalido para TipoContrato " + nom5.TipoContrato;
                }
            }
            else if (Q.dentro(nom5.TipoRegimen, "02,03,04"))
            {
                return "TipoRegimen " + nom5.TipoRegimen + " invalido para TipoContrato " + nom5.TipoContrato;
            }
            // The pattern is applied through R.valida_expReg. Whether it must match the
            // whole string depends on that helper; the exact length rules come from the checks
            // below.
            if ((nom5.CuentaBancaria != "") && (!R.valida_expReg("[0-9]{10,18}", nom5.CuentaBancaria)))
            {
                return "Cuenta Bancaria no cumple con patron";
            }
            // With a Banco code, the account length must be 10, 11, 15 or 16, so an empty account
            // also fails here. Without Banco, a non-empty account must be 18 long and pass
            // R.valida_CLABE. Example: no Banco and a 16-character account returns the CLABE
            // length message.
            if (nom5.Banco != "")
            {
                if (!lib_nomina12.Nomina12.bancos_valida(nom5.Banco))
                {
                    return "Clave banco invalida " + nom5.Banco;
                }
                else
                {
                    if ((nom5.CuentaBancaria.Length != 10) && (nom5.CuentaBancaria.Length != 11) && (nom5.CuentaBancaria.Length != 15) && (nom5.CuentaBancaria.Length != 16))
                    {
                        return "CuentaBancaria puede ser de 10,11,16 digitos si hay banco";
                    }
                }
            }
            else if (nom5.CuentaBancaria != "")
            {
                if (nom5.CuentaBancaria.Length != 18)
                {
                    return "CuentaBancaria no es CLABE";
                }
                if (!R.valida_CLABE(nom5.CuentaBancaria))
                {
                    return "CuentaBancaria CLABE invalida";
                }
            }
            // Length caps run before the matching R.valida_expReg calls, so oversize values get
            // the specific limit message first.
            if (nom5.RegistroPatronal.Length > 20)
            {
                return "RegistroPatronal max 20 caracteres";
            }
            else if (nom5.Puesto.Length > 100)
            {
                return "Puesto max 100 caracteres";
            }
            else if ((nom5.Puesto != "") && (!R.valida_expReg("[^|]{1,100}", nom5.Puesto)))
            {
                return "Puesto invalido:" + nom5.Puesto; ;
            }
            else if (nom5.Departamento.Length > 100)
            {
                return "Departamento max 100 caracteres";
            }
            else if ((nom5.Departamento != "") && (!R.valida_expReg("[^|]{1,100}", nom5.Departamento)))
            {
                return "Departamento invalido";
            }
            else
            {
                // RegistroPatronal decides whether the worker block must be fully present or fully
                // absent. That block is NumSeguridadSocial, FechaInicioRelLaboral, Antiguedad,
                // RiesgoPuesto and SalarioDiarioIntegrado. The 1 January 1900 default stands for
                // an unset FechaInicioRelLaboral.
                if (nom5.RegistroPatronal != "")
                {
                    //con RegistroPatronal
                    if (nom5.NumSeguridadSocial == "")    //deben venir datos tipo trabajador
                    {
                        return "con RegistroPatronal debe existir NumSeguridadSocial";
                    }
                    if (nom5.FechaInicioRelLaboral == new DateTime(1900, 1, 1))
                    {
                        return "con RegistroPatronal debe existir FechaInicioRelLaboral";
                    }
                    if (nom5.Antiguedad == "")
                    {
                        return "con RegistroPatronal debe existir Antiguedad";
                    }
                    if (nom5.RiesgoPuesto == "")
                    {
                        return "con RegistroPatronal debe existir RiesgoPuesto";
                    }
                    if (nom5.SalarioDiarioIntegrado == 0)
                    {
                        return "con RegistroPatronal debe existir SalarioDiarioIntegrado";
                    }
                    // Presence of each field is tested before its format, so a missing
                    // NumSeguridadSocial reports absence rather than a pattern failure. This
                    // contract rule mirrors the one in the branch without RegistroPatronal.
                    if (!Q.dentro(nom5.TipoContrato, "01,02,03,04,05,06,07,08"))
                    {
                        return "No debe exitir RegistroPatronal para TipoContrato " + nom5.TipoContrato;
                    }
                    if (!R.valida_expReg("[0-9]{1,15}", nom5.NumSeguridadSocial))
                    {
                        return "NumSeguridadSocial no cumple con patron, max 15 digitos";
                    }
                    if (!lib_nomina12.Nomina12.riesgoPuesto_valida(nom5.RiesgoPuesto))
                    {
                        return "Riesgo Puesto invalido " + nom5.RiesgoPuesto;
                    }
                    // Antiguedad passes if it is exactly P0W or if either pattern passes
                    // R.valida_expReg; only failing all three returns the error.
                    if ((nom5.Antiguedad != "P0W") && (!R.valida_expReg("P[1-9][0-9]{0,3}W", nom5.Antiguedad)) && (!R.valida_expReg("P(([1-9][0-9]{0,3})|0)W|P([1-9][0-9]?Y)?(([1-9]|1[012])M)?(0|[1-9]|[12][0-9]|3[01])D", nom5.Antiguedad)))
                    {
                        return "Error en Antiguedad: " + nom5.Antiguedad;
                    }
                }
                else
                {   //sin RegistroPatronal
                    if (nom5.NumSeguridadSocial != "")    //NO deben venir datos tipo trabajador
                    {
                        return "sin RegistroPatronal no debe existir NumSeguridadSocial";
                    }
                    if (nom5.FechaInicioRelLaboral != new DateTime(1900, 1, 1))
                    {
                        return "sin RegistroPatronal no debe existir FechaInicioRelLaboral";
                    }
                    if (nom5.Antiguedad != "")
                    {
                        return "sin RegistroPatronal no debe existir Antiguedad";
                    }
                    if (nom5.RiesgoPuesto != "")
                    {
                        return "sin RegistroPatronal no debe existir RiesgoPuesto";
                    }
                    // Only a positive SalarioDiarioIntegrado fails; zero counts as absent.
                    if (nom5.SalarioDiarioIntegrado > 0)
                    {
                        return "sin RegistroPatronal no debe existir SalarioDiarioIntegrado";
                    }
                    if (Q.dentro(nom5.TipoContrato, "01,02,03,04,05,06,07,08"))
                    {
                        return "Debe exitir RegistroPatronal para TipoContrato " + nom5.TipoContrato;
                    }
                }
                // tot_porc sums PorcentajeTiempo across the subcontratacion nodes. Example: 60 and
                // 40 give 100 and pass; 60 and 30 give 90 and fail. A null or empty list skips the
                // rule.
                decimal tot_porc = 0;
                if (nom5.subcontratacion != null)
                {
                    foreach (eSubContratacion12 sc in nom5.subcontratacion)
                    {
                        tot_porc += sc.PorcentajeTiempo;
                    }
                    if ((nom5.subcontratacion.Count > 0) && (tot_porc != 100))
                    {
                        return "Suma de PorcentajeTiempo en Subcontratacion debe ser 100";
                    }
                }
                // The declared totals are cross-checked before the list is read. Example: sueldos
                // 1000 plus 0 plus 0 must equal gravado 800 plus exento 200. Decimal equality
                // ignores scale, so 1000.00 equals 1000.
                verif1 = nom5.TotalSueldos + nom5.TotalSeparacionIndemnizacion + nom5.TotalJubiliacionPensionRetiro;
                if ((nom5.Perc_TotalGravado + nom5.Perc_TotalExento) != verif1)
                {
                    return "Percepciones no coincide TP+TD+TOP = TG+TE";
                }
                // Each percepcion is validated, then its gravado plus exento is added to
                // imp_tot_percep and to one of three buckets. Separate sums for 039, 044 and 014
                // feed later rules.
                if (nom5.percepcion != null)
                {
                    foreach (ePercepcion12 ed in nom5.percepcion)
                    {
                        if (!lib_nomina12.Nomina12.tipoPercepcion_valida(ed.TipoPercepcion))
                        {
                            return "TipoPercepcion Invalida " + ed.TipoPercepcion;
                        }
                        // Only the sum must be positive, so one amount may be zero: 0 gravado with
                        // 150 exento passes.
                        if ((ed.ImporteGravado + ed.ImporteExento) <= 0)
                        {
                            return "Percepcion " + ed.TipoPercepcion + " importes en cero";
                        }
                        if (ed.Clave.Length > 15)
                        {
                            return "Clave Percepcion max 15 caracteres " + ed.Clave;
                        }
                        if (ed.Concepto.Length > 100)
                        {
                            return "Concepto Percepcion max 100 caracteres " + ed.Concepto;
                        }
                        if (!R.valida_expReg("[^|]{3,15}", ed.Clave))
                        {
                            return "Clave Percepcion " + ed.Clave + " invalida";
                        }
                        if (!R.valida_expReg("[^|]{1,100}", ed.Concepto))
                        {
                            return "Concepto Percepcion " + ed.Concepto + " invalida";
                        }

                        imp_tot_percep += ed.ImporteGravado;
                        imp_tot_percep += ed.ImporteExento;
                        // Type 019 and a non-empty horasExtra list must come together in both
                        // directions; an empty list counts as missing.
                        if (ed.TipoPercepcion == "019")
                        {
                            if ((ed.horasExtra == null) || (ed.horasExtra.Count <= 0))
                            {
                                return "TipoPercepcion 019 y no hay nodo HorasExtra";
                            }
                        }
                        else if ((ed.horasExtra != null) && (ed.horasExtra.Count > 0))
                        {
                            return "TipoPercepcion no es 019 y hay nodo HorasExtra";
                        }
                        // Only a non-empty horasExtra list (which means a 019 percepcion) reaches
                        // this block; an empty list is treated as absent.
                        if ((ed.horasExtra != null) && (ed.horasExtra.Count > 0))
                        {
                            // sum_hex adds ImportePagado of every hours node and must equal the
                            // percepcion's gravado plus exento. Example: nodes of 120 and 80 match
                            // a 019 of 150 gravado and 50 exento.
                            decimal sum_hex = 0;
                            foreach (eHorasExtra12 hex in ed.horasExtra)
                            {
                                if (!lib_nomina12.Nomina12.tipoHoras_valida(hex.TipoHoras))
                                {
                                    return "TipoHoras " + hex.TipoHoras + " invalid en Complemento de Nomina";
                                }
                                sum_hex += hex.ImportePagado;
                            }
                            if (sum_hex != (ed.ImporteGravado + ed.ImporteExento))
                            {
                                return "Suma Importes Horas Extra no coincide con Importe de la Percepcion 019";
                            }
                        }
                        //Acciones: TipoPercepcion 045
                        if (ed.TipoPercepcion == "045")
                        {
                            // Same pairing rule as 019. Type 045 needs a non-empty acciones list,
                            // and any other type must not have one. The acciones values themselves
                            // are never read.
                            if ((ed.acciones == null) || (ed.acciones.Count <= 0))
                            {
                                return "TipoPercepcion 045 debe haber nodo AccionesOTitulos";
                            }
                        }
                        else if ((ed.acciones != null) && (ed.acciones.Count > 0))
                        {
                            return "TipoPercepcion no es 045 NO debe haber nodo AccionesOTitulos";
                        }
                        //
                        if (!Q.dentro(ed.TipoPercepcion, "022,023,025,039,044"))
                        {
                            // A percepcion failing Q.dentro on the five-code list adds to
                            // total_sue; one passing it goes to total_sep or total_sep2 through
                            // the two narrower lists. Example: 300 gravado and 200 exento add 500
                            // to imp_tot_percep and 500 to whichever bucket it lands in.
                            total_sue += ed.ImporteGravado;
                            total_sue += ed.ImporteExento;
                        }
                        else
                        {
                            if (Q.dentro(ed.TipoPercepcion, "022,023,025"))
                            {
                                total_sep += ed.ImporteGravado;
                                total_sep += ed.ImporteExento;
                            }
                            if (Q.dentro(ed.TipoPercepcion, "039,044"))
                            {
                                total_sep2 += ed.ImporteGravado;
                                total_sep2 += ed.ImporteExento;
                            }
                        }
                        // These per-type sums are kept apart from the buckets and are used only by
                        // the jubilacion and incapacidad rules.
                        if (ed.TipoPercepcion == "039")
                        {
                            imp_39 += ed.ImporteGravado;
                            imp_39 += ed.ImporteExento;
                        }
                        if (ed.TipoPercepcion == "044")
                        {
                            imp_44 += ed.ImporteGravado;
                            imp_44 += ed.ImporteExento;
                        }
                        if (ed.TipoPercepcion == "014")
                        {
                            imp_14 += ed.ImporteGravado;
                            imp_14 += ed.ImporteExento;
                        }

                    }
                }
                // Each bucket must be nonzero exactly when its declared total is nonzero, and then
                // equal to it; the presence messages come before the mismatch ones. Example:
                // total_sep 500 with TotalSeparacionIndemnizacion 0 reports the missing attribute,
                // while 500 against 450 reports no coincide.
                if ((total_sue > 0) && (nom5.TotalSueldos == 0))
                {
                    return "Debe exitir atributo TotalSueldos";
                }
                else if ((total_sue == 0) && (nom5.TotalSueldos != 0))
                {
                    return "NO debe exitir atributo TotalSueldos";
                }
                else if ((total_sep > 0) && (nom5.TotalSeparacionIndemnizacion == 0))
                {
                    return "Debe exitir atributo TotalSeparacionIndemnizacion";
                }
                else if ((total_sep == 0) && (nom5.TotalSeparacionIndemnizacion != 0))
                {
                    return "NO debe exitir atributo TotalSeparacionIndemnizacion";
                }
                else if ((total_sep2 > 0) && (nom5.TotalJubiliacionPensionRetiro == 0))
                {
                    return "debe exitir atributo TotalJubilacionPensionRetiro";
                }
                else if ((total_sep2 == 0) && (nom5.TotalJubiliacionPensionRetiro != 0))
                {
                    return "NO debe exitir atributo TotalJubilacionPensionRetiro";
                }
                else if (nom5.TotalSueldos != total_sue)
                {
                    return "Percepciones TotalSueldos no coincide";
                }
                else if (nom5.TotalSeparacionIndemnizacion != total_sep)
                {
                    return "Percepciones TotalSeparacionIndemnizacion no coincide";
                }
                else if (nom5.TotalJubiliacionPensionRetiro != total_sep2)
                {
                    return "Percepciones TotalJubilacionPensionRetiro no coincide";
                }
                else if ((total_sep2 > 0) && ((nom5.jubilacion == null) || (nom5.jubilacion.Count <= 0)))
                {
                    // A positive total_sep2 needs a non-empty jubilacion list; this is reached
                    // only when every earlier total check passed.
                    return "Debe haber nodos JubilacionPensionRetiro";
                }
                // Each node is either one exhibition (TotalUnaExhibicion set, MontoDiario and
                // TotalParcialidad zero) or instalments (TotalParcialidad with a nonzero
                // MontoDiario). A positive 039 amount requires TotalUnaExhibicion on every node,
                // and a positive 044 amount requires TotalParcialidad on every node. Example: a
                // 039 of 20000 with one node holding TotalUnaExhibicion 20000 and zeros elsewhere
                // passes.
                if (nom5.jubilacion != null)
                {
                    foreach (eJubilacionPensionRetiro12 jb in nom5.jubilacion)
                    {
                        if (jb.TotalUnaExhibicion != 0)
                        {
                            if (jb.MontoDiario != 0)
                            {
                                return "No debe existir MontoDiario si hay TotalUnaExhibicion";
                            }
                            if (jb.TotalParcialidad != 0)
                            {
                                return "No debe existir TotalParcialidad si hay TotalUnaExhibicion";
                            }
                        }
                        if ((jb.TotalParcialidad != 0) && (jb.MontoDiario == 0))
                        {
                            return "Debe existir MontoDiario si hay TotalParcialidad";
                        }
                        if ((imp_39 > 0) && (jb.TotalUnaExhibicion == 0))
                        {
                            return "TipoPercepcion 039 debe haber TotalUnaExhibicion";
                        }
                        if ((imp_44 > 0) && (jb.TotalParcialidad == 0))
                        {
                            return "TipoPercepcion 044 debe haber TotalParcialidad";
                        }
                    }
                }
                //Separacion
                if ((total_sep > 0) && ((nom5.separacion == null) || (nom5.separacion.Count <= 0)))
                {
                    // Only the presence of separacion nodes is required; their fields are not
                    // compared with any total.
                    return "Debe haber nodo SeparacionIndemnizacion";
                }
                //Deducciones
                if (nom5.TotalDeducciones != (nom5.Deduc_TotalOtrasDeducciones + nom5.Deduc_TotalImpuestosRetenidos))
                {
                    return "TotalDeducciones en Nomina no coincide con TotalOtrasDeducciones + TotalImpuestosRetenidos en Deducciones";
                }
                // The declared TotalDeducciones was already matched to the declared split above;
                // the summed values are compared after the loop. Example: 002 of 150 and another
                // type of 50 give isr_retenido 150, otras_deducciones 50 and tot_deduc 200. These
                // must equal 150, 50 and 200 on the record.
                if (nom5.deduccion != null)
                {
                    foreach (eDeduccion12 dc in nom5.deduccion)
                    {
                        if (!lib_nomina12.Nomina12.deduccion_valida(dc.TipoDeduccion))
                        {
                            return "Tipo Deduccion invalida " + dc.TipoDeduccion;
                        }
                        // Zero and negative deduction amounts fail, unlike otros pagos, where 002
                        // may be zero.
                        if (dc.Importe <= 0)
                        {
                            return "Importe en Deduccion " + dc.TipoDeduccion + " menor igual a CERO";
                        }
                        if (dc.Clave.Length > 15)
                        {
                            return "Clave Deduccion max 15 caracteres " + dc.Clave;
                        }
                        if (dc.Concepto.Length > 100)
                        {
                            return "Concepto Deduccion max 100 caracteres " + dc.Concepto;
                        }
                        if (!R.valida_expReg("[^|]{3,15}", dc.Clave))
                        {
                            return "Clave Deduccion " + dc.Clave + " invalida";
                        }
                        if (!R.valida_expReg("[^|]{1,100}", dc.Concepto))
                        {
                            return "Concepto Deduccion " + dc.Concepto + " invalida";
                        }

                        tot_deduc += dc.Importe;
                        // Type 002 is counted as retained tax and every other type as other
                        // deductions.
                        if (dc.TipoDeduccion == "002")
                        {
                            isr_retenido += dc.Importe;
                        }
                        else
                        {
                            otras_deducciones += dc.Importe;
                        }
                        // 006 is also counted in otras_deducciones above; inc_deducc keeps it
                        // apart for the incapacidad comparison.
                        if (dc.TipoDeduccion == "006")
                        {
                            inc_deducc += dc.Importe;
                        }
                    }
                }
                // A nonzero declared retained-tax total with no 002 deduction gets its own message
                // before the general mismatch test.
                if ((isr_retenido == 0) && (nom5.Deduc_TotalImpuestosRetenidos != 0))
                {
                    return "NO debe haber atributo TotalImpuestosRetenidos en Deducciones si no hay Deduccion con TipoDeduccion=002";
                }
                // Each part of the split must equal its declared total.
                else if ((isr_retenido != nom5.Deduc_TotalImpuestosRetenidos) || (otras_deducciones != nom5.Deduc_TotalOtrasDeducciones))
                {
                    return "No coincide totales de deducciones";
                }
                //OtrosPagos
                if (nom5.otrosPagos == null)
                {
                    // A null otrosPagos list cannot carry a positive TotalOtrosPagos, and it fails
                    // outright for TipoRegimen 02, which needs a 002, 007 or 008 payment.
                    if (nom5.TotalOtrosPagos > 0)
                    {
                        return "No debe existir Atributo TotalOtrosPagos en Nomina si no hay nodos de OtrosPagos";
                    }
                    if (nom5.TipoRegimen == "02")
                    {
                        return "NOM226 El elemento OtroPago no contiene un atributo TipoOtroPago con la clave 002 o se registró junto con otro atributo TipoOtroPago con clave 007 o 008.";
                    }
                }
                else
                {
                    // con_002 marks a 002 payment and con_78 a 007 or 008 payment; for TipoRegimen
                    // 02, exactly one must be set after the loop. Example: 002 alone passes, 002
                    // with 007 fails, and a list with neither fails.
                    bool con_002 = false;
                    bool con_78 = false;
                    if (nom5.otrosPagos != null)
                    {
                        foreach (eOtrosPagos12 op in nom5.otrosPagos)
                        {
                            if (!lib_nomina12.Nomina12.tipoOtroPago_valida(op.TipoOtroPago))
                            {
                                return "TipoOtroPago invalida " + op.TipoOtroPago;
                            }
                            if (op.Importe < 0)
                            {
                                return "Importe OtroPago " + op.TipoOtroPago + " menor a CERO";
                            }
                            // Type 002 may have a zero Importe; every other type must be positive.
                            if ((op.TipoOtroPago != "002") && (op.Importe == 0))
                            {
                                return "Importe OtroPago " + op.TipoOtroPago + "  igual a CERO";
                            }
                            if (op.Clave.Length > 15)
                            {
                                return "Clave OtroPago max 15 caracteres " + op.Clave;
                            }
                            if (op.Concepto.Length > 100)
                            {
                                return "Concepto OtroPago max 100 caracteres " + op.Concepto;
                            }
                            if (!R.valida_expReg("[^|]{3,15}", op.Clave))
                            {
                                return "Clave OtroPago " + op.Clave + " invalida";
                            }
                            if (!R.valida_expReg("[^|]{1,100}", op.Concepto))
                            {
                                return "Concepto OtroPago " + op.Concepto + " invalida";
                            }

                            otrosPagos += op.Importe;
                            if (op.TipoOtroPago == "002")
                            {
                                if ((op.subsidio == null) || (op.subsidio.Count <= 0))
                                {
                                    return "Para TipoOtroPago 002 es obligatorio el nodo SubsidioAlEmpleo";
                                }
                                // Every subsidio node needs SubsidioCausado at least equal to the
                                // payment Importe. Example: Importe 200 with SubsidioCausado 250
                                // passes; with 180 it fails.
                                foreach (eSubsidioAlEmpleo12 su in op.subsidio)
                                {
                                    if (op.Importe > su.SubsidioCausado)
                                    {
                                        return "El valor de SubsidioCausado debe ser >= que importe de OtroPago";
                                    }
                                }
                            }
                            else if ((op.subsidio != null) && (op.subsidio.Count > 0))
                            {
                                return "no debe existir Subsidio para TipoOtroPago distinto de 002";
                            }

                            if (op.TipoOtroPago == "006")
                            {
                                if ((op.saldoFavor == null) || (op.saldoFavor.Count <= 0))
                                {
                                    return "Para TipoOtroPago 006 es obligatorio el nodo CompenesacionSaldosAFavor";
                                }
                                // Each saldoFavor node must satisfy RemanenteSalFav + Importe =
                                // SaldoAFavor exactly. Example: remanente 100 and importe 400 need
                                // SaldoAFavor 500.
                                foreach (eCompensacionSaldosAFavor12 sf in op.saldoFavor)
                                {
                                    if ((sf.RemanenteSalFav + op.Importe) != sf.SaldoAFavor)
                                    {
                                        return "El valor de SaldoAFavor debe ser que (importe de OtroPago + RemanenteSalFav)";
                                    }
                                }
                            }
                            // Outside TipoRegimen 02, a type passing Q.dentro on 002,007,008 fails
                            // at once, so the flags decide anything only under regime 02.
                            if ((nom5.TipoRegimen != "02") && (Q.dentro(op.TipoOtroPago, "002,007,008")))
                            {
                                return "TipoOtroPago " + op.TipoOtroPago + " no es permitido con TipoRegimen " + nom5.TipoRegimen;
                            }
                            if (op.TipoOtroPago == "002")
                            {
                                con_002 = true;
                            }

                            if ((op.TipoOtroPago == "007"))
                            {
                                con_78 = true;
                            }

                            if ((op.TipoOtroPago == "008"))
                            {
                                con_78 = true;
                            }

                        }
                    }
                    // A non-null but empty otrosPagos list leaves both flags false, so regime 02
                    // fails here just as it does for a null list.
                    if (nom5.TipoRegimen == "02")
                    {
                        if (con_002 && con_78)
                        {
                            return "NOM226 El elemento OtroPago no contiene un atributo TipoOtroPago con la clave 002 o se registró junto con otro atributo TipoOtroPago con clave 007 o 008.";
                        }
                        if (!con_002 && !con_78)
                        {
                            return "NOM226 El elemento OtroPago no contiene un atributo TipoOtroPago con la clave 002 o se registró junto con otro atributo TipoOtroPago con clave 007 o 008.";
                        }
                    }
                }
                //valida Incapacidad
                if (nom5.incapacidades != null)
                {
                    // Only TipoIncapacidad is checked per node; ImporteMonetario is summed into
                    // imp_incap.
                    foreach (eIncapacidad12 inc in nom5.incapacidades)
                    {
                        if (!lib_nomina12.Nomina12.tipoIncapacidad_valida(inc.TipoIncapacidad))
                        {
                            return "TipoIncapacidad invalida " + inc.TipoIncapacidad;
                        }
                        imp_incap += inc.ImporteMonetario;
                    }
                }
                // Deduccion 006 and percepcion 014 cannot both be present, and whichever is
                // present must equal the incapacidades total. Example: a 006 of 300 with
                // incapacidades of 100 and 200 passes; with no incapacidades, imp_incap is 0 and
                // it fails.
                if ((inc_deducc > 0) && (imp_14 > 0))
                {
                    return "No debe haber Percepcion 014 y Deduccion 006 en un recibo";
                }
                else if ((inc_deducc > 0) && (inc_deducc != imp_incap))
                {
                    return "No coincide total Incapacidades:ImporteMonetario con Deducciones con TipoDeduccion 006";
                }
                if ((imp_14 > 0) && (imp_14 != imp_incap))
                {
                    return "No coincide total Incapacidades:ImporteMonetario con Percepciones 014";
                }
                // Summed amounts are compared with the declared totals last. A non-null empty
                // otrosPagos list with a positive TotalOtrosPagos fails here, since its sum stays
                // 0.
                if (imp_tot_percep != nom5.TotalPercepciones)
                    return "No concuerdan TotalPercepciones";
                if (otrosPagos != nom5.TotalOtrosPagos)
                {
                    return "No concuerdan TotalOtrosPagos";
                }
                if (tot_deduc != nom5.TotalDeducciones)
                {
                    return "No concuerdan TotalDeducciones";
                }

                // An empty string signals that every rule passed.
                return "";
            }
        }

        public class eDomicilio
        {
            public string calle = "";
            public string noExterior = "";
            public string noInterior = "";
            public string colonia = "";
            public string localidad = "";
            public string referencia = "";
            public string municipio = "";
            public string estado = "";
            public string pais = "";
            public string cp = "";
        }
        public class ePartes
        {
            public decimal cantidad = 0;
            public string um = "";
            public string identificacion = "";
            public string descripcion = "";
            public decimal valor_unit = 0;
            public decimal importe = 0;
            public string pedimento = "";
            /// <summary>
            /// Defaults to the same 1 January 1900 value that Nomina12 uses for unset dates.
            /// </summary>
            public DateTime pedimentoFecha = new DateTime(1900, 1, 1);
        }

        /// <summary>
        /// One node per subcontracting entry; valida requires the PorcentajeTiempo values across
        /// the list to total exactly 100 and does not read RfcLabora.
        /// </summary>
        public class eSubContratacion12
        {
            public string RfcLabora = "";
            public decimal PorcentajeTiempo = 0;
        }

        public class eAccionesOTitulos12
        {
            public decimal ValorMercado = 0;
            public decimal PrecioAlOtorgarse = 0;
        }

        /// <summary>
        /// ImportePagado across a 019 percepcion's nodes must sum to its gravado plus exento, and
        /// TipoHoras must pass lib_nomina12.Nomina12.tipoHoras_valida; Dias and HorasExtra are not
        /// read by valida.
        /// </summary>
        public class eHorasExtra12
        {
            public int Dias = 0;
            public string TipoHoras = "";
            public decimal HorasExtra = 0;
            public decimal ImportePagado = 0;
        }

        /// <summary>
        /// acciones and horasExtra start null; valida treats null and empty alike and requires each
        /// list to be non-empty exactly when the type is 045 or 019.
        /// </summary>
        public class ePercepcion12
        {
            public string TipoPercepcion = "";
            public string Clave = "";
            public string Concepto = "";
            public decimal ImporteGravado = 0;
            public decimal ImporteExento = 0;
            public List<eAccionesOTitulos12> acciones = null;     //Percepcion 045
            public List<eHorasExtra12> horasExtra = null;     // Percepcion 019
        }

        /// <summary>
        /// Zero means absent for the first three fields: a node carries TotalUnaExhibicion alone,
        /// or TotalParcialidad with a nonzero MontoDiario.
        /// </summary>
        public class eJubilacionPensionRetiro12
        {
            public decimal TotalUnaExhibicion = 0;
            public decimal TotalParcialidad = 0;
            public decimal MontoDiario = 0;
            public decimal IngresoAcumulable = 0;
            public decimal IngresoNoAcumulable = 0;
        }

        /// <summary>
        /// valida requires at least one such node when separation amounts exist but reads none of
        /// these fields.
        /// </summary>
        public class eSeparacionIndemnizacion12
        {
            public decimal TotalPagado = 0;
            public int NumAnosServicio = 0;
            public decimal UltimoSueldoMensOrd = 0;
            public decimal IngresoAcumulable = 0;
            public decimal IngresoNoAcumulable = 0;
        }

        /// <summary>
        /// Importe must be positive; type 002 counts as retained tax and every other type as other
        /// deductions.
        /// </summary>
        public class eDeduccion12
        {
            public string TipoDeduccion = "";
            public string Clave = "";
            public string Concepto = "";
            public decimal Importe = 0;
        }

        /// <summary>
        /// SubsidioCausado must be at least the Importe of the owning 002 payment.
        /// </summary>
        public class eSubsidioAlEmpleo12
        {
            public decimal SubsidioCausado = 0;
        }

        /// <summary>
        /// SaldoAFavor must equal RemanenteSalFav plus the owning 006 payment's Importe.
        /// </summary>
        public class eCompensacionSaldosAFavor12
        {
            public decimal SaldoAFavor = 0;
            public int Ano = 0;     //XSD pusieron xs:gYear 
            public decimal RemanenteSalFav = 0;
        }

        /// <summary>
        /// Importe may be zero only for type 002; subsidio is required for 002 and refused for
        /// other types, and saldoFavor is required for 006.
        /// </summary>
        public class eOtrosPagos12
        {
            public string TipoOtroPago = "";
            public string Clave = "";
            public string Concepto = "";
            public decimal Importe = 0;
            public List<eSubsidioAlEmpleo12> subsidio = null;     //OtroPago 002
            public List<eCompensacionSaldosAFavor12> saldoFavor = null;     // OtroPago 006
        }

        /// <summary>
        /// ImporteMonetario values are summed and must match deduction 006 or percepcion 014 when
        /// either is present; DiasIncapacidad is not read.
        /// </summary>
        public class eIncapacidad12
        {
            public decimal DiasIncapacidad = 0;
            public string TipoIncapacidad = "";
            public decimal ImporteMonetario = 0;
        }

        /// <summary>
        /// Record passed to valida; empty strings, zeros, null lists and 1 January 1900 mean
        /// absent. TipoNomina defaults to O, so a record with untouched defaults fails only if
        /// PeriodicidadPago is set to 99.
        /// </summary>
        public class Nomina12
        {
            public string version = "1.2";
            public string clave_nomina = "";
            public string TipoNomina = "O";
            public DateTime FechaPago = new DateTime(1900, 1, 1);
            public DateTime FechaInicialPago = new DateTime(1900, 1, 1);
            public DateTime FechaFinalPago = new DateTime(1900, 1, 1);
            public decimal NumDiasPagados = 0;
            public decimal TotalPercepciones = 0;
            public decimal TotalDeducciones = 0;
            public decimal TotalOtrosPagos = 0;
            //emisor
            public string EmisorCurp = "";
            public string RegistroPatronal = "";
            public string RfcPatronOrigen = "";
            public string SNCF_OrigenRecurso = "";
            public decimal SNCF_MontoRecursoPropio = 0;
            public string CURP = "";
            public string NumSeguridadSocial = "";
            /// <summary>
            /// Must stay at its default when RegistroPatronal is empty; when RegistroPatronal is
            /// set, the default counts as missing.
            /// </summary>
            public DateTime FechaInicioRelLaboral = new DateTime(1900, 1, 1);
            public string Antiguedad = "";
            public string TipoContrato = "";
            public string Sindicalizado = "No";
            public string TipoJornada = "";
            public string TipoRegimen = "";
            public string NumEmpleado = "";
            public string Departamento = "";
            public string Puesto = "";
            public string RiesgoPuesto = "";
            public string PeriodicidadPago = "";
            public string Banco = "";
            public string CuentaBancaria = "";
            public decimal SalarioBaseCotApor = 0;
            public decimal SalarioDiarioIntegrado = 0;
            public string ClaveEntFed = "";
            public List<eSubContratacion12> subcontratacion = null;
            /// <summary>
            /// These three totals must add up to Perc_TotalGravado plus Perc_TotalExento, and each
            /// must equal the summed percepciones of its bucket.
            /// </summary>
            public decimal TotalSueldos = 0;
            public decimal TotalSeparacionIndemnizacion = 0;
            public decimal TotalJubiliacionPensionRetiro = 0;
            public decimal Perc_TotalGravado = 0;
            public decimal Perc_TotalExento = 0;
            public List<ePercepcion12> percepcion = null;
            public List<eJubilacionPensionRetiro12> jubilacion = null;
            public List<eSeparacionIndemnizacion12> separacion = null;
            /// <summary>
            /// The two declared deduction parts must add up to TotalDeducciones and each must equal
            /// its summed deductions.
            /// </summary>
            public decimal Deduc_TotalOtrasDeducciones = 0;
            public decimal Deduc_TotalImpuestosRetenidos = 0;
            public List<eDeduccion12> deduccion = null;
            public List<eOtrosPagos12> otrosPagos = null;
            public List<eIncapacidad12> incapacidades = null;

            public string nombre = "";
            public string cp = "";
            public string rfc = "";
            public decimal total_a_pagar = 0;

            public string xml = "";
            public string email = "";
            public string arch_xml = "";
            public string arch_pdf = "";
            public string let_recibo = "";
            public string obs = "";
            public string addenda = "";

        }
    }
}
