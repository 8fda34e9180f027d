// Stands in for Mono.Android's Android.Views, Android.Views.Animations and Android.Views.InputMethods: only
// the types and members the mobile parts use. Views keep the state set on them; nothing is drawn.
// MeasureSpec packs size and mode as Android does, and KeyEvent carries its action and key code.
// LayoutInflater builds the views of the app's layout files (which the app assembly carries as resources).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.Content;
using Android.Runtime;

namespace Android.Views
{
	public enum ViewStates
	{
		Visible = 0,
		Invisible = 4,
		Gone = 8,
	}

	public class View : Java.Lang.Object
	{
		public View (Context context) { Context = context; }

		/// <summary>Takes android:id and android:visibility from the layout's attributes, as Android's View does.</summary>
		public View (Context context, Android.Util.IAttributeSet attrs) : this (context)
		{
			if (attrs == null)
				return;
			Id = attrs.GetAttributeResourceValue (LayoutInflater.AndroidNamespace, "id", Id);
			string visibility = attrs.GetAttributeValue (LayoutInflater.AndroidNamespace, "visibility");
			if (visibility != null)
				Visibility = (ViewStates) Enum.Parse (typeof (ViewStates), visibility, true);
		}
		protected View (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }

		public Context Context { get; }
		public Android.Content.Res.Resources Resources => Context?.Resources;
		public virtual int Id { get; set; }
		public virtual ViewStates Visibility { get; set; }
		public virtual bool Enabled { get; set; } = true;
		public virtual bool Selected { get; set; }
		public int Top { get; }
		public int Bottom { get; }
		public int Width { get; }
		public int Height { get; }
		public int MeasuredWidth { get; private set; }
		public int MeasuredHeight { get; private set; }
		public Android.Views.Animations.Animation Animation { get; private set; }

		public event EventHandler Click;

		/// <summary>A tap: raises Click; false when nothing handles it.</summary>
		public virtual bool PerformClick ()
		{
			Click?.Invoke (this, EventArgs.Empty);
			return Click != null;
		}
		public event EventHandler<TouchEventArgs> Touch;

		/// <summary>This view or, in a group, the first of its descendants with that id; null if none has it.</summary>
		public View FindViewById (int id) => FindViewTraversal (id);
		public T FindViewById<T> (int id) where T : View => (T) FindViewById (id);
		internal virtual View FindViewTraversal (int id) => Id == id ? this : null;

		public void SetBackgroundResource (int resid) { }
		public void StartAnimation (Android.Views.Animations.Animation animation) => Animation = animation;
		public void ClearAnimation () => Animation = null;
		public virtual void BringToFront () { }
		public void Invalidate () { }
		public void Measure (int widthMeasureSpec, int heightMeasureSpec) => OnMeasure (widthMeasureSpec, heightMeasureSpec);

		/// <summary>As Android's default: the size on offer, or 0 for an unspecified spec.</summary>
		protected virtual void OnMeasure (int widthMeasureSpec, int heightMeasureSpec)
			=> SetMeasuredDimension (MeasureSpec.GetSize (widthMeasureSpec), MeasureSpec.GetSize (heightMeasureSpec));
		protected void SetMeasuredDimension (int measuredWidth, int measuredHeight)
		{
			MeasuredWidth = measuredWidth;
			MeasuredHeight = measuredHeight;
		}
		protected virtual void OnLayout (bool changed, int left, int top, int right, int bottom) { }
		protected virtual void OnSizeChanged (int w, int h, int oldw, int oldh) { }
		protected virtual void OnDraw (Android.Graphics.Canvas canvas) { }

		/// <summary>A measure spec: the mode in the top two bits, the size in the other 30.</summary>
		public static class MeasureSpec
		{
			const int c_modeShift = 30;
			const int c_modeMask = 0x3 << c_modeShift;

