/*
 * Holds plain data classes for the dividend, trust-lease, share-sale, derivatives,
 * foreign-payment, financial-sector, retirement, prize, mortgage-interest, interest and
 * non-business-trust complements of the SAT payment-and-withholding schema, plus static methods
 * that turn each one into text. A caller fills the public fields of an instance, then passes it to
 * the matching genXML overload, which builds an XML fragment by string concatenation, or to the
 * matching txt overload, which builds a plain-text block for a log. The only shared state is the
 * static lf and masc strings, and only the txt overloads read them. Every overload returns an
 * empty string for a null argument. The eArrenda and eAcciones genXML overloads return a plain
 * message instead of XML when their checks fail, so a caller cannot assume a non-empty result is
 * XML.
 */
using System;
using lib_q;

/// <summary>
/// Funciones Relacionadas con CFDI 4.0 Retenciones e Informacion de Pagos.
/// </summary>
namespace sellaTimbra40.Clases
{
	/// <summary>
	/// Summary description for lib_rtComple.
	/// </summary>
	public class lib_rtComple
	{
		#region RC
		/// <summary>
		/// Funciones Relacionadas con CFDI 4.0 Retenciones e Informacion de Pagos.
		/// </summary>
		public class RC
		{
			#region Complementos Retenciones 4.0
			/// <summary>
			/// Complemento "retenciones:dividendos" Version="1.0"
			/// </summary>
			public class eDividendo
			{
				/// <summary>
				/// Input for genXML(eDividendo) and txt(eDividendo). Each field feeds one
				/// DividOUtil attribute: clave to CveTipDivOUtil, importe_mexico to
				/// MontISRAcredRetMexico, importe_ext to MontISRAcredRetExtranjero, tipo_doc to
				/// TipoSocDistrDiv, ret_ext to MontRetExtDivExt, isr to MontISRAcredNal, and the
				/// two div_acum fields to MontDivAcumNal and MontDivAcumExt. Amounts start at zero,
				/// so an untouched instance still yields a complete element with zero amounts.
				/// </summary>
				public string clave = "";    //**
				public Decimal importe_mexico = 0;    //**
				public Decimal importe_ext = 0;    //**
				/// <summary>
				/// This default is written into TipoSocDistrDiv when the caller leaves it
				/// unchanged.
				/// </summary>
				public string tipo_doc = "Sociedad Nacional";   //**
				public Decimal ret_ext = 0;       //***
				public Decimal isr = 0;           //**
				public Decimal div_acum_nacional = 0;  //***
				public Decimal div_acum_ext = 0;       //***
				/// <summary>
				/// txt(eDividendo) prints this value with plain ToString, not with the mask it uses
				/// for the six amounts.
				/// </summary>
				public Decimal porc_participa = 0;     //*
			}

			/// <summary>
			/// Complemento "retenciones:arrendamientoenfideicomiso" Version="1.0"
			/// </summary>
			public class eArrenda
			{
				/// <summary>
				/// Input for genXML(eArrenda). Each of the first three amounts must be greater than
				/// zero, or that method returns a message instead of XML. The other amounts are
				/// written only when greater than zero, and the description only when it is not an
				/// empty string.
				/// </summary>
				public Decimal PagProvEfecPorFiduc = 0;//** 
				public Decimal RendimFideicom = 0;     //** 
				public Decimal DeduccCorresp = 0;      //**
				public Decimal MontTotRet = 0;         //*
				public Decimal MontResFiscDistFibras = 0; //*
				public Decimal MontOtrosConceptDistr = 0; //*
				public string DescrMontOtrosConceptDistr = ""; //*
			}


			/// <summary>
			/// Complemento "retenciones:enajenaciondeacciones"  Version ="1.0"
			/// </summary>
			public class eAcciones
			{
				/// <summary>
				/// Input for genXML(eAcciones). descContrato must be non-empty and at most 300
				/// characters, while ganancia and perdida are always written, zero included.
				/// </summary>
				public string descContrato = ""; //* 
				public Decimal ganancia = 0;
				public Decimal perdida = 0;
			}

			/// <summary>
			/// Complemento "operacionesconderivados"  Version ="1.0"
			/// </summary>
			public class eDerivados
			{
				/// <summary>
				/// genXML(eDerivados) always writes both amounts, even at zero.
				/// </summary>
				public Decimal MontGanAcum = 0; 
				public Decimal MontPerdDed = 0;
			}

			/// <summary>
			/// Complemento "Pagosaextranjeros" Version="1.0"
			/// </summary>
			public class ePagoExtranjero
			{
				/// <summary>
				/// Input for genXML(ePagoExtranjero). mismo_benef becomes the root's
				/// EsBenefEfectDelCobro attribute, and whether rfc is an empty string decides which
				/// child element carries the other fields.
				/// </summary>
				public string mismo_benef = "NO";
				public string PaisDeResidParaEfecFisc = "";
				public string ConceptoPago = "";
				public string DescripcionConcepto = "";
				/// <summary>
				/// An empty rfc selects NoBeneficiario, which carries the country, concept and
				/// description. Any other value selects Beneficiario, which carries rfc, nombre,
				/// curp, concept and description.
				/// </summary>
				public string rfc = "";
				public string nombre = "";
				public string curp = "";
			}




			#endregion

			#region Complementos IP Future

			#region Sector Financiero
			/// <summary>
			/// Complemento Sector Financiero, Future
			/// </summary>
			public class eSectorFin
			{
				/// <summary>
				/// genXML(eSectorFin) always writes IdFideicom and DescripFideicom, even when
				/// empty, and writes NomFideicom only when it is not an empty string.
				/// </summary>
				public string IdFideicom = "";   //  25ABC123
				public string NomFideicom = "";  //  NombreDelFideicomiso
				public string DescripFideicom = ""; // AlgunaDescripción
			}
			#endregion

