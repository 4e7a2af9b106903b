/*
 * Drives the whole app as the device does, one screen job per test. The AppTest constructor gives
 * each test a reset Host and a fresh copy of the server's sample data. Each test launches under
 * the UI lock and acts through Host (Click, Back, Broadcast) or SelectTab. It then checks the top
 * activity, dialogs, events, notifications, the local database via DatabaseHelper, or files under
 * Personal. Several tests start twice, with Host.Reset and changed server data or network in
 * between, so the second start meets what the first one stored. Work the app does in the
 * background is awaited with WaitFor.
 */
using System;
using System.IO;
using System.Linq;
using Android.App;
using Android.Content;
using Android.GoogleMaps;
using Android.Views;
using Android.Widget;
using Gcm.Client;
using TALVAVAN.Core;
using TALVAVAN.Core.Database;
using Xunit;

namespace TALVAVAN.Tests
{
	/// <summary>
	/// One test a job, driven as the device drives the app.
	/// </summary>
	public class JobTests : AppTest
	{
		/// <summary>
		/// Gives one "title|start|end" string per list row. An empty end-date text leaves the
		/// string ending in "|". Locking here and in Find is harmless when the caller already holds
		/// UiLock, because C# locks are re-entrant for the same thread.
		/// </summary>
		private static string[] Rows()
		{
			lock (Host.UiLock)
			{
				return Find<ListView>("listView").Children.Select(row => ((TextView)row.FindViewById(Resource.Id.Title)).Text + "|"
					+ ((TextView)row.FindViewById(Resource.Id.StartDate)).Text + "|" + ((TextView)row.FindViewById(Resource.Id.EndDate)).Text).ToArray();
			}
		}

		/// <summary>
		/// The edits put text where the first start read numbers, so the second download is
		/// malformed. The test expects the second start to reach the main screen with the company
		/// and tab ids stored by the first start.
		/// </summary>
		[Fact]
		public void StartUpLoadsTheCompanyAndTabsAndOpensTheMainScreen()
		{
			Launch();

			Assert.IsType<MainActivity>(Host.Top);
			Assert.Single(Host.Activities);
			CompanyInfo info = DatabaseHelper.SelectCompanyInfo("Select * FROM CompanyInfo;").Single();
			Assert.Equal("Talvavan Fietsen", info.Name);
			Assert.Equal("talvavanfietsen", info.FacebookCode);
			Assert.Equal(new[] { 31, 32, 33 }, DatabaseHelper.SelectAllTabRecords().Select(t => t.TabId));
			Host.Reset();
			Edit("companyinfo.json", "\"buttonShape\": 1", "\"buttonShape\": \"round\"");
			Edit("tabs.json", "\"ShowTab\": 1", "\"ShowTab\": \"yes\"");

			Launch();

			Assert.IsType<MainActivity>(Host.Top);
			Assert.Equal("Talvavan Fietsen", DatabaseHelper.SelectCompanyInfo("Select * FROM CompanyInfo;").Single().Name);
			Assert.Equal(new[] { 31, 32, 33 }, DatabaseHelper.SelectAllTabRecords().Select(t => t.TabId));
		}

		/// <summary>
		/// With nothing stored yet and no network, the app gives up after OK. The second half
		/// writes text into the database file and expects the dialog to show the SQLite error
		/// message instead.
		/// </summary>
		[Fact]
		public void StartUpWithNothingLoadedAndNoInternetSaysSoAndOkClosesTheApp()
		{
			Host.NetworkConnected = false;
			Launch();

			AlertDialog dialog = Host.Dialogs.Single();
			Assert.Equal("Info", dialog.Title);
			Assert.StartsWith("No internet connection.", dialog.Message);
			Assert.True(Host.Click("OK"));
			Assert.Empty(Host.Activities);
			Host.Reset();
			File.WriteAllText(Path.Combine(Personal, "TALVAVAN.DB3"), "not a database");

			Launch();

			Assert.Equal("file is not a database", Host.Dialogs.Single().Message);
		}

