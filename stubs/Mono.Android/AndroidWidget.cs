// Stands in for Mono.Android's Android.Widget, Android.Graphics, Android.Text and Android.Util: only the
// types and members the mobile parts use. Nothing is drawn. SpannableStringBuilder records its text and
// spans, and StaticLayout's height follows its text (characters per line from the paint's text size).
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Runtime;
using Android.Views;

namespace Android.Widget
{
	public class TextView : View
	{
		public TextView (Context context) : base (context) { }
		public TextView (Context context, Android.Util.IAttributeSet attrs) : base (context, attrs) { Text = attrs?.GetAttributeValue (LayoutInflater.AndroidNamespace, "text"); }

		public string Text { get; set; }
		public string Hint { get; set; }
		/// <summary>
		/// Text and TextFormatted are separate properties here, so setting one leaves the other as
		/// it was; in Mono.Android both read and write the same text.
		/// </summary>
		public virtual Java.Lang.ICharSequence TextFormatted { get; set; }
		public Android.Graphics.Typeface Typeface { get; set; }
		public Android.Text.Method.IMovementMethod MovementMethod { get; set; }
		public Android.Text.TextPaint Paint { get; } = new Android.Text.TextPaint ();
		public float TextSize => Paint.TextSize;
		public int LineHeight => (int) Math.Round (Paint.TextSize * LineSpacingMultiplier + LineSpacingExtra);
		public float LineSpacingMultiplier { get; private set; } = 1f;
		public float LineSpacingExtra { get; private set; }
		/// <summary>
		/// These are fixed at 0, unlike Android, which adds the view's padding and any compound
		/// drawables.
		/// </summary>
		public int CompoundPaddingLeft => 0;
		public int CompoundPaddingRight => 0;
		public int CompoundPaddingTop => 0;
		public int CompoundPaddingBottom => 0;

		public virtual void SetLineSpacing (float add, float mult)
		{
			LineSpacingExtra = add;
			LineSpacingMultiplier = mult;
		}

		/// <summary>
		/// The unit is ignored and the size is taken as pixels, while Android converts dip and sp
		/// by the display's density.
		/// </summary>
		public void SetTextSize (Android.Util.ComplexUnitType unit, float size) => Paint.TextSize = size;
	}

	public class Button : TextView
	{
		public Button (Context context) : base (context) { }
		public Button (Context context, Android.Util.IAttributeSet attrs) : base (context, attrs) { }
	}

	public class EditText : TextView
	{
		public EditText (Context context) : base (context) { }
		public EditText (Context context, Android.Util.IAttributeSet attrs) : base (context, attrs) { }
	}

	public class CompoundButton : Button
	{
		bool m_checked;

		public CompoundButton (Context context) : base (context) { }
		public CompoundButton (Context context, Android.Util.IAttributeSet attrs) : base (context, attrs) { }

		public event EventHandler<CheckedChangeEventArgs> CheckedChange;

		public bool Checked {
			get => m_checked;
			set {
				if (m_checked == value)
					return;
				m_checked = value;
				CheckedChange?.Invoke (this, new CheckedChangeEventArgs (value));
			}
		}

		public class CheckedChangeEventArgs : EventArgs
		{
			public CheckedChangeEventArgs (bool isChecked) { IsChecked = isChecked; }
			public bool IsChecked { get; }
		}
	}

	public class Switch : CompoundButton
	{
		public Switch (Context context) : base (context) { }
		public Switch (Context context, Android.Util.IAttributeSet attrs) : base (context, attrs) { }
	}

	public class ImageView : View
	{
		public ImageView (Context context) : base (context) { }
		public ImageView (Context context, Android.Util.IAttributeSet attrs) : base (context, attrs) { }
	}

	public class ProgressBar : View
	{
		public ProgressBar (Context context) : base (context) { }
		public ProgressBar (Context context, Android.Util.IAttributeSet attrs) : base (context, attrs) { }
	}

	public class FrameLayout : ViewGroup
	{
		public FrameLayout (Context context) : base (context) { }
		public FrameLayout (Context context, Android.Util.IAttributeSet attrs) : base (context, attrs) { }
	}

	public class LinearLayout : ViewGroup
	{
		public LinearLayout (Context context) : base (context) { }
		public LinearLayout (Context context, Android.Util.IAttributeSet attrs) : base (context, attrs) { }
	}

	public class RelativeLayout : ViewGroup
	{
		public RelativeLayout (Context context) : base (context) { }
		public RelativeLayout (Context context, Android.Util.IAttributeSet attrs) : base (context, attrs) { }
	}

	public class AdapterView : ViewGroup
	{
		public AdapterView (Context context) : base (context) { }
		public AdapterView (Context context, Android.Util.IAttributeSet attrs) : base (context, attrs) { }

		/// <summary>A tap on the row at that position; false when nothing handles it.</summary>
		public virtual bool PerformItemClick (View view, int position, long id) => false;

		/// <summary>The position of the first row on screen: the list does not scroll, so always 0.</summary>
		public int FirstVisiblePosition => 0;

