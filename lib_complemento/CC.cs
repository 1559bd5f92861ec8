/*
 * Builds XML fragments for CFDI complements by appending text to a StringBuilder, with one genXML
 * overload per complement model: comercio exterior 1.1, used vehicle, educational institution,
 * vehicle sale and third-party account. Each overload returns an empty string for a null model.
 * Otherwise it returns the fragment, except where a check in the comercio exterior builder returns
 * a message string instead. No xmlns declarations are written, so the prefixed fragment only makes
 * sense inside a document that declares those prefixes. The terceros builder writes its fiscal
 * address through the shared xml_domicilio helper.
 */
using System;
using System.Collections.Generic;

using lib_r;   
using lib_q;

namespace lib_complemento {
/// <summary>
/// Holds only static methods and no fields, so calls share no state and can run in any order.
/// </summary>
public class CC {
	// comercio exterior

	public static string genXML(ComercioExterior11 cce) {

		System.Text.StringBuilder sb;

		// A null model gives an empty fragment. A missing receptor address is checked before any
		// building starts, so the caller gets only the message text back.
		if (cce == null) return "";
		if (cce.Recep_dom == null) return "no hay Domicilio Receptor en cfdi 3.3"; 

		sb = new System.Text.StringBuilder();
		sb.Append("<cce11:ComercioExterior  ");
		sb.Append("Version=\"1.1\" ");
		// Optional attributes use the same rule throughout: an empty string means the attribute is
		// left out. A null field is not equal to "", so it passes this test.
		if (cce.MotivoTraslado != "") {
			sb.Append("MotivoTraslado=\"");sb.Append(cce.MotivoTraslado);sb.Append("\" ");
		}
		sb.Append("TipoOperacion=\"");sb.Append(cce.TipoOperacion);sb.Append("\" ");
		// Only a TipoOperacion of exactly "2" adds the pedimento, certificate, Incoterm,
		// subdivision and USD attributes. Any other value writes just TipoOperacion and the
		// optional Observaciones.
		if (cce.TipoOperacion == "2") {
			sb.Append("ClaveDePedimento=\"");sb.Append(cce.ClaveDePedimento);sb.Append("\" ");
			sb.Append("CertificadoOrigen=\"");sb.Append(cce.CertificadoOrigen);sb.Append("\" ");
			sb.Append("Incoterm=\"");sb.Append(cce.Incoterm);sb.Append("\" ");
			sb.Append("Subdivision=\"");sb.Append(cce.Subdivision);sb.Append("\" ");
			sb.Append("TipoCambioUSD=\"");sb.Append(cce.TipoCambioUSD.ToString());sb.Append("\" ");
			// The total is passed through Q.editn with that mask and then trimmed, so the
			// attribute carries no surrounding blanks.
			sb.Append("TotalUSD=\"");sb.Append(Q.editn(cce.TotalUSD,"zzzzzzzzzzzzzzz9.99").Trim());sb.Append("\" ");
			if (cce.NumCertificadoOrigen != "") {
				sb.Append("NumCertificadoOrigen=\"");sb.Append(R.b(cce.NumCertificadoOrigen));sb.Append("\" ");
			}
			if (cce.NumeroExportadorConfiable != "") {
				sb.Append("NumeroExportadorConfiable=\"");sb.Append(R.b(cce.NumeroExportadorConfiable));sb.Append("\" ");
			}
		}
		if (cce.Observaciones != "") {
			sb.Append("Observaciones=\"");sb.Append(R.b(cce.Observaciones));sb.Append("\" ");
		}
		// Closes the root start tag. Every child element below is nested inside ComercioExterior
		// until the closing tag at the end.
		sb.Append(">\n");


		// The Emisor element is always written. Curp is added only when it is non-empty.
		if (cce.Emisor_Curp != "") {
			sb.Append("<cce11:Emisor  Curp=\"");sb.Append(R.b(cce.Emisor_Curp));sb.Append("\" ");sb.Append(" >\n");
		}
		else {
			sb.Append("<cce11:Emisor>\n");
		}
		// A null Emisor_dom leaves Emisor as an empty element with no Domicilio child.
		if (cce.Emisor_dom == null) {
		}
		else {
			sb.Append("<cce11:Domicilio ");
			sb.Append("Calle=\"");sb.Append(R.b(cce.Emisor_dom.calle));sb.Append("\" ");
			if (cce.Emisor_dom.noExterior != "") {
				sb.Append("NumeroExterior=\"");sb.Append(R.b(cce.Emisor_dom.noExterior));sb.Append("\" ");
			}
			if (cce.Emisor_dom.noInterior != "") {
				sb.Append("NumeroInterior=\"");sb.Append(R.b(cce.Emisor_dom.noInterior));sb.Append("\" ");
			}
			if (cce.Emisor_dom.colonia != "") {
				sb.Append("Colonia=\"");sb.Append(R.b(cce.Emisor_dom.colonia));sb.Append("\" ");
			}
			if (cce.Emisor_dom.localidad != "") {
				sb.Append("Localidad=\"");sb.Append(R.b(cce.Emisor_dom.localidad));sb.Append("\" ");
			}
			if (cce.Emisor_dom.referencia != "") {
				sb.Append("Referencia=\"");sb.Append(R.b(cce.Emisor_dom.referencia));sb.Append("\" ");
			}
			if (cce.Emisor_dom.municipio != "") {
				sb.Append("Municipio=\"");sb.Append(R.b(cce.Emisor_dom.municipio));sb.Append("\" ");
			}
			// Estado, Pais and CodigoPostal are written even when empty, unlike the optional
			// address parts above. Pais is appended as is, without R.b.
			sb.Append("Estado=\"");sb.Append(R.b(cce.Emisor_dom.estado));sb.Append("\" ");
			sb.Append("Pais=\"");sb.Append(cce.Emisor_dom.pais);sb.Append("\" ");
			sb.Append("CodigoPostal=\"");sb.Append(R.b(cce.Emisor_dom.cp));sb.Append("\" ");
			sb.Append(" />\n");
		}
		sb.Append("</cce11:Emisor>\n");
		sb.Append("<cce11:Receptor>\n");
		// No null check is needed here, because the guard at the top already returned when
		// Recep_dom was null.
		sb.Append("<cce11:Domicilio ");
		sb.Append("Calle=\"");sb.Append(R.b(cce.Recep_dom.calle));sb.Append("\" ");
		if (cce.Recep_dom.noExterior != "") {
			sb.Append("NumeroExterior=\"");sb.Append(R.b(cce.Recep_dom.noExterior));sb.Append("\" ");
		}
		if (cce.Recep_dom.noInterior != "") {
			sb.Append("NumeroInterior=\"");sb.Append(R.b(cce.Recep_dom.noInterior));sb.Append("\" ");
		}
		if (cce.Recep_dom.colonia != "") {
			sb.Append("Colonia=\"");sb.Append(R.b(cce.Recep_dom.colonia));sb.Append("\" ");
		}
		if (cce.Recep_dom.localidad != "") {
			sb.Append("Localidad=\"");sb.Append(R.b(cce.Recep_dom.localidad));sb.Append("\" ");
		}
		if (cce.Recep_dom.referencia != "") {
			sb.Append("Referencia=\"");sb.Append(R.b(cce.Recep_dom.referencia));sb.Append("\" ");
		}
		if (cce.Recep_dom.municipio != "") {
			sb.Append("Municipio=\"");sb.Append(R.b(cce.Recep_dom.municipio));sb.Append("\" ");
		}
		sb.Append("Estado=\"");sb.Append(R.b(cce.Recep_dom.estado));sb.Append("\" ");
		sb.Append("Pais=\"");sb.Append(cce.Recep_dom.pais);sb.Append("\" ");
		sb.Append("CodigoPostal=\"");sb.Append(R.b(cce.Recep_dom.cp));sb.Append("\" ");
		sb.Append(" />\n");
		sb.Append("</cce11:Receptor>\n");
		// Both owner fields empty means no Propietario. If exactly one is set, for example a tax
		// id with no residence, the method returns the error text and the XML built so far is
		// discarded. Only when both are set is the element written.
		if (cce.Propietario_NumRegIdTrib == "" && cce.Propietario_ResidenciaFiscal == "") {
		}
		else {
			if (
				(cce.Propietario_NumRegIdTrib != "" && cce.Propietario_ResidenciaFiscal == "") ||
				(cce.Propietario_NumRegIdTrib == "" && cce.Propietario_ResidenciaFiscal != "")
				) return "Error Propietario debe haber ambos TaxId y Pais";

			// Both fields are known to be non-empty here, so this test always passes.
			if (cce.Propietario_NumRegIdTrib != "") {
				sb.Append("<cce11:Propietario ");
				sb.Append("NumRegIdTrib=\"");sb.Append(R.b(cce.Propietario_NumRegIdTrib));sb.Append("\" ");
				sb.Append("ResidenciaFiscal=\"");sb.Append(cce.Propietario_ResidenciaFiscal);sb.Append("\" ");
				sb.Append("  />\n");
			}
		}

		// Destinatario is written when either its tax id or its name is present. Its address is
		// only added inside it when present.
		if (cce.Dest_NumRegIdTrib != "" || cce.Dest_Nombre != "") {
			sb.Append("<cce11:Destinatario ");
			if (cce.Dest_NumRegIdTrib != "") {
				sb.Append("NumRegIdTrib=\"");sb.Append(R.b(cce.Dest_NumRegIdTrib));sb.Append("\" ");
			}
			if (cce.Dest_Nombre != "") {
				sb.Append("Nombre=\"");sb.Append(R.b(cce.Dest_Nombre));sb.Append("\" ");
			}
			sb.Append(">\n");
			// The address is skipped both when Dest_dom is null and when its Calle is empty, even
			// if other address parts are filled in.
			if (cce.Dest_dom == null || cce.Dest_dom.calle == "") {
			}
			else {
				sb.Append("<cce11:Domicilio ");
				sb.Append("Calle=\"");sb.Append(R.b(cce.Dest_dom.calle));sb.Append("\" ");
				if (cce.Dest_dom.noExterior != "") {
					sb.Append("NumeroExterior=\"");sb.Append(R.b(cce.Dest_dom.noExterior));sb.Append("\" ");
				}
				if (cce.Dest_dom.noInterior != "") {
					sb.Append("NumeroInterior=\"");sb.Append(R.b(cce.Dest_dom.noInterior));sb.Append("\" ");
				}
				if (cce.Dest_dom.colonia != "") {
					sb.Append("Colonia=\"");sb.Append(R.b(cce.Dest_dom.colonia));sb.Append("\" ");
				}
				if (cce.Dest_dom.localidad != "") {
					sb.Append("Localidad=\"");sb.Append(R.b(cce.Dest_dom.localidad));sb.Append("\" ");
				}
				if (cce.Dest_dom.referencia != "") {
					sb.Append("Referencia=\"");sb.Append(R.b(cce.Dest_dom.referencia));sb.Append("\" ");
				}
				if (cce.Dest_dom.municipio != "") {
					sb.Append("Municipio=\"");sb.Append(R.b(cce.Dest_dom.municipio));sb.Append("\" ");
				}
				sb.Append("Estado=\"");sb.Append(R.b(cce.Dest_dom.estado));sb.Append("\" ");
				sb.Append("Pais=\"");sb.Append(cce.Dest_dom.pais);sb.Append("\" ");
				sb.Append("CodigoPostal=\"");sb.Append(R.b(cce.Dest_dom.cp));sb.Append("\" ");
				sb.Append("/>\n");
			}
			sb.Append("</cce11:Destinatario>\n");
		}
		// Mercancias
		if (cce.TipoOperacion == "A") {
		}
		else {
			// The whole Mercancias block is omitted only for TipoOperacion "A". With any other
			// value, an empty merc list still yields an empty Mercancias element. A null merc
			// makes the foreach throw NullReferenceException.
			sb.Append("<cce11:Mercancias>\n");
			foreach (ComercioExteriorMerc11 c in cce.merc) {
				sb.Append("<cce11:Mercancia ");

				sb.Append("NoIdentificacion=\"");sb.Append(R.b(c.NoIdentificacion));sb.Append("\" ");
				sb.Append("ValorDolares=\"");sb.Append(c.ValorDolares.ToString());sb.Append("\" ");
				if (c.FraccionArancelaria != "") {sb.Append("FraccionArancelaria=\"");sb.Append(c.FraccionArancelaria);sb.Append("\" ");}
				// Zero counts as absent, so a CantidadAduana of 0 produces no attribute. The same
				// holds for ValorUnitarioAduana below.
				if (c.CantidadAduana != 0) {sb.Append("CantidadAduana=\"");sb.Append(c.CantidadAduana);sb.Append("\" ");}
				if (c.UnidadAduana != "") {sb.Append("UnidadAduana=\"");sb.Append(c.UnidadAduana);sb.Append("\" ");}
				if (c.ValorUnitarioAduana != 0) {sb.Append("ValorUnitarioAduana=\"");sb.Append(c.ValorUnitarioAduana.ToString());sb.Append("\" ");}

				sb.Append(">\n");
				if (c.lDesc == null) {
				}
				else {
					foreach (ComercioExteriorDesc11 d in c.lDesc) {
						// Marca is the one attribute always written, so an entry with an empty
						// Marca is dropped entirely, whatever its model or serial fields hold.
						if (d.Marca == "") {
							continue;
						}
						sb.Append("<cce11:DescripcionesEspecificas ");
						sb.Append("Marca=\"");sb.Append(R.b(d.Marca));sb.Append("\" ");
						if (d.Modelo != "") {sb.Append("Modelo=\"");sb.Append(R.b(d.Modelo));sb.Append("\" ");}
						if (d.SubModelo != "") {sb.Append("SubModelo=\"");sb.Append(R.b(d.SubModelo));sb.Append("\" ");}
						if (d.NumeroSerie != "") {sb.Append("NumeroSerie=\"");sb.Append(R.b(d.NumeroSerie));sb.Append("\" ");}
						sb.Append("/>\n");
					}
				}
				sb.Append("</cce11:Mercancia>\n");
			}
			sb.Append("</cce11:Mercancias>\n");

		}

		// The closing root tag is reached on every path that did not return early.
		sb.Append("</cce11:ComercioExterior>\n");
		return sb.ToString();
	}

