// Stand-in for Mono.Android's Android.App: activities, dialogs, notifications, services and the
// host that runs them (Host, which the console device and the tests drive).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;

namespace Android.App
{
	[AttributeUsage(AttributeTargets.Class)]
	public class ActivityAttribute : Attribute
	{
		public string Label { get; set; }
		public string Icon { get; set; }
		public bool MainLauncher { get; set; }
		public bool NoHistory { get; set; }
		public string Theme { get; set; }
		public ConfigChanges ConfigurationChanges { get; set; }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class ServiceAttribute : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class BroadcastReceiverAttribute : Attribute
	{
		public string Permission { get; set; }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class IntentFilterAttribute : Attribute
	{
		public IntentFilterAttribute(string[] actions)
		{
		}

		public string[] Categories { get; set; }
	}

	/// <summary>
	/// The phone's side: the activity stack, dialogs, notifications, the network switch and the
	/// transient lines (toasts, outside intents) that the screen shows once.
	/// </summary>
	public static class Host
	{
		public static readonly object UiLock = new object();
		public static readonly List<Activity> Activities = new List<Activity>();
		public static readonly List<AlertDialog> Dialogs = new List<AlertDialog>();
		public static readonly List<string> Events = new List<string>();
		public static readonly Dictionary<int, Notification> Notifications = new Dictionary<int, Notification>();
		public static bool NetworkConnected = true;
		public static Assembly AppAssembly;

		public static Activity Top
		{
			get { return Activities.LastOrDefault(); }
		}

		public static void Reset()
		{
			foreach (Activity activity in Activities.ToList())
			{
				activity.Finish();
			}
			Dialogs.Clear();
			Events.Clear();
			Notifications.Clear();
			NetworkConnected = true;
		}

		/// <summary>
		/// Starts the app at the activity marked MainLauncher in the given assembly.
		/// </summary>
		public static Activity Launch(Assembly app)
		{
			AppAssembly = app;
			Type main = app.GetTypes().First(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
			return Start(main, new Intent());
		}

		public static Activity Start(Type type, Intent intent)
		{
			return Create(type, intent, null);
		}

		internal static Activity Create(Type type, Intent intent, Activity parent)
		{
			var activity = (Activity)Activator.CreateInstance(type);
			activity.Intent = intent;
			activity.Parent = parent;
			string label = type.GetCustomAttribute<ActivityAttribute>()?.Label ?? type.Name;
			activity.Title = label.StartsWith("@string/") ? activity.Resources.GetString(label.Substring(8)) : label;
			if (parent == null)
			{
				Activities.Add(activity);
			}
			activity.OnCreate(null);
			if (!activity.IsFinishing)
			{
				activity.OnStart();
				activity.OnResume();
			}
			return activity;
		}

		/// <summary>
		/// The activity that takes keys and clicks: the top one, or the current tab's content.
		/// </summary>
		public static Activity Focused
		{
			get
			{
				var tabs = Top as TabActivity;
				return tabs != null && tabs.TabHost.CurrentActivity != null ? tabs.TabHost.CurrentActivity : Top;
			}
		}

		public static View Find(string idName)
		{
			Activity top = Top;
			if (top == null)
			{
				return null;
			}
			return FindIn(top.ContentView, idName, top.Resources);
		}

		private static View FindIn(View view, string idName, Android.Content.Res.Resources res)
		{
			if (view == null)
			{
				return null;
			}
			if (view.Id != 0 && res.GetResourceEntryName(view.Id) == idName)
			{
				return view;
			}
			foreach (View child in view.Children)
			{
				View found = FindIn(child, idName, res);
				if (found != null)
				{
					return found;
				}
			}
			var host = view as TabHost;
			if (host != null && host.CurrentActivity != null)
			{
				return FindIn(host.CurrentActivity.ContentView, idName, res);
			}
			return null;
		}

		/// <summary>
		/// Clicks a button of the top dialog by its text, else a view by its id name.
		/// </summary>
		public static bool Click(string name)
		{
			AlertDialog dialog = Dialogs.LastOrDefault();
			if (dialog != null)
			{
				var button = dialog.Buttons.FirstOrDefault(b => b.Key == name);
				if (button.Key == null)
				{
					return false;
				}
				Dialogs.Remove(dialog);
				button.Value?.Invoke(dialog, new DialogClickEventArgs());
				return true;
			}
			View view = Find(name);
			return view != null && view.PerformClick();
		}

		public static void Back()
		{
			AlertDialog dialog = Dialogs.LastOrDefault();
			if (dialog != null)
			{
				if (dialog.Cancelable)
				{
					Dialogs.Remove(dialog);
				}
				return;
			}
			Focused?.OnKeyDown(Keycode.Back, new KeyEvent());
		}

		public static void Broadcast(Type receiver, Context context, Intent intent)
		{
			((BroadcastReceiver)Activator.CreateInstance(receiver)).OnReceive(context, intent);
		}
	}

	public class Activity : Context
	{
		public Intent Intent { get; set; }
		public Activity Parent { get; internal set; }
		public string Title { get; set; }
		public bool IsFinishing { get; private set; }
		public View ContentView { get; private set; }
		public ScreenOrientation RequestedOrientation { get; set; }

		public LayoutInflater LayoutInflater
		{
			get { return new LayoutInflater(this); }
		}

		protected internal virtual void OnCreate(Bundle savedInstanceState)
		{
		}

		protected internal virtual void OnStart()
		{
		}

		protected internal virtual void OnResume()
		{
		}

		protected virtual void OnPause()
		{
		}

		protected virtual void OnRestart()
		{
		}

		protected virtual void OnDestroy()
		{
		}

		public virtual void OnAttachedToWindow()
		{
		}

		public virtual void OnConfigurationChanged(Android.Content.Res.Configuration newConfig)
		{
		}

		/// <summary>
		/// Back finishes the activity here, on key down. In Android the base only starts tracking
		/// the key, and the finish comes later through onBackPressed on key up.
		/// </summary>
		public virtual bool OnKeyDown(Keycode keyCode, KeyEvent e)
		{
			if (keyCode == Keycode.Back)
			{
				Finish();
				return true;
			}
			return false;
		}

		public void SetContentView(int layoutResId)
		{
			ContentView = LayoutInflater.Inflate(layoutResId, null);
		}

		public void SetContentView(View view)
		{
			ContentView = view;
		}

		public View FindViewById(int id)
		{
			return ContentView?.FindViewById(id);
		}

		public T FindViewById<T>(int id) where T : View
		{
			return (T)FindViewById(id);
		}

		public void StartActivity(Type type)
		{
			StartActivity(new Intent(this, type));
		}

		/// <summary>
		/// An intent naming a class starts that activity; any other leaves the app and is shown.
		/// </summary>
		public void StartActivity(Intent intent)
		{
			if (intent.Component == null)
			{
				Host.Events.Add("intent: " + intent.Action + " " + intent.Data);
				return;
			}
			Host.Start(intent.Component, intent);
			if (GetType().GetCustomAttribute<ActivityAttribute>()?.NoHistory == true)
			{
				Finish();
			}
		}

		public void Finish()
		{
			if (IsFinishing)
			{
				return;
			}
			IsFinishing = true;
			Host.Activities.Remove(this);
			OnPause();
			OnDestroy();
			Parent?.Finish();
			var tabs = this as TabActivity;
			foreach (var tab in tabs != null && tabs.TabHost != null ? tabs.TabHost.Tabs : new List<TabHost.TabSpec>())
			{
				tab.Activity?.Finish();
			}
		}

		/// <summary>
		/// Does nothing here. In Android it finishes the activity that was started with that
		/// request code.
		/// </summary>
		public void FinishActivity(int requestCode)
		{
		}

		/// <summary>
		/// Runs the action under the UI lock, unless the activity has finished: its views are gone.
		/// </summary>
		public void RunOnUiThread(Action action)
		{
			// Runs the action at once on the calling thread, whatever that thread is. Android runs
			// it at once only on the UI thread and otherwise posts it to that thread's queue.
			lock (Host.UiLock)
			{
				if (!IsFinishing)
				{
					action();
				}
			}
		}
	}

	public class TabActivity : Activity
	{
		public TabHost TabHost
		{
			get { return FindViewById<TabHost>(Android.Resource.Id.tabhost); }
		}
	}

	public class Service : Context
	{
	}

	public class Application : Context
	{
	}

	public class AlertDialog
	{
		public string Title { get; internal set; }
		public string Message { get; internal set; }
		public bool Cancelable { get; internal set; } = true;
		public readonly List<KeyValuePair<string, EventHandler<DialogClickEventArgs>>> Buttons = new List<KeyValuePair<string, EventHandler<DialogClickEventArgs>>>();

		public void Show()
		{
			Host.Dialogs.Add(this);
		}

		public class Builder
		{
			private Context context;
			private AlertDialog dialog = new AlertDialog();

			public Builder(Context context)
			{
				this.context = context;
			}

			public Builder SetTitle(string title)
			{
				dialog.Title = title;
				return this;
			}

			public Builder SetTitle(int resId)
			{
				return SetTitle(context.Resources.GetString(resId));
			}

			public Builder SetMessage(string message)
			{
				dialog.Message = message;
				return this;
			}

			public Builder SetMessage(int resId)
			{
				return SetMessage(context.Resources.GetString(resId));
			}

			public Builder SetCancelable(bool cancelable)
			{
				dialog.Cancelable = cancelable;
				return this;
			}

			/// <summary>
			/// Buttons are appended in call order. Android keeps one slot each for the positive,
			/// negative and neutral button, so setting one twice replaces it there but adds a
			/// second button here.
			/// </summary>
			private Builder AddButton(string text, EventHandler<DialogClickEventArgs> handler)
			{
				dialog.Buttons.Add(new KeyValuePair<string, EventHandler<DialogClickEventArgs>>(text, handler));
				return this;
			}

			public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler)
			{
				return AddButton(text, handler);
			}

			public Builder SetPositiveButton(int resId, EventHandler<DialogClickEventArgs> handler)
			{
				return AddButton(context.Resources.GetString(resId), handler);
			}

			public Builder SetNegativeButton(int resId, EventHandler<DialogClickEventArgs> handler)
			{
				return AddButton(context.Resources.GetString(resId), handler);
			}

			public Builder SetNeutralButton(int resId, EventHandler<DialogClickEventArgs> handler)
			{
				return AddButton(context.Resources.GetString(resId), handler);
			}

			public AlertDialog Create()
			{
				return dialog;
			}

			public AlertDialog Show()
			{
				dialog.Show();
				return dialog;
			}
		}
	}

	public class PendingIntent : Java.Lang.Object
	{
		public Intent Intent { get; private set; }

		/// <summary>
		/// The request code and flags are ignored here. In Android they decide whether an existing
		/// pending intent is matched, updated or replaced.
		/// </summary>
		public static PendingIntent GetActivity(Context context, int requestCode, Intent intent, int flags)
		{
			return new PendingIntent { Intent = intent };
		}
	}

	public class Notification : Java.Lang.Object
	{
		public string Title { get; internal set; }
		public string Text { get; internal set; }
		public int SmallIcon { get; internal set; }
		public Android.Net.Uri Sound { get; internal set; }
		public PendingIntent ContentIntent { get; internal set; }
	}

	public class NotificationManager : Java.Lang.Object
	{
		public void Notify(int id, Notification notification)
		{
			Host.Notifications[id] = notification;
		}
	}
}
