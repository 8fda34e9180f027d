/*
 * Declares a mapping from an input float to an interpolated float value.
 */
using Android.Views.Animations;

namespace Lorvinix.Mobile.Android.Views {
	interface IOurInterpolator {
		float GetInterpolation( float input );
	}
}