		public class AdapterContextMenuInfo : Java.Lang.Object, IContextMenuContextMenuInfo
		{
			public AdapterContextMenuInfo (View targetView, int position, long id)
			{
				TargetView = targetView;
				Position = position;
				Id = id;
			}
			public View TargetView { get; }
			public int Position { get; }
			public long Id { get; }
		}
	}

	public enum ToastLength
	{
		Short = 0,
		Long = 1,
	}

	public class Toast : Java.Lang.Object
	{
		Toast () { }
		public static Toast MakeText (Context context, string text, ToastLength duration) => new Toast ();
		public void SetGravity (GravityFlags gravity, int xOffset, int yOffset) { }
		public void Show () { }
	}
}

namespace Android.Graphics
{
	public sealed class Typeface : Java.Lang.Object
	{
		Typeface () { }
		/// <summary>
		/// Ignores the asset manager and path and loads no font, while Android loads the font file
		/// from the assets.
		/// </summary>
		public static Typeface CreateFromAsset (Android.Content.Res.AssetManager mgr, string path) => new Typeface ();
	}

	[Flags]
	public enum PaintFlags
	{
		AntiAlias = 1,
	}

	public class Paint : Java.Lang.Object
	{
		public Paint () { }
		public Paint (PaintFlags flags) { }
		public Color Color { get; set; }
		public float TextSize { get; set; } = 12f;
	}

	public struct Color
	{
		public Color (int r, int g, int b, int a) { R = (byte) r; G = (byte) g; B = (byte) b; A = (byte) a; }
		public byte R { get; }
		public byte G { get; }
		public byte B { get; }
		public byte A { get; }
	}

	public sealed class RectF : Java.Lang.Object
	{
		public RectF (float left, float top, float right, float bottom) { Left = left; Top = top; Right = right; Bottom = bottom; }
		public float Left { get; }
		public float Top { get; }
		public float Right { get; }
		public float Bottom { get; }
	}

	/// <summary>Draws nothing; each oval it is asked for is kept in <see cref="Ovals"/>.</summary>
	public class Canvas : Java.Lang.Object
	{
		public IList<RectF> Ovals { get; } = new List<RectF> ();
		public void DrawOval (RectF oval, Paint paint) => Ovals.Add (oval);
	}

	public class Matrix : Java.Lang.Object
	{
		/// <summary>
		/// Each method returns true, as Android's does, but none of them changes the matrix, which
		/// keeps no transform.
		/// </summary>
		public bool PreTranslate (float dx, float dy) => true;
		public bool PostTranslate (float dx, float dy) => true;
		public bool PreScale (float sx, float sy) => true;
		public bool PreScale (float sx, float sy, float px, float py) => true;
	}

	public class Camera : Java.Lang.Object
	{
		public void Save () { }
		public void Restore () { }
		public void RotateY (float deg) { }
		/// <summary>
		/// Leaves the matrix unchanged, while Android's camera writes its transform into it.
		/// </summary>
		public void GetMatrix (Matrix matrix) { }
	}

	public sealed class Bitmap : Java.Lang.Object
	{
		public int Width { get; set; }
		public int Height { get; set; }
	}
}

namespace Android.Graphics.Drawables
{
	public abstract class Drawable : Java.Lang.Object { }

	public class BitmapDrawable : Drawable
	{
		public Android.Graphics.Bitmap Bitmap { get; } = new Android.Graphics.Bitmap ();
	}
}

namespace Android.Text
{
	public class TextPaint : Android.Graphics.Paint
	{
		public bool UnderlineText { get; set; }
	}

	public enum SpanTypes
	{
		ExclusiveExclusive = 33,
	}

	public interface ISpanned : Java.Lang.ICharSequence { }
	public interface ISpannable : ISpanned { }

	/// <summary>A span set on a range of text.</summary>
	public sealed class SpanRange
	{
		internal SpanRange (Java.Lang.Object what, int start, int end, SpanTypes flags) { What = what; Start = start; End = end; Flags = flags; }
		public Java.Lang.Object What { get; }
		public int Start { get; }
		public int End { get; }
		public SpanTypes Flags { get; }
	}

	/// <summary>Text with the spans set on it.</summary>
	public class SpannableString : Java.Lang.Object, ISpannable
	{
		readonly List<SpanRange> m_spans = new List<SpanRange> ();

		public SpannableString (string text) { Text = text; }
		public string Text { get; }
		public IReadOnlyList<SpanRange> Spans => m_spans;
		/// <summary>
		/// Each call adds a span, even for an object that is already set, and the range is not
		/// checked; Android moves a span that is already attached and throws for a range outside
		/// the text.
		/// </summary>
		public void SetSpan (Java.Lang.Object what, int start, int end, SpanTypes flags) => m_spans.Add (new SpanRange (what, start, end, flags));
		public override string ToString () => Text;
	}

