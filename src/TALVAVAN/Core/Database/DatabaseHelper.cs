using System;
using System.Collections.Generic;
using System.IO;
using Mono.Data.Sqlite;
using TALVAVAN.Core.SQLite;
using TALVAVAN.Core;
using TALVAVAN.Globals;
using TALVAVAN.Models;

namespace TALVAVAN.Core.Database
{
	public sealed class DatabaseHelper
	{
		/// <summary>
		/// Every query method takes this lock and opens a fresh connection, so database calls run
		/// one at a time within the process.
		/// </summary>
		static object locker = new object ();
		private const int DATABASE_VERSION = 1;
		private static string _dbPath = Path.Combine(Environment.GetFolderPath (Environment.SpecialFolder.Personal), Constant.DATABASE_NAME);
		/// <summary>
		/// Gets the DB path.
		/// </summary>
		/// <value>The DB path.</value>
		public static string DBPath {
			get { return _dbPath; }
			private set{ }
		}

		/// <summary>
		/// Inits the database.
		/// </summary>
		public static void InitDB ()
		{
			bool dbExists = File.Exists (DBPath);
			if (!dbExists) {
				// CreateFile makes an empty file on first run; the tables are then created below.
				SqliteConnection.CreateFile (DBPath);
			}
			using (var db = new TALVAVAN.Core.SQLite.SQLiteConnection (DBPath)) {
				// CreateTable is called on every start, so each model class defines the schema
				// that the queries in this class rely on.
				db.CreateTable<SynchTable> ();
				db.CreateTable<Messages> ();
				db.CreateTable<Tabs> ();
				db.CreateTable<CompanyInfo> ();
				
				// SelectSynchTable takes the lock and opens its own connection while this one is
				// still open; InitDB itself is not locked, so it should run before other threads
				// use the database.
				List<SynchTable> lstsynchtable = SelectSynchTable ();
				if (lstsynchtable.Count <= 0) {
					// Seeds the single sync row only when the table is empty, so repeated
					// start-ups never add a second one.
					CreateRecord ("INSERT INTO SynchTable (DateTimeMessagesTab1) VALUES (0)");
				}
				db.Close ();
			}
		}

		#region UPDATE/DELETE

		/// <summary>
		/// Updates the object.
		/// </summary>
		/// <returns>The object.</returns>
		/// <param name="_obj">Object.</param>
		public static int UpdateObject (object _obj)
		{
			lock (locker) {
				using (var db = new TALVAVAN.Core.SQLite.SQLiteConnection (DBPath)) {
					int value = db.Update (_obj);
					db.Close ();
					return value;
				}
			}
		}

		/// <summary>
		/// Deletes the object.
		/// </summary>
		/// <returns>The object.</returns>
		/// <param name="_obj">Object.</param>
		public static int DeleteObject (object _obj)
		{
			lock (locker) {
				using (var db = new TALVAVAN.Core.SQLite.SQLiteConnection (DBPath)) {
					var value = db.Delete (_obj);
					db.Close ();
					return value;
				}
			}
		}

		/// <summary>
		/// Deletes the record.
		/// </summary>
		/// <param name="query">Query.</param>
		public static void DeleteRecord (String query)
		{
			lock (locker) {
				using (var db = new TALVAVAN.Core.SQLite.SQLiteConnection (DBPath)) {
					db.Execute (query, string.Empty);
					db.Close ();
				}
			}
		}

		#endregion

		#region SELECT

		/// <summary>
		/// Selects the messages.
		/// </summary>
		/// <returns>The messages.</returns>
		/// <param name="query">Query.</param>
		public static List<Messages> SelectMessages (String query)
		{
			lock (locker) {
				using (var db = new TALVAVAN.Core.SQLite.SQLiteConnection (DBPath)) {
					var value = db.Query<Messages> (query);

					db.Close ();
					return value;
				}
			}
		}

