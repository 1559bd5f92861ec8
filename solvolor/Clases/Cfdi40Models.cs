using System.Collections.Generic;


namespace solvolor.Clases
{


   public class Cfdi40Models
   {
      /// <summary>
      /// One invoice line item; importe_con_iva, ivaVal and iepsVal are extra values for the PDF.
      /// </summary>
      public class Concepto40
      {
         public int partida = 0;
         public string claveProdServ = "";
         public string noIdentificacion = "";
         public decimal cantidad = 0;
         public string claveUnidad = "";
         public string unidad = "";
         public string descripcion = "";
         public decimal valorUnitario = 0;
         public decimal importe = 0;
         public decimal descuento = 0;
         public string objetoImp = "";
         public string predial = "";

         public string pedimento = "";

         /// <summary>
         /// These fields identify a third party on whose behalf this line is billed.
         /// </summary>
         public string terceros_rfc = "";
         public string terceros_nombre = "";
         public string terceros_regimen = "";
         public string terceros_codigoPostal = "";


         public decimal importe_con_iva = 0;    //creada para el PDF
         public decimal ivaVal = 0;
         public decimal iepsVal = 0;

      }



      /// <summary>
      /// One tax row; tipo tells apart the kinds of rows such as withheld and transferred.
      /// </summary>
      public class Impuestos40
      {
         public string tipo = "";
         public decimal baseimp = 0; 
         public string impuesto = "";
         public string tipoFactor = ""; 
         public string tasaOCuota = "";
         public decimal importe = 0;
      }

      public class CfdiRelacionados40

      {
         public string tipoRel = "";
         public string uuidRel = "";
      }

      public class InformacionGlobal40
      {
         public string periodicidad = "";
         public decimal meses = 0;
         public decimal anio = 0;
      }

      /// <summary>
      /// Full invoice model for version 4.0; dates set to 1900-01-01 mean not yet set.
      /// </summary>
      public class eComprobante40
      {
         public int id = 0;
         public string version = "4.0";
         public string emp_id = "";
         /// <summary>
         /// The invoice type starts as "I".
         /// </summary>
         public string tipo = "I";
         public string serie = "";
         public string folio = "";
         public System.DateTime fecha = new System.DateTime(1900, 1, 1);

         public string forma_pago = "";      //Catalogo sat
         public string cond_pago = "";       //texto libre
         public string metodo_pago = "";      //Catalogo sat
         public string lugar_expedicion = "";  //Catalogo sat -cp
         public string moneda = "MXN";     //Catalogo sat
         public string exportacion = "";     //Catalogo sat
         /// <summary>
         /// tipo_cambio stays 0 unless a currency other than the default MXN is used.
         /// </summary>
         public decimal tipo_cambio = 0;
         public decimal subtotal = 0;
         public decimal descuento = 0;
         public decimal total = 0;
         public decimal totIMPUreten = 0;
         public decimal totIMPUtras = 0;

         public string confirmacion = "";

         /// <summary>
         /// This flag records whether the confirmation tag is present, separately from the
         /// confirmacion value itself.
         /// </summary>
         public bool lleva_confirmacion = false;  //Bandera que me indica si trae la etiqueta de confirmacion,

         public string emisor_rfc = "";
         public string emisor_nombre = "";
         public string emisor_regimen = "";        //clave_regimen_sat
         public string emisor_facAtrAdquirente = ""; //clave regimen fiscal


         public string receptor_rfc = "";
         public string receptor_nombre = "";
         public string receptor_codigoPostal = "";
         public string receptor_regimen = "";       //Catalogo sat
         public string receptor_residenciaFiscal = "";
         public string receptor_numRegIdTrib = "";    
         public string receptor_usoCFDI = "";      //Catalogo sat

       


            public string cadena_orig = "";

         public string cert = "";
         public string num_cert = "";
         public string sello_orig = "";
         public string hash = "";

         /// <summary>
         /// These stamp fields match the outputs of timbrarV5 and stay empty until stamping
         /// succeeds.
         /// </summary>
         public string uuid = "";
         public string cadena_timbre = "";
         public System.DateTime fecha_timbre = new System.DateTime(1900, 1, 1);
         public string serie_sat = "";
         public string sello_sat = "";

         public string rfcPAC = "";
         public string leyendaTim = "";


         public string user = "";
         /// <summary>
         /// The status starts at "N"; the other values are T, C and X.
         /// </summary>
         public string status = "N";   //N, T, C, X
         public string ip = "";
         public decimal tiempo = 0;
         public string server = "";


         public bool entro_global = false;
         public InformacionGlobal40 @global = null;

         public List<CfdiRelacionados40> relacionados = new List<CfdiRelacionados40>();

         public List<Concepto40> conceptos = new List<Concepto40>();

         public List<Impuestos40> impuestos = new List<Impuestos40>();

         /// <summary>
         /// The payroll list is null, not empty, when the invoice has no payroll complement.
         /// </summary>
         public List<ef40Comple.Nomina12> nominas12 = null;

         //Complemento
         public string txtComple = ""; //esto es la newfactura del browser mucho del contenido del complemento (termina por escribirse directo en el xml_sin_timbrar)
         public string tipoComple = "";



         //01 parte inferior XML 
         public string addenda = "";

         //02 Para el PDF fuera de XML
         public string observaciones = ""; //encabezado y pie pag

         public string dirEmisor = ""; //en el emisor
         public string dirReceptor = ""; //receptor

       
         public string tipo_fact = ""; //solo para poder jarlo en el pie pag del CFDI. PUE o PPD/P00.. para complemento de pago
         public string otrosDatos = "";

      }

   }
}