	/// <summary>Records the text appended to it and the spans, shifted to where appended text lands.</summary>
	public class SpannableStringBuilder : Java.Lang.Object, ISpannable
	{
		readonly System.Text.StringBuilder m_text = new System.Text.StringBuilder ();
		readonly List<SpanRange> m_spans = new List<SpanRange> ();

		public IReadOnlyList<SpanRange> Spans => m_spans;
		public int Length () => m_text.Length;

		public SpannableStringBuilder Append (string text)
		{
			m_text.Append (text);
			return this;
		}

		/// <summary>Appends text[start..end) (an end index, not a length).</summary>
		public SpannableStringBuilder Append (string text, int start, int end)
		{
			m_text.Append (text, start, end - start);
			return this;
		}

		/// <summary>
		/// Spans carry over only from a SpannableString; Android copies them from any spanned text,
		/// such as another SpannableStringBuilder.
		/// </summary>
		public SpannableStringBuilder Append (Java.Lang.ICharSequence text)
		{
			int offset = m_text.Length;
			m_text.Append (text.ToString ());
			if (text is SpannableString spannable)
				foreach (var span in spannable.Spans)
					m_spans.Add (new SpanRange (span.What, span.Start + offset, span.End + offset, span.Flags));
			return this;
		}

		public void SetSpan (Java.Lang.Object what, int start, int end, SpanTypes flags) => m_spans.Add (new SpanRange (what, start, end, flags));
		public override string ToString () => m_text.ToString ();
	}

	public abstract class Layout : Java.Lang.Object
	{
		public enum Alignment
		{
			AlignNormal = 0,
			AlignOpposite = 1,
			AlignCenter = 2,
		}
	}

	/// <summary>
	/// Lays text out at a fixed advance of half the paint's text size per character, wrapping at the width;
	/// the height is the line count times the text size, scaled by the spacing.
	/// </summary>
	public class StaticLayout : Layout
	{
		/// <summary>
		/// The align and includepad arguments are ignored.
		/// </summary>
		public StaticLayout (string source, TextPaint paint, int width, Alignment align, float spacingmult, float spacingadd, bool includepad)
		{
			float advance = paint.TextSize / 2;
			int perLine = Math.Max (1, (int) (width / advance));
			int lines = 0;
			foreach (string paragraph in (source ?? "").Split ('\n'))
				lines += Math.Max (1, (paragraph.Length + perLine - 1) / perLine);
			LineCount = lines;
			Height = (int) Math.Ceiling (lines * (paint.TextSize * spacingmult + spacingadd));
		}

		public int LineCount { get; }
		public int Height { get; }
	}
}

namespace Android.Text.Method
{
	public interface IMovementMethod : IJavaObject { }

	public class LinkMovementMethod : Java.Lang.Object, IMovementMethod
	{
		LinkMovementMethod () { }
		public static IMovementMethod Instance { get; } = new LinkMovementMethod ();
	}
}

namespace Android.Text.Style
{
	public abstract class CharacterStyle : Java.Lang.Object { }

	public abstract class ClickableSpan : CharacterStyle
	{
		public abstract void OnClick (View widget);
		/// <summary>
		/// Only underlines; Android also sets the paint's color to its link color.
		/// </summary>
		public virtual void UpdateDrawState (TextPaint ds) => ds.UnderlineText = true;
	}

	public class AbsoluteSizeSpan : CharacterStyle
	{
		public AbsoluteSizeSpan (int size) { Size = size; }
		public int Size { get; }
	}
}

namespace Android.Util
{
	public interface IAttributeSet : IJavaObject
	{
		/// <summary>The attribute's text as the layout file gives it, or null.</summary>
		string GetAttributeValue (string namespaceUri, string name);
		/// <summary>The id of the resource the attribute names ("@+id/name"), or the default.</summary>
		int GetAttributeResourceValue (string namespaceUri, string attribute, int defaultValue);
	}

	public enum ComplexUnitType
	{
		Px = 0,
		Dip = 1,
		Sp = 2,
	}

	public enum DisplayMetricsDensity
	{
		Low = 120,
		Medium = 160,
		High = 240,
	}

	public class DisplayMetrics : Java.Lang.Object
	{
		public float Density { get; set; } = 1f;
		public float ScaledDensity { get; set; } = 1f;
		public DisplayMetricsDensity DensityDpi { get; set; } = DisplayMetricsDensity.Medium;
	}

	/// <summary>The Android log, written to standard error.</summary>
	public static class Log
	{
		public static int Debug (string tag, string msg) => Write ("D", tag, msg);
		public static int Info (string tag, string msg) => Write ("I", tag, msg);
		public static int Warn (string tag, string msg) => Write ("W", tag, msg);
		public static int Error (string tag, string msg) => Write ("E", tag, msg);

		/// <summary>
		/// Returns 0, while Android's Log methods return the number of bytes written.
		/// </summary>
		static int Write (string level, string tag, string msg)
		{
			Console.Error.WriteLine ("{0}/{1}: {2}", level, tag, msg);
			return 0;
		}
	}

	public class Pair : Java.Lang.Object
	{
		public Pair (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }
	}
}
