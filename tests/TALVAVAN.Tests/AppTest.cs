using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using Android.App;
using Android.Views;
using Android.Widget;
using Backend;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TALVAVAN.Tests
{
	/// <summary>
	/// Each test starts with an empty phone (HOME in a temporary folder) and a fresh copy of the
	/// sample data, served by the backend replacement in this process.
	/// </summary>
	public abstract class AppTest
	{
		protected static readonly string Home = Path.Combine(Path.GetTempPath(), "talvavan-tests-" + Environment.ProcessId);
		protected static readonly string Data = Path.Combine(Home, "server");
		protected static readonly string Personal = Path.Combine(Home, "Documents");
		protected static readonly Server Backend;

		static AppTest()
		{
			Environment.SetEnvironmentVariable("HOME", Home);
			Directory.CreateDirectory(Data);
			Backend = new Server(Data);
			Backend.Start(0);
			WebRequest.DefaultWebProxy = new WebProxy("127.0.0.1", Backend.Port);
			ServicePointManager.ServerCertificateValidationCallback = (sender, certificate, chain, errors) => true;
		}

		protected AppTest()
		{
			lock (Host.UiLock)
			{
				Host.Reset();
			}
			// A download of the last test may still be writing its file.
			for (int i = 0; Directory.Exists(Personal); i++)
			{
				try
				{
					Directory.Delete(Personal, true);
				}
				catch (IOException) when (i < 20)
				{
					Thread.Sleep(50);
				}
			}
			Directory.CreateDirectory(Personal);
			string sample = Path.Combine(AppContext.BaseDirectory, "data");
			foreach (string file in Directory.GetFiles(sample, "*", SearchOption.AllDirectories))
			{
				string target = Path.Combine(Data, Path.GetRelativePath(sample, file));
				Directory.CreateDirectory(Path.GetDirectoryName(target));
				File.Copy(file, target, true);
			}
		}

		/// <summary>
		/// Starts the app on the UI thread's lock, as the device does.
		/// </summary>
		protected static Activity Launch()
		{
			lock (Host.UiLock)
			{
				return Host.Launch(typeof(SplashActivity).Assembly);
			}
		}

		protected static TabHost SelectTab(int tab)
		{
			lock (Host.UiLock)
			{
				TabHost tabs = ((TabActivity)Host.Top).TabHost;
				tabs.CurrentTab = tab;
				return tabs;
			}
		}

		/// <summary>
		/// Changes the server's data: replaces the first occurrence of a text in a data file.
		/// </summary>
		protected static void Edit(string file, string text, string replacement)
		{
			string path = Path.Combine(Data, file);
			string json = File.ReadAllText(path);
			Assert.Contains(text, json);
			int at = json.IndexOf(text);
			File.WriteAllText(path, json.Substring(0, at) + replacement + json.Substring(at + text.Length));
		}

		protected static T Find<T>(string idName) where T : View
		{
			lock (Host.UiLock)
			{
				return (T)Host.Find(idName);
			}
		}

		/// <summary>
		/// Waits for what background work shows, looking under the UI lock as the screen does.
		/// </summary>
		protected static void WaitFor(Func<bool> condition)
		{
			Func<bool> holds = () =>
			{
				lock (Host.UiLock)
				{
					return condition();
				}
			};
			for (int i = 0; i < 200 && !holds(); i++)
			{
				Thread.Sleep(50);
			}
			Assert.True(holds());
		}
	}
}
