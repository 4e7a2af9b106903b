/*
 * Checks the rules under the screen jobs by calling app helpers directly instead of through
 * screens. These cover tab filtering, message sync into the local database, date formatting,
 * colour fallbacks, tab drawables, IndexedLinkedList, and UrlImageStore caching. The test class is
 * itself the IUrlImageUpdated<string> listener handed to image requests. Its updated list records
 * each id the store reports after a background download, and WaitFor polls that list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.App;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Widget;
using MonoDroid.UrlImageStore;
using TALVAVAN.Core;
using TALVAVAN.Core.Database;
using TALVAVAN.Core.Helpers;
using TALVAVAN.Models;
using Xunit;

namespace TALVAVAN.Tests
{
	/// <summary>
	/// The rules that the jobs rest on.
	/// </summary>
	public class RuleTests : AppTest, IUrlImageUpdated<string>
	{
		/// <summary>
		/// Filled from download threads, so every Add goes through the lock below.
		/// </summary>
		private List<string> updated = new List<string>();

		public void UrlImageUpdated(string id)
		{
			lock (updated)
			{
				updated.Add(id);
			}
		}

		[Fact]
		public void HiddenAndBlankTabRowsGetNoTab()
		{
			// The first "ShowTab": 1 is the row that otherwise shows as the second tab. Together
			// with the blanked Workshops name, two of the five tabs should disappear.
			Edit("tabs.json", "\"ShowTab\": 1", "\"ShowTab\": 0");
			Edit("tabs.json", "\"Workshops\"", "\"\"");
			Launch();

			TabHost tabs = ((TabActivity)Host.Top).TabHost;
			Assert.Equal(new[] { "Info", "Agenda", "Gallery" }, tabs.Tabs.Select(t => ((TextView)t.Indicator.Children.First()).Text));
		}

		[Fact]
		public void MessageSyncKeepsTheLastUpdatePerTabDropsInactiveMessagesAndRestartsForAnotherApp()
		{
			// Moves tab 33's row to another app id before the tab rows are inserted.
			Edit("tabs.json", "\"AppId\": 241,\n  \"TabId\": 33", "\"AppId\": 999,\n  \"TabId\": 33");
			DatabaseHelper.InitDB();
			var xml = new XMLHelper();
			xml.InsertTabXMLIntoDB();

			xml.InsertMessageXMLIntoDB(3);
			xml.InsertMessageXMLIntoDB(1);

			// After syncing tab 3 and then tab 1, only tab 1's time is set: the newest
			// ModifiedDate among its messages. Tab 2, never synced, stays 0.
			SynchTable sync = DatabaseHelper.SelectSynchTable().Single();
			Assert.Equal(1765100103, sync.DateTimeMessagesTab1);
			Assert.Equal(0, sync.DateTimeMessagesTab2);
			Assert.Equal(3, DatabaseHelper.SelectMessages("select * from Messages where TabId = 1").Count);

			// Makes one tab-1 message newer and inactive. The next sync is expected to drop it
			// from the table and move the tab-1 time to the new ModifiedDate.
			Edit("messages.json", "\"ModifiedDate\": 1765100101,\n  \"UserId\": 1,\n  \"Active\": 1", "\"ModifiedDate\": 1765100200,\n  \"UserId\": 1,\n  \"Active\": 0");
			xml.InsertMessageXMLIntoDB(1);

			Assert.Equal(new[] { 102, 103 }, DatabaseHelper.SelectMessages("select * from Messages order by MessageIdServer").Select(m => m.MessageIdServer));
			Assert.Equal(1765100200, DatabaseHelper.SelectSynchTable().Single().DateTimeMessagesTab1);

			sync = DatabaseHelper.SelectSynchTable().Single();
			// A stored AppId different from App.AppId makes the next sync start over. It writes
			// App.AppId back, zeroes tab 1's time, and records only tab 2's, while the tab-1
			// messages still in the table stay.
			sync.AppId = 7;
			DatabaseHelper.UpdateObject(sync);
			xml.InsertMessageXMLIntoDB(2);

			sync = DatabaseHelper.SelectSynchTable().Single();
			Assert.Equal(App.AppId, sync.AppId);
			Assert.Equal(0, sync.DateTimeMessagesTab1);
			Assert.Equal(1765100202, sync.DateTimeMessagesTab2);

			DatabaseHelper.DeleteObject(DatabaseHelper.SelectMessages("select * from Messages where MessageIdServer = 102").Single());

			Assert.Equal(new[] { 103, 201, 202 }, DatabaseHelper.SelectMessages("select * from Messages order by MessageIdServer").Select(m => m.MessageIdServer));
		}

		[Fact]
		public void DatesAndTimesAreLocalAndEmptyForZero()
		{
			// Built from local time, so the check is independent of the machine's time zone: dates
			// come out day-month-year with dashes, and times as 24-hour with leading zeros.
			long seconds = new DateTimeOffset(new DateTime(2027, 3, 5, 7, 8, 0, DateTimeKind.Local)).ToUnixTimeSeconds();

			Assert.Equal("05-03-2027", App.ConvertIntToDate(seconds));
			Assert.Equal("07:08", App.ConvertIntToTime(seconds));
			Assert.Equal(string.Empty, App.ConvertIntToDate(0));
			Assert.Equal(string.Empty, App.ConvertIntToTime(0));
		}

		[Fact]
		public void CompanyColoursFallBackToPlainOnesWithoutACompany()
		{
			// With an empty CompanyInfo table the colours fall back to white background and black
			// text. After inserting the company they come from companyinfo.json.
			DatabaseHelper.InitDB();
			Assert.Equal(Color.White, App.CustomBackGroundColor());
			Assert.Equal(Color.Black, App.CustomTextColor());

			new XMLHelper().InsertCompanyInfoXMLIntoDB();

			Assert.Equal("#FFFFEEDD", App.CustomBackGroundColor().ToString());
			Assert.Equal("#FF333333", App.CustomTextColor().ToString());
		}

		/// <summary>
		/// Returns the selected-state drawable first and the plain-state one second. They are
		/// picked from the indicator's StateListDrawable by giving For the selected attribute or no
		/// state.
		/// </summary>
		private static GradientDrawable[] TabStates(int shape, int gradient)
		{
			var tab = new TabHelper(new Activity(), 0, 0, "Tab", Color.ParseColor("#CC0000"), Color.ParseColor("#00FF00"), shape, gradient);
			var states = (StateListDrawable)((TextView)tab.Children.Single()).Background;
			return new[] { (GradientDrawable)states.For(Android.Resource.Attribute.StateSelected), (GradientDrawable)states.For() };
		}

		[Fact]
		public void TabShapesAndGradientsFollowTheCompanySettings()
		{
			// Shape 0 gives an oval, and gradient 0 gives two equal colours, so each state is
			// solid.
			GradientDrawable[] circle = TabStates(0, 0);
			Assert.Equal(ShapeType.Oval, circle[0].Shape);
			Assert.Equal(new[] { "#FFCC0000", "#FFCC0000" }, circle[0].Colors.Select(c => new Color(c).ToString()));
			Assert.Equal(new[] { "#FF00FF00", "#FF00FF00" }, circle[1].Colors.Select(c => new Color(c).ToString()));

			// Shape 2 gives square corners, and gradient 3 gives a radial gradient. The selected
			// state fades from its colour to white. Shape 1 rounds the corners with radius 10.
			GradientDrawable[] rectangle = TabStates(2, 3);
			Assert.Equal(ShapeType.Rectangle, rectangle[0].Shape);
			Assert.Equal(0, rectangle[0].CornerRadius);
			Assert.Equal(GradientType.RadialGradient, rectangle[1].GradientType);
			Assert.Equal(new[] { "#FFCC0000", "#FFFFFFFF" }, rectangle[0].Colors.Select(c => new Color(c).ToString()));

			Assert.Equal(10, TabStates(1, 1)[0].CornerRadius);
		}

		[Fact]
		public void IndexedLinkedListKeepsInsertionOrderAndRemovesByValue()
		{
			var list = new IndexedLinkedList<string>();
			// On an empty list First throws NullReferenceException rather than returning a
			// default.
			Assert.Throws<NullReferenceException>(() => list.First);
			list.Add("a");
			list.Add("b");
			list.Add("c");
			// Removing a value that is not in the list leaves it unchanged. Remove("a") then drops
			// the first element by value, so three adds end at Count 1 after one RemoveFirst.
			list.Remove("x");
			list.Remove("a");
			Assert.Equal("b", list.First);
			list.RemoveFirst();
			Assert.Equal("c", list.First);
			Assert.Equal(1, list.Count);
		}

		/// <summary>
		/// These requests reach the in-process backend through the process-wide proxy the base
		/// class sets.
		/// </summary>
		private static string Url(string name)
		{
			return "http://www.appbackend.example/images/" + name;
		}

		[Fact]
		public void ImageStoreDownloadsInTheBackgroundNotifiesAndThenServesFromItsCache()
		{
			var processed = new List<string>();
			var fallback = new Drawable { Source = "default" };
			var store = new UrlImageStore<string>(10, "TestPics", fallback, (img, id) => { processed.Add(id); return img; }, 2);

			// The first request returns the fallback at once and downloads in the background. The
			// listener then gets "m101", and the next request is served from memory without
			// running the processor again.
			Assert.Same(fallback, store.RequestImage("m101", Url("m101.png"), this));

			WaitFor(() => updated.Contains("m101"));
			Drawable image = store.RequestImage("m101", Url("m101.png"), this);
			Assert.Equal(Path.Combine(Personal, "Caches/Pictures/TestPics", "m101"), image.Source);
			Assert.Equal(new[] { "m101" }, processed);
			// A new store on the same folder finds the file on disk. After DeleteCachedFiles it
			// finds nothing and gives null.
			Assert.Equal(image.Source, new UrlImageStore<string>(10, "TestPics", fallback, (img, id) => img, 2).GetImage("m101").Source);
			store.DeleteCachedFiles();
			Assert.Null(new UrlImageStore<string>(10, "TestPics", fallback, (img, id) => img, 2).GetImage("m101"));
		}

		[Fact]
		public void ImageStoreDropsTheLeastRecentlyUsedPastItsCapacity()
		{
			var processed = new List<string>();
			// Capacity 2. Trace: a and b load, and reading a makes b the least recently used.
			// Loading c evicts b, so a comes from memory, while b is rebuilt and passes the
			// processor again, giving a, b, c, b.
			var store = new UrlImageStore<string>(2, "TestPics", null, (img, id) => { processed.Add(id); return img; }, 2);
			store.RequestImageNoThreading("a", Url("m101.png"), this);
			store.RequestImageNoThreading("b", Url("m102.png"), this);
			store.GetImage("a");

			store.RequestImageNoThreading("c", Url("m201.png"), this);
			store.GetImage("a");
			store.GetImage("b");

			Assert.Equal(new[] { "a", "b", "c", "b" }, processed);
		}

		[Fact]
		public void ImageStoreGivesTheDefaultWhenADownloadFails()
		{
			var fallback = new Drawable { Source = "default" };
			var store = new UrlImageStore<string>(10, "TestPics", fallback, (img, id) => img, 2);

			// The missing file makes the download fail, so the fallback comes back. Nothing is
			// cached in memory or on disk, though the cache folder itself exists, as GetFiles
			// would throw otherwise.
			Assert.Same(fallback, store.RequestImageNoThreading("gone", Url("missing.png"), this));

			Assert.Null(store.GetImage("gone"));
			Assert.Empty(Directory.GetFiles(Path.Combine(Personal, "Caches/Pictures/TestPics")));
		}
	}
}
