<?xml version="1.0" encoding="UTF-8"?>
<!-- Original string of a CFDI 4.0: "|" + each value, in the order of the published rules, + "||".
     Nómina 1.2 has its own rules; any other complement gives its attributes in document order. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform"
  xmlns:cfdi="http://www.sat.gob.mx/cfd/4" xmlns:nomina12="http://www.sat.gob.mx/nomina12"
  xmlns:tfd="http://www.sat.gob.mx/TimbreFiscalDigital">
  <xsl:output method="text" version="1.0" encoding="UTF-8" indent="no"/>

  <xsl:template name="Requerido"><xsl:param name="valor"/>|<xsl:value-of select="normalize-space($valor)"/></xsl:template>
  <xsl:template name="Opcional"><xsl:param name="valor"/><xsl:if test="$valor">|<xsl:value-of select="normalize-space($valor)"/></xsl:if></xsl:template>
  <xsl:template name="Atributos"><xsl:param name="lista"/><xsl:for-each select="$lista"><xsl:call-template name="Opcional"><xsl:with-param name="valor" select="."/></xsl:call-template></xsl:for-each></xsl:template>

  <xsl:template match="/">|<xsl:apply-templates select="/cfdi:Comprobante"/>||</xsl:template>

  <xsl:template match="cfdi:Comprobante">
    <xsl:call-template name="Requerido"><xsl:with-param name="valor" select="@Version"/></xsl:call-template>
    <xsl:call-template name="Opcional"><xsl:with-param name="valor" select="@Serie"/></xsl:call-template>
    <xsl:call-template name="Opcional"><xsl:with-param name="valor" select="@Folio"/></xsl:call-template>
    <xsl:call-template name="Requerido"><xsl:with-param name="valor" select="@Fecha"/></xsl:call-template>
    <xsl:call-template name="Opcional"><xsl:with-param name="valor" select="@FormaPago"/></xsl:call-template>
    <xsl:call-template name="Requerido"><xsl:with-param name="valor" select="@NoCertificado"/></xsl:call-template>
    <xsl:call-template name="Opcional"><xsl:with-param name="valor" select="@CondicionesDePago"/></xsl:call-template>
    <xsl:call-template name="Requerido"><xsl:with-param name="valor" select="@SubTotal"/></xsl:call-template>
    <xsl:call-template name="Opcional"><xsl:with-param name="valor" select="@Descuento"/></xsl:call-template>
    <xsl:call-template name="Requerido"><xsl:with-param name="valor" select="@Moneda"/></xsl:call-template>
    <xsl:call-template name="Opcional"><xsl:with-param name="valor" select="@TipoCambio"/></xsl:call-template>
    <xsl:call-template name="Requerido"><xsl:with-param name="valor" select="@Total"/></xsl:call-template>
    <xsl:call-template name="Requerido"><xsl:with-param name="valor" select="@TipoDeComprobante"/></xsl:call-template>
    <xsl:call-template name="Requerido"><xsl:with-param name="valor" select="@Exportacion"/></xsl:call-template>
    <xsl:call-template name="Opcional"><xsl:with-param name="valor" select="@MetodoPago"/></xsl:call-template>
    <xsl:call-template name="Requerido"><xsl:with-param name="valor" select="@LugarExpedicion"/></xsl:call-template>
    <xsl:call-template name="Opcional"><xsl:with-param name="valor" select="@Confirmacion"/></xsl:call-template>
    <xsl:for-each select="cfdi:InformacionGlobal">
      <xsl:call-template name="Requerido"><xsl:with-param name="valor" select="@Periodicidad"/></xsl:call-template>
      <xsl:call-template name="Requerido"><xsl:with-param name="valor" select="@Meses"/></xsl:call-template>
      <xsl:call-template name="Requerido"><xsl:with-param name="valor" select="@Año"/></xsl:call-template>
    </xsl:for-each>
    <xsl:for-each select="cfdi:CfdiRelacionados">
      <xsl:call-template name="Requerido"><xsl:with-param name="valor" select="@TipoRelacion"/></xsl:call-template>
      <xsl:for-each select="cfdi:CfdiRelacionado"><xsl:call-template name="Requerido"><xsl:with-param name="valor" select="@UUID"/></xsl:call-template></xsl:for-each>
    </xsl:for-each>
    <xsl:for-each select="cfdi:Emisor">
      <xsl:call-template name="Requerido"><xsl:with-param name="valor" select="@Rfc"/></xsl:call-template>
      <xsl:call-template name="Requerido"><xsl:with-param name="valor" select="@Nombre"/></xsl:call-template>
      <xsl:call-template name="Requerido"><xsl:with-param name="valor" select="@RegimenFiscal"/></xsl:call-template>
      <xsl:call-template name="Opcional"><xsl:with-param name="valor" select="@FacAtrAdquirente"/></xsl:call-template>
    </xsl:for-each>
    <xsl:for-each select="cfdi:Receptor">
      <xsl:call-template name="Requerido"><xsl:with-param name="valor" select="@Rfc"/></xsl:call-template>
      <xsl:call-template name="Requerido"><xsl:with-param name="valor" select="@Nombre"/></xsl:call-template>
      <xsl:call-template name="Requerido"><xsl:with-param name="valor" select="@DomicilioFiscalReceptor"/></xsl:call-template>
      <xsl:call-template name="Opcional"><xsl:with-param name="valor" select="@ResidenciaFiscal"/></xsl:call-template>
      <xsl:call-template name="Opcional"><xsl:with-param name="valor" select="@NumRegIdTrib"/></xsl:call-template>
      <xsl:call-template name="Requerido"><xsl:with-param name="valor" select="@RegimenFiscalReceptor"/></xsl:call-template>
      <xsl:call-template name="Requerido"><xsl:with-param name="valor" select="@UsoCFDI"/></xsl:call-template>
    </xsl:for-each>
    <xsl:apply-templates select="cfdi:Conceptos/cfdi:Concepto"/>
    <xsl:for-each select="cfdi:Impuestos">
      <xsl:for-each select="cfdi:Retenciones/cfdi:Retencion">
        <xsl:call-template name="Requerido"><xsl:with-param name="valor" select="@Impuesto"/></xsl:call-template>
        <xsl:call-template name="Requerido"><xsl:with-param name="valor" select="@Importe"/></xsl:call-template>
      </xsl:for-each>
      <xsl:call-template name="Opcional"><xsl:with-param name="valor" select="@TotalImpuestosRetenidos"/></xsl:call-template>
      <xsl:for-each select="cfdi:Traslados/cfdi:Traslado">
        <xsl:call-template name="Requerido"><xsl:with-param name="valor" select="@Base"/></xsl:call-template>
        <xsl:call-template name="Requerido"><xsl:with-param name="valor" select="@Impuesto"/></xsl:call-template>
        <xsl:call-template name="Requerido"><xsl:with-param name="valor" select="@TipoFactor"/></xsl:call-template>
        <xsl:call-template name="Opcional"><xsl:with-param name="valor" select="@TasaOCuota"/></xsl:call-template>
        <xsl:call-template name="Opcional"><xsl:with-param name="valor" select="@Importe"/></xsl:call-template>
      </xsl:for-each>
      <xsl:call-template name="Opcional"><xsl:with-param name="valor" select="@TotalImpuestosTrasladados"/></xsl:call-template>
    </xsl:for-each>
    <xsl:apply-templates select="cfdi:Complemento/*"/>
  </xsl:template>

  <xsl:template match="cfdi:Concepto">
    <xsl:call-template name="Requerido"><xsl:with-param name="valor" select="@ClaveProdServ"/></xsl:call-template>
    <xsl:call-template name="Opcional"><xsl:with-param name="valor" select="@NoIdentificacion"/></xsl:call-template>
    <xsl:call-template name="Requerido"><xsl:with-param name="valor" select="@Cantidad"/></xsl:call-template>
    <xsl:call-template name="Requerido"><xsl:with-param name="valor" select="@ClaveUnidad"/></xsl:call-template>
    <xsl:call-template name="Opcional"><xsl:with-param name="valor" select="@Unidad"/></xsl:call-template>
    <xsl:call-template name="Requerido"><xsl:with-param name="valor" select="@Descripcion"/></xsl:call-template>
    <xsl:call-template name="Requerido"><xsl:with-param name="valor" select="@ValorUnitario"/></xsl:call-template>
    <xsl:call-template name="Requerido"><xsl:with-param name="valor" select="@Importe"/></xsl:call-template>
    <xsl:call-template name="Opcional"><xsl:with-param name="valor" select="@Descuento"/></xsl:call-template>
    <xsl:call-template name="Requerido"><xsl:with-param name="valor" select="@ObjetoImp"/></xsl:call-template>
    <xsl:for-each select="cfdi:Impuestos/cfdi:Traslados/cfdi:Traslado | cfdi:Impuestos/cfdi:Retenciones/cfdi:Retencion">
      <xsl:call-template name="Requerido"><xsl:with-param name="valor" select="@Base"/></xsl:call-template>
      <xsl:call-template name="Requerido"><xsl:with-param name="valor" select="@Impuesto"/></xsl:call-template>
      <xsl:call-template name="Requerido"><xsl:with-param name="valor" select="@TipoFactor"/></xsl:call-template>
      <xsl:call-template name="Opcional"><xsl:with-param name="valor" select="@TasaOCuota"/></xsl:call-template>
      <xsl:call-template name="Opcional"><xsl:with-param name="valor" select="@Importe"/></xsl:call-template>
    </xsl:for-each>
    <xsl:for-each select="cfdi:ACuentaTerceros">
      <xsl:call-template name="Requerido"><xsl:with-param name="valor" select="@RfcACuentaTerceros"/></xsl:call-template>
      <xsl:call-template name="Requerido"><xsl:with-param name="valor" select="@NombreACuentaTerceros"/></xsl:call-template>
      <xsl:call-template name="Requerido"><xsl:with-param name="valor" select="@RegimenFiscalACuentaTerceros"/></xsl:call-template>
      <xsl:call-template name="Requerido"><xsl:with-param name="valor" select="@DomicilioFiscalACuentaTerceros"/></xsl:call-template>
    </xsl:for-each>
    <xsl:for-each select="cfdi:InformacionAduanera"><xsl:call-template name="Requerido"><xsl:with-param name="valor" select="@NumeroPedimento"/></xsl:call-template></xsl:for-each>
    <xsl:for-each select="cfdi:CuentaPredial"><xsl:call-template name="Requerido"><xsl:with-param name="valor" select="@Numero"/></xsl:call-template></xsl:for-each>
    <xsl:apply-templates select="cfdi:ComplementoConcepto/*"/>
    <xsl:for-each select="cfdi:Parte">
      <xsl:call-template name="Requerido"><xsl:with-param name="valor" select="@ClaveProdServ"/></xsl:call-template>
      <xsl:call-template name="Opcional"><xsl:with-param name="valor" select="@NoIdentificacion"/></xsl:call-template>
      <xsl:call-template name="Requerido"><xsl:with-param name="valor" select="@Cantidad"/></xsl:call-template>
      <xsl:call-template name="Opcional"><xsl:with-param name="valor" select="@Unidad"/></xsl:call-template>
      <xsl:call-template name="Requerido"><xsl:with-param name="valor" select="@Descripcion"/></xsl:call-template>
      <xsl:call-template name="Opcional"><xsl:with-param name="valor" select="@ValorUnitario"/></xsl:call-template>
      <xsl:call-template name="Opcional"><xsl:with-param name="valor" select="@Importe"/></xsl:call-template>
      <xsl:for-each select="cfdi:InformacionAduanera"><xsl:call-template name="Requerido"><xsl:with-param name="valor" select="@NumeroPedimento"/></xsl:call-template></xsl:for-each>
    </xsl:for-each>
  </xsl:template>

  <!-- The stamp is not part of the document's own string. -->
  <xsl:template match="tfd:TimbreFiscalDigital"/>

  <xsl:template match="nomina12:Nomina">
    <xsl:call-template name="Requerido"><xsl:with-param name="valor" select="@Version"/></xsl:call-template>
    <xsl:call-template name="Requerido"><xsl:with-param name="valor" select="@TipoNomina"/></xsl:call-template>
    <xsl:call-template name="Requerido"><xsl:with-param name="valor" select="@FechaPago"/></xsl:call-template>
    <xsl:call-template name="Requerido"><xsl:with-param name="valor" select="@FechaInicialPago"/></xsl:call-template>
    <xsl:call-template name="Requerido"><xsl:with-param name="valor" select="@FechaFinalPago"/></xsl:call-template>
    <xsl:call-template name="Requerido"><xsl:with-param name="valor" select="@NumDiasPagados"/></xsl:call-template>
    <xsl:call-template name="Opcional"><xsl:with-param name="valor" select="@TotalPercepciones"/></xsl:call-template>
    <xsl:call-template name="Opcional"><xsl:with-param name="valor" select="@TotalDeducciones"/></xsl:call-template>
    <xsl:call-template name="Opcional"><xsl:with-param name="valor" select="@TotalOtrosPagos"/></xsl:call-template>
    <xsl:for-each select="nomina12:Emisor">
      <xsl:call-template name="Opcional"><xsl:with-param name="valor" select="@Curp"/></xsl:call-template>
      <xsl:call-template name="Opcional"><xsl:with-param name="valor" select="@RegistroPatronal"/></xsl:call-template>
      <xsl:call-template name="Opcional"><xsl:with-param name="valor" select="@RfcPatronOrigen"/></xsl:call-template>
      <xsl:for-each select="nomina12:EntidadSNCF">
        <xsl:call-template name="Requerido"><xsl:with-param name="valor" select="@OrigenRecurso"/></xsl:call-template>
        <xsl:call-template name="Opcional"><xsl:with-param name="valor" select="@MontoRecursoPropio"/></xsl:call-template>
      </xsl:for-each>
    </xsl:for-each>
    <xsl:for-each select="nomina12:Receptor">
      <xsl:call-template name="Requerido"><xsl:with-param name="valor" select="@Curp"/></xsl:call-template>
      <xsl:call-template name="Opcional"><xsl:with-param name="valor" select="@NumSeguridadSocial"/></xsl:call-template>
      <xsl:call-template name="Opcional"><xsl:with-param name="valor" select="@FechaInicioRelLaboral"/></xsl:call-template>
      <xsl:call-template name="Opcional"><xsl:with-param name="valor" select="@Antigüedad"/></xsl:call-template>
      <xsl:call-template name="Requerido"><xsl:with-param name="valor" select="@TipoContrato"/></xsl:call-template>
      <xsl:call-template name="Opcional"><xsl:with-param name="valor" select="@Sindicalizado"/></xsl:call-template>
      <xsl:call-template name="Opcional"><xsl:with-param name="valor" select="@TipoJornada"/></xsl:call-template>
      <xsl:call-template name="Requerido"><xsl:with-param name="valor" select="@TipoRegimen"/></xsl:call-template>
      <xsl:call-template name="Requerido"><xsl:with-param name="valor" select="@NumEmpleado"/></xsl:call-template>
      <xsl:call-template name="Opcional"><xsl:with-param name="valor" select="@Departamento"/></xsl:call-template>
      <xsl:call-template name="Opcional"><xsl:with-param name="valor" select="@Puesto"/></xsl:call-template>
      <xsl:call-template name="Opcional"><xsl:with-param name="valor" select="@RiesgoPuesto"/></xsl:call-template>
      <xsl:call-template name="Requerido"><xsl:with-param name="valor" select="@PeriodicidadPago"/></xsl:call-template>
      <xsl:call-template name="Opcional"><xsl:with-param name="valor" select="@Banco"/></xsl:call-template>
      <xsl:call-template name="Opcional"><xsl:with-param name="valor" select="@CuentaBancaria"/></xsl:call-template>
      <xsl:call-template name="Opcional"><xsl:with-param name="valor" select="@SalarioBaseCotApor"/></xsl:call-template>
      <xsl:call-template name="Opcional"><xsl:with-param name="valor" select="@SalarioDiarioIntegrado"/></xsl:call-template>
      <xsl:call-template name="Requerido"><xsl:with-param name="valor" select="@ClaveEntFed"/></xsl:call-template>
      <xsl:for-each select="nomina12:SubContratacion">
        <xsl:call-template name="Requerido"><xsl:with-param name="valor" select="@RfcLabora"/></xsl:call-template>
        <xsl:call-template name="Requerido"><xsl:with-param name="valor" select="@PorcentajeTiempo"/></xsl:call-template>
      </xsl:for-each>
    </xsl:for-each>
    <xsl:for-each select="nomina12:Percepciones">
      <xsl:call-template name="Opcional"><xsl:with-param name="valor" select="@TotalSueldos"/></xsl:call-template>
      <xsl:call-template name="Opcional"><xsl:with-param name="valor" select="@TotalSeparacionIndemnizacion"/></xsl:call-template>
      <xsl:call-template name="Opcional"><xsl:with-param name="valor" select="@TotalJubilacionPensionRetiro"/></xsl:call-template>
      <xsl:call-template name="Requerido"><xsl:with-param name="valor" select="@TotalGravado"/></xsl:call-template>
      <xsl:call-template name="Requerido"><xsl:with-param name="valor" select="@TotalExento"/></xsl:call-template>
      <xsl:for-each select="nomina12:Percepcion">
        <xsl:call-template name="Requerido"><xsl:with-param name="valor" select="@TipoPercepcion"/></xsl:call-template>
        <xsl:call-template name="Requerido"><xsl:with-param name="valor" select="@Clave"/></xsl:call-template>
        <xsl:call-template name="Requerido"><xsl:with-param name="valor" select="@Concepto"/></xsl:call-template>
        <xsl:call-template name="Requerido"><xsl:with-param name="valor" select="@ImporteGravado"/></xsl:call-template>
        <xsl:call-template name="Requerido"><xsl:with-param name="valor" select="@ImporteExento"/></xsl:call-template>
        <xsl:for-each select="nomina12:AccionesOTitulos">
          <xsl:call-template name="Requerido"><xsl:with-param name="valor" select="@ValorMercado"/></xsl:call-template>
          <xsl:call-template name="Requerido"><xsl:with-param name="valor" select="@PrecioAlOtorgarse"/></xsl:call-template>
        </xsl:for-each>
        <xsl:for-each select="nomina12:HorasExtra">
          <xsl:call-template name="Requerido"><xsl:with-param name="valor" select="@Dias"/></xsl:call-template>
          <xsl:call-template name="Requerido"><xsl:with-param name="valor" select="@TipoHoras"/></xsl:call-template>
          <xsl:call-template name="Requerido"><xsl:with-param name="valor" select="@HorasExtra"/></xsl:call-template>
          <xsl:call-template name="Requerido"><xsl:with-param name="valor" select="@ImportePagado"/></xsl:call-template>
        </xsl:for-each>
      </xsl:for-each>
      <xsl:for-each select="nomina12:JubilacionPensionRetiro">
        <xsl:call-template name="Opcional"><xsl:with-param name="valor" select="@TotalUnaExhibicion"/></xsl:call-template>
        <xsl:call-template name="Opcional"><xsl:with-param name="valor" select="@TotalParcialidad"/></xsl:call-template>
        <xsl:call-template name="Opcional"><xsl:with-param name="valor" select="@MontoDiario"/></xsl:call-template>
        <xsl:call-template name="Requerido"><xsl:with-param name="valor" select="@IngresoAcumulable"/></xsl:call-template>
        <xsl:call-template name="Requerido"><xsl:with-param name="valor" select="@IngresoNoAcumulable"/></xsl:call-template>
      </xsl:for-each>
      <xsl:for-each select="nomina12:SeparacionIndemnizacion">
        <xsl:call-template name="Requerido"><xsl:with-param name="valor" select="@TotalPagado"/></xsl:call-template>
        <xsl:call-template name="Requerido"><xsl:with-param name="valor" select="@NumAñosServicio"/></xsl:call-template>
        <xsl:call-template name="Requerido"><xsl:with-param name="valor" select="@UltimoSueldoMensOrd"/></xsl:call-template>
        <xsl:call-template name="Requerido"><xsl:with-param name="valor" select="@IngresoAcumulable"/></xsl:call-template>
        <xsl:call-template name="Requerido"><xsl:with-param name="valor" select="@IngresoNoAcumulable"/></xsl:call-template>
      </xsl:for-each>
    </xsl:for-each>
    <xsl:for-each select="nomina12:Deducciones">
      <xsl:call-template name="Opcional"><xsl:with-param name="valor" select="@TotalOtrasDeducciones"/></xsl:call-template>
      <xsl:call-template name="Opcional"><xsl:with-param name="valor" select="@TotalImpuestosRetenidos"/></xsl:call-template>
      <xsl:for-each select="nomina12:Deduccion">
        <xsl:call-template name="Requerido"><xsl:with-param name="valor" select="@TipoDeduccion"/></xsl:call-template>
        <xsl:call-template name="Requerido"><xsl:with-param name="valor" select="@Clave"/></xsl:call-template>
        <xsl:call-template name="Requerido"><xsl:with-param name="valor" select="@Concepto"/></xsl:call-template>
        <xsl:call-template name="Requerido"><xsl:with-param name="valor" select="@Importe"/></xsl:call-template>
      </xsl:for-each>
    </xsl:for-each>
    <xsl:for-each select="nomina12:OtrosPagos/nomina12:OtroPago">
      <xsl:call-template name="Requerido"><xsl:with-param name="valor" select="@TipoOtroPago"/></xsl:call-template>
      <xsl:call-template name="Requerido"><xsl:with-param name="valor" select="@Clave"/></xsl:call-template>
      <xsl:call-template name="Requerido"><xsl:with-param name="valor" select="@Concepto"/></xsl:call-template>
      <xsl:call-template name="Requerido"><xsl:with-param name="valor" select="@Importe"/></xsl:call-template>
      <xsl:for-each select="nomina12:SubsidioAlEmpleo"><xsl:call-template name="Requerido"><xsl:with-param name="valor" select="@SubsidioCausado"/></xsl:call-template></xsl:for-each>
      <xsl:for-each select="nomina12:CompensacionSaldosAFavor">
        <xsl:call-template name="Requerido"><xsl:with-param name="valor" select="@SaldoAFavor"/></xsl:call-template>
        <xsl:call-template name="Requerido"><xsl:with-param name="valor" select="@Año"/></xsl:call-template>
        <xsl:call-template name="Requerido"><xsl:with-param name="valor" select="@RemanenteSalFav"/></xsl:call-template>
      </xsl:for-each>
    </xsl:for-each>
    <xsl:for-each select="nomina12:Incapacidades/nomina12:Incapacidad">
      <xsl:call-template name="Requerido"><xsl:with-param name="valor" select="@DiasIncapacidad"/></xsl:call-template>
      <xsl:call-template name="Requerido"><xsl:with-param name="valor" select="@TipoIncapacidad"/></xsl:call-template>
      <xsl:call-template name="Opcional"><xsl:with-param name="valor" select="@ImporteMonetario"/></xsl:call-template>
    </xsl:for-each>
  </xsl:template>

  <!-- Any other complement element: its attributes in document order, then its child elements. -->
  <xsl:template match="*">
    <xsl:call-template name="Atributos"><xsl:with-param name="lista" select="@*[not(starts-with(name(), 'xsi:'))]"/></xsl:call-template>
    <xsl:apply-templates select="*"/>
  </xsl:template>
</xsl:stylesheet>