	// vehiculo usado
	// https://serviciosenlinea.sat.gob.mx/rlihcsp_publicacion_internet/importacionexportacion/obtenerArchivo?menu=120157249/13630.60KB/Formatos_Complemento_VehiculoUsado_v1_15122017.zip
	public static string genXML (VehiculoUsado vu) {

		System.Text.StringBuilder sb;

		// Builds one VehiculoUsado element with its optional InformacionAduanera children. A null
		// model gives an empty string.
		if (vu == null) return "";

		sb = new System.Text.StringBuilder();

		sb.Append("<vehiculousado:VehiculoUsado Version=\"1.0\" ");

		// The amounts and descriptive fields here are appended directly, without R.b, using
		// StringBuilder's Append overload for each field's type.
		sb.Append("montoAdquisicion=\"");sb.Append(vu.montoAdquisicion);sb.Append("\" ");
		sb.Append("montoEnajenacion=\"");sb.Append(vu.montoEnajenacion);sb.Append("\" ");
		sb.Append("claveVehicular=\"");sb.Append(vu.claveVehicular);sb.Append("\" ");
		sb.Append("marca=\"");sb.Append(vu.marca);sb.Append("\" ");
		sb.Append("tipo=\"");sb.Append(vu.tipo);sb.Append("\" ");
		sb.Append("modelo=\"");sb.Append(vu.modelo);sb.Append("\" ");
		// numeroMotor, numeroSerie and NIV are each written only when non-empty. valor after them
		// is always written.
		if (vu.numeroMotor != "") {
			sb.Append("numeroMotor=\"");sb.Append(vu.numeroMotor);sb.Append("\" ");
		}
		if (vu.numeroSerie != "") {
			sb.Append("numeroSerie=\"");sb.Append(vu.numeroSerie);sb.Append("\" ");
		}
		if (vu.NIV != "") {
			sb.Append("NIV=\"");sb.Append(vu.NIV);sb.Append("\" ");
		}
		sb.Append("valor=\"");sb.Append(vu.valor);sb.Append("\" ");

		sb.Append(" >\n");

		// Writes one InformacionAduanera element per entry. A null list writes none, and the
		// element is still closed normally.
		if (vu.adu != null) {
			foreach (eInf_aduanera r in vu.adu) {
				sb.Append("<vehiculousado:InformacionAduanera numero=\"");
				sb.Append(R.b(r.documento));
				sb.Append("\" fecha=\"");
				sb.Append(Q.editf(r.fecha, "aaaa-mm-dd"));
				sb.Append("\" aduana=\"");
				sb.Append(R.b(r.aduana));
				sb.Append("\" />\n");
			}
		}

		sb.Append("</vehiculousado:VehiculoUsado>\n");

		return sb.ToString();
	}
	// educativas 1.0
	public static string genXML (Educativas e99) {
		System.Text.StringBuilder sb;

		// Produces a single self-closing instEducativas element with no children. A null model
		// gives an empty string.
		if (e99 == null) return "";

		sb = new System.Text.StringBuilder();
		sb.Append("<iedu:instEducativas  ");

		sb.Append("version=\"1.0\" nombreAlumno=\"");sb.Append(R.b(e99.nombreAlumno));sb.Append("\" ");
		sb.Append("CURP=\"");sb.Append(R.b(e99.CURP));sb.Append("\" ");
		sb.Append("nivelEducativo=\"");sb.Append(R.b(e99.nivelEducativo));sb.Append("\" ");
		sb.Append("autRVOE=\"");sb.Append(R.b(e99.autRVOE));sb.Append("\" ");
		// rfcPago is the only optional attribute. Its text starts with a space, so it always stays
		// separated from the preceding attribute.
		if (e99.rfcPago != "") {
			sb.Append(" rfcPago=\"");sb.Append(R.b(e99.rfcPago));sb.Append("\"");
		}

		sb.Append(" />\n");
		

		return sb.ToString();
	}

