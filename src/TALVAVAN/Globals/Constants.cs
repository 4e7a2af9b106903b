/*
 * Shared enumerations and string constants: item and info kinds, the picture cache folder, sort
 * keys, the database file name, SQL templates filled in with string.Format, record and tab keys,
 * icon field names, and the push sender id and registration address used by MainActivity.
 */
namespace TALVAVAN.Globals
{
      	/// <summary>
      	/// Every member has an explicit integer value, with the first at -1 and the rest running
      	/// from 0 to 5.
      	/// </summary>
      	public enum eItemType
		{
			Onbekend = -1,
			Info = 0,
			Agenda = 1,
			Product = 2,
			Content = 3,
			Photo = 4,
            Form = 5
		};

		/// <summary>
		/// Explicit integer values run from 0 to 6, with Geen at 0.
		/// </summary>
		public enum eInfoType
		{
			Geen = 0,
			Contact = 1,
			Navigatie = 2,
			BelOns = 3,
			MailOns = 4,
			OpeningsTijden = 5,
			Website = 6,
		};

    /// <summary>
    /// Constants wich are used in the whole solution
    /// </summary>
    public static class Constant
    {
        // Directory for cached pictures
        public const string PIC_BASE_DIR = "Caches/Pictures/";


        // Sorting keys
        public const string CREATEDDATE_DESC = "CreatedDate Desc";
        /// <summary>
        /// Each sort key is a column name plus a direction, in the form the ORDER BY slot of
        /// SQL_SELECT_FROM_TABLE takes.
        /// </summary>
        public const string CREATEDDATE_ASC = "CreatedDate Asc";
        public const string EVENTSTARTDATETIME_DESC = "EventStartDateTime Desc";
        public const string EVENTSTARTDATETIME_ASC = "EventStartDateTime Asc";
        public const string TITLE_ASC = "Title Asc";
        public const string TITLE_DESC = "Title Desc";

        public const string DATABASE_NAME = "TALVAVAN.DB3";

        // SQL commands
        public const string SQL_SELECT_COMPANYINFO = "Select * FROM CompanyInfo;";
        /// <summary>
        /// string.Format fills the {0} slot, and that value lands inside double quotes in the WHERE
        /// clause.
        /// </summary>
        public const string SQL_SELECT_MESSAGE = "Select * FROM Messages WHERE Id = \"{0}\" LIMIT 1;";
        public const string SQL_SELECT_TABS = "SELECT * FROM Tabs;";

        /// <summary>
        /// string.Format(SQL_SELECT_FROM_TABLE, "Messages", 1, CREATEDDATE_DESC) gives SELECT *
        /// FROM Messages WHERE TabId = 1 ORDER BY CreatedDate Desc;
        /// </summary>
        public const string SQL_SELECT_FROM_TABLE = "SELECT * FROM {0} WHERE TabId = {1} ORDER BY {2};";

        public const string RECID = "RecId";
        public const string TABID = "TabId";

        public const string BEGIN_TIME = "beginTime";
        public const string END_TIME = "endTime";
        public const string TITLE = "title";

        public const string TAB1 = "1";
        public const string TAB2 = "2";
        public const string TAB3 = "3";

        /// <summary>
        /// Icons 1 to 6 pair a bare key with an _ImageFile key, while icons 7 to 9 below use
        /// _Caption, _ImageFile and _Url keys.
        /// </summary>
        public const string Icoon1 = "Icoon1";
        public const string Icoon1_ImageFile = "Icoon1_ImageFile";
        public const string Icoon2 = "Icoon2";
        public const string Icoon2_ImageFile = "Icoon2_ImageFile";
        public const string Icoon3 = "Icoon3";
        public const string Icoon3_ImageFile = "Icoon3_ImageFile";
        public const string Icoon4 = "Icoon4";
        public const string Icoon4_ImageFile = "Icoon4_ImageFile";
        public const string Icoon5 = "Icoon5";
        public const string Icoon5_ImageFile = "Icoon5_ImageFile";
        public const string Icoon6 = "Icoon6";
        public const string Icoon6_ImageFile = "Icoon6_ImageFile";
        public const string Icoon7_Caption = "Icoon7_Caption";
        public const string Icoon7_ImageFile = "Icoon7_ImageFile";
        public const string Icoon7_Url = "Icoon7_Url";
        public const string Icoon8_Caption = "Icoon8_Caption";
        public const string Icoon8_ImageFile = "Icoon8_ImageFile";
        public const string Icoon8_Url = "Icoon8_Url";
        public const string Icoon9_Caption = "Icoon9_Caption";
        public const string Icoon9_ImageFile = "Icoon9_ImageFile";
        public const string Icoon9_Url = "Icoon9_Url";

        /// <summary>
        /// MainActivity wraps this in GcmBroadcastReceiver.SENDER_IDS, the sender list passed to
        /// push registration.
        /// </summary>
        public const string googleProjectId = "YOUR_GCM_SENDER_ID";
        /// <summary>
        /// OnRegistered in MainActivity appends a query string with the device token, OS and
        /// version data to this address.
        /// </summary>
        public const string registrationUrl = "https://www.appmaker.example/manager/registerDevice.php";
    }
}
