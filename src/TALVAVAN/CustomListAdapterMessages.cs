/*
 * Turns message rows read from the database into list rows with a title, dates and an icon fetched
 * through a per-tab image store. The constructor picks a sort clause from the tab settings,
 * creates the store and loads rows through Reload, which first clears the store's cached files.
 * GetView reuses row views through a holder kept in Tag and asks the store for each icon. When an
 * image is ready the store calls UrlImageUpdated, which refreshes the list on the UI thread.
 */
using System.Collections.Generic;
using Android.App;
using Android.Views;
using Android.Widget;
using MonoDroid.UrlImageStore;
using Android.Graphics.Drawables;
using TALVAVAN.Core;
using TALVAVAN.Core.Database;
using TALVAVAN.Globals;
using System;
using TALVAVAN.Models;

namespace TALVAVAN
{
 
	public class CustomListAdapterMessages : BaseAdapter, IUrlImageUpdated<string>
	{
		private List<TALVAVAN.Models.Messages> items;
	 	private Activity Owner { get; set; }

		private UrlImageStore<string> urlImageStore;

		private static UrlImageStore<string>.ProcessImageDelegate processImage = (img,str) => img;
		private string _tableName = string.Empty;

		private string sortOrder;
		private int order;		
		private int tabID;
		private string value;
		private List<Tabs> tabSortOrder;
		public CustomListAdapterMessages(Activity owner, string tableName, int TabId)
		{  
			Owner = owner;

			Drawable defaultDrawable = owner.Resources.GetDrawable (Resource.Drawable.Icon);

			_tableName = tableName;
			tabID = TabId;

			// bepalen sortering op scherm
			sortOrder = getSortOrder(TabId);
			
			// Each tab gets its own cache folder; for example, TabId 3 uses MessagePics3.
			urlImageStore = new UrlImageStore<string>(100,  "MessagePics"+ Convert.ToString( TabId), defaultDrawable, processImage, 4);

			Reload();

		}
		
		public override int Count
		{
			get { return items.Count; }
		}

		public int Reload()
		{	
			// Every reload deletes the cached files, then re-queries with the table name, tab id
			// and sort clause filled into the SQL format.
			urlImageStore.DeleteCachedFiles();
			items = DatabaseHelper.SelectMessages(string.Format(Constant.SQL_SELECT_FROM_TABLE, _tableName, tabID, sortOrder));			

			return items.Count;
		}
		
		// gebruik message TabId om te bepalen wat de sortering op het scherm moet zijn
		// tabsortorder is lijst met sortordes op basis van tabId selecteer juiste sortering voor huidige tab.
		private string  getSortOrder(int TabId)
		{
			tabSortOrder = DatabaseHelper.SelectTabs(Constant.SQL_SELECT_TABS);
			
		    // Tab ids start at 1 but the list starts at 0, so tab 1 reads tabSortOrder[0].
		    TabId = TabId - 1;
			
			// Any failure, such as a missing tab row, falls back to order 0, which maps to
			// CREATEDDATE_DESC.
			try
			{
				order  =  tabSortOrder[TabId].SortOrder;		
			}
			catch
			{
				order = 0;
				
			}
			
			
			var dict = new Dictionary<int, string>();
			
			dict.Add(0, Constant.CREATEDDATE_DESC);
			dict.Add(1, Constant.CREATEDDATE_ASC);
			dict.Add(2, Constant.EVENTSTARTDATETIME_DESC);
			dict.Add(3, Constant.EVENTSTARTDATETIME_ASC);
			dict.Add(4, Constant.TITLE_ASC);
			dict.Add(5, Constant.TITLE_DESC);
			
			// An order outside 0 to 5 is not a key and throws KeyNotFoundException here. An empty
			// constant for the chosen order falls back to CREATEDDATE_DESC.
			value = dict[order];				
				
			if (value == string.Empty)
			{
				value = Constant.CREATEDDATE_DESC;
			}
			
			return value;
			
		}

		public TALVAVAN.Models.Messages GetItemAtPosition(int position)
		{
			return items[position];
		}