			public static int MakeMeasureSpec (int size, MeasureSpecMode mode) => (size & ~c_modeMask) | ((int) mode & c_modeMask);
			public static MeasureSpecMode GetMode (int measureSpec) => (MeasureSpecMode) (measureSpec & c_modeMask);
			public static int GetSize (int measureSpec) => measureSpec & ~c_modeMask;
		}

		public class TouchEventArgs : EventArgs
		{
			public TouchEventArgs (bool handled, MotionEvent e) { Handled = handled; Event = e; }
			public bool Handled { get; set; }
			public MotionEvent Event { get; }
		}
	}

	public enum MeasureSpecMode
	{
		Unspecified = 0,
		Exactly = 1073741824,
		AtMost = -2147483648,
	}

	public class ViewGroup : View
	{
		public ViewGroup (Context context) : base (context) { }
		public ViewGroup (Context context, Android.Util.IAttributeSet attrs) : base (context, attrs) { }

		readonly List<View> m_children = new List<View> ();

		public int ChildCount => m_children.Count;
		public View GetChildAt (int index) => index >= 0 && index < m_children.Count ? m_children[index] : null;
		public virtual void AddView (View child) => m_children.Add (child);

		internal override View FindViewTraversal (int id) => base.FindViewTraversal (id) ?? m_children.Select (x => x.FindViewTraversal (id)).FirstOrDefault (x => x != null);
	}

	public sealed class MotionEvent : Java.Lang.Object
	{
		readonly float m_x, m_y;
		public MotionEvent (float x, float y) { m_x = x; m_y = y; }
		public float GetX () => m_x;
		public float GetY () => m_y;
	}

	public class GestureDetector : Java.Lang.Object
	{
		public interface IOnGestureListener : IJavaObject
		{
			bool OnDown (MotionEvent e);
			bool OnFling (MotionEvent e1, MotionEvent e2, float velocityX, float velocityY);
			void OnLongPress (MotionEvent e);
			bool OnScroll (MotionEvent e1, MotionEvent e2, float distanceX, float distanceY);
			void OnShowPress (MotionEvent e);
			bool OnSingleTapUp (MotionEvent e);
		}
	}

	public interface IMenu : IJavaObject { }

	public interface IMenuItem : IJavaObject
	{
		int ItemId { get; }
		IContextMenuContextMenuInfo MenuInfo { get; }
	}

	public interface IContextMenu : IMenu
	{
		IMenuItem Add (int groupId, int itemId, int order, string title);
	}

	public interface IContextMenuContextMenuInfo : IJavaObject { }

	public class MenuInflater : Java.Lang.Object
	{
		public void Inflate (int menuRes, IMenu menu) { }
	}

	public class InflateException : Exception
	{
		public InflateException (string message) : base (message) { }
	}

	/// <summary>
	/// Builds the views a layout file of the app declares. The layout id is found by value in the Layout class of the
	/// app's Resource class (the one its assembly names with ResourceDesignerAttribute, IsApplication); that field's
	/// name names the file, which the app assembly carries as the resource "res/layout/{name}.xml". Each element is
	/// offered to the Factory first, else becomes a view of the class it names (see <see cref="CreateView"/>), made
	/// with (Context, IAttributeSet); an "@+id/name" attribute is the Resource.Id field of that name. Children are added
	/// to their group.
	/// </summary>
	public class LayoutInflater : Java.Lang.Object
	{
		public const string AndroidNamespace = "http://schemas.android.com/apk/res/android";

		public LayoutInflater (Context context) { Context = context; }

		public Context Context { get; }
		public IFactory Factory { get; set; }

		public static LayoutInflater From (Context context) => context is Android.App.Activity activity ? activity.LayoutInflater : new LayoutInflater (context);

		public View Inflate (int resource, ViewGroup root) => Inflate (resource, root, root != null);

