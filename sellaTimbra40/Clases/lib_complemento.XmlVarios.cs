/*
 * Each genXML overload turns one complement object into an XML fragment string, built element by
 * element in a StringBuilder and ended with a newline. A null argument gives "" and nothing else
 * is built. Optional attributes are written only when their string field is not "" or their
 * numeric field is not 0. Lists of concepts or goods become one child element each, in list order,
 * inside a wrapper element. The overloads share no state, so they can be called in any order and
 * their results concatenated.
 */
using System;
using System.Text;
using lib_q;
using lib_r;
		
namespace sellaTimbra40.Clases
{
public partial class lib_complemento
{

public partial class CC
{
	/// <summary>
	/// Writes one self-closing element with a fixed version of "1.0". ClaveVehicular and Placa are
	/// always written, and RFCPF only when it is not "". For example, with RFCPF set to "" the
	/// result ends right after Placa="…" with "/&gt;".
	/// </summary>
	public static String genXML(PFintegranteCoordinado pfic)
	{
		// Returning "" for null means a caller that appends the result adds nothing for a missing
		// complement.
		if(pfic==null) return "";
		StringBuilder t = new StringBuilder();
		t.Append("<pfic:PFintegranteCoordinado ");
		t.Append("version=\"1.0\" ");
		t.Append("ClaveVehicular=\"");t.Append(R.b(pfic.ClaveVehicular));t.Append("\" ");
		t.Append("Placa=\"");t.Append(R.b(pfic.Placa));t.Append("\" ");
		if(pfic.RFCPF!="")
			{t.Append("RFCPF=\"");t.Append(R.b(pfic.RFCPF));t.Append("\" ");}
		t.Append("/>\n");
		return t.ToString();
	}

	/// <summary>
	/// Writes a single self-closing element with a fixed Version and the Folio attribute.
	/// </summary>
	public static String genXML(CFDIRegistroFiscal registrofiscal)
	{
		if(registrofiscal==null) return "";
		StringBuilder t = new StringBuilder();
		t.Append("<registrofiscal:CFDIRegistroFiscal ");
		t.Append("Version=\"1.0\" ");
		t.Append("Folio=\"");t.Append(R.b(registrofiscal.Folio));t.Append("\" ");
		t.Append("/>\n");
		return t.ToString();
	}

	/// <summary>
	/// All six attributes after Version are always written, whatever their values.
	/// </summary>
	public static String genXML(PagoEnEspecie pagoenespecie)
	{
		if(pagoenespecie==null) return "";
		StringBuilder t = new StringBuilder();
		t.Append("<pagoenespecie:PagoEnEspecie ");
		t.Append("Version=\"1.0\" ");
		t.Append("CvePIC=\"");t.Append(R.b(pagoenespecie.CvePIC));t.Append("\" ");
		t.Append("FolioSolDon=\"");t.Append(R.b(pagoenespecie.FolioSolDon));t.Append("\" ");
		t.Append("PzaArtNombre=\"");t.Append(R.b(pagoenespecie.PzaArtNombre));t.Append("\" ");
		t.Append("PzaArtTecn=\"");t.Append(R.b(pagoenespecie.PzaArtTecn));;t.Append("\" ");
		// PzaArtAProd goes straight to Append without R.b, unlike the text fields around it, so it
		// is written in its default string form.
		t.Append("PzaArtAProd=\"");t.Append(pagoenespecie.PzaArtAProd);;t.Append("\" ");
		t.Append("PzaArtDim=\"");t.Append(R.b(pagoenespecie.PzaArtDim));;t.Append("\" ");
		// The space before "/>" is allowed in XML and does not change the element.
		t.Append(" />\n");
		return t.ToString();
	}