			#region Retiro
			/// <summary>
			/// Complemento Retiro, Sector Financiero, Future
			/// </summary>
			public class eRetiro
			{
				/// <summary>
				/// genXML(eRetiro) always writes SistemaFinanc, MontIntRealesDevengAniooInmAnt and
				/// both HuboRetiros strings, whose defaults are "NO". Each other amount appears
				/// only when greater than zero.
				/// </summary>
				public string SistemaFinanc = "NO";    //* '
				public Decimal MontTotAportAnioInmAnterior = 0; //* '
				public Decimal MontIntRealesDevengAniooInmAnt = 0; //* '
				public string HuboRetirosAnioInmAntPer = "NO"; //* '
				public Decimal MontTotRetiradoAnioInmAntPer = 0; //*
				public Decimal MontTotExentRetiradoAnioInmAnt = 0; //*'
				public Decimal MontTotExedenteAnioInmAnt = 0;  //*'
				public string HuboRetirosAnioInmAnt = "NO"; //* 
				public Decimal MontTotRetiradoAnioInmAnt = 0; //*
			}
			#endregion

			#region Premios
			/// <summary>
			/// Complemento Premios, Sector Financiero, Future
			/// </summary>
			public class ePremios
			{
				/// <summary>
				/// genXML(ePremios) writes all four fields, whatever their values.
				/// </summary>
				public string EntidadFederativa = ""; //*'  
				public Decimal MontTotPago = 0; //*
				public Decimal MontTotPagoGrav = 0; //*
				public Decimal MontTotPagoExent = 0; //*
			}
			#endregion

			#region Int Hipotecario
			/// <summary>
			/// Complemento InteresHipotecario, Sector Financiero, Future
			/// </summary>
			public class eInteresHipotecario
			{
				/// <summary>
				/// genXML(eInteresHipotecario) always writes CreditoDeInstFinanc and SaldoInsoluto.
				/// The three other amounts appear only when greater than zero, and NumContrato only
				/// when it is not an empty string.
				/// </summary>
				public string CreditoDeInstFinanc = "NO";  //* 
				public Decimal SaldoInsoluto = 0;	//*'
				public Decimal PropDeducDelCredit = 0;//*'
				public Decimal MontTotIntNominalesDev = 0;//*'
				public Decimal MontTotIntRealPagDeduc = 0;	// *'
				public string NumContrato = "";		//*	
			}
			#endregion

			#region Intereses
			/// <summary>
			/// Complemento Intereses, Sector Financiero, Future
			/// </summary>
			public class eIntereses
			{
				/// <summary>
				/// genXML(eIntereses) writes all six fields on every call, in declaration order,
				/// with zero amounts included.
				/// </summary>
				public string SistFinanciero = "NO";  //* '
				public string RetiroAORESRetInt = "NO";//* '
				public string OperFinancDerivad = "NO"; //* 
				public Decimal MontIntNominal = 0; //* '
				public Decimal MontIntReal = 0; //*'
				public Decimal Perdida = 0; //*

			}
			#endregion

			#region Fideicomiso
			/// <summary>
			/// Complemento Fideicomiso No Empresarial, Sector Financiero, Future
			/// </summary>
			public class eFideicomiso
			{
				/// <summary>
				/// The first group of four feeds the IngresosOEntradas element and its
				/// IntegracIngresos child. The second group feeds DeduccOSalidas and
				/// IntegracEgresos, and the last two feed RetEfectFideicomiso.
				/// </summary>
				public Decimal MontTotEntradasPeriodo = 0;//*'
				public Decimal PartPropAcumDelFideicom = 0; //*'
				public Decimal PropDelMontTot = 0; //* 
				public string Concepto = "";     //*'

				public Decimal MontTotEgresPeriodo = 0;//*'
				public Decimal PartPropDelFideicom = 0;//*'
				/// <summary>
				/// Written as the PropDelMontTot attribute of DeduccOSalidas, so the XML uses the
				/// same attribute name in both groups.
				/// </summary>
				public Decimal PropDelMontTot2 = 0;	//*' 
				/// <summary>
				/// Written as the ConceptoS attribute of IntegracEgresos.
				/// </summary>
				public string Concepto2 = "";	//*'

				public Decimal MontRetRelPagFideic = 0; //* 
				public string DescRetRelPagFideic = ""; //* 
			}
			#endregion

			#endregion

			//#########################################################################################

			#region Generales SAT

			public static string lf = "\n";
			/// <summary>
			/// masc is passed with each amount to Q.editn in txt(eDividendo), its only use here. lf
			/// ends every line of the txt outputs. Both are public static fields without readonly,
			/// so reassigning them elsewhere changes every later log text. The genXML overloads
			/// append a literal newline instead, so changing lf does not alter the XML.
			/// </summary>
			public static string masc = "zzz,zzz,zzz.999999";

			#region Retenciones 4.0

