// Stand-in for Mono.Android's Android.Graphics and Android.Graphics.Drawables: colours and the
// drawables the app builds, each able to say what it shows.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace Android.Graphics
{
	public struct Color
	{
		private int argb;

		public Color(int argb)
		{
			this.argb = argb;
		}

		public static readonly Color White = new Color(unchecked((int)0xFFFFFFFF));
		public static readonly Color Black = new Color(unchecked((int)0xFF000000));
		public static readonly Color Beige = new Color(unchecked((int)0xFFF5F5DC));
		public static readonly Color WhiteSmoke = new Color(unchecked((int)0xFFF5F5F5));

		/// <summary>
		/// Reads #RRGGBB or #AARRGGBB; anything else throws, as on a phone.
		/// </summary>
		public static Color ParseColor(string colorString)
		{
			uint value;
			if (colorString == null || !colorString.StartsWith("#") || (colorString.Length != 7 && colorString.Length != 9)
				|| !uint.TryParse(colorString.Substring(1), NumberStyles.HexNumber, null, out value))
			{
				throw new Java.Lang.IllegalArgumentException("Unknown color");
			}
			return new Color(unchecked((int)(colorString.Length == 7 ? value | 0xFF000000 : value)));
		}

		public static implicit operator int(Color color)
		{
			return color.argb;
		}

		public override string ToString()
		{
			return "#" + argb.ToString("X8");
		}
	}

	public class Rect
	{
		public Rect(int left, int top, int right, int bottom)
		{
			Left = left;
			Top = top;
			Right = right;
			Bottom = bottom;
		}

		public int Left { get; set; }
		public int Top { get; set; }
		public int Right { get; set; }
		public int Bottom { get; set; }
	}
}

namespace Android.Graphics.Drawables
{
	public enum ShapeType
	{
		Rectangle = 0,
		Oval = 1
	}

	public enum GradientType
	{
		LinearGradient = 0,
		RadialGradient = 1
	}

	public class Drawable : Java.Lang.Object
	{
		/// <summary>
		/// Where the image came from: a resource name or a file path.
		/// </summary>
		public string Source { get; set; }
		public Rect Bounds { get; set; }

		/// <summary>
		/// A drawable of the image file, or null when there is no such file.
		/// </summary>
		public static Drawable CreateFromPath(string pathName)
		{
			return File.Exists(pathName) ? new Drawable { Source = pathName } : null;
		}

		public override string ToString()
		{
			return Source;
		}
	}

	public class GradientDrawable : Drawable
	{
		public enum Orientation
		{
			TopBottom = 0,
			BottomTop = 4
		}

		public GradientDrawable()
		{
		}

		public GradientDrawable(Orientation orientation, int[] colors)
		{
			GradientOrientation = orientation;
			Colors = colors;
		}

		public Orientation GradientOrientation { get; private set; }
		public int[] Colors { get; private set; }
		public ShapeType Shape { get; private set; }
		public float CornerRadius { get; private set; }
		public GradientType GradientType { get; private set; }
		public float GradientRadius { get; private set; }

		public void SetShape(ShapeType shape)
		{
			Shape = shape;
		}

		public void SetCornerRadius(float radius)
		{
			CornerRadius = radius;
		}

		public void SetSize(int width, int height)
		{
		}

		public void SetStroke(int width, Color color, float dashWidth, float dashGap)
		{
		}

		public void SetGradientType(GradientType gradient)
		{
			GradientType = gradient;
		}

		public void SetGradientRadius(float gradientRadius)
		{
			GradientRadius = gradientRadius;
		}

		public override string ToString()
		{
			return string.Format("{0} r{1} {2} {3}", Shape, CornerRadius, GradientType,
				string.Join("-", (Colors ?? new int[0]).Select(c => new Color(c).ToString())));
		}
	}

	public class StateListDrawable : Drawable
	{
		public readonly List<KeyValuePair<int[], Drawable>> States = new List<KeyValuePair<int[], Drawable>>();

		public void AddState(int[] stateSet, Drawable drawable)
		{
			States.Add(new KeyValuePair<int[], Drawable>(stateSet, drawable));
		}

		/// <summary>
		/// The first drawable whose states all hold: a negative state must be absent.
		/// </summary>
		public Drawable For(params int[] state)
		{
			return States.FirstOrDefault(s => s.Key.All(k => k < 0 ? !state.Contains(-k) : state.Contains(k))).Value;
		}
	}
}
