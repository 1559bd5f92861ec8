/*
 * Saves and reloads an electronic invoice record (eComprobante33) in the comprobantes table
 * through the ss session, building SQL text by concatenation with helpers from Q. Graba inserts
 * when the object's id is 0 and updates that row otherwise. It packs the optional extra fields
 * into the single cm_datos column as lines of the form KEY:value. lee_comprobante reads one row
 * back into the object, closes the reader and hands cm_datos to lee_datos, which first clears the
 * extras with limpia_extra and then parses the lines. A value survives the round trip only if the
 * key Graba writes matches a case in lee_datos.
 */
using System;
using lib_ef33;
using lib_ss;
using lib_q;

namespace lib_ef33gr
{
public class ef33gr
 {
 /// <summary>
 /// Chains Q.sql_encode and then Q.sql on the value. Graba and lee_comprobante use it for most
 /// string columns, while some columns go through Q.sql2 instead.
 /// </summary>
 private static string sql(string val)
  {
  string res;
  res= Q.sql_encode(val);
  res=Q.sql(res);
  return res;
  }

 /// <summary>
 /// Guarda un comprobante de efactura ya timbrado y devuelve cadena vacia si grabo correctamente. Si existe un grabado
 /// con los mismos datos devuelve un error con el id de cm_id del registro que existe
 /// </summary>
 public static string Graba(ss s, eComprobante33 c1)
  {
  string cmd,datos,txt;
  string res;
  string res1;
  try
   {
   cmd = "";
   datos = "";
   // Observations may span lines, but lee_datos splits cm_datos on \n, so \r is dropped and each
   // \n becomes @@LF@@; lee_datos turns it back into \n. Example: "a\r\nb" is stored as
   // "OBS:a@@LF@@b".
   if (c1.observaciones != "")
    {
    txt = c1.observaciones.Replace("\r", "");
    txt = txt.Replace("\n", "@@LF@@");
    datos = datos + "OBS:" + txt + "\n";
    }
   // Each remaining extra adds one KEY:value line only when its string is non-empty or its number
   // is above 0. An omitted key comes back as "" or 0 because lee_datos resets the fields first.
   if (c1.vendedor != "") datos = datos + "VEN" + ":" + c1.vendedor + "\n";
   if (c1.remision != "") datos = datos + "REM" + ":" + c1.remision + "\n";
   if (c1.ord_compra != "") datos = datos + "OCM" + ":" + c1.ord_compra + "\n";
   if (c1.embarque_por != "") datos = datos + "EMP" + ":" + c1.embarque_por + "\n";
   if (c1.num_cliente != "") datos = datos + "NCL" + ":" + c1.num_cliente + "\n";
   if (c1.talon_embarque != "") datos = datos + "TEM" + ":" + c1.talon_embarque + "\n";
   if (c1.num_pedido != "") datos = datos + "NUP" + ":" + c1.num_pedido + "\n";
   if (c1.descuento_ppago > 0) datos = datos + "DPP" + ":" + c1.descuento_ppago.ToString() + "\n";
   if (c1.dia_revision != "") datos = datos + "DRV" + ":" + c1.dia_revision + "\n";
   //HOTEL
   if (c1.habitacion!="") datos=datos+"HHA"+":"+c1.habitacion+"\n";
   if (c1.huesped!="") datos=datos+"HHU"+":"+c1.huesped+"\n";
   if (c1.reservacion!="") datos=datos+"HRV"+":"+c1.reservacion+"\n";
   if (c1.fecha_entrada!="") datos=datos+"HFE"+":"+c1.fecha_entrada+"\n";
   if (c1.fecha_salida!="") datos=datos+"HFS"+":"+c1.fecha_salida+"\n";
   if (c1.noches>0) datos=datos+"HNH"+":"+c1.noches.ToString()+"\n";
   if (c1.precio>0) datos=datos+"HPR"+":"+c1.precio.ToString()+"\n";
   if (c1.porc_ish>0) datos=datos+"ISH"+":"+c1.porc_ish.ToString()+"\n";
   if (c1.otros_cargos>0) datos=datos+"HOC"+":"+c1.otros_cargos.ToString()+"\n";
   if (c1.desc_otros_cargos!="") datos=datos+"HDO"+":"+c1.desc_otros_cargos+"\n";
   // An id of 0 marks a record not yet stored, so it is inserted; any other id updates the row
   // whose cm_id equals it.
   if (c1.id == 0)
    {
    // The 20 column names and the 20 values must stay in the same order. Dates are formatted with
    // the mask "aaaa-mm-dd hh:mm:ss" through Q.editf before Q.sql.
    cmd = "insert into comprobantes( "+
                 "cm_user, "+
                 "cm_tipo, "+
                 "cm_serie, "+
                 "cm_folio,"+
                 "cm_fecha, "+
                 "cm_total, "+
                 "cm_moneda,"+
                 "cm_emisor_rfc,"+
                 "cm_receptor_rfc,"+
                 "cm_emisor_nom,"+
                 "cm_receptor_nom,"+
                 "cm_datos,"+
                 "cm_status,"+
                 "ti_uuid,"+
                 "ti_fecha,"+
                 "ti_serie,"+
                 
                 "ff_factura,"+
                 "xa_acuse,"+   // 2009-01-26
                 "xa_fecha,"+
                 "cm_tipo_fact)"+
        " values (" +
                     Q.sql2(c1.user) + "," +
                     sql(c1.tipo)+ "," +  //automaticamente pone comillas dobles
                     Q.sql2(c1.serie) + "," +
                     Q.sql2(c1.folio) + "," +
                     Q.sql(Q.editf(c1.fecha, "aaaa-mm-dd hh:mm:ss")) + "," +
                     Q.sql(c1.total)+"," +
                     sql(c1.moneda) + "," +
                     Q.sql2(c1.emisor_rfc) + "," +
                     Q.sql2(c1.receptor_rfc) + "," +
                     Q.sql2(c1.emisor_nombre) + "," +
                     Q.sql2(c1.receptor_nombre) + "," +
                     Q.sql2(datos) + "," +
                     sql(c1.status)+ "," +
                     sql(c1.uuid) + "," +
                     Q.sql(Q.editf(c1.fecha_timbre, "aaaa-mm-dd hh:mm:ss"))+ "," +
                     sql(c1.serie_sat)+ "," +

                     Q.sql(c1.ff_factura) + "," +
                     sql(c1.xa_acuse) + "," +
                     Q.sql(Q.editf(c1.xa_fecha, "aaaa-mm-dd hh:mm:ss")) + "," +
                     sql(c1.tipo_fact) + ")";
                 
    }

    
    
  else
   {
   // Writes the same columns as the insert, keyed by cm_id. Here user, serie, folio, the RFCs and
   // the names use the local sql helper, while the insert uses Q.sql2 for them; cm_datos uses
   // Q.sql2 in both.
   cmd = "update comprobantes set "+
                 "cm_user="+sql(c1.user) + 
                 ",cm_tipo="+sql(c1.tipo) + //no es necesario agregar comillas dobles
                 ",cm_serie=" + sql(c1.serie) +
                 ",cm_folio=" + sql(c1.folio) +
                 ",cm_fecha=" + Q.sql(Q.editf(c1.fecha, "aaaa-mm-dd hh:mm:ss")) +
                 ",cm_total=" + Q.sql(c1.total)+
                 ",cm_moneda=" + sql(c1.moneda) +
                 ",cm_emisor_rfc=" + sql(c1.emisor_rfc) +
                 ",cm_receptor_rfc=" + sql(c1.receptor_rfc) +
                 ",cm_emisor_nom=" + sql(c1.emisor_nombre) +
                 ",cm_receptor_nom=" + sql(c1.receptor_nombre) +
                 ",cm_datos=" + Q.sql2(datos) +
                 ",cm_status=" + sql(c1.status)+
                 ",ti_uuid=" + sql(c1.uuid) +
                 ",ti_fecha=" + Q.sql(Q.editf(c1.fecha_timbre, "aaaa-mm-dd hh:mm:ss"))+
                 ",ti_serie=" + sql(c1.serie_sat)+

                 ",ff_factura=" + Q.sql(c1.ff_factura) +
                 ",xa_acuse=" + sql(c1.xa_acuse) +
                 ",xa_fecha=" + Q.sql(Q.editf(c1.xa_fecha, "aaaa-mm-dd hh:mm:ss")) +

                 ",cm_tipo_fact=" + sql(c1.tipo_fact) +  //automaticamente pone comillas dobles  //agregamos 18-dic-09
                 " where cm_id="+Q.sql(c1.id);

   }
  // A negative result from sql_exec counts as failure, and the session's err_txt is returned. On
  // this path c1.id keeps its old value.
  if(s.sql_exec(cmd)<0)
   {
   return "Error UPT: "+s.err_txt;
   }
  // After an insert the new key from last_id is stored in c1.id, so a later Graba on the same
  // object updates that row instead of inserting again. A key that converts to 0 is reported as a
  // failed save.
  if (c1.id == 0)
   {
   c1.id = Q.toi(s.last_id());
   if (c1.id == 0) return "Error grabar";
   }
  res1 = c1.id.ToString();
  }
 catch (Exception e)
  {
  object[] vars;
  vars = new object[4];
  vars[0] = "Comprobante:";
  vars[1] = c1.id;
  vars[2] = "  Error =";
  vars[3] = e.ToString();
  // Exceptions are not rethrown; they come back as text starting with "Error Graba". Callers
  // therefore treat only an empty string as success.
  res = "Error Graba " + e.ToString();
  return res;
  }
 return "";
 }