			#region GENXML
			/// <summary>
			/// Complemento "dividendos:Dividendos" Version="1.0"
			/// </summary>
			/// <param name="d1"></param>
			/// <returns></returns>
			public static string genXML(eDividendo d1)
			{
				// Builds the dividends fragment in this order: the root with namespace, schema
				// location and Version, then one self-closing DividOUtil carrying all eight
				// attributes, then an optional Remanente, then the closing tag. Amounts use
				// Decimal.ToString(), which keeps the stored scale and follows the current
				// culture. For example, 1500.50m is written as 1500.50 where the culture's decimal
				// separator is a point.
				if (d1 == null) return "";

				System.Text.StringBuilder x = new System.Text.StringBuilder();
				// The xsi prefix used by schemaLocation is not declared in this string. Under XML
				// namespace rules, the fragment is therefore well-formed only inside a parent
				// element that declares it, and the same holds for every genXML overload.
				x.Append("<dividendos:Dividendos xmlns:dividendos=\"http://www.sat.gob.mx/esquemas/retencionpago/1/dividendos\"  xsi:schemaLocation=\"http://www.sat.gob.mx/esquemas/retencionpago/1/dividendos http://www.sat.gob.mx/esquemas/retencionpago/1/dividendos/dividendos.xsd\" Version=\"1.0\">\n");

				x.Append("<dividendos:DividOUtil CveTipDivOUtil=\"");
				x.Append(lib_r.R.b(d1.clave));
				x.Append("\" MontISRAcredRetMexico=\"");
				x.Append(d1.importe_mexico.ToString());
				x.Append("\" MontISRAcredRetExtranjero=\"");
				x.Append(d1.importe_ext.ToString());
				x.Append("\" MontRetExtDivExt=\"");
				x.Append(d1.ret_ext.ToString());
				x.Append("\" TipoSocDistrDiv=\"");
				x.Append(lib_r.R.b(d1.tipo_doc));
				x.Append("\" MontISRAcredNal=\"");
				x.Append(d1.isr.ToString());
				x.Append("\" MontDivAcumNal=\"");
				x.Append(d1.div_acum_nacional.ToString());
				x.Append("\" MontDivAcumExt=\"");
				x.Append(d1.div_acum_ext.ToString());
				x.Append("\"/>\n");
				// Example: porc_participa 0 writes no Remanente, while 25.5 writes
				// ProporcionRem="25.5" between DividOUtil and the closing tag.
				if (d1.porc_participa > 0)
				{
					x.Append("<dividendos:Remanente ProporcionRem=\""); //*
					x.Append(d1.porc_participa.ToString());
					x.Append("\"/>\n");
				}
				x.Append("</dividendos:Dividendos>\n");

				return x.ToString();
			}
			//*******
			//        Precaucion: ser racional con el % de participación letras y números dependiento del dato significativo al usar
			//        este complemento; esto por el control de registros que pudiera tenerse

			/// <summary>
			/// Complemento "arrendamientoenfideicomiso:Arrendamientoenfideicomiso" Version="1.0"
			/// </summary>
			/// <param name="r1"></param>
			/// <returns></returns>
			public static string genXML(eArrenda r1)
			{
				// Returns an empty string for null, and the text "Datos Requeridos faltantes" when
				// a required amount is not positive, so callers must test the result before
				// inserting it into a document. Otherwise it writes one self-closing element, with
				// each attribute followed by a trailing space.
				if (r1 == null) return "";
				// Example: PagProvEfecPorFiduc 1000, RendimFideicom 0 and DeduccCorresp 200 fails
				// on the second test, and no XML is built.
				if (r1.PagProvEfecPorFiduc <= 0 || r1.RendimFideicom <= 0 || r1.DeduccCorresp <= 0)
				{
					return "Datos Requeridos faltantes";
				}

				System.Text.StringBuilder x = new System.Text.StringBuilder();

				x.Append("<arrendamientoenfideicomiso:Arrendamientoenfideicomiso Version=\"1.0\" xmlns:arrendamientoenfideicomiso=\"http://www.sat.gob.mx/esquemas/retencionpago/1/arrendamientoenfideicomiso\" xsi:schemaLocation=\"http://www.sat.gob.mx/esquemas/retencionpago/1/arrendamientoenfideicomiso http://www.sat.gob.mx/esquemas/retencionpago/1/arrendamientoenfideicomiso/arrendamientoenfideicomiso.xsd\" ");
				x.Append("PagProvEfecPorFiduc=\"");
				x.Append(r1.PagProvEfecPorFiduc.ToString());
				x.Append("\" RendimFideicom=\"");
				x.Append(r1.RendimFideicom.ToString());
				x.Append("\" DeduccCorresp=\"");
				x.Append(r1.DeduccCorresp.ToString());
				x.Append("\" ");
				// Each optional amount is appended only when greater than zero, so a zero value
				// and an unset value produce the same output.
				if (r1.MontTotRet > 0)
				{
					x.Append("MontTotRet=\"");
					x.Append(r1.MontTotRet.ToString());
					x.Append("\" ");
				}
				if (r1.MontResFiscDistFibras > 0)
				{
					x.Append("MontResFiscDistFibras=\"");
					x.Append(r1.MontResFiscDistFibras.ToString());
					x.Append("\" ");
				}
				if (r1.MontOtrosConceptDistr > 0)
				{
					x.Append("MontOtrosConceptDistr=\"");
					x.Append(r1.MontOtrosConceptDistr.ToString());
					x.Append("\" ");
				}
				// The test compares with an empty string only, so a description made of spaces is
				// still written.
				if (r1.DescrMontOtrosConceptDistr != "")
				{
					x.Append("DescrMontOtrosConceptDistr=\"");
					x.Append(lib_r.R.b(r1.DescrMontOtrosConceptDistr));
					x.Append("\" ");

				}
				x.Append("/>\n");
				return x.ToString();
			}