		public View Inflate (int resource, ViewGroup root, bool attachToRoot)
		{
			Type resourceClass = AppDomain.CurrentDomain.GetAssemblies ()
				.Where (a => !a.IsDynamic)
				.SelectMany (a => a.GetCustomAttributes (typeof (ResourceDesignerAttribute), false).Cast<ResourceDesignerAttribute> ().Where (x => x.IsApplication).Select (x => a.GetType (x.FullName)))
				.FirstOrDefault (x => x != null);
			FieldInfo layout = resourceClass?.GetNestedType ("Layout")?.GetFields ().FirstOrDefault (x => x.IsLiteral && (int) x.GetRawConstantValue () == resource);
			var stream = layout == null ? null : resourceClass.Assembly.GetManifestResourceStream ("res/layout/" + layout.Name + ".xml");
			if (stream == null)
				throw new Android.Content.Res.Resources.NotFoundException ("Resource ID #0x" + resource.ToString ("x"));
			XElement element;
			using (stream)
				element = XDocument.Load (stream).Root;
			View view = Create (element, resourceClass.GetNestedType ("Id"));
			if (root == null || !attachToRoot)
				return view;
			root.AddView (view);
			return root;
		}

		/// <summary>
		/// The view of the class an element names: a dotted name is a Java class name (see Java.Lang.Class.ForName), a
		/// plain one a class of Android.Widget, Android.Views or Android.Webkit.
		/// </summary>
		public View CreateView (string name, Android.Util.IAttributeSet attrs)
		{
			Type type = name.Contains ('.') ? Java.Lang.Class.ForName (name).Type
				: new[] { "Android.Widget.", "Android.Views.", "Android.Webkit." }.Select (x => typeof (View).Assembly.GetType (x + name)).FirstOrDefault (x => x != null)
					?? throw new InflateException ("Error inflating class " + name);
			return (View) Activator.CreateInstance (type, Context, attrs);
		}

		View Create (XElement element, Type ids)
		{
			var attributes = new XmlAttributeSet (element, ids);
			View view = Factory?.OnCreateView (element.Name.LocalName, Context, attributes) ?? CreateView (element.Name.LocalName, attributes);
			foreach (XElement child in element.Elements ())
				((ViewGroup) view).AddView (Create (child, ids));
			return view;
		}

		public interface IFactory : IJavaObject
		{
			/// <summary>The view for that element name, or null to leave it to the inflater.</summary>
			View OnCreateView (string name, Context context, Android.Util.IAttributeSet attrs);
		}

		sealed class XmlAttributeSet : Java.Lang.Object, Android.Util.IAttributeSet
		{
			readonly XElement m_element;
			readonly Type m_ids;

			public XmlAttributeSet (XElement element, Type ids)
			{
				m_element = element;
				m_ids = ids;
			}

			public string GetAttributeValue (string namespaceUri, string name) => (string) m_element.Attribute (XName.Get (name, namespaceUri ?? ""));

			public int GetAttributeResourceValue (string namespaceUri, string attribute, int defaultValue)
			{
				string value = GetAttributeValue (namespaceUri, attribute);
				if (value == null || !value.StartsWith ("@+id/") && !value.StartsWith ("@id/"))
					return defaultValue;
				string name = value.Substring (value.IndexOf ('/') + 1);
				return (int) (m_ids?.GetField (name)?.GetRawConstantValue () ?? throw new Android.Content.Res.Resources.NotFoundException ("id/" + name));
			}
		}
	}

	[Flags]
	public enum WindowManagerFlags
	{
		Fullscreen = 1024,
		KeepScreenOn = 128,
	}

	public enum WindowFeatures
	{
		NoTitle = 1,
	}

	[Flags]
	public enum SoftInput
	{
		StateAlwaysHidden = 3,
		AdjustResize = 16,
	}

	[Flags]
	public enum GravityFlags
	{
		CenterHorizontal = 1,
		Top = 48,
		Center = 17,
	}

	public class Window : Java.Lang.Object
	{
		public WindowManagerFlags Flags { get; private set; }
		public void AddFlags (WindowManagerFlags flags) => Flags |= flags;
		public void SetFlags (WindowManagerFlags flags, WindowManagerFlags mask) => Flags = (Flags & ~mask) | (flags & mask);
		public void SetSoftInputMode (SoftInput mode) { }
		/// <summary>The shown views (here just the content view: no decor is drawn around it).</summary>
		public View DecorView { get; private set; }
		public void SetContentView (View view) => DecorView = view;
	}

