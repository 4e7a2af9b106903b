using System;
using System.Linq;
using Android.Graphics;
using TALVAVAN.Core.Database;
using TALVAVAN.Globals;

namespace TALVAVAN.Core
{
	/// <summary>
	/// The app's shared values: its id at the maker's server, its name and tab names, and the
	/// company's colours.
	/// </summary>
	public static class App
	{
		public const int AppId = 241;
		public const string PackageName = "nl.talvavan.app";

		public static string AppName = string.Empty;
		public static string Tab1 = string.Empty;
		public static string Tab2 = string.Empty;
		public static string Tab3 = string.Empty;
		public static int startTab;

		public static Color CustomBackGroundColor()
		{
			CompanyInfo info = DatabaseHelper.SelectCompanyInfo(Constant.SQL_SELECT_COMPANYINFO).FirstOrDefault();
			return info == null || string.IsNullOrEmpty(info.ColorBG) ? Color.White : Color.ParseColor(info.ColorBG);
		}

		public static Color CustomTextColor()
		{
			CompanyInfo info = DatabaseHelper.SelectCompanyInfo(Constant.SQL_SELECT_COMPANYINFO).FirstOrDefault();
			return info == null || string.IsNullOrEmpty(info.ColorText) ? Color.Black : Color.ParseColor(info.ColorText);
		}

		/// <summary>
		/// The local date of a time in unix seconds, as dd-MM-yyyy; empty for 0.
		/// </summary>
		public static string ConvertIntToDate(long seconds)
		{
			return seconds == 0 ? string.Empty : DateTimeOffset.FromUnixTimeSeconds(seconds).LocalDateTime.ToString("dd-MM-yyyy");
		}

		/// <summary>
		/// The local time of day of a time in unix seconds, as HH:mm; empty for 0.
		/// </summary>
		public static string ConvertIntToTime(long seconds)
		{
			return seconds == 0 ? string.Empty : DateTimeOffset.FromUnixTimeSeconds(seconds).LocalDateTime.ToString("HH:mm");
		}
	}
}