	public static string genXML (VentaVehiculos11 veh2) {
		System.Text.StringBuilder sb;

		// Builds VentaVehiculos with optional customs entries and parts. A null model gives an
		// empty string.
		if (veh2 == null) return "";

		sb = new System.Text.StringBuilder();
		sb.Append("<ventavehiculos:VentaVehiculos ");

		sb.Append("version=\"1.1\" ");
		sb.Append("ClaveVehicular=\"");sb.Append(veh2.ClaveVehicular);sb.Append("\" ");
		// The Niv attribute takes its value from the VIN field. This append also closes the start
		// tag, so everything after it is a child element.
		sb.Append("Niv=\"");sb.Append(veh2.VIN);sb.Append("\">\n");

		if (veh2.adu != null) {
			foreach (eInf_aduanera a in veh2.adu) {
				sb.Append("<ventavehiculos:InformacionAduanera numero=\"");
				sb.Append(R.b(a.documento));
				sb.Append("\" fecha=\"");
				sb.Append(Q.editf(a.fecha, "aaaa-mm-dd"));
				sb.Append("\" aduana=\"");
				sb.Append(R.b(a.aduana));
				sb.Append("\" />\n");
			}
		}

		// Parts are written only when the list exists and has items. Each Parte may carry its own
		// nested InformacionAduanera entries.
		if (veh2.partes != null && veh2.partes.Count > 0) {
			foreach (ePartes p in veh2.partes) {
				sb.Append("<ventavehiculos:Parte ");
				if (p.um != "") {sb.Append(" unidad=\"");sb.Append(R.b(p.um));sb.Append("\" ");}
				if (p.identificacion != "") {sb.Append("noIdentificacion=\"");sb.Append(R.b(p.identificacion));sb.Append("\" ");}
				sb.Append("descripcion=\"");sb.Append(R.b(p.descripcion));
				// Monetary values for parts go through R.t_importe rather than plain ToString.
				sb.Append("\" valorUnitario=\"");sb.Append(R.t_importe(p.valor_unit));
				sb.Append("\" importe=\"");sb.Append(R.t_importe(p.importe));sb.Append("\"> \n");

				if (p.adu != null) {
					foreach (eInf_aduanera a in p.adu) {
						sb.Append("<ventavehiculos:InformacionAduanera numero=\"");
						sb.Append(R.b(a.documento));
						sb.Append("\" fecha=\"");
						sb.Append(Q.editf(a.fecha, "aaaa-mm-dd"));
						sb.Append("\" aduana=\"");
						sb.Append(R.b(a.aduana));
						sb.Append("\" />\n");
					}
				}
				sb.Append("</ventavehiculos:Parte>\n");

			}
		}

		sb.Append("</ventavehiculos:VentaVehiculos>\n");

		return sb.ToString();
	}


