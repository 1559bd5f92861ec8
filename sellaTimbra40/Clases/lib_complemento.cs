/*
 * Declares plain data-holder classes nested inside lib_complemento, plus one text helper. The
 * holders have public fields with preset defaults and no methods of their own. Most collections
 * start as empty lists, but some start as null and must be created before anything is added. Date
 * fields either default to 1 January 1900 or to the clock time at construction. The nested CC
 * class renders an eDomicilio as newline-separated text through txtDom, which is the only place
 * here where any of these fields are read.
 */
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Data.SQLite;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography;
using iTextSharp.text.pdf;
using iTextSharp.text;
using Gma.QrCodeNet.Encoding;
using Gma.QrCodeNet.Encoding.Windows.Render;


namespace sellaTimbra40.Clases
{
    public partial class lib_complemento
    {
        /// <summary>
        /// Header for a list of concept lines. The conceptos list is created with the object, so
        /// callers can Add lines right away. SubTotal and Total are plain fields: nothing here sums
        /// them from conceptos.
        /// </summary>
        public class EstadoDeCuentaCombustible12 {
        	public string TipoOperacion="";
        	public string NumeroDeCuenta="";
        	public decimal SubTotal=0;
        	public decimal Total=0;
        	public List<EstadoDeCuentaCombustibleConcepto12> conceptos=new List<EstadoDeCuentaCombustibleConcepto12>();
        }
        /// <summary>
        /// One concept line. An unassigned Fecha reads as 1 January 1900, not DateTime.MinValue.
        /// Importe is not derived: Cantidad 10 with ValorUnitario 20.5 still leaves Importe at 0
        /// until a caller sets 205. The iva and ieps amounts are likewise independent of their tasa
        /// fields.
        /// </summary>
        public class EstadoDeCuentaCombustibleConcepto12 {
        	public string Identificador="";
        	public DateTime Fecha=new DateTime(1900, 1, 1);
        	public string Rfc="";
        	public string ClaveEstacion="";
        	public string TAR="";
        	public decimal Cantidad=0;
        	public string NoIdentificacion="";
        	public string Unidad="";
        	public string NombreCombustible="";
        	public string FolioOperacion="";
        	public decimal ValorUnitario=0;
        	public decimal Importe=0;
        	public decimal iva_tasa=0;
        	public decimal iva_importe=0;
        	public decimal ieps_tasa=0;
        	public decimal ieps_importe=0;
        }
        /// <summary>
        /// Unlike most dates in this file, fecha defaults to DateTime.Now. That value is evaluated
        /// as each instance is constructed, so two objects built at different moments carry
        /// different default times.
        /// </summary>
        public class eInf_aduanera
        {
            public string documento="";
            public DateTime fecha=DateTime.Now;
            public string aduana="";
        }
        /// <summary>
        /// Address parts read by CC.txtDom. If calle is left empty, txtDom returns an empty string
        /// however the other parts are filled.
        /// </summary>
        public class eDomicilio
        {
        	public string calle="";
            public string noExterior="";
            public string noInterior="";
            public string colonia="";
            public string localidad="";
            public string referencia="";
            public string municipio="";
            public string estado="";
            public string pais="";
            public string cp="";
        }
        /// <summary>
        /// Line item whose own adu list exists from construction. Importe is stored separately from
        /// cantidad and valor_unit and is not computed from them.
        /// </summary>
        public class ePartes
        {
        	public decimal cantidad=0;
        	public string um="";        	
        	public string identificacion="";
        	public string descripcion="";
        	public decimal valor_unit=0;
        	public decimal importe=0;
        	public List<eInf_aduanera> adu = new List<eInf_aduanera>();
        }
        /// <summary>
        /// Both dom and adu are created with the object, so callers can assign dom.calle or
        /// adu.documento directly without a null check. The partes list is also non-null from the
        /// start.
        /// </summary>
        public class PorCuentadeTerceros11{
        	public string rfc="";
        	public string nombre="";
        	public eDomicilio dom =new eDomicilio();
        	public eInf_aduanera adu=new eInf_aduanera();
   			public List<ePartes> partes = new List<ePartes>();
   			public string predial="";
   			public decimal iva_reten=0;
   			public decimal isr_reten=0;
   			public decimal iva_tras=0;
   			public decimal ieps_tras=0;
   			public decimal iva_tasa=0;
        	public decimal ieps_tasa=0;
        }

        /// <summary>
        /// Holds only strings, all defaulting to empty; no field here is validated or formatted.
        /// </summary>
        public class Educativas
        {
            public string nombreAlumno="";
            public string CURP="";
            public string nivelEducativo="";
            public string autRVOE="";
            public string rfcPago="";
        }

