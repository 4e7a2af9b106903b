/*
 * A subclass of the SQLite library's connection that only passes the database path through.
 */
namespace TALVAVAN.Core.SQLite
{
	public class SQLiteConnection : global::SQLite.SQLiteConnection
	{
		public SQLiteConnection(string databasePath) : base(databasePath)
		{
		}
	}
}
