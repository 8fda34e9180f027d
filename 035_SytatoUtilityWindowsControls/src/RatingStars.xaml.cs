/*
 * Draws a row of star buttons, one per point from 1 to ScaleMaximum, and picks each button's image
 * from four indicator sources. A ScaleMaximum change rebuilds the buttons. Any rating change, or
 * an indicator change once all four indicators are set, redraws them. Hovering a star previews it
 * as a user rating, and leaving the control restores the real ratings. Clicking a star writes its
 * number to UserRating. Each button stores its 1-based number in Tag and holds an Image as
 * content; UpdateHighlight assumes every StarPanel child is built this way.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace Sytato.Utility.Windows.Controls
{
	/// <summary>
	/// Interaction logic for RatingStars.xaml
	/// </summary>
	public partial class RatingStars
	{
		#region Constructors

		public RatingStars()
		{
			InitializeComponent();
			// Subscribed on the whole control rather than on each button, so the hover preview
			// stays while moving between stars and is undone only on leaving the row.
			MouseLeave += Button_MouseLeave;
		}

		#endregion

		#region Window Properties

		public static readonly DependencyProperty ScaleMaximumProperty =
			DependencyPropertyUtility.Register<int, RatingStars>(
				"ScaleMaximum",
				0,
				instance => instance.ScaleMaximumChanged);

		public int ScaleMaximum
		{
			get { return (int) GetValue(ScaleMaximumProperty); }
			set { SetValue(ScaleMaximumProperty, value); }
		}

		public static readonly DependencyProperty CommunityRatingProperty =
			DependencyPropertyUtility.Register<double?, RatingStars>(
				"CommunityRating",
				null,
				FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
				instance => instance.RatingChanged);

		public double? CommunityRating
		{
			get { return (double?) GetValue(CommunityRatingProperty); }
			set { SetValue(CommunityRatingProperty, value); }
		}

		public static readonly DependencyProperty UserRatingProperty =
			DependencyPropertyUtility.Register<double?, RatingStars>(
				"UserRating",
				null,
				FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
				instance => instance.RatingChanged);

		public double? UserRating
		{
			get { return (double?) GetValue(UserRatingProperty); }
			set { SetValue(UserRatingProperty, value); }
		}

		#region Indicators

		public static readonly DependencyProperty UserRatedIndicatorSourceProperty =
			DependencyPropertyUtility.Register<ImageSource, RatingStars>(
				"UserRatedIndicatorSource",
				null,
				instance => instance.IndicatorChanged);

		public ImageSource UserRatedIndicatorSource
		{
			get { return (ImageSource) GetValue(UserRatedIndicatorSourceProperty); }
			set { SetValue(UserRatedIndicatorSourceProperty, value); }
		}

		public static readonly DependencyProperty CommunityRatedIndicatorSourceProperty =
			DependencyPropertyUtility.Register<ImageSource, RatingStars>(
				"CommunityRatedIndicatorSource",
				null,
				instance => instance.IndicatorChanged);

		public ImageSource CommunityRatedIndicatorSource
		{
			get { return (ImageSource) GetValue(CommunityRatedIndicatorSourceProperty); }
			set { SetValue(CommunityRatedIndicatorSourceProperty, value); }
		}

		public static readonly DependencyProperty CommunityRatedHalfIndicatorSourceProperty =
			DependencyPropertyUtility.Register<ImageSource, RatingStars>(
				"CommunityRatedHalfIndicatorSource",
				null,
				instance => instance.IndicatorChanged);

		public ImageSource CommunityRatedHalfIndicatorSource
		{
			get { return (ImageSource) GetValue(CommunityRatedHalfIndicatorSourceProperty); }
			set { SetValue(CommunityRatedHalfIndicatorSourceProperty, value); }
		}

		public static readonly DependencyProperty UnratedIndicatorSourceProperty =
			DependencyPropertyUtility.Register<ImageSource, RatingStars>(
				"UnratedIndicatorSource",
				null,
				instance => instance.IndicatorChanged);

		public ImageSource UnratedIndicatorSource
		{
			get { return (ImageSource) GetValue(UnratedIndicatorSourceProperty); }
			set { SetValue(UnratedIndicatorSourceProperty, value); }
		}

		#endregion

		#endregion

		#region Listeners

		private void ScaleMaximumChanged(int nMaxOld, int nMaxNew)
		{
			// Old buttons are discarded; the new ones are built below from scratch.
			StarPanel.Children.Clear();
			
			// Coerce the values based on the new scale and update the highlights.
			InvalidateProperty(CommunityRatingProperty);
			InvalidateProperty(UserRatingProperty);

			// Tags run from 1 to nMaxNew: a value of 0 yields no stars, and a negative value makes
			// Enumerable.Range throw ArgumentOutOfRangeException.
			foreach (var i in Enumerable.Range(1, nMaxNew))
			{
				var button = new Button
					{
						Content = new Image(),
						Focusable = false,
						Tag = i
					};

				button.MouseEnter += Button_MouseEnter;
				button.Click += Button_Click;

				StarPanel.Children.Add(button);
			}

			// The new buttons start with empty Image content, so they need a highlight pass before
			// anything shows.
			UpdateHighlight(UserRating, CommunityRating);
		}

		private void IndicatorChanged(ImageSource srcOld, ImageSource srcNew)
		{
			// Redraws only once all four sources are set. Rating and scale changes redraw
			// regardless, so images can be null until then.
			if (UnratedIndicatorSource != null && CommunityRatedHalfIndicatorSource != null &&
				CommunityRatedIndicatorSource != null && UserRatedIndicatorSource != null)
			{
				UpdateHighlight(UserRating, CommunityRating);
			}
		}

		private void RatingChanged(double? fRatingOld, double? fRatingNew)
		{
			UpdateHighlight(UserRating, CommunityRating);
		}

		private void Button_MouseEnter(object sender, MouseEventArgs e)
		{
			var button = (Button) sender;
			var nButtonTag = (int) button.Tag;
			// Star n is previewed as a user rating of n with no community rating, so stars 1 to n
			// show the user indicator and the rest show unrated.
			UpdateHighlight(nButtonTag, null /* fCommunityRating */);
		}

		private void Button_MouseLeave(object sender, MouseEventArgs e)
		{
			UpdateHighlight(UserRating, CommunityRating);
		}

		private void Button_Click(object sender, RoutedEventArgs e)
		{
			var button = (Button) sender;
			var nButtonTag = (int) button.Tag;
			// Clicking the star that already matches the rating changes nothing, so a click never
			// clears the rating. With rating 3, clicking 3 keeps 3 and clicking 4 sets 4.
			if (nButtonTag != UserRating || UserRating == null)
			{
				UserRating = nButtonTag;
			}
		}

		#endregion

		#region Utilities

		/// <summary> Updates the visual state of the StackPanel that holds the ratings stars. </summary>
		/// <param name="fUserRating">The user rating associated with the stack panel. <c>null</c> if there is no user rating.</param>
		/// <param name="fCommunityRating">The community rating associated with the stack paanel. <c>null</c> if there is no community rating.</param>
		private void UpdateHighlight(double? fUserRating, double? fCommunityRating)
		{
			// Any user rating takes precedence and hides the community rating. User 3.7 floors to
			// 3, so stars 1 to 3 show the user indicator. Community 3.5 with no user rating gives
			// full stars 1 to 3 and a half star at 4, since it rounds away from zero to 4.
			// Community 3.4 rounds to 3, so no half star appears.
			foreach (Button button in StarPanel.Children)
			{
				var nButtonTag = (int) button.Tag;
				var image = (Image) button.Content;

				if (fUserRating != null && Math.Floor(fUserRating.Value) >= nButtonTag)
				{
					image.Source = UserRatedIndicatorSource;
				}
				else if (fUserRating == null && fCommunityRating != null && Math.Floor(fCommunityRating.Value) >= nButtonTag)
				{
					image.Source = CommunityRatedIndicatorSource;
				}
				else if (fUserRating == null && fCommunityRating != null
				         && Math.Round(fCommunityRating.Value, MidpointRounding.AwayFromZero) >= nButtonTag)
				{
					image.Source = CommunityRatedHalfIndicatorSource;
				}
				else
				{
					image.Source = UnratedIndicatorSource;
				}
			}
		}

		#endregion
	}
}
