// Stand-in for Mono.Android's Android.Views and Android.Widget: the views that the app's layouts
// name, inflated from its Resources/layout/*.axml.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;

namespace Android.Views
{
	public enum ViewStates
	{
		Visible = 0,
		Invisible = 4,
		Gone = 8
	}

	public enum Keycode
	{
		Back = 4
	}

	public class KeyEvent : Java.Lang.Object
	{
	}

	[Flags]
	public enum GravityFlags
	{
		Center = 17
	}

	public class View : Java.Lang.Object
	{
		protected readonly List<View> children = new List<View>();

		public View(Context context)
		{
			Context = context;
		}

		public Context Context { get; private set; }
		public int Id { get; set; }
		public Java.Lang.Object Tag { get; set; }
		public ViewStates Visibility { get; set; }
		public int Left { get; set; }
		public bool Enabled { get; set; } = true;
		public bool Clickable { get; set; }
		public ViewGroup.LayoutParams LayoutParameters { get; set; }
		public Drawable Background { get; private set; }
		public Color? BackgroundColor { get; private set; }

		public IEnumerable<View> Children
		{
			get { return children; }
		}

		public Android.Content.Res.Resources Resources
		{
			get { return Context.Resources; }
		}

		public event EventHandler Click;

		public bool PerformClick()
		{
			if (Click == null)
			{
				return false;
			}
			Click(this, EventArgs.Empty);
			return true;
		}

		public void SetBackgroundColor(Color color)
		{
			BackgroundColor = color;
			Background = null;
		}

		public void SetBackgroundDrawable(Drawable drawable)
		{
			Background = drawable;
			BackgroundColor = null;
		}

		public View FindViewById(int id)
		{
			if (Id == id)
			{
				return this;
			}
			return children.Select(c => c.FindViewById(id)).FirstOrDefault(v => v != null);
		}

		/// <summary>
		/// Empty, so nothing is drawn in this stub, while Android schedules the view to be redrawn.
		/// </summary>
		public void PostInvalidate()
		{
		}
	}

	public class ViewGroup : View
	{
		public ViewGroup(Context context) : base(context)
		{
		}

		public void AddView(View child)
		{
			children.Add(child);
		}

		public class LayoutParams
		{
			public const int MatchParent = -1;
			public const int WrapContent = -2;

			public LayoutParams(int width, int height)
			{
				Width = width;
				Height = height;
			}

			public int Width { get; set; }
			public int Height { get; set; }
		}
	}

	/// <summary>
	/// Builds the views of a layout file: the tag names the class, android:id and android:text
	/// are taken from the app's Resource ids and strings.
	/// </summary>
	public class LayoutInflater
	{
		private static readonly XNamespace android = "http://schemas.android.com/apk/res/android";
		private Context context;

		public LayoutInflater(Context context)
		{
			this.context = context;
		}

		public View Inflate(int resource, ViewGroup root)
		{
			View view = Build(XElement.Load(context.Resources.GetFile(resource, "layout", ".axml")));
			root?.AddView(view);
			// Returns the inflated view even when root is given, where Android's inflater adds the
			// new view to root and returns root itself.
			return view;
		}

		private View Build(XElement element)
		{
			string tag = element.Name.LocalName;
			Type type = tag == "com.google.android.maps.MapView" ? typeof(Android.GoogleMaps.MapView)
				: typeof(View).Assembly.GetType("Android.Widget." + tag) ?? typeof(View).Assembly.GetType("Android.Views." + tag);
			if (type == null)
			{
				throw new InvalidOperationException("Binary XML file: Error inflating class " + tag);
			}
			var view = (View)Activator.CreateInstance(type, context);
			string id = (string)element.Attribute(android + "id");
			if (id != null)
			{
				string name = id.Substring(id.IndexOf('/') + 1);
				Type ids = id.StartsWith("@android:") ? typeof(Android.Resource.Id) : context.Resources.IdClass;
				view.Id = (int)(ids?.GetField(name)?.GetValue(null) ?? throw new InvalidOperationException("No resource id " + id));
			}
			string text = (string)element.Attribute(android + "text");
			if (text != null && view is Android.Widget.TextView)
			{
				((Android.Widget.TextView)view).Text = text.StartsWith("@string/") ? context.Resources.GetString(text.Substring(8)) : text;
			}
			foreach (XElement child in element.Elements())
			{
				((ViewGroup)view).AddView(Build(child));
			}
			return view;
		}
	}
}

namespace Android.Widget
{
	using Android.Views;

	public enum Orientation
	{
		Horizontal = 0,
		Vertical = 1
	}

	public class TextView : View
	{
		public TextView(Context context) : base(context)
		{
		}