	/// <summary>
	/// Writes the header element, then a Conceptos wrapper holding one Concepto per item of
	/// conceptos in list order, then closes both. An empty list still gives an empty Conceptos
	/// wrapper.
	/// </summary>
	public static String genXML(ValesDeDespensa valesdedespensa)
	{
		if(valesdedespensa==null) return "";
		StringBuilder t = new StringBuilder();
		t.Append("<valesdedespensa:ValesDeDespensa ");
		t.Append("version=\"1.0\" ");
		t.Append("tipoOperacion=\"");t.Append(R.b(valesdedespensa.tipoOperacion));t.Append("\" ");
		// registroPatronal is the only optional header attribute, and it is skipped when it is "".
		if(valesdedespensa.registroPatronal!="")
			{t.Append("registroPatronal=\"");t.Append(R.b(valesdedespensa.registroPatronal));;t.Append("\" ");}
		t.Append("numeroDeCuenta=\"");t.Append(R.b(valesdedespensa.numeroDeCuenta));;t.Append("\" ");
		t.Append("total=\"");t.Append(valesdedespensa.total.ToString());;t.Append("\" ");
		// The header is left open with ">" here, so the closing tag at the end of the method must
		// stay paired with it.
		t.Append(" >\n");
		t.Append("<valesdedespensa:Conceptos>\n");
		foreach(ValesDeDespensa2 vv in valesdedespensa.conceptos)
		{
			t.Append("<valesdedespensa:Concepto  ");
			t.Append("identificador=\"");t.Append(R.b(vv.identificador));t.Append("\" ");
			// The date goes through R.fecha_xml, while the text fields of the concept go through
			// R.b.
			t.Append("fecha=\"");t.Append(R.fecha_xml(vv.fecha));t.Append("\" ");
			t.Append("rfc=\"");t.Append(R.b(vv.rfc));t.Append("\" ");
			t.Append("curp=\"");t.Append(R.b(vv.curp));t.Append("\" ");
			t.Append("nombre=\"");t.Append(R.b(vv.nombre));t.Append("\" ");
			// numSeguridadSocial is the only optional attribute of a concept.
			if(vv.numSeguridadSocial!="")
				{t.Append("numSeguridadSocial=\"");t.Append(R.b(vv.numSeguridadSocial));;t.Append("\" ");}
			t.Append("importe=\"");t.Append(vv.importe.ToString());t.Append("\" ");
			t.Append(" />\n");
		}
		t.Append("</valesdedespensa:Conceptos>\n");
		// Both wrappers close in reverse order of opening: Conceptos first, then the root.
		t.Append("</valesdedespensa:ValesDeDespensa>\n");
		return t.ToString();
	}

	/// <summary>
	/// Writes a root element with the transit date and type, and one datosTransito child with the
	/// traveller and carrier details. Only IdTransporte is optional.
	/// </summary>
	public static String genXML(TuristaPasajeroExtranjero tpe)
	{
		if(tpe==null) return "";
		StringBuilder t = new StringBuilder();
		t.Append("<tpe:TuristaPasajeroExtranjero  ");
		t.Append("version=\"1.0\" ");
		t.Append("fechadeTransito=\"");t.Append(R.fecha_xml(tpe.fechadeTransito));t.Append("\" ");
		t.Append("tipoTransito=\"");t.Append(R.b(tpe.tipoTransito));t.Append("\" ");
		t.Append(" >\n");
		t.Append("<tpe:datosTransito  ");
		t.Append("Via=\"");t.Append(R.b(tpe.Via));t.Append("\" ");
		t.Append("TipoId=\"");t.Append(R.b(tpe.TipoId));t.Append("\" ");
		t.Append("NumeroId=\"");t.Append(R.b(tpe.NumeroId));t.Append("\" ");
		t.Append("Nacionalidad=\"");t.Append(R.b(tpe.Nacionalidad));t.Append("\" ");
		t.Append("EmpresaTransporte=\"");t.Append(R.b(tpe.EmpresaTransporte));t.Append("\" ");
		if(tpe.IdTransporte!="")
			{t.Append("IdTransporte=\"");t.Append(R.b(tpe.IdTransporte));;t.Append("\" ");}
		t.Append(" />\n");
		t.Append("</tpe:TuristaPasajeroExtranjero>\n");
		return t.ToString();
	}

