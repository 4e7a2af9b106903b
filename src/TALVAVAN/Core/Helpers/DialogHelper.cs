/*
 * Builds and shows a non-cancelable alert with a single Ok button.
 */
using Android.Graphics.Drawables;
using System.IO;
using Android.Util;
using Android.App;
using Android.Widget;
using Android.Content;
using Android.Graphics;
using TALVAVAN.Core.Database;
using Newtonsoft.Json;
using TALVAVAN.Core;
using Android.Content.PM;
using Android;
using TALVAVAN;

namespace TALVAVAN.Core.Helpers
{
	public class DialogHelper : Activity
	{
		public static bool ShowOKAlert(Activity _context, string title, string message)
		{
			bool result = true;
			
			AlertDialog.Builder builder = new AlertDialog.Builder(_context);
            builder.SetMessage(message);
            builder.SetTitle(title);
            builder.SetCancelable(false);
            builder.SetPositiveButton("Ok", (sender, args) => { result = false; });
			
			AlertDialog alert = builder.Create();
            alert.Show();
			
			// Show returns without waiting for the user, so this returns the initial true; the Ok
			// handler sets result later, and the caller never sees that change.
			return result;
		}
	}
}
