/*
 * Reads a CartaPorte 2.0 complement node into a porte20.CP20 object, checks a few rules along the
 * way, and reports the first problem as text. leeXml works in a fixed order: the version and
 * international-transport attributes, then Ubicaciones, then Mercancias with its goods, then the
 * transport nodes found under Mercancias, and last the optional FiguraTransporte. Every attribute
 * is read through xml5, and every Domicilio goes through getDomicilio, which fills the address and
 * applies length and emptiness checks. An empty return string means success; any other string is
 * the error, and a failure inside xml5 arrives as an exception that leeXml turns into an
 * internal-error message.
 */
using System;

using System.Xml;



namespace sellaTimbra40.Clases
{
    /// <summary>
    /// Holds only static members, so callers use leeXml and xml5 without creating an instance.
    /// </summary>
    public class porte20Xml
    {
        /// <summary>
        /// Fills cp from n1, the CartaPorte element, and returns "" when every check passes. nsmgr
        /// must map the cartaporte20 prefix, because every XPath below uses it. cp is created as
        /// soon as the version check passes, so a non-empty return can leave cp partly filled;
        /// callers must test the returned string rather than whether cp is null.
        /// </summary>
        public static string leeXml( string buf,  XmlNode n1 , XmlNamespaceManager nsmgr , out porte20.CP20 cp ) 
        {
            // cp stays null for the early returns that come before it is created: a missing n1, a
            // missing nsmgr, or a wrong version.
            cp = null;
            
            // Both guards run before the try, so they return plain CP999 messages instead of the
            // internal-error form built in the catch.
            if( n1 == null )         return "CP999 no viene N1 de complemento" ;
            if( nsmgr == null )      return "CP999 no viene nsmgr de complemento" ;     
            string fecha_string = "" ;
            // paso records which section is being parsed, from "1" to "9", so the catch can report
            // it. For example, a failure while reading Mercancias returns "ERR interno  paso=4
            // err ...".
            string paso = "1";
            // There is one flag per transport node found under Mercancias. After step 8, at least
            // one of them must be true or the read fails with "NO hay algun nodo con
            // TipoTransporte".
            bool hayTransp_autotranspote = false;
            bool hayTransp_maritimo      = false;
            bool hayTransp_aereo         = false;
            bool hayTransp_ferro         = false;
            try
            {
                // xml5 returns "" for a missing Version and the empty-value sentinel for
                // Version="", so both of those fail this test, as does any value other than "2.0".
                if( xml5("Version", n1) != "2.0" ) return "CP115 version CartaPorte no es 2.0"  ;

                // From here on cp is non-null, even if a later step returns an error.
                cp = new porte20.CP20();
                paso = "2";
                cp.transpInternac          = xml5("TranspInternac", n1 );
                cp.entradaSalidaMerc       = xml5("EntradaSalidaMerc", n1 );
                cp.viaEntradaSalida        = xml5("ViaEntradaSalida", n1 );
                cp.paisOrigenDestino       = xml5("PaisOrigenDestino", n1 );
                cp.totalDistRec            = lib_q.Q.tod( xml5("TotalDistRec" , n1 ) );

                //    CP114 si TranspInternac = Sí  
                if( cp.transpInternac == "Sí")
                {   //    EntradaSalidaMerc ViaEntradaSalida deben tener datos
                    // xml5 turns an empty attribute into its sentinel, so this test only catches
                    // attributes that are missing; EntradaSalidaMerc="" gets past it.
                    if( cp.entradaSalidaMerc == "" || cp.viaEntradaSalida == "" ) return "CP114 Se debe registrar información en el atributo \"EntradaSalidaMerc\" y \"ViaEntradaSalida\".";
                }
                else   //    Un  CP117 No se debe registrar información en el atributo "EntradaSalidaMerc", "ViaEntradaSalida" ni "PaisOrigenDestino" 
                {
                    // Presence is tested on the raw attributes rather than through xml5. Even an
                    // attribute with an empty value therefore triggers CP117 whenever
                    // TranspInternac is anything other than "Sí".
                    if( n1.Attributes["EntradaSalidaMerc"] != null || 
                        n1.Attributes["ViaEntradaSalida"]  != null ||
                        n1.Attributes["PaisOrigenDestino"] != null ) return "CP117 No se debe registrar información en el atributo \"EntradaSalidaMerc\", \"ViaEntradaSalida\" ni \"PaisOrigenDestino\" .";
                }
                //-------------------------------------------------------------------------------------------
                //-------------------------------------------------------------------------------------------           
                paso = "3";
                // Ubicacion elements are only searched for inside the Ubicaciones wrapper. If
                // there are none, the loop adds no location and raises no error.
                XmlNodeList lstNodo = n1.SelectNodes("./cartaporte20:Ubicaciones/cartaporte20:Ubicacion",  nsmgr);
                foreach( XmlNode n in lstNodo )
                {
                    // Each location is built completely and added to cp.ubicaciones only after its
                    // date and address pass.
                    porte20.Ubicacion u1   = new porte20.Ubicacion();
                    //--------------------------------------------------
                    u1.tipoUbicacion           = xml5("TipoUbicacion",n);
                    u1.iDUbicacion             = xml5("IDUbicacion",n);
                    u1.rfcRemitenteDestinatario= xml5("RFCRemitenteDestinatario",n);
                    u1.nombreRemitenteDestinatario= xml5("NombreRemitenteDestinatario",n);
                    u1.numRegIdTrib            = xml5("NumRegIdTrib",n);
                    u1.residenciaFiscal        = xml5("ResidenciaFiscal",n);
                    u1.numEstacion             = xml5("NumEstacion",n);
                    u1.nombreEstacion          = xml5("NombreEstacion",n);
                    u1.navegacionTrafico       = xml5("NavegacionTrafico",n);
                    // fecha_string is also reused below as a scratch holder for getDomicilio's
                    // error text.
                    fecha_string               = xml5("FechaHoraSalidaLlegada", n);

                    // DateTime.TryParse uses the current culture. Both a missing attribute ("")
                    // and the empty-value sentinel fail to parse, so every location must carry a
                    // parseable date or the whole read stops here.
                    if( !DateTime.TryParse( fecha_string , out u1.fechaHoraSalidaLlegada ) ) return "CP999 FechaHoraSalidaLlegada invalida: " + fecha_string ;
                  
                    u1.tipoEstacion            = xml5("TipoEstacion",n);
                    u1.distanciaRecorrida      = lib_q.Q.tod( xml5("DistanciaRecorrida", n)  );
                    //--------------------------------
                    XmlNode nDom = n.SelectSingleNode("./cartaporte20:Domicilio", nsmgr);
                    // The address is optional for a location. When it is present, any getDomicilio
                    // error is returned as is and the location is not added.
                    if (nDom != null)
                    {
                        // Passing the field by ref lets getDomicilio create the address object
                        // when the field is still null.
                        fecha_string = getDomicilio(nDom, ref u1.domicilio);
                        if (fecha_string != "") return fecha_string;
                    }
                    //--------------------------------
                    cp.ubicaciones.Add(u1);
                }
                //-------------------------------------------------------------------------------------------
                //-------------------------------------------------------------------------------------------
                paso         = "4";
                // Mercancias is required. The transport nodes in steps 5 to 8 are also looked up
                // inside this node, not under n1.
                XmlNode nMerc = n1.SelectSingleNode("./cartaporte20:Mercancias", nsmgr);
                if (nMerc == null) return "CP999 no viene nodo Mercancias";

                // These totals come from the Mercancias attributes themselves, not from summing
                // the Mercancia children.
                cp.pesoBrutoTotal = lib_q.Q.tod(xml5("PesoBrutoTotal" , nMerc)   );          
                cp.unidadPeso     = xml5("UnidadPeso", nMerc);
                cp.pesoNetoTotal  =  lib_q.Q.tod( xml5("PesoNetoTotal", nMerc)   );
                cp.numTotalMercancias = lib_q.Q.toi( xml5("NumTotalMercancias", nMerc)  );
                cp.cargoPorTasacion = lib_q.Q.tod( xml5("CargoPorTasacion", nMerc)  );

                // Each Mercancia becomes one entry in cp.mercancias. Its pedimentos, guides,
                // CantidadTransporta rows and optional detail are attached before it is added.
                XmlNodeList lstMerc = nMerc.SelectNodes("./cartaporte20:Mercancia", nsmgr);
                foreach( XmlNode n in lstMerc )
                {
                    porte20.Mercancia merc = new porte20.Mercancia();
                    
                    merc.bienesTransp =  xml5("BienesTransp",n);
                    merc.claveSTCC     = xml5("ClaveSTCC",n);
                    merc.descripcion   = xml5("Descripcion",n);
                    merc.cantidad      =  lib_q.Q.tod( xml5("Cantidad",n)  ); 
                    merc.claveUnidad   = xml5("ClaveUnidad",n);
                    merc.unidad        = xml5("Unidad",n);
                    merc.dimensiones   = xml5("Dimensiones",n);
                    merc.materialPeligroso = xml5("MaterialPeligroso",n);
                    merc.cveMaterialPeligroso = xml5("CveMaterialPeligroso",n);
                    merc.embalaje      = xml5("Embalaje",n);
                    merc.descripEmbalaje = xml5("DescripEmbalaje",n);
                    merc.pesoEnKg      =  lib_q.Q.tod( xml5("PesoEnKg",n)  ); 
                    merc.valorMercancia = lib_q.Q.tod( xml5("ValorMercancia",n)  );
                    merc.moneda        = xml5("Moneda",n);
                    merc.fraccionArancelaria =  xml5("FraccionArancelaria",n) ;
                    merc.uUIDComercioExt     = xml5("UUIDComercioExt",n);
                    //--------------------   
                    XmlNodeList lstPedim = n.SelectNodes("./cartaporte20:Pedimentos", nsmgr);
                    // Every Pedimentos element adds one trimmed string, so an element without a
                    // Pedimento attribute still adds an empty entry.
                    foreach( XmlNode nPed in lstPedim )
                    {
                        string pedim1 = xml5("Pedimento",nPed).Trim();
                        merc.pedimentos.Add( pedim1 );
                    }
                    //------------------
                    XmlNodeList lstGuias = n.SelectNodes("./cartaporte20:GuiasIdentificacion", nsmgr);
                    foreach( XmlNode nGuia in lstGuias)
                    {
                        // Each GuiasIdentificacion element becomes its own Guias entry, kept in
                        // document order.
                        porte20.Guias guia = new porte20.Guias();

                        guia.numeroGuiaIdentificacion = xml5("NumeroGuiaIdentificacion" , nGuia);
                        guia.descripGuiaIdentificacion= xml5("DescripGuiaIdentificacion", nGuia);
                        guia.pesoGuiaIdentificacion   = lib_q.Q.tod( xml5("PesoGuiaIdentificacion", nGuia) );

                        merc.guias.Add( guia );
                    }
                    //-----------------------
                    XmlNodeList lstCantTransp = n.SelectNodes("./cartaporte20:CantidadTransporta", nsmgr);
                    foreach( XmlNode nCant in lstCantTransp)
                    {
                        // CantidadTransporta rows keep IDOrigen and IDDestino as plain text; they
                        // are not matched against the locations read in step 3.
                        porte20.CantTransporta cantTransp = new porte20.CantTransporta();

                        cantTransp.cvesTransporte  = xml5("CvesTransporte", nCant);
                        cantTransp.cantidad       = lib_q.Q.tod( xml5("Cantidad", nCant) );
                        cantTransp.iDOrigen         = xml5("IDOrigen", nCant);
                        cantTransp.iDDestino        = xml5("IDDestino", nCant);
                        merc.cantTransporta.Add(cantTransp);
                    }
                    //-----------------------
                    XmlNode nDet = n.SelectSingleNode("./cartaporte20:DetalleMercancia", nsmgr);
                    // DetalleMercancia is optional. Without it, the detail fields keep whatever
                    // values porte20.Mercancia starts with.
                    if( nDet != null )
                    {
                        merc.unidadPeso = xml5("UnidadPeso",nDet);
                        merc.pesoBruto = lib_q.Q.tod( xml5("PesoBruto",nDet));
                        merc.pesoNeto  = lib_q.Q.tod( xml5("PesoNeto",nDet));
                        merc.pesoTara  = lib_q.Q.tod( xml5("PesoTara",nDet) );
                        merc.numPiezas = lib_q.Q.toi( xml5("NumPiezas",nDet)   );
                    }
                    //------------------------------
                    cp.mercancias.Add( merc );

                }
                //-------------------------------------------------------------------------------------------
                //-------------------------------------------------------------------------------------------
                paso = "5";
                // Autotransporte is optional, but once it is present it needs a Seguros child or
                // the read fails.
                XmlNode nAutot = nMerc.SelectSingleNode("./cartaporte20:Autotransporte", nsmgr);
                if (nAutot != null)
                {
                    cp.autotransporte = new porte20.Autotransporte();

                    cp.autotransporte.permSCT      = xml5("PermSCT"    , nAutot );
                    cp.autotransporte.numPermisoSCT= xml5("NumPermisoSCT", nAutot );

                    // IdentificacionVehicular is not checked for null. If it is missing, xml5
                    // fails on the null node and throws XMLExcepCP20, and the catch returns an
                    // internal error with paso=5.
                    XmlNode nIdentVehi = nAutot.SelectSingleNode("./cartaporte20:IdentificacionVehicular", nsmgr);
                    cp.autotransporte.configVehicular = xml5("ConfigVehicular",nIdentVehi );
                    cp.autotransporte.placaVM         = xml5("PlacaVM", nIdentVehi);
                    cp.autotransporte.anioModeloVM    = lib_q.Q.toi( xml5("AnioModeloVM",nIdentVehi ));

                    XmlNode nSeg = nAutot.SelectSingleNode("./cartaporte20:Seguros", nsmgr );
                    if (nSeg == null) return "CP999 no viene Nodo Seguros en Autotransporte";

                    cp.autotransporte.aseguraRespCivil   = xml5("AseguraRespCivil",nSeg);
                    cp.autotransporte.polizaRespCivil    = xml5("PolizaRespCivil",nSeg);

                    cp.autotransporte.aseguraMedAmbiente = xml5("AseguraMedAmbiente", nSeg);
                    cp.autotransporte.polizaMedAmbiente  = xml5("PolizaMedAmbiente",nSeg);

                    cp.autotransporte.aseguraCarga       = xml5("AseguraCarga",nSeg );
                    cp.autotransporte.polizaCarga        = xml5("PolizaCarga",nSeg);
                    cp.autotransporte.primaSeguro        = lib_q.Q.tod( xml5("PrimaSeguro", nSeg) );

                    // The trailer list is cleared before filling, so it holds only the Remolque
                    // elements of this node.
                    cp.autotransporte.remolques.Clear();
                    // Remolque elements are read only through the Remolques wrapper, and each one
                    // contributes its SubTipoRem and Placa.
                    XmlNodeList lstRem = nAutot.SelectNodes("./cartaporte20:Remolques/cartaporte20:Remolque",nsmgr);
                    foreach( XmlNode n in lstRem)
                    {
                        porte20.Remolque rem = new porte20.Remolque();

                        rem.subTipoRem = xml5("SubTipoRem",n);
                        rem.placa      = xml5("Placa",n);
                        
                        cp.autotransporte.remolques.Add(rem);
                    }
                    hayTransp_autotranspote = true ;        
                }
                //-------------------------------------------------------------------------------------------
                //-------------------------------------------------------------------------------------------
                paso = "6";
                // The transport nodes are independent of each other: several can be present, and
                // each one found is read and flagged.
                XmlNode nMarit = nMerc.SelectSingleNode("./cartaporte20:TransporteMaritimo", nsmgr );
                if (nMarit != null)
                {
                    cp.transporteMaritimo                  = new porte20.TransporteMaritimo();

                    cp.transporteMaritimo.permSCT          = xml5("PermSCT" , nMarit);
                    cp.transporteMaritimo.numPermisoSCT    = xml5("NumPermisoSCT" , nMarit);
                    cp.transporteMaritimo.nombreAseg       = xml5("NombreAseg" , nMarit);
                    cp.transporteMaritimo.numPolizaSeguro  = xml5("NumPolizaSeguro" , nMarit);
                    cp.transporteMaritimo.tipoEmbarcacion  = xml5("TipoEmbarcacion" , nMarit);
                    cp.transporteMaritimo.matricula        = xml5("Matricula" , nMarit);
                    cp.transporteMaritimo.numeroOMI        = xml5("NumeroOMI" , nMarit);
                    cp.transporteMaritimo.anioEmbarcacion  = lib_q.Q.toi( xml5("AnioEmbarcacion", nMarit )   );

                    cp.transporteMaritimo.nombreEmbarc     = xml5("NombreEmbarc" , nMarit);
                    cp.transporteMaritimo.nacionalidadEmbarc = xml5("NacionalidadEmbarc" , nMarit);
                    cp.transporteMaritimo.unidadesDeArqBruto = lib_q.Q.tod( xml5("UnidadesDeArqBruto", nMarit) ) ;
                    cp.transporteMaritimo.tipoCarga          = xml5("TipoCarga" , nMarit);
                    cp.transporteMaritimo.numCertITC         = xml5("NumCertITC" , nMarit);
                    cp.transporteMaritimo.eslora             = lib_q.Q.tod( xml5("Eslora", nMarit) );
                    cp.transporteMaritimo.manga              = lib_q.Q.tod( xml5("Manga" , nMarit) );
                    cp.transporteMaritimo.calado             = lib_q.Q.tod( xml5("Calado", nMarit) );
                    cp.transporteMaritimo.lineaNaviera       = xml5("LineaNaviera" , nMarit);

                    cp.transporteMaritimo.nombreAgenteNaviero = xml5("NombreAgenteNaviero" , nMarit);
                    cp.transporteMaritimo.numAutorizacionNaviero = xml5("NumAutorizacionNaviero" , nMarit);
                    cp.transporteMaritimo.numViaje           = xml5("NumViaje" , nMarit);
                    cp.transporteMaritimo.numConocEmbarc     = xml5("NumConocEmbarc" , nMarit);

                    // Maritime containers are direct Contenedor children of TransporteMaritimo;
                    // each one adds one ContenedorM.
                    XmlNodeList lstContenM = nMarit.SelectNodes("./cartaporte20:Contenedor" , nsmgr);
                    foreach( XmlNode n in lstContenM)
                    {
                        porte20.ContenedorM contenM = new porte20.ContenedorM();
      
                        contenM.matriculaContenedor  = xml5("MatriculaContenedor" , n);
                        contenM.tipoContenedor       = xml5("TipoContenedor" , n);
                        contenM.numPrecinto          = xml5("NumPrecinto" , n);

                        cp.transporteMaritimo.contenedor.Add(contenM);
                    }
                    hayTransp_maritimo = true;
                }
                //-------------------------------------------------------------------------------------------
                //-------------------------------------------------------------------------------------------
                paso = "7";
                XmlNode nAereo = nMerc.SelectSingleNode("./cartaporte20:TransporteAereo", nsmgr);
                if (nAereo != null)
                {
                    // Air transport has no child lists; all of its data comes from attributes on
                    // this single node.
                    cp.transporteAereo                    = new porte20.TransporteAereo();

                    cp.transporteAereo.permSCT            = xml5("PermSCT" , nAereo);
                    cp.transporteAereo.numPermisoSCT      = xml5("NumPermisoSCT" , nAereo);
                    cp.transporteAereo.matriculaAeronave  = xml5("MatriculaAeronave" , nAereo);
                    cp.transporteAereo.nombreAseg         = xml5("NombreAseg" , nAereo);
                    cp.transporteAereo.numPolizaSeguro    = xml5("NumPolizaSeguro" , nAereo);
                    cp.transporteAereo.numeroGuia         = xml5("NumeroGuia" , nAereo);
                    cp.transporteAereo.lugarContrato      = xml5("LugarContrato" , nAereo);
                    cp.transporteAereo.codigoTransportista= xml5("CodigoTransportista" , nAereo);

                    cp.transporteAereo.rFCEmbarcador      = xml5("RFCEmbarcador" , nAereo);
                    cp.transporteAereo.numRegIdTribEmbarc = xml5("NumRegIdTribEmbarc" , nAereo);
                    cp.transporteAereo.residenciaFiscalEmbarc = xml5("ResidenciaFiscalEmbarc" , nAereo);
                    cp.transporteAereo.nombreEmbarcador   = xml5("NombreEmbarcador" , nAereo);

                    hayTransp_aereo = true;
                }
                //-------------------------------------------------------------------------------------------
                //-------------------------------------------------------------------------------------------
                paso = "8";
                XmlNode nFerro = nMerc.SelectSingleNode("./cartaporte20:TransporteFerroviario",nsmgr);
                if (nFerro != null)
                {
                    cp.transporteFerroviario = new porte20.TransporteFerroviario();

                    cp.transporteFerroviario.tipoDeServicio = xml5("TipoDeServicio",nFerro);
                    cp.transporteFerroviario.nombreAseg     = xml5("NombreAseg",nFerro);
                    cp.transporteFerroviario.numPolizaSeguro= xml5("NumPolizaSeguro",nFerro);
                    cp.transporteFerroviario.concesionario  = xml5("Concesionario",nFerro);
                    cp.transporteFerroviario.tipoDeTrafico  = xml5("TipoDeTrafico",nFerro);

                    // Each DerechosDePaso element adds one entry with its type and paid
                    // kilometres.
                    XmlNodeList lstDeP = nFerro.SelectNodes("./cartaporte20:DerechosDePaso", nsmgr);
                    foreach( XmlNode n in lstDeP)
                    {
                        porte20.DerechosDePaso deP = new porte20.DerechosDePaso();

                        deP.tipoDerechoDePaso = xml5("TipoDerechoDePaso", n);
                        deP.kilometrajePagado = lib_q.Q.tod( xml5("KilometrajePagado",n) );

                        cp.transporteFerroviario.derechosDePaso.Add(deP);
                    }
                    
                    XmlNodeList lstCarro = nFerro.SelectNodes ("./cartaporte20:Carro" , nsmgr );
                    // Each Carro carries its own Contenedor list, which is filled before the car
                    // is added to the railway data.
                    foreach( XmlNode n in lstCarro)
                    {
                        porte20.Carro carro = new porte20.Carro();

                        carro.tipoCarro       = xml5("TipoCarro", n);
                        carro.matriculaCarro  = xml5("MatriculaCarro", n);
                        carro.guiaCarro       = xml5("GuiaCarro",n);
                        carro.toneladasNetasCarro = lib_q.Q.tod( xml5("ToneladasNetasCarro",n) );

                        XmlNodeList lstContF = n.SelectNodes("./cartaporte20:Contenedor",nsmgr);
                        foreach( XmlNode nCont in lstContF)
                        {
                            porte20.ContenedorF cont = new porte20.ContenedorF();
                            
                            cont.tipoContenedor     = xml5("TipoContenedor", nCont);
                            cont.pesoContenedorVacio= lib_q.Q.tod( xml5("PesoContenedorVacio", nCont) );
                            cont.pesoNetoMercancia  = lib_q.Q.tod( xml5("PesoNetoMercancia", nCont) );
                            //------------------------------------------------
                            carro.contenedor.Add(cont);
                        }

                        cp.transporteFerroviario.carro.Add(carro);
                    }
                    hayTransp_ferro      = true;
                }
                //--------
                if( !hayTransp_autotranspote &&
                    !hayTransp_maritimo      &&
                    !hayTransp_aereo         &&
                    !hayTransp_ferro ) return "CP999 NO hay algun nodo con TipoTransporte";

                //-------------------------------------------------------------------------------------------
                //-------------------------------------------------------------------------------------------
                paso = "9";
                // FiguraTransporte is read from n1, not from Mercancias, and may be absent. In
                // that case the method returns "" and cp.tiposFigura holds nothing from this
                // document.
                XmlNode nFigTransp = n1.SelectSingleNode("./cartaporte20:FiguraTransporte",nsmgr);                
                if( nFigTransp == null )  { /*  opcional  */ }
                else
                {
                    // Each TiposFigura element adds one figure, then its optional address and its
                    // PartesTransporte rows are read.
                    XmlNodeList ltFigu = nFigTransp.SelectNodes("./cartaporte20:TiposFigura", nsmgr);
                    foreach( XmlNode  n in ltFigu )
                    {
                        porte20.TiposFigura fig = new porte20.TiposFigura();

                        fig.tipoFigura              = xml5("TipoFigura",n);
                        fig.rfcFigura               = xml5("RFCFigura",n);
                        fig.numLicencia             = xml5("NumLicencia",n);
                        fig.nombreFigura            = xml5("NombreFigura",n);
                        fig.numRegIdTribFigura      = xml5("NumRegIdTribFigura",n);
                        fig.residenciaFiscalFigura  = xml5("ResidenciaFiscalFigura",n);

                        cp.tiposFigura.Add( fig );

                        // A figure's address goes through the same getDomicilio checks as a
                        // location's, and the first error ends the whole read.
                        XmlNode nDom = n.SelectSingleNode("./cartaporte20:Domicilio", nsmgr);
                        if (nDom != null)
                        {
                            fecha_string = getDomicilio(nDom, ref fig.domicilio);
                            if (fecha_string != "") return fecha_string;
                        }

                        XmlNodeList ltPartes = n.SelectNodes("./cartaporte20:PartesTransporte", nsmgr);
                        foreach( XmlNode nParte in ltPartes )
                        {
                            porte20.PartesTransporte parte = new porte20.PartesTransporte();

                            parte.parteTransporte =  xml5("ParteTransporte" , nParte);
                            fig.partes.Add(parte);
                        }
                    }
                }
                // Reaching this line means every required node was found and no check failed.
                return "";
            }
            catch( Exception ex )
            {
                // Any exception, including XMLExcepCP20 raised by xml5, becomes a returned message
                // carrying paso and the exception text, e.g. "ERR interno  paso=5  err @@ERR@@
                // ...".
                return "ERR interno  paso=" + paso + "  err " + ex.Message;
            }
        }
        