	public static string genXML (PorCuentadeTerceros11 terceros) {
		System.Text.StringBuilder sb;
		decimal tot;

		// Apart from the null check on the model itself, dom, adu and partes are dereferenced
		// directly, so all three must be non-null.
		if (terceros == null) return "";

		sb = new System.Text.StringBuilder();
		sb.Append("<terceros:PorCuentadeTerceros  ");
		sb.Append("version=\"1.1\" ");

		sb.Append("rfc=\"");sb.Append(terceros.rfc);sb.Append("\" ");
		if (terceros.nombre != "") {
			sb.Append("nombre=\"");sb.Append(R.b(terceros.nombre));sb.Append("\" ");
		}
		sb.Append(" >\n");

		// The element name passed in carries a trailing space, which xml_domicilio places right
		// after "<". The address is written only when its street is non-empty.
		if (terceros.dom.calle != "") {
			sb.Append(
				xml_domicilio(terceros.dom, "terceros:InformacionFiscalTercero ")
			);
		}
		// A single customs entry at the top level is written when its document number is
		// non-empty. This is in addition to any per-part entries below.
		if (terceros.adu.documento != "") {
			sb.Append("<terceros:InformacionAduanera numero=\"");
			sb.Append(R.b(terceros.adu.documento));
			sb.Append("\" fecha=\"");
			sb.Append(Q.editf(terceros.adu.fecha, "aaaa-mm-dd"));
			sb.Append("\" aduana=\"");
			sb.Append(R.b(terceros.adu.aduana));
			sb.Append("\" />\n");
		}

		// The predial value is tested after R.b, so it is the R.b result that decides whether
		// CuentaPredial appears.
		if (R.b(terceros.predial) != "") {
			sb.Append("<terceros:CuentaPredial numero=\"");
			sb.Append(R.b(terceros.predial));
			sb.Append("\" />\n");
		}

		if (terceros.partes.Count > 0) {
			foreach (ePartes p in terceros.partes) {
				sb.Append("<terceros:Parte ");
				if (p.um != "") {sb.Append(" unidad=\"");sb.Append(R.b(p.um));sb.Append("\" ");}
				if (p.identificacion != "") {sb.Append("noIdentificacion=\"");sb.Append(R.b(p.identificacion));sb.Append("\" ");}
				sb.Append("descripcion=\"");sb.Append(R.b(p.descripcion));
				sb.Append("\" valorUnitario=\"");sb.Append(R.t_importe(p.valor_unit));
				sb.Append("\" importe=\"");sb.Append(R.t_importe(p.importe));sb.Append("\"> \n");

				if (p.adu != null) {
					foreach (eInf_aduanera a in p.adu) {
						sb.Append("<terceros:InformacionAduanera numero=\"");
						sb.Append(R.b(a.documento));
						sb.Append("\" fecha=\"");
						sb.Append(Q.editf(a.fecha, "aaaa-mm-dd"));
						sb.Append("\" aduana=\"");
						sb.Append(R.b(a.aduana));
						sb.Append("\" />\n");
					}
				}
				sb.Append("</terceros:Parte>\n");

			}
		}


		// The sum decides whether any Impuestos element appears. For example, iva_tras 16 with the
		// other three at 0 gives tot 16, which yields Impuestos containing only a Traslados block
		// with one IVA Traslado.
		tot = terceros.iva_reten + terceros.isr_reten + terceros.iva_tras + terceros.ieps_tras;
		if (tot > 0) {
			sb.Append("<terceros:Impuestos>\n");
			// Retenciones is written only if the two withholding amounts sum above zero. Each
			// Retencion inside then needs its own amount above zero.
			if (terceros.iva_reten + terceros.isr_reten > 0) {
				sb.Append("<terceros:Retenciones>\n");
				if (terceros.iva_reten > 0) {
					sb.Append("<terceros:Retencion ");
					sb.Append("impuesto=\"IVA\" ");
					sb.Append("importe=\"");
					sb.Append(R.t_valor(terceros.iva_reten));
					sb.Append("\" ");
					sb.Append("/>\n");
				}
				if (terceros.isr_reten > 0) {
					sb.Append("<terceros:Retencion ");
					sb.Append("impuesto=\"ISR\" ");
					sb.Append("importe=\"");
					sb.Append(R.t_valor(terceros.isr_reten));
					sb.Append("\" ");
					sb.Append("/>\n");
				}
				sb.Append("</terceros:Retenciones>\n");
			}

			if (terceros.iva_tras + terceros.ieps_tras > 0) {
				sb.Append("<terceros:Traslados>\n");
				// Only the IVA transfer carries a tasa attribute, taken from iva_tasa. The IEPS
				// transfer below has an importe only.
				if (terceros.iva_tras > 0) {
					sb.Append("<terceros:Traslado ");
					sb.Append("impuesto=\"IVA\" ");
					sb.Append("tasa=\"");
					sb.Append(R.t_valor(terceros.iva_tasa));
					sb.Append("\" ");
					sb.Append("importe=\"");
					sb.Append(R.t_valor(terceros.iva_tras));
					sb.Append("\" ");
					sb.Append("/>\n");
				}
				if (terceros.ieps_tras > 0) {
					sb.Append("<terceros:Traslado ");
					sb.Append("impuesto=\"IEPS\" ");
					sb.Append("importe=\"");
					sb.Append(R.t_valor(terceros.ieps_tras));
					sb.Append("\" ");
					sb.Append("/>\n");
				}
				sb.Append("</terceros:Traslados>\n");
			}
			sb.Append("</terceros:Impuestos>\n");
		}


		sb.Append("</terceros:PorCuentadeTerceros>\n");

		return sb.ToString();
	}