        /// <summary>
        /// Both lists start as null, unlike the lists in ePartes or PorCuentadeTerceros11. Calling
        /// Add on adu or partes without first assigning a new List throws NullReferenceException.
        /// </summary>
        public class VentaVehiculos11
        {
            public string ClaveVehicular="";
            public string VIN="";
            public List<eInf_aduanera> adu=null;
			public List<ePartes>  partes=null;
        }
        /// <summary>
        /// Has no fields at all; an instance carries no data beyond its type.
        /// </summary>
        public class acreditamientoIEPS
        {         
        }
        /// <summary>
        /// modelo is a string that defaults to "1900", not a number, while pedimentoFecha defaults
        /// to the date 1 January 1900. The adu list starts as null and must be created before use.
        /// </summary>
        public class VehiculoUsado
        {
            public decimal montoAdquisicion=0;
            public decimal montoEnajenacion=0;
            public string claveVehicular="";
            public string marca="";
            public string tipo="";
            public string modelo="1900";
            public string numeroMotor="";
            public string numeroSerie="";
            public string NIV="";
            public decimal valor=0;
            public string pedimento="";
            public DateTime pedimentoFecha = new DateTime(1900, 1, 1);
            public List<eInf_aduanera> adu=null;
        }
        /// <summary>
        /// Carries a large set of header values with preset strings, such as spInst_type "ZZZ" and
        /// currency_ISOCode "MXN". A caller that fills only a few fields still gets these presets.
        /// </summary>
        public class Detallista
        {
            public string spInst_type="ZZZ";
            public string spInst_texto="";
            
            public string Order_Identification="";
            public DateTime Order_Date=new DateTime(1900, 1, 1);
            /// <summary>
            /// A Dictionary keyed by string. Calling Add twice with the same key throws
            /// ArgumentException, while assigning through the indexer overwrites the earlier value.
            /// </summary>
            public Dictionary<string,string> AI=new Dictionary<string,string>();
            public string DNote_Identification="";
            public DateTime DNote_Date = new DateTime(1900, 1, 1);

            public string buyer_gln="";
            public string buyer_contact="";
            public string seller_gln="";
            public string seller_Identification="";
            public string ship_gln="";
            public string ship_name="";
            public string ship_address="";
            public string ship_city="";
            public string ship_postalCode="";
            public string creator_gln="";
            public string creator_Identification="";
            public string creator_name="";
            public string creator_address="";
            public string creator_city="";
            public string creator_postalCode="";
            public string customs_gln="";
            
            /// <summary>
            /// The currency fields start as "MXN" and "BILLING_CURRENCY" with currency_rateOfChange
            /// at 0. The rate stays 0 unless a caller sets it.
            /// </summary>
            public string currency_ISOCode="MXN";
            public string currency_Function="BILLING_CURRENCY";
    		public decimal currency_rateOfChange=0;
            
            public string term_Event="DATE_OF_INVOICE";
            public string term_Type="END_OF_MONTH";
            /// <summary>
            /// term_dias is an int, while term_discountPercent is a decimal, so fractional
            /// percentages are possible but fractional days are not.
            /// </summary>
            public int term_dias=0;
            public string term_discountType="ALLOWANCE_BY_PAYMENT_ON_TIME";
            public decimal term_discountPercent=0;
            
            public string shipmentDetail="";
            public string ACharge_Type="CHARGE_GLOBAL";
            public string ACharge_settlement="BILL_BACK";
            public string ACharge_Number="";
            public string ACharge_Services="DA";
            public decimal ACharge_percentage=0;
            
            /// <summary>
            /// totalAmount and allowanceAmount are independent fields; nothing here totals them
            /// from lineas.
            /// </summary>
            public decimal totalAmount=0;
            public string allowanceType="ALLOWANCE";
            public string allowanceServices="EAB";
            public decimal allowanceAmount=0;
            
            /// <summary>
            /// Created empty with the header, so lines can be appended directly.
            /// </summary>
            public List<Detallista2> lineas=new List<Detallista2>();
        }
        /// <summary>
        /// One line of the Detallista list. number is a string and every new instance starts as
        /// "1"; nothing here renumbers lines, so a second line keeps "1" unless a caller sets it.
        /// </summary>
        public class Detallista2
        {
            public string number="1";
            public string ItemIdentification="";
            public string ItemIdentificationAlterna="";
            public string language="ES";
            public string ItemDescription="";
            public string um="PZA";
            public decimal invoicedQuantity=0;
            public string additionalType="FREE_GOODS";
            public decimal additionalQuantity=0;
            public decimal grossPrice=0;
            public decimal netPrice=0;
            public string AdditionalInformation="";
            public string Customs_gln="";
            public string Customs_PartyId="";
            public DateTime Customs_Date=new DateTime(1900, 1, 1);
            public string Customs_name="";
            public string Logistics_type="SRV";
            public string Logistics_text="";
            public decimal pallet_qty=0;
            public string pallet_type="BOX";
            public string pallet_text="";
            public string pallet_MPayment="PAID_BY_BUYER";
            public string lot_Number="";
            public DateTime lot_Date=new DateTime(1900, 1, 1);
            public string ACharge_Type="CHARGE_GLOBAL";
            public string ACharge_settlementType="OFF_INVOICE";
            public string ACharge_Services="EAB";            
            public decimal ACharge_percentage=0;
            public decimal ACharge_amount = 0;
            public string tax_Type="OTH";
            public string tax_reference="";
            public string tax_Category="TRANSFERIDO";
            public decimal tax_percentage=0;
            public decimal tax_amount = 0;
            /// <summary>
            /// lineGrossAmount and lineNetAmount are not computed from invoicedQuantity, grossPrice
            /// or netPrice. For example, 3 units at netPrice 10 still leave lineNetAmount at 0
            /// until set to 30.
            /// </summary>
            public decimal lineGrossAmount=0;
            public decimal lineNetAmount=0;
        }


