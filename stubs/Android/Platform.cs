// Stand-in for the rest of Mono.Android that the app calls: Android.OS, Android.Net, Android.Util,
// Android.Media, Android.Locations, Android.Runtime, Android.Resource and Java.Lang.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using Android.App;
using Android.Content;

namespace Android
{
	public static class Resource
	{
		public static class Id
		{
			public const int tabcontent = 16908305;
			public const int tabhost = 16908306;
			public const int tabs = 16908307;
		}

		public static class Attribute
		{
			public const int StateSelected = 16842913;
		}
	}
}

namespace Android.OS
{
	public class Bundle : Java.Lang.Object
	{
		private Dictionary<string, object> values = new Dictionary<string, object>();

		internal void Put(string key, object value)
		{
			values[key] = value;
		}

		public ICollection<string> KeySet()
		{
			return values.Keys;
		}

		public Java.Lang.Object Get(string key)
		{
			object value;
			return values.TryGetValue(key, out value) ? new Java.Lang.Object(value) : null;
		}

		public string GetString(string key)
		{
			object value;
			return values.TryGetValue(key, out value) ? value as string : null;
		}
	}

	public static class Build
	{
		public static class VERSION
		{
			/// <summary>
			/// Fixed value in this stub; on Android it is the release of the device the app runs
			/// on.
			/// </summary>
			public const string Release = "4.4.2";
		}
	}
}

namespace Android.Net
{
	public class Uri : Java.Lang.Object
	{
		private string text;

		public static Uri Parse(string uriString)
		{
			return new Uri { text = uriString };
		}

		public override string ToString()
		{
			return text;
		}
	}

	public class NetworkInfo : Java.Lang.Object
	{
		public bool IsConnected { get; internal set; }
	}

	/// <summary>
	/// Follows the device's network switch.
	/// </summary>
	public class ConnectivityManager : Java.Lang.Object
	{
		public NetworkInfo ActiveNetworkInfo
		{
			get { return Host.NetworkConnected ? new NetworkInfo { IsConnected = true } : null; }
		}
	}
}

namespace Android.Util
{
	public enum ComplexUnitType
	{
		Px = 0,
		Dip = 1
	}

	public enum LogPriority
	{
		Info = 4,
		Error = 6
	}

	public class DisplayMetrics
	{
		/// <summary>
		/// Stays 1 unless set, so dip and pixels come out equal here, while on Android it comes
		/// from the screen's density.
		/// </summary>
		public float Density { get; set; } = 1f;
	}

	public static class Log
	{
		/// <summary>
		/// Writes to the console and returns 0, where Android's log returns the number of bytes
		/// written.
		/// </summary>
		public static int WriteLine(LogPriority priority, string tag, string msg)
		{
			Console.WriteLine("{0}/{1}: {2}", priority, tag, msg);
			return 0;
		}
	}
}

namespace Android.Media
{
	public enum RingtoneType
	{
		Notification = 2
	}

	public static class RingtoneManager
	{
		public static Android.Net.Uri GetDefaultUri(RingtoneType type)
		{
			return Android.Net.Uri.Parse("content://settings/system/" + type.ToString().ToLowerInvariant() + "_sound");
		}
	}
}

namespace Android.Locations
{
	public class Address : Java.Lang.Object
	{
		public double Latitude { get; set; }
		public double Longitude { get; set; }
	}

	/// <summary>
	/// Finds an address in places.tsv (address, latitude, longitude), matching the whole address
	/// without regard to case.
	/// </summary>
	public class Geocoder : Java.Lang.Object
	{
		public Geocoder(Context context)
		{
		}

		public IList<Address> GetFromLocationName(string locationName, int maxResults)
		{
			return File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "places.tsv"))
				.Select(line => line.Split('\t'))
				.Where(f => f.Length == 3 && string.Equals(f[0], locationName, StringComparison.OrdinalIgnoreCase))
				.Take(maxResults)
				.Select(f => new Address { Latitude = double.Parse(f[1], CultureInfo.InvariantCulture), Longitude = double.Parse(f[2], CultureInfo.InvariantCulture) })
				.ToList();
		}
	}
}

namespace Android.Runtime
{
	public static class ResourceIdManager
	{
		public static void UpdateIdValues()
		{
		}
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class RegisterAttribute : Attribute
	{
		public RegisterAttribute(string name)
		{
			Name = name;
		}

		public string Name { get; private set; }
	}
}

namespace Java.Lang
{
	public class Object : IDisposable
	{
		private object value;

		public Object()
		{
		}

		internal Object(object value)
		{
			this.value = value;
		}

		public static implicit operator Object(int value)
		{
			return new Object(value);
		}

		/// <summary>
		/// Empty here, while Mono.Android's Dispose releases the Java object behind this one.
		/// </summary>
		public void Dispose()
		{
		}

		public override string ToString()
		{
			return value != null ? value.ToString() : base.ToString();
		}
	}

	public class Class : Object
	{
		public Type Type { get; private set; }

		/// <summary>
		/// Finds the loaded class registered under the given Java name.
		/// </summary>
		public static Class ForName(string className)
		{
			Type type = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => a.GetTypes())
				.FirstOrDefault(t => t.GetCustomAttribute<Android.Runtime.RegisterAttribute>()?.Name == className);
			if (type == null)
			{
				throw new ClassNotFoundException(className);
			}
			return new Class { Type = type };
		}
	}

	public class ClassNotFoundException : Exception
	{
		public ClassNotFoundException(string message) : base(message)
		{
		}
	}

	public class IllegalArgumentException : Exception
	{
		public IllegalArgumentException(string message) : base(message)
		{
		}
	}
}