		[Fact]
		public void MainScreenShowsTheCompanyAndItsTabs()
		{
			Launch();

			Assert.Equal("Talvavan Fietsen", Host.Top.Title);
			Assert.Equal(Path.Combine(Personal, "Caches/Pictures/LogoPics", "imagebackground"), Find<View>("main").Background.Source);
			Assert.Equal(Path.Combine(Personal, "Caches/Pictures/LogoPics", "companylogo"), Find<ImageView>("companylogo").Drawable.Source);
			TabHost tabs = ((TabActivity)Host.Top).TabHost;
			Assert.Equal(new[] { "Info", "Aanbiedingen", "Agenda", "Workshops", "Gallery" },
				tabs.Tabs.Select(t => ((TextView)t.Indicator.Children.First()).Text));
			// Index 1 is the second tab, so the app opens on a message tab rather than the info
			// tab.
			Assert.Equal(1, tabs.CurrentTab);
			Assert.Empty(Host.Dialogs);
			Host.Reset();
			// Unlike the offline start with an empty store, here data is already stored, so the
			// main screen still opens, with a "No connection" dialog on top.
			Host.NetworkConnected = false;

			Launch();

			Assert.IsType<MainActivity>(Host.Top);
			Assert.Equal("No connection", Host.Dialogs.Single().Title);
		}

		[Fact]
		public void AChangedLogoIsDownloadedAgainAtTheNextStart()
		{
			Launch();
			string logo = Path.Combine(Personal, "Caches/Pictures/LogoPics", "companylogo");
			// Overwriting the cached logo lets the next start prove the cached copy is replaced by
			// the server's image rather than reused.
			File.WriteAllText(logo, "old logo");
			Host.Reset();

			Launch();

			Assert.Equal(File.ReadAllBytes(Path.Combine(Data, "images", "logo.png")), File.ReadAllBytes(logo));
		}

		[Theory]
		[InlineData("https://www.talvavan.example/", "https://www.talvavan.example/")]
		[InlineData("www.talvavan.example", "http://www.talvavan.example")]
		public void LogoClickOpensTheCompanyUrl(string stored, string opened)
		{
			Edit("companyinfo.json", "https://www.talvavan.example/", stored);
			Launch();

			Assert.True(Host.Click("companylogo"));

			Assert.Contains("intent: " + Intent.ActionView + " " + opened, Host.Events);
		}

		[Fact]
		public void MessageTabsListTheirMessagesWithPictures()
		{
			// Blanks the start and end times of one message in the server data. The first row then
			// shows its end-date view as invisible.
			Edit("messages.json", "\"1801922400\",\n  \"EventEndDateTime\": \"1801929600\"", "\"\",\n  \"EventEndDateTime\": \"\"");
			Launch();

			Assert.IsType<Tab1Activity>(Host.Focused);
			Assert.Equal(new[] { "Fietsverlichting 2 halen 1 betalen|Talvavan Noord|", "Regenpak actie|Talvavan Centrum|",
				"Winterbanden -20%|Talvavan Centrum|" }, Rows());
			// The first row's picture arrives from a background download into the MessagePics1
			// cache. The second row keeps the built-in icon.
			WaitFor(() => Find<ListView>("listView").Children.First().FindViewById(Resource.Id.MessageIcon) is ImageView icon
				&& icon.Drawable.Source == Path.Combine(Personal, "Caches/Pictures/MessagePics1", "102"));
			Assert.Equal("@drawable/Icon", ((ImageView)Find<ListView>("listView").Children.ElementAt(1).FindViewById(Resource.Id.MessageIcon)).Drawable.Source);
			Assert.Equal(ViewStates.Invisible, Find<ListView>("listView").Children.First().FindViewById(Resource.Id.EndDate).Visibility);

			SelectTab(2);

			Assert.Equal(new[] { "Toertocht", "Open dag" }, Rows().Select(r => r.Split('|')[0]));
			// On this tab the date fields hold date and time, and the end field has a " - "
			// prefix. The expected text is built from the same App converters, so this holds in
			// any time zone.
			Assert.Equal(App.ConvertIntToDate(1799487000) + " " + App.ConvertIntToTime(1799487000), Rows()[0].Split('|')[1]);
			Assert.Equal(" - " + App.ConvertIntToDate(1799499600) + " " + App.ConvertIntToTime(1799499600), Rows()[0].Split('|')[2]);

			SelectTab(3);
			// Held across GetView and Rows so no background update can touch the list in between.
			lock (Host.UiLock)
			{
				ListView list = Find<ListView>("listView");
				// Passing the first row as the view to reuse rebinds it to item 1. The expected
				// empty date fields show that rebinding clears text left from the earlier item.
				list.Adapter.GetView(1, list.Children.First(), list);

				Assert.Equal("Band plakken||", Rows()[0]);
			}
		}