        public override Java.Lang.Object GetItem(int position)
		{
			// Returns the position, not the message; GetItemAtPosition returns the row data.
			return position;
		}

		public override long GetItemId (int position)
		{
			return position;
		}

		public override View GetView(int position, View convertView, ViewGroup parent)
		{
			var info = items[position];
			ViewHolder viewHolder;

			// A row view is inflated only when none is recycled. The holder stored in Tag saves
			// repeated FindViewById calls on reuse.
			if (convertView == null)
			{
				convertView = Owner.LayoutInflater.Inflate(Resource.Layout.ListRowLayout, null);
				viewHolder = new ViewHolder();
				viewHolder.Icon = (ImageView)convertView.FindViewById(Resource.Id.MessageIcon);
				viewHolder.Titel = (TextView)convertView.FindViewById(Resource.Id.Title);
				
				
				TextView stdt = (TextView)convertView.FindViewById(Resource.Id.StartDate);
				stdt.Left = 0;
				viewHolder.StartDate = stdt;
				viewHolder.EndDate = (TextView)convertView.FindViewById(Resource.Id.EndDate);

				
				convertView.Tag = viewHolder;
			}
			else
			{
				viewHolder = (ViewHolder)convertView.Tag;
				
			} 
							
			viewHolder.Titel.SetText(info.Title, TextView.BufferType.Normal);
			Android.Graphics.Color textColor = App.CustomTextColor();
			viewHolder.Titel.SetTextColor(textColor);
			viewHolder.StartDate.SetTextColor(textColor);
			viewHolder.EndDate.SetTextColor(textColor);

			string strStartDate = string.Empty;
			string strStartTime = string.Empty;
			// Tab 1 shows the shop name instead of dates and hides the end-date view.
			if (tabID == 1)
			{
				viewHolder.StartDate.SetText(info.shopName, TextView.BufferType.Normal);
				viewHolder.EndDate.Visibility = Android.Views.ViewStates.Invisible;
			}
			else
			{
				strStartDate = App.ConvertIntToDate(info.EventStartDateTime);
				strStartTime = App.ConvertIntToTime(info.EventStartDateTime);
			
				string strStart = string.Empty;
				string strEnd = string.Empty;
				if (strStartDate != string.Empty)
					strStart = strStartDate;
				
				if (strStartTime != string.Empty)
					strStart = strStart + " " + strStartTime;
				
				if (strStart != string.Empty)
					viewHolder.StartDate.SetText(strStart, TextView.BufferType.Normal);
				else
					viewHolder.StartDate.SetText(string.Empty, TextView.BufferType.Normal);
					
				string strEndDate = App.ConvertIntToDate(info.EventEndDateTime);
				string strEndTime = App.ConvertIntToTime(info.EventEndDateTime);
				
				 
				// End text starts with " - " before the date and is shown only when start text
				// also exists.
				if (strEndDate != string.Empty)
					strEnd = strEnd + " - " + strEndDate;
				
				if (strEndTime != string.Empty)
					strEnd = strEnd + " " + strEndTime;	

				
				if (strStart != string.Empty && strEnd != string.Empty)
					viewHolder.EndDate.SetText(strEnd, TextView.BufferType.Normal);
				else
					viewHolder.EndDate.SetText(string.Empty, TextView.BufferType.Normal);
				
				strStart = string.Empty;
				strEnd = string.Empty;
			}
			// The server message id is the cache key; passing this registers the adapter for the
			// UrlImageUpdated callback.
			viewHolder.Icon.SetImageDrawable(urlImageStore.RequestImage(info.MessageIdServer.ToString(), info.ImageURL, this));
			return convertView;
		}

		public void UrlImageUpdated(string id)
		{
			// NotifyDataSetChanged redraws rows, so it is posted to the UI thread.
			Owner.RunOnUiThread(() =>
				{
					this.NotifyDataSetChanged();
				});
		}

        /// <summary>
        /// Derives from Java.Lang.Object so it can be stored in a view's Tag.
        /// </summary>
        private class ViewHolder : Java.Lang.Object
        {
            public ImageView Icon;
            public TextView Titel;
            public TextView StartDate;
            public TextView EndDate;
        }
    }
}