        /// <summary>
        /// Four independent fields. importe is not derived from tasa.
        /// </summary>
        public class eIMPLocal
        {
        	public string tipo="";
			public string clave="";
			public decimal tasa=0;
			public decimal importe=0;
        }
        /// <summary>
        /// ClaveSPEI is an int, so it cannot keep leading zeros, while the account and RFC fields
        /// are strings that keep their text as given.
        /// </summary>
        public class SPEI
        {
        	public DateTime FechaHora=new DateTime(1900, 1, 1);
        	public int ClaveSPEI=0;
        	public string sello="";
			public string numeroCertificado="";
			public string cadenaCDA="";
			public string BancoEmisor="";
			public string O_Nombre="";
			public string O_TipoCuenta="";
			public string O_Cuenta="";
			public string O_RFC="";
			public string BancoReceptor="";
			public string B_Nombre="";
			public string B_TipoCuenta="";
			public string B_Cuenta="";
			public string B_RFC="";
			public string B_Concepto="";
			public decimal B_IVA=0;
			public decimal B_MontoPago=0;
        }

        /// <summary>
        /// TipoDeDecreto defaults to "01". The veh list is created with the object.
        /// </summary>
        public class RenovacionVehiculos
        {
        	public string TipoDeDecreto="01";
        	public List<RenovacionVehiculos2> veh = new List<RenovacionVehiculos2>();
        }
        /// <summary>
        /// Anio and Modelo are strings rather than numbers. The fields prefixed nvo_ are a separate
        /// group from the unprefixed ones with the same base names.
        /// </summary>
        public class RenovacionVehiculos2
        {
        	public string VehEnaj="01";
        	public string NumFolAvisoint="";
        	public decimal PrecioVehUsado=0;
        	public string TipoVeh="";
			public string Marca="";
			public string TipooClase="";
			public string Anio="";
			public string Modelo="";
			public string NIV="";
			public string NumSerie="";
			public string NumPlacas="";
			public string NumMotor="";
			public string NumFolTarjCir="";
			public string NumPedIm="";
			public string Aduana="";
			public DateTime FechaRegulVeh=new DateTime(1900, 1, 1);
			
        	public string Foliofiscal="";
			public string nvo_Anio="";
			public string nvo_Modelo="";
			public string nvo_NumPlacas="";
			public string nvo_RFC="";
        }

        /// <summary>
        /// Header whose conceptos list exists from construction. subTotal and total are not summed
        /// from it here.
        /// </summary>
        public class ConsumoDeCombustible
        {
        	public string numeroDeCuenta="";
        	public decimal subTotal=0;
        	public decimal total=0;
        	public string tipoOperacion="";

        	public List<ConsumoDeCombustibleConcepto> conceptos = new List<ConsumoDeCombustibleConcepto>();
        }
        /// <summary>
        /// Unlike EstadoDeCuentaCombustibleConcepto11, this line type has no TAR, NoIdentificacion
        /// or Unidad fields.
        /// </summary>
        public class ConsumoDeCombustibleConcepto
        {
			public string identificador="";	
			public DateTime fecha=new DateTime(1900, 1, 1);
			public string rfc="";
			public string claveEstacion="";
			public decimal cantidad=0;
			public string nombreCombustible="";
			public string folioOperacion="";
			public decimal valorUnitario=0;
			public decimal importe=0;
			public decimal iva_tasa=0;
			public decimal iva_importe=0;
			public decimal ieps_tasa=0;
			public decimal ieps_importe=0;
        }
        /// <summary>
        /// Same shape as EstadoDeCuentaCombustible12 without TipoOperacion. Its concept type is a
        /// separate class, so lines of the two header types are not interchangeable.
        /// </summary>
        public class EstadoDeCuentaCombustible11
        {
        	public string NumeroDeCuenta="";
        	public decimal SubTotal=0;
        	public decimal Total=0;

