using Android.App;
using Android.Content;
using Android.Net;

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
				new AlertDialog.Builder(activity)
					.SetTitle(Resource.String.inetNoConnection)
					.SetMessage(Resource.String.inetNoConnectionMsg)
					.SetNeutralButton(Resource.String.ConfirmOk, delegate { })
					.Show();
			}
		}
	}
}
