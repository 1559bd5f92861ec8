/*
 * Reads one value from the first row of a query against an SQLite catalog file, and reports
 * failure as text instead of throwing. nomDb maps a catalog name to a path. Each reader checks
 * that the file exists, opens its own connection, runs the SQL as given and reads column col1 of
 * the first row only. Every reader returns "" on success and an error message otherwise, and
 * leaves its out value at its default on failure or when no row comes back. HasPositiveCount
 * builds on ReadInt64 to answer count queries with a bool.
 */
using System;
using System.IO;
using System.Data.SQLite;
using lib_q;

namespace solvolor.Clases
{
  public class lib_cat40SL
  {
    public class SqliteCatalog
    {
      /// <summary>
      /// The path is lib_00.Z.disco + /catalogos/ + name + .sqlite, so arch "catMon" opens
      /// catalogos/catMon.sqlite under that root.
      /// </summary>
      static string nomDb(string arch)
      {
        string dbfn = lib_00.Z.disco + "/catalogos/" + arch + ".sqlite";
        return dbfn;
      }
      /// <summary>
      /// Returns false on any error text as well as on a count of zero, so callers cannot tell a
      /// failed query from an empty match. col1 must be the alias the query gives its count, as in
      /// count(*) as m.
      /// </summary>
      public static bool HasPositiveCount(string arch, string sql, string col1)
      {
        int cuan = 0;
        String err = "";

        err = ReadInt64(arch, sql, col1, out cuan);
        if (err != "")
          return false;

        if (cuan > 0)
          return true;

        return false;
      }

      public static string ReadInt(string arch, string sql, string col1, out int val)
      {
        String err;

        val = 0;
        string dbfn = nomDb(arch);
        if (!File.Exists(dbfn))
          return "No hay archivo " + dbfn;

        try
        {
          using (SQLiteConnection conn = new SQLiteConnection("Data Source=" + dbfn + ";Version=3;"))
          {
            conn.Open();
            using (SQLiteCommand command = new SQLiteCommand(sql, conn))
            {
              using (SQLiteDataReader rs = command.ExecuteReader())
              {

                if (rs == null)
                {
                  return "ERR en select reaer null";
                }

                // Only the first row is read. An empty result still returns "" with val left at 0.
                if (rs.Read())
                {
                  // Unboxing needs the value boxed as a 32-bit int. Any other boxed type throws
                  // InvalidCastException, which the general catch returns as an ERR leer message.
                  val = (int)rs[col1];
                }
              }
            }
          }
        }
        catch (SQLiteException ex)
        {
          err = "ERR " + ex.Message;
          return err;
        }
        catch (Exception ex)
        {
          err = "ERR leer " + dbfn+ "  " + ex.ToString();
          return err;
        }

        return "";
      }
      public static string ReadInt64(string arch, string sql, string col1, out int val)
      {
        String err;
        Int64 cuan64 = 0;

        val = 0;
        string dbfn = nomDb(arch);

        if (!File.Exists(dbfn))
          return "No hay archivo " + dbfn;

        try
        {
          using (SQLiteConnection conn = new SQLiteConnection("Data Source=" + dbfn + ";Version=3;"))
          {
            conn.Open();
            using (SQLiteCommand command = new SQLiteCommand(sql, conn))
            {
              using (SQLiteDataReader rs = command.ExecuteReader())
              {

                if (rs == null)
                {
                  return "ERR en select reaer null";
                }

                if (rs.Read())
                {
                  // The value must be boxed as Int64. It is then narrowed to int, which in an
                  // unchecked context keeps only the low 32 bits.
                  cuan64 = (Int64)rs[col1];
                  val = (int)cuan64;
                }
              }
            }
          }
        }
        catch (SQLiteException ex)
        {
          err = "ERR " + ex.Message;
          return err;
        }
        catch (Exception ex)
        {
          err = "ERR leer " + dbfn + "  " + ex.ToString();
          return err;
        }

        return "";
      }
      public static string leeStr(string arch, string sql, string col1, out string valOut)
      {
        String err;

        valOut = "";
        string dbfn = nomDb(arch);
        if (!File.Exists(dbfn))
          return "No hay archivo " + dbfn;

        try
        {
          using (SQLiteConnection conn = new SQLiteConnection("Data Source=" + dbfn + ";Version=3;"))
          {
            conn.Open();
            using (SQLiteCommand command = new SQLiteCommand(sql, conn))
            {
              using (SQLiteDataReader rs = command.ExecuteReader())
              {

                if (rs == null)
                {
                  return "ERR en select reaer null";
                }

                if (rs.Read())
                {
                  // A NULL column arrives as DBNull, so this cast throws and the call returns an
                  // ERR leer message rather than an empty string.
                  valOut = (string)rs[col1];
                }
              }
            }
          }
        }
        catch (SQLiteException ex)
        {
          err = "ERR " + ex.Message;
          return err;
        }
        catch (Exception ex)
        {
          err = "ERR leer " + dbfn + "  " + ex.ToString();
          return err;
        }

        return "";
      }
      public static string leeDec(string arch, string sql, string col1, out decimal val)
      {
        String err;

        val = 0;
        string dbfn = nomDb(arch);

        if (!File.Exists(dbfn))
          return "No hay archivo " + dbfn;

        try
        {
          using (SQLiteConnection conn = new SQLiteConnection("Data Source=" + dbfn + ";Version=3;"))
          {
            conn.Open();
            using (SQLiteCommand command = new SQLiteCommand(sql, conn))
            {
              using (SQLiteDataReader rs = command.ExecuteReader())
              {

                if (rs == null)
                {
                  return "ERR en select reaer null";
                }

                if (rs.Read())
                {
                  // The provider must box the column as decimal. val stays 0 both on failure and
                  // on an empty result, so only the returned text tells the two apart.
                  val = (Decimal)rs[col1];
                }
              }
            }
          }
        }
        catch (SQLiteException ex)
        {
          err = "ERR " + ex.Message;
          return err;
        }
        catch (Exception ex)
        {
          err = "ERR leer " + dbfn + "  " + ex.ToString();
          return err;
        }

        return "";
      }
    }
  }
}