 /// <summary>
 /// Lee bien un comproabnte dentro del objeto c1
 /// </summary>
 public static string lee_comprobante(ss s, eComprobante33 c1, string id)
  {
  if (c1 == null) return "No hay objeto";
  string res;
  string sql;
  // Reads from efact33xf.comprobantes. The id text passes through the local sql helper, and c1.id
  // itself is not assigned here.
  sql = "select * from efact33xf.comprobantes where cm_id="+ef33gr.sql(id);
  // reader2 returns "" on success or an error text, which is passed on with an "ERR leer" prefix.
  res = s.reader2(sql);
  if (res != "") return "ERR leer " + res;
  // When no row matches, the reader is closed before returning, so no reader is left open.
  if (s.fetch2() == false)
   {
   s.close2();
   return "ERR no hay id=" + id;
   }
  c1.user = s.asign2("cm_user");
  c1.tipo = s.asign2("cm_tipo");
  c1.serie = s.asign2("cm_serie");
  c1.folio = s.asign2("cm_folio");
  c1.fecha = s.asign2_dt("cm_fecha");
  // Numeric columns are converted from text with Q.tod and Q.toi, and date columns use asign2_dt.
  c1.total = Q.tod(s.asign2("cm_total"));
  c1.moneda = s.asign2("cm_moneda");
  c1.emisor_rfc = s.asign2("cm_emisor_rfc");
  c1.receptor_rfc = s.asign2("cm_receptor_rfc");
  c1.emisor_nombre = s.asign2("cm_emisor_nom");
  c1.receptor_nombre = s.asign2("cm_receptor_nom");
  c1.status = s.asign2("cm_status");
  c1.uuid = s.asign2("ti_uuid");
  c1.fecha_timbre = s.asign2_dt("ti_fecha");
  c1.serie_sat = s.asign2("ti_serie");
  c1.tipo_fact = s.asign2("cm_tipo_fact");

  c1.xa_acuse = s.asign2("xa_acuse");
  c1.xa_fecha = s.asign2_dt("xa_fecha");
  c1.ff_factura = Q.toi(s.asign2("ff_factura"));

  
  
  string datos;
  datos = "";
  // cm_datos must be taken before close2, because the row is no longer read after that.
  datos = s.asign2("cm_datos");
  s.close2();
  res=lee_datos(s,c1,datos); //pasamos el campo cm_datos que tiene archivos importantes
    if (res != "")
    {
    }
  
  // Once a row was found, the method returns "" whatever lee_datos reported.
  return "";
  }
 
 