			/// <summary>
			/// Complemento "enajenaciondeacciones:EnajenaciondeAcciones" Version="1.0"
			/// </summary>
			/// <param name="r1"></param>
			/// <returns></returns>
			public static string genXML(eAcciones r1)
			{
				// Rejects an empty description, or one longer than 300 characters, with
				// "descripcion invalida" instead of XML. A description of exactly 300 characters
				// passes.
				if (r1 == null) return "";
				if (r1.descContrato == "" || r1.descContrato.Length > 300)
				{
					return "descripcion invalida";
				}

				System.Text.StringBuilder x = new System.Text.StringBuilder();
				x.Append("<enajenaciondeacciones:EnajenaciondeAcciones xmlns:enajenaciondeacciones=\"http://www.sat.gob.mx/esquemas/retencionpago/1/enajenaciondeacciones\" ");
				x.Append("xsi:schemaLocation=\"http://www.sat.gob.mx/esquemas/retencionpago/1/enajenaciondeacciones http://www.sat.gob.mx/esquemas/retencionpago/1/enajenaciondeacciones/enajenaciondeacciones.xsd\" ");
				x.Append("Version=\"1.0\" ContratoIntermediacion=\"");
				// Text values are escaped, so a quote, ampersand or angle bracket in any string
				// field stays inside its attribute; this applies to every string
				// attribute in this class.
				x.Append(lib_r.R.b(r1.descContrato));
				x.Append("\" ");
				x.Append("Ganancia=\"");
				x.Append(r1.ganancia.ToString());
				x.Append("\" ");
				x.Append("Perdida=\"");
				x.Append(r1.perdida.ToString());
				x.Append("\" ");
				x.Append(" />\n");
				return x.ToString();
			
			}
			/// <summary>
			/// Complemento "operacionesconderivados:Operacionesconderivados"  Version="1.0"
			/// </summary>
			/// <param name="r1"></param>
			/// <returns></returns>
			public static string genXML(eDerivados r1)
			{
				// Writes one self-closing element with both amounts and no validation, so negative
				// values are written as they are.
				if (r1 == null) return "";
				System.Text.StringBuilder x = new System.Text.StringBuilder();
				x.Append("<operacionesconderivados:Operacionesconderivados xmlns:operacionesconderivados=\"http://www.sat.gob.mx/esquemas/retencionpago/1/operacionesconderivados\" ");
				x.Append("xsi:schemaLocation=\"http://www.sat.gob.mx/esquemas/retencionpago/1/operacionesconderivados http://www.sat.gob.mx/esquemas/retencionpago/1/operacionesconderivados/operacionesconderivados.xsd\" ");
				x.Append("Version=\"1.0\" ");
				x.Append("MontGanAcum=\"");
				x.Append(r1.MontGanAcum.ToString());
				x.Append("\" ");
				x.Append("MontPerdDed=\"");
				x.Append(r1.MontPerdDed.ToString());
				x.Append("\" ");
				x.Append("/>\n");
				return x.ToString();
			}

			/// <summary>
			/// Genera texto para el log
			/// </summary>
			/// <param name="d"></param>
			/// <returns></returns>
			public static string txt(eDividendo d)
			{
				// Builds one labeled line per field, passing the six amounts through Q.editn with
				// masc. It then appends an extra lf, so this block ends with a blank line, unlike
				// the other txt overloads.
				if (d == null) return "";

				string x = "";
				x += "Complemento de Dividendo" + lf;
				x += "Clave Dividendo:  " + d.clave + lf;
				x += "Tipo Sociedad:    " + d.tipo_doc + lf;
				x += "Importe Mexico:   " + Q.editn(d.importe_mexico, masc) + lf;
				x += "Importe Extranjero:   " + Q.editn(d.importe_ext, masc) + lf;
				x += "Retenido en Extranjero: " + Q.editn(d.ret_ext, masc) + lf;
				x += "ISR Nacional: " + Q.editn(d.isr, masc) + lf;
				x += "Acumulado Nacional: " + Q.editn(d.div_acum_nacional, masc) + lf;
				x += "Acumulado Extranjero: " + Q.editn(d.div_acum_ext, masc) + lf;
				x += "Porc. de Participacion: " + d.porc_participa.ToString() + lf;

				return x + lf;
			}

			/// <summary>
			/// Genera texto para el log
			/// </summary>
			/// <param name="p"></param>
			/// <returns></returns>
			public static string txt(ePagoExtranjero p)
			{
				// Lists every field whether or not genXML would write it, so the log shows the
				// country even when a non-empty RFC makes genXML choose Beneficiario.
				if (p == null) return "";
				string x = "";
				x += "Complemento de Pagos a Extranjeros" + lf;
				x += "Mismo Beneficiario:  " + p.mismo_benef + lf;
				x += "Pais Residencia:     " + p.PaisDeResidParaEfecFisc + lf;
				x += "Concepto de pago:    " + p.ConceptoPago + lf;
				x += "Descripcion Concepto:" + p.DescripcionConcepto + lf;
				x += "RFC Representante:   " + p.rfc + lf;
				x += "Nombre Representante:" + p.nombre + lf;
				x += "CURP Representante:  " + p.curp + lf;

				return x;
			}
			/// <summary>
			/// Genera texto para el log
			/// </summary>
			/// <param name="f"></param>
			/// <returns></returns>
			public static string txt(eFideicomiso f)
			{
				// Labels PropDelMontTot2 and Concepto2 by their egresos role, so these log lines
				// differ from the XML attribute names PropDelMontTot and ConceptoS.
				if (f == null) return "";
				string x = "";
				x += "Complemento de Fideicomiso No Empresarial" + lf;
				x += "MontTotEntradasPeriodo= " + f.MontTotEntradasPeriodo.ToString() + lf;
				x += "PartPropAcumDelFideicom= " + f.PartPropAcumDelFideicom.ToString() + lf;
				x += "PropDelMontTot= " + f.PropDelMontTot.ToString() + lf;
				x += "Concepto Ingresos= " + f.Concepto + lf;

				x += "MontTotEgresPeriodo=" + f.MontTotEgresPeriodo.ToString() + lf;
				x += "PartPropDelFideicom=" + f.PartPropDelFideicom.ToString() + lf;
				x += "PropDelMontTot Egresos= " + f.PropDelMontTot2.ToString() + lf;
				x += "Concepto Egresos= " + f.Concepto2 + lf;

				x += "MontRetRelPagFideic= " + f.MontRetRelPagFideic.ToString() + lf;
				x += "DescRetRelPagFideic= " + f.DescRetRelPagFideic + lf;

				return x;
			}