	/// <summary>
	/// TipoBien and TituloAdquirido go in as given, and their Otros* companions only when not "".
	/// Subtotal and IVA are left out when equal to 0. For example, IVA = 0 gives no IVA attribute
	/// at all, so a zero amount can't be written.
	/// </summary>
	public static String genXML(ObrasArteAntiguedades arte)
	{
		if(arte==null) return "";
		StringBuilder t = new StringBuilder();
		t.Append("<obrasarte:obrasarteantiguedades  ");
		t.Append("Version=\"1.0\" ");
		t.Append("TipoBien=\"");t.Append(arte.TipoBien);t.Append("\" ");
		if(arte.OtrosTipoBien!="")
			{t.Append("OtrosTipoBien=\"");t.Append(R.b(arte.OtrosTipoBien));;t.Append("\" ");}
		t.Append("TituloAdquirido=\"");t.Append(arte.TituloAdquirido);t.Append("\" ");
		if(arte.OtrosTituloAdquirido!="")
			{t.Append("OtrosTituloAdquirido=\"");t.Append(R.b(arte.OtrosTituloAdquirido));;t.Append("\" ");}
		if(arte.Subtotal!=0)
			{t.Append("Subtotal=\"");t.Append(arte.Subtotal.ToString());t.Append("\" ");}
		if(arte.IVA!=0)
			{t.Append("IVA=\"");t.Append(arte.IVA.ToString());t.Append("\" ");}
		// FechaAdquisicion goes through Q.editf with the pattern "aaaa-mm-dd".
		t.Append("FechaAdquisicion=\"");t.Append(Q.editf(arte.FechaAdquisicion,"aaaa-mm-dd"));t.Append("\" ");
		// The attribute name contains an accented letter, so the output needs an encoding that can
		// carry it.
		t.Append("CaracterísticasDeObraoPieza=\"");t.Append(R.b(arte.CaracterísticasDeObraoPieza));t.Append("\" ");
		t.Append(" />\n");
		return t.ToString();
	}

	/// <summary>
	/// Writes the root, a VehiculoDestruido child and, only when ia_NumPedImp is not "", an
	/// InformacionAduanera child. Once that child is written, its Fecha and Aduana are written
	/// whatever their values.
	/// </summary>
	public static String genXML(CertificadoDestruccion destruccion)
	{
		if(destruccion==null) return "";
		StringBuilder t = new StringBuilder();
		t.Append("<destruccion:certificadodedestruccion  ");
		t.Append("Version=\"1.0\" ");
		t.Append("Serie=\"");t.Append(R.b(destruccion.Serie));t.Append("\" ");
		t.Append("NumFolDesVeh=\"");t.Append(R.b(destruccion.NumFolDesVeh));t.Append("\" ");
		t.Append(">\n");
		t.Append("<destruccion:VehiculoDestruido ");
		t.Append("Marca=\"");t.Append(R.b(destruccion.veh_Marca));t.Append("\" ");
		t.Append("TipooClase=\"");t.Append(R.b(destruccion.veh_TipooClase));t.Append("\" ");
		// veh_Anio goes in without R.b, under the attribute name "Año".
		t.Append("Año=\"");t.Append(destruccion.veh_Anio);t.Append("\" ");
		if(destruccion.veh_Modelo!="")
			{t.Append("Modelo=\"");t.Append(R.b(destruccion.veh_Modelo));t.Append("\" ");}
		if(destruccion.veh_NIV!="")
			{t.Append("NIV=\"");t.Append(R.b(destruccion.veh_NIV));t.Append("\" ");}
		if(destruccion.veh_NumSerie!="")
			{t.Append("NumSerie=\"");t.Append(R.b(destruccion.veh_NumSerie));t.Append("\" ");}
		t.Append("NumPlacas=\"");t.Append(R.b(destruccion.veh_NumPlacas));t.Append("\" ");
		if(destruccion.veh_NumMotor!="")
			{t.Append("NumMotor=\"");t.Append(R.b(destruccion.veh_NumMotor));t.Append("\" ");}
		t.Append("NumFolTarjCir=\"");t.Append(R.b(destruccion.veh_NumFolTarjCir));t.Append("\" ");
		t.Append("/>\n");
		// Only the import document number decides whether the customs block appears. If ia_Fecha
		// and ia_Aduana are filled but ia_NumPedImp is "", the block is still left out.
		if(destruccion.ia_NumPedImp!="")
		{
			t.Append("<destruccion:InformacionAduanera ");
			t.Append("NumPedImp=\"");t.Append(R.b(destruccion.ia_NumPedImp));t.Append("\" ");
			t.Append("Fecha=\"");t.Append(Q.editf(destruccion.ia_Fecha,"aaaa-mm-dd"));t.Append("\" ");
			t.Append("Aduana=\"");t.Append(R.b(destruccion.ia_Aduana));t.Append("\" ");
			t.Append(" />\n");
		}
		t.Append("</destruccion:certificadodedestruccion>\n");
		return t.ToString();
	}

