/*
 * Builds XML fragments for several invoice complements by appending text to a StringBuilder, and
 * provides a set of valida overloads that return error text. Each genXML overload returns "" for
 * null input. Otherwise it writes the opening element, adds attributes only when their source
 * string is non-empty or their amount is non-zero, appends child elements in a fixed order, and
 * closes the element, with each tag ending in "\n". Most free-text values are passed through
 * lib_r.R.b before they are written, while code-like values such as Pais, TipoOperacion and
 * ResidenciaFiscal are written as they are. In the valida overloads an empty string means no
 * messages were produced; the Detallista overload collects newline-terminated messages, and the
 * Nomina12 list stops at the first item that reports a problem.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace sellaTimbra40.Clases
{
	public partial class lib_complemento
	{
		public partial class CC
		{
			// 17sep2018 - generador del complemento comercio exterior		
			public static String genXML( lib_complemento.ComercioExterior11 cce )
			{
				// comercio exterior 1.1.- retorna cadena XML de concepto
				if( cce == null ) return "";
				else if( cce.Recep_dom == null ) return "no hay Domicilio Receptor en cfdi 3.3";
				else
				{
					// The attributes that follow go into one opening tag, which is closed by the
					// ">\n" appended after Observaciones; every attribute appended before that
					// point ends with a trailing space to keep the next one separated.
					StringBuilder sb = new StringBuilder();
					sb.Append( "<cce11:ComercioExterior  " );
					sb.Append( "Version=\"1.1\" " );

                    // 19oct2021 - añadido obligatorio para el siat/homo
                    if (cce.MotivoTraslado != "")
                    {
                        sb.Append("MotivoTraslado=\"");
                        sb.Append(cce.MotivoTraslado);
                        sb.Append("\" ");
                    }
                    // TipoOperacion is always written, and it also decides two other things: only
                    // "2" adds the pedimento, certificate, Incoterm and USD block below, and only
                    // "A" leaves out the Mercancias section further down.
                    sb.Append( "TipoOperacion=\"" );
					sb.Append( cce.TipoOperacion );
					sb.Append( "\" " );
					if( cce.TipoOperacion == "2" )
					{
						sb.Append( "ClaveDePedimento=\"" );
						sb.Append( cce.ClaveDePedimento );
						sb.Append( "\" " );
						sb.Append( "CertificadoOrigen=\"" );
						sb.Append( cce.CertificadoOrigen );
						sb.Append( "\" " );
						sb.Append( "Incoterm=\"" );
						sb.Append( cce.Incoterm );
						sb.Append( "\" " );
						sb.Append( "Subdivision=\"" );
						sb.Append( cce.Subdivision );
						sb.Append( "\" " );
						sb.Append( "TipoCambioUSD=\"" );
						// ToString on the exchange rate keeps whatever scale the value carries, so
						// no rounding or padding is applied to it here.
						sb.Append( cce.TipoCambioUSD.ToString() );
						sb.Append( "\" " );
						sb.Append( "TotalUSD=\"" );
						// Trim strips any leading or trailing whitespace from the masked text, so
						// only the digits and the decimal point end up between the quotes.
						sb.Append( lib_q.Q.editn( cce.TotalUSD, "zzzzzzzzzzzzzzz9.99" ).Trim() );
						sb.Append( "\" " );
						// The two certificate-related attributes are optional even inside the
						// TipoOperacion "2" block and are skipped when their text is empty.
						if( cce.NumCertificadoOrigen != "" )
						{
							sb.Append( "NumCertificadoOrigen=\"" );
							sb.Append( lib_r.R.b( cce.NumCertificadoOrigen ) );
							sb.Append( "\" " );
						}
						if( cce.NumeroExportadorConfiable != "" )
						{
							sb.Append( "NumeroExportadorConfiable=\"" );
							sb.Append( lib_r.R.b( cce.NumeroExportadorConfiable ) );
							sb.Append( "\" " );
						}
					}
					if( cce.Observaciones != "" )
					{
						sb.Append( "Observaciones=\"" );
						sb.Append( lib_r.R.b( cce.Observaciones ) );
						sb.Append( "\" " );
					}
					sb.Append( ">\n" );

					// Emisor is opened either with a Curp attribute or as a bare tag, and the
					// closing tag below is always appended, so an Emisor element appears in the
					// output even when there is no sender address.
					if( cce.Emisor_Curp != "" )
					{
						sb.Append( "<cce11:Emisor  Curp=\"" );
						sb.Append( lib_r.R.b( cce.Emisor_Curp ) );
						sb.Append( "\" " );
						sb.Append( " >\n" );
					}
					else
					{
						sb.Append( "<cce11:Emisor>\n" );
					}
					// When Emisor_dom is null the Domicilio child is left out; otherwise Calle,
					// Estado, Pais and CodigoPostal are always written and the remaining address
					// parts appear only when non-empty.
					if( cce.Emisor_dom == null ) { }
					else
					{
						sb.Append( "<cce11:Domicilio " );
						sb.Append( "Calle=\"" );
						sb.Append( lib_r.R.b( cce.Emisor_dom.calle ) );
						sb.Append( "\" " );
						if( cce.Emisor_dom.noExterior != "" )
						{
							sb.Append( "NumeroExterior=\"" );
							sb.Append( lib_r.R.b( cce.Emisor_dom.noExterior ) );
							sb.Append( "\" " );
						}
						if( cce.Emisor_dom.noInterior != "" )
						{
							sb.Append( "NumeroInterior=\"" );
							sb.Append( lib_r.R.b( cce.Emisor_dom.noInterior ) );
							sb.Append( "\" " );
						}
						if( cce.Emisor_dom.colonia != "" )
						{
							sb.Append( "Colonia=\"" );
							sb.Append( lib_r.R.b( cce.Emisor_dom.colonia ) );
							sb.Append( "\" " );
						}
						if( cce.Emisor_dom.localidad != "" )
						{
							sb.Append( "Localidad=\"" );
							sb.Append( lib_r.R.b( cce.Emisor_dom.localidad ) );
							sb.Append( "\" " );
						}
						if( cce.Emisor_dom.referencia != "" )
						{
							sb.Append( "Referencia=\"" );
							sb.Append( lib_r.R.b( cce.Emisor_dom.referencia ) );
							sb.Append( "\" " );
						}
						if( cce.Emisor_dom.municipio != "" )
						{
							sb.Append( "Municipio=\"" );
							sb.Append( lib_r.R.b( cce.Emisor_dom.municipio ) );
							sb.Append( "\" " );
						}
						sb.Append( "Estado=\"" );
						sb.Append( lib_r.R.b( cce.Emisor_dom.estado ) );
						sb.Append( "\" " );
						sb.Append( "Pais=\"" );
						sb.Append( cce.Emisor_dom.pais );
						sb.Append( "\" " );
						sb.Append( "CodigoPostal=\"" );
						sb.Append( lib_r.R.b( cce.Emisor_dom.cp ) );
						sb.Append( "\" " );
						sb.Append( " />\n" );
					}
					sb.Append( "</cce11:Emisor>\n" );

					// The receiver address was checked for null at the start of the method, so the
					// Receptor element and its Domicilio are written unconditionally here.
					sb.Append( "<cce11:Receptor>\n" );
					sb.Append( "<cce11:Domicilio " );
					sb.Append( "Calle=\"" );
					sb.Append( lib_r.R.b( cce.Recep_dom.calle ) );
					sb.Append( "\" " );
					if( cce.Recep_dom.noExterior != "" )
					{
						sb.Append( "NumeroExterior=\"" );
						sb.Append( lib_r.R.b( cce.Recep_dom.noExterior ) );
						sb.Append( "\" " );
					}
					if( cce.Recep_dom.noInterior != "" )
					{
						sb.Append( "NumeroInterior=\"" );
						sb.Append( lib_r.R.b( cce.Recep_dom.noInterior ) );
						sb.Append( "\" " );
					}
					if( cce.Recep_dom.colonia != "" )
					{
						sb.Append( "Colonia=\"" );
						sb.Append( lib_r.R.b( cce.Recep_dom.colonia ) );
						sb.Append( "\" " );
					}
					if( cce.Recep_dom.localidad != "" )
					{
						sb.Append( "Localidad=\"" );
						sb.Append( lib_r.R.b( cce.Recep_dom.localidad ) );
						sb.Append( "\" " );
					}
					if( cce.Recep_dom.referencia != "" )
					{
						sb.Append( "Referencia=\"" );
						sb.Append( lib_r.R.b( cce.Recep_dom.referencia ) );
						sb.Append( "\" " );
					}
					if( cce.Recep_dom.municipio != "" )
					{
						sb.Append( "Municipio=\"" );
						sb.Append( lib_r.R.b( cce.Recep_dom.municipio ) );
						sb.Append( "\" " );
					}
					sb.Append( "Estado=\"" );
					sb.Append( lib_r.R.b( cce.Recep_dom.estado ) );
					sb.Append( "\" " );
					sb.Append( "Pais=\"" );
					sb.Append( cce.Recep_dom.pais );
					sb.Append( "\" " );
					sb.Append( "CodigoPostal=\"" );
					sb.Append( lib_r.R.b( cce.Recep_dom.cp ) );
					sb.Append( "\" " );
					sb.Append( " />\n" );
					sb.Append( "</cce11:Receptor>\n" );

					// Propietario appears only when at least one of its two fields is filled. A
					// field without the other makes the method stop and return the error text
					// instead of any XML.
					if( cce.Propietario_NumRegIdTrib == "" && cce.Propietario_ResidenciaFiscal == "" ) { }
					else
					{
						if( cce.Propietario_NumRegIdTrib == "" || cce.Propietario_ResidenciaFiscal == "" )
							return "Error Propietario debe haber ambos TaxId y Pais";
						sb.Append( "<cce11:Propietario " );
						// Both fields are present here, so both attributes are always
						// written.
						if( cce.Propietario_NumRegIdTrib != "" )
						{
							sb.Append( "NumRegIdTrib=\"" );
							sb.Append( lib_r.R.b( cce.Propietario_NumRegIdTrib ) );
							sb.Append( "\" " );
							sb.Append( "ResidenciaFiscal=\"" );
							sb.Append( cce.Propietario_ResidenciaFiscal );
							sb.Append( "\" " );
						}
						sb.Append( " />\n" );
					}
					// Destinatario is written when either the tax id or the name is filled, and
					// each of those two attributes is then added on its own.
					if( cce.Dest_NumRegIdTrib != "" || cce.Dest_Nombre != "" )
					{
						sb.Append( "<cce11:Destinatario " );
						if( cce.Dest_NumRegIdTrib != "" )
						{
							sb.Append( "NumRegIdTrib=\"" );
							sb.Append( lib_r.R.b( cce.Dest_NumRegIdTrib ) );
							sb.Append( "\" " );
						}
						if( cce.Dest_Nombre != "" )
						{
							sb.Append( "Nombre=\"" );
							sb.Append( lib_r.R.b( cce.Dest_Nombre ) );
							sb.Append( "\" " );
						}
						sb.Append( ">\n" );
						// The destination address needs both a non-null object and a non-empty
						// street; if either is missing, Destinatario is written with no Domicilio
						// child.
						if( cce.Dest_dom == null || cce.Dest_dom.calle == "" ) { }
						else
						{
							sb.Append( "<cce11:Domicilio " );
							sb.Append( "Calle=\"" );
							sb.Append( lib_r.R.b( cce.Dest_dom.calle ) );
							sb.Append( "\" " );
							if( cce.Dest_dom.noExterior != "" )
							{
								sb.Append( "NumeroExterior=\"" );
								sb.Append( lib_r.R.b( cce.Dest_dom.noExterior ) );
								sb.Append( "\" " );
							}
							if( cce.Dest_dom.noInterior != "" )
							{
								sb.Append( "NumeroInterior=\"" );
								sb.Append( lib_r.R.b( cce.Dest_dom.noInterior ) );
								sb.Append( "\" " );
							}
							if( cce.Dest_dom.colonia != "" )
							{
								sb.Append( "Colonia=\"" );
								sb.Append( lib_r.R.b( cce.Dest_dom.colonia ) );
								sb.Append( "\" " );
							}
							if( cce.Dest_dom.localidad != "" )
							{
								sb.Append( "Localidad=\"" );
								sb.Append( lib_r.R.b( cce.Dest_dom.localidad ) );
								sb.Append( "\" " );
							}
							if( cce.Dest_dom.referencia != "" )
							{
								sb.Append( "Referencia=\"" );
								sb.Append( lib_r.R.b( cce.Dest_dom.referencia ) );
								sb.Append( "\" " );
							}
							if( cce.Dest_dom.municipio != "" )
							{
								sb.Append( "Municipio=\"" );
								sb.Append( lib_r.R.b( cce.Dest_dom.municipio ) );
								sb.Append( "\" " );
							}
							sb.Append( "Estado=\"" );
							sb.Append( lib_r.R.b( cce.Dest_dom.estado ) );
							sb.Append( "\" " );
							sb.Append( "Pais=\"" );
							sb.Append( cce.Dest_dom.pais );
							sb.Append( "\" " );
							sb.Append( "CodigoPostal=\"" );
							sb.Append( lib_r.R.b( cce.Dest_dom.cp ) );
							sb.Append( "\" " );
							sb.Append( "/>\n" );
						}
						sb.Append( "</cce11:Destinatario>\n" );
					}
					if( cce.TipoOperacion == "A" ) { } // en caso de A no hay comprob mercancias
					else
					{
						// cce.merc is enumerated without a null check, so it must be a list, which
						// may be empty, whenever TipoOperacion is not "A"; an empty list still
						// produces an empty Mercancias element.
						sb.Append( "<cce11:Mercancias>\n" );
						foreach( ComercioExteriorMerc11 cep in cce.merc )
						{
							sb.Append( "<cce11:Mercancia " );
							sb.Append( "NoIdentificacion=\"" );
							sb.Append( lib_r.R.b( cep.NoIdentificacion ) );
							sb.Append( "\" " );
							sb.Append( "ValorDolares=\"" );
							// A decimal keeps its scale when converted to text, so 12.50M is
							// written as 12.50 and 12.5M as 12.5.
							sb.Append( cep.ValorDolares.ToString() );
							sb.Append( "\" " );
							if( cep.FraccionArancelaria != "" )
							{
								sb.Append( "FraccionArancelaria=\"" );
								sb.Append( cep.FraccionArancelaria );
								sb.Append( "\" " );
							}
							// CantidadAduana and ValorUnitarioAduana are left out when they equal
							// zero, and FraccionArancelaria and UnidadAduana when they are empty.
							if( cep.CantidadAduana != 0.0M )
							{
								sb.Append( "CantidadAduana=\"" );
								sb.Append( cep.CantidadAduana );
								sb.Append( "\" " );
							}
							if( cep.UnidadAduana != "" )
							{
								sb.Append( "UnidadAduana=\"" );
								sb.Append( cep.UnidadAduana );
								sb.Append( "\" " );
							}
							if( cep.ValorUnitarioAduana != 0.0M )
							{
								sb.Append( "ValorUnitarioAduana=\"" );
								sb.Append( cep.ValorUnitarioAduana.ToString() );
								sb.Append( "\" " );
							}
							sb.Append( ">\n" );
							// A null description list is allowed and simply produces a Mercancia
							// with no DescripcionesEspecificas children.
							if( cep.lDesc == null ) { }
							else
							{
								foreach( ComercioExteriorDesc11 d2 in cep.lDesc )
								{
									// Marca gates the whole DescripcionesEspecificas element: an
									// entry with an empty Marca is skipped even if Modelo,
									// SubModelo or NumeroSerie are filled.
									if( d2.Marca != "" )
									{
										sb.Append( "<cce11:DescripcionesEspecificas " );
										sb.Append( "Marca=\"" );
										sb.Append( lib_r.R.b( d2.Marca ) );
										sb.Append( "\" " );
										if( d2.Modelo != "" )
										{
											sb.Append( "Modelo=\"" );
											sb.Append( lib_r.R.b( d2.Modelo ) );
											sb.Append( "\" " );
										}
										if( d2.SubModelo != "" )
										{
											sb.Append( "SubModelo=\"" );
											sb.Append( lib_r.R.b( d2.SubModelo ) );
											sb.Append( "\" " );
										}
										if( d2.NumeroSerie != "" )
										{
											sb.Append( "NumeroSerie=\"" );
											sb.Append( lib_r.R.b( d2.NumeroSerie ) );
											sb.Append( "\" " );
										}
										sb.Append( "/>\n" );
									}
								}
							}
							sb.Append( "</cce11:Mercancia>\n" );
						}
						sb.Append( "</cce11:Mercancias>\n" );
					} // seccion mercancias si hay...
					sb.Append( "</cce11:ComercioExterior>\n" );
					return sb.ToString();
				} // no hay if( cce==null )
			} // fin generador del complemento comercio exterior

			// 19sep2018 vehiculo usado
			public static String genXML( lib_complemento.VehiculoUsado vu )
			{
				// Used-vehicle complement: a null object gives "", otherwise one VehiculoUsado
				// element with any customs documents as children.
				if( vu == null ) return "";
				else
				{
					StringBuilder sb = new StringBuilder();
					// <vehiculousado:VehiculoUsado Version="1.0" montoAdquisicion="0.00" montoEnajenacion="0.00" 
					// claveVehicular="VAGO10"  marca="VOLKSWAGEN" tipo="TIPO" modelo="2005" numeroMotor="ADS245"  
					// numeroSerie="123456" valor="5.00">
					// <vehiculousado:InformacionAduanera numero="65421321" fecha="2018-09-02" aduana="ADUANA" />
					// <vehiculousado:InformacionAduanera numero="65421321sdasd" fecha="2018-09-03" aduana="ASDFASd" />
					// </vehiculousado:VehiculoUsado>
					sb.Append( "<vehiculousado:VehiculoUsado Version=\"1.0\" " );
					sb.Append( "montoAdquisicion=\"" );
					// The amounts, the vehicle key, brand, type and model are appended as they
					// are, without going through lib_r.R.b, which is applied here only to the
					// customs document number and office.
					sb.Append( vu.montoAdquisicion );
					sb.Append( "\" " );
					sb.Append( "montoEnajenacion=\"" );
					sb.Append( vu.montoEnajenacion );
					sb.Append( "\" " );
					sb.Append( "claveVehicular=\"" );
					sb.Append( vu.claveVehicular );
					sb.Append( "\" " );
					sb.Append( "marca=\"" );
					sb.Append( vu.marca );
					sb.Append( "\" " );
					sb.Append( "tipo=\"" );
					sb.Append( vu.tipo );
					sb.Append( "\" " );
					sb.Append( "modelo=\"" );
					sb.Append( vu.modelo );
					sb.Append( "\" " );
					// numeroMotor, numeroSerie and NIV are each optional and are skipped when
					// empty; valor is always written after them.
					if( vu.numeroMotor != "" )
					{
						sb.Append( "numeroMotor=\"" );
						sb.Append( vu.numeroMotor );
						sb.Append( "\" " );
					}
					if( vu.numeroSerie != "" )
					{
						sb.Append( "numeroSerie=\"" );
						sb.Append( vu.numeroSerie );
						sb.Append( "\" " );
					}
					if( vu.NIV != "" )
					{
						sb.Append( "NIV=\"" );
						sb.Append( vu.NIV );
						sb.Append( "\" " );
					}
					sb.Append( "valor=\"" );
					sb.Append( vu.valor );
					sb.Append( "\" " );
					sb.Append( " >\n" );
					// When vu.adu is null no InformacionAduanera children are written and the
					// element is closed right away.
					if( vu.adu != null )
					{
						foreach( eInf_aduanera ia in vu.adu )
						{
							sb.Append( "<vehiculousado:InformacionAduanera numero=\"" );
							sb.Append( lib_r.R.b( ia.documento ) );
							sb.Append( "\" fecha=\"" );
							// The date is formatted with the "aaaa-mm-dd" mask from the same
							// helper used by every InformacionAduanera node in this class.
							sb.Append( lib_q.Q.editf( ia.fecha, "aaaa-mm-dd" ) );
							sb.Append( "\" aduana=\"" );
							sb.Append( lib_r.R.b( ia.aduana ) );
							sb.Append( "\" />\n" );
						}
					}
					sb.Append( "</vehiculousado:VehiculoUsado>\n" );
					return sb.ToString();
				} // no hay if==null
			} // fin generador de complemento vehiculo usado

			/// <summary>
			/// Educational-institution complement: writes a single self-closing instEducativas
			/// element and returns "" for null input.
			/// </summary>
			public static String genXML( lib_complemento.Educativas e99 )
			{
				if( e99 == null ) return "";
				else
				{
					StringBuilder sb = new StringBuilder();
					sb.Append( "<iedu:instEducativas  " );
					// nombreAlumno, CURP, nivelEducativo and autRVOE are always written, even when
					// empty; only rfcPago is checked before it is appended.
					sb.Append( "version=\"1.0\" nombreAlumno=\"" );
					sb.Append( lib_r.R.b( e99.nombreAlumno ) );
					sb.Append( "\" CURP=\"" );
					sb.Append( lib_r.R.b( e99.CURP ) );
					sb.Append( "\" nivelEducativo=\"" );
					sb.Append( lib_r.R.b( e99.nivelEducativo ) );
					sb.Append( "\" autRVOE=\"" );
					sb.Append( lib_r.R.b( e99.autRVOE ) );
					sb.Append( "\" " );
					if( e99.rfcPago != "" )
					{
						sb.Append( " rfcPago=\"" );
						sb.Append( lib_r.R.b( e99.rfcPago ) );
						sb.Append( "\"" );
					}
					sb.Append( " />\n" );
					return sb.ToString();
				} // fin no no es null
			} // fin generador educativas

			/// <summary>
			/// Vehicle-sale 1.1 complement: writes the vehicle key and identifier, then the
			/// vehicle-level customs documents, then each part with its own customs documents.
			/// </summary>
			public static String genXML( lib_complemento.VentaVehiculos11 veh2 )
			{
				if( veh2 == null ) return "";
				else
				{
					StringBuilder sb = new StringBuilder();
					sb.Append( "<ventavehiculos:VentaVehiculos " );
					sb.Append( "version=\"1.1\" " );
					// claveVehicular es ClaveVehicular
					sb.Append( "ClaveVehicular=\"" );
					sb.Append( veh2.ClaveVehicular );
					sb.Append( "\" " );
					// el niv o vin es Niv
					sb.Append( "Niv=\"" );
					// The Niv attribute takes its value from the VIN field.
					sb.Append( veh2.VIN );
					sb.Append( "\">\n" );

					// The vehicle-level customs documents come before any Parte elements, so the
					// order of the two loops determines the order of the children.
					if( veh2.adu != null )
					{
						foreach( eInf_aduanera ia in veh2.adu )
						{
							sb.Append( "<ventavehiculos:InformacionAduanera numero=\"" );
							sb.Append( lib_r.R.b( ia.documento ) );
							sb.Append( "\" fecha=\"" );
							sb.Append( lib_q.Q.editf( ia.fecha, "aaaa-mm-dd" ) );
							sb.Append( "\" aduana=\"" );
							sb.Append( lib_r.R.b( ia.aduana ) );
							sb.Append( "\" />\n" );
						}
					}

					// 19oct2018 - mas 1.1 son las partes 
					if( veh2.partes != null && veh2.partes.Count > 0 )
					{
						foreach( ePartes part2 in veh2.partes )
						{
							sb.Append( "<ventavehiculos:Parte " );
							// unidad and noIdentificacion are added only when non-empty, while
							// descripcion, valorUnitario and importe are always written; the
							// amounts are formatted with lib_r.R.t_importe.
							if( part2.um != "" )
							{
								sb.Append( " unidad=\"" );
								sb.Append( lib_r.R.b( part2.um ) );
								sb.Append( "\" " );
							}

							if( part2.identificacion != "" )
							{
								sb.Append( "noIdentificacion=\"" );
								sb.Append( lib_r.R.b( part2.identificacion ) );
								sb.Append( "\" " );
							}

							sb.Append( "descripcion=\"" );
							sb.Append( lib_r.R.b( part2.descripcion ) );
							sb.Append( "\" valorUnitario=\"" );
							sb.Append( lib_r.R.t_importe( part2.valor_unit ) );
							sb.Append( "\" importe=\"" );
							sb.Append( lib_r.R.t_importe( part2.importe ) );
							sb.Append( "\"> \n" );

							// aduanas en las partes
							if( part2.adu != null )
							{
								foreach( eInf_aduanera ia in part2.adu )
								{
									sb.Append( "<ventavehiculos:InformacionAduanera numero=\"" );
									sb.Append( lib_r.R.b( ia.documento ) );
									sb.Append( "\" fecha=\"" );
									sb.Append( lib_q.Q.editf( ia.fecha, "aaaa-mm-dd" ) );
									sb.Append( "\" aduana=\"" );
									sb.Append( lib_r.R.b( ia.aduana ) );
									sb.Append( "\" />\n" );
								}
							} // for each docus.aduaneros de las partes
							sb.Append( "</ventavehiculos:Parte>\n" );
						}
					} // fin for-each - if >0


					sb.Append( "</ventavehiculos:VentaVehiculos>\n" );
					return sb.ToString();
				} // fin no no es null
			} // fin generador venta vehiculos

			// por cuenta de terceros 1.1
			public static String genXML( lib_complemento.PorCuentadeTerceros11 terceros )
			{
				// Third-party 1.1 complement: rfc and an optional nombre, then the fiscal address,
				// one customs document, the property account, the parts, and finally the tax
				// summary, in that order.
				if( terceros == null ) return "";
				else
				{
					StringBuilder sb = new StringBuilder();
					sb.Append( "<terceros:PorCuentadeTerceros  " );
					sb.Append( "version=\"1.1\" " );
					sb.Append( "rfc=\"" );
					sb.Append( lib_r.R.b( terceros.rfc ) );
					sb.Append( "\" " );
					if( terceros.nombre != "" )
					{
						sb.Append( "nombre=\"" );
						sb.Append( lib_r.R.b( terceros.nombre ) );
						sb.Append( "\" " );
					}
					sb.Append( " >\n" );

					// domicilio fiscal del tercero
					if( terceros.dom.calle != "" )
					{
						// The element name is passed with a trailing space because xml_domicilio
						// appends it directly after "<" and then adds its own attributes.
						sb.Append( xml_domicilio( terceros.dom, "terceros:InformacionFiscalTercero " ) );
					}

					// Only one customs document is written at this level, and only when its number
					// is non-empty.
					if( terceros.adu.documento != "" )
					{
						sb.Append( "<terceros:InformacionAduanera numero=\"" );
						sb.Append( lib_r.R.b( terceros.adu.documento ) );
						sb.Append( "\" fecha=\"" );
						sb.Append( lib_q.Q.editf( terceros.adu.fecha, "aaaa-mm-dd" ) );
						sb.Append( "\" aduana=\"" );
						sb.Append( lib_r.R.b( terceros.adu.aduana ) );
						sb.Append( "\" />\n" );
					}

					// The property account is tested after lib_r.R.b has been applied rather than
					// on the raw field, and the same converted value is the one written.
					if( lib_r.R.b( terceros.predial ) != "" )
					{
						sb.Append( "<terceros:CuentaPredial numero=\"" );
						sb.Append( lib_r.R.b( terceros.predial ) );
						sb.Append( "\" />\n" );
					}

					// Parts follow the same layout as in the vehicle-sale complement, but with the
					// terceros prefix.
					if( terceros.partes.Count > 0 )
					{
						foreach( ePartes part3 in terceros.partes )
						{
							sb.Append( "<terceros:Parte " );
							if( part3.um != "" )
							{
								sb.Append( " unidad=\"" );
								sb.Append( lib_r.R.b( part3.um ) );
								sb.Append( "\" " );
							}

							if( part3.identificacion != "" )
							{
								sb.Append( "noIdentificacion=\"" );
								sb.Append( lib_r.R.b( part3.identificacion ) );
								sb.Append( "\" " );
							}

							sb.Append( "descripcion=\"" );
							sb.Append( lib_r.R.b( part3.descripcion ) );
							sb.Append( "\" valorUnitario=\"" );
							sb.Append( lib_r.R.t_importe( part3.valor_unit ) );
							sb.Append( "\" importe=\"" );
							sb.Append( lib_r.R.t_importe( part3.importe ) );
							sb.Append( "\"> \n" );

							// aduanas en las partes
							if( part3.adu != null )
							{
								foreach( eInf_aduanera ia in part3.adu )
								{
									sb.Append( "<terceros:InformacionAduanera numero=\"" );
									sb.Append( lib_r.R.b( ia.documento ) );
									sb.Append( "\" fecha=\"" );
									sb.Append( lib_q.Q.editf( ia.fecha, "aaaa-mm-dd" ) );
									sb.Append( "\" aduana=\"" );
									sb.Append( lib_r.R.b( ia.aduana ) );
									sb.Append( "\" />\n" );
								}
							}
							sb.Append( "</terceros:Parte>\n" );
						}
					}

					// impuestos retenidos y trasladados
					decimal totImp = terceros.iva_reten + terceros.isr_reten + terceros.iva_tras + terceros.ieps_tras;
					// Each level applies its own positive test: the overall total, then each
					// group's sum, then each individual amount, so a tax that is zero never
					// produces an element.
					if( totImp > 0M )
					{
						sb.Append( "<terceros:Impuestos>\n" );
						if( terceros.iva_reten + terceros.isr_reten > 0M )
						{
							sb.Append( "<terceros:Retenciones>\n" );
							if( terceros.iva_reten > 0M )
							{
								sb.Append( "<terceros:Retencion " );
								sb.Append( "impuesto=\"IVA\" " );
								sb.Append( "importe=\"" );
								// Retained and transferred amounts are formatted with
								// lib_r.R.t_valor, whereas part amounts use lib_r.R.t_importe.
								sb.Append( lib_r.R.t_valor( terceros.iva_reten ) );
								sb.Append( "\" " );
								sb.Append( "/>\n" );
							}
							if( terceros.isr_reten > 0M )
							{
								sb.Append( "<terceros:Retencion " );
								sb.Append( "impuesto=\"ISR\" " );
								sb.Append( "importe=\"" );
								sb.Append( lib_r.R.t_valor( terceros.isr_reten ) );
								sb.Append( "\" " );
								sb.Append( "/>\n" );
							}
							sb.Append( "</terceros:Retenciones>\n" );
						}
						if( terceros.iva_tras + terceros.ieps_tras > 0M )
						{
							sb.Append( "<terceros:Traslados>\n" );
							if( terceros.iva_tras > 0M )
							{
								sb.Append( "<terceros:Traslado " );
								sb.Append( "impuesto=\"IVA\" " );
								sb.Append( "tasa=\"" );
								// Only the transferred IVA entry carries a tasa attribute; the
								// IEPS entry below writes just the tax name and the amount.
								sb.Append( lib_r.R.t_valor( terceros.iva_tasa ) );
								sb.Append( "\" " );
								sb.Append( "importe=\"" );
								sb.Append( lib_r.R.t_valor( terceros.iva_tras ) );
								sb.Append( "\" " );
								sb.Append( "/>\n" );
							}
							if( terceros.ieps_tras > 0M )
							{
								sb.Append( "<terceros:Traslado " );
								sb.Append( "impuesto=\"IEPS\" " );
								sb.Append( "importe=\"" );
								sb.Append( lib_r.R.t_valor( terceros.ieps_tras ) );
								sb.Append( "\" " );
								sb.Append( "/>\n" );
							}
							sb.Append( "</terceros:Traslados>\n" );
						}
						sb.Append( "</terceros:Impuestos>\n" );
					}
					sb.Append( "</terceros:PorCuentadeTerceros>\n" );
					return sb.ToString();
				} // fin no no es null
			} // fin generador por cuenta de terceros

			// nodo de domicilio con atributos en minusculas
			public static String xml_domicilio( lib_complemento.eDomicilio d1, string tit )
			{
				// Writes one self-closing address element named by tit, using lowercase attribute
				// names (calle, noExterior, codigoPostal), unlike the capitalised names in the
				// foreign-trade Domicilio nodes. Every attribute is optional, so an address with
				// all fields empty becomes just "<" + tit + " />". d1 must not be null, because
				// its fields are read without a check.
				StringBuilder sb = new StringBuilder();
				sb.Append( "<" );
				sb.Append( tit );
				// Each attribute is written with a leading space rather than a trailing one, so
				// with tit "terceros:InformacionFiscalTercero " the output begins
				// "<terceros:InformacionFiscalTercero  calle=".
				if( d1.calle != "" )
				{
					sb.Append( " calle=\"" );
					sb.Append( lib_r.R.b( d1.calle ) );
					sb.Append( "\"" );
				}
				if( d1.noExterior != "" )
				{
					sb.Append( " noExterior=\"" );
					sb.Append( lib_r.R.b( d1.noExterior ) );
					sb.Append( "\"" );
				}
				if( d1.noInterior != "" )
				{
					sb.Append( " noInterior=\"" );
					sb.Append( lib_r.R.b( d1.noInterior ) );
					sb.Append( "\"" );
				}
				if( d1.colonia != "" )
				{
					sb.Append( " colonia=\"" );
					sb.Append( lib_r.R.b( d1.colonia ) );
					sb.Append( "\"" );
				}
				if( d1.localidad != "" )
				{
					sb.Append( " localidad=\"" );
					sb.Append( lib_r.R.b( d1.localidad ) );
					sb.Append( "\"" );
				}
				if( d1.referencia != "" )
				{
					sb.Append( " referencia=\"" );
					sb.Append( lib_r.R.b( d1.referencia ) );
					sb.Append( "\"" );
				}
				if( d1.municipio != "" )
				{
					sb.Append( " municipio=\"" );
					sb.Append( lib_r.R.b( d1.municipio ) );
					sb.Append( "\"" );
				}
				if( d1.estado != "" )
				{
					sb.Append( " estado=\"" );
					sb.Append( lib_r.R.b( d1.estado ) );
					sb.Append( "\"" );
				}
				if( d1.pais != "" )
				{
					sb.Append( " pais=\"" );
					sb.Append( lib_r.R.b( d1.pais ) );
					sb.Append( "\"" );
				}
				if( d1.cp != "" )
				{
					sb.Append( " codigoPostal=\"" );
					sb.Append( lib_r.R.b( d1.cp ) );
					sb.Append( "\"" );
				}
				sb.Append( " />\n" );
				return sb.ToString();
			} // fin nodo domicilio

			/// <summary>
			/// A null list and an empty list both give "", and so does a list with items, because
			/// no checks are applied to its entries.
			/// </summary>
			public static string valida( List<eIMPLocal> imp )
			{
				if ( imp == null ) return "";
				else
					if ( imp.Count == 0 ) return "";
				else
				{
					string xerrs = "";
					return xerrs;
				}
			} // validacion impuestos locales

            public static string valida( Detallista det)
			{
				if( det == null ) return "";
				else
				{
					// 22jul2018 - validaciones finales
					string xerrs = "";
					// Every check runs independently and appends its own message, so one call
					// reports all failing fields together instead of stopping at the first one.
					if( !lib_q.Q.dentro( det.spInst_type, "ZZZ,ABB,DUT,PUR" ) ) xerrs += "specialInstruction type invalid\n";
					// Each additional-information key is checked separately, and every invalid key
					// adds its own message that includes the key, so two bad keys give two lines.
					foreach( KeyValuePair<string, string> ai1 in det.AI )
					{
						if( !lib_q.Q.dentro( ai1.Key, "AAE,CK,ACE,ATZ,DQ,IV,ON,AWR" ) )
							xerrs += "AddInfo type invalid: " + ai1.Key + "\n";
					}
					// Example: if both GLNs are empty and all other checks pass, the result is
					// "buyer_gln empty\nseller_gln empty\n".
					if( det.buyer_gln == "" ) xerrs += "buyer_gln empty\n";
					if( det.seller_gln == "" ) xerrs += "seller_gln empty\n";
					if( !lib_q.Q.dentro( det.currency_Function, "BILLING_CURRENCY,PRICE_CURRENCY,PAYMENT_CURRENCY" ) )
						xerrs += "currencyFunction invalid\n";
					// A rate of zero or below is reported; any positive rate is accepted with no
					// upper bound.
					if (det.currency_rateOfChange <= 0M) xerrs += "currencyRateOfChange ZERO\n";

					if( !lib_q.Q.dentro( det.term_Event, "DATE_OF_INVOICE,EFFECTIVE_DATE" ) ) xerrs += "PaymentTerm Event invalid\n";
					if( !lib_q.Q.dentro( det.term_Type, "BASIC_NET,END_OF_MONTH,BASIC_DISCOUNT_OFFERED" ) ) xerrs += "PaymentTerm Type invalid\n";
					if( det.term_dias <= 0 ) xerrs += "PaymentTerm Days ZERO";
					if( !lib_q.Q.dentro( det.ACharge_Type, "ALLOWANCE_GLOBAL,CHARGE_GLOBAL" ) ) xerrs += "AllowanceCharge Type invalid\n";
					if( !lib_q.Q.dentro( det.ACharge_settlement, "BILL_BACK,OFF_INVOICE" ) ) xerrs += "AllowanceCharge settlement invalid\n";
					// The services code must appear in the comma-separated list passed to
					// lib_q.Q.dentro; the same list is used for allowanceServices two lines below.
					if( !lib_q.Q.dentro( det.ACharge_Services, "AA,AJ,ADO,ADT,ADS,ABZ,DA,EAA,EAB,PI,TAE,SAB,RAA,PAD,FG,FA,TD,TS,TX,TZ,ZZZ,VAB,UM,DI,CAC,COD,EAB,FC,FI,HD,QD" ) ) xerrs += "ServicesType invalid\n";
					if( !lib_q.Q.dentro( det.allowanceType, "ALLOWANCE,CHARGE" ) ) xerrs += "allowanceType invalid\n";
					if( !lib_q.Q.dentro( det.allowanceServices, "AA,AJ,ADO,ADT,ADS,ABZ,DA,EAA,EAB,PI,TAE,SAB,RAA,PAD,FG,FA,TD,TS,TX,TZ,ZZZ,VAB,UM,DI,CAC,COD,EAB,FC,FI,HD,QD" ) ) xerrs += "AllowanceServucesType invalid\n";
					return xerrs;
				}
			} // validacion APIdetallista basico

			/// <summary>
			/// Like the other list overloads here, this one returns "" for null and for empty input
			/// before it reaches the per-item branch.
			/// </summary>
			public static string valida( List<Donatarias> donat )
			{
				if ( donat == null ) return "";
				else
					if ( donat.Count == 0 ) return "";
				else
				{
					string xerrs = "";
					return xerrs;
				}
			} // validacion donatarias

			/// <summary>
			/// The freight-document list is handled in the same way: null and empty both give "",
			/// and the populated branch returns an empty result.
			/// </summary>
			public static String valida( List<porte20.CP20> cartaporte20 ) {
                if (cartaporte20 == null) return "";
                else
                if (cartaporte20.Count == 0) return "";
                else
                {
                    string res1 = "";
                    return res1;
                }
            }

			public static string valida( List<SPEI> spei )
			{
				if ( spei == null ) return "";
				else
					if ( spei.Count == 0 ) return "";
				else
				{
					string xerrs = "";
					return xerrs;
				}
			} // validacion spei

			/// <summary>
			/// Single-object overloads like this one return "" for null input and also "" once past
			/// the null check.
			/// </summary>
			public static string valida( RenovacionVehiculos renova)
			{
				if ( renova == null ) return "";
				else
				{
					string xerrs = "";
					return xerrs;
				}
			} // validacion renovacion vehiculos

			public static string valida( ConsumoDeCombustible cdc)
			{
				if ( cdc == null ) return "";
				else
				{
					string xerrs = "";
					return xerrs;
				}
			} // validacion reglas consumodecombustible

			public static string valida( EstadoDeCuentaCombustible11 ecc11)
			{
				if ( ecc11 == null ) return "";
				else
				{
					string xerrs = "";
					return xerrs;
				}
			} // validacion reglas EstadoDeCuentaCombustible

			/// <summary>
			/// For Nomina11 lists the populated branch returns "" without inspecting any item.
			/// </summary>
			public static string valida( List<Nomina11> nominas )
			{
				if( nominas == null ) return "";
				else
				if( nominas.Count == 0 ) return "";
				else
				{
					string res1 = "";
					return res1;
				}
			}

			public static string valida( List<Nomina12> nominas)
			{
				if ( nominas == null ) return "";
				else
					if ( nominas.Count == 0 ) return "";
				else
				{
					// Each payroll item goes through the single-item valida overload, and the
					// first non-empty result is returned at once, so items after the first failing
					// one are not checked.
					string res1 = "";
					foreach ( var n1 in nominas)
                    {
						res1 = valida(n1);
						if ( res1 !="" ) return res1;
                    }
					// Reaching this line means every item returned "", so the list as a whole has
					// no messages.
					return "";
				}
			}
		} // fin clase CC - conjuntos de complementos
	} // fin clase principal de complementos

} // fin namespace