			/// <summary>
			/// TXT for LOG
			/// </summary>
			/// <param name="a1"></param>
			/// <returns></returns>
			public static string txt(eArrenda a1)
			{
				// Concatenating a Decimal calls its ToString, so amounts appear with their stored
				// scale, such as 1200.50m as 1200.50. Unlike genXML, this method still lists the
				// optional amounts when they are zero.
				if (a1 == null) return "";
				string x = "";
				x +="Complemento de Arrendamiento" + lf;
				x +="PagProvEfecPorFiduc=" + a1.PagProvEfecPorFiduc + lf;
				x +="RendimFideicom= " + a1.RendimFideicom + lf;
				x +="DeduccCorresp= " + a1.DeduccCorresp + lf;
				x +="MontTotRet= " + a1.MontTotRet + lf;
				x +="MontResFiscDistFibras= " + a1.MontResFiscDistFibras + lf;
				x +="MontOtrosConceptDistr= " + a1.MontOtrosConceptDistr + lf;
				x +="DescrMontOtrosConceptDistr= " + a1.DescrMontOtrosConceptDistr + lf;
				return x;
			
			}
			/// <summary>
			/// TXT for LOG
			/// </summary>
			/// <param name="a1"></param>
			/// <returns></returns>
			public static string txt(eAcciones a1)
			{
				// Writes the description even when genXML would reject it for being empty or over
				// 300 characters, so the log can show input that produced no XML.
				if (a1 == null) return "";
				string x = "";
				x += "Complemento de Enajenacion de Acciones" + lf;
				x += "ContratoIntermediacion= " + a1.descContrato + lf;
				x += "Ganancia= " + a1.ganancia + lf;
				x += "Perdida= " + a1.perdida + lf;
				return x;


			}
			/// <summary>
			/// TXT for LOG
			/// </summary>
			/// <param name="d1"></param>
			/// <returns></returns>
			public static string txt(eDerivados d1)
			{
				// Writes a heading followed by the two labeled amounts, with no mask applied.
				if (d1 == null) return "";
				string x = "";
				x += "Complemento de OperacionesConDerivados" + lf;
				x += "MontGanAcum= " + d1.MontGanAcum + lf;
				x += "MontPerdDed= " + d1.MontPerdDed + lf;
				return x;


			}
			#endregion
			#endregion


			#region Sector Financiero
			/// <summary>
			/// XML Future
			/// </summary>
			/// <param name="r1"></param>
			/// <returns></returns>
			public static string genXML(eSectorFin r1)
			{
				// IdFideicom and DescripFideicom are always written, so an empty value produces an
				// empty attribute instead of being left out.
				if (r1 == null) return "";

				System.Text.StringBuilder x = new System.Text.StringBuilder();
				x.Append("<sectorfinanciero:SectorFinanciero xmlns:sectorfinanciero=\"http://www.sat.gob.mx/esquemas/retencionpago/1/sectorfinanciero\" ");
				x.Append("xsi:schemaLocation=\"http://www.sat.gob.mx/esquemas/retencionpago/1/sectorfinanciero http://www.sat.gob.mx/esquemas/retencionpago/1/sectorfinanciero/sectorfinanciero.xsd\" ");
				x.Append("Version=\"1.0\" ");
				x.Append("IdFideicom=\"");
				x.Append(lib_r.R.b(r1.IdFideicom));
				x.Append("\" ");
				// NomFideicom is the only attribute this overload leaves out when it is empty.
				if (r1.NomFideicom != "")
				{
					x.Append("NomFideicom=\"");
					x.Append(lib_r.R.b(r1.NomFideicom));
					x.Append("\" ");
				}
				x.Append("DescripFideicom=\"");
				x.Append(lib_r.R.b(r1.DescripFideicom));
				x.Append("\" ");
				x.Append("/>\n");
				return x.ToString();
			
			}
			/// <summary>
			/// XML Future
			/// </summary>
			/// <param name="r1"></param>
			/// <returns></returns>
			public static string genXML(eRetiro r1)
			{
				// Attribute order follows the field order of eRetiro. Optional amounts are skipped
				// when zero or negative, so a zero amount is never written for them.
				if (r1 == null) return "";

				System.Text.StringBuilder x = new System.Text.StringBuilder();
				x.Append("<planesderetiro:Planesderetiro xmlns:planesderetiro=\"http://www.sat.gob.mx/esquemas/retencionpago/1/planesderetiro\" ");
				x.Append("xsi:schemaLocation=\"http://www.sat.gob.mx/esquemas/retencionpago/1/planesderetiro http://www.sat.gob.mx/esquemas/retencionpago/1/planesderetiro/planesderetiro.xsd\" ");
				x.Append("Version=\"1.0\" ");
				x.Append("SistemaFinanc=\"");
				x.Append(lib_r.R.b(r1.SistemaFinanc));
				x.Append("\" ");
				// Example: MontTotAportAnioInmAnterior 0 omits the attribute, while 5000 writes
				// MontTotAportAnioInmAnterior="5000".
				if (r1.MontTotAportAnioInmAnterior>0)
				{
				x.Append("MontTotAportAnioInmAnterior=\"");
				x.Append(r1.MontTotAportAnioInmAnterior.ToString());
				x.Append("\" ");
				}
				x.Append("MontIntRealesDevengAniooInmAnt=\"");
				x.Append(r1.MontIntRealesDevengAniooInmAnt.ToString());
				x.Append("\" ");
				x.Append("HuboRetirosAnioInmAntPer=\"");
				x.Append(lib_r.R.b(r1.HuboRetirosAnioInmAntPer));
				x.Append("\" ");
				if (r1.MontTotRetiradoAnioInmAntPer>0)
				{
				x.Append("MontTotRetiradoAnioInmAntPer=\"");
				x.Append(r1.MontTotRetiradoAnioInmAntPer.ToString());
				x.Append("\" ");
				}
				if (r1.MontTotExentRetiradoAnioInmAnt>0)
				{
					x.Append("MontTotExentRetiradoAnioInmAnt=\"");
					x.Append(r1.MontTotExentRetiradoAnioInmAnt.ToString());
					x.Append("\" ");
				}
				if (r1.MontTotExedenteAnioInmAnt>0)
				{
				x.Append("MontTotExedenteAnioInmAnt=\"");
				x.Append(r1.MontTotExedenteAnioInmAnt.ToString());
				x.Append("\" ");
				}
				x.Append("HuboRetirosAnioInmAnt=\"");
				x.Append(lib_r.R.b(r1.HuboRetirosAnioInmAnt));
				x.Append("\" ");
				if (r1.MontTotRetiradoAnioInmAnt>0)
				{
				x.Append("MontTotRetiradoAnioInmAnt=\"");
				x.Append(r1.MontTotRetiradoAnioInmAnt.ToString());
				x.Append("\" ");
				}
				x.Append("/>\n");
				return x.ToString();			}


