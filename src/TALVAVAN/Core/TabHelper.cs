/*
 * Builds a tab button: a vertical LinearLayout holding one centered TextView whose background
 * switches between two gradient drawables depending on whether the view is selected. The
 * constructor picks a shape and color pairs from numeric shape and gradient-type codes, builds
 * both drawables, and hands them to GetStateListDrawable. GradientHelper is a GradientDrawable
 * subclass that keeps its orientation and colors and returns itself as the drawable.
 */
using System;

using Android.Content;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using Android.Graphics.Drawables;
using TALVAVAN.Core;

namespace TALVAVAN.Core
{
	public class TabHelper : LinearLayout
	{
		TextView tv;
        public TabHelper( Context c, int drawable, int drawableselec, string label, Color _color, 
            Color _colorButtonInactive, int _buttonShape, int _buttonGradientType) 
            : base (c)
		{
            // These defaults apply to any code the switches do not handle: a rectangle with radius
            // 10, and the same colors as gradient type 2.
            ShapeType _shapeType = ShapeType.Rectangle;
            float CornerRadius = 10;
            Color colorState1 = Color.White;
            Color colorState2 = _color;
            Color colorStateText1 = Color.Black;
            Color colorStateText2 = _colorButtonInactive;


            GradientType _gradientDirection = GradientType.LinearGradient;


            // Shape code 0 gives an oval, 1 a rectangle with corner radius 10, and 2 a rectangle
            // with square corners.
            switch (_buttonShape)
            {
                case 0: // Circle
                    _shapeType = ShapeType.Oval;
                    break;
                case 1: // Rounded
                    _shapeType = ShapeType.Rectangle;
                    CornerRadius = 10;
                    break;
                case 2: // Rectangle
                    _shapeType = ShapeType.Rectangle;
                    CornerRadius = 0;
                    break;
            }

            // Types 0 to 2 are linear, with 1 and 2 in opposite color order, and 3 uses type 1's
            // colors as a radial gradient; type 0 fills solid because both stops are the same
            // color.
            switch (_buttonGradientType)
            {
                case 0: // Normal
                    colorState1 = _color;
                    colorState2 = _color;
                    colorStateText1 = _colorButtonInactive;
                    colorStateText2 = _colorButtonInactive;

                    _gradientDirection = GradientType.LinearGradient;

                    break;
                case 1:
                    colorState1 = _color;
                    colorState2 = Color.White;
                    colorStateText1 = _colorButtonInactive;
                    colorStateText2 = Color.Black;

                    _gradientDirection = GradientType.LinearGradient;

                    break;
                case 2:
                    colorState1 = Color.White;
                    colorState2 = _color;
                    colorStateText1 = Color.Black;
                    colorStateText2 = _colorButtonInactive;

                    _gradientDirection = GradientType.LinearGradient;

                    break;
                case 3: // Radial
                    colorState1 = _color;
                    colorState2 = Color.White;
                    colorStateText1 = _colorButtonInactive;
                    colorStateText2 = Color.Black;

                    _gradientDirection = GradientType.RadialGradient;
                    break;

            }


            // GradientDrawable takes colors as an int array of ARGB values, so each Color is cast
            // to int.
            int[] colors = new int[2] { (int)colorState1, (int)colorState2 };
            int[] colorsText = new int[2] { (int)colorStateText1, (int)colorStateText2 };

            // initilize the textview
        	tv = new TextView(c);
        	tv.Text = label;
            tv.Gravity = GravityFlags.Center;
			// This plain background is replaced by the state drawable set further down.
			tv.SetBackgroundColor (Android.Graphics.Color.WhiteSmoke);
            tv.SetTextSize(Android.Util.ComplexUnitType.Dip,14);

            // set the layout parameters with width and height
        	var param = new LinearLayout.LayoutParams(
                LayoutParams.MatchParent, LayoutParams.WrapContent) { Weight = 1 };
            tv.LayoutParameters = param;
            // set the orientation
            Orientation = Android.Widget.Orientation.Vertical;

            // g1 is the selected-state background, filled bottom to top from colors; g2 is the
            // normal-state background, filled top to bottom from colorsText. Both are 25 pixels
            // wide and 72 dp high, converted to pixels.
            var g1 = new GradientDrawable(GradientDrawable.Orientation.BottomTop, colors);
            g1.SetShape(_shapeType);
            g1.SetCornerRadius(CornerRadius);
            g1.SetSize(25, ConvertDptoPixels(72));
            g1.SetStroke(1, Color.Beige,1,1);
            g1.SetGradientType(_gradientDirection);
            g1.SetGradientRadius(90);
            
            var g2 = new GradientDrawable(GradientDrawable.Orientation.TopBottom, colorsText);
            g2.SetShape(_shapeType);
            g2.SetCornerRadius(CornerRadius);
            g2.SetSize(25, ConvertDptoPixels(72));
            g2.SetStroke(2, Color.Beige,1,1);
            g2.SetGradientType(_gradientDirection);
            g2.SetGradientRadius(45);

            //// set tab backgrounddrawble for each 
            tv.SetBackgroundDrawable(GetStateListDrawable(g1, g2));

            AddView (tv);

		}

        /// <summary>
        /// Rounds dp to the nearest pixel using the display density: 72 dp at density 1.33 gives
        /// 95.76 plus 0.5, truncated to 96.
        /// </summary>
        private int ConvertDptoPixels(int dpValue)
        {
                                                             
            var scale = this.Resources.DisplayMetrics;

             return (int)(dpValue * scale.Density + 0.5f);
        }

        private Drawable GetStateListDrawable(Drawable _drawStateSelected, Drawable _drawStateNormal)
        {
            StateListDrawable states = new StateListDrawable();

            // StateListDrawable uses the first state set that matches, and a negated attribute
            // matches when that state is absent, so a selected view shows the first drawable and
            // every other view the second.
            int state_selected = Android.Resource.Attribute.StateSelected;
            states.AddState(new int[] { state_selected }, _drawStateSelected );
            states.AddState(new int[] { -state_selected }, _drawStateNormal);

            return states;
       
        }
  }

	internal class GradientHelper : GradientDrawable
	{
		private int[] col;
		private GradientDrawable.Orientation ori;
		public GradientHelper (GradientDrawable.Orientation orientation,  int[] color)
			: base (orientation, color)
		{
			this.col = color;
			this.ori = orientation;
		}



		/// <summary>
		/// Returns this same instance rather than a new drawable.
		/// </summary>
		public GradientDrawable getDrawable()
		{
			return this;
		}
	}
}
