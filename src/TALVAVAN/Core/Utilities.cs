using Android.App;

namespace TALVAVAN.Core
{
	public static class Utilities
	{
		/// <summary>
		/// Puts http:// in front of a url that names no scheme.
		/// </summary>
		public static string GetUrlToOpen(string url)
		{
			url = url.Trim();
			return url.Contains("://") ? url : "http://" + url;
		}

		/// <summary>
		/// Asks whether to leave: Yes finishes the activity, No keeps it. True once the question
		/// is shown.
		/// </summary>
		public static bool Confirm(Activity activity)
		{
			new AlertDialog.Builder(activity)
				.SetTitle(Resource.String.ConfirmCaption)
				.SetMessage(Resource.String.ConfirmExit)
				.SetPositiveButton(Resource.String.ConfirmYes, delegate { activity.Finish(); })
				.SetNegativeButton(Resource.String.ConfirmNo, delegate { })
				.Show();
			return true;
		}
	}
}
