/*
 * Turns a set of SAT fiscal complement objects into plain-text dumps, and supplies the XML
 * namespace strings that each complement needs. Each txt overload takes one complement or a list
 * of them. It returns an empty string when there is nothing to show; otherwise it appends labelled
 * fields in a fixed order, separating fields on one line with three spaces and ending each line
 * with lf. Every getNS overload follows one contract: the selector "NS" yields an xmlns
 * declaration, and any other selector yields a space-led pair of namespace URI and schema
 * location. All methods are static and keep no state, so call order does not matter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using lib_q;

namespace sellaTimbra40.Clases
{
    public partial class lib_complemento
    {


        public partial class CC
        {

            #region txt

            /// <summary>
            /// Renders the fuel-consumption complement as a title line, a line with account,
            /// subtotal and total, a block per concepto, and a closing empty line. A null argument
            /// returns "", so a missing complement adds nothing when results are concatenated.
            /// </summary>
            public static string txt(ConsumoDeCombustible cdc)
            {
                if (cdc == null) return "";
                string s = "";

                s += "Complemento de Consumo de Combustible" + lf;
                s += "NumeroDeCuenta= " + cdc.numeroDeCuenta + "   ";
                s += "SubTotal= " + cdc.subTotal.ToString() + "   ";
                s += "Total= " + cdc.total.ToString() + lf;

                // Each concepto yields four fixed lines: identifier and date, RFC with station and
                // fuel, quantity with folio, and unit value with amount. Up to two tax lines
                // follow.
                foreach (ConsumoDeCombustibleConcepto c in cdc.conceptos)
                {
                    s += "Concepto Identificador= " + c.identificador + "   ";
                    // Timestamps in this file use the date-time picture passed to Q.editf.
                    // Customs, order and lot dates use the date-only picture instead.
                    s += "Fecha= " + Q.editf(c.fecha, "aaaa-mm-dd hh:mm:ss") + lf;
                    s += "Rfc= " + c.rfc + "   ";
                    s += "ClaveEstacion= " + c.claveEstacion + "   ";
                    s += "NombreCombustible= " + c.nombreCombustible + lf;
                    s += "Cantidad= " + c.cantidad.ToString() + "   ";
                    s += "FolioOperacion= " + c.folioOperacion + lf;
                    s += "ValorUnitario= " + c.valorUnitario.ToString() + "   ";
                    s += "Importe= " + c.importe.ToString() + lf;
                    // A tax line is written only for a strictly positive amount, so a concepto
                    // with iva_importe 0 shows no IVA rate either. Both tax lines reuse the label
                    // Importe; only the rate field names the tax.
                    if (c.iva_importe > 0)
                    {
                        s += "IVA Tasa= " + c.iva_tasa.ToString() + "   ";
                        s += "Importe= " + c.iva_importe.ToString() + lf;
                    }
                    // IEPS is tested separately from IVA, so a concepto can show no tax line, one
                    // of them, or both.
                    if (c.ieps_importe > 0)
                    {
                        s += "IEPS Tasa= " + c.ieps_tasa.ToString() + "   ";
                        s += "Importe= " + c.ieps_importe.ToString() + lf;
                    }
                }
                // The trailing empty line separates this complement from any text appended after
                // it.
                s += lf;
                return s;
            }

            /// <summary>
            /// Renders the vehicle renewal complement as a title, the decree type, and one block
            /// per element of veh. With an empty veh the output is just the two header lines. Each
            /// block ends in its own empty line, so none is added after the loop.
            /// </summary>
            public static string txt(RenovacionVehiculos renova)
            {
                if (renova == null) return "";
                string s = "";

                s += "Complemento de Renovacion y Sustitucion de Vehiculos" + lf;
                s += "TipoDeDecreto= " + renova.TipoDeDecreto + lf;

                foreach (RenovacionVehiculos2 r in renova.veh)
                {
                    s += "VehEnaj= " + r.VehEnaj + lf;
                    s += "NumFolAvisoint= " + r.NumFolAvisoint + lf;
                    s += "PrecioVehUsado= " + r.PrecioVehUsado.ToString() + lf;
                    s += "TipoVeh= " + r.TipoVeh + lf;
                    s += "Marca= " + r.Marca + lf;
                    s += "TipooClase= " + r.TipooClase + lf;
                    s += "Año= " + r.Anio + lf;
                    s += "Modelo= " + r.Modelo + lf;
                    s += "NIV= " + r.NIV + lf;
                    s += "NumSerie= " + r.NumSerie + lf;
                    s += "NumPlacas= " + r.NumPlacas + lf;
                    s += "NumMotor= " + r.NumMotor + lf;
                    s += "NumFolTarjCir= " + r.NumFolTarjCir + lf;
                    s += "NumPedIm= " + r.NumPedIm + lf;
                    s += "Aduana= " + r.Aduana + lf;
                    // This regularisation date is the only date in the block and uses the full
                    // date-time picture.
                    s += "FechaRegulVeh= " + Q.editf(r.FechaRegulVeh, "aaaa-mm-dd hh:mm:ss") + lf;
                    s += "Foliofiscal= " + r.Foliofiscal + lf;
                    // The new-vehicle section reads the nvo_ fields of the same element, not a
                    // separate object. It shows only year, model, plates and lessor RFC.
                    s += "Datos de Vehiculo Nuevo:" + lf;
                    s += "Año= " + r.nvo_Anio + lf;
                    s += "Modelo= " + r.nvo_Modelo + lf;
                    s += "NumPlacas= " + r.nvo_NumPlacas + lf;
                    s += "RFC Arrendadora= " + r.nvo_RFC + lf;
                    s += lf;
                }
                return s;
            }

            /// <summary>
            /// Both a null list and an empty list return "", so not even the title is written. Each
            /// transfer then lists its stamp data, followed by the ordering party (O_ fields) and
            /// the beneficiary (B_ fields), one field per line with an empty line after each
            /// transfer.
            /// </summary>
            public static string txt(List<SPEI> spei)
            {
                if (spei == null) return "";
                if (spei.Count <= 0) return "";
                string s = "";
                s += "Complemento SPEI" + lf;
                foreach (SPEI r in spei)
                {
                    s += "FechaHora= " + Q.editf(r.FechaHora, "aaaa-mm-dd hh:mm:ss") + lf;
                    s += "ClaveSPEI= " + r.ClaveSPEI.ToString() + lf;
                    s += "sello= " + r.sello + lf;
                    s += "numeroCertificado= " + r.numeroCertificado + lf;
                    s += "cadenaCDA= " + r.cadenaCDA + lf;
                    s += "BancoEmisor=  " + r.BancoEmisor + lf;
                    s += "O_Nombre=  " + r.O_Nombre + lf;
                    s += "O_TipoCuenta=  " + r.O_TipoCuenta + lf;
                    s += "O_Cuenta=  " + r.O_Cuenta + lf;
                    s += "O_RFC= " + r.O_RFC + lf;
                    s += "BancoReceptor= " + r.BancoReceptor + lf;
                    s += "B_Nombre= " + r.B_Nombre + lf;
                    s += "B_TipoCuenta= " + r.B_TipoCuenta + lf;
                    s += "B_Cuenta= " + r.B_Cuenta + lf;
                    s += "B_RFC= " + r.B_RFC + lf;
                    s += "B_Concepto= " + r.B_Concepto + lf;
                    s += "B_IVA= " + r.B_IVA.ToString() + lf;
                    s += "B_MontoPago= " + r.B_MontoPago.ToString() + lf;
                    s += lf;
                }

                return s;
            }

            /// <summary>
            /// Renders the third-party concept complement in a fixed order: identity, optional
            /// address, optional customs data, optional property account, every part, and then only
            /// the non-zero tax totals.
            /// </summary>
            public static string txt(PorCuentadeTerceros11 t6)
            {
                if (t6 == null) return "";
                string s = "";
                s += "Complemento Concepto PorCuentaDeTerceros" + lf;
                s += "rfc=" + t6.rfc + "  nombre=" + t6.nombre + lf;
                // The whole address block is skipped when dom is null. Inside it, empty fields
                // still print with their labels.
                if (t6.dom != null)
                {
                    s += "Calle= " + t6.dom.calle + lf;
                    s += "noExterior= " + t6.dom.noExterior + "   ";
                    s += "interior= " + t6.dom.noInterior + lf;
                    s += "Colonia= " + t6.dom.colonia + lf;
                    s += "Localidad= " + t6.dom.localidad + lf;
                    s += "referencia= " + t6.dom.referencia + lf;
                    s += "municipio= " + t6.dom.municipio + lf;
                    s += "estado= " + t6.dom.estado + "   ";
                    s += "c.p.= " + t6.dom.cp + "   ";
                    s += "pais= " + t6.dom.pais + lf;
                }
                // The test compares documento with "" only. An empty string suppresses the line,
                // but a null documento differs from "" and still prints it.
                if (t6.adu.documento != "")
                {
                    s += "Inf.Aduanera Documento= " + t6.adu.documento + "   ";
                    s += "Fecha= " + Q.editf(t6.adu.fecha, "aaaa-mm-dd") + "   ";
                    s += "Aduana= " + t6.adu.aduana + lf;
                }
                // The property account uses the same comparison with "", so a null predial also
                // prints its line.
                if (t6.predial != "")
                {
                    s += "Cuenta Predial= " + t6.predial + lf;
                }

                // Each part prints quantity, unit and identification, then description, then unit
                // value and amount, followed by one line per customs record attached to that part.
                foreach (ePartes p in t6.partes)
                {
                    s += "Partes  cantidad= " + p.cantidad.ToString() + "   ";
                    s += "um= " + p.um + "   ";
                    s += "identificacion= " + p.identificacion + lf;
                    s += "desc= " + p.descripcion + lf;
                    s += "valorUnit= " + p.valor_unit.ToString() + "   ";
                    s += "Importe= " + p.importe.ToString() + lf;
                    if (p.adu.Count > 0)
                    {
                        foreach (eInf_aduanera a in p.adu)
                        {
                            s += "Inf.Aduanera Documento= " + a.documento + "   ";
                            s += "Fecha= " + Q.editf(a.fecha, "aaaa-mm-dd") + "   ";
                            s += "Aduana= " + a.aduana + lf;
                        }
                    }
                }
                // Each of the four totals is printed only when it is greater than zero;
                // transferred taxes also show their rate. Example: iva_reten 0, isr_reten 100,
                // iva_tras 160 with iva_tasa 0.16 and ieps_tras 0 give two lines: "ISR Retenido=
                // 100" and "IVA Trasladado= 160   tasa=0.16".
                if (t6.iva_reten > 0)
                {
                    s += "IVA Retenido= " + t6.iva_reten.ToString() + lf;
                }
                if (t6.isr_reten > 0)
                {
                    s += "ISR Retenido= " + t6.isr_reten.ToString() + lf;
                }
                if (t6.iva_tras > 0)
                {
                    s += "IVA Trasladado= " + t6.iva_tras.ToString() + "   tasa=" + t6.iva_tasa.ToString() + lf;
                }
                if (t6.ieps_tras > 0)
                {
                    s += "IEPS Trasladado= " + t6.ieps_tras.ToString() + "   tasa=" + t6.ieps_tasa.ToString() + lf;
                }
                return s;
            }

            /// <summary>
            /// A null or empty list returns "". Otherwise each student takes a single line with
            /// name, CURP, level, RVOE authorisation and payer RFC, with no blank line between
            /// students.
            /// </summary>
            public static string txt(List<Educativas> edu)
            {
                if (edu == null) return "";
                if (edu.Count <= 0) return "";
                string s = "";
                s += "Complemento Concepto  Educativas " + lf;

                foreach (Educativas p in edu)
                {
                    s += "Nombre= " + p.nombreAlumno + "   ";
                    s += "CURP= " + p.CURP + "   ";
                    s += "Nivel= " + p.nivelEducativo + "   ";
                    s += "autRVOE= " + p.autRVOE + "   ";
                    s += "RFCPaga= " + p.rfcPago + lf;
                }
                return s;
            }

            /// <summary>
            /// Renders the vehicle-sale complement as title, vehicle key and VIN, then
            /// concept-level customs records, then each part with its own customs records. Null adu
            /// or partes lists are skipped, so a bare vehicle yields three lines.
            /// </summary>
            public static string txt(VentaVehiculos11 veh2)
            {
                if (veh2 == null) return "";
                string s = "";
                s += "Complemento Concepto Venta Vehiculos 1.1" + lf;
                s += "ClaveVehicular= " + veh2.ClaveVehicular + lf;
                // The value shown under the label Niv is read from the VIN property.
                s += "Niv= " + veh2.VIN + lf;

                if (veh2.adu != null)
                {
                    foreach (eInf_aduanera adu in veh2.adu)
                    {
                        s += "InformacionAduanera numero= " + adu.documento + "   ";
                        s += "fecha= " + Q.editf(adu.fecha, "aaaa-mm-dd") + "  ";
                        s += "aduana= " + adu.aduana + lf;
                    }
                }

                if (veh2.partes != null)
                {
                    if (veh2.partes.Count > 0)
                    {
                        foreach (ePartes p in veh2.partes)
                        {
                            // Part lines begin with the word Parte and carry no quantity, unlike
                            // the parts in the third-party rendering.
                            s += "Parte ";
                            s += "unidad= " + p.um + "   ";
                            s += "noIdentificacion=" + p.identificacion + lf;
                            s += "descripcion= " + p.descripcion + lf;
                            s += "valorUnitario= " + p.valor_unit.ToString() + "   ";
                            s += "importe= " + p.importe.ToString() + lf;

                            // Customs records nested in a part print with the same layout as the
                            // concept-level ones above.
                            if (p.adu != null)
                            {
                                foreach (eInf_aduanera adu in p.adu)
                                {
                                    s += "InformacionAduanera numero= " + adu.documento + "   ";
                                    s += "fecha= " + Q.editf(adu.fecha, "aaaa-mm-dd") + "  ";
                                    s += "aduana= " + adu.aduana + lf;
                                }
                            }
                        }
                    }
                }

                return s;
            }

            /// <summary>
            /// Renders the retail complement as a fixed header, the document-level lines, and one
            /// block per line item. Every labelled line is written even when its values are empty,
            /// so the layout changes only with the number of AI entries and line items.
            /// </summary>
            public static string txt(Detallista d)
            {
                if (d == null) return "";
                string s = "";
                s += "Complemento Detallista" + lf;
                // These attribute values are literals and are not read from d, so every invoice
                // prints the same header.
                s += "type= SimpleInvoiceType    contentVersion=1.3.1    documentStructureVersion=AMC8.1   documentStatus=ORIGINAL   entityType=INVOICE" + lf;

                s += "Special Instructions:  type= " + d.spInst_type + "   text=" + d.spInst_texto + lf;
                s += "Order Identification:  " + d.Order_Identification + "  date= " + Q.editf(d.Order_Date, "aaaa-mm-dd") + lf;
                // Writes one line per AI entry in the dictionary's enumeration order; an empty AI
                // adds no lines.
                foreach (KeyValuePair<string, string> kvp in d.AI)
                {
                    s += "Additional Information:  type= " + kvp.Key + "  texto=" + kvp.Value + lf;
                }
                s += "DeliveryNote:  Identification= " + d.DNote_Identification + "  date= " + Q.editf(d.DNote_Date, "aaaa-mm-dd") + lf;
                s += "Buyer:   gln= " + d.buyer_gln + "  contact= " + d.buyer_contact + lf;
                s += "Seller:  gln= " + d.seller_gln + "  Id= " + d.seller_Identification + lf;
                s += "ShipTo:  gln= " + d.ship_gln + "  name= " + d.ship_name + "  address= " + d.ship_address + "  city=" + d.ship_city + "  Zip= " + d.ship_postalCode + lf;
                s += "Creator: gln= " + d.creator_gln + "  Id= " + d.creator_Identification + "  name= " + d.creator_name + "  address= " + d.creator_address + "  city= " + d.creator_city + "  Zip= " + d.creator_postalCode + lf;
                s += "Customs: gln= " + d.customs_gln + lf;
                s += "Currency: Code= " + d.currency_ISOCode + " function= " + d.currency_Function + "  rateOfChange= " + d.currency_rateOfChange.ToString() + lf;
                s += "Paymeny Terms:  Event= " + d.term_Event + "  Type= " + d.term_Type + "  Days= " + d.term_dias.ToString() + "  discountType= " + d.term_discountType + "  percentage= " + d.term_discountPercent.ToString() + lf;
                s += "Shipment Detail= " + d.shipmentDetail + lf;
                s += "Allowance Charge:  Type= " + d.ACharge_Type + "  settlement= " + d.ACharge_settlement + "  Number= " + d.ACharge_Number + "  ServicesType= " + d.ACharge_Services + "  percentage= " + d.ACharge_percentage.ToString() + lf;
                s += "AllowanceType=  " + d.allowanceType + "  ServicesType= " + d.allowanceServices + " amount= " + d.allowanceAmount.ToString() + lf;
                s += "Invoice Total Amount= " + d.totalAmount.ToString() + lf;

                // Each line item writes fourteen lines plus an empty separator, so three items add
                // 45 lines.
                foreach (Detallista2 de in d.lineas)
                {
                    s += "Line Number= " + de.number + lf;
                    s += "ItemIdentification= " + de.ItemIdentification + "    alt= " + de.ItemIdentificationAlterna + lf;
                    s += "language= " + de.language + "   Description= " + de.ItemDescription + lf;
                    s += "Quantity= " + de.invoicedQuantity.ToString() + "   " + de.um + lf;
                    s += "AdditionalType= " + de.additionalType + "  qty= " + de.additionalQuantity.ToString() + lf;
                    s += "Price:   gross= " + de.grossPrice.ToString() + "  net= " + de.netPrice.ToString() + lf;
                    s += "AdditionalInformation= " + de.AdditionalInformation + lf;
                    // Customs and lot dates inside an item use the date-only picture.
                    s += "Customs:  gln= " + de.Customs_gln + "  PartyId= " + de.Customs_PartyId + "  Date= " + Q.editf(de.Customs_Date, "aaaa-mm-dd") + "  name= " + de.Customs_name + lf;
                    s += "Logistics:  type= " + de.Logistics_type + "  text= " + de.Logistics_text + lf;
                    s += "Pallets:  qty= " + de.pallet_qty.ToString() + "  type= " + de.pallet_type + "  text= " + de.pallet_text + " MethodOfPayment= " + de.pallet_MPayment + lf;
                    s += "Lot:  number= " + de.lot_Number + "  date= " + Q.editf(de.lot_Date, "aaaa-mm-dd") + lf;
                    s += "Allowance Charge:  type= " + de.ACharge_Type + " settlement= " + de.ACharge_settlementType + "  ServicesType= " + de.ACharge_Services + "  percent= " + de.ACharge_percentage.ToString() + "  amount= " + de.ACharge_amount.ToString() + lf;
                    s += "Tax:  type= " + de.tax_Type + "  reference= " + de.tax_reference + "  category= " + de.tax_Category + "  perc= " + de.tax_percentage.ToString() + "  amount= " + de.tax_amount.ToString() + lf;
                    s += "Line Item Amount:   Gross= " + de.lineGrossAmount.ToString() + "  net= " + de.lineNetAmount.ToString() + lf;
                    s += lf;
                }
                return s;
            }

            /// <summary>
            /// Renders the used-vehicle complement as a title and ten value lines, then three lines
            /// per customs record when adu is not null.
            /// </summary>
            public static string txt(VehiculoUsado vu)
            {
                if (vu == null) return "";
                string s = "";
                s += "Complemento VehiculoUsado" + lf;
                s += "claveVehicular= " + vu.claveVehicular + lf;
                s += "marca= " + vu.marca + lf;
                s += "tipo= " + vu.tipo + lf;
                s += "modelo= " + vu.modelo + lf;
                s += "numeroMotor= " + vu.numeroMotor + lf;
                s += "numeroSerie= " + vu.numeroSerie + lf;
                s += "NIV= " + vu.NIV + lf;
                s += "valor= " + vu.valor.ToString() + lf;
                s += "montoAdquisicion= " + vu.montoAdquisicion.ToString() + lf;
                s += "montoEnajenacion= " + vu.montoEnajenacion.ToString() + lf;
                if (vu.adu != null)
                {
                    foreach (eInf_aduanera adu in vu.adu)
                    {
                        s += "InfAdu documento= " + adu.documento + lf;
                        s += "InfAdu fecha= " + Q.editf(adu.fecha, "aaaa-mm-dd") + lf;
                        s += "InfAdu aduana= " + adu.aduana + lf;
                    }
                }
                return s;
            }
            #endregion



            #region getNS

            /// <summary>
            /// Returns the same two strings as the Detallista overload of getNS. Because it takes
            /// no object, it has no empty case and always returns text.
            /// </summary>
            public static string getNSDetallista(string t)
            {
                if (t == "NS") return "xmlns:detallista=\"http://www.sat.gob.mx/detallista\"\n";
                return " http://www.sat.gob.mx/detallista http://www.sat.gob.mx/sitio_internet/cfd/detallista/detallista.xsd";
            }

            /// <summary>
            /// A null or empty list returns "" whatever t is. Otherwise t chooses the form: t "NS"
            /// with one local tax gives the implocal declaration plus newline, while t "X" with the
            /// same list gives the location pair.
            /// </summary>
            public static string getNS(string t, List<eIMPLocal> imp)
            {
                if (imp == null) return "";
                if (imp.Count <= 0) return "";
                // The declaration ends in a newline and the location pair begins with a space, so
                // results from several overloads can be joined directly.
                if (t == "NS") return "xmlns:implocal=\"http://www.sat.gob.mx/implocal\"\n";
                return " http://www.sat.gob.mx/implocal http://www.sat.gob.mx/sitio_internet/cfd/implocal/implocal.xsd";
            }

            /// <summary>
            /// Only a null object suppresses the output; there is no content check on det.
            /// </summary>
            public static string getNS(string t, Detallista det)
            {
                if (det == null) return "";
                if (t == "NS") return "xmlns:detallista=\"http://www.sat.gob.mx/detallista\"\n";
                return " http://www.sat.gob.mx/detallista http://www.sat.gob.mx/sitio_internet/cfd/detallista/detallista.xsd";
            }

            /// <summary>
            /// The namespace is unversioned, but the schema location points to the donat11 file.
            /// </summary>
            public static string getNS(string t, List<Donatarias> donat)
            {
                if (donat == null) return "";
                if (donat.Count <= 0) return "";
                if (t == "NS") return "xmlns:donat=\"http://www.sat.gob.mx/donat\"\n";
                return " http://www.sat.gob.mx/donat http://www.sat.gob.mx/sitio_internet/cfd/donat/donat11.xsd";

            }

            /// <summary>
            /// Returns nothing for a null or empty list; any element turns on the CartaPorte20
            /// namespace.
            /// </summary>
            public static string getNS(string t, List<porte20.CP20> cartaporte20)
            {
                if (cartaporte20 == null) return "";
                if (cartaporte20.Count <= 0) return "";
                if (t == "NS") return "xmlns:cartaporte20=\"http://www.sat.gob.mx/CartaPorte20\"\n";
                return " http://www.sat.gob.mx/CartaPorte20 http://www.sat.gob.mx/sitio_internet/cfd/CartaPorte/CartaPorte20.xsd";
            }
            /// <summary>
            /// Uses the same null and empty rule as the SPEI txt overload, so the namespace appears
            /// exactly when the text dump is non-empty.
            /// </summary>
            public static string getNS(string t, List<SPEI> spei)
            {
                if (spei == null) return "";
                if (spei.Count <= 0) return "";
                if (t == "NS") return "xmlns:spei=\"http://www.sat.gob.mx/spei\"\n";
                return " http://www.sat.gob.mx/spei  http://www.sat.gob.mx/sitio_internet/cfd/spei/spei.xsd";
            }

            /// <summary>
            /// The prefix is decreto, not the last segment of the namespace URI.
            /// </summary>
            public static string getNS(string t, RenovacionVehiculos renova)
            {
                if (renova == null) return "";
                if (t == "NS") return "xmlns:decreto=\"http://www.sat.gob.mx/renovacionysustitucionvehiculos\"\n";
                return " http://www.sat.gob.mx/renovacionysustitucionvehiculos  http://www.sat.gob.mx/sitio_internet/cfd/renovacionysustitucionvehiculos/renovacionysustitucionvehiculos.xsd";
            }

            public static string getNS(string t, ConsumoDeCombustible cdc)
            {
                if (cdc == null) return "";
                if (t == "NS") return "xmlns:consumodecombustibles=\"http://www.sat.gob.mx/consumodecombustibles\"\n";
                return " http://www.sat.gob.mx/consumodecombustibles  http://www.sat.gob.mx/sitio_internet/cfd/consumodecombustibles/consumodecombustibles.xsd";
            }

            /// <summary>
            /// The prefix ecc11 carries the version; the namespace URI itself is unversioned.
            /// </summary>
            public static string getNS(string t, EstadoDeCuentaCombustible11 ecc11)
            {
                if (ecc11 == null) return "";
                if (t == "NS") return "xmlns:ecc11=\"http://www.sat.gob.mx/EstadoDeCuentaCombustible\"\n";
                return " http://www.sat.gob.mx/EstadoDeCuentaCombustible  http://www.sat.gob.mx/sitio_internet/cfd/EstadoDeCuentaCombustible/ecc11.xsd";
            }

            /// <summary>
            /// Overload resolution picks this method or the next by the list's element type; each
            /// uses its own prefix and namespace.
            /// </summary>
            public static string getNS(string t, List<Nomina11> nominas)
            {
                if (nominas == null) return "";
                if (nominas.Count <= 0) return "";
                if (t == "NS") return "xmlns:nomina=\"http://www.sat.gob.mx/nomina\"\n";
                return " http://www.sat.gob.mx/nomina http://www.sat.gob.mx/sitio_internet/cfd/nomina/nomina11.xsd";
            }

            /// <summary>
            /// Uses the prefix nomina12 and a distinct namespace from the Nomina11 overload.
            /// </summary>
            public static string getNS(string t, List<Nomina12> nominas)
            {
                if (nominas == null) return "";
                if (nominas.Count <= 0) return "";
                if (t == "NS") return "xmlns:nomina12=\"http://www.sat.gob.mx/nomina12\"\n";
                return " http://www.sat.gob.mx/nomina12 http://www.sat.gob.mx/sitio_internet/cfd/nomina/nomina12.xsd";
            }

            public static string getNS(string t, NotariosPublicos notario)
            {
                if (notario == null) return "";
                if (t == "NS") return  "xmlns:notariospublicos=\"http://www.sat.gob.mx/notariospublicos\"\n";
                return " http://www.sat.gob.mx/notariospublicos http://www.sat.gob.mx/sitio_internet/cfd/notariospublicos/notariospublicos.xsd";
            }

            /// <summary>
            /// The declaration for "NS" is the same for every version; only the schema location
            /// depends on ine.version.
            /// </summary>
            public static string getNS(string t, Ine ine)
            {
                if (ine == null) return "";
                if (t == "NS")  return   "xmlns:ine=\"http://www.sat.gob.mx/ine\"\n";
                // Only the exact string "1.0" selects the ine10 schema. "1.1", null or any other
                // text falls through to ine11.
                if (ine.version == "1.0") return " http://www.sat.gob.mx/ine http://www.sat.gob.mx/sitio_internet/cfd/ine/ine10.xsd";
                return " http://www.sat.gob.mx/ine http://www.sat.gob.mx/sitio_internet/cfd/ine/ine11.xsd";
            }

            public static string getNS(string t, Divisas divisas)
            {
                if (divisas == null) return "";
                if (t == "NS") return  "xmlns:divisas=\"http://www.sat.gob.mx/divisas\"\n";
                return " http://www.sat.gob.mx/divisas http://www.sat.gob.mx/sitio_internet/cfd/divisas/divisas.xsd";
            }

            public static string getNS(string t, Aerolineas aerolineas)
            {
                if (aerolineas == null) return "";
                if (t == "NS") return "xmlns:aerolineas=\"http://www.sat.gob.mx/aerolineas\"\n";
                return " http://www.sat.gob.mx/aerolineas  http://www.sat.gob.mx/sitio_internet/cfd/aerolineas/aerolineas.xsd";
            }

            /// <summary>
            /// A null or empty list returns "". The prefix is leyendasFisc, while the namespace
            /// ends in leyendasFiscales.
            /// </summary>
            public static string getNS(string t, List<LeyendasF> leyendas)
            {
                if (leyendas == null) return "";
                if (leyendas.Count <= 0) return "";
                if (t == "NS") return "xmlns:leyendasFisc=\"http://www.sat.gob.mx/leyendasFiscales\"\n";
                return " http://www.sat.gob.mx/leyendasFiscales  http://www.sat.gob.mx/sitio_internet/cfd/leyendasFiscales/leyendasFisc.xsd";
            }

            public static string getNS(string t, PFintegranteCoordinado pfic)
            {
                if (pfic == null) return "";
                if (t == "NS") return  "xmlns:pfic=\"http://www.sat.gob.mx/pfic\"\n";
                return " http://www.sat.gob.mx/pfic  http://www.sat.gob.mx/sitio_internet/cfd/pfic/pfic.xsd";
            }

            public static string getNS(string t, CFDIRegistroFiscal registrofiscal)
            {
                if (registrofiscal == null) return "";
                if (t == "NS")  return   "xmlns:registrofiscal=\"http://www.sat.gob.mx/registrofiscal\"\n";
                return " http://www.sat.gob.mx/registrofiscal  http://www.sat.gob.mx/sitio_internet/cfd/cfdiregistrofiscal/cfdiregistrofiscal.xsd";
            }

            public static string getNS(string t, PagoEnEspecie pagoenespecie)
            {
                if (pagoenespecie == null) return "";
                if (t == "NS") return "xmlns:pagoenespecie=\"http://www.sat.gob.mx/pagoenespecie\"\n";
                return " http://www.sat.gob.mx/pagoenespecie  http://www.sat.gob.mx/sitio_internet/cfd/pagoenespecie/pagoenespecie.xsd";
            }

            public static string getNS(string t, ValesDeDespensa valesdedespensa)
            {
                if (valesdedespensa == null) return "";
                if (t == "NS") return "xmlns:valesdedespensa=\"http://www.sat.gob.mx/valesdedespensa\"\n";
                return " http://www.sat.gob.mx/valesdedespensa  http://www.sat.gob.mx/sitio_internet/cfd/valesdedespensa/valesdedespensa.xsd";
            }

            public static string getNS(string t, TuristaPasajeroExtranjero tpe)
            {
                if (tpe == null) return "";
                if (t == "NS") return "xmlns:tpe=\"http://www.sat.gob.mx/TuristaPasajeroExtranjero\"\n";
                return " http://www.sat.gob.mx/TuristaPasajeroExtranjero  http://www.sat.gob.mx/sitio_internet/cfd/TuristaPasajeroExtranjero/TuristaPasajeroExtranjero.xsd";
            }

            /// <summary>
            /// The prefix obrasarte differs from the namespace segment arteantiguedades.
            /// </summary>
            public static string getNS(string t, ObrasArteAntiguedades arte)
            {
                if (arte == null) return "";
                if (t == "NS") return "xmlns:obrasarte=\"http://www.sat.gob.mx/arteantiguedades\"\n";
                return " http://www.sat.gob.mx/arteantiguedades  http://www.sat.gob.mx/sitio_internet/cfd/arteantiguedades/obrasarteantiguedades.xsd";
            }

            public static string getNS(string t, CertificadoDestruccion destruccion)
            {
                if (destruccion == null) return "";
                if (t == "NS") return "xmlns:destruccion=\"http://www.sat.gob.mx/certificadodestruccion\"\n";
                return " http://www.sat.gob.mx/certificadodestruccion  http://www.sat.gob.mx/sitio_internet/cfd/certificadodestruccion/certificadodedestruccion.xsd";
            }

            public static string getNS(string t, ParcialesConstruccion parciales)
            {
                if (parciales == null) return "";
                if (t == "NS") return "xmlns:servicioparcial=\"http://www.sat.gob.mx/servicioparcialconstruccion\"\n";
                return " http://www.sat.gob.mx/servicioparcialconstruccion  http://www.sat.gob.mx/sitio_internet/cfd/servicioparcialconstruccion/servicioparcialconstruccion.xsd";
            }

            /// <summary>
            /// The two foreign-trade versions use different prefixes and namespaces, so the
            /// argument type alone decides which pair is returned.
            /// </summary>
            public static string getNS(string t, ComercioExterior cce)
            {
                if (cce == null) return "";
                if (t == "NS") return "xmlns:cce=\"http://www.sat.gob.mx/ComercioExterior\"\n";
                return " http://www.sat.gob.mx/ComercioExterior  http://www.sat.gob.mx/sitio_internet/cfd/ComercioExterior/ComercioExterior10.xsd";
            }

            public static string getNS(string t, ComercioExterior11 cce)
            {
                if (cce == null) return "";
                if (t == "NS") return "xmlns:cce11=\"http://www.sat.gob.mx/ComercioExterior11\"\n";
                return " http://www.sat.gob.mx/ComercioExterior11  http://www.sat.gob.mx/sitio_internet/cfd/ComercioExterior11/ComercioExterior11.xsd";
            }

            public static string getNS(string t, VehiculoUsado vu)
            {
                if (vu == null) return "";
                if (t == "NS") return "xmlns:vehiculousado=\"http://www.sat.gob.mx/vehiculousado\"\n";
                return " http://www.sat.gob.mx/vehiculousado   http://www.sat.gob.mx/sitio_internet/cfd/vehiculousado/vehiculousado.xsd";
            }

            /// <summary>
            /// Takes no data object, so the iedu strings are returned on every call; the caller
            /// decides whether the complement is present.
            /// </summary>
            public static string getNS_Educativas(string t)
            {
                if (t == "NS") return "xmlns:iedu=\"http://www.sat.gob.mx/iedu\"\n";
                return " http://www.sat.gob.mx/iedu http://www.sat.gob.mx/sitio_internet/cfd/iedu/iedu.xsd";
            }

            /// <summary>
            /// Like the other parameterless variants, this always returns a non-empty string chosen
            /// only by t.
            /// </summary>
            public static string getNS_VentaVehiculos11(string t)
            {
                if (t == "NS") return "xmlns:ventavehiculos=\"http://www.sat.gob.mx/ventavehiculos\"\n";
                    return " http://www.sat.gob.mx/ventavehiculos http://www.sat.gob.mx/sitio_internet/cfd/ventavehiculos/ventavehiculos11.xsd";
            }

            /// <summary>
            /// Always returns the terceros strings, whether or not any third-party concept exists.
            /// </summary>
            public static string getNS_PorCuentadeTerceros11(string t)
            {
                if (t == "NS") return  "xmlns:terceros=\"http://www.sat.gob.mx/terceros\"\n";
                    return " http://www.sat.gob.mx/terceros http://www.sat.gob.mx/sitio_internet/cfd/terceros/terceros11.xsd";
            }
            #endregion


            /// <summary>
            /// Passes the value to Q.editn with a fixed picture string and trims the leading and
            /// trailing spaces from the result.
            /// </summary>
            public static string DetVal(decimal val)
            {
                return Q.editn(val, "z(12).9(2)").Trim();
            }

        }
    }
}
