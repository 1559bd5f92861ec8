using System;
using System.Data.Common;
using MySqlConnector;

namespace lib_ss
{
    /// <summary>
    /// A database session over MariaDB/MySQL: commands, the last inserted id, and one open
    /// reader whose current row is read by column name. A command closes the open reader first.
    /// </summary>
    public class ss
    {
        MySqlConnection con;
        DbDataReader rd;

        /// <summary>The text of the last error; "" after a command that worked.</summary>
        public string err_txt = "";

        /// <summary>Opens the session on a connection string, e.g. "Server=127.0.0.1;User ID=u;Password=p;Database=efact33xf".</summary>
        public ss(string conexion)
        {
            con = new MySqlConnection(conexion);
            con.Open();
        }

        /// <summary>Runs a command; the rows it changed, or -1 with err_txt set.</summary>
        public int sql_exec(string cmd)
        {
            close2();
            err_txt = "";
            try
            {
                using (var c = new MySqlCommand(cmd, con)) return c.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                err_txt = ex.Message;
                return -1;
            }
        }

        /// <summary>The id that the last insert of this session made.</summary>
        public string last_id()
        {
            close2();
            using (var c = new MySqlCommand("select last_insert_id()", con)) return Convert.ToString(c.ExecuteScalar());
        }

        /// <summary>The first column of the first row as text; "" when there is none.</summary>
        public string sql_chr(string cmd)
        {
            close2();
            err_txt = "";
            try
            {
                using (var c = new MySqlCommand(cmd, con))
                {
                    object o = c.ExecuteScalar();
                    return o == null || o is DBNull ? "" : Convert.ToString(o);
                }
            }
            catch (Exception ex)
            {
                err_txt = ex.Message;
                return "";
            }
        }

        /// <summary>Opens the reader on a query; "" when it worked, else the error text.</summary>
        public string reader2(string cmd)
        {
            close2();
            try
            {
                rd = new MySqlCommand(cmd, con).ExecuteReader();
                return "";
            }
            catch (Exception ex)
            {
                err_txt = ex.Message;
                return ex.Message;
            }
        }

        /// <summary>Moves to the next row; false (and the reader closed) when there is none.</summary>
        public bool fetch2()
        {
            if (rd != null && rd.Read()) return true;
            close2();
            return false;
        }

        /// <summary>The column of the current row as text; "" for NULL.</summary>
        public string asign2(string col)
        {
            object o = rd[col];
            return o is DBNull ? "" : Convert.ToString(o, System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>The column of the current row as a date; 1900-01-01 for NULL.</summary>
        public DateTime asign2_dt(string col)
        {
            object o = rd[col];
            return o is DBNull ? new DateTime(1900, 1, 1) : Convert.ToDateTime(o);
        }

        public void close2()
        {
            if (rd != null) rd.Close();
            rd = null;
        }
    }
}
