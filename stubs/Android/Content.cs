// Stand-in for Mono.Android's Android.Content, Android.Content.PM and Android.Content.Res:
// contexts, intents and the app's own resources read from Resources/ and the manifest.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.App;
using Android.Content.PM;
using Android.Graphics.Drawables;
using Android.OS;

namespace Android.Content
{
	public class Context : Java.Lang.Object
	{
		public const string NotificationService = "notification";
		public const string ConnectivityService = "connectivity";

		public Android.Content.Res.Resources Resources
		{
			get { return Android.Content.Res.Resources.For(Host.AppAssembly ?? GetType().Assembly); }
		}

		public PackageManager PackageManager
		{
			get { return new PackageManager(); }
		}

		public ApplicationInfo ApplicationInfo
		{
			get { return new ApplicationInfo { Name = GetType().FullName }; }
		}

		/// <summary>
		/// Only these two names give a service here; Android knows many more, and this returns null
		/// for all of them.
		/// </summary>
		public Java.Lang.Object GetSystemService(string name)
		{
			if (name == NotificationService)
			{
				return new NotificationManager();
			}
			return name == ConnectivityService ? new Android.Net.ConnectivityManager() : null;
		}
	}

	public class DialogClickEventArgs : EventArgs
	{
	}

	[Flags]
	public enum ActivityFlags
	{
		NewTask = 0x10000000
	}

	public class Intent : Java.Lang.Object
	{
		public const string ActionView = "android.intent.action.VIEW";

		public Intent()
		{
		}

		public Intent(string action)
		{
			Action = action;
		}

		public Intent(string action, Android.Net.Uri uri)
		{
			Action = action;
			Data = uri;
		}

		public Intent(Context context, Type type)
		{
			Component = type;
		}

		public Intent(Context context, Java.Lang.Class cls)
		{
			Component = cls.Type;
		}

		public string Action { get; set; }
		public Android.Net.Uri Data { get; private set; }
		public Type Component { get; private set; }
		public ActivityFlags Flags { get; private set; }
		public Bundle Extras { get; private set; }

		public Intent AddFlags(ActivityFlags flags)
		{
			Flags |= flags;
			return this;
		}

		public Intent PutExtra(string name, string value)
		{
			return Put(name, value);
		}

		public Intent PutExtra(string name, bool value)
		{
			return Put(name, value);
		}

		private Intent Put(string name, object value)
		{
			Extras = Extras ?? new Bundle();
			Extras.Put(name, value);
			return this;
		}

		public string GetStringExtra(string name)
		{
			return Extras?.GetString(name);
		}
	}

	public abstract class BroadcastReceiver : Java.Lang.Object
	{
		public abstract void OnReceive(Context context, Intent intent);
	}
}

namespace Android.Content.PM
{
	[Flags]
	public enum ConfigChanges
	{
		Orientation = 0x80,
		KeyboardHidden = 0x20
	}

	public enum ScreenOrientation
	{
		Unspecified = -1,
		Portrait = 1
	}

	public enum PackageInfoFlags
	{
		Configurations = 0x4000
	}

	public class PackageInfo
	{
		public string VersionName { get; internal set; }
	}

	public class ApplicationInfo
	{
		public string Name { get; internal set; }
	}

	/// <summary>
	/// Knows the one installed package: the app's, as its AndroidManifest.xml describes it.
	/// </summary>
	public class PackageManager
	{
		/// <summary>
		/// The flags are ignored here, and only the app's own package from its manifest can be
		/// found. Android can look up any installed package.
		/// </summary>
		public PackageInfo GetPackageInfo(string packageName, PackageInfoFlags flags)
		{
			XElement manifest = XElement.Load(Path.Combine(AppContext.BaseDirectory, "Properties", "AndroidManifest.xml"));
			XNamespace android = "http://schemas.android.com/apk/res/android";
			if ((string)manifest.Attribute("package") != packageName)
			{
				throw new NameNotFoundException(packageName);
			}
			return new PackageInfo { VersionName = (string)manifest.Attribute(android + "versionName") };
		}

		public class NameNotFoundException : Exception
		{
			public NameNotFoundException(string name) : base(name)
			{
			}
		}
	}
}

namespace Android.Content.Res
{
	public class Configuration
	{
	}

	/// <summary>
	/// The app's resources: ids come from its Resource class, files from Resources/ in the output.
	/// </summary>
	public class Resources
	{
		private static Dictionary<Assembly, Resources> all = new Dictionary<Assembly, Resources>();
		private Dictionary<int, string[]> names = new Dictionary<int, string[]>();

		private Resources(Assembly assembly)
		{
			Type resource = assembly.GetTypes().FirstOrDefault(t => t.Name == "Resource" && t.GetNestedType("Layout") != null);
			IdClass = resource?.GetNestedType("Id");
			foreach (Type kind in (resource?.GetNestedTypes() ?? new Type[0]).Concat(typeof(Android.Resource).GetNestedTypes()))
			{
				foreach (FieldInfo field in kind.GetFields(BindingFlags.Public | BindingFlags.Static).Where(f => f.FieldType == typeof(int)))
				{
					names[(int)field.GetValue(null)] = new[] { kind.Name.ToLowerInvariant(), field.Name };
				}
			}
		}

		internal Type IdClass { get; private set; }

		internal static Resources For(Assembly assembly)
		{
			lock (all)
			{
				Resources res;
				if (!all.TryGetValue(assembly, out res))
				{
					all[assembly] = res = new Resources(assembly);
				}
				return res;
			}
		}

		public Android.Util.DisplayMetrics DisplayMetrics
		{
			get { return new Android.Util.DisplayMetrics(); }
		}

		public string GetResourceEntryName(int resId)
		{
			string[] name;
			if (!names.TryGetValue(resId, out name))
			{
				throw new NotFoundException("Resource ID #0x" + resId.ToString("x"));
			}
			return name[1];
		}

		/// <summary>
		/// The file of a layout or drawable id, which must exist.
		/// </summary>
		internal string GetFile(int resId, string kind, string extension)
		{
			string path = Path.Combine(AppContext.BaseDirectory, "Resources", kind, GetResourceEntryName(resId) + extension);
			if (!File.Exists(path))
			{
				throw new NotFoundException("File res/" + kind + "/" + Path.GetFileName(path) + " from resource ID #0x" + resId.ToString("x"));
			}
			return path;
		}

		public string GetString(int resId)
		{
			return GetString(GetResourceEntryName(resId));
		}

		/// <summary>
		/// Reads only values/Strings.xml, and reads it on every call. Android would pick the best
		/// match from the locale-specific values folders.
		/// </summary>
		internal string GetString(string name)
		{
			string path = Path.Combine(AppContext.BaseDirectory, "Resources", "values", "Strings.xml");
			XElement value = File.Exists(path) ? XElement.Load(path).Elements("string").FirstOrDefault(e => (string)e.Attribute("name") == name) : null;
			if (value == null)
			{
				throw new NotFoundException("String resource " + name);
			}
			return value.Value;
		}

		/// <summary>
		/// Only a .png file counts here. Android also loads drawables from XML and from other image
		/// files.
		/// </summary>
		public Drawable GetDrawable(int resId)
		{
			GetFile(resId, "drawable", ".png");
			return new Drawable { Source = "@drawable/" + GetResourceEntryName(resId) };
		}

		public class NotFoundException : Exception
		{
			public NotFoundException(string message) : base(message)
			{
			}
		}
	}
}
