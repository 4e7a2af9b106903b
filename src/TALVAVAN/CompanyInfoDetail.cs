/*
 * Shows the stored company address with a button that opens the map screen. When the first company
 * record has a non-empty image value, it also creates a cached image store. The activity is
 * registered with the store through the image-updated callback interface.
 */
using System.Collections.Generic;

using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using Android.OS;
using Android.Graphics.Drawables;
using Android.Graphics;
using System.Linq;
using MonoDroid.UrlImageStore;
using Android.Content.PM;
using TALVAVAN.Core.Helpers;
using TALVAVAN.Core;
using TALVAVAN.Core.Database;
using TALVAVAN.Globals;
using System.Net.NetworkInformation;


namespace TALVAVAN
{
	[Activity (Label = "Company Info")]			
	public class CompanyInfoDetail : Activity , IUrlImageUpdated<string>
	{
		private UrlImageStore<string> urlImageStore;

		/// <summary>
		/// Identity transform, so downloaded images are kept unchanged.
		/// </summary>
		private static UrlImageStore<string>.ProcessImageDelegate processImage = (img,str) => img;
		protected override void OnCreate (Bundle bundle)
		{
			base.OnCreate (bundle);

			SetContentView (Resource.Layout.CompanyInfoDetail);

			Button btn = FindViewById<Button>(Resource.Id.CIButton);
			btn.Click += delegate { StartActivity(typeof(GoogleMapsActivity)); };
			TextView _companyInfoAddress = FindViewById<TextView>(Resource.Id.CIAddress);
			View myView = FindViewById(Resource.Id.layoutCompanyInfo);
			myView.SetBackgroundColor(App.CustomBackGroundColor());

			// Only the first row is used. With no rows the address view keeps its layout text and
			// no image store is created.
			List<CompanyInfo> lstCompanyInfo = DatabaseHelper.SelectCompanyInfo (Constant.SQL_SELECT_COMPANYINFO);
			if (lstCompanyInfo.Count > 0) 
				_companyInfoAddress.Text = lstCompanyInfo.First().Address;

			if (lstCompanyInfo.Count > 0 && lstCompanyInfo.First().Image != string.Empty)
			{
				Drawable defaultDrawable = Resources.GetDrawable (Resource.Drawable.Icon);

				// The app icon drawable is the store's default image.
				this.urlImageStore = new UrlImageStore<string>(100,  "CompanyInfoPics", defaultDrawable, processImage, 4);
			}
		}

		public void UrlImageUpdated (string id)
		{
			RunOnUiThread (() => {
			});
		}
	}
}
