/*
 * Validates a comprobante of payment type and, if it passes, copies its single Pagos 2.0 node into
 * a Pago20 object tree. complementoPago20 first runs a fixed chain of header and concept checks
 * against the already-parsed eComprobante40 and the raw CFDI node, returning the first failing
 * error code as text. It then checks the version and the schema text in buf, reads Totales, and
 * walks each Pago with its DoctoRelacionado entries, their ImpuestosDR and the optional
 * ImpuestosP, adding each to cp. An empty return string means success; any other string is the
 * error, and cp may already hold a partial tree.
 */
using System;
using System.Linq;
using System.Xml;
using lib_r;
using static sellaTimbra40.Clases.lib_ef40;
using static sellaTimbra40.Clases.pago20;
using lib_q;

namespace sellaTimbra40.Clases
{
    public class Pago20Xml
    {
        /// <summary>
        /// buf is the raw XML text and is only searched for the schema string; nodo_cfdi is used
        /// only for attribute presence checks, c supplies the parsed header and concepts, and nsmgr
        /// must map the pago20 prefix or every SelectNodes below finds nothing. cp is null when a
        /// header check fails, otherwise it is the tree built so far, even on a later error.
        /// </summary>
        public static string complementoPago20(string buf, XmlNode nodo_cfdi,
            XmlNodeList listaZ, XmlNamespaceManager nsmgr, eComprobante40 c,
            Boolean es_prueba , out Pago20 cp)
        {

            // cp must be assigned before any return because it is an out parameter; leaving it
            // null here marks the header-check failures as the cases where nothing was parsed.
            cp = null;
            // The else-if chain stops at the first failing rule, so only one code comes back; for
            // example a comprobante with tipo "I" and moneda "MXN" returns CRP20101 alone, and the
            // Moneda rule is never reached.
            if (listaZ.Count<=0)
            {
                return "CRP20999 Lista Pagos20 vacia";
            }
            else if (listaZ.Count > 1)
            {
                return "CRP20999 Solo puede venir un solo complemento de Pago por CFDI";
            }
            else if (c.tipo != "P")
            {
                return "CRP20101 El valor del campo TipoDeComprobante debe ser \"P\"";
            }
            else if (c.exportacion != "01")
            {
                return "CRP20102 El valor del campo Exportacion debe ser \"01\" ";
            }
            else if (c.subtotal != 0)
            {
                return "CRP20103 El valor del campo SubTotal debe ser cero \"0\".";
            }
            else if (c.moneda != "XXX")
            {
                return "CRP20104 El valor del campo Moneda debe ser \"XXX\".";
            }
            else if (nodo_cfdi.Attributes["FormaPago"] != null)
            {
                return "CRP20105 El campo FormaPago no se debe registrar en el CFDI.";
            }
            else if (nodo_cfdi.Attributes["MetodoPago"] != null)
            {
                return "CRP20106 El campo MetodoPago no se debe registrar en el CFDI.";
            }
            else if (nodo_cfdi.Attributes["CondicionesDePago"] != null)
            {
                return "CRP20107 El campo CondicionesDePago no se debe registrar en el CFDI.";
            }
            else if (nodo_cfdi.Attributes["Descuento"] != null)
            {
                return "CRP20108 El campo Descuento no se debe registrar en el CFDI.";
            }
            else if (nodo_cfdi.Attributes["TipoCambio"] != null)
            {
                return "CRP20109 El campo TipoCambio no se debe registrar en el CFDI.";
            }
            else if (c.total != 0)
            {
                return "CRP20110 El valor del campo Total debe ser cero \"0\".";
            }
            else if (c.receptor_usoCFDI != "CP01")
            {
                return "CRP20999 El valor del campo UsoCFDI debe ser \"CP01\".";
            }
            else if (c.impuestos.Count > 0)
            {
                return "CRP20123 No se debe registrar el apartado de Impuestos en el CFDI.";
            }
            else if (c.conceptos.Count != 1)
            {
                return "CRP20111 Solo debe existir un Concepto en el CFDI.";
            }
            else if (c.conceptos[0].impu.Count != 0)
            {
                return "CRP20112 No se deben registrar apartados dentro de Conceptos";
            }
            else if (c.conceptos[0].pedimento != "")
            {
                return "CRP20112 No se deben registrar apartados dentro de Conceptos";
            }
            else if (c.conceptos[0].predial != "")
            {
                return "CRP20112 No se deben registrar apartados dentro de Conceptos";
            }
            else if (c.conceptos[0].claveProdServ != "84111506")
            {
                return "CRP20113 El valor del campo ClaveProdServ debe ser \"84111506\".";
            }
            else if (c.conceptos[0].noIdentificacion != "")
            {
                return "CRP20114 El campo NoIdentificacion no se debe registrar en el CFDI.";
            }
            else if (c.conceptos[0].cantidad != 1)
            {
                return "CRP20115 El valor del campo Cantidad debe ser \"1\".";
            }
            else if (c.conceptos[0].claveUnidad != "ACT")
            {
                return "CRP20116 El valor del campo ClaveUnidad debe ser \"ACT\".";
            }
            else if (c.conceptos[0].unidad != "")
            {
                return "CRP20117 El campo Unidad no se debe registrar en el CFDI.";
            }
            else if (c.conceptos[0].descripcion != "Pago")
            {
                return "CRP20118 El valor del campo Descripcion debe ser \"Pago\".";
            }
            else if (c.conceptos[0].valorUnitario != 0)
            {
                return "CRP20119 El valor del campo ValorUnitario debe ser cero \"0\".";
            }
            else if (c.conceptos[0].importe != 0)
            {
                return "CRP20120 El valor del campo Importe debe ser cero \"0\".";
            }
            else if (c.conceptos[0].descuento != 0)
            {
                return "CRP20121 El campo Descuento no se debe registrar en el CFDI.";
            }
            else if (c.conceptos[0].objetoImp != "01")
            {
                return "CRP20122 El valor del campo ObjetoImp debe ser \"01\".";
            }

            // paso is written only into the message of the catch block below.
            string paso = "1";
            try
            {
                XmlNodeList nPagos = null;
                XmlNodeList nDR = null;
                // cp is created before the remaining checks, so each later error return leaves it
                // non-null and partially filled.
                cp = new Pago20();

                // para pago 2.0 solo puede haber 1 nodo
                XmlNode z = listaZ[0];
                // Count was already checked to be 1, so this guards only against a null entry in
                // the list.
                if (z == null)
                {
                    return "CRP20999 No hay 1er nodo de Pagos20";
                }


                //***********************************************************
                //encabezado del complemtno de pago
                string pVersion = R.xml4("Version", z);
                if (pVersion != "2.0")
                {
                    return "CRP20999 Version Pago no es 2.0";
                }


                // This is a plain substring search on the whole document text, not a check of the
                // namespace bound to the node, so the schema string appearing anywhere in buf
                // passes.
                if (!buf.Contains("http://www.sat.gob.mx/sitio_internet/cfd/Pagos/Pagos20.xsd"))
                {
                    return "CRP20999 Namespace invalido para Pagos 2.0";
                }


                // Totales is required; without it the method returns before any Pago is read,
                // leaving cp with default totals and no pagos. Each of its ten values is then read
                // the same way, through R.xml4 and then Q.tod, into cp.tot1.
                XmlNode pTotales = z.SelectSingleNode("./pago20:Totales", nsmgr);
                if (pTotales == null)
                {
                    return "CRP20999 no hay nodo Totales";
                }


                //******************
                // en pagos hay totales
                cp.tot1.TotalRetencionesIVA = Q.tod(R.xml4("TotalRetencionesIVA", pTotales));
                cp.tot1.TotalRetencionesISR = Q.tod(R.xml4("TotalRetencionesISR", pTotales));
                cp.tot1.TotalRetencionesIEPS = Q.tod(R.xml4("TotalRetencionesIEPS", pTotales));

                cp.tot1.TotalTrasladosBaseIVA16 = Q.tod(R.xml4("TotalTrasladosBaseIVA16", pTotales));
                cp.tot1.TotalTrasladosImpuestoIVA16 = Q.tod(R.xml4("TotalTrasladosImpuestoIVA16", pTotales));

                cp.tot1.TotalTrasladosBaseIVA8 = Q.tod(R.xml4("TotalTrasladosBaseIVA8", pTotales));
                cp.tot1.TotalTrasladosImpuestoIVA8 = Q.tod(R.xml4("TotalTrasladosImpuestoIVA8", pTotales));

                cp.tot1.TotalTrasladosBaseIVA0 = Q.tod(R.xml4("TotalTrasladosBaseIVA0", pTotales));
                cp.tot1.TotalTrasladosImpuestoIVA0 = Q.tod(R.xml4("TotalTrasladosImpuestoIVA0", pTotales));

                cp.tot1.TotalTrasladosBaseIVAExento = Q.tod(R.xml4("TotalTrasladosBaseIVAExento", pTotales));

                cp.tot1.MontoTotalPagos = Q.tod(R.xml4("MontoTotalPagos", pTotales));
               



                //**************************************************
                //nodo pagos .atributos y colecciones son la misma
                nPagos = z.SelectNodes("./pago20:Pago", nsmgr);
                // Each Pago is added to cp.pagos before its own checks run, so if one of them
                // fails the returned tree still contains that Pago, with no related documents
                // attached yet.
                foreach (XmlNode nPago in nPagos)
                {
                    Pago p = new Pago();
                    p.FechaPago = R.str_dt2(R.xml4("FechaPago", nPago));
                    p.FormaDePagoP = R.xml4("FormaDePagoP", nPago);
                    p.MonedaP = R.xml4("MonedaP", nPago);
                    p.TipoCambioP = Q.tod(R.xml4("TipoCambioP", nPago));
                    p.Monto = Q.tod(R.xml4("Monto", nPago));

                    p.NumOperacion = R.xml4("NumOperacion", nPago);
                    p.RfcEmisorCtaOrd = R.xml4("RfcEmisorCtaOrd", nPago);
                    p.NomBancoOrdExt = R.xml4("NomBancoOrdExt", nPago);
                    p.CtaOrdenante = R.xml4("CtaOrdenante", nPago);
                    p.RfcEmisorCtaBen = R.xml4("RfcEmisorCtaBen", nPago);
                    p.CtaBeneficiario = R.xml4("CtaBeneficiario", nPago);
                    p.TipoCadPago = R.xml4("TipoCadPago", nPago);
                    p.CertPago = R.xml4("CertPago", nPago);
                    p.CadPago = R.xml4("CadPago", nPago);
                    p.SelloPago = R.xml4("SelloPago", nPago);
                    cp.pagos.Add(p);

                    // Only when TipoCadPago comes back as an empty string are the three
                    // chain-of-payment attributes forbidden, checked in the order CertPago,
                    // CadPago, SelloPago; a Pago with both CertPago and SelloPago returns
                    // CRP20230. When TipoCadPago has any value these attributes are not checked
                    // here.
                    if (p.TipoCadPago == "")
                    {
                        if (nPago.Attributes["CertPago"] != null)
                        {
                           return "CRP20230 El campo CertPago no se debe registrar.";
                        }

                        if (nPago.Attributes["CadPago"] != null)
                        {
                            return "CRP20232 El campo CadPago no se debe registrar.";
                        }

                        if (nPago.Attributes["SelloPago"] != null)
                        {
                            return "CRP20234 El campo SelloPago no se debe registrar.";
                        }
                    }

                    // re. documentos relacionados
			        nDR=nPago.SelectNodes( "./pago20:DoctoRelacionado",nsmgr);
			        // Every Pago must carry at least one DoctoRelacionado; one without any ends
			        // the whole method with an error even when earlier Pagos were valid.
			        if( nDR == null || nDR.Count <= 0 )
        			{
                        return "CRP20999 No hay Documento Relacionados";
        			}

                    XmlNodeList nImpuestosDR;


			        // Set anew for every document from whether it has an ImpuestosDR element at
			        // all, because that element's child lists may be empty, and that combination
			        // is what the check after the loops rejects.
			        Boolean hayImpuestosDR=false;
				    foreach (XmlNode rDR in nDR)
					{
        				DocRelacionados pDocRel = new DocRelacionados();
					    pDocRel.IdDocumento = R.xml4("IdDocumento", rDR);
					    pDocRel.Serie = R.xml4("Serie", rDR);
					    pDocRel.Folio = R.xml4("Folio", rDR);
					    pDocRel.MonedaDR = R.xml4("MonedaDR", rDR);
        				pDocRel.EquivalenciaDR = Q.tod(R.xml4("EquivalenciaDR", rDR));
					    pDocRel.NumParcialidad = Q.toi(R.xml4("NumParcialidad", rDR));
					    pDocRel.ImpSaldoAnt = Q.tod(R.xml4("ImpSaldoAnt", rDR));
					    pDocRel.ImpPagado = Q.tod(R.xml4("ImpPagado", rDR));
					    pDocRel.ImpSaldoInsoluto = Q.tod(R.xml4("ImpSaldoInsoluto", rDR));

			            pDocRel.ObjetoImpDR = R.xml4("ObjetoImpDR", rDR);

                            // preocesa Impuestos en DR
                            hayImpuestosDR = rDR.SelectSingleNode("./pago20:ImpuestosDR", nsmgr) != null;
        				    // Retentions and transfers go into the same impRel list, told apart by
        				    // tipo "R" or "T", retentions first; an ImpuestosDR with one
        				    // RetencionDR and two TrasladoDR gives three entries: R, T, T.
        				    XmlNodeList nRet = rDR.SelectNodes( "./pago20:ImpuestosDR/pago20:RetencionesDR/pago20:RetencionDR", nsmgr );
        				    foreach (XmlNode rR in nRet)
    						{
        						ImpuRel pImpuRel = new ImpuRel();
						        pImpuRel.tipo = "R";
                                pImpuRel.BaseDR=Q.tod(R.xml4("BaseDR",rR));
						        pImpuRel.ImpuestoDR = R.xml4("ImpuestoDR",rR);
						        pImpuRel.TipoFactorDR =R.xml4("TipoFactorDR",rR);
						        pImpuRel.TasaOCuotaDR =R.xml4("TasaOCuotaDR",rR);
                                pImpuRel.ImporteDR=Q.tod(R.xml4("ImporteDR",rR));
        					    pDocRel.impRel.Add( pImpuRel );
			                }

		                    nImpuestosDR = rDR.SelectNodes( "./pago20:ImpuestosDR/pago20:TrasladosDR/pago20:TrasladoDR", nsmgr );
        				    foreach (XmlNode nTraslado in nImpuestosDR)
					        {
        						ImpuRel pImpuRel = new ImpuRel();
                                pImpuRel.tipo="T";
						        pImpuRel.BaseDR=Q.tod(R.xml4("BaseDR",nTraslado));
						        pImpuRel.ImpuestoDR = R.xml4("ImpuestoDR",nTraslado);
						        pImpuRel.TipoFactorDR=R.xml4("TipoFactorDR",nTraslado);
						        pImpuRel.TasaOCuotaDR=R.xml4("TasaOCuotaDR",nTraslado);
						        pImpuRel.ImporteDR=Q.tod(R.xml4("ImporteDR",nTraslado));
        					    pDocRel.impRel.Add( pImpuRel );
			                }
        			        // The document is added to p.dr before the ImpuestosDR rule runs, so
        			        // on that error it is already part of the returned tree.
        			        p.dr.Add(pDocRel);
			            // si hay etiqueta de ImpuestosDR en documento relacionado, debe haber Retenciones Traslados
					    if( hayImpuestosDR )
						{
        			        // An ImpuestosDR element with no RetencionDR and no TrasladoDR inside
        			        // fails here and stops all further parsing.
        			        if (pDocRel.impRel.Count <= 0)
                            {
                                return "CRP202048 En caso de utilizar el nodo Impuestos en un documento relacionado, se deben incluir impuestos  de traslados y/o retenciones.";
                            }
                        }
                    }
                    //*******************************
                    // impuestos en pago
                    // Retenciones
                    XmlNode iP = nPago.SelectSingleNode( "./pago20:ImpuestosP",nsmgr);
		            // ImpuestosP is optional per Pago; when absent, continue moves on to the next
		            // Pago, and nothing is skipped since this is the last block of the loop body.
		            if( iP == null )
						continue;
		            // Retentions keep only the tax and amount, while transfers below also keep
		            // base, factor type and rate, matching the fields of ImpuPagoRet and
		            // ImpuPagoTras.
		            XmlNodeList iRet = iP.SelectNodes("./pago20:RetencionesP/pago20:RetencionP", nsmgr );
                    foreach (XmlNode r in iRet)
        			{
				        ImpuPagoRet pImpuRet = new ImpuPagoRet();
        			    pImpuRet.ImpuestoP = R.xml4("ImpuestoP", r);
				        pImpuRet.ImporteP = Q.tod(R.xml4("ImporteP", r));
		                p.impuPret.Add(pImpuRet);
			        }
                    XmlNodeList iTra = iP.SelectNodes("./pago20:TrasladosP/pago20:TrasladoP", nsmgr );
                    foreach (XmlNode nTraslado in iTra)
				    {
				        ImpuPagoTras pImpuTras = new ImpuPagoTras();
				        pImpuTras.BaseP = Q.tod(R.xml4("BaseP", nTraslado));
				        pImpuTras.ImpuestoP = R.xml4("ImpuestoP", nTraslado);
				        pImpuTras.TipoFactorP = R.xml4("TipoFactorP", nTraslado);
				        pImpuTras.TasaOCuotaP = R.xml4("TasaOCuotaP", nTraslado);
				        pImpuTras.ImporteP = Q.tod(R.xml4("ImporteP", nTraslado));
		                p.impuPtras.Add(pImpuTras);
			        }
                }
            }
            catch (Exception ex)
            {
                // Any exception during parsing becomes a text error starting with ERR 555 and
                // carrying the full exception text, so it reaches the caller the same way as a
                // rule failure, as a non-empty return; the empty string returned after this block
                // is the only success result.
                return "ERR 555 paso=" + paso + "   " + ex.ToString();
            }


            // ok el pago2.0 viene con sus pagos
            return "";
        }
    }
}
