/*
 * Pulls three kinds of content from a web backend as JSON and mirrors it into the local SQLite
 * database: messages per tab, the tab list, and company info. Each method downloads with
 * GzipWebClient, HTML-decodes the text, deserializes it with Json.NET and copies each entry into a
 * model object before inserting it. An empty download or a failed parse returns early, before the
 * local table is cleared. Messages are fetched incrementally using a per-tab timestamp kept in the
 * SynchTable row, while tabs and company info are replaced in full. Message requests depend on the
 * Tabs table filled by InsertTabXMLIntoDB, whose row order maps local tab numbers 1 to 3 to server
 * tab ids.
 */
using System;
using TALVAVAN.Core.Database;
using TALVAVAN.Core.SQLite;
using System.Linq;
using System.Collections.Generic;
using System.Net;
using TALVAVAN.Core.Web;
using TALVAVAN.Models;
using Newtonsoft.Json;

namespace TALVAVAN.Core.Helpers
{
	public class XMLHelper
	{
		/// <summary>
		/// Highest ModifiedDate seen for the tab being synchronized; it starts as the stored
		/// timestamp and is written back to SynchTable after all messages are processed.
		/// </summary>
		private long LastUpdate;
		/// <summary>
		/// Result of the first SynchTable query, used only to detect an empty table.
		/// </summary>
		private List<SynchTable> ListSynchTable;

		public XMLHelper()
		{
		}

