/*
 * Shows the company location on a map. It reads the first company record, geocodes its address and
 * places one pin overlay there at zoom 18, using fixed coordinates when the geocoder finds
 * nothing. The address is geocoded again on start and on resume. The resume result replaces the
 * stored address and the map is redrawn, but the pin keeps its first position.
 */
using System.Collections.Generic;
using System.Linq;

using Android.App;
using Android.Content;
using Android.GoogleMaps;
using Android.OS;
using Android.Locations;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Content.PM;
using TALVAVAN.Core;
using TALVAVAN.Core.Database;
using TALVAVAN.Globals;

namespace TALVAVAN
{
    [Activity(Label = "")]
    public class GoogleMapsActivity : MapActivity
    {
        Geocoder geo;
        IList<Address> lstAddress;
        Address addr;

        MapView mapView;
        Drawable marker;
        GeoPoint point;
        MyItemizedOverlay myItemizedOverlay;
        MapController mapController;

        CompanyInfo info;

        protected override bool IsRouteDisplayed
        {
            get { return false; }
        }
        
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.GoogleMaps);

            mapView = FindViewById<MapView>(Resource.Id.mapview);
            mapView.SetBuiltInZoomControls(true);
  
            mapView.Satellite = false;
            mapView.Enabled = true;
            mapView.Clickable = true;

            marker = Resources.GetDrawable(Resource.Drawable.pin);
            // Fixes the pin's drawn size at 50 by 50 pixels.
            marker.Bounds = new Rect(0, 0, 50, 50);			
            
            myItemizedOverlay = new MyItemizedOverlay(this, marker);

            // With no rows a new CompanyInfo is used, and the map is set up only when Id is above
            // 0.
            info = DatabaseHelper.SelectCompanyInfo(Constant.SQL_SELECT_COMPANYINFO).FirstOrDefault() ?? new CompanyInfo();

            if (info.Id > 0)
            {
                Title = info.Name + " " + info.Address;

                // Fallback coordinates, used when geocoding finds no match.
                double longitude = 4.6270794;
                double latitude =  51.8617226;

                addr = GetLocation();

                if (addr != null)
                {
                    longitude = addr.Longitude;
                    latitude = addr.Latitude;
                }

                // GeoPoint takes microdegrees: latitude 51.8617226 becomes (int)(51.8617226 * 1E6)
                // = 51861722.
                point = new GeoPoint ((int)(latitude * 1E6), (int)(longitude * 1E6));
                myItemizedOverlay.AddOverlayItem (new OverlayItem (point,  info.Name, info.Address));
                // voeg overlay toe aan MapView
                mapView.Overlays.Add(myItemizedOverlay);

                // herteken het mapView
                mapView.PostInvalidate();

                mapController = mapView.Controller;

                // bestemming en zoom levels instellen
                mapController.SetZoom (18);
                // AnimateTo pans the map center to the pin.
                mapController.AnimateTo (point);
            }
		}
		
		protected override void OnStart()
		{
			base.OnStart();
			
			GetLocation();   
		}


        private Address GetLocation()		
        {
            Address addr = null;

            geo = new Geocoder(this);

            // Asks for at most 2 matches and keeps the first. info must already be set; OnCreate
            // assigns it before OnStart and OnResume call here.
            lstAddress = geo.GetFromLocationName(string.Format("{0}", info.Address), 2);

            if (lstAddress.Count > 0)
                addr = lstAddress.First();

            return addr;
		}
		
		
		private void ShowLocation()
		{		
			mapView.PostInvalidate();
		}
		
		protected override void OnResume()
		{
			base.OnResume ();	
			
			addr = GetLocation();
			ShowLocation();	
		}
		
		protected override void OnPause()
		{
			base.OnPause ();
		}
		
    }
}
