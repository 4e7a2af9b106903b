/*
 * Holds a broadcast receiver that shows a short toast on each broadcast, and the two tab models:
 * Tabs, stored in SQLite, and jsonTabs, filled from the server's JSON. XMLHelper copies each
 * jsonTabs entry into a Tabs row.
 */
using System;
using Android.App;
using Android.Content;
using Android.Net;
using TALVAVAN.Core;
using TALVAVAN.Core.Database;
using TALVAVAN.Core.Helpers;

namespace TALVAVAN
{
	[BroadcastReceiver]
	public class RepeatingAlarm : BroadcastReceiver
	{
		Activity activity;
		/// <summary>
		/// Android creates registered receivers itself, which needs this parameterless constructor.
		/// </summary>
		public RepeatingAlarm ()
		{
		}

		public RepeatingAlarm (Activity act)
		{
			this.activity = act;
		}

		/// <summary>
		/// Only shows the toast; nothing is read from the intent.
		/// </summary>
		public override void OnReceive (Context context, Intent intent)
		{

			Android.Widget.Toast.MakeText (context, "Updating messages", Android.Widget.ToastLength.Short).Show ();

		}

	}

	[Serializable]
	public class Tabs
	{
        #region Properties
        private int _id;
        private int _TabId;
        private string _TabName;
        private int _SortOrder;
        private int _ShowTab;


        /// <summary>
        /// Id is the auto-increment primary key, but XMLHelper sets it to 1, 2, 3 in download order
        /// so it matches the tab's position.
        /// </summary>
        [SQLite.PrimaryKey, SQLite.AutoIncrement]
        public int Id
        {
            get { return _id; }
            set { _id = value; }
        }
        /// <summary>
        /// Server-side tab id, sent as the TabId parameter when messages are downloaded.
        /// </summary>
        public int TabId
        {
            get { return _TabId; }
            set { _TabId = value; }
        }
        public string TabName
        {
            get { return _TabName; }
            set { _TabName = value; }
        }

        public int SortOrder
        {
            get { return _SortOrder; }
            set { _SortOrder = value; }
        }
        public int ShowTab
        {
            get { return _ShowTab; }
            set { _ShowTab = value; }
        }
        #endregion
	}


    public class jsonTabs
    {
        #region Properties

        private int _id;
        private int _TabId;
        private string _tabName;
        private int _sortOrder;
        private int _showTab;

        /// <summary>
        /// Read from the JSON, but XMLHelper does not copy it to Tabs, whose Id is numbered
        /// locally.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("Id")]
        public int Id
        {
            get { return _id; }
            set { _id = value; }
        }
        [Newtonsoft.Json.JsonProperty("TabId")]
        public int TabId
        {
            get { return _TabId; }
            set { _TabId = value; }
        }
        /// <summary>
        /// The tab name comes from the JSON field Description.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("Description")]
        public string TabName
        {
            get { return _tabName; }
            set { _tabName = value; }
        }
       [Newtonsoft.Json.JsonProperty("SortOrder")]
        public int SortOrder
        {
            get { return _sortOrder; }
            set { _sortOrder = value; }
        }
        [Newtonsoft.Json.JsonProperty("ShowTab")]
        public int ShowTab
        {
            get { return _showTab; }
            set { _showTab = value; }
        }
        #endregion
    }
}
