/*
 * Builds the XML text of several invoice complements by hand with StringBuilder: a retail
 * (detallista) complement, local taxes, donation authorizations, SPEI third-party transfers and
 * vehicle renewal or substitution. Each genXML overload takes one data object or list. It returns
 * an empty string when given null, and the list overloads do the same for an empty list. Otherwise
 * it appends elements in a fixed order and writes optional blocks only when a guarding field is
 * non-empty or positive. Dates go through Q.editf and most amounts through DetVal or R.t_valor.
 * The overloads share no state, and each returned fragment uses a namespace prefix it never
 * declares, so the document that receives it must bind that prefix.
 */
using System;
using System.Text;
using System.Collections.Generic;
using lib_q;
using lib_r;

namespace sellaTimbra40.Clases {
  public partial class lib_complemento {

    #region GENERACION_COMPLEMENTOS
    public partial class CC {
      /// <summary>
      /// Walks the Detallista header fields, then each entry of dd.lineas, then the totals, and
      /// appends a single detallista:detallista element. dd.AI and dd.lineas are read without a
      /// null check, so both must be non-null even when empty; an empty lineas gives a document
      /// with no lineItem at all. A block keyed on a string field is skipped when that field equals
      /// the empty string, and a block keyed on a decimal is skipped when it is zero or negative.
      /// Buyer, seller, the root attributes and totalAmount are always written.
      /// </summary>
      public static string genXML(Detallista dd) {
        /* retorna una cadena con la generación del complemento DETALLISTA */
        if (dd == null) return "";
        StringBuilder ret = new StringBuilder();
        // The four root attributes are fixed literals; nothing in dd changes the structure
        // version, status, type or content version written here.
        ret.Append("<detallista:detallista documentStructureVersion=\"AMC8.1\" " +
          "documentStatus=\"ORIGINAL\" " +
          "type=\"SimpleInvoiceType\" " +
          "contentVersion=\"1.3.1\">\n");

        // requestForPaymentIdentification is unconditional and always carries entityType INVOICE.
        ret.Append("<detallista:requestForPaymentIdentification>\n" +
          "<detallista:entityType>INVOICE</detallista:entityType>\n" +
          "</detallista:requestForPaymentIdentification>\n");

        // Both spInst_type and spInst_texto must be non-empty; with only one of them filled, the
        // whole specialInstruction block is dropped rather than written half-empty.
        if(dd.spInst_type != "" && dd.spInst_texto != "") {
          ret.Append("<detallista:specialInstruction code=\"");
          ret.Append(dd.spInst_type);
          ret.Append("\" ");
          ret.Append(">\n");
          ret.Append("<detallista:text>");
          ret.Append(dd.spInst_texto);
          ret.Append("</detallista:text>\n");
          ret.Append("</detallista:specialInstruction>\n");
        }

        // Only Order_Identification gates this block; Order_Date is passed to Q.editf with pattern
        // aaaa-mm-dd whatever it holds, so a caller that sets an identification must also set a
        // date.
        if(dd.Order_Identification != "") {
          ret.Append("<detallista:orderIdentification>\n");
          ret.Append("<detallista:referenceIdentification type=\"ON\">");
          ret.Append(dd.Order_Identification);
          ret.Append("</detallista:referenceIdentification>\n");
          ret.Append("<detallista:ReferenceDate>");
          ret.Append(Q.editf(dd.Order_Date,"aaaa-mm-dd"));
          ret.Append("</detallista:ReferenceDate>\n");
          ret.Append("</detallista:orderIdentification>\n");
        }

        // Each AI pair becomes one referenceIdentification whose type attribute is the key and
        // whose text is the value. For example, pairs ("A","1") and ("B","2") give two child
        // elements in AI's enumeration order.
        if(dd.AI.Count > 0) {
          ret.Append("<detallista:AdditionalInformation>\n");
          foreach(KeyValuePair<string,string>  par in dd.AI) {
            ret.Append("<detallista:referenceIdentification type=\"");
            ret.Append(par.Key);
            ret.Append("\">");
            ret.Append(par.Value);
            ret.Append("</detallista:referenceIdentification>\n");
          }
          ret.Append("</detallista:AdditionalInformation>\n");
        }

        // DeliveryNote mirrors orderIdentification, but its referenceIdentification carries no
        // type attribute; DNote_Date goes through the same Q.editf pattern.
        if(dd.DNote_Identification != "") {
          ret.Append("<detallista:DeliveryNote>\n");
          ret.Append("<detallista:referenceIdentification>");
          ret.Append(dd.DNote_Identification);
          ret.Append("</detallista:referenceIdentification>\n");
          ret.Append("<detallista:ReferenceDate>");
          ret.Append(Q.editf(dd.DNote_Date, "aaaa-mm-dd"));
          ret.Append("</detallista:ReferenceDate>\n");
          ret.Append("</detallista:DeliveryNote>\n");
        }

        // buyer is written unconditionally, so buyer_gln and buyer_contact appear even when empty,
        // leaving empty gln and text elements.
        ret.Append("<detallista:buyer>\n");
        ret.Append("<detallista:gln>");
        ret.Append(dd.buyer_gln);
        ret.Append("</detallista:gln>\n");
        ret.Append("<detallista:contactInformation>\n");
        ret.Append("<detallista:personOrDepartmentName>\n");
        ret.Append("<detallista:text>");
        ret.Append(dd.buyer_contact);
        ret.Append("</detallista:text>\n");
        ret.Append("</detallista:personOrDepartmentName>\n");
        ret.Append("</detallista:contactInformation>\n");
        ret.Append("</detallista:buyer>\n");

        // seller is likewise unconditional; seller_Identification fills an
        // alternatePartyIdentification whose type is a fixed literal.
        ret.Append("<detallista:seller>\n");
        ret.Append("<detallista:gln>");
        ret.Append(dd.seller_gln);
        ret.Append("</detallista:gln>\n");
        ret.Append("<detallista:alternatePartyIdentification type=\"SELLER_ASSIGNED_IDENTIFIER_FOR_A_PARTY\">");
        ret.Append(dd.seller_Identification);
        ret.Append("</detallista:alternatePartyIdentification>\n");
        ret.Append("</detallista:seller>\n");

        // ship_gln alone decides whether shipTo appears; name, address, city and postal code are
        // then written without checks of their own.
        if(dd.ship_gln != "") {
          ret.Append("<detallista:shipTo>\n");
          ret.Append("<detallista:gln>");
          ret.Append(dd.ship_gln);
          ret.Append("</detallista:gln>\n");
          ret.Append("<detallista:nameAndAddress>\n");
          ret.Append("<detallista:name>");
          ret.Append(dd.ship_name);
          ret.Append("</detallista:name>\n");
          ret.Append("<detallista:streetAddressOne>");
          ret.Append(dd.ship_address);
          ret.Append("</detallista:streetAddressOne>\n");
          ret.Append("<detallista:city>");
          ret.Append(dd.ship_city);
          ret.Append("</detallista:city>\n");
          ret.Append("<detallista:postalCode>");
          ret.Append(dd.ship_postalCode);
          ret.Append("</detallista:postalCode>\n");
          ret.Append("</detallista:nameAndAddress>\n");
          ret.Append("</detallista:shipTo>\n");
        }

        // InvoiceCreator follows the shipTo pattern, gated only by creator_gln. It adds an
        // alternatePartyIdentification of fixed type VA taken from creator_Identification.
        if(dd.creator_gln != "") {
          ret.Append("<detallista:InvoiceCreator>\n");
          ret.Append("<detallista:gln>");
          ret.Append(dd.creator_gln);
          ret.Append("</detallista:gln>\n");
          ret.Append("<detallista:alternatePartyIdentification type=\"VA\">");
          ret.Append(dd.creator_Identification);
          ret.Append("</detallista:alternatePartyIdentification>\n");
          ret.Append("<detallista:nameAndAddress>\n");
          ret.Append("<detallista:name>");
          ret.Append(dd.creator_name);
          ret.Append("</detallista:name>\n");
          ret.Append("<detallista:streetAddressOne>");
          ret.Append(dd.creator_address);
          ret.Append("</detallista:streetAddressOne>\n");
          ret.Append("<detallista:city>");
          ret.Append(dd.creator_city);
          ret.Append("</detallista:city>\n");
          ret.Append("<detallista:postalCode>");
          ret.Append(dd.creator_postalCode);
          ret.Append("</detallista:postalCode>\n");
          ret.Append("</detallista:nameAndAddress>\n");
          ret.Append("</detallista:InvoiceCreator>\n");

        }

        // The header Customs block carries only a gln; the fuller per-line Customs block is
        // written inside each lineItem further down.
        if(dd.customs_gln != "") {
          ret.Append("<detallista:Customs>\n");
          ret.Append("<detallista:gln>");
          ret.Append(dd.customs_gln);
          ret.Append("</detallista:gln>\n");
          ret.Append("</detallista:Customs>\n");
        }

        // The currency block depends on the rate, not on currency_ISOCode. A rate of 0 omits it
        // even when a code is set, and any positive rate writes it with whatever code and function
        // are present. The rate is appended directly rather than through DetVal.
        if(dd.currency_rateOfChange > 0.0m) {
          ret.Append("<detallista:currency currencyISOCode=\"");
          ret.Append(dd.currency_ISOCode);
          ret.Append("\" >\n");
          ret.Append("<detallista:currencyFunction>");
          ret.Append(dd.currency_Function);
          ret.Append("</detallista:currencyFunction>\n");
          ret.Append("<detallista:rateOfChange>");
          ret.Append(dd.currency_rateOfChange);
          ret.Append("</detallista:rateOfChange>\n");
          ret.Append("</detallista:currency>\n");
        }

        // Payment terms appear when either term_dias or term_discountPercent is positive, and then
        // both netPayment and discountPayment are written. For example, term_dias 30 with a zero
        // discount still emits a discountPayment whose percentage is DetVal(0).
        if(dd.term_dias>0 || dd.term_discountPercent>0.0m) {
          ret.Append("<detallista:paymentTerms paymentTermsEvent=\"");
          ret.Append(dd.term_Event);
          // PaymentTermsRelationTime is fixed to REFERENCE_AFTER, and the period unit below is
          // fixed to DAYS.
          ret.Append("\" PaymentTermsRelationTime=\"REFERENCE_AFTER\">\n");
          ret.Append("<detallista:netPayment netPaymentTermsType=\"");
          ret.Append(dd.term_Type);
          ret.Append("\">\n");
          ret.Append("<detallista:paymentTimePeriod>\n");
          ret.Append("<detallista:timePeriodDue timePeriod=\"DAYS\">\n");
          ret.Append("<detallista:value>");
          ret.Append(dd.term_dias.ToString());
          ret.Append("</detallista:value>\n");
          ret.Append("</detallista:timePeriodDue>\n");
          ret.Append("</detallista:paymentTimePeriod>\n");
          ret.Append("</detallista:netPayment>\n");
          ret.Append("<detallista:discountPayment discountType=\"");
          ret.Append(dd.term_discountType);
          ret.Append("\">\n");
          ret.Append("<detallista:percentage>");
          ret.Append(DetVal(dd.term_discountPercent));
          ret.Append("</detallista:percentage>\n");
          ret.Append("</detallista:discountPayment>\n");
          ret.Append("</detallista:paymentTerms>\n");
        }

        // shipmentDetail is copied unchanged into the element text when it is non-empty.
        if(dd.shipmentDetail != "") {
          ret.Append("<detallista:shipmentDetail>");
          ret.Append(dd.shipmentDetail);
          ret.Append("</detallista:shipmentDetail>\n");
        }

        // The header allowanceCharge is written when the percentage is positive or ACharge_Number
        // is non-empty. With a number but a zero percentage it still appears, carrying DetVal(0)
        // as its percentage. The rate base is always INVOICE_VALUE.
        if(dd.ACharge_percentage > 0.0m || dd.ACharge_Number != "") {
          ret.Append("<detallista:allowanceCharge ");
          ret.Append("allowanceChargeType=\"");
          ret.Append(dd.ACharge_Type);
          ret.Append("\" ");
          ret.Append("settlementType=\"");
          ret.Append(dd.ACharge_settlement);
          ret.Append("\" ");
          ret.Append("sequenceNumber=\"");
          ret.Append(dd.ACharge_Number);
          ret.Append("\" >\n");
          ret.Append("<detallista:monetaryAmountOrPercentage>\n");
          ret.Append("<detallista:rate base=\"INVOICE_VALUE\">\n");
          ret.Append("<detallista:percentage>");
          ret.Append(DetVal(dd.ACharge_percentage));
          ret.Append("</detallista:percentage>\n");
          ret.Append("</detallista:rate>\n");
          ret.Append("</detallista:monetaryAmountOrPercentage>\n");
          ret.Append("</detallista:allowanceCharge>\n");
        }

        // Writes one lineItem per entry of dd.lineas, in list order. The number attribute comes
        // from det.number rather than the loop position, so the numbering is whatever the caller
        // set.
        foreach(Detallista2 det in dd.lineas) {
          ret.Append("<detallista:lineItem type=\"SimpleInvoiceLineItemType\" ");
          ret.Append("number=\"");
          ret.Append(det.number);
          ret.Append("\" >\n");
          // tradeItemIdentification with its gtin is always written, even when ItemIdentification
          // is empty.
          ret.Append("<detallista:tradeItemIdentification>\n");
          ret.Append("<detallista:gtin>");
          ret.Append(det.ItemIdentification);
          ret.Append("</detallista:gtin>\n");
          ret.Append("</detallista:tradeItemIdentification>\n");
          // The buyer-assigned alternate code is optional and sits between the gtin block and the
          // description.
          if(det.ItemIdentificationAlterna != "") {
            ret.Append("<detallista:alternateTradeItemIdentification type=\"BUYER_ASSIGNED\">");
            ret.Append(det.ItemIdentificationAlterna);
            ret.Append("</detallista:alternateTradeItemIdentification>\n");
          }
          ret.Append("<detallista:tradeItemDescriptionInformation " );
          ret.Append("language=\"");
          ret.Append(det.language);
          ret.Append("\">\n");
          ret.Append("<detallista:longText>");
          ret.Append(det.ItemDescription);
          ret.Append("</detallista:longText>\n");
          ret.Append("</detallista:tradeItemDescriptionInformation>\n");
          // invoicedQuantity is appended directly, unlike the prices below, which go through
          // DetVal.
          ret.Append("<detallista:invoicedQuantity ");
          ret.Append("unitOfMeasure=\"");
          ret.Append(det.um);
          ret.Append("\">");
          ret.Append(det.invoicedQuantity);
          ret.Append("</detallista:invoicedQuantity>\n");
          // A zero or negative additionalQuantity omits this element; when present, the value is
          // appended directly and additionalType fills QuantityType.
          if(det.additionalQuantity > 0.0m) {
            ret.Append("<detallista:aditionalQuantity ");
            ret.Append("QuantityType=\"");
            ret.Append(det.additionalType);
            ret.Append("\">");
            ret.Append(det.additionalQuantity);
            ret.Append("</detallista:aditionalQuantity>\n");
          }
          // grossPrice and netPrice are present on every line, and both pass through DetVal.
          ret.Append("<detallista:grossPrice>\n");
          ret.Append("<detallista:Amount>");
          ret.Append(DetVal(det.grossPrice));
          ret.Append("</detallista:Amount>\n");
          ret.Append("</detallista:grossPrice>\n");
          ret.Append("<detallista:netPrice>\n");
          ret.Append("<detallista:Amount>");
          ret.Append(DetVal(det.netPrice));
          ret.Append("</detallista:Amount>\n");
          ret.Append("</detallista:netPrice>\n");

          // The line-level AdditionalInformation holds a single reference of fixed type ON, unlike
          // the header block, which takes any number of typed pairs from AI.
          if(det.AdditionalInformation != "") {
            ret.Append("<detallista:AdditionalInformation>\n");
            ret.Append("<detallista:referenceIdentification type=\"ON\">");
            ret.Append(det.AdditionalInformation);
            ret.Append("</detallista:referenceIdentification>\n");
            ret.Append("</detallista:AdditionalInformation>\n");
          }

          // Per-line Customs is gated on Customs_gln only. Customs_PartyId, the Q.editf form of
          // Customs_Date and Customs_name follow without checks of their own.
          if(det.Customs_gln != "") {
            ret.Append("<detallista:Customs>\n");
            ret.Append("<detallista:gln>");
            ret.Append(det.Customs_gln);
            ret.Append("</detallista:gln>\n");
            ret.Append("<detallista:alternatePartyIdentification type=\"TN\">");
            ret.Append(det.Customs_PartyId);
            ret.Append("</detallista:alternatePartyIdentification>\n");
            ret.Append("<detallista:ReferenceDate>");
            ret.Append(Q.editf(det.Customs_Date,"aaaa-mm-dd"));
            ret.Append("</detallista:ReferenceDate>\n");
            ret.Append("<detallista:nameAndAddress>\n");
            ret.Append("<detallista:name>");
            ret.Append(det.Customs_name);
            ret.Append("</detallista:name>\n");
            ret.Append("</detallista:nameAndAddress>\n");
            ret.Append("</detallista:Customs>\n");
          }

          // LogisticUnits depends on Logistics_text; Logistics_type fills the type attribute as it
          // stands, empty or not.
          if(det.Logistics_text != "") {
            ret.Append("<detallista:LogisticUnits>\n");
            ret.Append("<detallista:serialShippingContainerCode ");
            ret.Append("type=\"");
            ret.Append(det.Logistics_type);
            ret.Append("\">");
            ret.Append(det.Logistics_text);
            ret.Append("</detallista:serialShippingContainerCode>\n");
            ret.Append("</detallista:LogisticUnits>\n");
          }

          // palletInformation appears only for a positive pallet_qty; the description type, its
          // text and the method of payment are then written unchecked.
          if(det.pallet_qty > 0.0m) {
            ret.Append("<detallista:palletInformation>\n");
            ret.Append("<detallista:palletQuantity>");
            ret.Append(DetVal(det.pallet_qty));
            ret.Append("</detallista:palletQuantity>\n");
            ret.Append("<detallista:description type=\"");
            ret.Append(det.pallet_type);
            ret.Append("\">");
            ret.Append(det.pallet_text);
            ret.Append("</detallista:description>\n");
            ret.Append("<detallista:transport>\n");
            ret.Append("<detallista:methodOfPayment>");
            ret.Append(det.pallet_MPayment);
            ret.Append("</detallista:methodOfPayment>\n");
            ret.Append("</detallista:transport>\n");
            ret.Append("</detallista:palletInformation>\n");
          }

          // extendedAttributes is keyed on lot_Number, and lot_Date passes through Q.editf into
          // the productionDate attribute.
          if(det.lot_Number != "") {
            ret.Append("<detallista:extendedAttributes>\n");
            ret.Append("<detallista:lotNumber productionDate=\"");
            ret.Append(Q.editf(det.lot_Date,"aaaa-mm-dd"));
            ret.Append("\">");
            ret.Append(det.lot_Number);
            ret.Append("</detallista:lotNumber>\n");
            ret.Append("</detallista:extendedAttributes>\n");
          }

          // The line allowanceCharge is written when either the percentage or the per-unit amount
          // is positive, and then both values are emitted. Its sequenceNumber is always 1, unlike
          // the header block, which uses ACharge_Number.
          if(det.ACharge_percentage > 0.0m || det.ACharge_amount > 0.0m) {
            ret.Append("<detallista:allowanceCharge ");
            ret.Append("allowanceChargeType=\"");
            ret.Append(det.ACharge_Type);
            ret.Append("\" ");
            ret.Append("settlementType=\"");
            ret.Append(det.ACharge_settlementType);
            ret.Append("\" ");
            ret.Append("sequenceNumber=\"1\">\n");
            ret.Append("<detallista:specialServicesType>");
            ret.Append(det.ACharge_Services);
            ret.Append("</detallista:specialServicesType>\n");
            ret.Append("<detallista:monetaryAmountOrPercentage>\n");
            ret.Append("<detallista:percentagePerUnit>");
            ret.Append(DetVal(det.ACharge_percentage));
            ret.Append("</detallista:percentagePerUnit>\n");
            ret.Append("<detallista:ratePerUnit>\n");
            ret.Append("<detallista:amountPerUnit>");
            ret.Append(DetVal(det.ACharge_amount));
            ret.Append("</detallista:amountPerUnit>\n");
            ret.Append("</detallista:ratePerUnit>\n");
            ret.Append("</detallista:monetaryAmountOrPercentage>\n");
            ret.Append("</detallista:allowanceCharge>\n");
          }

          // Tax information is keyed on tax_reference, so a line with a tax percentage and amount
          // but an empty reference gets no tradeItemTaxInformation.
          if(det.tax_reference != "") {
            ret.Append("<detallista:tradeItemTaxInformation>\n");
            ret.Append("<detallista:taxTypeDescription>");
            ret.Append(det.tax_Type);
            ret.Append("</detallista:taxTypeDescription>\n");
            ret.Append("<detallista:referenceNumber>");
            ret.Append(det.tax_reference);
            ret.Append("</detallista:referenceNumber>\n");
            ret.Append("<detallista:taxCategory>");
            ret.Append(det.tax_Category);
            ret.Append("</detallista:taxCategory>\n");
            ret.Append("<detallista:tradeItemTaxAmount>\n");
            ret.Append("<detallista:taxPercentage>");
            ret.Append(DetVal(det.tax_percentage));
            ret.Append("</detallista:taxPercentage>\n");
            ret.Append("<detallista:taxAmount>");
            ret.Append(DetVal(det.tax_amount));
            ret.Append("</detallista:taxAmount>\n");
            ret.Append("</detallista:tradeItemTaxAmount>\n");
            ret.Append("</detallista:tradeItemTaxInformation>\n");
          }

          // totalLineAmount closes every lineItem with the caller's lineGrossAmount and
          // lineNetAmount; nothing here recomputes them from quantity and price.
          ret.Append("<detallista:totalLineAmount>\n");
          ret.Append("<detallista:grossAmount>\n");
          ret.Append("<detallista:Amount>");
          ret.Append(DetVal(det.lineGrossAmount));
          ret.Append("</detallista:Amount>\n");
          ret.Append("</detallista:grossAmount>\n");
          ret.Append("<detallista:netAmount>\n");
          ret.Append("<detallista:Amount>");
          ret.Append(DetVal(det.lineNetAmount));
          ret.Append("</detallista:Amount>\n");
          ret.Append("</detallista:netAmount>\n");
          ret.Append("</detallista:totalLineAmount>\n");
          ret.Append("</detallista:lineItem>\n");
        }
        // totalAmount is always written from dd.totalAmount as given; it is not summed from the
        // lines.
        ret.Append("<detallista:totalAmount>\n");
        ret.Append("<detallista:Amount>");
        ret.Append(DetVal(dd.totalAmount));
        ret.Append("</detallista:Amount>\n");
        ret.Append("</detallista:totalAmount>\n");
        // TotalAllowanceCharge comes last and only for a positive allowanceAmount; allowanceType
        // and allowanceServices are written as they are.
        if(dd.allowanceAmount>0.0m) {
          ret.Append("<detallista:TotalAllowanceCharge ");
          ret.Append("allowanceOrChargeType=\"");
          ret.Append(dd.allowanceType);
          ret.Append("\">\n");
          ret.Append("<detallista:specialServicesType>");
          ret.Append(dd.allowanceServices);
          ret.Append("</detallista:specialServicesType>\n");
          ret.Append("<detallista:Amount>");
          ret.Append(DetVal(dd.allowanceAmount));
          ret.Append("</detallista:Amount>\n");
          ret.Append("</detallista:TotalAllowanceCharge>\n");
        }

        ret.Append("</detallista:detallista>\n");
        return ret.ToString();
      }
      /// <summary>
      /// First sums importe into a withholding total (tipo "R") and a transfer total (every other
      /// tipo). It then writes the root with both totals through R.t_valor, followed by one pass
      /// for the R entries and one for the T entries, so all withholding children precede all
      /// transfer children regardless of list order. Example: entries R 10, T 5 and T 0 give totals
      /// of 10 and 5, one RetencionesLocales and one TrasladosLocales.
      /// </summary>
      public static string genXML(List<eIMPLocal> imp) {
        /* Retorna una cadena con la generación de Impuestos locales */
        if(imp == null) return "";
        // An empty list returns an empty string rather than a root with zero totals.
        if(imp.Count<=0) return "";
        StringBuilder str = new StringBuilder();
        decimal impRet = 0;
        decimal impTrasl = 0;
        // Only tipo "R" counts as a withholding; every other value is added to the transfer total.
        foreach(eIMPLocal imp0 in imp) {
          if(imp0.tipo == "R")
            impRet += imp0.importe;
          else
            impTrasl += imp0.importe;
        }
        // The totals sit on the root before any child, which is why the summing pass has to run
        // first.
        str.Append("<implocal:ImpuestosLocales version=\"1.0\" ");
        str.Append("TotaldeRetenciones=\"");
        str.Append(R.t_valor(impRet));
        str.Append("\" ");
        str.Append("TotaldeTraslados=\"");
        str.Append(R.t_valor(impTrasl));
        str.Append("\" ");
        str.Append(">\n");
        // This pass writes only tipo R entries, in their list order.
        foreach(eIMPLocal imp0 in imp) {
          if(imp0.tipo != "R") continue;
          // An entry with importe exactly 0 produces no child element; its contribution to the
          // totals above is zero anyway.
          if(imp0.importe == 0) {
            continue;
          }
          str.Append("<implocal:RetencionesLocales ");
          str.Append("ImpLocRetenido=\"");
          str.Append(imp0.clave);
          str.Append("\" ");
          str.Append("TasadeRetencion=\"");
          str.Append(R.t_valor(imp0.tasa));
          str.Append("\" ");
          str.Append("Importe=\"");
          str.Append(R.t_valor(imp0.importe));
          str.Append("\" ");
          str.Append("/>\n");
        }
        // Transfers are written in a separate pass after every withholding, so each group stays
        // together in list order.
        foreach(eIMPLocal imp0 in imp) {
          if(imp0.tipo != "T") continue;
          if(imp0.importe == 0) {
            continue;
          }
          str.Append("<implocal:TrasladosLocales ");
          str.Append("ImpLocTrasladado=\"");
          str.Append(imp0.clave);
          str.Append("\" ");
          str.Append("TasadeTraslado=\"");
          str.Append(R.t_valor(imp0.tasa));
          str.Append("\" ");
          str.Append("Importe=\"");
          str.Append(R.t_valor(imp0.importe));
          str.Append("\" ");
          str.Append("/>\n");
        }
        str.Append("</implocal:ImpuestosLocales>\n");
        return str.ToString();
      }
      /// <summary>
      /// Writes one self-closed donat:Donatarias element per list entry with no enclosing element,
      /// so a list of two yields two sibling elements. The version is fixed at 1.1. noAutorizacion
      /// and leyenda pass through R.b, and fechaAutorizacion through Q.editf with pattern
      /// aaaa-mm-dd.
      /// </summary>
      public static string genXML(List<Donatarias> donat) {
        /* Retorna una cadena con la generación de DONATARIAS */
        if(donat == null) return "";
        if(donat.Count<=0) return "";
        StringBuilder str = new StringBuilder();
        foreach(Donatarias dd in donat) {
          str.Append("<donat:Donatarias version=\"1.1\" noAutorizacion=\"");
          str.Append(R.b(dd.noAutorizacion));
          str.Append("\" fechaAutorizacion=\"");
          str.Append(Q.editf(dd.fechaAutorizacion,"aaaa-mm-dd"));
          str.Append("\" leyenda=\"");
          str.Append(R.b(dd.leyenda));
          str.Append("\" />\n");
        }
        return str.ToString();
      }
      /// <summary>
      /// Wraps every entry in one spei:Complemento_SPEI element. Each entry becomes a SPEI_Tercero
      /// whose attributes hold the operation data and whose two children describe the ordering and
      /// beneficiary sides. A null or empty list returns an empty string instead of an empty
      /// wrapper.
      /// </summary>
      public static string genXML(List<SPEI> spei) {
        /* Retorna una cadena con la generación del XML para SPEI */
        if(spei == null) return "";
        if(spei.Count <= 0) return "";
        StringBuilder str = new StringBuilder();
        str.Append("<spei:Complemento_SPEI>\n");
        foreach(SPEI dd in spei) {
          str.Append("<spei:SPEI_Tercero ");
          str.Append("FechaOperacion=\"");
          // FechaHora is read twice, through Q.editf with a date pattern for FechaOperacion and a
          // time pattern for Hora, so one value supplies both attributes.
          str.Append(Q.editf(dd.FechaHora, "aaaa-mm-dd"));
          str.Append("\" ");
          str.Append("Hora=\"");
          str.Append(Q.editf(dd.FechaHora, "hh:mm:ss"));
          str.Append("\" ");
          str.Append("ClaveSPEI=\"");
          str.Append(dd.ClaveSPEI);
          str.Append("\" ");
          // sello, numeroCertificado and cadenaCDA are copied verbatim into attributes.
          str.Append("sello=\"");
          str.Append(dd.sello);
          str.Append("\" ");
          str.Append("numeroCertificado=\"");
          str.Append(dd.numeroCertificado);
          str.Append("\" ");
          str.Append("cadenaCDA=\"");
          str.Append(dd.cadenaCDA);
          str.Append("\" ");
          str.Append(" >\n");

          // Ordenante takes the O_-prefixed fields and is always written, empty values included.
          str.Append("<spei:Ordenante ");
          str.Append("BancoEmisor=\"");
          str.Append(dd.BancoEmisor);
          str.Append("\" ");
          str.Append("Nombre=\"");
          str.Append(dd.O_Nombre);
          str.Append("\" ");
          str.Append("TipoCuenta=\"");
          str.Append(dd.O_TipoCuenta);
          str.Append("\" ");
          str.Append("Cuenta=\"");
          str.Append(dd.O_Cuenta);
          str.Append("\" ");
          str.Append("RFC=\"");
          str.Append(dd.O_RFC);
          str.Append("\" ");
          str.Append(" />\n");
          
          // Beneficiario takes the B_-prefixed fields and, like Ordenante, is always written.
          str.Append("<spei:Beneficiario ");
          str.Append("BancoReceptor=\"");
          str.Append(dd.BancoReceptor);
          str.Append("\" ");
          str.Append("Nombre=\"");
          str.Append(dd.B_Nombre);
          str.Append("\" ");
          str.Append("TipoCuenta=\"");
          str.Append(dd.B_TipoCuenta);
          str.Append("\" ");
          str.Append("Cuenta=\"");
          str.Append(dd.B_Cuenta);
          str.Append("\" ");
          str.Append("RFC=\"");
          str.Append(dd.B_RFC);
          str.Append("\" ");
          str.Append("Concepto=\"");
          str.Append(dd.B_Concepto);
          str.Append("\" ");
          // IVA is optional and only a positive B_IVA writes it, while MontoPago is always
          // written; both are appended directly rather than through a helper.
          if(dd.B_IVA > 0.0m) {
            str.Append("IVA=\"");
            str.Append(dd.B_IVA);
            str.Append("\" ");
          }
          str.Append("MontoPago=\"");
          str.Append(dd.B_MontoPago);
          str.Append("\" ");
          str.Append(" />\n");
          str.Append("</spei:SPEI_Tercero>\n");
        }
        str.Append("</spei:Complemento_SPEI>\n");
        return str.ToString();
      }
      /// <summary>
      /// Writes the decreto root with TipoDeDecreto, then a renewal block for "01" or a
      /// substitution block for "02". Any other value yields just the root start and end tags.
      /// Inside either block, each entry of renova.veh produces a used-vehicle element followed by
      /// a new-vehicle element. renova.veh is enumerated without a null check, so it must be
      /// non-null.
      /// </summary>
      public static string genXML(RenovacionVehiculos renova) {
        /* Retorna una cadena con la generación del complemento para renovación de vehículos */
        if(renova == null) return "";
        StringBuilder str = new StringBuilder();
        str.Append("<decreto:renovacionysustitucionvehiculos  Version=\"1.0\" ");
        str.Append("TipoDeDecreto=\"");
        str.Append(renova.TipoDeDecreto);
        str.Append("\" ");
        str.Append(" >\n");
        // The 01 branch uses the container DecretoRenovVehicular and the element name
        // VehiculosUsadosEnajenadoPermAlFab.
        if(renova.TipoDeDecreto == "01") {
          str.Append("<decreto:DecretoRenovVehicular ");
          // primero makes the first vehicle supply VehEnaj and close the start tag of the
          // container; VehEnaj on later entries is never read. Example: three entries write
          // VehEnaj once, from the first, then three pairs of child elements.
          bool primero = true;
          foreach(RenovacionVehiculos2 renova2 in renova.veh) {
            if(primero) {
              str.Append("VehEnaj=\"");
              str.Append(renova2.VehEnaj);
              str.Append("\" ");
              str.Append(" >\n");
              primero = false;
            }
            str.Append("<decreto:VehiculosUsadosEnajenadoPermAlFab ");
            str.Append("PrecioVehUsado=\"");
            // PrecioVehUsado is written with its own ToString, not through a helper.
            str.Append(renova2.PrecioVehUsado.ToString());
            str.Append("\" ");
            str.Append("TipoVeh=\"");
            str.Append(renova2.TipoVeh);
            str.Append("\" ");
            str.Append("Marca=\"");
            str.Append(renova2.Marca);
            str.Append("\" ");
            str.Append("TipooClase=\"");
            str.Append(renova2.TipooClase);
            str.Append("\" ");
            str.Append("Año=\"");
            str.Append(renova2.Anio);
            str.Append("\" ");
            // Modelo, NIV, NumSerie and NumMotor are each omitted when empty, while NumPlacas,
            // NumFolTarjCir and Foliofiscal that follow are always written.
            if(renova2.Modelo!="") {
              str.Append("Modelo=\"");
              str.Append(renova2.Modelo);
              str.Append("\" ");
            }
            if(renova2.NIV!="") {
              str.Append("NIV=\"");
              str.Append(renova2.NIV);
              str.Append("\" ");
            }
            if(renova2.NumSerie!="") {
              str.Append("NumSerie=\"");
              str.Append(renova2.NumSerie);
              str.Append("\" ");
            }
            if(renova2.NumMotor!="") {
              str.Append("NumMotor=\"");
              str.Append(renova2.NumMotor);
              str.Append("\" ");
            }
            str.Append("NumPlacas=\"");
            str.Append(renova2.NumPlacas);
            str.Append("\" ");
            str.Append("NumFolTarjCir=\"");
            str.Append(renova2.NumFolTarjCir);
            str.Append("\" ");
            str.Append("Foliofiscal=\"");
            str.Append(renova2.Foliofiscal);
            str.Append("\" ");
            // NumPedIm also governs FechaRegulVeh: both appear together or neither does, whatever
            // FechaRegulVeh holds.
            if(renova2.NumPedIm!="") {
              str.Append("NumPedIm=\"");
              str.Append(renova2.NumPedIm);
              str.Append("\" ");
              str.Append("FechaRegulVeh=\"");
              str.Append(Q.editf(renova2.FechaRegulVeh,"aaaa-mm-dd"));
              str.Append("\" ");
            }
            // Aduana is optional on its own, independently of NumPedIm.
            if(renova2.Aduana!="") {
              str.Append("Aduana=\"");
              str.Append(renova2.Aduana);
              str.Append("\" ");
            }
            str.Append(" />\n");
            // The new-vehicle element always carries Año and NumPlacas from the nvo_ fields, while
            // Modelo and RFC appear only when non-empty.
            str.Append("<decreto:VehiculoNuvoSemEnajenadoFabAlPerm ");
            str.Append("Año=\"");
            str.Append(renova2.nvo_Anio);
            str.Append("\" ");
            if(renova2.nvo_Modelo!="") {
              str.Append("Modelo=\"");
              str.Append(renova2.nvo_Modelo);
              str.Append("\" ");
            }
            str.Append("NumPlacas=\"");
            str.Append(renova2.nvo_NumPlacas);
            str.Append("\" ");
            if(renova2.nvo_RFC!="") {
              str.Append("RFC=\"");
              str.Append(renova2.nvo_RFC);
              str.Append("\" ");
            }
            str.Append(" />\n");
          }
          str.Append("</decreto:DecretoRenovVehicular>\n");
        }
        // The 02 branch repeats the 01 logic, with the container DecretoSustitVehicular, the
        // element name VehiculoUsadoEnajenadoPermAlFab and an extra NumFolAvisoint attribute.
        if(renova.TipoDeDecreto == "02") {
          str.Append("<decreto:DecretoSustitVehicular ");
          // Same first-entry rule as the renewal branch: VehEnaj comes from the first vehicle
          // only.
          bool primero = true;
          foreach(RenovacionVehiculos2 renova2 in renova.veh) {
            if(primero) {
              str.Append("VehEnaj=\"");
              str.Append(renova2.VehEnaj);
              str.Append("\" ");
              str.Append(" >\n");
              primero = false;
            }
            str.Append("<decreto:VehiculoUsadoEnajenadoPermAlFab ");
            str.Append("PrecioVehUsado=\"");
            str.Append(renova2.PrecioVehUsado.ToString());
            str.Append("\" ");
            str.Append("TipoVeh=\"");
            str.Append(renova2.TipoVeh);
            str.Append("\" ");
            str.Append("Marca=\"");
            str.Append(renova2.Marca);
            str.Append("\" ");
            str.Append("TipooClase=\"");
            str.Append(renova2.TipooClase);
            str.Append("\" ");
            str.Append("Año=\"");
            str.Append(renova2.Anio);
            str.Append("\" ");
            if(renova2.Modelo!="") {
              str.Append("Modelo=\"");
              str.Append(renova2.Modelo);
              str.Append("\" ");
            }
            if(renova2.NIV!="") {
              str.Append("NIV=\"");
              str.Append(renova2.NIV);
              str.Append("\" ");
            }
            if(renova2.NumSerie!="") {
              str.Append("NumSerie=\"");
              str.Append(renova2.NumSerie);
              str.Append("\" ");
            }
            if(renova2.NumMotor!="") {
              str.Append("NumMotor=\"");
              str.Append(renova2.NumMotor);
              str.Append("\" ");
            }
            str.Append("NumPlacas=\"");
            str.Append(renova2.NumPlacas);
            str.Append("\" ");
            str.Append("NumFolTarjCir=\"");
            str.Append(renova2.NumFolTarjCir);
            str.Append("\" ");
            // NumFolAvisoint is written only in this substitution branch, and always, even when
            // empty.
            str.Append("NumFolAvisoint=\"");
            str.Append(renova2.NumFolAvisoint);
            str.Append("\" ");
            str.Append("Foliofiscal=\"");
            str.Append(renova2.Foliofiscal);
            str.Append("\" ");
            if(renova2.NumPedIm!="") {
              str.Append("NumPedIm=\"");
              str.Append(renova2.NumPedIm);
              str.Append("\" ");
              str.Append("FechaRegulVeh=\"");
              str.Append(Q.editf(renova2.FechaRegulVeh, "aaaa-mm-dd"));
              str.Append("\" ");
            }
            if(renova2.Aduana!="") {
              str.Append("Aduana=\"");
              str.Append(renova2.Aduana);
              str.Append("\" ");
            }
            str.Append(" />\n");
            str.Append("<decreto:VehiculoNuvoSemEnajenadoFabAlPerm ");
            str.Append("Año=\"");
            str.Append(renova2.nvo_Anio);
            str.Append("\" ");
            if(renova2.nvo_Modelo!="") {
              str.Append("Modelo=\"");
              str.Append(renova2.nvo_Modelo);
              str.Append("\" ");
            }
            str.Append("NumPlacas=\"");
            str.Append(renova2.nvo_NumPlacas);
            str.Append("\" ");
            if(renova2.nvo_RFC!="") {
              str.Append("RFC=\"");
              str.Append(renova2.nvo_RFC);
              str.Append("\" ");
            }
            str.Append(" />\n");
          }
          str.Append("</decreto:DecretoSustitVehicular>\n");
        }
        // The root is closed in every case, including TipoDeDecreto values other than 01 and 02.
        str.Append("</decreto:renovacionysustitucionvehiculos>\n");
        return str.ToString();
      }
    }
    #endregion
  }
}