        	public List<EstadoDeCuentaCombustibleConcepto11> conceptos = new List<EstadoDeCuentaCombustibleConcepto11>();
        }
        /// <summary>
        /// Field-for-field the same as EstadoDeCuentaCombustibleConcepto12, but a distinct type.
        /// </summary>
        public class EstadoDeCuentaCombustibleConcepto11
        {
			public string Identificador="";	
			public DateTime Fecha=new DateTime(1900, 1, 1);
			public string Rfc="";
			public string ClaveEstacion="";
			public string TAR="";
			public decimal Cantidad=0;
			public string NoIdentificacion="";
			public string Unidad="";
			public string NombreCombustible="";
			public string FolioOperacion="";
			public decimal ValorUnitario=0;
			public decimal Importe=0;
			public decimal iva_tasa=0;
			public decimal iva_importe=0;
			public decimal ieps_tasa=0;
			public decimal ieps_importe=0;
        }
        /// <summary>
        /// CertificadoOrigen and Subdivision are strings defaulting to "0". TotalUSD is not summed
        /// from the ValorDolares of the merc entries.
        /// </summary>
        public class ComercioExterior
        {
        	public string TipoOperacion="";
        	public string ClaveDePedimento="";
        	public string CertificadoOrigen="0";
        	public string NumCertificadoOrigen="";
            public string NumeroExportadorConfiable="";
            public string Incoterm="";
            public string Subdivision="0";
            public string Observaciones="";
            public decimal TipoCambioUSD=0;
            public decimal TotalUSD=0;
            public string Emisor_Curp="";
            public string Recep_Curp="";
            public string Recep_NumRegIdTrib="";
            
			public string Dest_NumRegIdTrib="";
			public string Dest_Rfc="";
			public string Dest_Curp="";
			public string Dest_Nombre="";
			public string Dest_Calle="";
			public string Dest_NumeroExterior="";
			public string Dest_NumeroInterior="";
			public string Dest_Colonia="";
			public string Dest_Localidad="";
			public string Dest_Referencia="";
			public string Dest_Municipio="";
			public string Dest_Estado="";
			public string Dest_Pais="";
			public string Dest_CodigoPostal="";
            public List<ComercioExteriorMerc> merc=new List<ComercioExteriorMerc>();
        }
        /// <summary>
        /// UnidadAduana defaults to the string "1". ValorDolares is not computed from
        /// CantidadAduana and ValorUnitarioAduana.
        /// </summary>
        public class ComercioExteriorMerc
        {
            public string Marca="";
            public string Modelo="";
            public string SubModelo="";
            public string NumeroSerie="";
            public string NoIdentificacion="";
            public string FraccionArancelaria="";
            public decimal CantidadAduana=0;
            public string UnidadAduana="1";
            public decimal ValorUnitarioAduana=0;
            public decimal ValorDolares=0;
        }
        /// <summary>
        /// The three eDomicilio fields start as null, unlike PorCuentadeTerceros11.dom. Passing one
        /// of them unassigned to txtDom yields an empty string rather than an exception.
        /// </summary>
        public class ComercioExterior11
        {
        	public string MotivoTraslado="";        	
        	public string TipoOperacion="";
        	public string ClaveDePedimento="";
        	public string CertificadoOrigen="0";
        	public string NumCertificadoOrigen="";
            public string NumeroExportadorConfiable="";
            public string Incoterm="";
            public string Subdivision="0";
            public string Observaciones="";
            public decimal TipoCambioUSD=0;
            public decimal TotalUSD=0;
            public string Emisor_Curp="";
            public eDomicilio Emisor_dom=null;
            public string Recep_NumRegIdTrib="";
            public eDomicilio Recep_dom=null;
            
			public string Propietario_NumRegIdTrib="";
			public string Propietario_ResidenciaFiscal="";
			public string Dest_NumRegIdTrib="";
			public string Dest_Nombre="";
			public eDomicilio Dest_dom=null;
            
            public List<ComercioExteriorMerc11> merc=new List<ComercioExteriorMerc11>();
        }
        /// <summary>
        /// lDesc starts as null, so the descriptive entries must be given a new list before any
        /// Add.
        /// </summary>
        public class ComercioExteriorMerc11
        {
            public string NoIdentificacion="";
            public string FraccionArancelaria="";
            public decimal CantidadAduana=0;
            public string UnidadAduana="1";
            public decimal ValorUnitarioAduana=0;
            public decimal ValorDolares=0;
            public List<ComercioExteriorDesc11> lDesc=null;
        }
        public class ComercioExteriorDesc11
        {
        	public string Marca="";
			public string Modelo="";
			public string SubModelo="";
			public string NumeroSerie="";        	
        }