		/// <summary>
		/// Selects the tabs.
		/// </summary>
		/// <returns>The tabs.</returns>
		/// <param name="query">Query.</param>
		public static List<Tabs> SelectTabs (String query)
		{
			lock (locker) {
				using (var db = new TALVAVAN.Core.SQLite.SQLiteConnection (DBPath)) {
					var value = db.Query<Tabs> (query);
					db.Close ();
					return value;
				}
			}
		}

		/// <summary>
		/// Selects all records.
		/// </summary>
		/// <returns>The all records.</returns>
		public static List<Tabs> SelectAllTabRecords ()
		{
			// Sorts by TabId so callers get tabs in a fixed order.
			string query = "SELECT * FROM Tabs Order BY TabId";
			lock (locker) {
				using (var db = new TALVAVAN.Core.SQLite.SQLiteConnection (DBPath)) {
					var value = db.Query<Tabs> (query);
					db.Close ();
					return value;
				}
			}
		}

		/// <summary>
		/// Selects the company info.
		/// </summary>
		/// <returns>The company info.</returns>
		/// <param name="query">Query.</param>
		public static List<CompanyInfo> SelectCompanyInfo (String query)
		{
			lock (locker) {
				using (var db = new TALVAVAN.Core.SQLite.SQLiteConnection (DBPath)) {
					var value = db.Query<CompanyInfo> (query);
					db.Close ();
					return value;
				}
			}
		}

		#endregion

		/// <summary>
		/// Truncates the table.
		/// </summary>
		/// <param name="table">Table.</param>
		public static void TruncateTable (String table)
		{
			lock (locker) {
				using (var db = new TALVAVAN.Core.SQLite.SQLiteConnection (DBPath)) {
					// The table name is inserted into the SQL text as given, so it must be a valid
					// table name; this deletes every row but keeps the table.
					db.Execute (string.Format ("DELETE FROM {0};", table), string.Empty);
					db.Close ();
					db.Dispose ();
				}
			}
		}

		/// <summary>
		/// Selects the max id server.
		/// </summary>
		/// <returns>The max id server.</returns>
		/// <param name="query">Query.</param>
		public static Int64 SelectMaxIdServer (String query)
		{
			Int64 id = 0;
			lock (locker) {
				// This path opens the same file through Mono.Data.Sqlite rather than the
				// SQLite-net wrapper, so raw column access by index is available.
				using (var connection = new SqliteConnection ("Data Source=" + DBPath)) {
					connection.Open ();
					using (var command = connection.CreateCommand ()) {
						command.CommandText = query;
						SqliteDataReader reader = command.ExecuteReader ();
						while (reader.Read()) {
							if (reader.HasRows) {
								// Reads column index 8 of each row, so the query must return at
								// least nine columns with an integer in the ninth; only the last
								// row read is kept, and 0 is returned when there are no rows.
								id = reader.GetInt64 (8);
							}
						}
						reader.Close ();
					}
					connection.Close ();
					return id;
				}
			}
		}

		/// <summary>
		/// Selects the synch table.
		/// </summary>
		/// <returns>The synch table.</returns>
		public static List<SynchTable> SelectSynchTable ()
		{
			// Reads at most one row, matching the single record seeded by InitDB.
			string query = "SELECT * FROM SynchTable LIMIT 1";
			lock (locker) {
				using (var db = new TALVAVAN.Core.SQLite.SQLiteConnection (DBPath)) {
					var value = db.Query<SynchTable> (query);
					db.Close ();
					return value;
				}
			}
		}

		#region INSERT

		/// <summary>
		/// Creates the record.
		/// </summary>
		/// <param name="query">Query.</param>
		public static void CreateRecord (String query)
		{
			lock (locker) {
				using (var db = new TALVAVAN.Core.SQLite.SQLiteConnection (DBPath)) {
					db.Execute (query, string.Empty);
					db.Close ();
				}
			}
		}

		#endregion
	}
}