 /// <summary>
 /// Se limpla las variables extras para que queden en blanco
 /// ya que son facultativas y no deben de tener dato anterior
 /// </summary>
 public static void limpia_extra(eComprobante33 c1)
  {
  // Resets exactly the fields that Graba can pack into cm_datos. Without this, extras that are
  // absent from the new datos would keep values from the last comprobante loaded into this object.
  c1.observaciones = "";
  c1.vendedor = "";
  c1.remision = "";
  c1.ord_compra = "";
  c1.embarque_por = "";
  c1.num_cliente = "";
  c1.talon_embarque = "";
  c1.num_pedido = "";
  c1.descuento_ppago = 0;
  c1.dia_revision = "";
  c1.habitacion = "";
  c1.huesped = "";
  c1.reservacion = "";
  c1.fecha_entrada = "";
  c1.fecha_salida = "";
  c1.noches = 0;
  c1.precio = 0;
  c1.porc_ish = 0;
  c1.otros_cargos = 0;
  c1.desc_otros_cargos = "";
  }

 /// <summary>
 /// Lee el campo datos que contiene el formato
 /// OBS
 /// </summary>
 public static string lee_datos(ss s, eComprobante33 c1)
  {
  string res;
  if (c1 == null) return "No hay Objecto c1";
  string cm_id;
  string datos;
  cm_id = c1.id.ToString();
  // Fetches cm_datos for c1.id. If it is empty, the method returns before limpia_extra runs, so
  // the object's current extras are left as they are.
  datos = s.sql_chr("select cm_datos from efact33xf.comprobantes where cm_id="+Q.sql(cm_id));
  if (datos == "") return "";
  res=lee_datos(s, c1, datos); //si es diferente de blanco, los comprobantes deben de tener algunos datos extras para el campo 'cm_datos'
  return res;
  }