			/// <summary>
			/// xml future
			/// </summary>
			/// <param name="r1"></param>
			/// <returns></returns>
			public static string genXML(ePremios r1)
			{
				// No check ties MontTotPago to MontTotPagoGrav plus MontTotPagoExent; all four
				// values are written as given.
				if (r1 == null) return "";

				System.Text.StringBuilder x = new System.Text.StringBuilder();
				x.Append("<premios:Premios xmlns:premios=\"http://www.sat.gob.mx/esquemas/retencionpago/1/premios\" ");
				x.Append("xsi:schemaLocation=\"http://www.sat.gob.mx/esquemas/retencionpago/1/premios http://www.sat.gob.mx/esquemas/retencionpago/1/premios/premios.xsd\" ");
				x.Append("Version=\"1.0\" ");
				x.Append("EntidadFederativa=\"");
				x.Append(lib_r.R.b(r1.EntidadFederativa));
				x.Append("\" ");
				x.Append("MontTotPago=\"");
				x.Append(r1.MontTotPago.ToString());
				x.Append("\" ");
				x.Append("MontTotPagoGrav=\"");
				x.Append(r1.MontTotPagoGrav.ToString());
				x.Append("\" ");
				x.Append("MontTotPagoExent=\"");
				x.Append(r1.MontTotPagoExent.ToString());
				x.Append("\" ");
				x.Append("/>\n");
				return x.ToString();
			}

			/// <summary>
			/// xml future
			/// </summary>
			/// <param name="r1"></param>
			/// <returns></returns>
			public static string genXML(eInteresHipotecario r1)
			{
				// The two leading attributes are always written and the optional ones follow in a
				// fixed order. With every field set, the output reads CreditoDeInstFinanc,
				// SaldoInsoluto, PropDeducDelCredit, MontTotIntNominalesDev,
				// MontTotIntRealPagDeduc, NumContrato.
				if (r1 == null) return "";

				System.Text.StringBuilder x = new System.Text.StringBuilder();
				x.Append("<intereseshipotecarios:Intereseshipotecarios  xmlns:intereseshipotecarios=\"http://www.sat.gob.mx/esquemas/retencionpago/1/intereseshipotecarios\" ");
				x.Append("xsi:schemaLocation=\"http://www.sat.gob.mx/esquemas/retencionpago/1/intereseshipotecarios  http://www.sat.gob.mx/esquemas/retencionpago/1/intereseshipotecarios/intereseshipotecarios.xsd\" ");
				x.Append("Version=\"1.0\" ");
				x.Append("CreditoDeInstFinanc=\"");
				x.Append(lib_r.R.b(r1.CreditoDeInstFinanc));
				x.Append("\" ");
				x.Append("SaldoInsoluto=\"");
				x.Append(r1.SaldoInsoluto.ToString());
				x.Append("\" ");
				if (r1.PropDeducDelCredit > 0)
				{
               			x.Append("PropDeducDelCredit=\"");
						x.Append(r1.PropDeducDelCredit.ToString());
						x.Append("\" ");
				}
				if (r1.MontTotIntNominalesDev > 0) 
				{
					x.Append("MontTotIntNominalesDev=\"");
					x.Append(r1.MontTotIntNominalesDev.ToString());
					x.Append("\" ");
				}
				if (r1.MontTotIntRealPagDeduc>0)
				{
					x.Append("MontTotIntRealPagDeduc=\"");
					x.Append(r1.MontTotIntRealPagDeduc.ToString());
					x.Append("\" ");
                
				}
				// The test compares with an empty string only, so a contract number made of
				// whitespace is still written.
				if (r1.NumContrato != "") 
				{
					x.Append("NumContrato=\"");
					x.Append(lib_r.R.b(r1.NumContrato));
					x.Append("\" ");	
				}

				x.Append("/>\n");
				return x.ToString();
			 }

