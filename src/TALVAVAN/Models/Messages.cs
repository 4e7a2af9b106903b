/*
 * Holds a tab message in two forms: Messages is the local SQLite row, and jsonMessage is what the
 * server sends. The row adds a local Id and a TabId. The row keeps the event start and end as long
 * unix seconds, while the server form carries them as text, so they must be converted when a row
 * is built from a server message.
 */
namespace TALVAVAN.Models
{
	/// <summary>
	/// A message of one of the three message tabs; TabId is the tab's number, 1 to 3.
	/// </summary>
	public class Messages
	{
		/// <summary>
		/// SQLite makes this the table key and fills it in on insert; the server's own id for the
		/// message stays in MessageIdServer.
		/// </summary>
		[SQLite.PrimaryKey, SQLite.AutoIncrement]
		public int Id { get; set; }
		public int MessageIdServer { get; set; }
		public int AppId { get; set; }
		public int UserId { get; set; }
		public int Active { get; set; }
		public int deletedRecord { get; set; }
		/// <summary>
		/// jsonMessage has no such field, so TabId stays 0 unless the code that stores the row sets
		/// it to the tab that was synced.
		/// </summary>
		public int TabId { get; set; }
		public string Title { get; set; }
		public string Description { get; set; }
		public string ImageURL { get; set; }
		public string thumbNail { get; set; }
		public string ItemType { get; set; }
		public string formField1 { get; set; }
		public string formField2 { get; set; }
		public string formField3 { get; set; }
		public string formField4 { get; set; }
		public string formField5 { get; set; }
		public string formField6 { get; set; }
		public string formField7 { get; set; }
		public string formField8 { get; set; }
		public string productEmail { get; set; }
		public string shopName { get; set; }
		public long CreatedDate { get; set; }
		public long ModifiedDate { get; set; }
		/// <summary>
		/// App.ConvertIntToDate and ConvertIntToTime turn unix seconds like these into local
		/// dd-MM-yyyy and HH:mm text, and turn 0 into empty text.
		/// </summary>
		public long EventStartDateTime { get; set; }
		public long EventEndDateTime { get; set; }
	}

	/// <summary>
	/// A message as the server sends it; the event times are unix seconds in text.
	/// </summary>
	public class jsonMessage
	{
		public int MessageIdServer { get; set; }
		public int AppId { get; set; }
		public int UserId { get; set; }
		public int Active { get; set; }
		public int deletedRecord { get; set; }
		public string Title { get; set; }
		public string Description { get; set; }
		public string ImageURL { get; set; }
		public string thumbNail { get; set; }
		public string ItemType { get; set; }
		public string formField1 { get; set; }
		public string formField2 { get; set; }
		public string formField3 { get; set; }
		public string formField4 { get; set; }
		public string formField5 { get; set; }
		public string formField6 { get; set; }
		public string formField7 { get; set; }
		public string formField8 { get; set; }
		public string productEmail { get; set; }
		public string shopName { get; set; }
		/// <summary>
		/// These are text here, unlike the long fields of Messages. A value that is empty or not a
		/// number cannot be read as a long as it stands.
		/// </summary>
		public string EventStartDateTime { get; set; }
		public string EventEndDateTime { get; set; }
		/// <summary>
		/// Unlike the event times above, these already arrive as numbers.
		/// </summary>
		public long CreatedDate { get; set; }
		public long ModifiedDate { get; set; }
	}
}
