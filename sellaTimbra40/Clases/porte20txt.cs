/*
 * Turns an in-memory carta porte 2.0 object (porte20.CP20) into two text forms: a readable
 * plain-text summary from creaTxt, and a cartaporte20 XML fragment from genXML. Both walk the
 * structure in the same order: header totals, locations, goods, transport modes, then transport
 * figures. Addresses are rendered by domTxt for the text form and by domXml for the XML form. Both
 * public methods return "" for a null input. genXML also writes back into cp.totalDistRec when it
 * is zero, so calling it changes the object that a later creaTxt call would print. Field values go
 * into the output exactly as stored.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace sellaTimbra40.Clases
{
    /// <summary>
    /// All members are static and no fields are kept, so calls share no state and can be made in
    /// any order.
    /// </summary>
    public class porte20txt
    {
        /// <summary>
        /// Builds the summary by repeated string concatenation into t, and appends lf wherever a
        /// line break is wanted, so the caller picks the separator (for example "\n" or "\r\n").
        /// Text fields are compared with "" but not checked for null. Several lists (ubicaciones,
        /// mercancias, pedimentos, guias, cantTransporta, tiposFigura, partes) are enumerated or
        /// counted directly, so a null list throws NullReferenceException.
        /// </summary>
        public static string creaTxt(porte20.CP20 cp, string lf)
        {
            if (cp == null)
            {
                return "";
            }

            string t = "";
            int cont = 0;

            List<porte20.Ubicacion> uu;
            List<porte20.Mercancia> mm;
            List<porte20.TiposFigura> tiposfiguras;


            t = "Carta Porte version 2.0" + lf;
            // The transport flag is printed verbatim. The line gets no lf of its own, so the
            // optional distance and entry/exit groups continue on it.
            t += "TransporteInternacional= " + cp.transpInternac;
            if (cp.totalDistRec != 0) t += "  TotalDistanciaRecorrida=" + cp.totalDistRec.ToString();
            if (cp.entradaSalidaMerc != "" || cp.viaEntradaSalida != "" || cp.paisOrigenDestino != "")
                t += "  Entrada/Salida=" + cp.entradaSalidaMerc + "  viaEntrada/Salida=" + cp.viaEntradaSalida +
                    " PaisOrigen/Destino=" + cp.paisOrigenDestino + lf;
            t += lf;


            uu = cp.ubicaciones;
            // cont numbers the locations from 1 in list order, so a maintainer can match the
            // printed "Ubicacion= 2" to the second list element.
            cont = 0;
            foreach (porte20.Ubicacion ubi in uu)
            {
                cont++;
                t += "Ubicacion= " + cont.ToString() + lf;
                if (ubi.tipoEstacion != "") t += "TipoEstacion= " + ubi.tipoEstacion + lf;

                // Uses Contains rather than equality, so a tipoUbicacion containing both words
                // prints both the Origen and the Destino block. Both blocks read the same fields
                // (rfcRemitenteDestinatario, fechaHoraSalidaLlegada, and so on); only the labels
                // differ.
                if (ubi.tipoUbicacion.Contains("Origen"))
                {
                    t += "Origen" + lf;
                    if (ubi.iDUbicacion != "") t += "IDUbicacion= " + ubi.iDUbicacion + lf;
                    t += "Rfc=" + ubi.rfcRemitenteDestinatario + " Nombre= " + ubi.nombreRemitenteDestinatario + lf;
                    if (ubi.numRegIdTrib != "") t += "Taxid= " + ubi.numRegIdTrib + lf;
                    // PaisReside is written without lf, so the FechaSalida text from the next line
                    // lands on the same line. When it is absent, FechaSalida starts its own line
                    // with leading spaces.
                    if (ubi.residenciaFiscal != "") t += "PaisReside= " + ubi.residenciaFiscal;
                    // The date goes through the same lib_r.R.fecha_xml formatter that genXML uses,
                    // so the text and XML outputs show the same date string.
                    t += "   FechaSalida= " + lib_r.R.fecha_xml(ubi.fechaHoraSalidaLlegada) + lf;
                    if (ubi.numEstacion != "" || ubi.nombreEstacion != "" || ubi.navegacionTrafico != "")
                        t += "  NumEstacion= " + ubi.numEstacion + "  NombreEstacion= " + ubi.nombreEstacion + "  Navegacion= " +
                            ubi.navegacionTrafico + lf;

                }
                if (ubi.tipoUbicacion.Contains("Destino"))
                {
                    t += "Destino" + lf;
                    if (ubi.iDUbicacion != "") t += "IdUbicacion= " + ubi.iDUbicacion + lf;
                    t += "Rfc Destinatario=" + ubi.rfcRemitenteDestinatario + "  Destinatario= " + ubi.nombreRemitenteDestinatario + lf;
                    if (ubi.numRegIdTrib != "") t += "  Taxid= " + ubi.numRegIdTrib + lf;
                    if (ubi.residenciaFiscal != "") t += "  PaisReside= " + ubi.residenciaFiscal;
                    t += "  FechaLLegada= " + lib_r.R.fecha_xml(ubi.fechaHoraSalidaLlegada) + lf;
                    if (ubi.numEstacion != "" || ubi.nombreEstacion != "" || ubi.navegacionTrafico != "")
                        t += "  NumEstacion=" + ubi.numEstacion + "  NombreEstacion=" + ubi.nombreEstacion +
                            "  Navegacion=" + ubi.navegacionTrafico + lf;
                }

                // The address and its key are printed only when a domicilio object exists.
                // cveDomicilio is never shown for a location without one.
                if (ubi.domicilio != null)
                {
                    t += "Domicilio " + domTxt(ubi.domicilio) + lf;
                    if (ubi.cveDomicilio != "") t += "ClaveDomicilio= " + ubi.cveDomicilio + lf;
                }

                t += lf;
            }

            //------------- mercancias

            t += "Mercancias:" + lf;
            // An empty weight unit is shown as "N/A" only in this text. genXML writes
            // cp.unidadPeso unchanged.
            string unidadpeso = cp.unidadPeso;
            if (unidadpeso == "") unidadpeso = "N/A";

            t += "PesoBrutoTotal= " + cp.pesoBrutoTotal.ToString() + "  UmPeso= " + unidadpeso + "   pesoNetoTotal= " + cp.pesoNetoTotal.ToString() +
                " numMerc= " + cp.numTotalMercancias.ToString() + "  cargoTasacion= " + cp.cargoPorTasacion.ToString() + lf;
            t += lf;

            mm = cp.mercancias;
            cont = 0;
            foreach (porte20.Mercancia m in mm)
            {
                cont++;
                t += "Mercancia " + cont.ToString() + lf;
                t += "ClaveBienes= " + m.bienesTransp + "  Descripcion= " + m.descripcion + lf;
                // claveSTCC has no trailing lf, so when it is present the Cantidad text follows on
                // the same line.
                if (m.claveSTCC != "") t += "  claveSTCC= " + m.claveSTCC;
                t += "Cantidad= " + m.cantidad.ToString() + "  ClaveUM= " + m.claveUnidad + "  UM= " + m.unidad + "  pesoKg= " + m.pesoEnKg.ToString();
                // dimensiones is checked only for null. An empty string still prints the "
                // Dimension= " label with nothing after it.
                if (m.dimensiones != null) t = t + "  Dimension= " + m.dimensiones;
                t += lf;
                if (m.materialPeligroso != "") t += "Material Peligroso=" + m.materialPeligroso + "  Cve=" + m.cveMaterialPeligroso +
                                    "  embalaje=" + m.embalaje + "  " + m.descripEmbalaje + lf;

                // Any value other than exactly "No" counts as international here, for example "Sí"
                // or "", and prints the tariff line. uUIDComercioExt is added only when it is not
                // null.
                if (cp.transpInternac != "No")
                {
                    t += "Fraccion= " + m.fraccionArancelaria;
                    if (m.uUIDComercioExt != null) t += " uuidRelComExt=" + m.uUIDComercioExt;
                    t += lf;
                }
                // The value and currency are printed only for a non-zero value, so a zero-valued
                // good shows no currency either.
                if (m.valorMercancia != 0) t += "Valor Mercancia=" + m.valorMercancia.ToString() + " Moneda=" + m.moneda + lf;


                if (m.pedimentos.Count > 0)
                {
                    // Each customs entry gets its own line.
                    foreach (string ped in m.pedimentos)
                    {
                        t = t + "Pedimento=" + ped + lf;
                    }
                }

                if (m.guias.Count > 0)
                {
                    foreach (porte20.Guias guia in m.guias)
                    {
                        t = t + "Numero Guia=" + guia.numeroGuiaIdentificacion + " Descripcion Guia=" + guia.descripGuiaIdentificacion +
                            " Peso Guia=" + guia.pesoGuiaIdentificacion.ToString() + lf;
                    }
                }


                // Each CantTransporta entry is printed as its own block: a header line, an
                // optional cvesTransporte, then quantity, origin and destination IDs, then a blank
                // line.
                foreach (porte20.CantTransporta cant in m.cantTransporta)
                {
                    t = t + "CantidadTransporta " + lf;
                    if (cant.cvesTransporte != "") t = t + " cvesTransporte=" + cant.cvesTransporte;
                    t = t + "  cant=" + cant.cantidad.ToString() + "  origen=" + cant.iDOrigen + "  Destino=" + cant.iDDestino + lf;
                    t += lf;
                }

                // The detail block depends only on pesoBruto > 0. A good with zero gross weight
                // shows no net or tare weight, even if those fields are set.
                if (m.pesoBruto > 0)
                {
                    t += "DetalleMercancia" + lf;
                    // NumPiezas has no lf, so the UmPeso text follows on the same line.
                    if (m.numPiezas != 0) t = t + "  NumPiezas= " + m.numPiezas.ToString();
                    t += "UmPeso= " + m.unidadPeso + "   PesoBruto= " + m.pesoBruto.ToString() + "   PesoNeto= " + m.pesoNeto.ToString() +
                        "   PesoTara= " + m.pesoTara.ToString() + lf;
                    t += lf;
                }
            }

            // The trucking section is optional here. genXML, by contrast, reads cp.autotransporte
            // without a null check.
            if (cp.autotransporte != null)
            {
                t += lf + "AutoTransporte Federal" + lf;
                t += "TipoPermSCT=" + cp.autotransporte.permSCT + "  numPermSCT=" + cp.autotransporte.numPermisoSCT + lf;
                t += "Identificacion Vehicular" + lf;
                t += "Clave Autotransporte=" + cp.autotransporte.configVehicular + " Placa=" + cp.autotransporte.placaVM + " Año Vehiculo=" + cp.autotransporte.anioModeloVM.ToString() + lf;
                t += "Seguros" + lf;
                t += "Nombre Aseguradora=" + cp.autotransporte.aseguraRespCivil + " Poliza=" + cp.autotransporte.polizaRespCivil + lf;
                // The environmental and cargo insurance lines appear only when their insurer name
                // is non-empty. Policy numbers are shown only alongside their insurer.
                if (cp.autotransporte.aseguraMedAmbiente != "") t += "Nombre Aseguradora Medio Ambiente=" + cp.autotransporte.aseguraMedAmbiente
                        + " Poliza Medio Ambiente=" + cp.autotransporte.polizaMedAmbiente + lf;
                if (cp.autotransporte.aseguraCarga != "") t = t + "Nombre Aseguradora Carga=" + cp.autotransporte.aseguraCarga + " Poliza Carga=" + cp.autotransporte.polizaCarga + lf;
                // remolques is counted without a null check, so a null trailer list throws here.
                if (cp.autotransporte.remolques.Count > 0)
                {
                    t += "Remolques:" + lf;
                    foreach (porte20.Remolque r in cp.autotransporte.remolques)
                    {
                        t = t + "subTipo=" + r.subTipoRem + "   placa=" + r.placa + lf;
                    }
                }
            }

            // The maritime block is one long run with no lf at its end. A following aereo or
            // ferroviario header therefore starts on this same line.
            if (cp.transporteMaritimo != null)
            {
                t = t + "Transporte Maritimo " + lf + "TipoEmbarcacion= " + cp.transporteMaritimo.tipoEmbarcacion + " Matricula= " + cp.transporteMaritimo.matricula + " NumeroOMI= " + cp.transporteMaritimo.numeroOMI +
                    " NacionalidadEmbarc= " + cp.transporteMaritimo.nacionalidadEmbarc + " NacionalidadEmbarc= " + cp.transporteMaritimo.nacionalidadEmbarc +
                    " UnidadesDeArqBruto=" + cp.transporteMaritimo.unidadesDeArqBruto.ToString() + " TipoCarga " + cp.transporteMaritimo.tipoCarga
                    + " NumCertITC= " + cp.transporteMaritimo.numCertITC + " NombreAgenteNaviero= " + cp.transporteMaritimo.nombreAgenteNaviero +
                    " NumAutorizacionNaviero= " + cp.transporteMaritimo.numAutorizacionNaviero;
                if (cp.transporteMaritimo.permSCT != "") t = t + " PermSCT= " + cp.transporteMaritimo.permSCT;
                if (cp.transporteMaritimo.numPermisoSCT != "") t = t + " NumPermisoSCT= " + cp.transporteMaritimo.numPermisoSCT;
                if (cp.transporteMaritimo.nombreAseg != "") t = t + " NombreAseg= " + cp.transporteMaritimo.nombreAseg;
                if (cp.transporteMaritimo.numPolizaSeguro != "") t = t + " NumPolizaSeguro= " + cp.transporteMaritimo.numPolizaSeguro;
                if (cp.transporteMaritimo.anioEmbarcacion != 0) t = t + " AnioEmbarcacion= " + cp.transporteMaritimo.anioEmbarcacion.ToString();
                if (cp.transporteMaritimo.lineaNaviera != "") t = t + " Linea Naviera= " + cp.transporteMaritimo.lineaNaviera;
                if (cp.transporteMaritimo.nombreEmbarc != "") t = t + " NombreEmbarc= " + cp.transporteMaritimo.nombreEmbarc;
                if (cp.transporteMaritimo.nacionalidadEmbarc != "") t = t + " NacionalidadEmbarc= " + cp.transporteMaritimo.nacionalidadEmbarc;
                if (cp.transporteMaritimo.nombreAseg != "") t = t + " NombreAseg= " + cp.transporteMaritimo.nombreAseg;
                if (cp.transporteMaritimo.eslora != 0) t = t + " Eslora= " + cp.transporteMaritimo.eslora.ToString();
                if (cp.transporteMaritimo.manga != 0) t = t + " Manga= " + cp.transporteMaritimo.manga.ToString();
                if (cp.transporteMaritimo.calado != 0) t = t + " Calado= " + cp.transporteMaritimo.calado.ToString();
                if (cp.transporteMaritimo.numViaje != "") t = t + " NumViaje= " + cp.transporteMaritimo.numViaje;
                // Containers are appended to the same run, one after another with no line breaks.
                // A null contenedor list is skipped.
                if (cp.transporteMaritimo.contenedor != null)
                {
                    foreach (porte20.ContenedorM cm in cp.transporteMaritimo.contenedor)
                    {
                        t = t + " MatriculaContenedor= " + cm.matriculaContenedor + " TipoContenedor= " + cm.tipoContenedor;
                        if (cm.numPrecinto != "") t = t + " NumPrecinto=" + cm.numPrecinto;
                    }
                }
            }

            // Like the maritime block, this run ends without lf. The optional fields repeat some
            // names already written above, such as CodigoTransportista.
            if (cp.transporteAereo != null)
            {
                t = t + "Transporte Aereo" + lf + " PermSCT=" + cp.transporteAereo.permSCT + " NumPermisoSCT= " + cp.transporteAereo.numPermisoSCT +
                    " MatriculaAeronave= " + cp.transporteAereo.matriculaAeronave + " NumeroGuia= " + cp.transporteAereo.numeroGuia +
                    " CodigoTransportista= " + cp.transporteAereo.codigoTransportista;
                if (cp.transporteAereo.nombreAseg != "") t = t + " NombreAseg= " + cp.transporteAereo.nombreAseg;
                if (cp.transporteAereo.numPolizaSeguro != "") t = t + " NumPolizaSeguro= " + cp.transporteAereo.numPolizaSeguro;
                if (cp.transporteAereo.lugarContrato != "") t = t + " LugarContrato= " + cp.transporteAereo.lugarContrato;
                if (cp.transporteAereo.codigoTransportista != "") t = t + " CodigoTransportista= " + cp.transporteAereo.codigoTransportista;
                if (cp.transporteAereo.rFCEmbarcador != "") t = t + " RFCEmbarcador= " + cp.transporteAereo.rFCEmbarcador;
                if (cp.transporteAereo.numRegIdTribEmbarc != "") t = t + " NumRegIdTribEmbarc= " + cp.transporteAereo.numRegIdTribEmbarc;
                if (cp.transporteAereo.residenciaFiscalEmbarc != "") t = t + " ResidenciaFiscalEmbarc= " + cp.transporteAereo.residenciaFiscalEmbarc;
                if (cp.transporteAereo.nombreEmbarcador != "") t = t + " NombreEmbarcador= " + cp.transporteAereo.nombreEmbarcador;
            }

            // Rights-of-way and rail cars each get their own lf-terminated line. Both lists are
            // skipped when null.
            if (cp.transporteFerroviario != null)
            {
                t = t + "Transporte Ferroviario" + lf + " TipoDeServicio= " + cp.transporteFerroviario.tipoDeServicio + " Tipo Trafico=" + cp.transporteFerroviario.tipoDeTrafico;
                if (cp.transporteFerroviario.nombreAseg != "") t = t + " NombreAseg= " + cp.transporteFerroviario.nombreAseg;
                if (cp.transporteFerroviario.numPolizaSeguro != "") t = t + " NumPolizaSeguro= " + cp.transporteFerroviario.numPolizaSeguro;
                if (cp.transporteFerroviario.concesionario != "") t = t + " Concesionario= " + cp.transporteFerroviario.concesionario;
                if (cp.transporteFerroviario.derechosDePaso != null)
                {
                    foreach (porte20.DerechosDePaso d in cp.transporteFerroviario.derechosDePaso)
                    {
                        t = t + " TipoDerechoDePaso= " + d.tipoDerechoDePaso + " KilometrajePagado= " + d.kilometrajePagado.ToString() + lf;
                    }
                }
                if (cp.transporteFerroviario.carro != null)
                {
                    foreach (porte20.Carro car in cp.transporteFerroviario.carro)
                    {
                        t = t + " TipoCarro= " + car.tipoCarro + " MatriculaCarro= " + car.matriculaCarro + " GuiaCarro= " + car.guiaCarro +
                            " ToneladasNetasCarro= " + car.toneladasNetasCarro.ToString() + lf;
                    }
                }
            }

            tiposfiguras = cp.tiposFigura;
            // The "Figuras Transporte" heading is written even when the list is empty.
            t = t + lf + "Figuras Transporte" + lf;
            if (cp.tiposFigura.Count > 0)
            {
                foreach (porte20.TiposFigura ti in cp.tiposFigura)
                {
                    // The figure code picks the heading and field order: "01" prints Operador with
                    // its licence, "04" Notificado, "02" Propietario, and "03" Arrendador. A code
                    // matching none of these prints no heading or fields, but its partes and
                    // address below are still printed.
                    if (ti.tipoFigura == "01")
                    {
                        t += "Operador" + lf;
                        // The figure's fields end without lf. The next output, whether a parte, an
                        // address or the next figure's heading, begins on this same line.
                        t += "Tipo Figura=" + ti.tipoFigura + " Numero Licencia=" + ti.numLicencia;
                        if (ti.rfcFigura != "") t += " Rfc=" + ti.rfcFigura;
                        if (ti.numRegIdTribFigura != "") t += "Tax Id =" + ti.numRegIdTribFigura;
                        if (ti.nombreFigura != "") t += "Nombre =" + ti.nombreFigura;
                        if (ti.residenciaFiscalFigura != "") t += " Residencia Fiscal=" + ti.residenciaFiscalFigura;
                    }
                    if (ti.tipoFigura == "04")
                    {
                        t += "Notificado" + lf;
                        t += "Tipo Figura=" + ti.tipoFigura;
                        if (ti.rfcFigura != "") t += " Rfc=" + ti.rfcFigura;
                        if (ti.numRegIdTribFigura != "") t += " Tax Id=" + ti.numRegIdTribFigura;
                        if (ti.nombreFigura != "") t += " Nombre=" + ti.nombreFigura;
                        if (ti.residenciaFiscalFigura != "") t += " Residencia Fiscal=" + ti.residenciaFiscalFigura;
                    }

                    if (ti.tipoFigura == "02")
                    {
                        t += "Propietario" + lf;
                        t += "Tipo Figura=" + ti.tipoFigura;
                        if (ti.rfcFigura != "") t += " Rfc=" + ti.rfcFigura;
                        if (ti.nombreFigura != "") t += " Nombre=" + ti.nombreFigura;
                        if (ti.numLicencia != "") t += "  Numero=" + ti.numLicencia;
                        if (ti.numRegIdTribFigura != "") t += " Tax Id=" + ti.numRegIdTribFigura;
                        if (ti.residenciaFiscalFigura != "") t += " Residencia Fiscal=" + ti.residenciaFiscalFigura;
                    }
                    if (ti.tipoFigura == "03")
                    {
                        t += "Arrendador" + lf;
                        t += "Tipo Figura=" + ti.tipoFigura;
                        if (ti.rfcFigura != "") t += " Rfc=" + ti.rfcFigura;
                        if (ti.nombreFigura != "") t += " Nombre=" + ti.nombreFigura;
                        if (ti.numLicencia != "") t += " Numero=" + ti.numLicencia;
                        if (ti.numRegIdTribFigura != "") t += "Tax Id=" + ti.numRegIdTribFigura;
                        if (ti.residenciaFiscalFigura != "") t += " Residencia Fiscal=" + ti.residenciaFiscalFigura;
                    }

                    // Each transport part begins with lf, so the parts start on new lines after
                    // the figure's field run.
                    if (ti.partes.Count > 0)
                    {
                        foreach (porte20.PartesTransporte pa in ti.partes)
                        {
                            t += lf + "Parte Transporte= " + pa.parteTransporte;
                        }
                    }

                    // The figure's address is placed on its own line through domTxt, after any
                    // parts.
                    if(ti.domicilio != null)
                        t += lf + "Domicilio " + domTxt(ti.domicilio) + lf;
                }
            }

            return t;
        }

        /// <summary>
        /// Formats an address as one line: calle, numeroExterior, an optional "int" part, then
        /// colonia, localidad, municipio, "cp" code, estado and pais. For example, calle "Juarez",
        /// exterior "10", empty interior and colonia "Centro" start "Juarez 10 Centro, ...". d1
        /// must not be null; both callers check for that before calling.
        /// </summary>
        private static string domTxt(porte20.CpDomicilio d1)
        {
            string d2 = "";

            d2 = d1.calle + " " + d1.numeroExterior + " ";
            // The "int" segment is left out when numeroInterior is "". Its trailing space keeps
            // the colonia separate from the segment.
            if (d1.numeroInterior != "") d2 += "int " + d1.numeroInterior + " ";
            d2 = d2 + d1.colonia + ", " + d1.localidad + " " + d1.municipio + " cp " + d1.codigoPostal + " " +
                d1.estado + " " + d1.pais;

            return d2;
        }

        /// <summary>
        /// Builds a self-closing cartaporte20:Domicilio element ending in "\n". NumeroInterior,
        /// Colonia and Localidad are left out when empty. Calle, NumeroExterior, Municipio, Estado,
        /// CodigoPostal and Pais are always written, even if empty. A null address gives "", so
        /// callers can append the result without their own check.
        /// </summary>
        private static string domXml(porte20.CpDomicilio dom)
        {
            if (dom == null)
            {
                return "";
            }

            StringBuilder sb = new StringBuilder();
            sb.Append("<cartaporte20:Domicilio Calle=\"" + dom.calle + "\" ");
            sb.Append(" NumeroExterior=\"" + dom.numeroExterior + "\" ");
            if (dom.numeroInterior != "")
            {
                sb.Append(" NumeroInterior=\"" + dom.numeroInterior + "\" ");
            }

            if (dom.colonia != "")
            {
                sb.Append(" Colonia=\"" + dom.colonia + "\" ");
            }
            if (dom.localidad != "")
            {
                sb.Append(" Localidad=\"" + dom.localidad + "\" ");
            }

            sb.Append(" Municipio=\"" + dom.municipio + "\" ");
            sb.Append(" Estado=\"" + dom.estado + "\" ");
            sb.Append(" CodigoPostal=\"" + dom.codigoPostal + "\" ");
            sb.Append(" Pais=\"" + dom.pais + "\" ");
            sb.Append(" />\n");

            return sb.ToString();
        }

        /// <summary>
        /// Produces an XML fragment rooted at cartaporte20:CartaPorte, with no XML declaration. The
        /// cartaporte20 prefix gets no xmlns declaration here, so the fragment only parses inside a
        /// parent element that binds it. Values are inserted between quotes as stored. Numbers use
        /// decimal/int ToString(), which follows the current culture's format.
        /// </summary>
        public static string genXML(porte20.CP20 cp)
        {
            List<porte20.Mercancia> mm;
            porte20.Autotransporte auto;
            List<porte20.TiposFigura> tiposfiguras;


            if (cp == null)
            {
                return "";
            }

            StringBuilder sb = new StringBuilder();

            // A zero total distance is replaced by 0.01 in the caller's object itself, before it
            // is written. A later creaTxt on the same cp will print 0.01.
            if (cp.totalDistRec == 0) cp.totalDistRec = 0.01M;
            sb.Append("<cartaporte20:CartaPorte Version=\"2.0\"  TranspInternac=\"" + cp.transpInternac +
                "\" TotalDistRec=\"" + cp.totalDistRec.ToString() + "\"");
            // The entry/exit attributes depend on transpInternac not being exactly "No". creaTxt
            // instead tests whether those values are non-empty.
            if (cp.transpInternac != "No")
                sb.Append(" EntradaSalidaMerc=\"" + cp.entradaSalidaMerc +
                    "\"  ViaEntradaSalida=\"" + cp.viaEntradaSalida + "\" PaisOrigenDestino=\"" + cp.paisOrigenDestino + "\"");
            sb.Append(" >\n");

            sb.Append("<cartaporte20:Ubicaciones>\n");
            foreach (porte20.Ubicacion ubi in cp.ubicaciones)
            {

                // Only an exact "Destino" gets DistanciaRecorrida. creaTxt uses Contains, so a
                // value like "Origen/Destino" is treated differently by the two methods.
                if (ubi.tipoUbicacion == "Destino")
                {
                    sb.Append("<cartaporte20:Ubicacion TipoUbicacion=\"" + ubi.tipoUbicacion + "\" DistanciaRecorrida=\"" + ubi.distanciaRecorrida.ToString() + "\" ");
                }
                else
                {
                    sb.Append("<cartaporte20:Ubicacion TipoUbicacion=\"" + ubi.tipoUbicacion + "\" ");
                }
                if (ubi.tipoEstacion != "") sb.Append(" TipoEstacion=\"" + ubi.tipoEstacion + "\" ");
                if (ubi.iDUbicacion != "") sb.Append(" IDUbicacion=\"" + ubi.iDUbicacion + "\" ");
                if (ubi.nombreRemitenteDestinatario != "") sb.Append(" NombreRemitenteDestinatario=\"" + ubi.nombreRemitenteDestinatario + "\" ");
                if (ubi.rfcRemitenteDestinatario != "") sb.Append(" RFCRemitenteDestinatario=\"" + ubi.rfcRemitenteDestinatario + "\" ");
                if (ubi.numRegIdTrib != "") sb.Append(" NumRegIdTrib=\"" + ubi.numRegIdTrib + "\" ");
                if (ubi.residenciaFiscal != "") sb.Append(" ResidenciaFiscal=\"" + ubi.residenciaFiscal + "\" ");
                // FechaHoraSalidaLlegada is always written, formatted by the same
                // lib_r.R.fecha_xml helper as the text output.
                sb.Append(" FechaHoraSalidaLlegada=\"" + lib_r.R.fecha_xml(ubi.fechaHoraSalidaLlegada) + "\" ");
                sb.Append(" >\n");
                // The address, when present, is the only child element of the location. Otherwise
                // the element is opened and closed with nothing inside.
                if (ubi.domicilio != null) sb.Append(domXml(ubi.domicilio));
                sb.Append("</cartaporte20:Ubicacion>\n");
            }
            sb.Append("</cartaporte20:Ubicaciones>\n"); 
            
            mm = cp.mercancias;
            sb.Append("<cartaporte20:Mercancias ");
            // PesoBrutoTotal, NumTotalMercancias and UnidadPeso are always written, with
            // UnidadPeso written even when empty. The two optional totals below are added only
            // when greater than zero.
            sb.Append(" PesoBrutoTotal=\"" + cp.pesoBrutoTotal.ToString() + "\" NumTotalMercancias=\"" + cp.numTotalMercancias.ToString() + 
                "\" UnidadPeso=\"" + cp.unidadPeso + "\" ");
            if (cp.pesoNetoTotal > 0) sb.Append(" PesoNetoTotal=\"" + cp.pesoNetoTotal.ToString() + "\" ");
            if(cp.cargoPorTasacion > 0) sb.Append(" CargoPorTasacion=\"" + cp.cargoPorTasacion.ToString() + "\" ");
            sb.Append(" >\n");
            foreach (porte20.Mercancia m in mm)
            {
                // Each attribute is skipped when its text is "" or its number is not positive. For
                // example, Cantidad 0 and PesoEnKg 0 both vanish from the element.
                sb.Append("<cartaporte20:Mercancia ");
                if (m.bienesTransp != "") sb.Append(" BienesTransp=\"" + m.bienesTransp + "\" ");
                if (m.claveSTCC != "") sb.Append(" ClaveSTCC=\"" + m.claveSTCC + "\" ");
                if (m.descripcion != "") sb.Append(" Descripcion=\"" + m.descripcion + "\" ");
                if (m.cantidad > 0) sb.Append(" Cantidad=\"" + m.cantidad.ToString() + "\" ");
                if (m.claveUnidad != "") sb.Append(" ClaveUnidad=\"" + m.claveUnidad + "\" ");
                if (m.unidad != "") sb.Append(" Unidad=\"" + m.unidad + "\" ");
                if (m.dimensiones != null) sb.Append(" Dimensiones=\"" + m.dimensiones + "\" ");
                if (m.pesoEnKg > 0) sb.Append(" PesoEnKg=\"" + m.pesoEnKg.ToString() + "\" ");
                if (m.valorMercancia > 0) sb.Append(" ValorMercancia=\"" + m.valorMercancia.ToString() + "\" ");
                if (m.moneda != "") sb.Append(" Moneda=\"" + m.moneda + "\" ");
                if (m.materialPeligroso != "") sb.Append(" MaterialPeligroso=\"" + m.materialPeligroso + "\" ");
                if(m.cveMaterialPeligroso != "") sb.Append(" CveMaterialPeligroso=\"" + m.cveMaterialPeligroso + "\" ");
                if (m.embalaje != "") sb.Append(" Embalaje=\"" + m.embalaje + "\" ");
                if (m.descripEmbalaje != "") sb.Append(" DescripEmbalaje=\"" + m.descripEmbalaje + "\" ");
                if (m.fraccionArancelaria != "") sb.Append(" FraccionArancelaria=\"" + m.fraccionArancelaria + "\" ");
                // A null uUIDComercioExt passes this test. Concatenating null adds nothing, so it
                // is written as UUIDComercioExt="".
                if (m.uUIDComercioExt != "") sb.Append(" UUIDComercioExt=\"" + m.uUIDComercioExt + "\" ");
                sb.Append(" >\n");

                // Each customs entry becomes its own self-closing Pedimentos element.
                if (m.pedimentos.Count > 0)
                {
                    foreach (string ped in m.pedimentos)
                    {
                        sb.Append("<cartaporte20:Pedimentos ");
                        sb.Append(" Pedimento=\"" + ped + "\"");
                        sb.Append(" />\n");
                    }
                }

                if (m.guias.Count > 0)
                {
                    foreach (porte20.Guias guia in m.guias)
                    {
                        sb.Append("<cartaporte20:GuiasIdentificacion ");
                        sb.Append(" NumeroGuiaIdentificacion=\"" + guia.numeroGuiaIdentificacion + 
                            "\" DescripGuiaIdentificacion=\"" + guia.descripGuiaIdentificacion + 
                            "\" PesoGuiaIdentificacion=\"" + guia.pesoGuiaIdentificacion.ToString() + "\"");
                        sb.Append(" />\n");
                    }
                }


                // The condition holds for any existing list. The loop just writes one self-closing
                // CantidadTransporta element per entry, and a null list throws on Count.
                if (m.cantTransporta.Count >= 0)
                {
                    foreach (porte20.CantTransporta ct in m.cantTransporta)
                    {
                        sb.Append("<cartaporte20:CantidadTransporta ");
                        if (ct.cvesTransporte != "") sb.Append(" CvesTransporte=\"" + ct.cvesTransporte + "\" ");
                        if (ct.cantidad > 0) sb.Append(" Cantidad=\"" + ct.cantidad.ToString() + "\" ");
                        if (ct.iDOrigen != "") sb.Append(" IDOrigen=\"" + ct.iDOrigen + "\" ");
                        if (ct.iDDestino != "") sb.Append(" IDDestino=\"" + ct.iDDestino + "\" ");
                        sb.Append(" />\n");
                    }
                }
                sb.Append("</cartaporte20:Mercancia>\n");
            }
            
            // cp.autotransporte is dereferenced directly, so a CP20 without it throws
            // NullReferenceException here. The Mercancias element is still open at this point.
            auto = cp.autotransporte;
            sb.Append("<cartaporte20:Autotransporte ");
            if(auto.permSCT != "") sb.Append(" PermSCT=\"" + auto.permSCT + "\" ");
            if (auto.numPermisoSCT != "") sb.Append(" NumPermisoSCT=\"" + auto.numPermisoSCT + "\" ");
            sb.Append(" >\n");

            porte20.Autotransporte idVehiculo = cp.autotransporte;
            sb.Append("<cartaporte20:IdentificacionVehicular ");
            if (idVehiculo.configVehicular != "") sb.Append(" ConfigVehicular=\"" + idVehiculo.configVehicular + "\" ");
            if (idVehiculo.placaVM != "") sb.Append(" PlacaVM=\"" + idVehiculo.placaVM + "\" ");
            if (idVehiculo.anioModeloVM > 0) sb.Append(" AnioModeloVM=\"" + idVehiculo.anioModeloVM.ToString() + "\" ");
            sb.Append("/>\n");

            porte20.Autotransporte seguros = cp.autotransporte;
            sb.Append("<cartaporte20:Seguros ");
            sb.Append(" AseguraRespCivil=\"" + seguros.aseguraRespCivil + "\" PolizaRespCivil=\"" + seguros.polizaRespCivil + "\"");
            if (seguros.aseguraMedAmbiente != "")
                sb.Append(" AseguraMedAmbiente=\"" + seguros.aseguraMedAmbiente + "\" PolizaMedAmbiente=\"" + seguros.polizaMedAmbiente + "\"");
            // Only the cargo insurer name is written here. polizaCarga, which creaTxt prints, is
            // not emitted.
            if (seguros.aseguraCarga != "")
                sb.Append(" AseguraCarga=\"" + seguros.aseguraCarga + "\"");
            sb.Append("/>\n");

            // The Remolques wrapper appears only when there is at least one trailer. A null
            // remolques list throws on Count.
            if (auto.remolques.Count > 0)
            {
                sb.Append("<cartaporte20:Remolques>\n");
                foreach (porte20.Remolque r in auto.remolques)
                {
                    sb.Append("<cartaporte20:Remolque SubTipoRem=\"" + r.subTipoRem + "\" Placa=\"" + r.placa + "\" />\n");
                }
                sb.Append("</cartaporte20:Remolques>\n");
            }

            tiposfiguras = cp.tiposFigura;

            // Autotransporte is closed first and Mercancias after it, so in the output the
            // trucking element is nested inside Mercancias.
            sb.Append("</cartaporte20:Autotransporte>\n");

            sb.Append("</cartaporte20:Mercancias>\n");

            
            sb.Append("<cartaporte20:FiguraTransporte>\n");
            // One TiposFigura opening tag is written, and each figure's attributes are appended to
            // it, each run ending with " >". With one figure, such as TipoFigura "01" plus its
            // name and licence, this gives a single complete element that the closing tag after
            // the loop matches.
            sb.Append("<cartaporte20:TiposFigura ");
            foreach (porte20.TiposFigura ti in tiposfiguras)
            {
                sb.Append(" TipoFigura=\"" + ti.tipoFigura + "\" ");
                if (ti.nombreFigura != "") sb.Append(" NombreFigura=\"" + ti.nombreFigura + "\" ");
                if (ti.rfcFigura != "") sb.Append(" RFCFigura=\"" + ti.rfcFigura + "\" ");
                // The tax ID and residence are written under the attribute names
                // NumRegIdTribOperador and ResidenciaFiscalOperador whatever the figure type.
                if (ti.numRegIdTribFigura != "") sb.Append(" NumRegIdTribOperador=\"" + ti.numRegIdTribFigura + "\" ");
                if (ti.residenciaFiscalFigura != "") sb.Append(" ResidenciaFiscalOperador=\"" + ti.residenciaFiscalFigura + "\" ");
                if (ti.numLicencia != "") sb.Append(" NumLicencia=\"" + ti.numLicencia + "\" ");
                sb.Append(" >\n");
            }
            sb.Append("</cartaporte20:TiposFigura>\n");
            sb.Append("</cartaporte20:FiguraTransporte>\n");

            // The root element is closed last, after FiguraTransporte.
            sb.Append("</cartaporte20:CartaPorte>\n");

            return sb.ToString();
        }


    }
}