			/// <summary>
			/// xml future
			/// </summary>
			/// <param name="r1"></param>
			/// <returns></returns>
			public static string genXML(eIntereses r1)
			{
				// Writes every attribute unconditionally, so zero amounts appear as "0" and the
				// three text flags appear even when empty.
				if (r1 == null) return "";
				
				System.Text.StringBuilder x = new System.Text.StringBuilder();
				x.Append("<intereses:Intereses xmlns:intereses=\"http://www.sat.gob.mx/esquemas/retencionpago/1/intereses\" ");
				x.Append("xsi:schemaLocation=\"http://www.sat.gob.mx/esquemas/retencionpago/1/intereses  http://www.sat.gob.mx/esquemas/retencionpago/1/intereses/intereses.xsd\" ");
				x.Append("Version=\"1.0\" ");
				x.Append("SistFinanciero=\"");
				x.Append(lib_r.R.b(r1.SistFinanciero));
				x.Append("\" RetiroAORESRetInt=\"");
				x.Append(lib_r.R.b(r1.RetiroAORESRetInt));
				x.Append("\" OperFinancDerivad=\"");
				x.Append(lib_r.R.b(r1.OperFinancDerivad));
				x.Append("\" MontIntNominal=\"");
				x.Append(r1.MontIntNominal.ToString());
				x.Append("\" MontIntReal=\"");
				x.Append(r1.MontIntReal.ToString());
				x.Append("\" Perdida=\"");
				x.Append(r1.Perdida.ToString());
				x.Append("\" />\n");
				return x.ToString();
				}

			/// <summary>
			/// Complemento "pagosaextranjeros:Pagosaextranjeros" Version="1.0"
			/// </summary>
			/// <param name="r1"></param>
			/// <returns></returns>
			public static string genXML(ePagoExtranjero r1)
			{
				// Unlike most genXML overloads, this one opens the root element with a separate
				// closing tag, because the root always contains exactly one child element.
				if (r1 == null) return "";

				System.Text.StringBuilder x = new System.Text.StringBuilder();
				x.Append("<pagosaextranjeros:Pagosaextranjeros xmlns:pagosaextranjeros=\"http://www.sat.gob.mx/esquemas/retencionpago/1/pagosaextranjeros\" xsi:schemaLocation=\"http://www.sat.gob.mx/esquemas/retencionpago/1/pagosaextranjeros http://www.sat.gob.mx/esquemas/retencionpago/1/pagosaextranjeros/pagosaextranjeros.xsd\" Version=\"1.0\" EsBenefEfectDelCobro=\"");
				x.Append(lib_r.R.b(r1.mismo_benef));
				x.Append("\">\n");
				// NoBeneficiario is written only when no RFC is given, so it never appears
				// together with a Beneficiario element.
				if (r1.rfc == "")
				{
				x.Append("<pagosaextranjeros:NoBeneficiario PaisDeResidParaEfecFisc=\"");
				x.Append(lib_r.R.b(r1.PaisDeResidParaEfecFisc));
				x.Append("\" ConceptoPago=\"");
				x.Append(lib_r.R.b(r1.ConceptoPago));
				x.Append("\" DescripcionConcepto=\"");
				x.Append(lib_r.R.b(r1.DescripcionConcepto));
				x.Append("\"/>\n");
				}
				// Beneficiario omits PaisDeResidParaEfecFisc, so that field reaches the XML only
				// through NoBeneficiario.
				if (r1.rfc != "")
				{
				x.Append("<pagosaextranjeros:Beneficiario RFC=\"");
				x.Append(lib_r.R.b(r1.rfc));
				x.Append("\" NomDenRazSocB=\"");
				x.Append(lib_r.R.b(r1.nombre));
				x.Append("\" ");
				x.Append("CURP=\"");
				x.Append(lib_r.R.b(r1.curp));
				x.Append("\" ");
				// The payment concept and description are the same values NoBeneficiario
				// would carry.
				x.Append("ConceptoPago=\"");
				x.Append(lib_r.R.b(r1.ConceptoPago));
				x.Append("\" ");
				x.Append("DescripcionConcepto=\"");
				x.Append(lib_r.R.b(r1.DescripcionConcepto));
				x.Append("\" ");
				x.Append("/>\n");
				}
				x.Append("</pagosaextranjeros:Pagosaextranjeros>\n");
				return x.ToString();
			
			}
			/// <summary>
			/// xml future
			/// </summary>
			/// <param name="r1"></param>
			/// <returns></returns>
			public static string genXML(eFideicomiso r1)
			{
				// No field is optional here: every amount and text is written, so an untouched
				// instance yields zeros and empty concept attributes. Opening tags and their
				// closing tags are appended in pairs, so a new child element must be placed before
				// the matching closing tag.
				if (r1 == null) return "";

				System.Text.StringBuilder x = new System.Text.StringBuilder();
				x.Append("<fideicomisonoempresarial:Fideicomisonoempresarial Version=\"1.0\"  xmlns:fideicomisonoempresarial=\"http://www.sat.gob.mx/esquemas/retencionpago/1/fideicomisonoempresarial\" ");
				x.Append("xsi:schemaLocation=\"http://www.sat.gob.mx/esquemas/retencionpago/1/fideicomisonoempresarial http://www.sat.gob.mx/esquemas/retencionpago/1/fideicomisonoempresarial/fideicomisonoempresarial.xsd\" >\n");
                x.Append("<fideicomisonoempresarial:IngresosOEntradas MontTotEntradasPeriodo=\"");
				x.Append(r1.MontTotEntradasPeriodo.ToString());
				x.Append("\" ");
				x.Append("PartPropAcumDelFideicom=\"");
				x.Append(r1.PartPropAcumDelFideicom.ToString());
				x.Append("\" ");
				x.Append("PropDelMontTot=\"");
				x.Append(r1.PropDelMontTot.ToString());
				x.Append("\" >\n");
				x.Append("<fideicomisonoempresarial:IntegracIngresos Concepto=\"");
				x.Append(lib_r.R.b(r1.Concepto));
				x.Append("\" />\n");
				x.Append("</fideicomisonoempresarial:IngresosOEntradas>\n");
				x.Append("<fideicomisonoempresarial:DeduccOSalidas MontTotEgresPeriodo=\"");
				x.Append(r1.MontTotEgresPeriodo.ToString());
				x.Append("\" PartPropDelFideicom=\"");
				x.Append(r1.PartPropDelFideicom.ToString());
				x.Append("\" PropDelMontTot=\"");
				x.Append(r1.PropDelMontTot2.ToString());
				x.Append("\" >\n");
				// Concepto2 is written under the attribute name ConceptoS.
				x.Append("<fideicomisonoempresarial:IntegracEgresos ConceptoS=\"");
				x.Append(lib_r.R.b(r1.Concepto2));
				x.Append("\" />\n");
				x.Append("</fideicomisonoempresarial:DeduccOSalidas>\n");
				x.Append("<fideicomisonoempresarial:RetEfectFideicomiso MontRetRelPagFideic=\"");
				x.Append(r1.MontRetRelPagFideic.ToString());
				x.Append("\" DescRetRelPagFideic=\"");
				x.Append(lib_r.R.b(r1.DescRetRelPagFideic));
				x.Append("\" />\n");
				x.Append("</fideicomisonoempresarial:Fideicomisonoempresarial>\n");
				return x.ToString();
		}

