using System;
using System.Collections.Generic;
using static sellaTimbra40.Clases.lib_complemento;

namespace lib_ef33
{
    /// <summary>cfdi:CfdiRelacionados: the relation type and its UUIDs.</summary>
    public class eCfdiRelacionados33
    {
        public string TipoRelacion = "";
        public List<string> lrel = new List<string>();
    }

    /// <summary>One cfdi:Concepto with its taxes, customs entries, property account and line complements.</summary>
    public class eConcepto33
    {
        public int partida = 0;
        public string ClaveProdServ = "";
        public string NoIdentificacion = "";
        public decimal Cantidad = 0;
        public string ClaveUnidad = "";
        public string Unidad = "";
        public string Descripcion = "";
        public decimal ValorUnitario = 0;
        public decimal Importe = 0;
        public decimal Descuento = 0;
        public List<eImpConc33> impu = new List<eImpConc33>();
        public string predial = "";
        public List<eInf_aduanera33> inf_adu = null;
        public List<Educativas> l_edu = null;
        public VentaVehiculos11 veh = null;
        public PorCuentadeTerceros11 terceros = null;
    }

    /// <summary>A tax of a concept: tipo "T" transfer or "R" withholding.</summary>
    public class eImpConc33
    {
        public string tipo = "";
        public decimal Base = 0;
        public string Impuesto = "";
        public string TipoFactor = "";
        public string TasaOCuota = "";
        public decimal Importe = 0;
    }

    /// <summary>A tax total of the document: tipo "T" transfer or "R" withholding.</summary>
    public class eImpuestos33
    {
        public string tipo = "";
        public string Impuesto = "";
        public string TipoFactor = "";
        public string TasaOCuota = "";
        public decimal Importe = 0;
    }

    /// <summary>cfdi:InformacionAduanera of a concept.</summary>
    public class eInf_aduanera33
    {
        public string pedimento = "";
    }
}
