<?xml version="1.0" encoding="UTF-8"?>
<!-- Original string of a withholding document, Retenciones 2.0 or 1.0: "|" + each value, in the
     order of the published rules, + "||". A complement gives its attributes in document order. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform"
  xmlns:r1="http://www.sat.gob.mx/esquemas/retencionpago/1" xmlns:r2="http://www.sat.gob.mx/esquemas/retencionpago/2"
  xmlns:tfd="http://www.sat.gob.mx/TimbreFiscalDigital">
  <xsl:output method="text" version="1.0" encoding="UTF-8" indent="no"/>

  <xsl:template name="Requerido"><xsl:param name="valor"/>|<xsl:value-of select="normalize-space($valor)"/></xsl:template>
  <xsl:template name="Opcional"><xsl:param name="valor"/><xsl:if test="$valor">|<xsl:value-of select="normalize-space($valor)"/></xsl:if></xsl:template>

  <xsl:template match="/">|<xsl:apply-templates select="/r2:Retenciones | /r1:Retenciones"/>||</xsl:template>

  <xsl:template match="r2:Retenciones">
      <xsl:call-template name="Requerido"><xsl:with-param name="valor" select="@Version"/></xsl:call-template>
      <xsl:call-template name="Opcional"><xsl:with-param name="valor" select="@FolioInt"/></xsl:call-template>
      <xsl:call-template name="Requerido"><xsl:with-param name="valor" select="@NoCertificado"/></xsl:call-template>
      <xsl:call-template name="Requerido"><xsl:with-param name="valor" select="@FechaExp"/></xsl:call-template>
      <xsl:call-template name="Requerido"><xsl:with-param name="valor" select="@LugarExpRetenc"/></xsl:call-template>
      <xsl:call-template name="Requerido"><xsl:with-param name="valor" select="@CveRetenc"/></xsl:call-template>
      <xsl:call-template name="Opcional"><xsl:with-param name="valor" select="@DescRetenc"/></xsl:call-template>
    <xsl:for-each select="r2:CfdiRetenRelacionados">
      <xsl:call-template name="Requerido"><xsl:with-param name="valor" select="@TipoRelacion"/></xsl:call-template>
      <xsl:call-template name="Requerido"><xsl:with-param name="valor" select="@UUID"/></xsl:call-template>
    </xsl:for-each>
    <xsl:for-each select="r2:Emisor">
      <xsl:call-template name="Requerido"><xsl:with-param name="valor" select="@RfcE"/></xsl:call-template>
      <xsl:call-template name="Opcional"><xsl:with-param name="valor" select="@NomDenRazSocE"/></xsl:call-template>
      <xsl:call-template name="Opcional"><xsl:with-param name="valor" select="@CURPE"/></xsl:call-template>
      <xsl:call-template name="Requerido"><xsl:with-param name="valor" select="@RegimenFiscalE"/></xsl:call-template>
    </xsl:for-each>
    <xsl:for-each select="r2:Receptor">
      <xsl:call-template name="Requerido"><xsl:with-param name="valor" select="@NacionalidadR | @Nacionalidad"/></xsl:call-template>
      <xsl:for-each select="r2:Nacional">
      <xsl:call-template name="Requerido"><xsl:with-param name="valor" select="@RfcR | @RFCRecep"/></xsl:call-template>
      <xsl:call-template name="Opcional"><xsl:with-param name="valor" select="@NomDenRazSocR"/></xsl:call-template>
      <xsl:call-template name="Opcional"><xsl:with-param name="valor" select="@CurpR | @CURPR"/></xsl:call-template>
      <xsl:call-template name="Opcional"><xsl:with-param name="valor" select="@DomicilioFiscalR"/></xsl:call-template>
      </xsl:for-each>
      <xsl:for-each select="r2:Extranjero">
      <xsl:call-template name="Opcional"><xsl:with-param name="valor" select="@NumRegIdTribR | @NumRegIdTrib"/></xsl:call-template>
      <xsl:call-template name="Requerido"><xsl:with-param name="valor" select="@NomDenRazSocR"/></xsl:call-template>
      </xsl:for-each>
    </xsl:for-each>
    <xsl:for-each select="r2:Periodo">
      <xsl:call-template name="Requerido"><xsl:with-param name="valor" select="@MesIni"/></xsl:call-template>
      <xsl:call-template name="Requerido"><xsl:with-param name="valor" select="@MesFin"/></xsl:call-template>
      <xsl:call-template name="Requerido"><xsl:with-param name="valor" select="@Ejercicio | @Ejerc"/></xsl:call-template>
    </xsl:for-each>
    <xsl:for-each select="r2:Totales">
      <xsl:call-template name="Requerido"><xsl:with-param name="valor" select="@MontoTotOperacion"/></xsl:call-template>
      <xsl:call-template name="Requerido"><xsl:with-param name="valor" select="@MontoTotGrav"/></xsl:call-template>
      <xsl:call-template name="Requerido"><xsl:with-param name="valor" select="@MontoTotExent"/></xsl:call-template>
      <xsl:call-template name="Requerido"><xsl:with-param name="valor" select="@MontoTotRet"/></xsl:call-template>
      <xsl:call-template name="Opcional"><xsl:with-param name="valor" select="@UtilidadBimestral"/></xsl:call-template>
      <xsl:call-template name="Opcional"><xsl:with-param name="valor" select="@ISRCorrespondiente"/></xsl:call-template>
      <xsl:for-each select="r2:ImpRetenidos">
      <xsl:call-template name="Opcional"><xsl:with-param name="valor" select="@BaseRet"/></xsl:call-template>
      <xsl:call-template name="Opcional"><xsl:with-param name="valor" select="@ImpuestoRet"/></xsl:call-template>
      <xsl:call-template name="Requerido"><xsl:with-param name="valor" select="@MontoRet | @montoRet"/></xsl:call-template>
      <xsl:call-template name="Requerido"><xsl:with-param name="valor" select="@TipoPagoRet"/></xsl:call-template>
      </xsl:for-each>
    </xsl:for-each>
    <xsl:apply-templates select="r2:Complemento/*"/>
  </xsl:template>

  <xsl:template match="r1:Retenciones">
      <xsl:call-template name="Requerido"><xsl:with-param name="valor" select="@Version"/></xsl:call-template>
      <xsl:call-template name="Opcional"><xsl:with-param name="valor" select="@FolioInt"/></xsl:call-template>
      <xsl:call-template name="Requerido"><xsl:with-param name="valor" select="@NumCert"/></xsl:call-template>
      <xsl:call-template name="Requerido"><xsl:with-param name="valor" select="@FechaExp"/></xsl:call-template>
      <xsl:call-template name="Requerido"><xsl:with-param name="valor" select="@CveRetenc"/></xsl:call-template>
      <xsl:call-template name="Opcional"><xsl:with-param name="valor" select="@DescRetenc"/></xsl:call-template>
    <xsl:for-each select="r1:Emisor">
      <xsl:call-template name="Requerido"><xsl:with-param name="valor" select="@RFCEmisor"/></xsl:call-template>
      <xsl:call-template name="Opcional"><xsl:with-param name="valor" select="@NomDenRazSocE"/></xsl:call-template>
      <xsl:call-template name="Opcional"><xsl:with-param name="valor" select="@CURPE"/></xsl:call-template>
    </xsl:for-each>
    <xsl:for-each select="r1:Receptor">
      <xsl:call-template name="Requerido"><xsl:with-param name="valor" select="@Nacionalidad"/></xsl:call-template>
      <xsl:for-each select="r1:Nacional">
      <xsl:call-template name="Requerido"><xsl:with-param name="valor" select="@RFCRecep"/></xsl:call-template>
      <xsl:call-template name="Opcional"><xsl:with-param name="valor" select="@NomDenRazSocR"/></xsl:call-template>
      <xsl:call-template name="Opcional"><xsl:with-param name="valor" select="@CURPR"/></xsl:call-template>
      </xsl:for-each>
      <xsl:for-each select="r1:Extranjero">
      <xsl:call-template name="Opcional"><xsl:with-param name="valor" select="@NumRegIdTrib"/></xsl:call-template>
      <xsl:call-template name="Requerido"><xsl:with-param name="valor" select="@NomDenRazSocR"/></xsl:call-template>
      </xsl:for-each>
    </xsl:for-each>
    <xsl:for-each select="r1:Periodo">
      <xsl:call-template name="Requerido"><xsl:with-param name="valor" select="@MesIni"/></xsl:call-template>
      <xsl:call-template name="Requerido"><xsl:with-param name="valor" select="@MesFin"/></xsl:call-template>
      <xsl:call-template name="Requerido"><xsl:with-param name="valor" select="@Ejerc"/></xsl:call-template>
    </xsl:for-each>
    <xsl:for-each select="r1:Totales">
      <xsl:call-template name="Requerido"><xsl:with-param name="valor" select="@montoTotOperacion | @MontoTotOperacion"/></xsl:call-template>
      <xsl:call-template name="Requerido"><xsl:with-param name="valor" select="@montoTotGrav | @MontoTotGrav"/></xsl:call-template>
      <xsl:call-template name="Requerido"><xsl:with-param name="valor" select="@montoTotExent | @MontoTotExent"/></xsl:call-template>
      <xsl:call-template name="Requerido"><xsl:with-param name="valor" select="@montoTotRet | @MontoTotRet"/></xsl:call-template>
      <xsl:for-each select="r1:ImpRetenidos">
      <xsl:call-template name="Opcional"><xsl:with-param name="valor" select="@BaseRet"/></xsl:call-template>
      <xsl:call-template name="Opcional"><xsl:with-param name="valor" select="@Impuesto | @ImpuestoRet"/></xsl:call-template>
      <xsl:call-template name="Requerido"><xsl:with-param name="valor" select="@montoRet"/></xsl:call-template>
      <xsl:call-template name="Requerido"><xsl:with-param name="valor" select="@TipoPagoRet"/></xsl:call-template>
      </xsl:for-each>
    </xsl:for-each>
    <xsl:apply-templates select="r1:Complemento/*"/>
  </xsl:template>

  <!-- The stamp is not part of the document's own string. -->
  <xsl:template match="tfd:TimbreFiscalDigital"/>

  <xsl:template match="*">
    <xsl:for-each select="@*[not(starts-with(name(), 'xsi:'))]">|<xsl:value-of select="normalize-space(.)"/></xsl:for-each>
    <xsl:apply-templates select="*"/>
  </xsl:template>
</xsl:stylesheet>