	/// <summary>
	/// Writes the root with the licence number and one Inmueble child. Calle, Municipio, Estado and
	/// CodigoPostal are always written, and the other address parts only when they are not "".
	/// </summary>
	public static String genXML(ParcialesConstruccion parciales)
	{
		if(parciales==null) return "";
		StringBuilder t = new StringBuilder();
		t.Append("<servicioparcial:parcialesconstruccion ");
		t.Append("Version=\"1.0\" ");
		t.Append("NumPerLicoAut=\"");t.Append(R.b(parciales.NumPerLicoAut));t.Append("\" ");
		t.Append(">\n");
		t.Append("<servicioparcial:Inmueble ");
		t.Append("Calle=\"");t.Append(R.b(parciales.inm_Calle));t.Append("\" ");
		if(parciales.inm_NoExterior!="")
			{t.Append("NoExterior=\"");t.Append(R.b(parciales.inm_NoExterior));t.Append("\" ");}
		if(parciales.inm_NoInterior!="")
			{t.Append("NoInterior=\"");t.Append(R.b(parciales.inm_NoInterior));t.Append("\" ");}
		if(parciales.inm_Colonia!="")
			{t.Append("Colonia=\"");t.Append(R.b(parciales.inm_Colonia));t.Append("\" ");}
		if(parciales.inm_Localidad!="")
			{t.Append("Localidad=\"");t.Append(R.b(parciales.inm_Localidad));t.Append("\" ");}
		if(parciales.inm_Referencia!="")
			{t.Append("Referencia=\"");t.Append(R.b(parciales.inm_Referencia));t.Append("\" ");}
		t.Append("Municipio=\"");t.Append(R.b(parciales.inm_Municipio));t.Append("\" ");
		t.Append("Estado=\"");t.Append(R.b(parciales.inm_Estado));t.Append("\" ");
		t.Append("CodigoPostal=\"");t.Append(R.b(parciales.inm_CodigoPostal));t.Append("\" ");
		t.Append("/>\n");
		t.Append("</servicioparcial:parcialesconstruccion>\n");
		return t.ToString();
	}

