/*
 * Holds plain data classes nested inside porte20 that describe one transport complement, with CP20
 * as the root holding locations, goods, transport figures and one object per transport mode. The
 * classes have no methods; every string starts as "", every number as 0, every list as an empty
 * list ready for Add, and nested single objects such as domicilio or the transport-mode objects
 * start as null until a caller fills them.
 */
using System;
using System.Collections.Generic;

namespace sellaTimbra40.Clases
{
    public class porte20
    {
        /// <summary>
        /// Root of the tree; totals such as pesoBrutoTotal and numTotalMercancias are stored as
        /// given, and nothing here recomputes them from the mercancias list.
        /// </summary>
        public class CP20
        {
            public string transpInternac = "";
            public string entradaSalidaMerc = "";
            public string viaEntradaSalida = "";
            public string paisOrigenDestino = "";
            public decimal totalDistRec = 0;
            public List<Ubicacion> ubicaciones = new List<Ubicacion>();
            public List<Mercancia> mercancias = new List<Mercancia>();
            public List<TiposFigura> tiposFigura = new List<TiposFigura>();

            public decimal pesoBrutoTotal = 0;
            public string unidadPeso = "";
            public decimal pesoNetoTotal = 0;
            public int numTotalMercancias = 0;

            public decimal cargoPorTasacion = 0;

            /// <summary>
            /// Each transport mode is a separate nullable reference; a null field means that mode
            /// was not filled, and nothing here stops more than one being set.
            /// </summary>
            public Autotransporte autotransporte = null;
            public TransporteMaritimo transporteMaritimo = null;
            public TransporteAereo transporteAereo = null;
            public TransporteFerroviario transporteFerroviario = null;

        }

        /// <summary>
        /// One origin or destination; domicilio stays null unless an address object is attached,
        /// and cveDomicilio is a separate string field beside it.
        /// </summary>
        public class Ubicacion
        {
            public string tipoUbicacion = "";
            public string iDUbicacion ="";
            public string rfcRemitenteDestinatario="";
            public string nombreRemitenteDestinatario="";
            public string numRegIdTrib="";
            public string residenciaFiscal="";
            public string numEstacion="";
            public string nombreEstacion="";
            public string navegacionTrafico="";
            
            /// <summary>
            /// Starts at a fixed year-1900 value rather than DateTime.MinValue, so a location still
            /// holding that value has not had its date filled.
            /// </summary>
            public DateTime fechaHoraSalidaLlegada = new DateTime(1900,1,1);
            
            public string tipoEstacion="";
            public decimal distanciaRecorrida=0;
            public CpDomicilio domicilio = null;
            public string cveDomicilio = "";
        }

        /// <summary>
        /// One goods line; pedimentos holds plain strings while guias and cantTransporta hold
        /// objects, all three empty by default so they can be appended to directly.
        /// </summary>
        public class Mercancia
        {
            public string bienesTransp = "";
            public string claveSTCC="";
            public string descripcion="";
            public decimal cantidad = 0;
            public string claveUnidad = "";
            public string unidad="";
            public string dimensiones="";
            public string materialPeligroso="";
            public string cveMaterialPeligroso="";
            public string embalaje="";
            public string descripEmbalaje="";
            /// <summary>
            /// pesoEnKg stands beside separate pesoBruto, pesoNeto and pesoTara fields with their
            /// own unidadPeso; each is kept independently and none is derived from another here.
            /// </summary>
            public decimal pesoEnKg = 0;
            public decimal valorMercancia = 0;
            public string moneda= "";
            public string fraccionArancelaria="";
            public string uUIDComercioExt="";
            public string unidadPeso="";
            public decimal pesoBruto = 0;
            public decimal pesoNeto = 0;
            public decimal pesoTara = 0;
            public int numPiezas = 0;

            public List<string> pedimentos = new List<string>();
            public List<Guias> guias = new List<Guias>();
            public List<CantTransporta> cantTransporta = new List<CantTransporta>();
        }

        public class Guias
        {
            public string numeroGuiaIdentificacion="";
            public string descripGuiaIdentificacion="";
            public decimal pesoGuiaIdentificacion = 0;
        }

        /// <summary>
        /// cantidad is a decimal, and iDOrigen and iDDestino are plain strings with no reference to
        /// a Ubicacion object.
        /// </summary>
        public class CantTransporta
        {
            public string cvesTransporte = "";
            public decimal cantidad = 0;
            public string iDOrigen = "";
            public string iDDestino = "";
        }


        //**************
        public class TiposFigura
        {
            /// <summary>
            /// One transport figure; its address is a nullable CpDomicilio like the one in
            /// Ubicacion, and partes lists the transport parts, each wrapped in a one-field
            /// PartesTransporte object.
            /// </summary>
            public string cveFig = "";
            public string tipoFigura = "";
            public string rfcFigura = "";
            public string numLicencia = "";
            public string nombreFigura = "";
            public string numRegIdTribFigura = "";
            public string residenciaFiscalFigura = "";
            public CpDomicilio domicilio = null;
            public List<PartesTransporte> partes = new List<PartesTransporte>();
        }

