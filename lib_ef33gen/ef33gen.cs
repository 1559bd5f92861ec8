/*
 * Checks a comprobante object against a chain of rules and writes it out as CFDI version 3.3 XML
 * text. verifica walks the header, currency, emisor, receptor, totals, related UUIDs, conceptos
 * and complements in that order. It returns the first failing message, or "" when every rule
 * passes, and trims several text fields of the object in place. genera_xml refuses objects that
 * already carry a uuid or whose amounts have too many decimals. It then appends the root tag,
 * Emisor, Receptor, Conceptos, Impuestos and Complemento as text. When the object has no
 * document-level impuestos, genera_xml rebuilds that list from the concept taxes through sumaImp,
 * so both methods change the object they are given.
 */
using System;
using lib_complemento = sellaTimbra40.Clases.lib_complemento;
using System.Collections.Generic;
using System.Text;
namespace lib_ef33gen
{
    /// <summary>
    /// All members are static and there are no fields, so the only state verifica and genera_xml
    /// share is the eComprobante33 object both of them modify; genera_xml does not call verifica
    /// itself.
    /// </summary>
    public class ef33gen
    {

        /// <summary>
        /// Runs the full check with catalog lookups on, which adds the moneda, LugarExpedicion
        /// postal code and pedimento checks and takes the decimal limit from the currency catalog.
        /// </summary>
        public static string verifica(lib_ef33.eComprobante33 cm1)
        {
            return verifica(cm1, true);
        }

