/*
 * Plain data holders for a payment record, with no methods: a Pago20 root holds the Totales and a
 * list of Pago; each Pago holds its related documents (DocRelacionados, each with ImpuRel tax
 * lines) plus its own withholding and transfer tax lists. Fields are public and set directly, and
 * the code here computes no totals and checks no values.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Xml.XPath;
using System.Xml.Xsl;
using sellaTimbra40.Clases;

namespace sellaTimbra40.Clases {
    public class pago20 {

        public class Pago20 {
            public string Version = "";
            /// <summary>
            /// Created with the root, so tot1 and pagos are never null unless a caller replaces
            /// them.
            /// </summary>
            public pago20.Totales tot1 = new pago20.Totales();
            public List<pago20.Pago> pagos = new List<pago20.Pago>();
        }
        /// <summary>
        /// Each amount starts at 0 and only changes when a caller assigns it.
        /// </summary>
        public class Totales {
            public decimal TotalRetencionesIVA = 0;
            public decimal TotalRetencionesISR = 0;
            public decimal TotalRetencionesIEPS = 0;
            public decimal TotalTrasladosBaseIVA16 = 0;
            public decimal TotalTrasladosImpuestoIVA16 = 0;
            public decimal TotalTrasladosBaseIVA8 = 0;
            public decimal TotalTrasladosImpuestoIVA8 = 0;
            public decimal TotalTrasladosBaseIVA0 = 0;
            public decimal TotalTrasladosImpuestoIVA0 = 0;
            public decimal TotalTrasladosBaseIVAExento = 0;
            public decimal MontoTotalPagos = 0;
        }
        public class Pago {
            /// <summary>
            /// 1900-01-01 stands for "no date", the same value lib_sella.cert_data leaves on
            /// failure.
            /// </summary>
            public DateTime FechaPago = new DateTime(1900, 1, 1);
            public string FormaDePagoP = "";
            /// <summary>
            /// MonedaP defaults to "MXN" and TipoCambioP to 0, while MonedaDR in DocRelacionados
            /// defaults to "".
            /// </summary>
            public string MonedaP = "MXN";
            public decimal TipoCambioP = 0;
            public decimal Monto = 0;
            public string NumOperacion = "";
            public string RfcEmisorCtaOrd = "";
            public string NomBancoOrdExt = "";
            public string CtaOrdenante = "";
            public string RfcEmisorCtaBen = "";
            public string CtaBeneficiario = "";
            public string TipoCadPago = "";
            public string CertPago = "";
            public string CadPago = "";
            public string SelloPago = "";

            /// <summary>
            /// The three lists start empty, not null, so callers can add to them at once.
            /// </summary>
            public List<pago20.DocRelacionados> dr = new List<pago20.DocRelacionados>();
            public List<pago20.ImpuPagoRet> impuPret = new List<pago20.ImpuPagoRet>();
            public List<pago20.ImpuPagoTras> impuPtras = new List<pago20.ImpuPagoTras>();
        }

        public class DocRelacionados {
            public string IdDocumento = "";
            public string Serie = "";
            public string Folio = "";
            public string MonedaDR = "";
            public decimal EquivalenciaDR = 0;
            public decimal NumParcialidad = 0;
            public decimal ImpSaldoAnt = 0;
            public decimal ImpPagado = 0;
            public decimal ImpSaldoInsoluto = 0;
            public string ObjetoImpDR = "";
            public List<ImpuRel> impRel = new List<ImpuRel>();
        }

        public class ImpuRel {
            /// <summary>
            /// Defaults to "T"; nothing in these classes reads or changes it.
            /// </summary>
            public string tipo = "T";
            public decimal BaseDR = 0;
            public string ImpuestoDR = "";
            public string TipoFactorDR = "";
            /// <summary>
            /// Kept as a string, unlike the decimal amounts, so the rate text stays exactly as
            /// assigned.
            /// </summary>
            public string TasaOCuotaDR = "";
            public decimal ImporteDR = 0;
        }

        public class ImpuPagoRet {
            public string ImpuestoP = "";
            public decimal ImporteP = 0;
        }
        public class ImpuPagoTras {
            public decimal BaseP = 0;
            public string ImpuestoP = "";
            public string TipoFactorP = "";
            public string TasaOCuotaP = "";
            public decimal ImporteP = 0;
        }
    }
}
