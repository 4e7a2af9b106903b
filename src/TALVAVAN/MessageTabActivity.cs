/*
 * Defines three activities that differ only in the tab number, 1, 2 or 3, that they hand to one
 * base class. On create, the base loads the list layout. It pulls that tab's messages from the
 * server into the database only when a network is connected. It then binds the list to an adapter
 * for that tab, so when offline the list shows only what was stored earlier.
 */
using Android.App;
using Android.OS;
using Android.Widget;
using TALVAVAN.Core;
using TALVAVAN.Core.Helpers;

namespace TALVAVAN
{
	/// <summary>
	/// The content of message tab 1, 2 or 3: syncs the tab's messages when online, then lists them.
	/// </summary>
	public abstract class MessageTabActivity : Activity
	{
		private int tabId;

		protected MessageTabActivity(int TabId)
		{
			tabId = TabId;
		}

		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);

			SetContentView(Resource.Layout.CustomList);

			if (CustomAndroid.hasActiveInternetConnection(this))
			{
				new XMLHelper().InsertMessageXMLIntoDB(tabId);
			}

			FindViewById<ListView>(Resource.Id.listView).Adapter = new CustomListAdapterMessages(this, "Messages", tabId);
		}
	}

	[Activity(Label = "Tab1Activity")]
	public class Tab1Activity : MessageTabActivity
	{
		public Tab1Activity() : base(1)
		{
		}
	}

	[Activity(Label = "Tab2Activity")]
	public class Tab2Activity : MessageTabActivity
	{
		public Tab2Activity() : base(2)
		{
		}
	}

	[Activity(Label = "Tab3Activity")]
	public class Tab3Activity : MessageTabActivity
	{
		public Tab3Activity() : base(3)
		{
		}
	}
}