	public interface IWindowManager : IJavaObject
	{
		Display DefaultDisplay { get; }
	}

	sealed class WindowManagerImpl : Java.Lang.Object, IWindowManager
	{
		public Display DefaultDisplay { get; } = new Display ();
	}

	public class Display : Java.Lang.Object
	{
		public int Width => 0;
		public void GetMetrics (Android.Util.DisplayMetrics outMetrics) { }
	}

	public enum Keycode
	{
		Back = 4,
		Enter = 66,
		Search = 84,
	}

	public enum KeyEventActions
	{
		Down = 0,
		Up = 1,
	}

	/// <summary>A key event: its action and key code, and whether it was canceled.</summary>
	public class KeyEvent : Java.Lang.Object
	{
		public KeyEvent (KeyEventActions action, Keycode code)
		{
			Action = action;
			KeyCode = code;
		}

		public KeyEventActions Action { get; }
		public Keycode KeyCode { get; }
		public bool IsCanceled { get; set; }
	}
}

namespace Android.Views.InputMethods
{
	public enum ImeAction
	{
		Unspecified = 0,
		None = 1,
		Go = 2,
		Search = 3,
		Send = 4,
		Next = 5,
		Done = 6,
	}
}

namespace Android.Views.Animations
{
	public interface IInterpolator : IJavaObject { }

	public class LinearInterpolator : Java.Lang.Object, IInterpolator { }
	public class AccelerateInterpolator : Java.Lang.Object, IInterpolator { }
	public class DecelerateInterpolator : Java.Lang.Object, IInterpolator { }
	public class AccelerateDecelerateInterpolator : Java.Lang.Object, IInterpolator { }

	public enum Dimension
	{
		Absolute = 0,
		RelativeToSelf = 1,
		RelativeToParent = 2,
	}

	public enum RepeatMode
	{
		Restart = 1,
		Reverse = 2,
	}

	public class Transformation : Java.Lang.Object
	{
		public Android.Graphics.Matrix Matrix { get; } = new Android.Graphics.Matrix ();
	}

	/// <summary>An animation's settings and its two events; with no renderer it never runs on its own.</summary>
	public class Animation : Java.Lang.Object
	{
		public long Duration { get; set; }
		public bool FillAfter { get; set; }
		public IInterpolator Interpolator { get; set; }
		public RepeatMode RepeatMode { get; set; }

		public event EventHandler<AnimationStartEventArgs> AnimationStart;
		public event EventHandler<AnimationEndEventArgs> AnimationEnd;

		public virtual void Initialize (int width, int height, int parentWidth, int parentHeight) { }
		protected virtual void ApplyTransformation (float interpolatedTime, Transformation t) { }

		public class AnimationStartEventArgs : EventArgs
		{
			public AnimationStartEventArgs (Animation animation) { Animation = animation; }
			public Animation Animation { get; }
		}

		public class AnimationEndEventArgs : EventArgs
		{
			public AnimationEndEventArgs (Animation animation) { Animation = animation; }
			public Animation Animation { get; }
		}
	}

	public class AnimationSet : Animation
	{
		readonly List<Animation> m_animations = new List<Animation> ();
		public AnimationSet (bool shareInterpolator) { }
		public IList<Animation> Animations => m_animations;
		public void AddAnimation (Animation a) => m_animations.Add (a);
	}

	public class RotateAnimation : Animation
	{
		public RotateAnimation (float fromDegrees, float toDegrees, Dimension pivotXType, float pivotXValue, Dimension pivotYType, float pivotYValue) { }
	}

	public class TranslateAnimation : Animation
	{
		public TranslateAnimation (Dimension fromXType, float fromXValue, Dimension toXType, float toXValue, Dimension fromYType, float fromYValue, Dimension toYType, float toYValue) { }
	}
}
