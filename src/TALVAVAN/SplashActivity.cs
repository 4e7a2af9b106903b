using Android.App;
using Android.Content.PM;
using Android.OS;
using TALVAVAN.Core.Database;
using TALVAVAN.Core.Helpers;
using TALVAVAN.Globals;
using MonoDroid.UrlImageStore;
using Android.Graphics.Drawables;
using System.Collections.Generic;
using System.Linq;
using System;

namespace TALVAVAN
{
    /// <summary>
    /// NoHistory drops this screen from the back stack once MainActivity starts, so Back never
    /// returns to it.
    /// </summary>
    [Activity(Label = "@string/app_name", Icon = "@drawable/icon", MainLauncher = true, NoHistory = true, Theme = "@style/Theme.SplashPortrait")]
    public class SplashActivity : Activity
    {
        private bool bOkToContinue;
        private const int OK = 0,
                    NOT_PAID = 1,
                    NO_INTERNET = 2;
        private List<CompanyInfo> listCompanyInfo;
        private CompanyInfo compInfo;
        protected override void OnCreate(Bundle bundle)
        {            
            base.OnCreate(bundle);
            string strMessage = string.Empty;
            int intResult = 0;            

            try
			{
                intResult = Init();
                switch (intResult)
                {
                    case 1:
                        strMessage = this.Resources.GetString(Resource.String.noLicense);
                        break;
                    case 2:
                        strMessage = this.Resources.GetString(Resource.String.noInternet);
                        break;
                    case 0:
                        bOkToContinue = true;
                        break;
                    default:
                        break;
                }
            }
            catch (Exception ex) { strMessage = ex.Message; }
            finally
            {
                if (bOkToContinue)
                {
                    //Continue...
                    StartActivity(typeof(MainActivity));
                }
                else
                {
                    Android.App.AlertDialog.Builder dialog = new Android.App.AlertDialog.Builder(this);
                    // The licence case gets the licence caption as its title, and every other
                    // case gets the info caption.
                    if (intResult == NOT_PAID)
                    {
                        dialog.SetTitle(Resource.String.licenseCaption);
                    }
                    else
                    {
                        dialog.SetTitle(Resource.String.optionsInfo);
                    }
                    dialog.SetMessage(strMessage);
                    dialog.SetNeutralButton(Resource.String.ConfirmOk, delegate
                    {
                        Finish();
                    });
                    dialog.Show();
                    FinishActivity(1);
                }
            }
        }

        public override void OnAttachedToWindow()
        {           
            base.OnAttachedToWindow();            
        }        

        private int Init()
        {            
            return DoInit();
        }        
        
        private void DeleteCachedPictures()
        {
            // Clears the logo and background cache that MainActivity fills, so a changed picture
            // is downloaded again. The result is overwritten after the reload in DoInit.
            listCompanyInfo = DatabaseHelper.SelectCompanyInfo(Constant.SQL_SELECT_COMPANYINFO);
            new UrlImageStore<string>(100, "LogoPics", null, (img, id) => img, 4).DeleteCachedFiles();
        }

        private int DoInit()
        {
            int intResult = 0;
            // The layout is set here rather than in OnCreate, so the splash view only exists if
            // Init runs.
            SetContentView(Resource.Layout.SplashLandscape);
            DatabaseHelper.InitDB();            
            if (Core.CustomAndroid.hasActiveInternetConnection(this))
            {
                DeleteCachedPictures();
            }
            // Connectivity is checked again here; the reload replaces the stored company only
            // when the download succeeds, so a dropped connection keeps the last one.
            if (Core.CustomAndroid.hasActiveInternetConnection(this))
            {
                XMLHelper xmlHelper = new XMLHelper();

                xmlHelper.InsertCompanyInfoXMLIntoDB();
                xmlHelper.InsertTabXMLIntoDB();                
            }

            listCompanyInfo = DatabaseHelper.SelectCompanyInfo(Constant.SQL_SELECT_COMPANYINFO);

            if (listCompanyInfo.Count > 0)
            {
                // Only the first CompanyInfo row supplies the app name when the table holds more
                // than one.
                Core.App.AppName = listCompanyInfo.First().Name;
                intResult = OK;
            }
            else
            {
                // An empty CompanyInfo table is the only way this method reports a problem, so a
                // failed or skipped download with no company stored shows the no-internet message,
                // never the licence one.
                intResult = NO_INTERNET;
            }

            return (intResult);                        
        }        
               
    }
}
