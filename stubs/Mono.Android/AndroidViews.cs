// Stands in for Mono.Android's Android.Views, Android.Views.Animations and Android.Views.InputMethods: only
// the types and members the mobile parts use. Views keep the state set on them; nothing is drawn.
// MeasureSpec packs size and mode as Android does, and KeyEvent carries its action and key code.
using System;
using System.Collections.Generic;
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
		public View (Context context, Android.Util.IAttributeSet attrs) : this (context) { }
		protected View (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }

		public Context Context { get; }
		public Android.Content.Res.Resources Resources => Context?.Resources;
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
		public event EventHandler<TouchEventArgs> Touch;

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

		/// <summary>No layout is inflated here, so a group has no children.</summary>
		public int ChildCount => 0;
		public View GetChildAt (int index) => null;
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

	public class LayoutInflater : Java.Lang.Object
	{
		public View Inflate (int resource, ViewGroup root) => null;
		public View Inflate (int resource, ViewGroup root, bool attachToRoot) => null;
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