	/// <summary>
	/// Writes one self-closing element named by tit, with lower-case address attributes. Each
	/// attribute, including pais and codigoPostal, is written only when non-empty. d1 must be
	/// non-null.
	/// </summary>
	public static string xml_domicilio(eDomicilio d1, string tit) {
		System.Text.StringBuilder sb = new System.Text.StringBuilder();

		// tit is inserted verbatim after "<", so it must be a valid prefixed element name. Any
		// trailing space in it only adds whitespace before the attributes.
		sb.Append("<");sb.Append(tit);
		if (d1.calle != "") {
			sb.Append(" calle=\"");sb.Append( R.b(d1.calle) );sb.Append("\"");
		}
		if (d1.noExterior != "") {
			sb.Append(" noExterior=\"");sb.Append( R.b(d1.noExterior) );sb.Append("\"");
		}
		if (d1.noInterior != "") {
			sb.Append(" noInterior=\"");sb.Append( R.b(d1.noInterior) );sb.Append("\"");
		}
		if (d1.colonia != "") {
			sb.Append(" colonia=\"");sb.Append( R.b(d1.colonia) );sb.Append("\"");
		}
		if (d1.localidad != "") {
			sb.Append(" localidad=\"");sb.Append( R.b(d1.localidad) );sb.Append("\"");
		}
		if (d1.referencia != "") {
			sb.Append(" referencia=\"");sb.Append( R.b(d1.referencia) );sb.Append("\"");
		}
		if (d1.municipio != "") {
			sb.Append(" municipio=\"");sb.Append( R.b(d1.municipio) );sb.Append("\"");
		}
		if (d1.estado != "") {
			sb.Append(" estado=\"");sb.Append( R.b(d1.estado) );sb.Append("\"");
		}
		if (d1.pais != "") {
			sb.Append(" pais=\"");sb.Append( R.b(d1.pais) );sb.Append("\"");
		}
		if (d1.cp != "") {
			sb.Append(" codigoPostal=\"");sb.Append( R.b(d1.cp) );sb.Append("\"");
		}
		// The element is always closed as self-closing, so an address with every field empty still
		// produces a bare element.
		sb.Append(" />\n");
		return sb.ToString();
	}

	public static string valida(List<eIMPLocal> imp) {
		string r;
		if (imp == null) return "";
		if (imp.Count <= 0) return "";
		r = "";
		return r;
	}
}
}