        /// <summary>
        /// The property address is kept in flat inm_ fields rather than an eDomicilio, so txtDom
        /// cannot render it.
        /// </summary>
        public class ParcialesConstruccion
        {
        	public string NumPerLicoAut="";        	
			public string inm_Calle="";
			public string inm_NoExterior="";
			public string inm_NoInterior="";
			public string inm_Colonia="";
			public string inm_Localidad="";
			public string inm_Referencia="";
			public string inm_Municipio="";
			public string inm_Estado="";
			public string inm_CodigoPostal="";
        }

        /// <summary>
        /// Serie defaults to "SERIE A" and veh_Anio to the string "1900", while ia_Fecha is a real
        /// date at 1 January 1900.
        /// </summary>
        public class CertificadoDestruccion
        {
        	public string Serie="SERIE A";
			public string NumFolDesVeh="";
			public string veh_Marca="";
			public string veh_TipooClase="";
			public string veh_Anio="1900";
			public string veh_Modelo="";
			public string veh_NIV="";
			public string veh_NumSerie="";
			public string veh_NumPlacas="";
			public string veh_NumMotor="";
			public string veh_NumFolTarjCir="";
			public string ia_NumPedImp="";
			public DateTime ia_Fecha=new DateTime(1900, 1, 1);        	
			public string ia_Aduana="";
        }

        /// <summary>
        /// The last field name contains an accented letter. C# accepts Unicode letters in
        /// identifiers, so code that refers to it must spell it exactly.
        /// </summary>
        public class ObrasArteAntiguedades
        {
        	public string TipoBien="01";
			public string OtrosTipoBien="";
			public string TituloAdquirido="01";
			public string OtrosTituloAdquirido="";
			public decimal Subtotal=0;
			public decimal IVA=0;
			public DateTime FechaAdquisicion=new DateTime(1900, 1, 1);
			public string CaracterísticasDeObraoPieza="01";
        }
        /// <summary>
        /// Text defaults are "Salida" and "Aérea"; fechadeTransito defaults to 1 January 1900.
        /// </summary>
        public class TuristaPasajeroExtranjero
        {
        	public DateTime fechadeTransito=new DateTime(1900, 1, 1);
			public string tipoTransito="Salida";
			public string Via="Aérea";
			public string TipoId="";
			public string NumeroId="";
			public string Nacionalidad="";
			public string EmpresaTransporte="";
			public string IdTransporte="";
        }

        /// <summary>
        /// total is an independent field, not the sum of the importe values in conceptos.
        /// </summary>
        public class ValesDeDespensa
        {
        	public string tipoOperacion="";
			public string registroPatronal="";
			public string numeroDeCuenta="";
			public decimal total=0;
			
			public List<ValesDeDespensa2> conceptos=new List<ValesDeDespensa2>();
        }
        /// <summary>
        /// One entry per person in the ValesDeDespensa list; importe is its only amount.
        /// </summary>
        public class ValesDeDespensa2
        {
			public string identificador="";
			public DateTime fecha=new DateTime(1900, 1, 1);
			public string rfc="";
			public string curp="";
			public string nombre="";
			public string numSeguridadSocial="";
			public decimal importe=0;
        }

        /// <summary>
        /// Six strings, all empty by default; nothing here checks them.
        /// </summary>
        public class PagoEnEspecie
        {
        	public string CvePIC="";
			public string FolioSolDon="";
			public string PzaArtNombre="";
			public string PzaArtTecn="";
			public string PzaArtAProd="";
			public string PzaArtDim="";
        }

        /// <summary>
        /// Carries a single Folio string.
        /// </summary>
        public class CFDIRegistroFiscal
        {
        	public string Folio="";
        }
        /// <summary>
        /// Three strings, all empty by default.
        /// </summary>
        public class PFintegranteCoordinado
        {
        	public string ClaveVehicular="";
			public string Placa="";
			public string RFCPF="";
        }

        /// <summary>
        /// tipoOperacion is preset to "venta".
        /// </summary>
        public class Divisas
        {
        	public string tipoOperacion="venta";
        }

        /// <summary>
        /// TUA is separate from the OtrosCargos list and is not added to it or summed with it here.
        /// </summary>
        public class Aerolineas
        {
        	public decimal TUA=0;
        	public List<Aerolineas2> OtrosCargos=new List<Aerolineas2>();
        }
        public class Aerolineas2
        {
        	public string CodigoCargo="";
			public decimal Importe=0;
        }

        /// <summary>
        /// Three strings with no defaults beyond empty.
        /// </summary>
        public class LeyendasF
        {
        	public string disposicionFiscal="";
			public string norma="";
			public string textoLeyenda="";
        }
        /// <summary>
        /// version defaults to "1.1" and proceso to "ordinario". contaOrd is an int, and entidades
        /// starts empty but non-null.
        /// </summary>
        public class Ine
        {
        	public string version="1.1";
			public string proceso="ordinario";
			public string comite="";
			public int contaOrd=0;
			