        /// <summary>
        /// Fills dom1 from a Domicilio element and returns "" or the text of the first failed
        /// check. Checks run in a fixed order, lengths first and then required values, so a
        /// 101-character Calle with no Pais returns the calle error.
        /// </summary>
        private static string getDomicilio( XmlNode nDom , ref porte20.CpDomicilio dom1 )
        {
            if( nDom == null ) return "No hay Nodo Domicilio";

            // When the caller passes a null field, a new address object is created and written
            // back through ref.
            if( dom1 == null )  dom1 = new porte20.CpDomicilio();

            dom1.calle              = xml5("Calle" , nDom);
            dom1.numeroExterior     = xml5("NumeroExterior" , nDom);
            dom1.numeroInterior     = xml5("NumeroInterior" , nDom);
            dom1.colonia            = xml5("Colonia" , nDom);
            dom1.localidad          = xml5("Localidad" , nDom);

            dom1.referencia         = xml5("Referencia" , nDom);
            dom1.municipio          = xml5("Municipio" , nDom);
            dom1.estado             = xml5("Estado" , nDom);
            dom1.pais               = xml5("Pais" , nDom);
            dom1.codigoPostal       = xml5("CodigoPostal" , nDom);

            // Lengths are measured on the xml5 result, so an empty attribute counts as the
            // 11-character sentinel and a missing one as 0. The "vacio" tests below only catch
            // missing attributes. The pais value, sentinel included, is passed to
            // lib_domicilio.DOM.valida_pais, and any non-empty answer from it counts as invalid.
            if (dom1.calle.Length > 100)                    return "CP999 calle mas de 100 caracaters";
            else if( dom1.codigoPostal.Length > 12 )        return "CP999 Codigo postal mas de 12 caracteres";
            else if (dom1.colonia.Length > 120)             return "CP999 colonia mas de 120 caracaters";
            else if (dom1.localidad.Length > 120)           return "CP999  localidad mas de 120 caracaters";
            else if (dom1.municipio.Length > 120)           return "CP999  municipio mas de 120 caracaters";
            else if (dom1.pais == "")                       return "CP999 pais vacio";
            else if (lib_domicilio.DOM.valida_pais(dom1.pais) != "") return "CP999 pais " + dom1.pais + " invalido";
            else if (dom1.estado == "")                     return "CP999 Estado vacio";
            else if (dom1.codigoPostal == "")               return "CP999 Codigo Postal vacio";

            // All checks passed, and dom1 now holds the ten address fields.
            return "";
        }

        public static string xml5(string nodo1, System.Xml.XmlNode concepto)
        {
            // A null concepto, or any exception raised while reading or decoding, ends up in the
            // catch.
            try
            {
                if (concepto.Attributes[nodo1] == null) return "";  //  devuelve blanko si es opcional
                string s1 = concepto.Attributes[nodo1].Value;
                s1 = lib_r.R.xml_decode(s1);
                if (s1 == "") s1 = "@@@VACIO@@@";       // si tiene  ej .  Descrip=""    y es obligatorio   le pongo valor xxVACIO para forzar cancelacion por valor incorrecto
                return s1;
            }
            catch (System.Exception ex)
            {
                // The original exception is replaced rather than wrapped. Callers see its message
                // after the "@@ERR@@" prefix, but not its type or stack.
                string excep_str = ("@@ERR@@ " + ex.Message);
                throw new XMLExcepCP20(excep_str);
            }
        }

        /// <summary>
        /// This is the exception type thrown by xml5; it carries only a message.
        /// </summary>
        public class XMLExcepCP20: Exception
        {
            public XMLExcepCP20(string s1) : base(s1)
            {  }
        }
    }
}
