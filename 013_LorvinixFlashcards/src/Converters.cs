/*
 * Turn a bound boolean into an Android view visibility: VisibleConverter shows the view for true
 * and removes it for false, and InvertedVisibleConverter does the opposite. Gone is used rather
 * than Invisible, so hidden views take no layout space.
 */
using System;
using System.Globalization;
using Android.Graphics;
using Android.Text;
using Android.Text.Method;
using Android.Util;
using Android.Views;
using Android.Widget;
using MvvmCross.Platform.Converters;
using Lorvinix.Flashcards.Core;
using MvvmCross.Binding.Droid.Target;

namespace Lorvinix.Flashcards
{
	public class VisibleConverter : MvxValueConverter<Boolean>
	{

		protected override object Convert(Boolean value, Type targetType, object parameter, CultureInfo culture)
		{
			return value ? ViewStates.Visible : ViewStates.Gone;
		}
	}

	public class InvertedVisibleConverter : MvxValueConverter<Boolean>
	{

		protected override object Convert(Boolean value, Type targetType, object parameter, CultureInfo culture)
		{
			return value ? ViewStates.Gone : ViewStates.Visible;
		}
	}
}
