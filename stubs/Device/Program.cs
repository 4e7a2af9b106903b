// The phone: starts the app's launcher activity on the Android host stand-in, prints the screen,
// then takes one command a line from standard input and prints the screen after each.
using System;
using System.IO;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.GoogleMaps;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;
using Gcm.Client;

namespace Device
{
	public static class Program
	{
		public static void Main(string[] args)
		{
			string data = Path.Combine(Path.GetTempPath(), "talvavan-device");
			for (int i = 0; i < args.Length; i++)
			{
				if (args[i] == "--data")
				{
					data = Path.GetFullPath(args[++i]);
				}
				else if (args[i] == "--offline")
				{
					Host.NetworkConnected = false;
				}
			}
			// .NET's Personal folder on Linux is $HOME/Documents, and only when it exists.
			Directory.CreateDirectory(Path.Combine(data, "Documents"));
			Environment.SetEnvironmentVariable("HOME", data);
			lock (Host.UiLock)
			{
				Run(() => Host.Launch(typeof(TALVAVAN.SplashActivity).Assembly));
				Print();
			}
			string line;
			while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
			{
				Console.WriteLine("> " + line.Trim());
				lock (Host.UiLock)
				{
					Run(() => Command(line.Trim()));
					Print();
				}
			}
		}

		private static void Run(Action action)
		{
			try
			{
				action();
			}
			catch (Exception e)
			{
				Console.WriteLine("!! the app crashed: " + e);
			}
		}

		private static void Command(string line)
		{
			string verb = line.Split(' ')[0];
			string arg = line.Substring(verb.Length).Trim();
			Context context = (Context)Host.Top ?? new Application();
			switch (verb)
			{
				case "tab":
					var tabs = Host.Top as TabActivity;
					if (tabs == null)
					{
						Console.WriteLine("no tabs on this screen");
						return;
					}
					tabs.TabHost.CurrentTab = int.Parse(arg);
					break;
				case "click":
					if (!Host.Click(arg))
					{
						Console.WriteLine("nothing to click: " + arg);
					}
					break;
				case "back":
					Host.Back();
					break;
				case "push":
					string[] parts = arg.Split('|');
					var intent = new Intent(GcmClient.MessageAction);
					intent.PutExtra("title", parts[0]);
					intent.PutExtra("message", parts.Length > 1 ? parts[1] : string.Empty);
					Host.Broadcast(GcmClient.Receiver(context), context, intent);
					break;
				case "broadcast":
					Type receiver = Host.AppAssembly.GetTypes().FirstOrDefault(t => t.Name == arg && typeof(BroadcastReceiver).IsAssignableFrom(t));
					if (receiver == null)
					{
						Console.WriteLine("no receiver " + arg);
						return;
					}
					Host.Broadcast(receiver, context, new Intent());
					break;
				case "network":
					Host.NetworkConnected = arg == "on";
					break;
				case "show":
					break;
				default:
					Console.WriteLine("commands: tab N, click NAME, back, push TITLE|MESSAGE, broadcast CLASS, network on|off, show, quit");
					break;
			}
		}

		private static void Print()
		{
			Activity top = Host.Top;
			Console.WriteLine(top == null ? "== (app closed) ==" : "== " + top.GetType().Name + " \"" + top.Title + "\" ==");
			if (top != null)
			{
				Print(top.ContentView, 0, top.Resources);
			}
			foreach (AlertDialog dialog in Host.Dialogs)
			{
				Console.WriteLine("[dialog] " + dialog.Title + ": " + dialog.Message + "  buttons: " + string.Join(" | ", dialog.Buttons.Select(b => b.Key)));
			}
			foreach (var n in Host.Notifications)
			{
				Console.WriteLine("[notification " + n.Key + "] " + n.Value.Title + ": " + n.Value.Text);
			}
			foreach (string e in Host.Events)
			{
				Console.WriteLine("[" + e.Substring(0, e.IndexOf(':')) + "]" + e.Substring(e.IndexOf(':') + 1));
			}
			Host.Events.Clear();
			Console.WriteLine("(network " + (Host.NetworkConnected ? "on" : "off") + ")");
		}

		private static void Print(View view, int depth, Resources res)
		{
			if (view == null)
			{
				return;
			}
			string line = new string(' ', depth * 2) + view.GetType().Name;
			if (view.Id != 0)
			{
				line += " #" + res.GetResourceEntryName(view.Id);
			}
			var text = view as TextView;
			if (text != null)
			{
				line += " \"" + text.Text + "\"" + (text.TextColor != null ? " color=" + text.TextColor : "");
			}
			if (view.Visibility != ViewStates.Visible)
			{
				line += " " + view.Visibility.ToString().ToLowerInvariant();
			}
			var image = view as ImageView;
			if (image != null && image.Drawable != null)
			{
				line += " image=" + image.Drawable;
			}
			line += view.BackgroundColor != null ? " bg=" + view.BackgroundColor : view.Background != null && !(view.Background is StateListDrawable) ? " bg=" + view.Background : "";
			var map = view as MapView;
			if (map != null)
			{
				line += " zoom=" + map.Controller.Zoom + " center=" + map.Controller.Center;
			}
			Console.WriteLine(line);
			if (map != null)
			{
				foreach (OverlayItem pin in map.Overlays.OfType<ItemizedOverlay>().SelectMany(o => o.Items))
				{
					Console.WriteLine(new string(' ', depth * 2 + 2) + "pin \"" + pin.Title + "\" \"" + pin.Snippet + "\" at " + pin.Point);
				}
			}
			var host = view as TabHost;
			if (host == null)
			{
				foreach (View child in view.Children)
				{
					Print(child, depth + 1, res);
				}
				return;
			}
			string indent = new string(' ', depth * 2 + 2);
			for (int i = 0; i < host.Tabs.Count; i++)
			{
				TextView label = (TextView)host.Tabs[i].Indicator.Children.First();
				var states = label.Background as StateListDrawable;
				bool current = i == host.CurrentTab;
				Console.WriteLine(indent + (current ? "*" : " ") + "tab " + i + " \"" + label.Text + "\""
					+ (states != null ? " [" + states.For(current ? new[] { Android.Resource.Attribute.StateSelected } : new int[0]) + "]" : ""));
			}
			if (host.CurrentActivity != null)
			{
				Console.WriteLine(indent + "content: " + host.CurrentActivity.GetType().Name);
				Print(host.CurrentActivity.ContentView, depth + 2, res);
			}
		}
	}
}
