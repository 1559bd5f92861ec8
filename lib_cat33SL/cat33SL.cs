/*
 * Runs a single-value SQL query against a SQLite catalog file and returns the named column of the
 * first row as an int, a long narrowed to int, a string or a decimal. Each reader resolves the
 * database path through nomDb and opens its own connection. It reports failure as a returned
 * message, with an empty string meaning success. When no row comes back, the out value keeps its
 * zero or empty default. hay turns leeInt64 into a yes/no check.
 */
namespace lib_cat33SL {
	using System;
	using System.Data.SQLite;
	using lib_r;
	public class cat33SL {
		
		/// <summary>
		/// The default path is disco/catalogos/&lt;arch&gt;.sqlite. If the file
		/// procesos/l&lt;arch&gt;.txt exists, its whole text replaces that path: for arch "x", the
		/// contents of lx.txt win over x.sqlite.
		/// </summary>
		static string nomDb(string arch) {
			string nomDb = lib_00.Z.disco +  "/catalogos/" +  arch  +  ".sqlite";
			string folder = lib_00.Z.disco +  "/procesos/l" +  arch  +  ".txt";
			if ((System.IO.File.Exists(folder))) {
				nomDb = R.ReadAllText(folder);
				// Removing CR and LF lets the redirect file end with a line break and still give a
				// usable path.
				nomDb = nomDb.Replace("\r", "");
				nomDb = nomDb.Replace("\n", "");
			}
			return nomDb;
		}
		
		// El query debe asignar el nombre de col1
		public static bool hay(string arch, string sql, string col1) {
			int n = 0;
			string err ="";
			err = leeInt64(arch, sql, col1, out n);
			// Any error, including a missing database file, is treated as no match instead of
			// being passed on.
			if ((err != "")) {
				return false;
			}
			// Only a positive value gives true. Zero, a negative value or an empty result give
			// false.
			if ((n > 0)) {
				return true;
			}
			return false;
		}
		
		// El query debe asignar el nombre de col1
		public static string leeInt(string arch, string sql, string col1, out int val) {
			val = 0;
			string nomDb = cat33SL.nomDb(arch);
			// The file is checked before opening so the caller gets a readable message naming the
			// path that was looked for.
			if ((System.IO.File.Exists(nomDb) == false)) {
				return  "No hay archivo "  +  nomDb ;
			}
			try  {
				using (var myConnection = new SQLiteConnection("Data Source=" + (nomDb) + ";Version=3;"))  {
					myConnection.Open();
					using (var myCommand = new SQLiteCommand(sql, myConnection))  {
						using (var myReader = myCommand.ExecuteReader())  {
							if ((myReader == null)) {
								return "ERR en select reaer null";
							}
							// Only the first row is read. Later rows are ignored.
							if (myReader.Read()) {
								// The unboxing cast works only when the column value is boxed as
								// exactly an int. Any other type throws InvalidCastException,
								// which the general catch reports.
								val = (int) (((System.Data.Common.DbDataReader) myReader)[col1]);
							}
						}
					}
				}
			}
			catch ( SQLiteException err)  {
				// SQLite errors return just their message. Other exceptions also include the path
				// and the full exception text.
				return  "ERR "  + ((System.Exception) err).Message;
			}
			catch ( Exception ex)  {
				return  "ERR leer " + nomDb + "  "  + ((object) ex).ToString() ;
			}
			// The empty string is the success signal that callers such as hay test for.
			return  "";
		}
		
		// El query debe asignar el nombre de col1
		public static string leeInt64(string arch, string sql, string col1, out int val) {
			val = 0;
			string nomDb = cat33SL.nomDb(arch);
			long val64;
			if ((System.IO.File.Exists(nomDb) == false)) {
				return  "No hay archivo "  +  nomDb ;
			}
			val64 = 0;
			try  {
				using (var myConnection = new SQLiteConnection("Data Source=" + (nomDb) + ";Version=3;"))  {
					myConnection.Open();
					using (var myCommand = new SQLiteCommand(sql, myConnection))  {
						using (var myReader = myCommand.ExecuteReader())  {
							if ((myReader == null)) {
								return "ERR en select reaer null";
							}
							if (myReader.Read()) {
								// The value is read as a long and then narrowed. In an unchecked
								// context a value out of int range wraps, so 4294967297 becomes 1.
								val64 = (long) (((System.Data.Common.DbDataReader) myReader)[col1]);
								val = (int) (val64);
							}
						}
					}
				}
			}
			catch ( SQLiteException err)  {
				return  "ERR "  + ((System.Exception) err).Message;
			}
			catch ( Exception ex)  {
				return  "ERR leer " + nomDb + "  "  + ((object) ex).ToString() ;
			}
			return  "";
		}
		
		// El query debe asignar el nombre de col1
		public static string leeStr(string arch, string sql, string col1, out string valOut) {
			valOut = "";
			string nomDb = cat33SL.nomDb(arch);
			if ((System.IO.File.Exists(nomDb) == false)) {
				return  "No hay archivo "  +  nomDb ;
			}
			try  {
				using (var myConnection = new SQLiteConnection("Data Source=" + (nomDb) + ";Version=3;"))  {
					myConnection.Open();
					using (var myCommand = new SQLiteCommand(sql, myConnection))  {
						using (var myReader = myCommand.ExecuteReader())  {
							if ((myReader == null)) {
								return "ERR en select reaer null";
							}
							if (myReader.Read()) {
								// A NULL column arrives as DBNull, which makes this cast throw, so
								// it ends up in the general catch.
								valOut = (string) (((System.Data.Common.DbDataReader) myReader)[col1]);
							}
						}
					}
				}
			}
			catch ( SQLiteException err)  {
				return  "ERR "  + ((System.Exception) err).Message;
			}
			catch ( Exception ex)  {
				return  "ERR leer " + nomDb + "  "  + ((object) ex).ToString() ;
			}
			return  "";
		}
		
		// El query debe asignar el nombre de col1
		public static string leeDec(string arch, string sql, string col1, out decimal val) {
			val = 0M;
			string nomDb = cat33SL.nomDb(arch);
			if ((System.IO.File.Exists(nomDb) == false)) {
				return  "No hay archivo "  +  nomDb ;
			}
			try  {
				using (var myConnection = new SQLiteConnection("Data Source=" + (nomDb) + ";Version=3;"))  {
					myConnection.Open();
					using (var myCommand = new SQLiteCommand(sql, myConnection))  {
						using (var myReader = myCommand.ExecuteReader())  {
							if ((myReader == null)) {
								return "ERR en select reaer null";
							}
							if (myReader.Read()) {
								// The column must be boxed as a decimal. A stored integer or real
								// value fails this cast.
								val = (decimal) (((System.Data.Common.DbDataReader) myReader)[col1]);
							}
						}
					}
				}
			}
			catch ( SQLiteException err)  {
				return  "ERR "  + ((System.Exception) err).Message;
			}
			catch ( Exception ex)  {
				return  "ERR leer " + nomDb + "  "  + ((object) ex).ToString() ;
			}
			return  "";
		}
	}
}