			/// <summary>
			/// Genera texto para el log
			/// </summary>
			/// <param name="i1"></param>
			/// <returns></returns>
			public static string txt(eIntereses i1)
			{
				// Writes one line per field in declaration order after the heading. Decimals are
				// concatenated without the mask that txt(eDividendo) uses.
				if (i1 == null) return "";
				string x = "";
				x += "Complemento de Intereses" + lf;
				x += "SistFinanciero= " + i1.SistFinanciero + lf;
				x += "RetiroAORESRetInt= " + i1.RetiroAORESRetInt + lf;
				x += "OperFinancDerivad= " + i1.OperFinancDerivad + lf;
				x += "MontIntNominal= " + i1.MontIntNominal + lf;
				x += "MontIntReal= " + i1.MontIntReal + lf;
				x += "Perdida= " + i1.Perdida + lf;
				return x;
			}

			/// <summary>
			/// Genera texto para el log
			/// </summary>
			/// <param name="inth"></param>
			/// <returns></returns>
			public static string txt(eInteresHipotecario inth)
			{
				// Lists all six fields, including the optional ones that genXML omits when zero or
				// empty.
				if (inth == null) return "";
				string x = "";
				x += "Complemento de Interes Hipotecario" + lf;
				x += "CreditoDeInstFinanc= " + inth.CreditoDeInstFinanc + lf;
				x += "SaldoInsoluto= " + inth.SaldoInsoluto + lf;
				x += "PropDeducDelCredit= " + inth.PropDeducDelCredit + lf;
				x += "MontTotIntNominalesDev= " + inth.MontTotIntNominalesDev + lf;
				x += "MontTotIntRealPagDeduc= " + inth.MontTotIntRealPagDeduc + lf;
				x += "NumContrato= " + inth.NumContrato + lf;
				return x;
			}

			/// <summary>
			/// Genera texto para el log
			/// </summary>
			/// <param name="ret"></param>
			/// <returns></returns>
			public static string txt(eRetiro ret)
			{
				// Lists every field, so zero amounts that genXML(eRetiro) leaves out still show as
				// 0 here.
				if (ret == null) return "";
				string x = "";
				x += "Complemento de Planes de Retiros" + lf;
				x += "SistemaFinanc= " + ret.SistemaFinanc + lf;
				x += "MontTotAportAnioInmAnterior= " + ret.MontTotAportAnioInmAnterior + lf;
				x += "MontIntRealesDevengAniooInmAnt= " + ret.MontIntRealesDevengAniooInmAnt + lf;
				x += "HuboRetirosAnioInmAntPer= " + ret.HuboRetirosAnioInmAntPer + lf;
				x += "MontTotRetiradoAnioInmAntPer= " + ret.MontTotRetiradoAnioInmAntPer + lf;
				x += "MontTotExentRetiradoAnioInmAnt= " + ret.MontTotExentRetiradoAnioInmAnt + lf;
				x += "MontTotExedenteAnioInmAnt= " + ret.MontTotExedenteAnioInmAnt + lf;
				x += "HuboRetirosAnioInmAnt= " + ret.HuboRetirosAnioInmAnt + lf;
				x += "MontTotRetiradoAnioInmAnt= " + ret.MontTotRetiradoAnioInmAnt + lf;
				return x;
			}

			/// <summary>
			/// Genera texto para el log
			/// </summary>
			/// <param name="p"></param>
			/// <returns></returns>
			public static string txt(ePremios p)
			{
				// Writes a heading and four labeled lines, with amounts shown in their stored
				// scale.
				if (p == null) return "";
				string x = "";
				x += "Complemento de Premios" + lf;
				x += "EntidadFederativa= " + p.EntidadFederativa + lf;
				x += "MontTotPago= " + p.MontTotPago + lf;
				x += "MontTotPagoGrav= " + p.MontTotPagoGrav + lf;
				x += "MontTotPagoExent= " + p.MontTotPagoExent + lf;
				return x;
			}

		/// <summary>
		/// Genera texto para el log
		/// </summary>
		/// <param name="sf"></param>
		/// <returns></returns>
		public static string txt(eSectorFin sf)
			{
				// Prints NomFideicom even when it is empty, whereas genXML(eSectorFin) omits it in
				// that case.
				if (sf == null) return "";
				string x = "";
				x += "Complemento de Sector Financiero" + lf;
				x += "IdFideicom= " + sf.IdFideicom + lf;
				x += "NomFideicom= " + sf.NomFideicom + lf;
				x += "DescripFideicom= " + sf.DescripFideicom + lf;

				return x;
			}
			#endregion
				#endregion
		}
		#endregion
	}
}
