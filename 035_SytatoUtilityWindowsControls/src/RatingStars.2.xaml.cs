/*
 * Shows a row of star buttons, one per point of ScaleMaximum, and sets each star's Image from one
 * of four indicator sources based on the user rating, the community rating and mouse hover.
 * Changing ScaleMaximum rebuilds the buttons. A change to either rating, or to an indicator once
 * all four are set, repaints through UpdateHighlight. Hovering a star previews it as if it were
 * the user rating. Leaving the control restores the real ratings, and clicking writes UserRating,
 * which binds two-way by default.
 */
#region Using Directives

using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Sytato.Utility;

#endregion

namespace Sytato.Utility.Windows.Controls
{
	/// <summary>
	/// Interaction logic for RatingStars.xaml
	/// </summary>
	public partial class RatingStars : UserControl
	{
		#region Data

		/// <summary>
		/// Stars are created only in ScaleMaximumChanged, so the panel holds as many buttons as the
		/// latest value handed to that callback.
		/// </summary>
		public static readonly DependencyProperty ScaleMaximumProperty = DependencyPropertyUtility.Register<int, RatingStars> (
			"ScaleMaximum",
			0,
			instance => instance.ScaleMaximumChanged) ;

		/// <summary>
		/// Both rating properties route to RatingChanged, which ignores the old and new arguments
		/// and repaints from the current values of both.
		/// </summary>
		public static readonly DependencyProperty CommunityRatingProperty = DependencyPropertyUtility.Register<double?, RatingStars> (
			"CommunityRating",
			null,
			FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
			instance => instance.RatingChanged) ;

		public static readonly DependencyProperty UserRatingProperty = DependencyPropertyUtility.Register<double?, RatingStars> (
			"UserRating",
			null,
			FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
			instance => instance.RatingChanged) ;

		/// <summary>
		/// What to display when UserRating is non-null.
		/// </summary>
		public static readonly DependencyProperty UserRatedIndicatorSourceProperty = DependencyPropertyUtility.Register<ImageSource, RatingStars> (
			"UserRatedIndicatorSource",
			null,
			instance => instance.IndicatorChanged) ;

		/// <summary>
		/// What to display for CommunityRating when UserRating is null.
		/// </summary>
		public static readonly DependencyProperty CommunityRatedIndicatorSourceProperty = DependencyPropertyUtility.Register<ImageSource, RatingStars> (
			"CommunityRatedIndicatorSource",
			null,
			instance => instance.IndicatorChanged) ;

		/// <summary>
		/// What to display for (CommunityRating - .5) when UserRating is null.
		/// </summary>
		public static readonly DependencyProperty CommunityRatedHalfIndicatorSourceProperty = DependencyPropertyUtility.Register<ImageSource, RatingStars> (
			"CommunityRatedHalfIndicatorSource",
			null,
			instance => instance.IndicatorChanged) ;

		/// <summary>
		/// What to display when UserRating and CommunityRating are both null.
		/// </summary>
		public static readonly DependencyProperty UnratedIndicatorSourceProperty = DependencyPropertyUtility.Register<ImageSource, RatingStars> (
			"UnratedIndicatorSource",
			null,
			instance => instance.IndicatorChanged) ;

		#endregion // Data

		#region Implementation (instance)

		/// <summary>
		/// MouseLeave is hooked on the whole control, not on each star, so moving from star to star
		/// only fires the next star's MouseEnter, and the real ratings return only when the pointer
		/// leaves the control.
		/// </summary>
		public RatingStars ()
		{
			InitializeComponent () ;

			MouseLeave += Button_MouseLeave ;
		}

		public int ScaleMaximum
		{
			get { return (int) GetValue (ScaleMaximumProperty) ; }
			set { SetValue (ScaleMaximumProperty, value) ; }
		}

		public double? CommunityRating
		{
			get { return (double?) GetValue (CommunityRatingProperty) ; }
			set { SetValue (CommunityRatingProperty, value) ; }
		}

		public double? UserRating
		{
			get { return (double?) GetValue (UserRatingProperty) ; }
			set { SetValue (UserRatingProperty, value) ; }
		}

		public ImageSource UserRatedIndicatorSource
		{
			get { return (ImageSource) GetValue (UserRatedIndicatorSourceProperty) ; }
			set { SetValue (UserRatedIndicatorSourceProperty, value) ; }
		}

		public ImageSource CommunityRatedIndicatorSource
		{
			get { return (ImageSource) GetValue (CommunityRatedIndicatorSourceProperty) ; }
			set { SetValue (CommunityRatedIndicatorSourceProperty, value) ; }
		}

