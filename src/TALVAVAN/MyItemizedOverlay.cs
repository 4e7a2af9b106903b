/*
 * Keeps the map's pins in a list and hands them to the ItemizedOverlay base, which draws each pin
 * with the one marker. Calling Populate after each add makes the base read Size and CreateItem
 * again.
 */
using System.Collections.Generic;
using Android.Content;
using Android.GoogleMaps;
using Android.Graphics.Drawables;

namespace TALVAVAN
{
	/// <summary>
	/// The map's pins, each drawn with the marker.
	/// </summary>
	public class MyItemizedOverlay : ItemizedOverlay
	{
		private List<OverlayItem> items = new List<OverlayItem>();

		public MyItemizedOverlay(Context context, Drawable marker) : base(marker)
		{
		}

		public void AddOverlayItem(OverlayItem item)
		{
			items.Add(item);
			Populate();
		}

		protected override Java.Lang.Object CreateItem(int i)
		{
			return items[i];
		}

		public override int Size()
		{
			return items.Count;
		}
	}
}
