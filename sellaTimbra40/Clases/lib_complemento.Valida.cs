/*
 * Checks complement objects attached to a fiscal document through overloads of valida on the
 * nested class CC, each returning a text message where "" means no problem was found. The payroll
 * overload returns as soon as one check fails, so the caller gets a single message. The notary,
 * vehicle and education overloads instead collect every failure as lines ending in "\n". The Ine
 * overload does both and also rewrites the object's comite value. Many overloads return "" for any
 * input, and the used-vehicle overload appends the messages from the customs-data overloads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SQLite;
using lib_r;
using lib_q;
using System.Xml.XPath;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

namespace sellaTimbra40.Clases
{
    public partial class lib_complemento
    {
        public partial class CC
        {
            /// <summary>
            /// Runs payroll checks in a fixed order and returns the first failure's message, or ""
            /// when all pass. Header fields come first, then employee and bank data, then the
            /// social-security group. Perceptions, deductions, other payments and incapacities
            /// follow, and their running sums are compared with the declared totals at the end.
            /// Because the method returns at the first failure, moving a check changes which
            /// message a caller sees when an object has several problems.
            /// </summary>
            public static string valida(Nomina12 nom5)
            {
                // These accumulators start at zero and are filled only by the loops below, so a
                // null list leaves its sums at zero; follow the loop that feeds each one, since
                // several hold amounts of types other than their names suggest.
                decimal suma_perc_gravados;
                decimal suma_perc_exentos;
                decimal suma_perc_gravadosexentos;
                decimal suma__perc_052;
                decimal suma__perc_17_18_19;
                decimal suma__perc_39_44;
                decimal suma__perc_039;
                decimal suma__perc_044;
                decimal importes_deducciones;
                decimal suma__ded_gravada;
                decimal suma__ded_exenta;

                decimal  total_importes_incapas;  //suma de campo: ImporteMonetario
                decimal suma_otrospagos;
                decimal otrosPagos_006;
                decimal ded_006;


                suma_perc_gravados = 0;
                suma_perc_exentos = 0;
                suma_perc_gravadosexentos = 0;

                suma__perc_052 = 0;
                suma__perc_17_18_19 = 0;
                suma__perc_39_44 = 0;
                suma__perc_039 = 0;
                suma__perc_044 = 0;

                importes_deducciones = 0;
                suma__ded_gravada = 0;
                suma__ded_exenta = 0;

                total_importes_incapas = 0;
                suma_otrospagos = 0;
                otrosPagos_006 = 0;
                ded_006 = 0;


                if (!lib_nomina12.Nomina12.tipoNomina_valida(nom5.TipoNomina))
                    return "TipoNomina invalida "+nom5.TipoNomina;

                // Only the case where both totals are zero is rejected; a payroll with perceptions
                // only or other payments only passes here.
                if (nom5.TotalPercepciones == 0 && nom5.TotalOtrosPagos == 0)
                    return "Nomina TotalPercepciones y TotalOtrosPagos estan en cero";

                // Equal dates pass; only a final date strictly earlier than the initial date is
                // rejected.
                if (nom5.FechaFinalPago < nom5.FechaInicialPago)
                    return "FechaInicialPago es posterior a FechaFinalPago";


                // An empty emitter CURP skips validation, so this attribute is optional, unlike
                // the employee CURP below.
                if (nom5.EmisorCurp != "")
                {
                    if (!R.valida_CURP(nom5.EmisorCurp))
                        return "Curp Emisor invalida " + nom5.EmisorCurp;
                }

                // Only an upper bound is enforced here; zero or negative day counts are not
                // rejected by this check.
                if (nom5.NumDiasPagados > 999)
                    return "Max NumDiasPagados es 999";

                if (nom5.SNCF_OrigenRecurso != "")
                {
                    if (!lib_nomina12.Nomina12.origen_recurso_valida(nom5.SNCF_OrigenRecurso))
                        return "OrigenRecurso invalido " + nom5.SNCF_OrigenRecurso;
                }
                // "IM" requires a nonzero MontoRecursoPropio; every other OrigenRecurso, including
                // "", forbids a positive one. For example, "" with 0 passes and "IM" with 0
                // returns.
                if (nom5.SNCF_OrigenRecurso == "IM")
                {
                    if (nom5.SNCF_MontoRecursoPropio == 0)
                        return "NO existe atributo MontoRecursoPropio para OrigenRecurso=IM";
                }
                else
                {
                    if (nom5.SNCF_MontoRecursoPropio > 0)
                        return "Existe atributo MontoRecursoPropio para OrigenRecurso <> IM";
                }


                if(nom5.NumEmpleado.Length>15)
                    return "Num Empleado de 15 caracters maximo";

                // An empty CURP returns before R.valida_CURP is called, so the employee CURP is
                // mandatory.
                if (nom5.CURP == "" || !R.valida_CURP(nom5.CURP))
                        return "CURP empleado invalida";


                if (!lib_nomina12.Nomina12.tipoContrato_valida(nom5.TipoContrato))
                    return "Tipo Contrato invalido "+nom5.TipoContrato;

                // An empty TipoJornada skips the check, making it optional.
                if(nom5.TipoJornada!="")
                    if (!lib_nomina12.Nomina12.tipoJornada_valida(nom5.TipoJornada))
                        return "Tipo Jornada invalido " + nom5.TipoJornada;

                if (!lib_nomina12.Nomina12.periodicidad_valida(nom5.PeriodicidadPago))
                    return "Tipo PeriodicidadPago invalido " + nom5.PeriodicidadPago;


                // TipoNomina "E" must use periodicity "99" and "O" must not; any other TipoNomina
                // accepted above gets no periodicity rule.
                if(nom5.TipoNomina=="E")
                {
                    if (nom5.PeriodicidadPago != "99")
                        return "Periodicidad debe ser 99 para TipoNomina E";

                }
                else if (nom5.TipoNomina == "O")
                {
                    if (nom5.PeriodicidadPago == "99")
                        return "Periodicidad no debe ser 99 para TipoNomina O";

                }

                if (!lib_nomina12.Nomina12.tipoRegimen_valida(nom5.TipoRegimen))
                    return "Tipo Regimen invalido " + nom5.TipoRegimen;


                // Contract and regime must agree in both directions. When Q.dentro accepts
                // TipoContrato for the 01–08 list, TipoRegimen must be accepted for "02,03,04".
                // Otherwise TipoRegimen must not be, so contract "09" with regime "02" returns at
                // the else branch.
                if(Q.dentro(nom5.TipoContrato, "01,02,03,04,05,06,07,08"))
                {
                    if(!Q.dentro(nom5.TipoRegimen, "02,03,04"))
                        return "TipoRegimen "+nom5.TipoRegimen+" invalido para TipoContrato "+nom5.TipoContrato;
                }
                else 
                {
                    if(Q.dentro(nom5.TipoRegimen,"02,03,04"))
                        return "TipoRegimen "+nom5.TipoRegimen+" invalido para TipoContrato "+nom5.TipoContrato;
                }


                // The pattern check runs on any non-empty account before the bank-dependent length
                // rules below.
                if(nom5.CuentaBancaria!="")
                {
                    if (!R.valida_expReg("[0-9]{10,18}", nom5.CuentaBancaria))
                        return "Cuenta Bancaria no cumple con patron";
                }

                // With a bank key, the account length decides; without one, a non-empty account is
                // treated as an 18-character CLABE and also passed to R.valida_CLABE.
                if(nom5.Banco!="")
                {
                    if(!lib_nomina12.Nomina12.bancos_valida(nom5.Banco))
                        return "Clave banco invalida "+nom5.Banco;

                    // The nested tests accept lengths 10, 11, 15 and 16 only. Any other length
                    // returns, including 0 when a bank is given but the account is empty, and 18
                    // when a CLABE is sent together with a bank key.
                    if(nom5.CuentaBancaria.Length!=10)
                        if (nom5.CuentaBancaria.Length != 11)
                            if (nom5.CuentaBancaria.Length != 15)
                                if (nom5.CuentaBancaria.Length != 16)
                                    return "CuentaBancaria puede ser de 10,11,16 digitos si hay banco";
                }
                else
                {
                    if (nom5.CuentaBancaria != "")
                    {
                        if(nom5.CuentaBancaria.Length!=18)
                            return "CuentaBancaria no es CLABE";

                        if (!R.valida_CLABE(nom5.CuentaBancaria))
                            return "CuentaBancaria CLABE invalida";
                    }
                }


                // Each length limit is checked before its pattern, so a 101-character Puesto gets
                // the length message rather than the pattern message.
                if (nom5.RegistroPatronal.Length > 20)
                    return "RegistroPatronal max 20 caracteres";

                if (nom5.Puesto.Length > 100)
                    return "Puesto max 100 caracteres";

                if (nom5.Puesto != "")
                {
                    if (!R.valida_expReg("[^|]{1,100}", nom5.Puesto))
                        return "Puesto invalido:" + nom5.Puesto;
                }

                if (nom5.Departamento.Length > 100)
                    return "Departamento max 100 caracteres";

                if (nom5.Departamento != "")
                {
                    if (!R.valida_expReg("[^|]{1,100}", nom5.Departamento))
                        return "Departamento invalido";
                }



                // RegistroPatronal switches a whole group. With it, NumSeguridadSocial,
                // FechaInicioRelLaboral, Antiguedad, RiesgoPuesto and SalarioDiarioIntegrado must
                // be present and the contract must be in the 01–08 list. Without it, all five must
                // be absent and the contract must be outside that list. Presence is tested before
                // format, so an empty NumSeguridadSocial gets the presence message, not the
                // pattern one.
                if (nom5.RegistroPatronal!="")
                {
                    if(nom5.NumSeguridadSocial=="")
                        return "con RegistroPatronal debe existir NumSeguridadSocial";

                    // The fixed DateTime compared here is what this code counts as no start date;
                    // any other value counts as present.
                    if(nom5.FechaInicioRelLaboral==new DateTime(1900,1,1))
                        return "con RegistroPatronal debe existir FechaInicioRelLaboral";

                    if(nom5.Antiguedad=="")
                        return "con RegistroPatronal debe existir Antiguedad";

                    if (nom5.RiesgoPuesto == "")
                        return "con RegistroPatronal debe existir RiesgoPuesto";

                    if(nom5.SalarioDiarioIntegrado==0m)
                        return "con RegistroPatronal debe existir SalarioDiarioIntegrado";

                    if(!Q.dentro(nom5.TipoContrato,"01,02,03,04,05,06,07,08"))
                        return "No debe exitir RegistroPatronal para TipoContrato "+nom5.TipoContrato;




                    if(!R.valida_expReg("[0-9]{1,15}",nom5.NumSeguridadSocial))
                        return "NumSeguridadSocial no cumple con patron, max 15 digitos";

                    if(!lib_nomina12.Nomina12.riesgoPuesto_valida(nom5.RiesgoPuesto))
                        return "Riesgo Puesto invalido "+nom5.RiesgoPuesto;

                    // Antiguedad passes when it equals "P0W" or when either pattern accepts it.
                    // For example, "P52W" fits the week form, and "P1Y2M3D" fits the
                    // year-month-day alternative with Y=1, M=2 and D=3.
                    if(nom5.Antiguedad != "P0W" && !R.valida_expReg("P[1-9][0-9]{0,3}W",nom5.Antiguedad) 
                        && !R.valida_expReg("P(([1-9][0-9]{0,3})|0)W|P([1-9][0-9]?Y)?(([1-9]|1[012])M)?(0|[1-9]|[12][0-9]|3[01])D", nom5.Antiguedad))
                        return "Error en Antiguedad: "+nom5.Antiguedad;


                }
                else
                {
                    if(nom5.NumSeguridadSocial!="")
                        return "sin RegistroPatronal no debe existir NumSeguridadSocial";

                    if (nom5.FechaInicioRelLaboral != new DateTime(1900, 1, 1))
                        return "sin RegistroPatronal no debe existir FechaInicioRelLaboral";

                    if (nom5.Antiguedad != "")
                        return "sin RegistroPatronal no debe existir Antiguedad";

                    if (nom5.RiesgoPuesto != "")
                        return "sin RegistroPatronal no debe existir RiesgoPuesto";

                    // Here only a positive SalarioDiarioIntegrado counts as present, while the
                    // branch above treats any nonzero value as present.
                    if (nom5.SalarioDiarioIntegrado > 0m)
                        return "sin RegistroPatronal no debe existir SalarioDiarioIntegrado";


                    if (Q.dentro(nom5.TipoContrato,"01,02,03,04,05,06,07,08"))
                        return "Debe exitir RegistroPatronal para TipoContrato "+nom5.TipoContrato;

                }

                // suma_perc_gravados first holds the total PorcentajeTiempo over the
                // subcontracting entries. A null or empty list skips the test; otherwise the total
                // must be exactly 100, so 60 + 40 passes and 60 + 30 returns.
                suma_perc_gravados = 0;
                if (nom5.subcontratacion != null)
                {
                    foreach (eSubContratacion12 sc in nom5.subcontratacion)
                    {
                        suma_perc_gravados += sc.PorcentajeTiempo;
                    }

                    if (nom5.subcontratacion.Count > 0)
                        if (suma_perc_gravados != 100)
                            return "Suma de PorcentajeTiempo en Subcontratacion debe ser 100";
                }


                // The same variable is then reset to the sum of the three declared perception
                // totals, and that sum must equal Perc_TotalGravado + Perc_TotalExento. For
                // example, TotalSueldos 1000 with 800 taxed and 200 exempt passes.
                suma_perc_gravados = nom5.TotalSueldos + nom5.TotalSeparacionIndemnizacion + nom5.TotalJubiliacionPensionRetiro;

                if (nom5.Perc_TotalGravado + nom5.Perc_TotalExento != suma_perc_gravados)
                    return "Percepciones no coincide TP+TD+TOP = TG+TE";


                if (nom5.percepcion != null)
                {
                    foreach (ePercepcion12 perc in nom5.percepcion)
                    {
                        if (!lib_nomina12.Nomina12.tipoPercepcion_valida(perc.TipoPercepcion))
                            return "TipoPercepcion Invalida " + perc.TipoPercepcion;

                        // Only the combined amount must be positive, so a perception with
                        // ImporteGravado 0 and ImporteExento 50 passes.
                        if (perc.ImporteGravado + perc.ImporteExento <= 0m)
                            return "Percepcion " + perc.TipoPercepcion + " importes en cero";

                        // The length test runs first, so a 16-character key gets the max-15
                        // message. A 2-character key passes it and then fails the 3–15 pattern
                        // check.
                        if(perc.Clave.Length>15)
                            return "Clave Percepcion max 15 caracteres "+perc.Clave;

                        if (perc.Concepto.Length > 100)
                            return "Concepto Percepcion max 100 caracteres " + perc.Concepto;

                        if (!R.valida_expReg("[^|]{3,15}", perc.Clave))
                            return "Clave Percepcion " + perc.Clave + " invalida";

                        if (!R.valida_expReg("[^|]{1,100}", perc.Concepto))
                            return "Concepto Percepcion " + perc.Concepto + " invalida";


                        suma_perc_gravados += perc.ImporteGravado;
                        suma_perc_exentos += perc.ImporteExento;
                        // This combined sum is the value compared with TotalPercepciones at the
                        // end of the method.
                        suma_perc_gravadosexentos += (perc.ImporteGravado + perc.ImporteExento);

                        // Type 019 requires a non-empty horasExtra list. Every other type must
                        // have a null or empty one, so only 019 perceptions reach the overtime
                        // total check below.
                        if (perc.TipoPercepcion == "019")
                        {
                            if(perc.horasExtra==null)
                                return "TipoPercepcion 019 y no hay nodo HorasExtra";

                            if(perc.horasExtra.Count<1)
                                return "TipoPercepcion 019 y no hay nodo HorasExtra";
                        }
                        else 
                        {
                            if(perc.horasExtra!=null)
                                if (perc.horasExtra.Count > 0)
                                    return "TipoPercepcion no es 019 y hay nodo HorasExtra";
                        }

                        // Overtime nodes are checked whenever the list is present and not empty.
                        // Their ImportePagado values must add up to exactly the perception's taxed
                        // plus exempt amount.
                        if(perc.horasExtra!=null && perc.horasExtra.Count>0)
                        {
                            decimal totalimphoras=0;
                            foreach(eHorasExtra12 hr in perc.horasExtra)
                            {
                                if(!lib_nomina12.Nomina12.tipoHoras_valida(hr.TipoHoras))
                                    return "TipoHoras "+hr.TipoHoras+" invalid en Complemento de Nomina";

                                totalimphoras+=hr.ImportePagado;
                            }

                            // For example, two overtime entries paying 300 and 200 match a
                            // perception with 250 taxed and 250 exempt, but not one totalling 450.
                            if(totalimphoras!=perc.ImporteGravado+perc.ImporteExento)
                            return "Suma Importes Horas Extra no coincide con Importe de la Percepcion 019";
                        }

                        // Type 045 requires a non-empty acciones list, and every other type must
                        // have none; the entries themselves are not examined here.
                        if(perc.TipoPercepcion=="045")
                        {
                            if(perc.acciones==null)
                                return "TipoPercepcion 045 debe haber nodo AccionesOTitulos";

                            if(perc.acciones.Count<1)
                                return "TipoPercepcion 045 debe haber nodo AccionesOTitulos";
                        }
                        else
                        {
                            if(perc.acciones!=null)
                                if(perc.acciones.Count>0)
                                    return "TipoPercepcion no es 045 NO debe haber nodo AccionesOTitulos";
                        }


                        // When Q.dentro rejects the five-code list, the amount goes to
                        // suma__perc_052, which must later equal TotalSueldos. Otherwise the
                        // amount is tested against the 022/023/025 and 039/044 lists, which feed
                        // the sums compared with TotalSeparacionIndemnizacion and
                        // TotalJubiliacionPensionRetiro.
                        if (!Q.dentro(perc.TipoPercepcion, "022,023,025,039,044"))
                            suma__perc_052 += perc.ImporteGravado + perc.ImporteExento;
                        else
                        {
                            if(Q.dentro(perc.TipoPercepcion, "022,023,025"))
                                suma__perc_17_18_19 += perc.ImporteGravado + perc.ImporteExento;

                            if(Q.dentro(perc.TipoPercepcion, "039,044"))
                                suma__perc_39_44 += perc.ImporteGravado + perc.ImporteExento;
                        }

                        // Types 039 and 044 are also summed on their own, because the
                        // retirement-node checks below depend on which of them appears.
                        if (perc.TipoPercepcion == "039")
                            suma__perc_039 += perc.ImporteGravado + perc.ImporteExento;

                        if (perc.TipoPercepcion == "044")
                            suma__perc_044 += perc.ImporteGravado + perc.ImporteExento;

                        // Perception 014 amounts go into suma__ded_gravada. That sum must later
                        // equal the incapacity ImporteMonetario total and must not coexist with
                        // type 006 deductions.
                        if (perc.TipoPercepcion == "014")
                            suma__ded_gravada += perc.ImporteGravado + perc.ImporteExento;
                    }
                }


                // Each declared total must follow its bucket: a positive bucket needs a nonzero
                // total, and an empty bucket needs a zero total. These presence tests give
                // specific messages before the exact equality tests below.
                if(suma__perc_052>0 && nom5.TotalSueldos==0)
                    return "Debe exitir atributo TotalSueldos";

                if (suma__perc_052 == 0)
                    if(nom5.TotalSueldos!=0)
                        return "NO debe exitir atributo TotalSueldos";

                
                if(suma__perc_17_18_19>0)
                    if(nom5.TotalSeparacionIndemnizacion==0)
                        return "Debe exitir atributo TotalSeparacionIndemnizacion";

                if(suma__perc_17_18_19==0)
                {
                    if(nom5.TotalSeparacionIndemnizacion!=0)
                        return "NO debe exitir atributo TotalSeparacionIndemnizacion";
                }

                if(suma__perc_39_44>0)
                    if(nom5.TotalJubiliacionPensionRetiro==0)
                        return "debe exitir atributo TotalJubilacionPensionRetiro";

                if(suma__perc_39_44==0)
                {
                    if(nom5.TotalJubiliacionPensionRetiro!=0)
                        return "NO debe exitir atributo TotalJubilacionPensionRetiro";
                }


                // The comparisons use exact decimal equality with no tolerance, so 1000.00 against
                // 1000.01 returns.
                if(nom5.TotalSueldos!=suma__perc_052)
                    return "Percepciones TotalSueldos no coincide";

                if(nom5.TotalSeparacionIndemnizacion!=suma__perc_17_18_19)
                    return "Percepciones TotalSeparacionIndemnizacion no coincide";

                if(nom5.TotalJubiliacionPensionRetiro!=suma__perc_39_44)
                    return "Percepciones TotalJubilacionPensionRetiro no coincide";



                // A positive retirement sum requires at least one jubilacion node, whether the
                // list is null or empty.
                if (suma__perc_39_44 > 0)
                {
                    if(nom5.jubilacion==null)
                        return "Debe haber nodos JubilacionPensionRetiro";

                    if(nom5.jubilacion.Count==0)
                        return "Debe haber nodos JubilacionPensionRetiro";
                }

                // Each retirement node is checked whenever the list exists, even with no
                // retirement perceptions. TotalUnaExhibicion excludes MontoDiario and
                // TotalParcialidad, and TotalParcialidad requires MontoDiario. When both 039 and
                // 044 amounts are positive, every node would need TotalUnaExhibicion and
                // TotalParcialidad together, which the first rule forbids, so such a receipt
                // always returns here.
                if(nom5.jubilacion!=null)
                {
                    foreach(eJubilacionPensionRetiro12 jbl in nom5.jubilacion)
                    {
                        if(jbl.TotalUnaExhibicion!=0m)
                        {
                            if(jbl.MontoDiario!=0m)
                                return "No debe existir MontoDiario si hay TotalUnaExhibicion";

                            if(jbl.TotalParcialidad!=0m)
                                return "No debe existir TotalParcialidad si hay TotalUnaExhibicion";
                        }

                        if(jbl.TotalParcialidad!=0m)
                            if(jbl.MontoDiario==0m)
                                return "Debe existir MontoDiario si hay TotalParcialidad";

                        if(suma__perc_039>0)
                            if(jbl.TotalUnaExhibicion==0m)
                                return "TipoPercepcion 039 debe haber TotalUnaExhibicion";

                        if(suma__perc_044>0)
                            if(jbl.TotalParcialidad==0m)
                                return "TipoPercepcion 044 debe haber TotalParcialidad";
                    }
                }


                // Separation perceptions require at least one separacion node; the node contents
                // are not examined in this method.
                if (suma__perc_17_18_19 > 0)
                {
                    if(nom5.separacion==null)
                        return "Debe haber nodo SeparacionIndemnizacion";

                    if(nom5.separacion.Count==0)
                        return "Debe haber nodo SeparacionIndemnizacion";
                }



                // This compares declared values only. The computed deduction sums are compared
                // with these totals after the loop.
                if(nom5.TotalDeducciones!=nom5.Deduc_TotalOtrasDeducciones+nom5.Deduc_TotalImpuestosRetenidos)
                    return "TotalDeducciones en Nomina no coincide con TotalOtrasDeducciones + TotalImpuestosRetenidos en Deducciones";


                if(nom5.deduccion!=null)
                {
                    foreach(eDeduccion12 ded in nom5.deduccion)
                    {
                        if(!lib_nomina12.Nomina12.deduccion_valida(ded.TipoDeduccion))
                            return "Tipo Deduccion invalida "+ded.TipoDeduccion;

                        // Each deduction amount must be strictly positive; zero returns the same
                        // message as a negative amount.
                        if(ded.Importe<=0m)
                            return "Importe en Deduccion "+ded.TipoDeduccion+" menor igual a CERO";

                        if(ded.Clave.Length>15)
                            return "Clave Deduccion max 15 caracteres "+ded.Clave;

                        if (ded.Concepto.Length > 100)
                            return "Concepto Deduccion max 100 caracteres " + ded.Concepto;

                        if (!R.valida_expReg("[^|]{3,15}", ded.Clave))
                            return "Clave Deduccion " + ded.Clave + " invalida";

                        if (!R.valida_expReg("[^|]{1,100}", ded.Concepto))
                            return "Concepto Deduccion " + ded.Concepto + " invalida";

                        // This running sum is compared with TotalDeducciones at the very end of
                        // the method.
                        importes_deducciones += ded.Importe;

                        // Type 002 deductions are summed into ded_006. All other types are summed
                        // into suma__ded_exenta.
                        if (ded.TipoDeduccion == "002")
                            ded_006 += ded.Importe;
                        else
                            suma__ded_exenta += ded.Importe;

                        // Type 006 deduction amounts go into otrosPagos_006, which is later
                        // matched against the incapacity total rather than against other payments.
                        if (ded.TipoDeduccion == "006")
                            otrosPagos_006 += ded.Importe;
                    }
                }

                // This gives a specific message when there are no type 002 deductions but a
                // withheld-tax total is declared. For example, 002 deductions of 150 plus a 001 of
                // 50 need TotalImpuestosRetenidos 150 and TotalOtrasDeducciones 50.
                if(ded_006==0)
                {
                    if(nom5.Deduc_TotalImpuestosRetenidos!=0)
                    {
                        return "NO debe haber atributo TotalImpuestosRetenidos en Deducciones si no hay Deduccion con TipoDeduccion=002";
                    }
                }
                // Each part of the split must equal its declared total.
                if (ded_006 != nom5.Deduc_TotalImpuestosRetenidos || suma__ded_exenta != nom5.Deduc_TotalOtrasDeducciones)
                    return "No coincide totales de deducciones";

                // A null list allows no positive TotalOtrosPagos. An empty list runs no iterations
                // and leaves suma_otrospagos at 0 for the final comparison.
                if(nom5.otrosPagos==null)
                {
                    if(nom5.TotalOtrosPagos>0)
                        return "No debe existir Atributo TotalOtrosPagos en Nomina si no hay nodos de OtrosPagos";
                }
                else if(nom5.otrosPagos!=null)
                {
                    foreach(eOtrosPagos12 otro in nom5.otrosPagos)
                    {
                        if(!lib_nomina12.Nomina12.tipoOtroPago_valida(otro.TipoOtroPago))
                            return "TipoOtroPago invalida "+otro.TipoOtroPago;

                        if(otro.Importe<=0m)
                            return "Importe OtroPago "+otro.TipoOtroPago+" menor igual a CERO";

                        if(otro.Clave.Length>15)
                            return "Clave OtroPago max 15 caracteres "+otro.Clave;

                        if (otro.Concepto.Length > 100)
                            return "Concepto OtroPago max 100 caracteres " + otro.Concepto;

                        if (!R.valida_expReg("[^|]{3,15}", otro.Clave))
                            return "Clave OtroPago " + otro.Clave + " invalida";

                        if (!R.valida_expReg("[^|]{1,100}", otro.Concepto))
                            return "Concepto OtroPago " + otro.Concepto + " invalida";


                        suma_otrospagos += otro.Importe;

                        // Type 002 needs at least one subsidio entry, and every entry's
                        // SubsidioCausado must be at least the payment amount. For example,
                        // Importe 200 with SubsidioCausado 150 returns.
                        if(otro.TipoOtroPago=="002")
                        {
                            if(otro.subsidio==null)
                                return "Para TipoOtroPago 002 es obligatorio el nodo SubsidioAlEmpleo";

                            if(otro.subsidio.Count==0)
                                return "Para TipoOtroPago 002 es obligatorio el nodo SubsidioAlEmpleo";

                            foreach(eSubsidioAlEmpleo12 su in otro.subsidio)
                            {
                                if(otro.Importe>su.SubsidioCausado)
                                    return "El valor de SubsidioCausado debe ser >= que importe de OtroPago";
                            }
                        }

                        // Type 006 needs at least one saldoFavor entry, and each entry must
                        // satisfy SaldoAFavor = RemanenteSalFav + Importe. For example, Importe
                        // 300 with remanente 700 needs SaldoAFavor 1000.
                        if(otro.TipoOtroPago=="006")
                        {
                            if(otro.saldoFavor==null)
                                return "Para TipoOtroPago 006 es obligatorio el nodo CompenesacionSaldosAFavor";

                            if(otro.saldoFavor.Count==0)
                                return "Para TipoOtroPago 006 es obligatorio el nodo CompenesacionSaldosAFavor";

                            foreach(eCompensacionSaldosAFavor12 comp in otro.saldoFavor)
                            {
                                if(comp.RemanenteSalFav+otro.Importe!=comp.SaldoAFavor)
                                    return "El valor de SaldoAFavor debe ser que (importe de OtroPago + RemanenteSalFav)";
                            }
                        }

                    }
                }


                // Only the incapacity type is validated; the amounts are summed for the 014 and
                // 006 comparisons below.
                if(nom5.incapacidades!=null)
                {
                    foreach(eIncapacidad12 inc in nom5.incapacidades)
                    {
                        if(!lib_nomina12.Nomina12.tipoIncapacidad_valida(inc.TipoIncapacidad))
                            return "TipoIncapacidad invalida "+inc.TipoIncapacidad;

                        total_importes_incapas+=inc.ImporteMonetario;
                    }
                }

                // Perception 014 and deduction 006 may not both be positive, and whichever one is
                // present must equal the incapacity total. For example, a 006 deduction of 400
                // with incapacities of 250 and 150 passes. When neither is present, the incapacity
                // total is never compared.
                if (otrosPagos_006 > 0 && suma__ded_gravada > 0)
                    return "No debe haber Percepcion 014 y Deduccion 006 en un recibo";

                if(otrosPagos_006>0)
                    if(otrosPagos_006!=total_importes_incapas)
                        return "No coincide total Incapacidades:ImporteMonetario con Deducciones con TipoDeduccion 006";

                if(suma__ded_gravada>0)
                    if(suma__ded_gravada!=total_importes_incapas)
                        return "No coincide total Incapacidades:ImporteMonetario con Percepciones 014";

                // The final totals are compared with the loop sums, so a null percepcion list
                // requires TotalPercepciones of 0, and the same holds for the other lists.
                if (suma_perc_gravadosexentos != nom5.TotalPercepciones)
                    return "No concuerdan TotalPercepciones";

                if(suma_otrospagos!=nom5.TotalOtrosPagos)
                    return "No concuerdan TotalOtrosPagos";

                if (importes_deducciones != nom5.TotalDeducciones)
                    return "No concuerdan TotalDeducciones";

                // An empty string means every payroll check passed.
                return "";
            }
            /// <summary>
            /// Returns "" for a null notary object. Otherwise each failed check appends a message
            /// ending in "\n", so the result lists every problem found and is "" only when none are
            /// found. The three lists are iterated directly, and a foreach over a null list throws.
            /// </summary>
            public static string valida(NotariosPublicos notario)
            {
                string m;

                if (notario == null)
                    return "";

                m = "";



                foreach (eDescInmueble de in notario.lista_inmuebles)
                {
                    // Only lengths are tested here: Pais may have up to 3 characters, and Estado
                    // must have exactly 2.
                    if (de.Pais.Length > 3)
                        m += "Pais en DescInmueble debe ser 3 letras solamente"+"\n";

                    if (de.Estado.Length != 2)
                        m += "Estado en DescInmueble debe ser 2 digitos numericos, segun catalogo de SAT"+"\n";
                }

                if(notario.dn_EntidadFederativa.Length!=2)
                    m += "Entidad Federativa del Notario debe ser 2 digitos numericos, segun catalogo del SAT" + "\n";

                if (!Q.es_num(notario.do_NumInstrumentoNotarial))
                    m += "NumInstrumentoNotarial debe ser numerico" + "\n";

                if (!Q.es_fecha(notario.do_FechaInstNotarial))
                    m += "Fecha Instrumento Notarial debe ser aaaa-mm-dd" + "\n";

                // The de_ and da_ fields produce identical message text, so the text appearing
                // twice means both failed.
                if(!Q.dentro(notario.de_CoproSocConyugalE,"No,Si"))
                    m += "CoproSocConyugalE solo Si,No"+"\n";

                if (!Q.dentro(notario.da_CoproSocConyugalE, "No,Si"))
                    m += "CoproSocConyugalE solo Si,No" + "\n";

                if(!R.valida_CURP(notario.dn_CURP))
                    m += "CURP notario " + notario.dn_CURP + " invalida" + "\n";

                // For acquirers and enajenantes alike, the RFC is always checked, while the CURP
                // is checked only when it is non-empty.
                foreach (eAdquiriente va in notario.lista_adquirientes)
                {
                    if (!R.valida_RFC(va.RFC))
                        m += "RFC " + va.RFC + "  invalido" + "\n";

                    if (va.CURP != "")
                        if (!R.valida_CURP(va.CURP) )
                            m += "CURP " + va.CURP + "  invalido" + "\n";
                }

                foreach (eAdquiriente ve in notario.lista_enajenantes)
                {
                    if (!R.valida_RFC(ve.RFC))
                        m += "RFC " + ve.RFC + "  invalido" + "\n";

                    if(ve.CURP!="")
                        if (!R.valida_CURP(ve.CURP))
                            m += "CURP " + ve.CURP + "  invalido" + "\n";
                }


                return m;
            }
            /// <summary>
            /// Returns "" for null. Short comite names are rewritten on the caller's object before
            /// any check, so the object is changed even when validation fails. Field errors
            /// accumulate in m, but an unknown version and the process rules below return a single
            /// message and drop anything already collected.
            /// </summary>
            public static string valida(Ine ine)
            {
                string m;

                if (ine == null)
                    return "";

                m = "";

                if (!Q.dentro(ine.proceso, "ordinario,precampana,campana"))
                    m += "proceso invalido" + "\n";


                // The rewrite runs before the version check. For example, "directivo" becomes
                // "Directivo Estatal", which version 1.1 accepts and version 1.0 rejects.
                if (ine.comite == "nacional") ine.comite = "Ejecutivo Nacional";
                if (ine.comite == "estatal") ine.comite = "Ejecutivo Estatal";
                if (ine.comite == "directivo") ine.comite = "Directivo Estatal";

                // Only versions "1.0" and "1.1" are accepted, and they differ only in whether
                // "Directivo Estatal" is an allowed comite; an empty comite skips this check in
                // both.
                if (ine.version == "1.0")
                {
                    if(ine.comite!="")
                        if(!Q.dentro(ine.comite,"Ejecutivo Nacional,Ejecutivo Estatal"))
                            m += "comite invalido "+ine.comite + "\n";
                }
                else if (ine.version == "1.1")
                {
                    if(ine.comite!="")
                        if(!Q.dentro(ine.comite,"Ejecutivo Nacional,Ejecutivo Estatal,Directivo Estatal"))
                            m += "comite invalido "+ine.comite + "\n";
                }
                else
                {
                    return "Version INE invalida";
                }

                // A message is added whenever R.dec1 of the accounting value is greater than 6;
                // the same test is applied to each entity's three values below.
                if (R.dec1(ine.contaOrd) > 6)
                    m += "Numero Conta Ordinaria mas de 6 digitos" + "\n";

                // The entidades list is iterated directly, so it must be non-null here and in the
                // process rules below.
                foreach (IneEntidad en  in ine.entidades)
                {
                    if (R.dec1(en.conta1) > 6)
                        m += "Numero Conta 1 mas de 6 digitos" + "\n";

                    if (R.dec1(en.conta2) > 6)
                        m += "Numero Conta 2 mas de 6 digitos" + "\n";

                    if (R.dec1(en.conta3) > 6)
                        m += "Numero Conta 3 mas de 6 digitos" + "\n";


                    // An empty ambito passes here, but the non-ordinary branch below returns when
                    // any entity has an empty ambito.
                    if (en.ambito != "" )
                        if(!Q.dentro(en.ambito,"local,federal"))
                            m += "Ambito invalido" + "\n";

                    if(!Q.dentro(en.estado,"AGU,BCN,BCS,CAM,CHP,CHH,COA,COL,DIF,DUR,GUA,GRO,HID,JAL,MEX,MIC,MOR,NAY,NLE,OAX,PUE,QUE,ROO,SLP,SIN,SON,TAB,TAM,TLA,VER,YUC,ZAC"))
                        m += "estado invalido" + en.estado+"\n";
                }

                // "ordinario" requires a comite. "Ejecutivo Nacional" forbids entities, and
                // "Ejecutivo Estatal" forbids a positive contaOrd and requires at least one
                // entity. "Directivo Estatal" gets no further rule here.
                if (ine.proceso == "ordinario")
                {
                    if (ine.comite == "")
                    {
                        return "180 Atributo TipoProceso: con valor {Ordinario}, debe existir el atributo ine:TipoComite";
                    }

                    if(ine.comite=="Ejecutivo Nacional")
                    {
                        if (ine.entidades.Count > 0)
                            return "184 Atributo TipoComite, con valor {Ejecutivo Nacional}, no debe existir ningún elemento ine:Entidad";
                    }

                    if(ine.comite=="Ejecutivo Estatal")
                    {
                        if(ine.contaOrd>0)
                            return "185 Atributo TipoComite, con valor {Ejecutivo Estatal}, no debe existir ine:IdContabilidad";

                        if(ine.entidades.Count==0)
                            return "186 Atributo TipoComite, debe existir al menos un elemento ine:Entidad y en ningún caso debe existir ine:Entidad: Ambito";
                    }


                }
                else
                {
                    // Every proceso other than "ordinario" lands in this branch, including one
                    // already reported as invalid above, and is checked by the campaign rules.
                    if (ine.comite != "")
                        return "182 Atributo TipoProceso: con el valor {Precampaña} o el valor {Campaña}, no debe exisitr ine:TipoComite";

                    if (ine.contaOrd > 0)
                        return "183 Atributo TipoProceso: con el valor {Campaña} o {Precampaña}, no debe existir ine:IdContabilidad";

                    if(ine.entidades.Count==0)
                        return "181 Atributo TipoProceso: con el valor {Precampaña} o el valor {Campaña}, debe existir al menos un elemento Entidad:Ambito";

                    foreach(IneEntidad ent in ine.entidades)
                    {
                        if (ent.ambito == "")
                            return "Ambito debe exitir para Entidad en Campana,PreCampana";
                    }
                }
                
                
                return m;
            }
            /// <summary>
            /// Returns "" for null and non-null alike; no Divisas field is examined.
            /// </summary>
            public static string valida(Divisas divisas)
            {
                string m;

                if (divisas == null)
                    return "";


                m = "";

                return m;
            }
            public static string valida(Aerolineas aerolineas)
            {
                string m;

                if (aerolineas == null)
                    return "";

                m = "";

                return m;
            }
            /// <summary>
            /// A null or empty list returns "" early, and a non-empty list also returns "" because
            /// no entry is examined.
            /// </summary>
            public static string valida(List<LeyendasF> leyendas)
            {
                string m;

                if (leyendas == null)
                    return "";

                if (leyendas.Count < 1)
                    return "";

                m = "";

                return m;
            }
            /// <summary>
            /// Like the overloads that follow it, this returns "" whether or not the object is
            /// null, so these complements never block the document here.
            /// </summary>
            public static string valida(PFintegranteCoordinado pfic)
            {
                string m;

                if (pfic == null)
                    return "";

                m = "";

                return m;
            }
            public static string valida(CFDIRegistroFiscal registrofiscal)
            {
                string m;

                if (registrofiscal == null)
                    return "";

                m = "";

                return m;
            }

            public static string valida(PagoEnEspecie pagoenespecie)
            {
                string m;

                if (pagoenespecie == null)
                    return "";

                m = "";

                return m;
            }
            public static string valida(ValesDeDespensa valesdedespensa)
            {
                string m;

                if (valesdedespensa == null)
                    return "";

                m = "";

                return m;
            }
            public static string valida(TuristaPasajeroExtranjero tpe)
            {
                string m;

                if (tpe == null)
                    return "";

                m = "";

                return m;
            }
            public static string valida(ObrasArteAntiguedades arte)
            {
                string m;

                if (arte == null)
                    return "";

                m = "";

                return m;
            }
            public static string valida(CertificadoDestruccion destruccion)
            {
                string m;

                if (destruccion == null)
                    return "";

                m = "";

                return m;
            }
            public static string valida(ParcialesConstruccion parciales)
            {
                string m;

                if (parciales == null)
                    return "";

                m = "";

                return m;
            }
            /// <summary>
            /// Both foreign-trade overloads return "" for any input; no field is checked.
            /// </summary>
            public static string valida(ComercioExterior cce)
            {
                string m;

                if (cce == null)
                    return "";

                m = "";

                return m;
            }
            public static string valida(ComercioExterior11 cce)
            {
                string m;

                if (cce == null)
                    return "";

                m = "";

                return m;
            }
            /// <summary>
            /// Returns "" for null. Otherwise messages accumulate with "\n". The two amounts and
            /// valor must be positive, claveVehicular must have 1–7 characters, and marca and tipo
            /// must have 1–50.
            /// </summary>
            public static string valida(VehiculoUsado vu)
            {
                string m;

                if (vu == null)
                    return "";

                m = "";

                if (vu.montoAdquisicion <= 0m)
                    m += "montoAdquisicion CERO" + "\n";
                if (vu.montoEnajenacion <= 0m)
                    m += "montoEnajenacion CERO" + "\n";

                if (vu.claveVehicular.Length < 1
                    || vu.claveVehicular.Length > 7)
                    m += "ClaveVehicular invalida de 1 a 7 caracteres" + "\n";

                if (vu.marca.Length < 1
                    || vu.marca.Length > 50)
                    m += "marca invalida, de 1 a 50 caracteres" + "\n";

                if (vu.tipo.Length < 1
                    || vu.tipo.Length > 50)
                    m += "tipo vehiculo usado invalido, de 1 a 50 caracteres" + "\n";

                // Short-circuit evaluation means Q.es_num runs only when modelo has exactly 4
                // characters; any other length reports the same message.
                if (vu.modelo.Length != 4
                    || !Q.es_num(vu.modelo))
                    m += "Modelo vehiculo invalido" + "\n";

                if (vu.valor <= 0m)
                    m += "valor vehiculo CERO" + "\n";

                // The customs messages come from the valida overload matching adu's type and are
                // appended last; those end in ". " rather than "\n".
                m += valida(vu.adu);

                return m;
            }
            /// <summary>
            /// A null or empty list returns "". Otherwise each entry is checked, and every failure
            /// adds a line, so one entry can contribute several messages.
            /// </summary>
            public static string valida(List<Educativas> edu)
            {
                string m;

                if (edu == null)
                    return "";

                if (edu.Count < 1)
                    return "";

                m = "";

                foreach (Educativas e in edu)
                {
                    if (e.nombreAlumno == "")
                        m += "nombreAlumno vacio" + "\n";

                    if (!R.valida_CURP(e.CURP))
                        m += "CURP invalida: " + e.CURP + "\n";

                    // rfcPago is optional: it is validated only when non-empty, while CURP,
                    // nivelEducativo and autRVOE are always checked.
                    if (e.rfcPago != "")
                        if (!R.valida_RFC(e.rfcPago))
                            m += "RFC invalido: " + e.rfcPago + "\n";

                    if (!Q.dentro(e.nivelEducativo,"Preescolar,Primaria,Secundaria,Profesional técnico,Bachillerato o su equivalente"))
                        m += "nivelEducativo invalido " + e.nivelEducativo + "\n";

                    if (e.autRVOE == "")
                        m += "autRVOE vacio" + "\n";
                }

                return m;
            }
            /// <summary>
            /// Only emptiness is tested: one line each for an empty ClaveVehicular and an empty
            /// VIN.
            /// </summary>
            public static string valida(VentaVehiculos11 veh)
            {
                string m;

                if (veh == null)
                    return "";

                m = "";

                if (veh.ClaveVehicular == "")
                    m += "ClaveVehicular vacia" + "\n";

                if (veh.VIN == "")
                    m += "VIN vacio" + "\n";

                return m;
            }
            public static string valida(PorCuentadeTerceros11 t)
            {
                string m;

                if (t == null)
                    return "";

                m = "";

                // Assigning rather than appending gives the same result, because m is still "" and
                // this is the only possible message.
                if (!R.valida_RFC(t.rfc))
                    m = "terceros RFC invalido" + "\n";

                return m;
            }

            /// <summary>
            /// A null or empty list returns "". Otherwise the single-entry messages are
            /// concatenated, so two entries without a number yield the required-number text twice,
            /// each ending in ". ".
            /// </summary>
            public static string valida(List<eInf_aduanera> ia)
            {
                string m;

                if (ia == null)
                    return "";

                if (ia.Count < 1)
                    return "";

                m = "";

                foreach (eInf_aduanera f in ia)
                {
                    m += valida(f);
                }

                return m;
            }

            /// <summary>One customs entry: its document number is required; "" when it is valid.</summary>
            public static string valida(eInf_aduanera ia)
            {
                if (ia.documento == "")
                    return "InformacionAduanera:numero es requerido. ";
                // The length limit is checked only after the emptiness test; a 256-character
                // number gets this message, and 255 characters pass.
                if (ia.documento.Length > 255)
                    return "InformacionAduanera:numero mas de 255 caracteres. ";
                return "";
            }

        }
    }
}
