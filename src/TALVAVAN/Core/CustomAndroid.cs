/*
 * Asks the ConnectivityManager whether an active network is connected, and shows an OK alert built
 * from the inetNoConnection strings when none is. A connected network does not prove that the
 * server can be reached.
 */
using Android.App;
using Android.Content;
using Android.Net;
using TALVAVAN.Core.Helpers;

namespace TALVAVAN.Core
{
	public static class CustomAndroid
	{
		public static bool hasActiveInternetConnection(Context context)
		{
			var connectivityManager = (ConnectivityManager)context.GetSystemService(Context.ConnectivityService);
			NetworkInfo activeNetwork = connectivityManager.ActiveNetworkInfo;
			return activeNetwork != null && activeNetwork.IsConnected;
		}

		/// <summary>
		/// Shows a warning when there is no connection.
		/// </summary>
		public static void ShowMessageIfNoConnection(Activity activity)
		{
			if (!hasActiveInternetConnection(activity))
			{
				DialogHelper.ShowOKAlert(activity, activity.Resources.GetString(Resource.String.inetNoConnection),
					activity.Resources.GetString(Resource.String.inetNoConnectionMsg));
			}
		}
	}
}