 public static string lee_datos(ss s, eComprobante33 c1, string datos)
  {
  // Ignores the session and forwards to the parser.
  return lee_datos(c1, datos);
  }

 public static string lee_datos(eComprobante33 c1, string datos)
    {
  if (c1 == null) return "No hay Objecto c1";
  string cm_id;
  cm_id = c1.id.ToString();
  string[] vec1,vec2;
 
  string linea;
  limpia_extra(c1);
  vec1 = datos.Split('\n');
  foreach (string item in vec1)
   {
   linea = item;
   // A useful line needs a 3-letter key, a colon and at least one value character. So "VEN:" (4
   // characters) is skipped and "VEN:A" is kept.
   if (linea.Length < 5) continue;
   // Splits only at the first colon, so a value that contains colons stays whole. For example,
   // "OBS:hora 10:30" yields "OBS" and "hora 10:30".
   vec2=linea.Split(new char[] { ':' }, 2);
   if (vec2.Length < 2) continue;
   // Keys with no matching case are ignored. A repeated key overwrites the earlier value.
   switch (vec2[0])
    {
    case "OBS": //final de la linea
     c1.observaciones = vec2[1];
      c1.observaciones = c1.observaciones.Replace("@@LF@@", "\n");
     break;
    case "VEN": //vendedor
     c1.vendedor = vec2[1];
     break;
    case "REM": //remision
     c1.remision = vec2[1];
     break;
    case "OCM": //orden de compra
     c1.ord_compra = vec2[1];
     break;
    case "EMP": //embarcado por 1 rojo 2-blanco 3-rojo
     c1.embarque_por = vec2[1];
     break;
    case "NCL": //num cliente
     c1.num_cliente = vec2[1];
     break;
    case "TEM": //talon de embarque
     c1.talon_embarque = vec2[1];
     break;
    case "NUP": //numero de pedido (blanco)
     c1.num_pedido = vec2[1];
     break;
    case "DPP": //descuento por pronto pago 39
     // Numeric values are parsed with Q.tod or Q.toi, matching the ToString form that Graba wrote.
     c1.descuento_ppago = Q.tod(vec2[1]);
     break;
    case "DRV": //dia de revision
     c1.dia_revision = vec2[1];
     break;
     //HOTEL 
    case "HHA": //habitacion
      c1.habitacion = vec2[1];
      break;
    case "HHU": //huesped
      c1.huesped = vec2[1];
      break;
    case "HRV": //reservacion
      c1.reservacion = vec2[1];
      break;
    case "HFE": //fecha entrada
      c1.fecha_entrada = vec2[1];
      break;
    case "HFS": //fecha salida
      c1.fecha_salida = vec2[1];
      break;
    case "HNH": //noches
      c1.noches = Q.toi(vec2[1]);
      break;
    case "HPR": //precio/noche
      c1.precio = Q.tod(vec2[1]);
      break;
    case "ISH": //ish
      c1.porc_ish = Q.tod(vec2[1]);
      break;
    case "HOC": //otros cargos
      c1.otros_cargos =Q.tod(vec2[1]);
      break;
    case "HDO": //descripcion otros cargos
      c1.desc_otros_cargos = vec2[1];
      break;
    }
   
    
   }
  // Every non-null c1 returns "", whether or not any line was recognised.
  return "";
  }

 }
}