			public List<IneEntidad> entidades=new List<IneEntidad>();
        }
        /// <summary>
        /// conta1, conta2 and conta3 are ints defaulting to 0.
        /// </summary>
        public class IneEntidad
        {
			public string estado="";
			public string ambito="";
			public int conta1=0;
			public int conta2=0;
			public int conta3=0;        	
        }

        /// <summary>
        /// fechaAutorizacion defaults to DateTime.Now at construction, not to a fixed date.
        /// </summary>
        public class Donatarias
        {
        	public string noAutorizacion="";
			public DateTime fechaAutorizacion=DateTime.Now;
			public string leyenda="";
        }

        /// <summary>
        /// Has its own Pais and CodigoPostal fields. It is not an eDomicilio and cannot be passed
        /// to txtDom.
        /// </summary>
        public class eDescInmueble
        {
        	public string TipoInmueble="";
			public string Calle="";
			public string NoExterior="";
			public string NoInterior="";
			public string Colonia="";
			public string Localidad="";
			public string Referencia="";
			public string Municipio="";
			public string Estado="";
			public string Pais="";
			public string CodigoPostal="";
        }
        /// <summary>
        /// Porcentaje defaults to 100. A single party therefore needs no change, but two parties of
        /// 50 each must both be set by hand; nothing here checks that the shares add up to 100.
        /// </summary>
        public class eAdquiriente
        {
        	public string Nombre="";
			public string ApellidoPaterno="";
			public string ApellidoMaterno="";
			public string RFC="";
			public string CURP="";
			public decimal Porcentaje=100;
        }
        /// <summary>
        /// do_FechaInstNotarial is a string, not a DateTime, so no date parsing happens here. The
        /// three lists start empty, and lista_enajenantes reuses eAdquiriente, including its
        /// default Porcentaje of 100.
        /// </summary>
        public class NotariosPublicos
        {
        	public string dn_CURP="";
			public string dn_NumNotaria="0";
            public string dn_EntidadFederativa="01";
            public string dn_Adscripcion="";
            public string do_NumInstrumentoNotarial="0";
            public string do_FechaInstNotarial="";
            public decimal do_MontoOperacion=0;
            public decimal do_Subtotal=0;
            public decimal do_IVA=0;
            public string de_CoproSocConyugalE="No";
            public string da_CoproSocConyugalE="No";

            public List<eDescInmueble> lista_inmuebles=new List<eDescInmueble>();
            public List<eAdquiriente> lista_adquirientes=new List<eAdquiriente>();
            public List<eAdquiriente> lista_enajenantes=new List<eAdquiriente>();
        }

        
        
        /// <summary>
        /// TipoPercepcion is an int here, whereas ePercepcion12 stores the same-named field as a
        /// string.
        /// </summary>
        public class ePercepcion {
        	public int TipoPercepcion=0;
			public string Clave="";
			public string Concepto="";
			public decimal ImporteGravado=0;
			public decimal ImporteExento=0;
        }
        public class eDeduccion {
        	public int TipoDeduccion=0;
			public string Clave="";
			public string Concepto="";
			public decimal ImporteGravado=0;
			public decimal ImporteExento=0;
        }
        /// <summary>
        /// DiasIncapacidad is a decimal, so it allows fractional days, while TipoIncapacidad is an
        /// int.
        /// </summary>
        public class eIncapacidad {
        	public decimal DiasIncapacidad=0;
			public int TipoIncapacidad=0;
			public decimal Descuento=0;
        }
        /// <summary>
        /// HorasExtra is an int here; eHorasExtra12 uses a decimal for it.
        /// </summary>
        public class eHorasExtra {
        	public int Dias=0;
			public string TipoHoras="";
			public int HorasExtra=0;
			public decimal ImportePagado=0;
        }
        /// <summary>
        /// Antiguedad is an int here but a string in Nomina12. All four lists start empty and
        /// non-null. The Perc_ and Deduc_ totals are plain fields that are not summed from the
        /// lists.
        /// </summary>
        public class Nomina11
        {
        	public string version="1.1";        	
			public string clave_nomina="";
			public string RegistroPatronal="";
			public string NumEmpleado="";
			public string CURP="";
			public string TipoRegimen="";
			public string NumSeguridadSocial="";
			public DateTime FechaPago=new DateTime(1900, 1, 1);
			public DateTime FechaInicialPago=new DateTime(1900, 1, 1);
			public DateTime FechaFinalPago=new DateTime(1900, 1, 1);
			public decimal NumDiasPagados=0;
			public string Departamento="";
			public string CLABE="";
			public string Banco="";
			public DateTime FechaInicioRelLaboral=new DateTime(1900, 1, 1);
			public int Antiguedad=0;
			public string Puesto="";
			public string TipoContrato="";
			public string TipoJornada="";
			public string PeriodicidadPago="";
			public decimal SalarioBaseCotApor=0;
			public decimal SalarioDiarioIntegrado=0;
			public string RiesgoPuesto="";
			