        /// <summary>
        /// Returns "" when every rule passes, otherwise the message of the first rule that fails;
        /// only the complement checks at the end gather several messages into one string. With
        /// valida_cat false the moneda, postal code and pedimento catalog lookups are skipped and
        /// the decimal limit stays at 2, but the RegimenFiscal catalog checks still run.
        /// </summary>
        public static string verifica(lib_ef33.eComprobante33 cm1, bool valida_cat)
        {
            // ert is reused as a scratch string: first for catalog results, then to gather
            // complement messages per concepto and again for the whole document.
            String ert = "";
            // err1 first holds the expected total computed from the parts, then is reset inside
            // the concepto section.
            decimal err1;
            try
            {

                // comprobante33
                if (!(lib_q.Q.dentro(cm1.tipo, "I,E,T,P,N")))
                    return "TipoComprobante Invalido:" + cm1.tipo;
                // folio is trimmed in place, so the caller keeps the trimmed value even when a
                // later rule fails.
                cm1.folio = cm1.folio.Trim();
                if (cm1.folio.Contains("|"))
                    return "Folio tiene |";
                // A default DateTime has year 1, so an unset fecha is refused here.
                if (cm1.fecha.Year < 1900)
                    return "Fecha Comprobante invalida";
                // An empty MetodoPago passes this rule; the per-type rules below decide whether it
                // is required or must be omitted.
                if ((cm1.metodo_pago != "") && (!lib_q.Q.dentro(cm1.metodo_pago, "PUE,PPD")))
                    return "MetodoPago invalido";
                if (cm1.emisor_regimen == "")
                    return "No hay Regimen Fiscal";
                // The regime code must be exactly three characters, so a longer or shorter code
                // fails here before the catalog check further down.
                if (cm1.emisor_regimen.Length != 3)
                    return "Regimen Fiscal debe ser solo 3 numeros para Nomina 1.2";
                if (cm1.lugar_expedicion == "")
                    return "Lugar Expedicion vacio";
                if (valida_cat)
                {
                    // The catalog returns "" for an accepted currency, and any other text counts
                    // as a failure.
                    if (lib_catCfdi33.catCfdi33.valida_moneda(cm1.moneda) != "")
                        return "Moneda: " + cm1.moneda + "  invalida";
                }
                // Negatives are refused first, so the later sign-based rules (T and P amounts must
                // be zero, MXN rate 0 or 1) only ever see values of zero or above.
                if (cm1.tipo_cambio < 0)
                    return "Tipo de Cambio Invalido";
                if (cm1.subtotal < 0)
                    return "subtotal invalido";
                if (cm1.descuento < 0)
                    return "descuento invalido";
                if (cm1.total < 0)
                    return "Total Negativo";
                // Example: subtotal 100 with descuento 120 fails, while a descuento equal to the
                // subtotal is allowed.
                if (cm1.descuento > cm1.subtotal)
                    return "Comprobante:Descuento debe ser menor igual que Comprobante:Subtotal";
                // LugarExpedicion must pass Q.es_num and be exactly five characters, so "01000"
                // passes and "1000" fails on length.
                if ((cm1.lugar_expedicion == "") || (!lib_q.Q.es_num(cm1.lugar_expedicion)) || (cm1.lugar_expedicion.Length != 5))
                    return "LugarExpedicion es el Codigo Postal";
                if (valida_cat)
                {
                    // The postal code catalog is consulted only with valida_cat, so with it off
                    // any five-character value accepted above is kept.
                    if (!lib_domicilio.DOM.valida_cp2(cm1.lugar_expedicion))
                        return "El valor del atributo LugarExpedicion no cumple con un valor del catalogo c_CodigoPostal";
                }

                //TipoDeComprobante=T,P,N y CondicionesDePago
                if (lib_q.Q.dentro(cm1.tipo, "T,P,N"))
                    if (cm1.cond_pago != "")
                        return "Se debe omitir el atributo CondicionesDePago cuando el TipoDeComprobante es T, P o N.";
                // The else binds to the inner if, so MetodoPago is only examined for T or P when
                // FormaPago is empty; a T with both filled reports the FormaPago message.
                if (lib_q.Q.dentro(cm1.tipo, "T,P"))
                    if (cm1.forma_pago != "")
                        return "Se debe omitir los atributos FormaPago cuando el TipoDeComprobante es T o P.";
                    else
                        if (cm1.metodo_pago != "")
                        return "Se debe omitir los atributos MetodoPago cuando el TipoDeComprobante es T o P.";

                //TipoDeComprobante=I,E y MetodoPago
                if (lib_q.Q.dentro(cm1.tipo, "I,E"))
                    if (cm1.metodo_pago == "")
                        return "MetodoPago vacio con TipoDeComprobante es I o E.";

                //Tipos de Cambio
                if ((cm1.moneda != "MXN") && (cm1.moneda != "XXX"))
                {
                    // Inside this block moneda is neither MXN nor XXX, so type N fails at once,
                    // and a rate of zero or less counts as missing; for example, USD with
                    // tipo_cambio 0 fails.
                    if (cm1.tipo == "N")
                        return "Moneda debe ser MXN para TipoDeComprobante=N";
                    if (cm1.tipo_cambio <= 0)
                        return "TipoCambio se debe registrar cuando la moneda no es MXN ni XXX";
                }

                // Zero stands for an unregistered rate, so MXN accepts 0 or exactly 1; 1.00 passes
                // because decimal equality ignores trailing zeros, while 20.5 fails.
                if (cm1.moneda == "MXN")
                    if ((cm1.tipo_cambio != 1) && (cm1.tipo_cambio != 0))
                        return "TipoCambio para moneda MXN debe ser \"1\" o no registrarse";

                if (cm1.moneda == "XXX")
                {
                    if (cm1.tipo == "N")
                        return "Moneda debe ser MXN para TipoDeComprobante=N";
                    // XXX needs the rate left at zero; genera_xml writes TipoCambio only when it
                    // is above zero, so a zero rate never reaches the XML.
                    if (cm1.tipo_cambio != 0)
                        return "No se debe registrar atributo Comprobante:TipoCambio para moneda XXX";
                }

                //TipoDeComprobante=T o P
                if ((cm1.tipo == "T") || (cm1.tipo == "P"))
                {
                    // Negatives were already refused above, so "greater than zero" here means any
                    // amount that is not exactly zero.
                    if (cm1.subtotal > 0)
                        return "Cuando el TipoDeComprobante sea T o P el importe registrado en el atributo debe ser igual a cero.";
                    if (cm1.descuento > 0)
                        return "Descuento Global no debe exitir para TipoDeComprobante T o P";
                    if (cm1.total > 0)
                        return "Total debe ser cero para TipoDeComprobante T o P";
                }

                //Decimales de Moneda 
                int decimales_mon = 2;
                // The limit defaults to two places; with catalog checks on it comes from
                // decimales_moneda for the currency, which is the value genera_xml always uses.
                if (valida_cat)
                {
                    decimales_mon = lib_catCfdi33.catCfdi33.decimales_moneda(cm1.moneda);
                }

                // Each amount is compared by the value R.dec1 returns against decimales_mon; with
                // a limit of 2, any amount for which R.dec1 gives 3 is refused.
                if (lib_r.R.dec1(cm1.subtotal) > decimales_mon)
                    return "Subtotal tiene mas decimales que permitidos por " + cm1.moneda;
                if (lib_r.R.dec1(cm1.descuento) > decimales_mon)
                    return "Descuento tiene mas decimales que permitidos por " + cm1.moneda;
                if (lib_r.R.dec1(cm1.total) > decimales_mon)
                    return "Total tiene mas  decimales  que permitidos por " + cm1.moneda;
                if (lib_r.R.dec1(cm1.totIMPUreten) > decimales_mon)
                    return "Total Impuestos retenidos  tiene mas  decimales  que permitidos por " + cm1.moneda;
                if (lib_r.R.dec1(cm1.totIMPUtras) > decimales_mon)
                    return "Total Impuestos trasladados tiene mas  decimales  que permitidos por " + cm1.moneda;

                //CONTROLA EMISOR:
                if (!lib_catCfdi33.catCfdi33.RegimenFiscal_valida(cm1.emisor_regimen))
                    return "El valor del atributo Regimen no cumple con un valor del catálogo c_RegimenFiscal.";

                String desc_regimen, es_moral, es_fisica;
                desc_regimen = "";
                es_moral = "";
                es_fisica = "";

                // RegimenFiscal_desc2 fills the description and the moral and physical flags
                // through out parameters; a non-empty return means the regime was not found.
                ert = lib_catCfdi33.catCfdi33.RegimenFiscal_desc2(cm1.emisor_regimen, out desc_regimen, out es_moral, out es_fisica);
                if (ert != "")
                    return "Regimen Fiscal no encontrado " + cm1.emisor_regimen;
                // The flags are lowercased so that "Si" or "SI" from the catalog compares equal to
                // "si".
                es_moral = es_moral.ToLower();
                es_fisica = es_fisica.ToLower();

                // The required flag is chosen by emisor_rfc length: 12 characters need the moral
                // flag, 13 need the physical flag, and any other length skips this rule. The
                // length is taken before emisor_rfc is trimmed further down, so padding spaces can
                // move a value into another branch.
                if (cm1.emisor_rfc.Length == 12)
                {
                    if (es_moral != "si")
                        return "El atributo Regimen " + cm1.emisor_regimen + "  no cumple con un valor de acuerdo al tipo de persona moral." + es_moral;
                }
                else
                {
                    if (cm1.emisor_rfc.Length == 13)
                        if (es_fisica != "si")
                            return "El atributo Regimen no cumple con un valor de acuerdo al tipo de persona física.";
                }



                // This tests the untrimmed name; the same pipe test runs again after the trim
                // below.
                if (cm1.receptor_nombre.Contains("|"))
                    return "Nombre Receptor tiene |";

                if ((cm1.receptor_ResidenciaFiscal == "MEX"))
                    return "Receptor:ResidenciaFiscal es para extranjeros solamente";

                // NumRegIdTrib and ResidenciaFiscal must appear together, and when NumRegIdTrib is
                // empty the cce11 complement may not be present.
                if (cm1.receptor_NumRegIdTrib != "")
                {
                    if (cm1.receptor_ResidenciaFiscal == "")
                        return "Receptor:ResidenciaFiscal es obligatorio si hay Receptor:NumRegIdTrib";
                }
                else
                {
                    if (cm1.cce11 != null)
                        return "Receptor:NumRegIdTrib  debe existir con Complemento ComercioExterior";
                }

                if (cm1.receptor_ResidenciaFiscal != "")
                {
                    // valida_pais returns "" for an accepted country code.
                    ert = lib_domicilio.DOM.valida_pais(cm1.receptor_ResidenciaFiscal);
                    if (ert != "")
                        return "Receptor:ResidenciaFiscal invalido " + cm1.receptor_ResidenciaFiscal;
                    if (cm1.receptor_NumRegIdTrib == "")
                        return "Receptor:NumRegIdTrib es obligatoria si se pone Receptor:ResidenciaFiscal";

                    if ((cm1.receptor_ResidenciaFiscal == "USA") || (cm1.receptor_ResidenciaFiscal == "CAN"))
                    {
                        // For USA and CAN the tax id must also pass R.valida_expReg with the
                        // pattern [0-9]{9}.
                        if (!lib_r.R.valida_expReg("[0-9]{9}", cm1.receptor_NumRegIdTrib))
                            return "Receptor:NumRegIdTrib no cumple con el patrón publicado en la columna \"Formato de registro de identidad tributaria\" del país";
                    }
                }
                // These two sums take every local tax plus every document-level impuesto, and
                // count any tipo other than R as transferred; the total rule below uses the
                // separate _1 sums instead.
                decimal impLocTrasla8, impLocRetenc7;

                impLocTrasla8 = 0;
                impLocRetenc7 = 0;

                // Besides summing, this loop refuses a local tax with an empty clave or a negative
                // tasa or importe.
                if (cm1.implocal != null)
                    foreach (lib_complemento.eIMPLocal im in cm1.implocal)
                    {
                        if (im.tipo == "R")
                            impLocRetenc7 += im.importe;
                        else
                            impLocTrasla8 += im.importe;
                        if(im.clave=="")
                            return "Clave Impuesto Local vacia";
                        if (im.tasa < 0)
                            return "Tasa Impuesto Local " + im.clave + "  menor cero";
                        if (im.importe < 0)
                            return "Importe Impuesto Local " + im.clave + "  menor cero";

                    }

                // cm1.impuestos is iterated without a null test, so a null list raises an
                // exception that the catch turns into an "ERR Verifica:" message.
                foreach (lib_ef33.eImpuestos33 iim in cm1.impuestos)
                {
                    if (iim.tipo == "R")
                        impLocRetenc7 += iim.Importe;
                    else
                        impLocTrasla8 += iim.Importe;
                }

                decimal impLocTrasla8_1, impLocRetenc7_1;

                impLocTrasla8_1 = 0;
                impLocRetenc7_1 = 0;

                // Unlike the first pass, only tipo R and T are counted here, so a local tax with
                // any other tipo does not change the expected total.
                if (cm1.implocal != null)
                    foreach (lib_complemento.eIMPLocal im in cm1.implocal)
                    {
                        if (im.tipo == "R")
                            impLocRetenc7_1 += im.importe;
                        if (im.tipo == "T")
                            impLocTrasla8_1 += im.importe;
                    }

                // Expected total = subtotal - descuento + transferred - withheld + local
                // transferred - local withheld, compared exactly with no rounding tolerance; for
                // example, 1000 - 100 + 144 - 0 + 10 - 0 = 1054, so a total of 1054.00 passes and
                // 1053.99 fails.
                err1 = cm1.subtotal - cm1.descuento + cm1.totIMPUtras - cm1.totIMPUreten + impLocTrasla8_1 - impLocRetenc7_1;
                if (cm1.total != err1)
                    return "Total invalido debe ser (" + err1 +")  subtotal=" + cm1.subtotal + "  -descuento=" + cm1.descuento + "  +impuestos_trasladados=" + cm1.totIMPUtras + "   -impuestos_retenidos=" + cm1.totIMPUreten + "  total=" + cm1.total;


                //CONTROLA EMISOR:
                cm1.emisor_rfc = cm1.emisor_rfc.Trim();
                if (cm1.emisor_rfc.Contains("|"))
                    return "RFC Emisor tiene |";
                if (cm1.emisor_rfc == "")
                    return "RFC Emisor an blanco";
                cm1.emisor_nombre = cm1.emisor_nombre.Trim();
                if (cm1.emisor_nombre.Contains("|"))
                    return "Nombre Emisor tiene |";
                if (cm1.emisor_nombre == "")
                    return "Nombre Emisor Requerido";


                // CONTROLA RECEPTOR:
                cm1.receptor_rfc = cm1.receptor_rfc.Trim();
                if (cm1.receptor_rfc.Contains("|"))
                    return "RFC Receptor tiene |";
                if (cm1.receptor_rfc == "")
                    return "RFC Receptor en blanco";
                // The receptor name may stay empty; only a pipe character is refused.
                cm1.receptor_nombre = cm1.receptor_nombre.Trim();
                if (cm1.receptor_nombre.Contains("|"))
                    return "Nombre Receptor tiene |";

                //CONTROLA CFDIRELACIONADOS:
                if (cm1.relacionados != null)
                    foreach (lib_ef33.eCfdiRelacionados33 rel in cm1.relacionados)
                    {
                        // Each related group needs a TipoRelacion, and every UUID in its lrel list
                        // must pass R.valida_uuid; an empty lrel list passes.
                        if (rel.TipoRelacion == "")
                            return "TipoRelacion vacia";
                        foreach (String u12 in rel.lrel)
                        {
                            if (!lib_r.R.valida_uuid(u12))
                                return "UUID en Relacionados invalida: " + u12;
                        }

                    }

                //CONTROLA CONCEPTOS:
                if (cm1.conceptos.Count <= 0)
                    return "No hay Conceptos";
                err1 = 0;
                // Conceptos are checked in list order and the first failure is reported with its
                // partida; Unidad, NoIdentificacion and Descripcion are trimmed in place as they
                // are checked.
                foreach (lib_ef33.eConcepto33 cp in cm1.conceptos)
                {
                    // Cantidad must be strictly positive, so zero and negative values get the same
                    // message.
                    if (cp.Cantidad <= 0)
                        return "Partida " + cp.partida + " tiene cantidad cero";
                    cp.Unidad = cp.Unidad.Trim();
                    if (cp.Unidad.Contains("|"))
                        return "Partida: " + cp.partida + " Unidad Medida contiene |";
                    cp.NoIdentificacion = cp.NoIdentificacion.Trim();
                    if (cp.NoIdentificacion.Contains("|"))
                        return "Partida: " + cp.partida + " Identificacion contiene |";
                    cp.Descripcion = cp.Descripcion.Trim();
                    if (cp.Descripcion.Contains("|"))
                        return "Partida: " + cp.partida + " Descripcion contiene |";
                    if (cp.Descripcion == "")
                        return "Partida: " + cp.partida + "  no tiene descripcion";
                    if (cp.ValorUnitario < 0)
                        return "Partida: " + cp.partida + "  valor unitario negativo";
                    if (cp.Importe < 0)
                        return "Partida: " + cp.partida + "  importe negativo";
                    if (cp.Descuento < 0)
                        return "Partida: " + cp.partida + "  descuento negativo";
                    // Concept amounts are held to six places, not to decimales_mon, even though
                    // the Importe message prints the currency limit.
                    if (lib_r.R.dec1(cp.ValorUnitario) > 6)
                        return "Partida: " + cp.partida + " ValorUnitario mas de 6 decimales";
                    if (lib_r.R.dec1(cp.Importe) > 6)
                        return "Partida: " + cp.partida + " Importe mas decimales de los permitidos " + cm1.moneda+"  "+decimales_mon;
                    // For T and P documents any concept discount is refused, in line with the
                    // zero-amount rule for the header.
                    if (lib_q.Q.dentro(cm1.tipo, "T,P"))
                        if (cp.Descuento > 0)
                            return "Partida: " + cp.partida + " tiene Descuento y es TipoDeComprobante T o P";

                    // Every concept tax needs an Impuesto from 001, 002 or 003 that passes
                    // Q.dentro, a TipoFactor of Tasa, Cuota or Exento, and a non-negative Base and
                    // Importe.
                    foreach (lib_ef33.eImpConc33 imp in cp.impu)
                    {
                        if (!lib_q.Q.dentro(imp.Impuesto, "001,002,003"))
                            return "Clave Impuesto invalido: " + imp.Impuesto;
                        if (!lib_q.Q.dentro(imp.TipoFactor, "Tasa,Cuota,Exento"))
                            return "TipoFactor invalido: " + imp.TipoFactor + " para Impuesto: " + imp.Impuesto;

                        if (imp.Base < 0)
                            return imp.Impuesto + " Base es negativa";
                        if (imp.Importe < 0)
                            return imp.Impuesto + " Impuesto es negativo";
                    }


                    err1 += cp.Importe;
                    // ert is cleared for each concepto so that messages from one partida are not
                    // carried into the next; the educational, vehicle and third-party complement
                    // messages are concatenated first.
                    ert = "";

                    ert += lib_complemento.CC.valida(cp.l_edu);
                    ert += lib_complemento.CC.valida(cp.veh);
                    ert += lib_complemento.CC.valida(cp.terceros);

                    // Pedimentos are checked against the catalog only with valida_cat;
                    // validaPedimento returns "" for an accepted number, and each failure is
                    // appended followed by a comma and a space.
                    if ((cp.inf_adu != null) && (valida_cat))
                    {
                        foreach (lib_ef33.eInf_aduanera33 ii in cp.inf_adu)
                        {
                            String ped1 = lib_catCfdi33.catCfdi33.validaPedimento(ii.pedimento);
                            if (ped1 != "")
                                ert += "Pedimento Invalido " + ii.pedimento + "  " + ped1 + ", ";
                        }
                    }
                    // A concepto fails when any gathered complement or pedimento message is
                    // non-empty, and all of them are reported together with its partida.
                    if (ert != "")
                        return "Partida: " + cp.partida + "  " + ert;
                }

                if (cm1.uuid != "")
                {
                    // A stored uuid only gets a length check, so any 36-character text passes.
                    if (cm1.uuid.Length != 36)
                        return "UUID no es de 36 caracteres";
                }

                // Every document-level complement is validated and the messages are concatenated,
                // so several failures can come back in one string; pago10 goes through
                // ePago10.valida.
                ert = "";
                ert += lib_complemento.CC.valida(cm1.implocal);
                ert += lib_complemento.CC.valida(cm1.donat);
                ert += lib_complemento.CC.valida(cm1.nominas12);
                ert += lib_complemento.CC.valida(cm1.notario);
                ert += lib_complemento.CC.valida(cm1.ine);
                ert += lib_complemento.CC.valida(cm1.divisas);
                ert += lib_complemento.CC.valida(cm1.aerolineas);
                ert += lib_complemento.CC.valida(cm1.leyendas);
                ert += lib_complemento.CC.valida(cm1.pfic);
                ert += lib_complemento.CC.valida(cm1.pagoenespecie);
                ert += lib_complemento.CC.valida(cm1.valesdedespensa);
                ert += lib_complemento.CC.valida(cm1.tpe);
                ert += lib_complemento.CC.valida(cm1.arte);
                ert += lib_complemento.CC.valida(cm1.destruccion);
                ert += lib_complemento.CC.valida(cm1.parciales);
                ert += lib_complemento.CC.valida(cm1.cce11);
                ert += lib_complemento.CC.valida(cm1.ecc11);
                ert += lib_complemento.CC.valida(cm1.cdc);
                ert += lib_complemento.CC.valida(cm1.renova);
                ert += lib_complemento.CC.valida(cm1.vu);
                ert += lib_complemento.CC.valida(cm1.detallista);
                ert +=lib_pago10.ePago10.valida(cm1.pago10);
                if (ert != "")
                    return ert;

            }
            catch (Exception ee)
            {
                // Any exception during the checks, such as Trim on a null string field, comes back
                // as text with an "ERR Verifica:" prefix instead of being thrown, so callers only
                // need to test for "".
                return "ERR Verifica: " + ee.Message;
            }
            return "";

        }
        /// <summary>
        /// Adds valor to the entry for cve, or creates the entry with valor as its start. For
        /// example, with "T|002|Tasa|0.160000" at 16, adding 4 leaves 20. The scan returns right
        /// after the write, so the enumerator is never advanced once the dictionary has changed.
        /// </summary>
        private static void sumaImp(Dictionary<string, decimal> limp8, string cve, decimal valor)
        {
            foreach (KeyValuePair<string, decimal> pp in limp8)
            {
                if (pp.Key == cve)
                {
                    limp8[pp.Key] = pp.Value + valor;
                    return;
                }
            }
            limp8.Add(cve, valor);
        }