		[Fact]
		public void InfoTabShowsTheAddressAndItsButtonOpensTheMap()
		{
			Launch();
			SelectTab(0);

			Assert.Equal("Dorpsstraat 10, Alblasserdam", Find<TextView>("CIAddress").Text);
			Assert.Equal("#FFFFEEDD", Find<View>("layoutCompanyInfo").BackgroundColor.ToString());
			Assert.True(Host.Click("CIButton"));

			var map = Assert.IsType<GoogleMapsActivity>(Host.Top);
			Assert.Equal("Talvavan Fietsen Dorpsstraat 10, Alblasserdam", map.Title);
			// The pin's coordinates are integers in millionths of a degree (E6). The map centre is
			// expected to be the very same point object as the pin.
			MapView view = Find<MapView>("mapview");
			Assert.Equal(18, view.Controller.Zoom);
			OverlayItem pin = ((ItemizedOverlay)view.Overlays.Single()).Items.Single();
			Assert.Equal("Talvavan Fietsen", pin.Title);
			Assert.Equal("Dorpsstraat 10, Alblasserdam", pin.Snippet);
			Assert.Equal(51865632, pin.Point.LatitudeE6);
			Assert.Equal(4660395, pin.Point.LongitudeE6);
			Assert.Same(pin.Point, view.Controller.Center);
			Host.Back();
			// With no company row, a second click still opens the map, but with no overlay and so
			// no pin.
			DatabaseHelper.TruncateTable("CompanyInfo");

			Assert.True(Host.Click("CIButton"));

			Assert.Empty(Find<MapView>("mapview").Overlays);
		}

		[Fact]
		public void GalleryTabOpensTheExternalGalleryAndBackAsksBeforeLeaving()
		{
			Launch();
			SelectTab(4);

			Assert.IsType<Com.Nextwebart.Andgallery.GalleryActivity>(Host.Top);
			// The extra carries the same code the start-up test finds in CompanyInfo.FacebookCode.
			Assert.Equal("talvavanfietsen", Host.Top.Intent.GetStringExtra("fbId"));
			Host.Back();
			Assert.IsType<MainActivity>(Host.Top);
			// Back on the main screen asks first: No keeps the app, and Yes then closes every
			// activity.
			Host.Back();
			Assert.Equal("Exit", Host.Dialogs.Single().Title);
			Assert.True(Host.Click("No"));
			Assert.IsType<MainActivity>(Host.Top);
			Host.Back();
			Assert.True(Host.Click("Yes"));
			Assert.Empty(Host.Activities);
		}

		[Fact]
		public void PushRegistrationReachesTheMakersServer()
		{
			// Registrations is locked because the backend fills it from its own request threads.
			lock (Backend.Registrations)
			{
				Backend.Registrations.Clear();
			}
			Launch();

			// Registration runs in the background after launch, so the test waits until the
			// backend records at least one.
			WaitFor(() => Backend.Registrations.Count > 0);
			var registration = Backend.Registrations.Last();
			Assert.StartsWith("APA91b", registration["deviceToken"]);
			Assert.Equal("Android", registration["OS"]);
			Assert.Equal("4.4.2", registration["osVersion"]);
			Assert.Equal("1.0", registration["appVersion"]);
			Assert.Equal("241", registration["appId"]);
		}

		[Fact]
		public void PushMessageShowsANotification()
		{
			Activity main = Launch();
			var intent = new Intent(GcmClient.MessageAction);
			intent.PutExtra("title", "Open dag");
			intent.PutExtra("message", "Zaterdag open");
			// Console output is captured to check what the receiver logs. The finally block
			// restores the real Console even if the broadcast throws, so later tests do not write
			// into this StringWriter.
			var log = new StringWriter();
			TextWriter console = Console.Out;
			Console.SetOut(log);
			try
			{
				Host.Broadcast(GcmClient.Receiver(main), main, intent);
			}
			finally
			{
				Console.SetOut(console);
			}

			// The notification is expected under key 1.
			Notification notification = Host.Notifications[1];
			Assert.Equal("Open dag", notification.Title);
			Assert.Equal("Zaterdag open", notification.Text);
			Assert.Contains("Key: title, Value: Open dag", log.ToString());
		}

		[Fact]
		public void RepeatingAlarmSaysItUpdatesMessages()
		{
			Activity main = Launch();

			// Broadcasting the alarm receiver directly stands in for the timer going off.
			Host.Broadcast(typeof(RepeatingAlarm), main, new Intent());

			Assert.Contains("toast: Updating messages", Host.Events);
		}
	}
}