		public ImageSource CommunityRatedHalfIndicatorSource
		{
			get { return (ImageSource) GetValue (CommunityRatedHalfIndicatorSourceProperty) ; }
			set { SetValue (CommunityRatedHalfIndicatorSourceProperty, value) ; }
		}

		public ImageSource UnratedIndicatorSource
		{
			get { return (ImageSource) GetValue (UnratedIndicatorSourceProperty) ; }
			set { SetValue (UnratedIndicatorSourceProperty, value) ; }
		}

		private void ScaleMaximumChanged (int nMaxOld, int nMaxNew)
		{
			StarPanel.Children.Clear () ;
			InvalidateProperty (CommunityRatingProperty) ;
			InvalidateProperty (UserRatingProperty) ;

			// Tags run from 1 to nMaxNew, so a value of 5 gives stars tagged 1 through 5.
			// Enumerable.Range throws ArgumentOutOfRangeException for a negative count.
			foreach (var nIndex in Enumerable.Range (1, nMaxNew))
			{
				// Each star starts with an empty Image that UpdateHighlight fills. Focusable is
				// false so stars never take keyboard focus away from other controls.
				var button = new Button { Content = new Image (), Focusable = false, Tag = nIndex } ;
				button.Click += Button_Click ;
				button.MouseEnter += Button_MouseEnter ;
				StarPanel.Children.Add (button) ;
			}

			// Newly built stars have no image source until this call paints them.
			UpdateHighlight (UserRating, CommunityRating) ;
		}

		private void IndicatorChanged (ImageSource srcOld, ImageSource srcNew)
		{
			// Repaints only once all four sources are set. Until then, stars keep whatever sources
			// they already had.
			if (UnratedIndicatorSource != null && CommunityRatedHalfIndicatorSource != null && CommunityRatedIndicatorSource != null && UserRatedIndicatorSource != null)
			{
				UpdateHighlight (UserRating, CommunityRating) ;
			}
		}

		private void RatingChanged (double? fRatingOld, double? fRatingNew)
		{
			UpdateHighlight (UserRating, CommunityRating) ;
		}

		private void Button_MouseEnter (Object sender, MouseEventArgs e)
		{
			var button = (Button) sender ;
			var nIndex = (int) button.Tag ;

			// The hovered index is passed as the user rating with no community rating. Hovering
			// star 3 of 5 gives stars 1 to 3 the user-rated source and stars 4 and 5 the unrated
			// one.
			UpdateHighlight ((double) nIndex, null) ;
		}

		private void Button_MouseLeave (Object sender, MouseEventArgs e)
		{
			UpdateHighlight (UserRating, CommunityRating) ;
		}

		private void Button_Click (Object sender, RoutedEventArgs e)
		{
			var button = (Button) sender ;
			var nIndex = (int) button.Tag ;

			// The comparison is lifted over double?, so a null UserRating never equals the index
			// and the first click always sets it. Clicking the star already chosen writes nothing.
			if (nIndex != UserRating)
			{
				UserRating = nIndex ;
			}
		}

		/// <summary>
		/// Any user rating overrides the community rating. With user 2.7, stars 1 and 2 are
		/// user-rated and the rest unrated. With no user rating and community 3.5 on five stars,
		/// Floor gives 3, so stars 1 to 3 are full, and Round away from zero gives 4, so star 4 is
		/// half and star 5 unrated. With community 3.4, Round gives 3, so no star is half.
		/// </summary>
		private void UpdateHighlight (double? fUserRating, double? fCommunityRating)
		{
			// The casts of Tag and Content rely on every child being a button built by
			// ScaleMaximumChanged.
			foreach (Button button in StarPanel.Children)
			{
				var nIndex = (int) button.Tag ;
				var image = (Image) button.Content ;

				if (fUserRating.HasValue && Math.Floor (fUserRating.Value) >= nIndex)
				{
					// Star highlight when a user rating is currently set.
					image.Source = UserRatedIndicatorSource ;
				}
				else if (!fUserRating.HasValue && fCommunityRating.HasValue && Math.Floor (fCommunityRating.Value) >= nIndex)
				{
					// Star highlight when only the community has rated.
					image.Source = CommunityRatedIndicatorSource ;
				}
				else if (!fUserRating.HasValue && fCommunityRating.HasValue && Math.Round (fCommunityRating.Value, MidpointRounding.AwayFromZero) >= nIndex)
				{
					// Half-star highlight when only the community has rated.
					image.Source = CommunityRatedHalfIndicatorSource ;
				}
				else
				{
					// No highlight.
					image.Source = UnratedIndicatorSource ;
				}
			}
		}

		#endregion
	}
}