        /// <summary>
        /// Builds the picture "z(14)" and appends ".9(n)" when decimals are wanted; 2 gives
        /// "z(14).9(2)" and 0 gives "z(14)" alone. The picture and the value go to Q.editn, and the
        /// result is trimmed.
        /// </summary>
        private static string importeMon(decimal val,int decimales_mon)
        {
            string val1 = "";
            string formato = "z(14)";
            if (decimales_mon > 0)
                formato = formato + ".9(" + decimales_mon + ")";
           val1 = lib_q.Q.editn(val, formato).Trim();
            return val1;
        }
        /// <summary>
        /// Returns the XML text, or an error message starting with "@@"; real output never starts
        /// that way because it opens with the XML declaration. The object is changed when its
        /// impuestos list is empty.
        /// </summary>
        public static string genera_xml(lib_ef33.eComprobante33 c1)
        {
            if (c1.uuid != "")
                return "@@Ya tiene Timbre ";
            bool hasEduca = false;
            bool hasVen = false;
            bool hasTer = false;
            // The decimal limit always comes from the currency catalog here, unlike verifica,
            // where it can stay at 2.
            int decimales_mon = lib_catCfdi33.catCfdi33.decimales_moneda(c1.moneda);
            if (lib_r.R.dec1(c1.subtotal) > decimales_mon)
                return "@@Subtotal tiene mas decimales que permitidos por " + c1.moneda;
             if (lib_r.R.dec1(c1.descuento) > decimales_mon)
                return "@@Descuento tiene mas decimales que permitidos por " + c1.moneda;
            if (lib_r.R.dec1(c1.total) > decimales_mon)
                return "@@Total tiene mas  decimales  que permitidos por " + c1.moneda;
            if (lib_r.R.dec1(c1.totIMPUreten) > decimales_mon)
                return "@@Total Impuestos retenidos  tiene mas  decimales  que permitidos por " + c1.moneda;
            if (lib_r.R.dec1(c1.totIMPUtras) > decimales_mon)
                return "@@Total Impuestos trasladados tiene mas  decimales  que permitidos por " + c1.moneda;
            // Concept-level complements are found before the root tag is written because their
            // declarations go on the root; a non-null but empty l_edu still adds the educational
            // declarations.
            foreach (lib_ef33.eConcepto33 conc in c1.conceptos)
            {
                if (conc.l_edu != null)
                    hasEduca = true;
                if (conc.veh != null)
                    hasVen = true;
                if (conc.terceros != null)
                    hasTer = true;
            }

            // The document is built by plain string appends, so element order, spacing and quoting
            // depend entirely on the order of these calls.
            StringBuilder txt = new StringBuilder();
            txt.Append("<?xml version=\"1.0\" encoding=\"utf-8\"?>\n");
            txt.Append("<cfdi:Comprobante ");
            txt.Append("xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:cfdi=\"http://www.sat.gob.mx/cfd/3\"\n");
            // getNS is called with "NS" here, inside the root start tag before xsi:schemaLocation,
            // and with "S" below, inside the open schemaLocation value; the same complement list
            // is passed in the same order both times.
            txt.Append(lib_complemento.CC.getNS("NS", c1.implocal));
            txt.Append(lib_complemento.CC.getNS("NS", c1.donat));
            txt.Append(lib_complemento.CC.getNS("NS", c1.nominas12));
            txt.Append(lib_complemento.CC.getNS("NS", c1.notario));
            txt.Append(lib_complemento.CC.getNS("NS", c1.ine));
            txt.Append(lib_complemento.CC.getNS("NS", c1.divisas));
            txt.Append(lib_complemento.CC.getNS("NS", c1.aerolineas));
            txt.Append(lib_complemento.CC.getNS("NS", c1.leyendas));
            txt.Append(lib_complemento.CC.getNS("NS", c1.pfic));
            txt.Append(lib_complemento.CC.getNS("NS", c1.pagoenespecie));
            txt.Append(lib_complemento.CC.getNS("NS", c1.valesdedespensa));
            txt.Append(lib_complemento.CC.getNS("NS", c1.tpe));
            txt.Append(lib_complemento.CC.getNS("NS", c1.arte));
            txt.Append(lib_complemento.CC.getNS("NS", c1.destruccion));
            txt.Append(lib_complemento.CC.getNS("NS", c1.parciales));
            txt.Append(lib_complemento.CC.getNS("NS", c1.cce11));
            txt.Append(lib_complemento.CC.getNS("NS", c1.ecc11));
            txt.Append(lib_complemento.CC.getNS("NS", c1.cdc));
            txt.Append(lib_complemento.CC.getNS("NS", c1.renova));
            txt.Append(lib_complemento.CC.getNS("NS", c1.vu));
            txt.Append(lib_complemento.CC.getNS("NS", c1.detallista));
            txt.Append(lib_pago10.ePago10.getNS("NS", c1.pago10));
            // Concept-level declarations are added once for the whole document, from the flags
            // found above.
            if(hasEduca)
                txt.Append(lib_complemento.CC.getNS_Educativas("NS"));
            if (hasVen)
                txt.Append(lib_complemento.CC.getNS_VentaVehiculos11("NS"));
            if (hasTer)
                txt.Append(lib_complemento.CC.getNS_PorCuentadeTerceros11("NS"));
            // The schemaLocation value is left open so the "S" fragments can be appended, and the
            // quote written after them closes it.
            txt.Append("xsi:schemaLocation=\"http://www.sat.gob.mx/cfd/3 http://www.sat.gob.mx/sitio_internet/cfd/3/cfdv33.xsd");
            txt.Append(lib_complemento.CC.getNS("S", c1.implocal));
            txt.Append(lib_complemento.CC.getNS("S", c1.donat));
            txt.Append(lib_complemento.CC.getNS("S", c1.nominas12));
            txt.Append(lib_complemento.CC.getNS("S", c1.notario));
            txt.Append(lib_complemento.CC.getNS("S", c1.ine));
            txt.Append(lib_complemento.CC.getNS("S", c1.divisas));
            txt.Append(lib_complemento.CC.getNS("S", c1.aerolineas));
            txt.Append(lib_complemento.CC.getNS("S", c1.leyendas));
            txt.Append(lib_complemento.CC.getNS("S", c1.pfic));
            txt.Append(lib_complemento.CC.getNS("S", c1.pagoenespecie));
            txt.Append(lib_complemento.CC.getNS("S", c1.valesdedespensa));
            txt.Append(lib_complemento.CC.getNS("S", c1.tpe));
            txt.Append(lib_complemento.CC.getNS("S", c1.arte));
            txt.Append(lib_complemento.CC.getNS("S", c1.destruccion));
            txt.Append(lib_complemento.CC.getNS("S", c1.parciales));
            txt.Append(lib_complemento.CC.getNS("S", c1.cce11));
            txt.Append(lib_complemento.CC.getNS("S", c1.ecc11));
            txt.Append(lib_complemento.CC.getNS("S", c1.cdc));
            txt.Append(lib_complemento.CC.getNS("S", c1.renova));
            txt.Append(lib_complemento.CC.getNS("S", c1.vu));
            txt.Append(lib_complemento.CC.getNS("S", c1.detallista));
            txt.Append(lib_pago10.ePago10.getNS("S", c1.pago10));
            if (hasEduca)
                txt.Append(lib_complemento.CC.getNS_Educativas("S"));
            if (hasVen)
                txt.Append(lib_complemento.CC.getNS_VentaVehiculos11("S"));
            if (hasTer)
                txt.Append(lib_complemento.CC.getNS_PorCuentadeTerceros11("S"));
            txt.Append("\"\n");
            txt.Append("Version=\"3.3\" ");
            txt.Append("TipoDeComprobante=\"");
            txt.Append(c1.tipo);
            txt.Append("\" ");
            // Optional attributes are written only when non-empty, and text values pass through
            // R.b before being placed inside the quotes.
            if (c1.serie != "")
            {
                txt.Append("Serie=\"");
                txt.Append(lib_r.R.b(c1.serie));
                txt.Append("\" ");
            }
            if (c1.folio != "")
            {
                txt.Append("Folio=\"");
                txt.Append(lib_r.R.b(c1.folio));
                txt.Append("\" ");
            }
            txt.Append("Fecha=\"");
            txt.Append(lib_r.R.fecha_xml(c1.fecha));
            txt.Append("\" ");
            if (c1.forma_pago != "")
            {
                txt.Append("FormaPago=\"");
                txt.Append(lib_r.R.b(c1.forma_pago));
                txt.Append("\" ");
            }
            if (c1.cond_pago != "")
            {
                txt.Append("CondicionesDePago=\"");
                txt.Append(lib_r.R.b(c1.cond_pago));
                txt.Append("\" ");
            }
            if (c1.metodo_pago != "")
            {
                txt.Append("MetodoPago=\"");
                txt.Append(lib_r.R.b(c1.metodo_pago));
                txt.Append("\" ");
            }
            // Header amounts go through importeMon with the currency decimal count; Descuento is
            // written only when above zero, so a zero discount is left out entirely.
            txt.Append("SubTotal=\"");
            txt.Append(importeMon(c1.subtotal,decimales_mon));
            txt.Append("\" ");
            if (c1.descuento > 0)
            {
                txt.Append("Descuento=\"");
                txt.Append(importeMon(c1.descuento, decimales_mon));
                txt.Append("\" ");
            }
            txt.Append("Total=\"");
            txt.Append(importeMon(c1.total,decimales_mon));
            txt.Append("\" ");
            // TipoCambio appears only when above zero, which carries verifica's "zero means not
            // registered" rule into the XML; it is written with decimal.ToString() rather than
            // importeMon.
            if (c1.tipo_cambio > 0)
            {
                txt.Append("TipoCambio=\"");
                txt.Append(c1.tipo_cambio.ToString());
                txt.Append("\" ");
            }
            if (c1.moneda != "")
            {
                txt.Append("Moneda=\"");
                txt.Append(lib_r.R.b(c1.moneda));
                txt.Append("\" ");
            }
            if (c1.lugar_expedicion != "")
            {
                txt.Append("LugarExpedicion=\"");
                txt.Append(lib_r.R.b(c1.lugar_expedicion));
                txt.Append("\" ");
            }
            txt.Append("\n");
            // NoCertificado, Sello, Certificado and Confirmacion are each appended as stored,
            // without R.b, and only when non-empty.
            if (c1.num_cert != "")
            {
                txt.Append("NoCertificado=\"");
                txt.Append(c1.num_cert);
                txt.Append("\" ");
            }
            if (c1.sello_orig != "")
            {
                txt.Append("Sello=\"");
                txt.Append(c1.sello_orig);
                txt.Append("\" ");
            }
            if (c1.cert != "")
            {
                txt.Append("\n");
                txt.Append("Certificado=\"");
                txt.Append(c1.cert);
                txt.Append("\" ");
            }
            if (c1.confirmacion != "")
            {
                txt.Append("\n");
                txt.Append("Confirmacion=\"");
                txt.Append(c1.confirmacion);
                txt.Append("\" ");
            }
            txt.Append(" >\n");
            // Each related group becomes its own CfdiRelacionados element, with one
            // CfdiRelacionado per UUID.
            if (c1.relacionados != null)
            {
                foreach (lib_ef33.eCfdiRelacionados33 rel in c1.relacionados)
                {
                    txt.Append("<cfdi:CfdiRelacionados  ");
                    txt.Append("TipoRelacion=\"");
                    txt.Append(rel.TipoRelacion);
                    txt.Append("\" >\n");
                    foreach (String uu in rel.lrel)
                    {
                        txt.Append("<cfdi:CfdiRelacionado UUID=\"");
                        txt.Append(uu);
                        txt.Append("\" />\n");
                    }
                    txt.Append("</cfdi:CfdiRelacionados>\n");
                }
            }
            // Emisor always gets Rfc, Nombre and RegimenFiscal, because none of them is tested for
            // emptiness here.
            txt.Append("<cfdi:Emisor Rfc=\"");
                txt.Append(lib_r.R.b(c1.emisor_rfc));
                txt.Append("\" ");
            txt.Append("Nombre=\"");
            txt.Append(lib_r.R.b(c1.emisor_nombre));
            txt.Append("\" ");
            
                txt.Append("RegimenFiscal=\"");
                txt.Append(c1.emisor_regimen);
                txt.Append("\" ");
            
            txt.Append(" />\n");
            // Receptor Rfc and UsoCFDI are always written; Nombre, ResidenciaFiscal and
            // NumRegIdTrib are written only when non-empty.
            txt.Append("<cfdi:Receptor Rfc=\"");
                txt.Append(lib_r.R.b(c1.receptor_rfc));
                txt.Append("\" ");
            if (c1.receptor_nombre != "")
            {
                txt.Append(" Nombre=\"");
                txt.Append(lib_r.R.b(c1.receptor_nombre));
                txt.Append("\" ");
            }
            if (c1.receptor_ResidenciaFiscal != "")
            {
                txt.Append(" ResidenciaFiscal=\"");
                txt.Append(c1.receptor_ResidenciaFiscal);
                txt.Append("\" ");
            }
            if (c1.receptor_NumRegIdTrib != "")
            {
                txt.Append(" NumRegIdTrib=\"");
                txt.Append(c1.receptor_NumRegIdTrib);
                txt.Append("\" ");
            }
            txt.Append(" UsoCFDI=\"");
            txt.Append(c1.receptor_UsoCFDI);
            txt.Append("\" ");
            txt.Append(" />\n");
            txt.Append("<cfdi:Conceptos> \n");
            // Tracks whether the ComplementoConcepto wrapper has been opened for the current
            // concepto, and is reset at the start of each one.
            bool hasAnyComplement = false;

            foreach (lib_ef33.eConcepto33 conc in c1.conceptos)
            {
                hasAnyComplement = false;
                txt.Append("<cfdi:Concepto Cantidad=\"");
                // Cantidad is written with decimal.ToString(), keeping the scale it was stored
                // with.
                txt.Append(conc.Cantidad.ToString());
                txt.Append("\" ");
                txt.Append("ClaveUnidad=\"");
                    txt.Append(conc.ClaveUnidad);
                    txt.Append("\" ");
                if (conc.Unidad != "")
                {
                    txt.Append("Unidad=\"");
                    txt.Append(lib_r.R.b(conc.Unidad));
                    txt.Append("\" ");
                }
                txt.Append("ClaveProdServ=\"");
                    txt.Append(conc.ClaveProdServ);
                    txt.Append("\" ");
                if (conc.NoIdentificacion != "")
                {
                    txt.Append("NoIdentificacion=\"");
                    txt.Append(lib_r.R.b(conc.NoIdentificacion));
                    txt.Append("\" ");
                }
                txt.Append("Descripcion=\"");
                    txt.Append(lib_r.R.b(conc.Descripcion));
                    txt.Append("\" ");
                // ValorUnitario is formatted with its own R.dec1 result, capped at 6.
                int k1 = lib_r.R.dec1(conc.ValorUnitario);
                if (k1 > 6) k1 = 6;
                txt.Append("ValorUnitario=\"");
                    txt.Append(importeMon(conc.ValorUnitario, k1));
                    txt.Append("\" ");
                // Importe uses the larger of its own and the Descuento's R.dec1 result, each
                // capped at 6, while Descuento keeps its own k2; for example, results 1 and 2 give
                // Importe two places.
                k1 = lib_r.R.dec1(conc.Importe);
                int k2 = lib_r.R.dec1(conc.Descuento);
                if (k1 > 6) k1 = 6;
                if (k2 > 6) k2 = 6;
                if (k1 < k2) k1 = k2;
                txt.Append("Importe=\"");
                    txt.Append(importeMon(conc.Importe,k1));
                    txt.Append("\" ");
                if (conc.Descuento > 0)
                {
                    txt.Append("Descuento=\"");
                    txt.Append(importeMon(conc.Descuento, k2));
                    txt.Append("\" ");
                }
                txt.Append("  >\n");
                if ((conc.impu != null) && (conc.impu.Count > 0))
                {
                    //T,R
                    txt.Append("<cfdi:Impuestos>\n");

                    // Concept taxes are counted by tipo first so that the Traslados and
                    // Retenciones wrappers are written only when they will hold an entry; a tipo
                    // other than T or R is never written.
                    int cuenta_t = 0, cuenta_r=0;
                    foreach (lib_ef33.eImpConc33 impp in conc.impu)
                    {
                        if (impp.tipo == "T")
                            cuenta_t++;
                        if (impp.tipo == "R")
                            cuenta_r++;
                    }
                    if (cuenta_t > 0)
                    {
                        txt.Append("<cfdi:Traslados>\n");

                        foreach (lib_ef33.eImpConc33 impp in conc.impu)
                        {
                            if (impp.tipo != "T")
                                continue;
                            txt.Append("<cfdi:Traslado ");
                            txt.Append("Impuesto=\"");
                            txt.Append(impp.Impuesto);
                            txt.Append("\" ");
                            k1 = lib_r.R.dec1(impp.Base);
                            if (k1 > 6) k1 = 6;
                            txt.Append("Base=\"");
                            txt.Append(importeMon(impp.Base, k1));
                            txt.Append("\" ");
                            txt.Append("TipoFactor=\"");
                            txt.Append(impp.TipoFactor);
                            txt.Append("\" ");
                            // Exento transfers carry no TasaOCuota and no Importe, while the
                            // retentions below always carry both.
                            if (impp.TipoFactor != "Exento")
                            {
                                txt.Append("TasaOCuota=\"");
                                txt.Append(impp.TasaOCuota);
                                txt.Append("\" ");
                                k1 = lib_r.R.dec1(impp.Importe);
                                if (k1 > 6) k1 = 6;
                                txt.Append("Importe=\"");
                                txt.Append(importeMon(impp.Importe, k1));
                                txt.Append("\" ");
                            }
                            txt.Append("  />\n");
                        }
                        txt.Append("</cfdi:Traslados>\n");
                    }
                    if (cuenta_r > 0)
                    {
                        txt.Append("<cfdi:Retenciones>\n");
                        foreach (lib_ef33.eImpConc33 impp in conc.impu)
                        {
                            if (impp.tipo != "R")
                                continue;
                            txt.Append("<cfdi:Retencion ");
                            txt.Append("Impuesto=\"");
                            txt.Append(impp.Impuesto);
                            txt.Append("\" ");
                            k1 = lib_r.R.dec1(impp.Base);
                            if (k1 > 6) k1 = 6;
                            txt.Append("Base=\"");
                            txt.Append(importeMon(impp.Base,k1));
                            txt.Append("\" ");
                            txt.Append("TipoFactor=\"");
                            txt.Append(impp.TipoFactor);
                            txt.Append("\" ");
                            txt.Append("TasaOCuota=\"");
                            txt.Append(impp.TasaOCuota);
                            txt.Append("\" ");
                            k1 = lib_r.R.dec1(impp.Importe);
                            if (k1 > 6) k1 = 6;
                            txt.Append("Importe=\"");
                            txt.Append(importeMon(impp.Importe, k1));
                            txt.Append("\" ");
                            txt.Append("  />\n");
                        }
                        txt.Append("</cfdi:Retenciones>\n");
                    }

                    txt.Append("</cfdi:Impuestos>\n");
                }

                //Informacion Aduanera
                if (conc.inf_adu != null)
                {
                    // Writes one InformacionAduanera element per pedimento, taking the number as
                    // stored.
                    foreach (lib_ef33.eInf_aduanera33 ii in conc.inf_adu)
                    {
                        txt.Append("<cfdi:InformacionAduanera NumeroPedimento=\"");
                        txt.Append(ii.pedimento);
                        txt.Append("\" />\n");
                    }
                }
                //Cuenta Predial
                if (lib_r.R.b(conc.predial) != "")
                {
                    // CuentaPredial is written only when R.b of predial is non-empty.
                    txt.Append("<cfdi:CuentaPredial Numero=\"");
                    txt.Append(lib_r.R.b(conc.predial));
                    txt.Append("\" />\n");
                }
                // The ComplementoConcepto wrapper is opened by the first complement present, in
                // the order vehicle, educational, third-party, and closed once after the last;
                // with none present it is not written.
                if (conc.veh != null)
                {
                    hasAnyComplement = true;
                    txt.Append("<cfdi:ComplementoConcepto>\n");
                    txt.Append(lib_complemento.CC.genXML(conc.veh));
                }
                if ((conc.l_edu != null)  && (conc.l_edu.Count > 0))
                {
                    if (!hasAnyComplement)
                    {
                        txt.Append("<cfdi:ComplementoConcepto>\n");
                        hasAnyComplement = true;
                    }
                    foreach (lib_complemento.Educativas na in conc.l_edu)
                    {
                        txt.Append(lib_complemento.CC.genXML(na));
                    }
                }
                if (conc.terceros != null)
                {
                    if (!hasAnyComplement)
                    {
                        txt.Append("<cfdi:ComplementoConcepto>\n");
                        hasAnyComplement = true;
                    }
                    txt.Append(lib_complemento.CC.genXML(conc.terceros));
                }
                if (hasAnyComplement)
                    txt.Append("</cfdi:ComplementoConcepto>\n");

                txt.Append("</cfdi:Concepto> \n");
            }
            txt.Append("</cfdi:Conceptos> \n");

            // cont_r and cont_t mark whether the document-level Retenciones and Traslados groups
            // are needed; sin_impuestos can only become true in the rebuild branch, so an object
            // that arrives with impuestos always gets an Impuestos element.
            bool cont_r = false, cont_t = false;
            bool sin_impuestos = false;
            if (c1.impuestos.Count > 0)
            {
                // Existing document-level impuestos are used as given, and only their tipos are
                // read.
                foreach (lib_ef33.eImpuestos33 imp in c1.impuestos)
                {
                    if (imp.tipo == "R")
                        cont_r = true;
                    if (imp.tipo == "T")
                        cont_t = true;
                }
            }
            else
            {
                // With no document-level impuestos, concept taxes are summed: retentions by
                // "R|Impuesto", transfers by "tipo|Impuesto|TipoFactor|TasaOCuota", and Exento
                // transfers are skipped. For example, two conceptos each with a transfer keyed
                // "T|002|Tasa|0.160000" and importes 16 and 32 give one entry of 48.
                Dictionary<String, decimal> limp8 = new Dictionary<string, decimal>();
                foreach (lib_ef33.eConcepto33 cp in c1.conceptos)
                {
                    foreach (lib_ef33.eImpConc33 imp in cp.impu)
                    {
                        if (imp.tipo == "R")
                        {
                            string ss1 = imp.tipo + "|" + imp.Impuesto;
                            sumaImp(limp8, ss1, imp.Importe);
                            continue;
                        }
                        if (imp.TipoFactor == "Exento")
                            continue;
                        string ss2 = imp.tipo + "|" + imp.Impuesto + "|" + imp.TipoFactor+"|"+imp.TasaOCuota;
                        sumaImp(limp8, ss2, imp.Importe);
                    }
                }
                // The object's impuestos list is replaced by the sums, so a second call on the
                // same object takes the first branch and reuses them.
                c1.impuestos.Clear();
                if (limp8.Count <= 0)
                    sin_impuestos = true;
                decimal vv1=0;
                lib_ef33.eImpuestos33 imp1;
                String[] rr1;
                foreach (KeyValuePair<string, decimal> pp in limp8)
                {
                    imp1 = new lib_ef33.eImpuestos33();
                    // Keys are split back on "|"; retention keys have two parts and transfer keys
                    // four, which is why only the transfer branch reads rr1[2] and rr1[3].
                    rr1 = pp.Key.Split('|');
                    vv1 = pp.Value;
                    if (rr1[0] == "R")
                    {
                        imp1.tipo = rr1[0];
                        imp1.Impuesto = rr1[1];
                        imp1.Importe = vv1;
                        cont_r = true;
                    }
                    else
                        {
                        imp1.tipo = rr1[0];
                        imp1.Impuesto = rr1[1];
                        imp1.TipoFactor = rr1[2];
                        imp1.TasaOCuota = rr1[3];
                        imp1.Importe = vv1;
                        // Any key not starting with R sets cont_t, but only tipo T entries are
                        // written in the Traslados group below.
                        cont_t = true;
                        }
                    c1.impuestos.Add(imp1);
                }
                
            }
            if (!sin_impuestos)
            {
                // The group totals come from totIMPUreten and totIMPUtras as stored, not from the
                // sums built above.
                txt.Append("<cfdi:Impuestos  ");
                if (cont_r)
                {
                    txt.Append(" TotalImpuestosRetenidos=\"");
                    txt.Append(importeMon(c1.totIMPUreten,decimales_mon));
                    txt.Append("\" ");
                }
                if (cont_t)
                {
                    txt.Append(" TotalImpuestosTrasladados=\"");
                    txt.Append(importeMon(c1.totIMPUtras,decimales_mon));
                    txt.Append("\" ");

                }
                txt.Append(" >\n");
                // At document level Retenciones come before Traslados, the reverse of the
                // concept-level order, and each retention carries only Impuesto and Importe.
                if (cont_r)
                {
                    txt.Append("<cfdi:Retenciones>\n");
                    foreach (lib_ef33.eImpuestos33 imp in c1.impuestos)
                    {
                        if (imp.tipo != "R")
                            continue;
                        txt.Append("<cfdi:Retencion ");
                        txt.Append("Impuesto=\"");
                        txt.Append(imp.Impuesto);
                        txt.Append("\" ");
                        // Each entry uses its own R.dec1 result capped at 6, and an importe of
                        // exactly zero is written as "0.00" instead of importeMon's output.
                        int k1 = lib_r.R.dec1(imp.Importe);
                        if (k1 > 6) k1 = 6;
                        String val12 = importeMon(imp.Importe,k1);
                        if (imp.Importe == 0)
                            val12 = "0.00";
                        txt.Append("Importe=\"");
                        txt.Append(val12);
                        txt.Append("\" ");
                        txt.Append("  />\n");
                    }
                    txt.Append("</cfdi:Retenciones>\n");
                }

                if (cont_t)
                {
                    txt.Append("<cfdi:Traslados>\n");
                    foreach (lib_ef33.eImpuestos33 imp in c1.impuestos)
                    {
                        if (imp.tipo != "T")
                            continue;
                        txt.Append("<cfdi:Traslado ");
                        txt.Append("Impuesto=\"");
                        txt.Append(imp.Impuesto);
                        txt.Append("\" ");
                        txt.Append("TipoFactor=\"");
                        txt.Append(imp.TipoFactor);
                        txt.Append("\" ");
                        txt.Append("TasaOCuota=\"");
                        txt.Append(imp.TasaOCuota);
                        txt.Append("\" ");
                        int k1 = lib_r.R.dec1(imp.Importe);
                        if (k1 > 6) k1 = 6;
                        String val11 = importeMon(imp.Importe,k1);
                        if (imp.Importe == 0)
                            val11 = "0.00";
                        txt.Append("Importe=\"");
                        txt.Append(val11);
                        txt.Append("\" ");
                        txt.Append("  />\n");
                    }
                    txt.Append("</cfdi:Traslados>\n");
                }
                txt.Append("</cfdi:Impuestos>\n");
            }

            // The Complemento element is always written, even when every genXML call adds nothing;
            // pago10 comes first, then the other complements in the same order as the namespace
            // lists.
            txt.Append("<cfdi:Complemento>\n");
            txt.Append(lib_pago10.ePago10.genXML(c1.pago10));
            txt.Append(lib_complemento.CC.genXML(c1.implocal));
            txt.Append(lib_complemento.CC.genXML(c1.donat));
            txt.Append(lib_complemento.CC.genXML(c1.nominas12));
            txt.Append(lib_complemento.CC.genXML(c1.notario));
            txt.Append(lib_complemento.CC.genXML(c1.ine));
            txt.Append(lib_complemento.CC.genXML(c1.divisas));
            txt.Append(lib_complemento.CC.genXML(c1.aerolineas));
            txt.Append(lib_complemento.CC.genXML(c1.leyendas));
            txt.Append(lib_complemento.CC.genXML(c1.pfic));
            txt.Append(lib_complemento.CC.genXML(c1.pagoenespecie));
            txt.Append(lib_complemento.CC.genXML(c1.valesdedespensa));
            txt.Append(lib_complemento.CC.genXML(c1.tpe));
            txt.Append(lib_complemento.CC.genXML(c1.arte));
            txt.Append(lib_complemento.CC.genXML(c1.destruccion));
            txt.Append(lib_complemento.CC.genXML(c1.parciales));
            txt.Append(lib_complemento.CC.genXML(c1.cce11));
            txt.Append(lib_complemento.CC.genXML(c1.ecc11));
            txt.Append(lib_complemento.CC.genXML(c1.cdc));
            txt.Append(lib_complemento.CC.genXML(c1.renova));
            txt.Append(lib_complemento.CC.genXML(c1.vu));
            txt.Append(lib_complemento.CC.genXML(c1.detallista));
            txt.Append("</cfdi:Complemento>\n");

            txt.Append("</cfdi:Comprobante>");

            return txt.ToString();
        }

    }
}
