/*
 * Turns tax-invoice complement objects into plain-text blocks for display or logging. Each
 * overload of txt takes one complement object or list and returns its fields as labelled lines
 * joined with lf, or "" when the input is null (and, for list overloads, when it is empty). Most
 * blocks start with a heading line and end with a blank line, so results from several overloads
 * can be concatenated one after another. The overloads keep no state and can be called in any
 * order. Dates go through Q.editf with a fixed pattern, domiciles through txtDom, and the carta
 * porte overload delegates entirely to porte20txt.creaTxt.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using lib_q;


namespace sellaTimbra40.Clases
{
public partial class lib_complemento
	{
	public partial class CC
		{


		/// <summary>
		/// Lists local taxes one per line under a single heading, labelling each entry as a
		/// withholding or a transfer.
		/// </summary>
		public static string txt( List< eIMPLocal > imp )
			{
			// A null or empty list gives "", so concatenating this result into a larger text adds
			// no heading for an absent complement.
			if( imp == null ) return "";
			if( imp.Count <= 0 ) return "";
			string res = "";
			string a;

			res = res + "Complemento de Impuestos Locales" + lf;
			foreach(eIMPLocal im in imp ) {
				a = "Traslado";
				// Only an exact "R" counts as a withholding; any other tipo, including null or
				// lowercase "r", falls back to "Traslado".
				if( im.tipo == "R" ) a = "Retencion";
				// With tipo "R", clave "ISH", tasa 3 and importe 30, this line reads "Retencion
				// ISH    tasa=3   importe=30", with the numbers in whatever form their ToString
				// gives.
				res = res + a + "   " + im.clave + "    tasa=" + im.tasa.ToString() + "   importe=" + im.importe.ToString() + lf;
				
				}
			// The trailing blank line separates this block from whatever block the caller appends
			// next.
			res = res + lf;
			return res;
			}// fin del metodo

		/// <summary>
		/// Prints the airport charge on one line, then one line per other charge.
		/// </summary>
		public static string txt( Aerolineas a1 )
			{
			if( a1 == null ) return "";
			string res = "";

			res = res + "Complemento de Aerolineas" + lf;
			res = res + "TUA= " + a1.TUA.ToString() + lf;
			// OtrosCargos is iterated without a null check, so it must be non-null; an empty list
			// just leaves the TUA line alone.
			foreach(Aerolineas2 a in a1.OtrosCargos ) {
				res = res + "CodigoCargo=" + a.CodigoCargo + "    importe=" + a.Importe.ToString() + lf;
				}
			res = res + lf;
			return res;
			}// fin del metodo

		/// <summary>
		/// Each legend takes three lines followed by a blank line, so the block ends with two blank
		/// lines after the last legend.
		/// </summary>
		public static string txt( List< LeyendasF > ley )
			{
			if( ley == null ) return "";
			if( ley.Count <= 0 ) return "";
			string res = "";
			res = res + "Complemento de Leyendas" + lf;
			foreach( LeyendasF l in ley ) {
				res = res + "Leyenda   DisposicipnFiscal=" + l.disposicionFiscal + lf;
				res = res + "          Norma= " + l.norma + lf;
				res = res + "          texto= " + l.textoLeyenda + lf;
				res = res + lf;
				}
			res = res + lf;
			return res;
			}// fin del metodo

		/// <summary>
		/// Prints the version, then process, committee and counter on one line, then one line per
		/// entity.
		/// </summary>
		public static string txt( Ine ine )
			{
			if( ine == null ) return "";
			string res = "";

			res = res + "Complemento INE  version= " + ine.version + lf;
			res = res + "Proceso= " + ine.proceso + "   comite=" + ine.comite + "   Conta=" + ine.contaOrd.ToString() + lf;
			// entidades is iterated without a null check, so it must be non-null even when there
			// are no entities.
			foreach( IneEntidad e in ine.entidades ) {
				res = res + "Estado=" + e.estado + "  ambito=" + e.ambito + "  conta1=" + e.conta1.ToString() + "   conta2=" + e.conta2.ToString() + "   conta3=" + e.conta3.ToString() + lf;
				}
			res = res + lf;
			return res;
			}



		/// <summary>
		/// Unlike the other list overloads, this one appends no extra line after the loop, so the
		/// block ends with the single blank line written after the last entry.
		/// </summary>
		public static string txt( List< Donatarias > donat )
			{
			if( donat == null ) return "";
			if( donat.Count <= 0 ) return "";
			string res = "";
		
			res = res + "Complemento Donatarias" + lf;
			foreach( Donatarias d in donat ) {
				res = res + "Numero Autorizacion=" + d.noAutorizacion + lf;
				// The authorization date is printed with a date-and-time pattern, while most other
				// dates in this file use the date-only pattern.
				res = res + "Fecha  Autorizacion= " + Q.editf(d.fechaAutorizacion,"aaaa-mm-dd hh:mm:ss") +   lf;
				res = res + "Leyenda = " + d.leyenda + lf;
				res = res + lf;
				}
			return res;
			}





		/// <summary>
		/// There is no null check or heading here: the whole rendering, including what happens on
		/// null, is left to porte20txt.creaTxt, which receives a separator built from char 10
		/// rather than lf.
		/// </summary>
		public static string txt( porte20.CP20 cartaPorte20 )
			{
			string txt = "";
			txt = porte20txt.creaTxt( cartaPorte20, "" + (char) 10 );
			return txt;
			}


		/// <summary>
		/// Renders each payroll receipt in fixed order: general data, employee data, perceptions,
		/// retirement and severance, deductions, other payments, disabilities, then optional
		/// trailer lines, with a blank line after each receipt.
		/// </summary>
		public static string txt( List< Nomina12 > nominas )
			{
			if( nominas == null ) return "";
			if( nominas.Count <= 0 ) return "";
			string res = "";

			res = res + "Complemento de Nomina 1.2" + lf;
			foreach( Nomina12 a in nominas ) {
				// The != "" tests print the line for a null string too, because null is not equal
				// to ""; concatenating null then adds nothing, so the label appears with an empty
				// value.
				if( a.clave_nomina != "" ) res = res + "Clave_Nomina= " + a.clave_nomina + lf;
				res = res + "TipoNomina= " + a.TipoNomina + "  FechaPago= " + Q.editf(a.FechaPago,"aaaa-mm-dd") + " NumDiasPagados= " + a.NumDiasPagados.ToString() + lf;
				if( a.EmisorCurp != "" ) res = res + "EmisorCurp= " + a.EmisorCurp + lf;
				res = res + "RegistroPatronal= " + a.RegistroPatronal + "  EntidadFederativa= " + a.ClaveEntFed + "  RfcPatronOrigen= " + a.RfcPatronOrigen + lf;
				
				// The origin-of-funds line is written only when SNCF_OrigenRecurso is non-empty,
				// together with its own-resources amount.
				if( a.SNCF_OrigenRecurso != "" ) res = res + "SNCF: OrigenRecurso=" + a.SNCF_OrigenRecurso + "  MontoRecursoPropio= " + a.SNCF_MontoRecursoPropio.ToString() + lf;
				
				res = res + "FechaInicioPago= " + Q.editf(a.FechaInicialPago,"aaaa-mm-dd") + "  FechaFinalPago= " + Q.editf(a.FechaFinalPago,"aaaa-mm-dd") + lf;
				res = res + "TotalPercepciones= " + a.TotalPercepciones.ToString() + "  TotalDeducciones= " + a.TotalDeducciones.ToString() + "  TotalOtrosPagos= " + a.TotalOtrosPagos.ToString() + lf;
				res = res + "NumEmpleado=" + a.NumEmpleado + ", Nombre=" + a.nombre + ",  CURP=" + a.CURP + ",  IMSS=" + a.NumSeguridadSocial + lf;
				res = res + "Depto=" + a.Departamento + ",  Puesto=" + a.Puesto + ", Riesgo=" + a.RiesgoPuesto + lf;
				
				// The bank line appears when either the bank or the account is non-empty, so an
				// account without a bank still prints as "Banco= " followed by the account.
				if( a.Banco != "" || a.CuentaBancaria != "" ) {
					res = res + "Banco=" + a.Banco + " " + a.CuentaBancaria + lf;
					}
				
				res = res + "Fecha Inicio Relacion=" + Q.editf(a.FechaInicioRelLaboral,"aaaa-mm-dd") + "   Antiguedad=" + a.Antiguedad + lf;
				res = res + "TipoRegimen=" + a.TipoRegimen + ",  TipoContrato=" + a.TipoContrato + ",  TipoJornada=" + a.TipoJornada + " Sindicalizado= " + a.Sindicalizado + lf;
				res = res + "Periodicidad=" + a.PeriodicidadPago + " SalarioBase= " + a.SalarioBaseCotApor.ToString() + ", SalarioDiarioIntegrado= " + a.SalarioDiarioIntegrado.ToString() + lf;
				
				// Every nested collection of the receipt is checked for null before iterating; a
				// null collection just contributes no lines.
				if( a.subcontratacion != null ) {
					foreach( eSubContratacion12 b in a.subcontratacion ) {
						res = res + "SubContratacion:  RfcLabora= " + b.RfcLabora + "PorcTiempo= " + 	b.PorcentajeTiempo.ToString() + lf;
						}
					}
	
				// The perceptions summary line is always written, even when the perception list is
				// null, so totals show as whatever the fields hold.
				res = res + lf + "Percepciones:  TotalSueldos= " + a.TotalSueldos.ToString() + "  TotalSeparacionIndemnizacion= " + a.TotalSeparacionIndemnizacion.ToString() + "  TotalJubiliacionPensionRetiro= " + a.TotalJubiliacionPensionRetiro.ToString() + lf;
				
				if( a.percepcion != null ) {
					foreach(ePercepcion12 b in a.percepcion ) {
						res = res + "Percepcion " + b.TipoPercepcion + "    " + b.Clave + "    " + b.Concepto + "   gravado=" + b.ImporteGravado.ToString() + "   exento=" + b.ImporteExento.ToString() + lf;
						// Shares and overtime entries are indented three spaces to show that they
						// belong to the perception line printed just above them.
						if( b.acciones != null ) {
							foreach( eAccionesOTitulos12 ac in b.acciones ) {
								res = res + "   AccionesOTitulos  ValorMercado= " + ac.ValorMercado.ToString() + "  PrecioAlOtorgarse= " + ac.PrecioAlOtorgarse.ToString() + lf;
								}
							}
					
						if( b.horasExtra != null ) {
							foreach( eHorasExtra12 ac in b.horasExtra ) {
								res = res + "   Horas Extra " + ac.TipoHoras + "   dias=" + ac.Dias.ToString() + "   Horas=" + ac.HorasExtra.ToString() + "    Importe=" + ac.ImportePagado.ToString() + lf;
								}
							}
					
						}
					}// fin de revisar percepciones
				
				if( a.jubilacion != null ) {
					foreach( eJubilacionPensionRetiro12 j in a.jubilacion ) {
						res = res + "JubilacionPensionRetiro:  TotalUnaExhibicion= " + j.TotalUnaExhibicion.ToString() + "  TotalParcialidad= " + j.TotalParcialidad.ToString() + "  MontoDiario= " + j.MontoDiario.ToString() + "  IngresoAcumulable= " + j.IngresoAcumulable.ToString() + "  IngresoNoAcumulable= " + j.IngresoNoAcumulable.ToString() + lf;
						}
					}
				
				if( a.separacion != null) {
					foreach( eSeparacionIndemnizacion12 si in a.separacion ) {
						res = res + "SeparacionIndemnizacion:  TotalPagado= " + si.TotalPagado.ToString() + " NumAñosServicio= " + si.NumAnosServicio.ToString() + " UltimoSueldoMensOrd= " + si.UltimoSueldoMensOrd.ToString() + " IngresoAcumulable= " + si.IngresoAcumulable.ToString() + " IngresoNoAcumulable= " + si.IngresoNoAcumulable.ToString() + lf;
						}
					}
				
				// Like the perceptions summary, the deductions summary line is written even when
				// there are no deduction entries.
				res = res + lf + "Deducciones:   TotalOtrasDeducciones= " + a.Deduc_TotalOtrasDeducciones.ToString() + "   TotalImpuestosRetenidos= " + a.Deduc_TotalImpuestosRetenidos.ToString() + lf;
				
				if( a.deduccion != null ) {
					foreach( eDeduccion12 d in a.deduccion ) {
						res = res + "Deduccion " + d.TipoDeduccion + "    " + d.Clave + "    " + d.Concepto + "   Importe=" + d.Importe.ToString() + lf;
						}
					}
				
				
				// This blank line always separates the deductions from the other-payments section.
				res = res + lf;
			
				// Subsidy and positive-balance details are indented under their parent
				// other-payment line.
				if( a.otrosPagos != null ) {
					foreach( eOtrosPagos12 o in a.otrosPagos ) {
						res = res + "OtroPago: " + o.TipoOtroPago + "    " + o.Clave + "     " + o.Concepto + "    Importe=" + o.Importe.ToString() + lf;
						if( o.subsidio != null ) {
							foreach( eSubsidioAlEmpleo12 s in o.subsidio ) {
								res = res + "   SubsidioCausado:  " + s.SubsidioCausado.ToString() + lf;
								}
							}
						if( o.saldoFavor != null ) {
							foreach( eCompensacionSaldosAFavor12 c in o.saldoFavor ) {
								res = res + "   SaldoFavor:  Anio=" + c.Ano.ToString() + "  SaldoAFavor=" + c.SaldoAFavor.ToString() + "  RemanenteSalFav=" + c.RemanenteSalFav.ToString() + lf;
								}
							}
						}
					// The closing blank line of the other-payments section is added only when
					// otrosPagos is non-null, since it sits inside the if.
					res = res + lf;
					}
				
				if( a.incapacidades != null ) {
					foreach( eIncapacidad12 i in a.incapacidades ) {
						res = res + "Incapacidad " + i.TipoIncapacidad + "   dias=" + i.DiasIncapacidad.ToString() + "    ImporteMonetario=" + i.ImporteMonetario.ToString() + lf;
						}
					}// fin de revisar incapacidades

				// The net amount is printed only when it is greater than zero; zero or negative
				// totals are omitted entirely.
				if( a.total_a_pagar > 0 ) res = res + "Total a Pagar= " + a.total_a_pagar.ToString() + lf;
				
				if( a.email != "" ) res = res + "Email= " + a.email + lf;
				
				// Observations and the receipt legend are appended as is, with no label, each on
				// its own line.
				if( a.obs != "" ) res = res + a.obs + lf;
				
				if( a.let_recibo != "" ) res = res + a.let_recibo + lf;
				
				res = res + lf;
				}// fin del foreach
			return res;
			}// fin del metodo




		/// <summary>
		/// Prints notary data, operation data, then property, transferor and acquirer lists;
		/// lista_inmuebles, lista_enajenantes and lista_adquirientes are iterated without null
		/// checks, so all three must be non-null.
		/// </summary>
		public static string txt( NotariosPublicos notario )
			{
			if( notario == null ) return "";
			string res = "";
			res = res + "Complemento del Notario Publico:" + lf;
			res = res + "CURP: " + notario.dn_CURP + "  Num Notaria: " + notario.dn_NumNotaria + "  Entidad Federativa:" + notario.dn_EntidadFederativa + "  Adscripcion: " + notario.dn_Adscripcion + lf;
			// The notarial instrument date is concatenated directly instead of going through
			// Q.editf, so its text is whatever the field's own conversion produces.
			res = res + lf + "Datos de la Operacion:" + lf + "Num Instrumento Notarial: " + notario.do_NumInstrumentoNotarial + "  Fecha Instrumento Notarial: " + notario.do_FechaInstNotarial + " Subtotal: " + notario.do_Subtotal.ToString() + "  IVA: " + notario.do_IVA.ToString() + " Monto: " + notario.do_MontoOperacion.ToString() + lf;
			res = res + "Enajenante Copropiedad: " + notario.de_CoproSocConyugalE + "   Adquiriente Copropiedad: " + notario.da_CoproSocConyugalE + lf + lf + "Datos de Inmuebles" + lf;
			foreach( eDescInmueble i in notario.lista_inmuebles ) {
				res = res + "Tipo: " + i.TipoInmueble + "  Calle: " + i.Calle + "  NoExterior:" + i.NoExterior + " NoInterior:" + i.NoInterior + "  Colonia: " + i.Colonia + "  Loc:" + i.Localidad + "  Muni:" + i.Municipio + " Edo:" + i.Estado + "  CP:" + i.CodigoPostal + "  Pais:" + i.Pais + lf;
				}
			
			res = res + lf + "Datos Enajenante:" + lf;
			// Transferors share the eAdquiriente type with acquirers and are printed in exactly
			// the same layout, so both loops must change together to keep the sections consistent.
			foreach( eAdquiriente i in notario.lista_enajenantes ) {
				res = res + "Nombre: " + i.Nombre;
				// Paternal surname, maternal surname and CURP are optional and are skipped when
				// empty; name, RFC and percentage are always printed.
				if( i.ApellidoPaterno != "" ) res = res + "  Ap:" + i.ApellidoPaterno;
				if( i.ApellidoMaterno != "" ) res = res + "  AM: " + i.ApellidoMaterno;
				res = res + "  RFC:" + i.RFC;
				if( i.CURP != "" ) res = res + "  CURP:" + i.CURP;
				res = res + "  Porc:" + i.Porcentaje.ToString() + lf;	
				}

			res = res + lf + "Datos Adquirientes:" + lf;
			foreach( eAdquiriente s in notario.lista_adquirientes ) {
				res = res + "Nombre: " + s.Nombre;
				if( s.ApellidoPaterno != "" ) res = res + "  Ap:" + s.ApellidoPaterno;
				if( s.ApellidoMaterno != "" ) res = res + "  AM: " + s.ApellidoMaterno;
				res = res + "  RFC:" + s.RFC;
				if( s.CURP != "" ) res = res + "  CURP:" + s.CURP;
				res = res + "  Porc:" + s.Porcentaje.ToString() + lf;	
				}
			
			res = res + lf;
			return res;
			}// fin del metodo






		/// <summary>
		/// Only the operation type is printed; the two lf here plus the final lf leave two blank
		/// lines after it.
		/// </summary>
		public static string txt( Divisas divisas )
			{
			if( divisas == null ) return "";
			string res = "";
			res = res + "Complemento de Divisas" + lf;
			res = res + "tipoOperacion= " + divisas.tipoOperacion + lf + lf;

			res = res + lf;
			return res;
			}





		/// <summary>
		/// Three fields, one per line, followed by a blank line.
		/// </summary>
		public static string txt( PFintegranteCoordinado pfic )
			{
			if( pfic == null ) return "";
			string res = "";
			res = res + "Complemento de Personas Fisicas Integrante de Coordinados" + lf;
			res  = res + "Clave Vehicular= " + pfic.ClaveVehicular + lf;
			res = res + "Placas= " + pfic.Placa + lf;
			res = res + "RFCPF= " + pfic.RFCPF + lf;
			res = res + lf;
			return res;
			}




		public static string txt( CFDIRegistroFiscal registrofiscal )
			{
			if( registrofiscal == null ) return "";
			string res = "";

			res = res + "Complemento de CFDI Registro Fiscal" + lf;
			// The two lf here plus the one below leave two blank lines after the folio.
			res  = res + "Folio= " + registrofiscal.Folio + lf + lf;
			res = res + lf;
			return res;
			}



		/// <summary>
		/// Prints the six identifying fields of the artwork, one per line, then a blank line.
		/// </summary>
		public static string txt( PagoEnEspecie pagoenespecie )
			{
			if( pagoenespecie == null ) return "";
			string res = "";
			res = res + "Complemento de Pago en Especie" + lf;
			res = res + "Clave Pieza Arte= " + pagoenespecie.CvePIC + lf;
			res = res + "Num de Folio= " + pagoenespecie.FolioSolDon + lf;
			res = res + "Nombre Pieza Arte= " + pagoenespecie.PzaArtNombre + lf;
			res = res + "Tecnica Pieza Arte= " + pagoenespecie.PzaArtTecn + lf;
			res = res + "Anio Produccion   = " + pagoenespecie.PzaArtAProd + lf;
			res = res + "Dimensiones Pieza = " + pagoenespecie.PzaArtDim + lf;
			
			res = res + lf;
			return res;
			}



		/// <summary>
		/// Prints the header fields one per line, then each concept as a labelled group of seven
		/// lines followed by a blank line.
		/// </summary>
		public static string txt( ValesDeDespensa valesdedespensa )
			{
			if( valesdedespensa == null ) return "";
			string res = "";
			
			res = res + "Complemento de Vales De Despensa" + lf;
			res = res + "tipoOperacion= " + valesdedespensa.tipoOperacion + lf;
			res = res + "registroPatronal= " + valesdedespensa.registroPatronal + lf;
			res = res + "numeroDeCuenta= " + valesdedespensa.numeroDeCuenta + lf;
			res = res + "total=" + valesdedespensa.total.ToString() + lf;
			int n = 1;
			// conceptos is iterated without a null check, so it must be non-null.
			foreach( ValesDeDespensa2 v2 in valesdedespensa.conceptos ) {
				res = res + "Concepto " + n.ToString() + lf;
				res = res + "identificador= " + v2.identificador + lf;
				// The concept date uses ToString rather than Q.editf, so its format follows the
				// field's own conversion, not the fixed pattern used elsewhere.
				res = res + "fecha= " + v2.fecha.ToString() + lf;
				res = res + "rfc= " + v2.rfc + lf;
				res = res + "curp =" + v2.curp + lf;
				res = res + "nombre= " + v2.nombre + lf;
				res = res + "numSeguridadSocial= " + v2.numSeguridadSocial + lf;
				res = res + "importe= " + v2.importe.ToString() + lf;
				res = res + lf;
				}
			res = res + lf;
			return res;
			}



		/// <summary>
		/// Prints the transit date through Q.editf with the date-only pattern and the remaining
		/// fields as is, one per line.
		/// </summary>
		public static string txt( TuristaPasajeroExtranjero tpe )
			{
			if( tpe == null ) return "";
			string res = "";

			res = res + "Complemento TuristaPasajeroExtranjero" + lf;
			res = res + "Fecha Transito = " + Q.editf(tpe.fechadeTransito,"aaaa-mm-dd") + lf;
			res = res + "Tipo  Transito = " + tpe.tipoTransito + lf;
			res = res + "Via = " + tpe.Via + lf;
			res = res + "Tipo Id = " + tpe.TipoId + lf;
			res = res + "Numero Id = " + tpe.NumeroId + lf;
			res = res + "Nacionalidad = " + tpe.Nacionalidad + lf;
			res = res + "EmpresaTransporte= " + tpe.EmpresaTransporte + lf;
			res = res + "Id Transporte = " + tpe.IdTransporte + lf;
			
			res = res + lf;
			return res;
			}


		/// <summary>
		/// Prints each field on its own line; the "Otros" fields are always printed, even when
		/// empty.
		/// </summary>
		public static string txt( ObrasArteAntiguedades arte )
			{
			if( arte == null ) return "";
			string res = "";

			res = res + "Complemento Obras Arte Antiguedades" + lf;
			res = res + "TipoBien = " + arte.TipoBien + lf;
			res = res + "OtrosTipoBien = " + arte.OtrosTipoBien + lf;
			res = res + "TituloAdquirido = " + arte.TituloAdquirido + lf;
			res = res + "OtrosTituloAdquirido = " + arte.OtrosTituloAdquirido + lf;
			res = res + "Subtotal = " + arte.Subtotal.ToString() + lf;
			res = res + "IVA = " + arte.IVA.ToString() + lf;
			// The acquisition date uses ToString rather than Q.editf, so its layout can differ
			// from the dates of the other blocks.
			res = res + "Fecha Adquisicion = " + arte.FechaAdquisicion.ToString() + lf;
			res = res + "CaracterísticasDeObraoPieza= " + arte.CaracterísticasDeObraoPieza + lf;

			res = res + lf;
			return res;
			}



		/// <summary>
		/// Prints the certificate identifiers, then an indented vehicle section and an indented
		/// import-document section.
		/// </summary>
		public static string txt( CertificadoDestruccion destruccion )
			{
			if( destruccion == null ) return "";
			string res = "";
			res = res + "Complemento Certificado de Destruccion de Vehiculo" + lf;
			res = res + "Serie = " + destruccion.Serie + lf;
			res = res + "Folio Destruccion= " + destruccion.NumFolDesVeh + lf + lf;
			res = res + "Datos del Vehiculo:" + lf;
			res = res + " Marca = " + destruccion.veh_Marca + lf;
			res = res + " Tipo o Clase = " + destruccion.veh_TipooClase + lf;
			res = res + " Año = " + destruccion.veh_Anio + lf;
			res = res + " Modelo = " + destruccion.veh_Modelo + lf;
			res = res + " NIV = " + destruccion.veh_NIV + lf;
			res = res + " Numero Serie = " + destruccion.veh_NumSerie + lf;
			res = res + " Numero Placas = " + destruccion.veh_NumPlacas + lf;
			res = res + " Numero Motor = " + destruccion.veh_NumMotor + lf;
			res = res + " Numero Tarj Circulacion = " + destruccion.veh_NumFolTarjCir + lf;
			res = res + "Datos del Pedimento:" + lf;
			res = res + " Numero Pedimento = " + destruccion.ia_NumPedImp + lf;
			// Only the import-document date goes through Q.editf; the vehicle year above is
			// concatenated as stored.
			res = res + " Fecha  Pedimento = " + Q.editf(destruccion.ia_Fecha,"aaaa-mm-dd") + lf;
			res = res + " Aduana = " + destruccion.ia_Aduana + lf;
			res = res + lf;
			return res;
			}



		/// <summary>
		/// Prints the permit number followed by the property address fields, one per line.
		/// </summary>
		public static string txt( ParcialesConstruccion parciales )
			{
			if( parciales == null ) return "";
			string res = "";
			res = res + "Complemento de Servicios Parciales de Construccion:" + lf;
			res = res + "permiso, licencia o autorización de construcción= " + parciales.NumPerLicoAut + lf;
			res = res + "Calle = " + parciales.inm_Calle + lf;
			res = res + "NoExterior = " + parciales.inm_NoExterior + lf;
			res = res + "NoInterior = " + parciales.inm_NoInterior + lf;
			res = res + "Colonia = " + parciales.inm_Colonia + lf;
			res = res + "Localidad = " + parciales.inm_Localidad + lf;
			res = res + "Referencia = " + parciales.inm_Referencia + lf;
			res = res + "Municipio = " + parciales.inm_Municipio + lf;
			res = res + "Estado = " + parciales.inm_Estado + lf;
			res = res + "CodigoPostal = " + parciales.inm_CodigoPostal + lf;
			res = res + lf;
			return res;
			}



		/// <summary>
		/// Fields that end with three spaces instead of lf share a line with the next field, so
		/// several short values are grouped on one line.
		/// </summary>
		public static string txt( ComercioExterior cce )
			{
			if( cce == null ) return "";
			string res = "";
			res = res + "Complemento de Comercio Exterior" + lf;
			res = res + "TipoOperacion= " + cce.TipoOperacion + "   ";
			res = res + "ClaveDePedimento= " + cce.ClaveDePedimento + "   ";
			
			res = res + "CertificadoOrigen= " + cce.CertificadoOrigen + "   ";
			res = res + "NumCertificadoOrigen= " + cce.NumCertificadoOrigen + lf;
			
			res = res + "NumeroExportadorConfiable= " + cce.NumeroExportadorConfiable + lf;
			
			res = res + "Incoterm= " + cce.Incoterm + "   ";
			res = res + "Subdivision= " + cce.Subdivision + "   ";
			res = res + "TipoCambioUSD= " + cce.TipoCambioUSD.ToString() + "   ";
			res = res + "TotalUSD= " + cce.TotalUSD.ToString() + lf;
			
			res = res + "Observaciones=" + cce.Observaciones + lf;
			
			res = res + "Emisor_Curp= " + cce.Emisor_Curp + lf;
			res = res + "Receptor  Curp= " + cce.Recep_Curp + "   ";
			res = res + "NumRegIdTrib= " + cce.Recep_NumRegIdTrib + lf;
			
			res = res + "Datos Destinatario" + lf;
			res = res + "NumRegIdTrib= " + cce.Dest_NumRegIdTrib + "   ";
			res = res + "Rfc= " + cce.Dest_Rfc + "   ";
			res = res + "Curp= " + cce.Dest_Curp + "   ";
			res = res + "Nombre= " + cce.Dest_Nombre + lf;
			res = res + "Calle= " + cce.Dest_Calle + "   ";
			res = res + "NumeroExterior= " + cce.Dest_NumeroExterior + "   ";
			// The NumeroInterior label shows Dest_NumeroInterior.
			res = res + "NumeroInterior= " + cce.Dest_NumeroInterior + lf;
			res = res + "Colonia= " + cce.Dest_Colonia + lf;
			res = res + "Localidad= " + cce.Dest_Localidad + lf;
			res = res + "Referencia= " + cce.Dest_Referencia + lf;
			res = res + "Municipio= " + cce.Dest_Municipio + lf;
			res = res + "Estado= " + cce.Dest_Estado + "   ";
			res = res + "CodigoPostal= " + cce.Dest_CodigoPostal + "   ";
			res = res + "Pais= " + cce.Dest_Pais + lf;

			// merc is read through Count without a null check, so it must be non-null; an empty
			// list just adds a blank line after the address.
			if( cce.merc.Count <= 0 ) {
				res = res + lf;	
				}
			else {
				foreach( ComercioExteriorMerc m in cce.merc ) {

					res = res + "Mercancia  Identificacion= " + m.NoIdentificacion + lf;
					res = res + "Marca= " + m.Marca + "   ";
					res = res + "Modelo= " + m.Modelo + lf;
					res = res + "SubModelo= " + m.SubModelo + "   ";
					res = res + "NumeroSerie= " + m.NumeroSerie + lf;
					res = res + "ValorDolares= " + m.ValorDolares.ToString() + "   ";
					res = res + "ValorUnit= " + m.ValorUnitarioAduana.ToString() + lf; 
					res = res + "FraccionArancelaria= " + m.FraccionArancelaria + "   ";
					res = res + "CantidadAduana= " + m.CantidadAduana.ToString() + "   ";
					res = res + "UnidadAduana= " + m.UnidadAduana + lf;
					// Each merchandise item ends with a blank line, and no extra line is added
					// after the loop when items exist.
					res = res + lf;
					}
				}
			return res;
			}



		/// <summary>
		/// Version 1.1 layout: issuer, receiver and recipient addresses are rendered by txtDom, and
		/// merchandise items are numbered with their descriptions nested below.
		/// </summary>
		public static string txt( ComercioExterior11 cce )
			{
			if( cce == null ) return "";
			string res = "";
			res = res + "Complemento de Comercio Exterior 1.1" + lf;
			res = res + "MotivoTraslado= " + cce.MotivoTraslado + "   ";
			res = res + "TipoOperacion= " + cce.TipoOperacion + "   ";
			res = res + "ClaveDePedimento= " + cce.ClaveDePedimento + lf;
			res = res + "CertificadoOrigen= " + cce.CertificadoOrigen + "   ";
			res = res + "NumCertificadoOrigen= " + cce.NumCertificadoOrigen + "   ";
			res = res + "NumeroExportadorConfiable= " + cce.NumeroExportadorConfiable + lf;
			res = res + "Incoterm= " + cce.Incoterm + "   ";
			res = res + "Subdivision= " + cce.Subdivision + "   ";
			res = res + "TipoCambioUSD= " + cce.TipoCambioUSD.ToString() + "   ";
			res = res + "TotalUSD= " + cce.TotalUSD.ToString() + lf;
			res = res + "Observaciones=" + cce.Observaciones + lf;
			res = res + "Emisor_Curp= " + cce.Emisor_Curp + lf;
			// Whatever txtDom returns is inserted as is, so any line ending inside an address
			// block comes from txtDom.
			res = res + txtDom( cce.Emisor_dom );
			res = res + "Receptor NumRegIdTrib=" + cce.Recep_NumRegIdTrib + lf;
			res = res + txtDom( cce.Recep_dom );
			// The owner line is continued by the next statement, which adds the tax residence and
			// closes the line.
			res = res + "Propietario NumRegIdTrib=" + cce.Propietario_NumRegIdTrib;
			res = res + "  ResidenciaFiscal= " + cce.Propietario_ResidenciaFiscal + lf;
			res = res + "Destinatario NumRegIdTrib=" + cce.Dest_NumRegIdTrib + "   " + cce.Dest_Nombre + lf;
			res = res + txtDom( cce.Dest_dom );

			// Unlike the 1.0 overload, a null merchandise list is allowed and simply produces no
			// item lines.
			if( cce.merc == null ) {
				}
			else {
				// cont starts at 0 and is incremented before printing, so the first item reads
				// "Mercancia  1", the second "Mercancia  2", and so on.
				int cont = 0;
				foreach( ComercioExteriorMerc11 m in cce.merc ) {
					cont++;
					res = res + "Mercancia  " + cont.ToString() + lf;
					res = res + "Identificacion= " + m.NoIdentificacion + lf;
					res = res + "FraccionArancelaria= " + m.FraccionArancelaria + "   ";
					res = res + "CantidadAduana= " + m.CantidadAduana.ToString() + "   ";
					res = res + "UnidadAduana= " + m.UnidadAduana + lf;
					res = res + "ValorDolares= " + m.ValorDolares.ToString() + "   ";
					res = res + "ValorUnit= " + m.ValorUnitarioAduana.ToString() + lf;
					// A null description list is skipped; each description prints two indented
					// lines under its item.
					if( m.lDesc == null ) {
						}
					else {
						foreach( ComercioExteriorDesc11 de in m.lDesc ) {
							res = res + "   NumSerie= " + de.NumeroSerie + "   Marca=" + de.Marca + lf;
							res = res + "   Modelo=" + de.Modelo + "  SubModelo=" + de.SubModelo + lf;
							}
						}
					}
				}
			res = res + lf;
			return res;
			}



		/// <summary>
		/// Prints account totals, then one group of lines per fuel concept, with tax lines only
		/// where a tax amount exists.
		/// </summary>
		public static string txt( EstadoDeCuentaCombustible11 ecc11 )
			{
			if( ecc11 == null ) return "";
			string res = "";

			res = res + "Complemento de Estado De Cuenta Combustible" + lf;
			res = res + "NumeroDeCuenta= " + ecc11.NumeroDeCuenta + "   ";
			res = res + "SubTotal= " + ecc11.SubTotal.ToString() + "   ";
			res = res + "Total= " + ecc11.Total.ToString() + lf;
			// conceptos is iterated without a null check, so it must be non-null.
			foreach( EstadoDeCuentaCombustibleConcepto11 ecc in ecc11.conceptos ) {
				res = res + "Concepto Identificador= " + ecc.Identificador + "   ";
				res = res + "Fecha= " + Q.editf(ecc.Fecha,"aaaa-mm-dd hh:mm:ss") + lf;
				res = res + "Rfc= " + ecc.Rfc + "   ";
				res = res + "ClaveEstacion= " + ecc.ClaveEstacion + "   ";
				res = res + "TAR= " + ecc.TAR + lf;
				res = res + "NoIdentificacion= " + ecc.NoIdentificacion + "   ";
				res = res + "NombreCombustible= " + ecc.NombreCombustible + lf;
				res = res + "Cantidad= " + ecc.Cantidad.ToString() + "   ";
				res = res + "Unidad= " + ecc.Unidad + lf;
				res = res + "FolioOperacion= " + ecc.FolioOperacion + lf;
				res = res + "ValorUnitario= " + ecc.ValorUnitario.ToString() + "   ";
				res = res + "Importe= " + ecc.Importe.ToString() + lf;
				// The IVA line is printed only when its amount is greater than zero, so a
				// zero-rate or zero-amount IVA leaves no trace in the text.
				if( ecc.iva_importe > 0 ) {
					res = res + "IVA Tasa= " + ecc.iva_tasa.ToString() + "   ";
					res = res + "Importe= " + ecc.iva_importe.ToString() + lf;
					}
				// IEPS follows the same rule: a rate with a zero or negative amount is not shown.
				if( ecc.ieps_importe > 0 ) {
					res = res + "IEPS Tasa= " + ecc.ieps_tasa.ToString() + "   ";
					res = res + "Importe= " + ecc.ieps_importe.ToString() + lf;
					}
				}
			res = res + lf;
			return res;
			}

		}
	}
}
