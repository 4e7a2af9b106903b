/*
 * Shows a gallery screen that launches an external Java gallery activity, passing the Facebook
 * code from the first stored CompanyInfo row. The gallery opens at once when the screen is
 * created, and the button opens it again with the same code. Back presses first go through a
 * confirmation helper.
 */
using System;

using Android.App;
using Android.OS;
using Android.Widget;
using Android.Views;
using Android.Runtime;
using Android.Graphics.Drawables;
using Android.Graphics;
using TALVAVAN.Core;
using TALVAVAN.Core.Helpers;
using System.Collections.Generic;
using TALVAVAN.Core.Database;
using Android.Content;
using System.Linq;
using Android.Content.PM;
using TALVAVAN.Globals;

namespace TALVAVAN
{
	[Activity (Label = "", Theme = "@style/Theme.Style1")]			
	public class GalleryActivity : Activity
	{
        TextView tvLoading;
        LinearLayout llBackground;
        Button btnOpen;

        List<CompanyInfo> currentRecord;


        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.Gallery);



			currentRecord = DatabaseHelper.SelectCompanyInfo (Constant.SQL_SELECT_COMPANYINFO);

            llBackground = FindViewById<LinearLayout>(Resource.Id.llBackground);
            tvLoading = FindViewById<TextView>(Resource.Id.tvLoading);

            // First() throws when the CompanyInfo list is empty, so company info must be stored
            // before this screen opens.
            string FbCode = currentRecord.First().FacebookCode;

            openFacebookGallery(FbCode);

            btnOpen = FindViewById<Button>(Resource.Id.btnOpen);
            btnOpen.Click += delegate
            {
                openFacebookGallery(FbCode);

            };

        }

        public override bool OnKeyDown(Keycode keyCode, KeyEvent e)
        {
            if (keyCode == Keycode.Back)
            {
                // When Core.Utilities.Confirm returns true, the key is reported as not handled and
                // base handling is skipped; otherwise the default Back behavior runs.
                if (Core.Utilities.Confirm(this))
                {
                    return false;
                }
            }

            return base.OnKeyDown(keyCode, e);
        }
        private void openFacebookGallery(string id)
        {
			try {
				tvLoading.Text = Resources.GetString (Resource.String.GalleryPleaseWait);

				// The target activity is looked up by class name at run time; if the lookup or
				// launch fails, the error is logged under the tag Gallery and nothing starts.
				Java.Lang.Class cls = Java.Lang.Class.ForName ("com.nextwebart.andgallery.GalleryActivity");

				using (var intent = new Intent (this, cls)) {
					// Extras passed to the gallery: hasParameters true, isWP false, and the
					// Facebook id.
					intent.PutExtra ("hasParameters", true);
					intent.PutExtra ("isWP", false);
					intent.PutExtra ("fbId", id);
					StartActivity (intent);
				}
			} catch (Exception ex) {
				Android.Util.Log.WriteLine (Android.Util.LogPriority.Error, "Gallery", ex.Message);
			}

			finally
			{
				// Clears the wait text as soon as StartActivity returns or fails.
				tvLoading.Text = string.Empty;
			}

        }

        private Drawable LoadImageFromWeb(string url)
        {
            System.Uri uri = new System.Uri(url);
            
            try
            {
                return null;
            }
            catch (System.Exception)
            {
                return null;
            }
        }

    }


}