        /// <summary>
        /// Wraps a single string so that the parts of a figure can be stored as a list of objects.
        /// </summary>
        public class PartesTransporte
        {
            public string parteTransporte = "";
        }


        //*************
        public class Autotransporte
        {
            /// <summary>
            /// Permit, vehicle and insurance data are text, anioModeloVM is an int and primaSeguro
            /// a decimal.
            /// </summary>
            public string permSCT = "";
            public string numPermisoSCT = "";
            public string configVehicular = "";
            public string placaVM = "";
            public int anioModeloVM = 0;
            public string aseguraRespCivil = "";
            public string polizaRespCivil = "";
            public string aseguraMedAmbiente="";
            public string polizaMedAmbiente = "";
            public string aseguraCarga = "";
            public string polizaCarga = "";
            public decimal primaSeguro = 0;

            /// <summary>
            /// Trailers, each holding only a subtype and a plate; the list starts empty.
            /// </summary>
            public List<Remolque> remolques = new List<Remolque>();
        }

        public class Remolque
        {
            public string subTipoRem = "";
            public string placa = "";
        }

        //*************
        public class TransporteMaritimo
        {
            /// <summary>
            /// The maritime mode mixes text identifiers with decimal measures (unidadesDeArqBruto,
            /// eslora, manga, calado) and an int year; its containers use ContenedorM, a different
            /// class from the rail ContenedorF.
            /// </summary>
            public string permSCT = "";
            public string numPermisoSCT = "";
            public string nombreAseg = "";
            public string numPolizaSeguro = "";
            public string tipoEmbarcacion = "";
            public string matricula = "";
            public string numeroOMI = "";
            public int anioEmbarcacion = 0;
            public string nombreEmbarc = "";
            public string nacionalidadEmbarc = "";
            public decimal unidadesDeArqBruto = 0;
            public string tipoCarga = "";
            public string numCertITC = "";
            public decimal eslora = 0;
            public decimal manga = 0;
            public decimal calado = 0;
            public string lineaNaviera = "";
            public string nombreAgenteNaviero ="";
            public string numAutorizacionNaviero = "";
            public string numViaje = "";
            public string numConocEmbarc = "";

            public List<ContenedorM> contenedor = new List<ContenedorM>();
        }

        public class ContenedorM
        {
            public string matriculaContenedor = "";
            public string tipoContenedor = "";
            public string numPrecinto = "";
        }

        //**************
        public class TransporteAereo
        {
            /// <summary>
            /// Every air-mode field is a string, with no nested lists.
            /// </summary>
            public string permSCT = "";
            public string numPermisoSCT = "";
            public string matriculaAeronave = "";
            public string nombreAseg = "";
            public string numPolizaSeguro = "";
            public string numeroGuia = "";
            public string lugarContrato = "";
            public string codigoTransportista = "";
            public string rFCEmbarcador = "";
            public string numRegIdTribEmbarc = "";
            public string residenciaFiscalEmbarc = "";
            public string nombreEmbarcador = "";
        }


        //***************
        public class TransporteFerroviario
        {
            /// <summary>
            /// The rail mode holds two independent lists, derechosDePaso and carro, and each Carro
            /// has its own list of ContenedorF.
            /// </summary>
            public string tipoDeServicio = "";
            public string nombreAseg = "";
            public string numPolizaSeguro = "";
            public string concesionario = "";
            public string tipoDeTrafico = "";
            public List<DerechosDePaso> derechosDePaso = new List<DerechosDePaso>();
            public List<Carro> carro = new List<Carro>();
        }

        public class DerechosDePaso
        {
            public string tipoDerechoDePaso = "";
            public decimal kilometrajePagado = 0;

        }

        public class Carro
        {
            public string tipoCarro = "";
            public string matriculaCarro = "";
            public string guiaCarro = "";
            /// <summary>
            /// toneladasNetasCarro is a decimal, so fractional tonnage is kept.
            /// </summary>
            public decimal toneladasNetasCarro = 0;

            public List<ContenedorF> contenedor = new List<ContenedorF>();
        }

        /// <summary>
        /// Rail containers record empty and net weights as decimals and have no identifier field,
        /// unlike ContenedorM.
        /// </summary>
        public class ContenedorF
        {
            public string tipoContenedor = "";
            public decimal pesoContenedorVacio = 0;
            public decimal pesoNetoMercancia = 0;
        }

        //***********************
        public class CpDomicilio
        {
            /// <summary>
            /// Every address part, including codigoPostal, is a string, so leading zeros in codes
            /// are kept as written.
            /// </summary>
            public string calle = "";
            public string numeroExterior = "";
            public string numeroInterior = "";
            public string colonia = "";
            public string localidad = "";
            public string referencia = "";
            public string municipio = "";
            public string estado = "";
            public string pais = "";
            public string codigoPostal = "";
        }


    }

}