			public decimal Perc_TotalGravado=0;
			public decimal Perc_TotalExento=0;
			public decimal Deduc_TotalGravado=0;
			public decimal Deduc_TotalExento=0;
                        
			public List<ePercepcion> percepciones=new List<ePercepcion>();
			public List<eDeduccion> deducciones=new List<eDeduccion>();
			public List<eIncapacidad> incapacidades=new List<eIncapacidad>();
			public List<eHorasExtra> horas_extra=new List<eHorasExtra>();
			
			
			/// <summary>
			/// These fields sit beside the structured payroll data. total_a_pagar is not derived:
			/// total_perc 1000 and total_deduc 200 still leave it at 0 until a caller sets 800.
			/// </summary>
			public string nombre="";
			public string rfc="";
			public decimal total_perc=0; 
			public decimal total_deduc=0; 
			public decimal total_a_pagar=0; 
			public string xml="";
			public string email="";
			public string arch_xml="";
			public string arch_pdf="";
			public string let_recibo="";
			public string metodo_pago="";
			public string obs="";

		}
        
        /*Nomina 1.2*/
        public class eSubContratacion12 {
        	/// <summary>
        	/// PorcentajeTiempo is a decimal with no range check here.
        	/// </summary>
        	public string RfcLabora="";
        	public decimal PorcentajeTiempo=0;
        }        
        /// <summary>
        /// Two independent decimals.
        /// </summary>
        public class eAccionesOTitulos12 {
        	public decimal ValorMercado=0;
			public decimal PrecioAlOtorgarse=0;
        }
        /// <summary>
        /// HorasExtra is a decimal here, unlike the int in eHorasExtra.
        /// </summary>
        public class eHorasExtra12 {
        	public int Dias=0;
			public string TipoHoras="";
			public decimal HorasExtra=0;
			public decimal ImportePagado=0;
        }
        /// <summary>
        /// Both nested lists start as null, so each must be created before entries are added.
        /// </summary>
        public class ePercepcion12 {
        	public string TipoPercepcion="";
			public string Clave="";
			public string Concepto="";
			public decimal ImporteGravado=0;
			public decimal ImporteExento=0;
			public List<eAccionesOTitulos12> acciones=null;
			public List<eHorasExtra12> horasExtra=null;
        }
        /// <summary>
        /// All five amounts are independent decimals.
        /// </summary>
        public class eJubilacionPensionRetiro12 {
        	public decimal TotalUnaExhibicion=0;
			public decimal TotalParcialidad=0;
			public decimal MontoDiario=0;
			public decimal IngresoAcumulable=0;
			public decimal IngresoNoAcumulable=0;
        }
        /// <summary>
        /// NumAnosServicio is an int, while the money fields are decimals.
        /// </summary>
        public class eSeparacionIndemnizacion12 {
    		public decimal TotalPagado=0;
			public int NumAnosServicio=0;
			public decimal UltimoSueldoMensOrd=0;
			public decimal IngresoAcumulable=0;
			public decimal IngresoNoAcumulable=0;
        }
        /// <summary>
        /// Carries a single Importe instead of the gravado and exento pair used by eDeduccion.
        /// </summary>
        public class eDeduccion12 {
        	public string TipoDeduccion="";
			public string Clave="";
			public string Concepto="";
			public decimal Importe=0;
        }
        public class eSubsidioAlEmpleo12 {
        	public decimal SubsidioCausado=0;
        }
        /// <summary>
        /// Ano is an int; SaldoAFavor and RemanenteSalFav are separate fields, and neither is
        /// derived from the other here.
        /// </summary>
        public class eCompensacionSaldosAFavor12 {
        	public decimal SaldoAFavor=0;
			public int Ano=0;
			public decimal RemanenteSalFav=0;
        }
        /// <summary>
        /// subsidio and saldoFavor start as null; code that walks them must check for null first.
        /// </summary>
        public class eOtrosPagos12 {
        	public string TipoOtroPago="";
			public string Clave="";
			public string Concepto="";
			public decimal Importe=0;
			public List<eSubsidioAlEmpleo12> subsidio=null;
			public List<eCompensacionSaldosAFavor12> saldoFavor=null;
        }
        /// <summary>
        /// TipoIncapacidad is a string here, but an int in eIncapacidad.
        /// </summary>
        public class eIncapacidad12 {
        	public decimal DiasIncapacidad=0;
			public string TipoIncapacidad="";
			public decimal ImporteMonetario=0;
        }
        /// <summary>
        /// Every list field in this class starts as null, unlike Nomina11, whose lists start empty.
        /// TipoNomina defaults to "O", Sindicalizado to "No", and the dates to 1 January 1900.
        /// </summary>
        public class Nomina12
        {
        	public string version="1.2";
        	public string clave_nomina="";
        	public string TipoNomina="O";
			public DateTime FechaPago=new DateTime(1900, 1, 1);
			public DateTime FechaInicialPago=new DateTime(1900, 1, 1);
			public DateTime FechaFinalPago=new DateTime(1900, 1, 1);
			public decimal NumDiasPagados=0;
			/// <summary>
			/// TotalPercepciones, TotalDeducciones and TotalOtrosPagos are stored values and are
			/// not computed from the lists below.
			/// </summary>
			public decimal TotalPercepciones=0;
			public decimal TotalDeducciones=0;
			public decimal TotalOtrosPagos=0;
			