	/// <summary>
	/// Builds the root, an optional Emisor, an always-present Receptor, an optional Destinatario
	/// with its Domicilio, and a Mercancias list unless TipoOperacion is "A".
	/// </summary>
	public static String genXML(ComercioExterior cce)
	{
		if(cce==null) return "";
		StringBuilder t = new StringBuilder();
		t.Append("<cce:ComercioExterior  ");
		t.Append("Version=\"1.0\" ");
		t.Append("TipoOperacion=\"");t.Append(R.b(cce.TipoOperacion));;t.Append("\" ");
		// Only the exact value "2" adds the pedimento, certificate, incoterm, exchange-rate and
		// total attributes. Any other value, such as "A", leaves all of them out.
		if(cce.TipoOperacion=="2"){
			t.Append("ClaveDePedimento=\"");t.Append(R.b(cce.ClaveDePedimento));t.Append("\" ");
			// CertificadoOrigen and Subdivision go in without R.b.
			t.Append("CertificadoOrigen=\"");t.Append(cce.CertificadoOrigen);t.Append("\" ");
			t.Append("Incoterm=\"");t.Append(R.b(cce.Incoterm));t.Append("\" ");
			t.Append("Subdivision=\"");t.Append(cce.Subdivision);t.Append("\" ");
			t.Append("TipoCambioUSD=\"");t.Append(cce.TipoCambioUSD.ToString());t.Append("\" ");
			// The total goes through Q.editn with "z(10).99", and Trim removes any leading or
			// trailing blanks from that result.
			t.Append("TotalUSD=\"");t.Append(Q.editn(cce.TotalUSD,"z(10).99").Trim());t.Append("\" ");
			if(cce.NumCertificadoOrigen!="")
			{
				t.Append("NumCertificadoOrigen=\"");t.Append(R.b(cce.NumCertificadoOrigen));;t.Append("\" ");
			}
			if(cce.NumeroExportadorConfiable!="")
			{
				t.Append("NumeroExportadorConfiable=\"");t.Append(R.b(cce.NumeroExportadorConfiable));;t.Append("\" ");
			}
		}
		// Observaciones is checked outside the "2" block, so it can appear for any operation type.
		if(cce.Observaciones!="")
			{t.Append("Observaciones=\"");t.Append(R.b(cce.Observaciones));;t.Append("\" ");}
		t.Append(">\n");
		// The Emisor element exists only to carry a CURP, so it is skipped entirely when
		// Emisor_Curp is "".
		if(cce.Emisor_Curp!="")
		{
			t.Append("<cce:Emisor");
			t.Append("  Curp=\"");t.Append(R.b(cce.Emisor_Curp));t.Append("\" ");
			t.Append(" />\n");
		}
		// Receptor is always written. With both fields "", it becomes an element with no
		// attributes.
		t.Append("<cce:Receptor ");
			if(cce.Recep_Curp!="")
				{t.Append("Curp=\"");t.Append(R.b(cce.Recep_Curp));;t.Append("\" ");}
			if(cce.Recep_NumRegIdTrib!="")
				{t.Append("NumRegIdTrib=\"");t.Append(R.b(cce.Recep_NumRegIdTrib));;t.Append("\" ");}
		t.Append("/>\n");
		// Any one of NumRegIdTrib, Rfc or Nombre triggers the Destinatario block, but Dest_Curp
		// alone does not. For example, if only Dest_Curp is set, no Destinatario is written.
		if((cce.Dest_NumRegIdTrib!="")||(cce.Dest_Rfc!="")||(cce.Dest_Nombre!=""))
		{
			t.Append("<cce:Destinatario ");
			if(cce.Dest_NumRegIdTrib!="")
				{t.Append("NumRegIdTrib=\"");t.Append(R.b(cce.Dest_NumRegIdTrib));t.Append("\" ");}
			if(cce.Dest_Rfc!="")
				{t.Append("Rfc=\"");t.Append(R.b(cce.Dest_Rfc));t.Append("\" ");}
			if(cce.Dest_Nombre!="")
				{t.Append("Nombre=\"");t.Append(R.b(cce.Dest_Nombre));t.Append("\" ");}
			if(cce.Dest_Curp!="")
				{t.Append("Curp=\"");t.Append(R.b(cce.Dest_Curp));t.Append("\" ");}
			t.Append(">\n");
			// Domicilio is nested inside Destinatario. Calle, Estado, Pais and CodigoPostal are
			// always written, and the rest only when not "".
			t.Append("<cce:Domicilio ");
			t.Append("Calle=\"");t.Append(R.b(cce.Dest_Calle));t.Append("\" ");
			if(cce.Dest_NumeroExterior!="")
				{t.Append("NumeroExterior=\"");t.Append(R.b(cce.Dest_NumeroExterior));t.Append("\" ");}
			if(cce.Dest_NumeroInterior!="")
				{t.Append("NumeroInterior=\"");t.Append(R.b(cce.Dest_NumeroInterior));t.Append("\" ");}
			if(cce.Dest_Colonia!="")
				{t.Append("Colonia=\"");t.Append(R.b(cce.Dest_Colonia));t.Append("\" ");}
			if(cce.Dest_Localidad!="")
				{t.Append("Localidad=\"");t.Append(R.b(cce.Dest_Localidad));t.Append("\" ");}
			if(cce.Dest_Referencia!="")
				{t.Append("Referencia=\"");t.Append(R.b(cce.Dest_Referencia));t.Append("\" ");}
			if(cce.Dest_Municipio!="")
				{t.Append("Municipio=\"");t.Append(R.b(cce.Dest_Municipio));t.Append("\" ");}
			t.Append("Estado=\"");t.Append(R.b(cce.Dest_Estado));t.Append("\" ");
			t.Append("Pais=\"");t.Append(R.b(cce.Dest_Pais));t.Append("\" ");
			t.Append("CodigoPostal=\"");t.Append(R.b(cce.Dest_CodigoPostal));t.Append("\" ");
			t.Append("/>\n");
			t.Append("</cce:Destinatario>\n");
		}
		// When TipoOperacion is "A", no Mercancias block is written. Every other value writes the
		// wrapper, which stays empty if merc has no items.
		if(cce.TipoOperacion=="A")
		{
		}
		else
		{
			t.Append("<cce:Mercancias>\n");
			foreach(ComercioExteriorMerc ae in cce.merc)
			{
				t.Append("<cce:Mercancia ");
				t.Append("NoIdentificacion=\"");t.Append(R.b(ae.NoIdentificacion));t.Append("\" ");
				// ValorDolares is always written, using the same "z(10).99" pattern and Trim as
				// TotalUSD.
				t.Append("ValorDolares=\"");t.Append(Q.editn(ae.ValorDolares,"z(10).99").Trim());t.Append("\" ");
				if(ae.FraccionArancelaria!="")
					{t.Append("FraccionArancelaria=\"");t.Append(R.b(ae.FraccionArancelaria));;t.Append("\" ");}
				if(ae.CantidadAduana!=0)
				{
					// CantidadAduana uses the three-decimal pattern "z(10).999" and is left out
					// when it is 0. ValorUnitarioAduana below is left out the same way.
					t.Append("CantidadAduana=\"");t.Append(Q.editn(ae.CantidadAduana,"z(10).999").Trim());t.Append("\" ");
				}
				if(ae.UnidadAduana!="")
					{t.Append("UnidadAduana=\"");t.Append(R.b(ae.UnidadAduana));;t.Append("\" ");}
				if(ae.ValorUnitarioAduana!=0)
				{
					t.Append("ValorUnitarioAduana=\"");t.Append(Q.editn(ae.ValorUnitarioAduana,"z(10).99").Trim());t.Append("\" ");
				}
				// Each Mercancia is opened here and closed below, whether or not it has a
				// DescripcionesEspecificas child.
				t.Append(">\n");
				// Marca gates the whole description. When Marca is "", any Modelo, SubModelo and
				// NumeroSerie values are not written.
				if(ae.Marca!="")
				{
					t.Append("<cce:DescripcionesEspecificas ");
					t.Append("Marca=\"");t.Append(R.b(ae.Marca));t.Append("\" ");
					if(ae.Modelo!="")
						{t.Append("Modelo=\"");t.Append(R.b(ae.Modelo));t.Append("\" ");}
					if(ae.SubModelo!="")
						{t.Append("SubModelo=\"");t.Append(R.b(ae.SubModelo));t.Append("\" ");}
					if(ae.NumeroSerie!="")
						{t.Append("NumeroSerie=\"");t.Append(R.b(ae.NumeroSerie));t.Append("\" ");}
					t.Append("/>\n");
				}
				t.Append("</cce:Mercancia>\n");
			}
			t.Append("</cce:Mercancias>\n");
		}
		// The root is closed last, after the optional Mercancias block.
		t.Append("</cce:ComercioExterior>\n");
		return t.ToString();
	}
}

}

} // fin namespace
