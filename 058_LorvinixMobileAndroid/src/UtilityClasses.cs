/*
 * Small Android helpers: a wrapper that runs a .NET delegate as a Java Runnable, and builders for
 * clickable text spans, including one that draws without an underline. It also has an
 * editor-action filter that runs a callback once for Done or Enter, and a lazily created converter
 * between inches, points, pixels, dip and sp based on the default display's metrics. The clickable
 * spans only respond to taps once LinkMovementMethod is set on their TextView.
 */
using System;

using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Text;
using Android.Text.Method;
using Android.Text.Style;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using Android.Webkit;
using Android.Widget;
using Java.Interop;
using Java.Util;

using Sytato.Utility;
using Sytato.Utility.Logging;

using Lorvinix.Mobile.Android.Utility;
using Lorvinix.Mobile.Android.Utility.Java;
using Uri = Android.Net.Uri;

namespace Lorvinix.Mobile.Android {
	/// <summary>
	/// Adapts an Action to Java's IRunnable so it can be handed to Java APIs; Run calls the
	/// delegate on whichever thread Java runs it.
	/// </summary>
	public sealed class ActionRunnable : Java.Lang.Object, Java.Lang.IRunnable {
		readonly Action m_fn;

		public ActionRunnable( Action fn ) {
			m_fn = fn;
		}

		public void Run() {
			m_fn();
		}
	}
	
	public static class SpannableUtility {
		
		public static void SetClickableSpan( TextView view, string text, int? fontSize, ClickableSpan clickable ) {
			view.TextFormatted = CreateClickableSpanSpannable( text, fontSize, clickable );
			SetSpansClickable( view );
		}

		public static ISpannable CreateClickableSpanSpannable( string text, int? fontSize, ClickableSpan clickable ) {
			var spannable = new SpannableStringBuilder();
			spannable.Append( text );
			// ExclusiveExclusive keeps text later inserted at either edge outside the span; empty
			// text gives a zero-length span.
			spannable.SetSpan( clickable, 0, text.Length, SpanTypes.ExclusiveExclusive );
			if ( fontSize.HasValue ) {
				spannable.SetSpan( new AbsoluteSizeSpan( fontSize.Value ), 0, text.Length, SpanTypes.ExclusiveExclusive );
			}
			return spannable;
		}
		
		public static void SetSpansClickable( TextView view ) {
			// Without LinkMovementMethod a ClickableSpan is drawn but taps never reach its
			// OnClick.
			view.MovementMethod = LinkMovementMethod.Instance;
		}
	}
	
	public static class EditorActionUtility {
		
		public static bool HandleEnterKey( ImeAction action, KeyEvent keyEvent, Action fn ) {
			var isDoneAction = action == ImeAction.Done;
			// keyEvent is only read when the action is Unspecified, so a Done action may come with
			// a null event.
			var isEnterKeyAction = action == ImeAction.Unspecified &&
			                       !keyEvent.IsCanceled &&
			                       keyEvent.KeyCode == Keycode.Enter;
			if ( isDoneAction || isEnterKeyAction ) {
				// Enter sends both a down and an up event; acting only on up runs fn once, while
				// both events are still reported as handled.
				if ( !isEnterKeyAction || keyEvent.Action == KeyEventActions.Up ) {
					fn();
				}
				return true;
			}

			return false;
		}
	}

	/// <remarks>
	///     <see href="https://developer.android.com/guide/practices/ui_guidelines/icon_design_density_scaling.html"/>
	/// </remarks>
	public sealed class LengthConverter {
		LengthConverter() {
			m_density = 1f;
			m_densityDpi = (int) DisplayMetricsDensity.Medium;
			var windowManager = Application.Context.GetSystemService( Context.WindowService ).JavaCast<IWindowManager>();
			var display = windowManager.DefaultDisplay;
			Verify.IsNotNull( display );
			var metrics = new DisplayMetrics();
			display.GetMetrics( metrics );
			m_density = metrics.Density;
			m_scaledDensity = metrics.ScaledDensity;
			m_densityDpi = (int) metrics.DensityDpi;
		}

		/// <summary>
		/// Created on first use under a lock with a second null check, so concurrent first calls
		/// share one instance; metrics are read once and never refreshed.
		/// </summary>
		public static LengthConverter Instance {
			get {
				if ( s_instance != null ) {
					return s_instance;
				}

				lock ( typeof( LengthConverter ) ) {
					return s_instance ?? ( s_instance = new LengthConverter() );
				}
			}
		}

		/// <summary>
		///   One inch = 2.54 (in centimeters)
		/// </summary>
		public int InchesToPixels( double inches ) {
			// Adding 0.5 before truncating rounds to nearest: 1 inch at 320 dpi gives 320, and 0.3
			// inch at 240 dpi gives 72.
			return (int) ( inches * m_densityDpi + 0.5f );
		}

		/// <summary>
		///   Converts inches to device independent pixels. This has no relationship to the dpi, it's really physical inches.
		/// </summary>
		/// <remarks>
		///   http://developer.android.com/guide/practices/ui_guidelines/icon_design.html#density_table
		/// </remarks>
		public int InchesToDip( float inches ) {
			// Uses the fixed medium density of 160 rather than the device dpi, so 0.5 inch is
			// always 80 dip.
			return (int) ( inches * (int) DisplayMetricsDensity.Medium + 0.5f );
		}

		/// <summary>
		///   One point = 1/72 of an inch
		/// </summary>
		public int PointsToPixels( double points ) {
			return InchesToPixels( points / 72.0 );
		}

		public int GetDeviceDensityDpi() {
			return m_densityDpi;
		}

		public float GetDeviceDensity() {
			return m_density;
		}

		public int ScaleDipToPx( int deviceIndependentPixels ) {
			// Example: with density 2.0, 10 dip becomes 20 px, and ScalePxToDip turns 20 back into
			// 10.
			return (int)Math.Round( deviceIndependentPixels * m_density );
		}

		public int ScalePxToDip( int pixels ) {
			return (int)Math.Round( pixels / m_density );
		}

		public int ScaleSpToPx( int scaledPixels ) {
			// Scaled density also reflects the user's font size setting, so sp results can differ
			// from dip results.
			return (int)Math.Round( scaledPixels * m_scaledDensity );
		}

		public int ScalePxToSp( int px ) {
			return (int)Math.Round( px / m_scaledDensity );
		}

		const float c_minimumPinchDistance = 10;

		/// <summary>
		///   Device independent pixels.
		/// </summary>
		public static float GetMinimumPinchDistance() {
			return c_minimumPinchDistance;
		}
     
		static LengthConverter s_instance;
		readonly float m_density;
		readonly float m_scaledDensity;
		readonly int m_densityDpi;
	}



	public class NoUnderlineClickableSpan : ClickableSpan {
		readonly Action m_fnOnClick;

		public NoUnderlineClickableSpan( Action fnOnClick ) {
			m_fnOnClick = fnOnClick;
		}

		public override void UpdateDrawState( TextPaint ds ) {
			base.UpdateDrawState( ds );
			// The base call keeps the default link color; only the underline is turned off
			// afterwards.
			ds.UnderlineText = false;
		}

		public override void OnClick( View widget ) {
			m_fnOnClick();
		}
	}
}