        	public string EmisorCurp=""; 
			public string RegistroPatronal="";
			public string RfcPatronOrigen="";
			public string SNCF_OrigenRecurso=""; 
			public decimal SNCF_MontoRecursoPropio=0; 
			public string CURP=""; 
			public string NumSeguridadSocial=""; 
			public DateTime FechaInicioRelLaboral=new DateTime(1900, 1, 1);
			public string Antiguedad="";
			public string TipoContrato="";
			public string Sindicalizado="No";
			public string TipoJornada="";
			public string TipoRegimen="";
			public string NumEmpleado="";
			public string Departamento="";
			public string Puesto="";
			public string RiesgoPuesto="";
			public string PeriodicidadPago="";
			public string Banco="";
			public string CuentaBancaria="";
			public decimal SalarioBaseCotApor=0;
			public decimal SalarioDiarioIntegrado=0;
			public string ClaveEntFed="";
			
			/// <summary>
			/// Null until assigned, so both reading and adding need a prior check.
			/// </summary>
			public List<eSubContratacion12> subcontratacion=null; 
			public decimal TotalSueldos=0;
			public decimal TotalSeparacionIndemnizacion=0;
			public decimal TotalJubiliacionPensionRetiro=0;
			public decimal Perc_TotalGravado=0;
			public decimal Perc_TotalExento=0;
			public List<ePercepcion12> percepcion=null;
			public List<eJubilacionPensionRetiro12> jubilacion=null;
			public List<eSeparacionIndemnizacion12> separacion=null;
			
			public decimal Deduc_TotalOtrasDeducciones=0;
			public decimal Deduc_TotalImpuestosRetenidos=0;
			public List<eDeduccion12> deduccion=null;
			public List<eOtrosPagos12> otrosPagos=null;
			public List<eIncapacidad12> incapacidades=null;
			
			public string nombre="";
			public string rfc="";
			/// <summary>
			/// total_a_pagar is a plain field; nothing here computes it from the totals above.
			/// </summary>
			public decimal total_a_pagar=0;
			public string xml="";
			public string email="";
			public string arch_xml="";
			public string arch_pdf="";
			public string let_recibo="";
			public string obs="";
			/// <summary>
			/// addenda is a string that defaults to empty.
			/// </summary>
			public string addenda="";
		}

        


        public partial class CC
        {
            /// <summary>The line end of the txt exports.</summary>
            public static string lf = "\n";

            /// <summary>
            /// Renders an address as text with one part per line, each line ending in lf. For
            /// example, calle "Main", noExterior "10", colonia "Centro", municipio "Town", estado
            /// "State", cp "12345" and pais "MX" give "Calle= Main  noExt=10", then "
            /// Colonia=Centro", then "  Municipio=Town, State  C.P.=12345  MX".
            /// </summary>
            private static string txtDom(eDomicilio d1)
            {
                // The null test must come before d1.calle is read, or a null address would throw.
                // An empty calle also suppresses all output, even when the other parts are filled.
                if (d1==null) return "";
                else if (d1.calle=="") return "";
                else
                {
                    string tmp="";
                    // The noExt label is written even when noExterior is empty. Only noInterior is
                    // optional on this line.
                    tmp+="Calle= " + d1.calle + "  noExt=" + d1.noExterior;
                    // The test compares against "" only, so a noInterior set to null passes it and
                    // writes the label with nothing after it.
                    if (d1.noInterior!="") tmp+="  noInt=" + d1.noInterior;
                    // Uses the shared static lf. Because that field is public and writable,
                    // changing it changes the line ends of every later call.
                    tmp+=lf;

                    // Colonia, Localidad and Referencia each get a line only when non-empty, so
                    // empty parts leave no blank line behind.
                    if (d1.colonia!="") tmp+="  Colonia=" + d1.colonia + lf;
                    if (d1.localidad!="") tmp+="  Localidad=" + d1.localidad + lf;
                    if (d1.referencia!="") tmp+="  Referencia=" + d1.referencia + lf;
                    // The closing line is always written, so with an empty municipio, estado and
                    // cp it still reads "  Municipio=,   C.P.=" followed by the country.
                    tmp+="  Municipio=" + d1.municipio + ", " + d1.estado + "  C.P.=" + d1.cp + "  " + d1.pais + lf;
                    return tmp;
                }
            }
        }
    }
}
