/*
 * Main tabbed screen of the app, together with the Google Cloud Messaging receiver and service
 * that handle push notifications. OnCreate registers the device for push and copies up to three
 * tab names from the Tabs table into App.Tab1 to Tab3. It then deletes cached pictures of deleted,
 * inactive messages, applies branding from the first CompanyInfo row, adds an Info tab, the
 * visible named tabs and an optional gallery tab, and picks the start tab. Images are requested
 * from a UrlImageStore with this activity as listener, and UrlImageUpdated later places them in
 * the shared Global views on the UI thread. When GCM delivers a registration id, the service
 * reports it to the registration URL, and each push message becomes a notification that opens
 * SplashActivity.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.OS;

using TALVAVAN.Core;
using TALVAVAN.Core.Database;
using TALVAVAN.Core.Helpers;
using TALVAVAN.Globals;
using TALVAVAN.Models;

using System.IO;
using System.Net;

using Gcm.Client;
using Android.Util;
using MonoDroid.UrlImageStore;

namespace TALVAVAN
{
    /// <summary>
    /// Listing keyboard and orientation changes means Android calls OnConfigurationChanged for them
    /// instead of recreating the activity, so OnCreate does not run again on rotation.
    /// </summary>
    [Activity (Label = "MainActivity", ConfigurationChanges = ConfigChanges.KeyboardHidden | ConfigChanges.Orientation,Theme="@style/Theme.Style1")]			
    public class MainActivity : TabActivity, IUrlImageUpdated<string>
    {
		/// <summary>
		/// Created in OnCreate only when the company record has a non-empty Image; UrlImageUpdated
		/// reads images back from it by key.
		/// </summary>
		private UrlImageStore<string> urlImageStore;
		/// <summary>
		/// Rows of the Tabs table in the order returned; positions 0, 1 and 2 feed App.Tab1, Tab2
		/// and Tab3.
		/// </summary>
		private List<Tabs> currentTabRecord;
		/// <summary>
		/// CompanyInfo rows, of which only the first is ever read.
		/// </summary>
		private List<CompanyInfo> currentRecord;
		// Display wielding keys are - Companylogo, imagebackground

		[BroadcastReceiver(Permission = "com.google.android.c2dm.permission.SEND")]
		[IntentFilter(new [] { "com.google.android.c2dm.intent.RECEIVE" }, 
		              Categories = new [] { "@PACKAGE_NAME@" })]
		[IntentFilter(new [] { "com.google.android.c2dm.intent.REGISTRATION" }, 
		              Categories = new [] { "@PACKAGE_NAME@" })]
		[IntentFilter(new [] { "com.google.android.gcm.intent.RETRY" }, 
		              Categories = new [] { "@PACKAGE_NAME@" })]
		public class GcmBroadcastReceiver : GcmBroadcastReceiverBase<MainActivity.GcmService> {
			
			public GcmBroadcastReceiver ()
			{
			}
			 // A single-entry array that is shared by the GcmService constructor and
			 // GcmClient.Register, so both use the same sender.
			 public static string[] SENDER_IDS = new[] { Constant.googleProjectId };
		}
			 
		[Service] //Must use the service tag
		public class GcmService : GcmServiceBase
		{
			/// <summary>
			/// Hands the same sender ids to the library base class that handles GCM intents.
			/// </summary>
			public GcmService() : base (MainActivity.GcmBroadcastReceiver.SENDER_IDS)
			{}

			/// <summary>
			/// Called with the GCM registration id; it builds a registration URL and sends it
			/// asynchronously.
			/// </summary>
			protected override void OnRegistered (Android.Content.Context context, string registrationId)
			{
				PackageInfo info = null;
				try{
					// If this lookup fails the error is only logged, info stays null, and
					// appVersion keeps its default "1.xx".
					info = PackageManager.GetPackageInfo(Core.App.PackageName, PackageInfoFlags.Configurations);
				}
				catch (Exception ex)
				{
					Console.WriteLine("Error: Np Package Info configuration. Reason: " + ex.Message);
				}
					
				try
				{
					string os = "Android";
					string osVersion = Android.OS.Build.VERSION.Release;
					string appVersion = "1.xx";
					if(info != null)
					{
						appVersion = info.VersionName;
					}
					// The result has the form
					// registrationUrl?OS=Android&deviceToken=<id>&osVersion=<release>&appVersion=<version>&appId=<App.AppId>.
					string registrationUrl = Constant.registrationUrl + "?OS=" + os + "&deviceToken=" + registrationId +
						"&osVersion=" + osVersion + "&appVersion=" + appVersion + "&appId=" + App.AppId;
					
					Console.WriteLine("Push Registration: " + registrationUrl);
					// For an http or https address this creates an HttpWebRequest, which is the
					// type registrationResponse casts the async state back to.
					System.Net.WebRequest http = System.Net.WebRequest.Create(registrationUrl);
					
					//Request the download.  This becomes async, AsyncCallback is the
					//function that will be called when the transfer is complete.
					http.BeginGetResponse(new AsyncCallback(registrationResponse), http);

				}
				catch(Exception ex)
				{
					// Any failure in building or starting the request is only logged, and nothing
					// here retries the registration.
					Console.WriteLine("Error: " + ex.Message);
				}

			}


			// This method is the callback for the async web request.
			private void registrationResponse(IAsyncResult result)
			{
				// This is the request passed as state to BeginGetResponse; the "as" cast yields
				// null for any other type.
				HttpWebRequest http = result.AsyncState as HttpWebRequest;
				
				try
				{
					// The body is never read; the response is closed at once to free the
					// connection, and any failure is only logged.
					WebResponse response = http.EndGetResponse(result);
					response.Close();
										
				}
				catch(Exception ex)
				{
					Console.WriteLine(ex);
				}
			}

			/// <summary>
			/// Left empty, so unregistering sends nothing to the registration server.
			/// </summary>
			protected override void OnUnRegistered (Android.Content.Context context, string registrationId)
			{
			}

			/// <summary>
			/// Logs every extra of the push intent, then builds a notification from its "message"
			/// and "title" extras.
			/// </summary>
			protected override void OnMessage (Android.Content.Context context, Android.Content.Intent intent)
			{
				if (intent != null && intent.Extras != null) {
					foreach(var key in intent.Extras.KeySet ())
					{
						Console.WriteLine("Key: {0}, Value: {1}", key, intent.Extras.Get(key));
					}
				}
				string message = intent.GetStringExtra("message");
				var title = intent.GetStringExtra ("title");
				
				//proceed with notification
				using (var pIntent = PendingIntent.GetActivity(
					this, 0, new Intent (this, typeof(TALVAVAN.SplashActivity)), 0))
				{
					// Tapping the notification fires pIntent, which starts SplashActivity; the
					// default notification sound plays.
					var builder = new Android.Support.V4.App.NotificationCompat.Builder (this)
						.SetContentTitle(title)
						.SetSmallIcon(Resource.Drawable.ic_action_picture)
						.SetContentText(message)
						.SetSound(Android.Media.RingtoneManager.GetDefaultUri(Android.Media.RingtoneType.Notification))
						.SetContentIntent (pIntent);
					
					var notificationManager = (Android.App.NotificationManager)GetSystemService (Context.NotificationService);
					
					// Every push uses the same id of 1, so a new message replaces the previous
					// notification instead of stacking beside it.
					notificationManager.Notify (1, builder.Build ());
				}
				            
			}

			/// <summary>
			/// Returning false declines the library's retry after a recoverable error.
			/// </summary>
			protected override bool OnRecoverableError (Android.Content.Context context, string errorId)
			{
				return false;
			}

			/// <summary>
			/// Registration errors are only written to the console.
			/// </summary>
			protected override void OnError (Android.Content.Context context, string errorId)
			{
				
				System.Console.WriteLine("Registration Error: " + context.ApplicationInfo.Name +  " - Id: " + errorId);
			}

			private void ShowNotification()
			{
			}
			
		}
		 
		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate (bundle);
			SetContentView(Resource.Layout.main);


			// The device and manifest checks run before Register, which uses the same sender ids
			// as GcmService.
			GcmClient.CheckDevice (this);
			GcmClient.CheckManifest (this);
			GcmClient.Register (this, MainActivity.GcmBroadcastReceiver.SENDER_IDS);
			 
			//CLEAN DATABASE first. Remove blank tabs.
			// The shared tab names are reset first so names from an earlier launch do not survive
			// when the table now holds fewer rows.
			TALVAVAN.Core.App.Tab3 = string.Empty;
			TALVAVAN.Core.App.Tab2 = string.Empty;
			TALVAVAN.Core.App.Tab1 = string.Empty;

			// Only the first three rows can name a tab; the switch ignores any rows beyond index
			// 2.
			currentTabRecord = DatabaseHelper.SelectAllTabRecords();
			for (int i = 0; i < currentTabRecord.Count; i++)
			{
				switch (i)
				{
					case (0):
						TALVAVAN.Core.App.Tab1 = currentTabRecord[i].TabName;
						break;
					case (1):
						TALVAVAN.Core.App.Tab2 = currentTabRecord[i].TabName;
						break;
					case (2):
						TALVAVAN.Core.App.Tab3 = currentTabRecord[i].TabName;
						break;
				}
			}

			// Dump old images
			var personalPath = System.Environment.GetFolderPath (System.Environment.SpecialFolder.Personal);
			
			// picsPath becomes the Personal folder plus "Caches/Pictures/MessagePics".
			var picsPath = System.IO.Path.Combine (
				personalPath, Constant.PIC_BASE_DIR + "MessagePics");

			// Picks the messages flagged deletedRecord = 1 and Active = 0, whose cached images are
			// to be removed.
			List<Messages> deletedmessages = DatabaseHelper.SelectMessages("select * from Messages where deletedRecord = 1 and Active = 0 ");
			// The tab index is appended straight to picsPath, so index 0 and ImageURL "a.jpg" give
			// .../Caches/Pictures/MessagePics0/a.jpg.
			String deletepath = picsPath + "{0}/{1}";
			String file2dump = string.Empty;
			foreach(Messages m in deletedmessages)
			{
				// The same image name is tried in each tab's folder, numbered 0 up to the tab
				// count minus one.
				for (int i = 0; i < currentTabRecord.Count; i++)
				{
					file2dump = string.Format(deletepath, i, m.ImageURL);
					// Any error while checking or deleting a file is swallowed, so the loop goes
					// on with the remaining files.
					try
					{

					 if (System.IO.File.Exists(file2dump)) {
							System.IO.File.Delete(file2dump);
					 }
					}
					catch {};
					
				}
			}
			
			currentRecord = DatabaseHelper.SelectCompanyInfo(Constant.SQL_SELECT_COMPANYINFO);
			// Title, background and logo are set only when a CompanyInfo row exists.
			if (currentRecord.Count > 0)
			{

				TALVAVAN.Core.App.AppName = currentRecord.First().Name;

				//Set the title
				this.Title = TALVAVAN.Core.App.AppName;

				// Global views are static and outlive this activity, so a view left by an earlier
				// instance is disposed before the new one is stored.
				if (Global.myViewBackground != null) {
					Global.myViewBackground.Dispose ();
					Global.myViewBackground = null;
				}
				Global.myViewBackground = FindViewById(Resource.Id.main);

				Global.myViewBackground.SetBackgroundColor(TALVAVAN.Core.App.CustomBackGroundColor());
				// This check does not trim, so a whitespace-only Image still creates the store
				// while the trimmed check below skips the logo request.
				if (currentRecord.First().Image != string.Empty) {
					var errorDrawable = Resources.GetDrawable(Resource.Drawable.ic_action_picture);
					
					// The lambda returns each image unchanged, and errorDrawable is handed to the
					// store along with the other settings.
					urlImageStore = new UrlImageStore<string>(100, "LogoPics", errorDrawable, (img, id) => img, 4);

					if (currentRecord.First().imagebackground != string.Empty) {
						// The keys "imagebackground" and "companylogo" come back as the id in
						// UrlImageUpdated, which uses them to choose the view to refresh.
						Global.myViewBackground.SetBackgroundDrawable(urlImageStore.RequestImageNoThreading("imagebackground", currentRecord.First().imagebackground, this));
					}
					
					//Set the logo on this screen
					if (Global.imgLogo != null) {
						Global.imgLogo.Dispose ();
						Global.imgLogo = null;
					}
					Global.imgLogo = FindViewById<ImageView>(Resource.Id.companylogo);
					
					if (currentRecord.First().Image.Trim() != string.Empty) {
						Global.imgLogo.SetImageDrawable(urlImageStore.RequestImageNoThreading("companylogo", currentRecord.First().Image, this));
					}
					
					// A click handler is attached only when the company URL is non-blank.
					if (currentRecord.First().imageCompanyUrl.Trim() != string.Empty)
					{
						//Register a click event for a URL redirect when pressing the logo
						Global.imgLogo.Click += delegate(object sender, EventArgs e)
						{
	
							String CompanyUrl = Utilities.GetUrlToOpen(currentRecord.First().imageCompanyUrl);									

							// Only links starting with "http:" or "https:" are opened; other
							// schemes do nothing on click.
							if (CompanyUrl.StartsWith("http:") || CompanyUrl.StartsWith("https:"))
							{
								try
								{
									// ActionView lets whichever app handles the URL open it, and
									// any exception from starting it is shown in an OK alert.
									using (var intent = new Intent(Intent.ActionView, Android.Net.Uri.Parse(CompanyUrl)))
									{
										StartActivity(intent);
									}
								}
								catch (Exception ex)
								{
									TALVAVAN.Core.Helpers.DialogHelper.ShowOKAlert (this,"Error",ex.Message);
								}
						    }
						};
					}
				}
			}

			TabHost.TabSpec tabSpec;

			// ParseColor takes strings such as "#RRGGBB" or "#AARRGGBB" and throws on any other
			// format.
			Android.Graphics.Color colorButtonActive = Android.Graphics.Color.ParseColor(currentRecord.First().colorbutton);
			Android.Graphics.Color colorButtonInActive = Android.Graphics.Color.ParseColor(currentRecord.First().colorbuttoninactive);
			int buttonShape = currentRecord.First().butonShape;
			int buttonGradientType = currentRecord.First().buttonGradientType;

			// The Info tab is always added first, so it sits at position 0.
			var aboutActivity= new Intent(this, typeof(CompanyInfoDetail));
			aboutActivity.AddFlags(ActivityFlags.NewTask);
			View tabViewabout = new TabHelper(this,
			                   Resource.Drawable.mytabbackactive,
			                   Resource.Drawable.mytabbackactive,
			                   "Info",
				               colorButtonActive,
				               colorButtonInActive,
				               buttonShape,
				               buttonGradientType);
			
			tabSpec = TabHost.NewTabSpec("about");
			tabSpec.SetIndicator(tabViewabout);
			tabSpec.SetContent (aboutActivity);
			TabHost.AddTab(tabSpec);

			// App.Tab1 can be non-empty only when row 0 exists, so the && check keeps
			// currentTabRecord[0] in range; the same holds for rows 1 and 2 below.
			if (!(App.Tab1.Equals (string.Empty)) && currentTabRecord[0].ShowTab == 1) {
				var tab1Activity = new Intent (this, typeof(Tab1Activity));
				tab1Activity.AddFlags (ActivityFlags.NewTask);
				View tabView1 = new TabHelper (this,
			                                   Resource.Drawable.mytabbackactive,
			                                   Resource.Drawable.mytabbackactive,
			                                   App.Tab1,
					                           colorButtonActive,
					                           colorButtonInActive,
					                           buttonShape,
					                           buttonGradientType);
				
				tabSpec = TabHost.NewTabSpec ("Tab1");
				tabSpec.SetIndicator (tabView1);
				tabSpec.SetContent (tab1Activity);
				TabHost.AddTab (tabSpec);
			}
			if (!(App.Tab2.Equals (string.Empty)) && currentTabRecord[1].ShowTab == 1) {
				var tab2Activity = new Intent (this, typeof(Tab2Activity));
				tab2Activity.AddFlags (ActivityFlags.NewTask);
				View tabView2 = new TabHelper (this,
				                                   Resource.Drawable.mytabbackactive,
				                                   Resource.Drawable.mytabbackactive,
				                                   App.Tab2,
						                           colorButtonActive,
						                           colorButtonInActive,
						                           buttonShape,
						                           buttonGradientType);
				
				tabSpec = TabHost.NewTabSpec ("Tab2");
				tabSpec.SetIndicator (tabView2);
				tabSpec.SetContent (tab2Activity);
				TabHost.AddTab (tabSpec);
			}
			if (!(App.Tab3.Equals (string.Empty)) && currentTabRecord[2].ShowTab == 1) {
				var tab3Activity = new Intent (this, typeof(Tab3Activity));
				tab3Activity.AddFlags (ActivityFlags.NewTask);
				View tabView3 = new TabHelper (this,
				                                   Resource.Drawable.mytabbackactive,
				                                   Resource.Drawable.mytabbackactive,
				                                   App.Tab3,
						                           colorButtonActive,
						                           colorButtonInActive,
						                           buttonShape,
						                           buttonGradientType);
				
				tabSpec = TabHost.NewTabSpec ("Tab3");
				tabSpec.SetIndicator (tabView3);
				tabSpec.SetContent (tab3Activity);
				TabHost.AddTab (tabSpec);
			}

			if (currentRecord.Count > 0)
			{
				// The gallery tab appears only with ShowFbGallery 1 and a non-empty FacebookCode.
				if (currentRecord.First().ShowFbGallery == 1 && !currentRecord.First().FacebookCode.Equals(string.Empty))
				{
	                //Add the photogallery Facebook tab
					var fotogalerijActivity = new Intent (this, typeof(GalleryActivity));
	                fotogalerijActivity.AddFlags (ActivityFlags.NewTask);
					View tabViewFotoGalerij = new TabHelper (this,
					                                             Resource.Drawable.mytabbackactive,
					                                             Resource.Drawable.mytabbackactive,
					                                             "Gallery",
							                                     colorButtonActive,
							                                     colorButtonInActive,
							                                     buttonShape,
							                                     buttonGradientType);
	
					tabSpec = TabHost.NewTabSpec("Gallery");
	                tabSpec.SetIndicator (tabViewFotoGalerij);				
	                tabSpec.SetContent (fotogalerijActivity);
	                TabHost.AddTab(tabSpec);
				}
				
			}
			// Maps tab positions to defaultTab values: "Info" is 0, each shown tab row adds its
			// number 1 to 3, the gallery is 4. With only the first two rows shown the list is
			// [0,1,2,4], so defaultTab 4 selects position 3.
			List<int> defaultIndex = new List<int>();
			defaultIndex.Add (0);
			// Hidden or blank tab rows got no tab above, so they take no position here.
			for (int i = 0; i < currentTabRecord.Count; i++)
			{
				if (currentTabRecord[i].ShowTab != 1 || currentTabRecord[i].TabName.Equals (string.Empty))
					continue;
				switch (i)
				{
				case (0):
					defaultIndex.Add (1);
					break;
				case (1):
					defaultIndex.Add (2);
					break;
				case (2):
					defaultIndex.Add (3);
					break;
				}
			}
			// The value 4 is appended whether or not the gallery tab was added.
			defaultIndex.Add (4);

			int defaultTabCompanyId = currentRecord.First ().defaultTab;
			int[] arrayTabIndex = defaultIndex.ToArray();
			// Array.IndexOf yields -1 when defaultTab matches no entry, for example 2 when the
			// second row is hidden, and that -1 is also stored in App.startTab.
			TALVAVAN.Core.App.startTab = Array.IndexOf(arrayTabIndex, defaultTabCompanyId);
			TabHost.CurrentTab = TALVAVAN.Core.App.startTab;

			// Give a warning if there is not connection
			CustomAndroid.ShowMessageIfNoConnection (this);
		}

		public override void OnConfigurationChanged (Android.Content.Res.Configuration newConfig)
		{
			base.OnConfigurationChanged (newConfig);
			// After any keyboard or orientation change handled here, the screen is locked to
			// portrait.
			this.RequestedOrientation = ScreenOrientation.Portrait;
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();		
			// Forces a garbage collection once the activity is torn down.
			GC.Collect();
		}

		protected override void OnRestart()
		{
			base.OnRestart();
		}

		/// <summary>
		/// The image store calls this with the key the image was requested under; the work is moved
		/// to the UI thread because views may only be changed there.
		/// </summary>
		public void UrlImageUpdated(string id) {

			RunOnUiThread(() => {
				
				// Company info is read again from the database, and nothing is updated when no row
				// exists.
				List<CompanyInfo> dts = DatabaseHelper.SelectCompanyInfo(Constant.SQL_SELECT_COMPANYINFO);
				
				if (dts.Count>0)
				{
					if (id.Equals("companylogo"))
					{
						// The logo view is looked up again before the cached image for this key is
						// set on it.
						Global.imgLogo = FindViewById<ImageView>(Resource.Id.companylogo);
						if (dts.First().Image != string.Empty)
						{
							Global.imgLogo.SetImageDrawable(urlImageStore.GetImage(id));
						}
					}
					else if (id.Equals("imagebackground"))
					{
						// Uses the background view stored in OnCreate; ids other than these two
						// are ignored.
						Global.myViewBackground.SetBackgroundDrawable(urlImageStore.GetImage(id));
					}
				}
			});
		}

    }
}