		public enum BufferType
		{
			Normal = 0
		}

		public string Text { get; set; }
		public Color? TextColor { get; private set; }
		public GravityFlags Gravity { get; set; }
		public float TextSize { get; private set; }

		public void SetText(string text, BufferType type)
		{
			Text = text;
		}

		public void SetTextColor(Color color)
		{
			TextColor = color;
		}

		public void SetTextSize(Android.Util.ComplexUnitType unit, float size)
		{
			// The unit is ignored and the size kept as given, where Android converts it, so 10 dip
			// on a density-2 screen becomes 20 pixels.
			TextSize = size;
		}
	}

	public class Button : TextView
	{
		public Button(Context context) : base(context)
		{
		}
	}

	public class ImageView : View
	{
		public ImageView(Context context) : base(context)
		{
		}

		public Drawable Drawable { get; private set; }

		public void SetImageDrawable(Drawable drawable)
		{
			Drawable = drawable;
		}
	}

	public class LinearLayout : ViewGroup
	{
		public LinearLayout(Context context) : base(context)
		{
		}

		public Orientation Orientation { get; set; }

		public new class LayoutParams : ViewGroup.LayoutParams
		{
			public LayoutParams(int width, int height) : base(width, height)
			{
			}

			public float Weight { get; set; }
		}
	}

	public class FrameLayout : ViewGroup
	{
		public FrameLayout(Context context) : base(context)
		{
		}
	}

	public class TabWidget : LinearLayout
	{
		public TabWidget(Context context) : base(context)
		{
		}
	}

	/// <summary>
	/// Tabs whose content is an activity, started the first time its tab becomes current.
	/// </summary>
	public class TabHost : FrameLayout
	{
		private int current = -1;

		public TabHost(Context context) : base(context)
		{
		}

		public readonly List<TabSpec> Tabs = new List<TabSpec>();

		public TabSpec NewTabSpec(string tag)
		{
			return new TabSpec { Tag = tag };
		}

		public void AddTab(TabSpec spec)
		{
			Tabs.Add(spec);
			if (current < 0)
			{
				CurrentTab = 0;
			}
		}

		public int CurrentTab
		{
			get { return current; }
			set
			{
				if (value < 0 || value >= Tabs.Count)
				{
					return;
				}
				current = value;
				TabSpec spec = Tabs[value];
				if (spec.Activity == null)
				{
					spec.Activity = Host.Create(spec.Content.Component, spec.Content, (Activity)Context);
				}
			}
		}

		public Activity CurrentActivity
		{
			get { return current < 0 ? null : Tabs[current].Activity; }
		}

		public class TabSpec
		{
			public string Tag { get; internal set; }
			public View Indicator { get; private set; }
			public Intent Content { get; private set; }
			public Activity Activity { get; internal set; }

			public TabSpec SetIndicator(View view)
			{
				Indicator = view;
				return this;
			}

			public TabSpec SetContent(Intent intent)
			{
				Content = intent;
				return this;
			}
		}
	}

	public abstract class BaseAdapter : Java.Lang.Object
	{
		internal ListView Observer;

		public abstract int Count { get; }

		public abstract Java.Lang.Object GetItem(int position);

		public abstract long GetItemId(int position);

		public abstract View GetView(int position, View convertView, ViewGroup parent);

		public void NotifyDataSetChanged()
		{
			Observer?.Refresh();
		}
	}

	/// <summary>
	/// Shows one row per adapter item, each built by GetView with the row's earlier view.
	/// </summary>
	public class ListView : ViewGroup
	{
		private BaseAdapter adapter;

		public ListView(Context context) : base(context)
		{
		}

		public BaseAdapter Adapter
		{
			get { return adapter; }
			set
			{
				adapter = value;
				adapter.Observer = this;
				Refresh();
			}
		}

		internal void Refresh()
		{
			List<View> old = children.ToList();
			children.Clear();
			// Builds a view for every item at once, while Android's ListView builds only the rows
			// on screen and reuses rows that scroll off.
			for (int i = 0; i < adapter.Count; i++)
			{
				children.Add(adapter.GetView(i, i < old.Count ? old[i] : null, this));
			}
		}
	}

	public enum ToastLength
	{
		Short = 0,
		Long = 1
	}

	public class Toast
	{
		private string text;

		public static Toast MakeText(Context context, string text, ToastLength duration)
		{
			return new Toast { text = text };
		}

		public void Show()
		{
			// Adds the text to Host.Events instead of showing it on screen, and the duration
			// passed to MakeText is dropped.
			Host.Events.Add("toast: " + text);
		}
	}
}