        /// <summary>
        /// Synchronizes messages for local tab 1, 2 or 3; only these values select a stored
        /// timestamp and save the new one at the end.
        /// </summary>
        public void InsertMessageXMLIntoDB(int TabId)
		{
			ListSynchTable = DatabaseHelper.SelectSynchTable();
			SynchTable SynchTable = null;

			// Makes sure a SynchTable row exists before it is read; the new row starts with tab
			// 1's timestamp at 0.
			if (ListSynchTable.Count==0)
			{
				DatabaseHelper.CreateRecord("INSERT INTO SynchTable (DateTimeMessagesTab1) VALUES (0)");
			}

            // Queries again so a row created just above is picked up; only the first row is used.
            SynchTable = DatabaseHelper.SelectSynchTable().FirstOrDefault();

            // When the stored row belongs to another AppId, every sync timestamp is reset to 0 and
            // saved, so the requests that follow fetch everything for the current app rather than
            // only changes after the old app's times.
            if (SynchTable.AppId != App.AppId)
            {
                SynchTable.AppId = App.AppId;
                SynchTable.AppUpdateDate = SynchTable.AppUpdateTime = 0;
                SynchTable.DateTimeMessagesTab3
                    = SynchTable.DateTimeMessagesTab2
                    = SynchTable.DateTimeMessagesTab1 
                    = SynchTable.DateTimeCompanyInfo = 0;
                DatabaseHelper.UpdateObject(SynchTable);
            }

            if (SynchTable != null)
            {
                // Starts from this tab's stored timestamp, so the server is asked only for
                // messages changed after it.
                switch (TabId)
                {
                    case 1:
                        LastUpdate = SynchTable.DateTimeMessagesTab1;
                        break;
                    case 2:
                        LastUpdate = SynchTable.DateTimeMessagesTab2;
                        break;
                    case 3:
                        LastUpdate = SynchTable.DateTimeMessagesTab3;
                        break;
                }
            }
            else
            {
                LastUpdate = 0;
            }

            // Local tab numbers are positions in the Tabs list: TabId 2 reads the second row
            // returned and sends its server TabId. If the list has fewer rows than TabId, 0 is
            // sent.
            int vTabId = 0;
            List<Tabs> _Tabs = DatabaseHelper.SelectTabs("Select * FROM Tabs");
            if (_Tabs.Count >= TabId) vTabId = _Tabs[TabId - 1].TabId;

            string json = string.Empty;
            // For AppId 227 the stored timestamp is ignored and 0 is sent on every call.
            if (App.AppId == 227) LastUpdate = 0;
            try
            {
                // A failed download is only logged; json stays empty and the method returns
                // without touching the database or the timestamp.
                using (var client = new GzipWebClient())
                {
                    string url = string.Format("http://www.appbackend.example/queries/messages_select_utf8.php?LastUpdate={0}&AppId={1}&TabId={2}",
                                                    this.LastUpdate, App.AppId, vTabId);
                    Console.WriteLine("*** SQL MESSAGES: " + url);
                    json = client.DownloadString(url);
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("Download error: " + e.Message);
            }

            if (json == string.Empty)
                return;

            // Removes rows that belong to another app and inactive rows, only once data has
            // arrived.
            DatabaseHelper.DeleteRecord(string.Format("delete from Messages where AppId <> {0} or Active = 0", App.AppId));

            if (json != string.Empty)
            {
                try
                {
                    // The response may carry HTML entities; a decode error is logged and the
                    // undecoded text is parsed instead.
                    json = WebUtility.HtmlDecode(json);
                }
                catch (Exception e)
                {
                    Console.WriteLine(e.Message);
                }
            }

            List<jsonMessage> _jsonMessages = null;
            try
            {
                // Unparseable JSON is logged and leaves the list null, so the method returns
                // before the timestamp moves forward.
                _jsonMessages = JsonConvert.DeserializeObject<List<jsonMessage>>(json);
            }
            catch (Exception e)
            {
                Console.WriteLine("*** JSON Error Messages: " + e.Message);
            }

            if (_jsonMessages == null)
                return;

            Messages _messages;
            // Each server entry replaces any local row with the same MessageIdServer; only entries
            // with Active 1 are inserted again, so an inactive entry removes the message locally.
            foreach (jsonMessage _json in _jsonMessages)
            {
                _messages = new Messages();
                _messages.Id = _json.MessageIdServer;
                _messages.Title = _json.Title;
                _messages.Description = _json.Description;
                _messages.ImageURL = _json.ImageURL;
                _messages.thumbNail = _json.thumbNail;
                _messages.CreatedDate = _json.CreatedDate;
                _messages.AppId = _json.AppId;
                _messages.ModifiedDate = _json.ModifiedDate;
                _messages.UserId = _json.UserId;
                _messages.MessageIdServer = _json.MessageIdServer;
                _messages.Active = _json.Active;
                // An empty event date is stored as 0; any other value goes through
                // Convert.ToInt64.
                if (_json.EventStartDateTime != string.Empty)
                {
                    _messages.EventStartDateTime = Convert.ToInt64(_json.EventStartDateTime);
                }
                else
                {
                    _messages.EventStartDateTime = 0;
                }
                if (_json.EventEndDateTime != string.Empty)
                {
                    _messages.EventEndDateTime = Convert.ToInt64(_json.EventEndDateTime);
                }
                else
                {
                    _messages.EventEndDateTime = 0;
                }
                _messages.ItemType = _json.ItemType;

                _messages.formField1 = _json.formField1;
                _messages.formField2 = _json.formField2;
                _messages.formField3 = _json.formField3;
                _messages.formField4 = _json.formField4;
                _messages.formField5 = _json.formField5;
                _messages.formField6 = _json.formField6;
                _messages.formField7 = _json.formField7;
                _messages.formField8 = _json.formField8;
                _messages.productEmail = _json.productEmail;
                _messages.shopName = _json.shopName;
                _messages.deletedRecord = _json.deletedRecord;

                // Rows are stored under the local tab number, not the server tab id sent in the
                // request.
                _messages.TabId = TabId;

                // Tracks the newest ModifiedDate: a stored timestamp of 100 and entries modified
                // at 150 and 120 end with 150, which the next call sends as LastUpdate.
                if (_messages.ModifiedDate > LastUpdate)
                    LastUpdate = _messages.ModifiedDate;

                DatabaseHelper.DeleteRecord(string.Format("Delete FROM Messages where MessageIdServer={0}", _messages.MessageIdServer));

                if (_messages.Active == 1)
                {

                    // The static locker is shared by all three methods and every instance, so only
                    // one insert through its own connection runs at a time.
                    lock (locker)
                    {
                        using (var conn = new SQLiteConnection(DatabaseHelper.DBPath))
                        {
                            conn.Insert(_messages);
                            conn.Close();
                            conn.Dispose();
                        }
                    }
                }
                _messages.EventEndDateTime= 0;
                _messages.EventStartDateTime= 0;
            }


            // Saves the advanced timestamp to this tab's column; any other TabId leaves the
            // columns as they were before the save.
            switch (TabId)
            {
                case 1:
                    SynchTable.DateTimeMessagesTab1 = LastUpdate;
                    break;
                case 2:
                    SynchTable.DateTimeMessagesTab2 = LastUpdate;
                    break;
                case 3:
                    SynchTable.DateTimeMessagesTab3 = LastUpdate;
                    break;
                default:
                    break;
            }

            DatabaseHelper.UpdateObject(SynchTable);

        }

        /// <summary>
        /// Replaces the local tab list with the server's list for this app. Rows get Ids 1, 2, 3
        /// and so on in download order, and the names of the first three also go to App.Tab1 to
        /// App.Tab3; InsertMessageXMLIntoDB relies on this numbering.
        /// </summary>
        public void InsertTabXMLIntoDB()
        {
            string json = string.Empty;
            try
            {
                using (var client = new GzipWebClient())
                {
                    string url = string.Format("http://www.appbackend.example/queries/tabs_select_utf8.php?AppId={0}", App.AppId);
                    Console.WriteLine("** SQL TABS: " + url);
                    json = client.DownloadString(url);
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("Download error: " + e.Message);
            }

            // A failed download leaves the existing tabs in place.
            if (json == string.Empty)
                return;


            // If HtmlDecode throws, the undecoded text is still parsed and inserted, but the old
            // rows are not deleted first.
            bool DecodeError = false;
            if (json != string.Empty)
            {
                try
                {
                    json = WebUtility.HtmlDecode(json);
                }
                catch (Exception )
                {
                    DecodeError = true;
                }
            }


            Tabs _items;
            int _idCounter = 0;
            List<jsonTabs> _jsonTabs = null;
            try
            {
                _jsonTabs = JsonConvert.DeserializeObject<List<jsonTabs>>(json);
            }
            catch (JsonException e)
            {
                Console.WriteLine("JSON Error: " + e.Message);
            }

            if (_jsonTabs == null)
                return;

            if (!DecodeError)
            {
                DatabaseHelper.DeleteRecord("Delete FROM Tabs");
            }

            foreach (jsonTabs _json in _jsonTabs)
            {
                _items = new Tabs();
                // Ids come from a counter starting at 1 rather than the server Id, so the key
                // matches the tab's position in the list.
                _items.Id = ++_idCounter;
                _items.ShowTab = _json.ShowTab;
                _items.SortOrder = _json.SortOrder;
                _items.TabId = _json.TabId;
                _items.TabName = _json.TabName;

                switch (_idCounter)
                {
                    case 1:
                        App.Tab1 = _items.TabName;
                        break;
                    case 2:
                        App.Tab2 = _items.TabName;
                        break;
                    case 3:
                        App.Tab3 = _items.TabName;
                        break;
                }

                lock (locker)
                {
                    using (var conn = new SQLiteConnection(DatabaseHelper.DBPath))
                    {
                        conn.Insert(_items);
                        conn.Close();
                        conn.Dispose();
                    }
                }
            }
        }

        /// <summary>
        /// Replaces the CompanyInfo table with the downloaded entries; there is no stored
        /// timestamp, so every call downloads the full set for App.AppId.
        /// </summary>
        public void InsertCompanyInfoXMLIntoDB()
        {
            // This local hides the LastUpdate field and stays 0, so the check below admits only
            // entries whose server Id is greater than 0.
            long LastUpdate = 0;

            string json = string.Empty;

            try
            {
                using (var client = new GzipWebClient())
                {
                    string url = string.Format("http://www.appbackend.example/queries/companyinfo_select_utf8.php?AppId={0}", App.AppId);
                    Console.WriteLine(" *** SQL COMPINFO: " + url);
                    json = client.DownloadString(url);
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("Download error: " + e.Message);
            }

            if (json == string.Empty)
                return;


            if (json != string.Empty)
            {
                try
                {
                    // A decode failure is ignored without logging and the raw text is parsed.
                    json = WebUtility.HtmlDecode(json);
                }
                catch (Exception )
                {
                }
            }

            CompanyInfo _items = new CompanyInfo();
            List<jsonCompanyInfo> _jsonCompanyInfo = null;
            try
            {
                _jsonCompanyInfo = JsonConvert.DeserializeObject<List<jsonCompanyInfo>>(json);
            }
            catch (JsonException e)
            {
                Console.WriteLine("Error: " + e.Message);
            }

            if (_jsonCompanyInfo == null)
                return;

            // The table is emptied only after the response has parsed, so a failed download or bad
            // JSON keeps the previous company info.
            DatabaseHelper.TruncateTable("CompanyInfo");

            foreach (jsonCompanyInfo _json in _jsonCompanyInfo)
            {
                _items = new CompanyInfo();
                _items.Id = _json.Id;
                _items.Name = _json.Name;
                _items.Slogan = _json.Slogan;
                _items.Description = _json.Description;
                _items.Address = _json.Address;
                _items.Phone = _json.Phone;
                _items.Telefax = _json.Telefax;
                _items.Email = _json.Email;
                _items.URL = _json.URL;
                _items.Image = _json.Image;
                _items.AppId = _json.AppId;
                // The server Id is kept both as Id and as CompanyIdServer.
                _items.CompanyIdServer = _json.Id;
                _items.Twitter = _json.Twitter;
                _items.Facebook = _json.Facebook;
                _items.LinkedIn = _json.LinkedIn;
                _items.OpeningHours = _json.OpeningHours;
                _items.Longitude = _json.Longitude;
                _items.Latitude = _json.Latitude;
                _items.ColorBG = _json.ColorBG;
                _items.ColorText = _json.ColorText;
                _items.Paid = _json.Paid;
                _items.colorbutton = _json.colorbutton;
                _items.ShowFbGallery = _json.ShowFbGallery;
                _items.Icoon1 = _json.Icoon1;
                _items.Icoon1_ImageFile = _json.Icoon1_ImageFile;
                _items.Icoon2 = _json.Icoon2;
                _items.Icoon2_ImageFile = _json.Icoon2_ImageFile;
                _items.Icoon3 = _json.Icoon3;
                _items.Icoon3_ImageFile = _json.Icoon3_ImageFile;
                _items.Icoon4 = _json.Icoon4;
                _items.Icoon4_ImageFile = _json.Icoon4_ImageFile;
                _items.Icoon5 = _json.Icoon5;
                _items.Icoon5_ImageFile = _json.Icoon5_ImageFile;
                _items.Icoon6 = _json.Icoon6;
                _items.Icoon6_ImageFile = _json.Icoon6_ImageFile;
                _items.Icoon7_Caption = _json.Icoon7_Caption;
                _items.Icoon7_ImageFile = _json.Icoon7_ImageFile;
                _items.Icoon7_Url = _json.Icoon7_Url;
                _items.Icoon8_Caption = _json.Icoon8_Caption;
                _items.Icoon8_ImageFile = _json.Icoon8_ImageFile;
                _items.Icoon8_Url = _json.Icoon8_Url;
                _items.Icoon9_Caption = _json.Icoon9_Caption;
                _items.Icoon9_ImageFile = _json.Icoon9_ImageFile;
                _items.Icoon9_Url = _json.Icoon9_Url;
                _items.imagebackground = _json.imagebackground;
                _items.colorbuttoninactive = _json.colorbuttoninactive;
                _items.butonShape = _json.buttonShape;
                _items.buttonGradientType = _json.buttonGradientType;
                _items.graphRefresh = _json.graphRefresh;
                _items.imageCompanyUrl = _json.imageCompanyUrl;
                _items.defaultTab = _json.defaultTab;
                _items.FacebookCode = _json.FacebookCode;

                lock (locker)
                {
                    using (var conn = new SQLiteConnection(DatabaseHelper.DBPath))
                    {
                        // Entries whose server Id is 0 or negative are skipped, so an entry with
                        // Id 0 is never stored.
                        if (_items.CompanyIdServer > LastUpdate)
                            conn.Insert(_items);


                        conn.Close();
                        conn.Dispose();
                    }
                }
            }
        }

        /// <summary>
        /// Static lock object shared by all instances; it guards every insert in this class.
        /// </summary>
        static object locker = new object();
	}
}
