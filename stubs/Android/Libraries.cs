// Stand-in for the libraries the app links beside Mono.Android: Google Maps v1 (Android.GoogleMaps),
// Support v4's NotificationCompat, the GCM client (Gcm.Client) and the external gallery activity.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Widget;

namespace Android.GoogleMaps
{
	public abstract class MapActivity : Activity
	{
		protected abstract bool IsRouteDisplayed { get; }
	}

	public class GeoPoint : Java.Lang.Object
	{
		public GeoPoint(int latitudeE6, int longitudeE6)
		{
			LatitudeE6 = latitudeE6;
			LongitudeE6 = longitudeE6;
		}

		public int LatitudeE6 { get; private set; }
		public int LongitudeE6 { get; private set; }

		public override string ToString()
		{
			return (LatitudeE6 / 1E6).ToString("0.######", System.Globalization.CultureInfo.InvariantCulture) + ","
				+ (LongitudeE6 / 1E6).ToString("0.######", System.Globalization.CultureInfo.InvariantCulture);
		}
	}

	public class OverlayItem : Java.Lang.Object
	{
		public OverlayItem(GeoPoint point, string title, string snippet)
		{
			Point = point;
			Title = title;
			Snippet = snippet;
		}

		public GeoPoint Point { get; private set; }
		public string Title { get; private set; }
		public string Snippet { get; private set; }
	}

	public abstract class Overlay : Java.Lang.Object
	{
	}

	/// <summary>
	/// Holds the items that Populate reads through Size and CreateItem.
	/// </summary>
	public abstract class ItemizedOverlay : Overlay
	{
		protected ItemizedOverlay(Drawable defaultMarker)
		{
			Marker = defaultMarker;
		}

		public Drawable Marker { get; private set; }
		public IList<OverlayItem> Items { get; private set; } = new List<OverlayItem>();

		protected abstract Java.Lang.Object CreateItem(int i);

		public abstract int Size();

		protected void Populate()
		{
			Items = Enumerable.Range(0, Size()).Select(i => (OverlayItem)CreateItem(i)).ToList();
		}
	}

	public class MapController : Java.Lang.Object
	{
		public int Zoom { get; private set; }
		public GeoPoint Center { get; private set; }

		/// <summary>
		/// Stores and returns any level as given, whereas the Maps v1 controller keeps the zoom
		/// within the map's range and returns the level it settled on.
		/// </summary>
		public int SetZoom(int zoomLevel)
		{
			Zoom = zoomLevel;
			return zoomLevel;
		}

		/// <summary>
		/// Sets the centre at once, where the Maps v1 controller pans there with an animation.
		/// </summary>
		public void AnimateTo(GeoPoint point)
		{
			Center = point;
		}
	}

	public class MapView : Android.Views.ViewGroup
	{
		public MapView(Context context) : base(context)
		{
		}

		public bool Satellite { get; set; }
		public IList<Overlay> Overlays { get; } = new List<Overlay>();
		public MapController Controller { get; } = new MapController();

		/// <summary>
		/// Empty, so no zoom controls appear in this stub, unlike Maps v1, which shows them when
		/// passed true.
		/// </summary>
		public void SetBuiltInZoomControls(bool on)
		{
		}
	}
}

namespace Android.Support.V4.App
{
	public static class NotificationCompat
	{
		public class Builder
		{
			private Notification notification = new Notification();

			public Builder(Context context)
			{
			}

			public Builder SetContentTitle(string title)
			{
				notification.Title = title;
				return this;
			}

			public Builder SetContentText(string text)
			{
				notification.Text = text;
				return this;
			}

			public Builder SetSmallIcon(int icon)
			{
				notification.SmallIcon = icon;
				return this;
			}

			public Builder SetSound(Android.Net.Uri sound)
			{
				notification.Sound = sound;
				return this;
			}

			public Builder SetContentIntent(PendingIntent intent)
			{
				notification.ContentIntent = intent;
				return this;
			}

			public Notification Build()
			{
				return notification;
			}
		}
	}
}

namespace Gcm.Client
{
	public class Resource
	{
		public class String
		{
			public static int library_name;
		}
	}

	public static class GcmClient
	{
		public const string RegistrationAction = "com.google.android.c2dm.intent.REGISTRATION";
		public const string MessageAction = "com.google.android.c2dm.intent.RECEIVE";

		/// <summary>
		/// Empty, as is CheckManifest, so neither check ever fails here, while the GCM client
		/// throws when the device cannot use GCM or the manifest lacks what it needs.
		/// </summary>
		public static void CheckDevice(Context context)
		{
		}

		public static void CheckManifest(Context context)
		{
		}

		/// <summary>
		/// Answers at once with a new registration id, sent to the app's GCM receiver.
		/// </summary>
		public static void Register(Context context, params string[] senderIds)
		{
			var intent = new Intent(RegistrationAction);
			intent.PutExtra("registration_id", "APA91b" + Guid.NewGuid().ToString("N"));
			Host.Broadcast(Receiver(context), context, intent);
		}

		/// <summary>
		/// The app's receiver: the class built on GcmBroadcastReceiverBase.
		/// </summary>
		public static Type Receiver(Context context)
		{
			return (Host.AppAssembly ?? context.GetType().Assembly).GetTypes().First(t => !t.IsAbstract && t.BaseType != null
				&& t.BaseType.IsGenericType && t.BaseType.GetGenericTypeDefinition() == typeof(GcmBroadcastReceiverBase<>));
		}
	}

	public abstract class GcmBroadcastReceiverBase<TService> : BroadcastReceiver where TService : GcmServiceBase, new()
	{
		public override void OnReceive(Context context, Intent intent)
		{
			new TService().OnHandleIntent(context, intent);
		}
	}

	public abstract class GcmServiceBase : Service
	{
		protected GcmServiceBase(params string[] senderIds)
		{
		}

		internal void OnHandleIntent(Context context, Intent intent)
		{
			if (intent.Action == GcmClient.MessageAction)
			{
				OnMessage(context, intent);
			}
			else if (intent.GetStringExtra("registration_id") != null)
			{
				OnRegistered(context, intent.GetStringExtra("registration_id"));
			}
			else if (intent.GetStringExtra("unregistered") != null)
			{
				OnUnRegistered(context, intent.GetStringExtra("unregistered"));
			}
			else if (intent.GetStringExtra("error") != null && !OnRecoverableError(context, intent.GetStringExtra("error")))
			{
				OnError(context, intent.GetStringExtra("error"));
			}
		}

		protected abstract void OnRegistered(Context context, string registrationId);

		protected abstract void OnUnRegistered(Context context, string registrationId);

		protected abstract void OnMessage(Context context, Intent intent);

		protected virtual bool OnRecoverableError(Context context, string errorId)
		{
			return true;
		}

		protected abstract void OnError(Context context, string errorId);
	}
}

namespace Com.Nextwebart.Andgallery
{
	/// <summary>
	/// The external gallery app's activity: shows the extras it was started with.
	/// </summary>
	[Android.Runtime.Register("com.nextwebart.andgallery.GalleryActivity")]
	public class GalleryActivity : Activity
	{
		protected internal override void OnCreate(Bundle savedInstanceState)
		{
			Title = "Gallery";
			Bundle extras = Intent.Extras ?? new Bundle();
			SetContentView(new TextView(this) { Text = string.Join(", ", extras.KeySet().Select(k => k + "=" + extras.Get(k))) });
		}
	}
}
