namespace TALVAVAN.Models
{
	/// <summary>
	/// The single row that remembers, per tab, the newest ModifiedDate synced from the server.
	/// </summary>
	public class SynchTable
	{
		[SQLite.PrimaryKey, SQLite.AutoIncrement]
		public int Id { get; set; }
		public int AppId { get; set; }
		public long AppUpdateDate { get; set; }
		public long AppUpdateTime { get; set; }
		public long DateTimeCompanyInfo { get; set; }
		public long DateTimeMessagesTab1 { get; set; }
		public long DateTimeMessagesTab2 { get; set; }
		public long DateTimeMessagesTab3 { get; set; }
	}
}
