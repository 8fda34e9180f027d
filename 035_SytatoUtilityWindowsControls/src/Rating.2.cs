/*
 * A rating control with a community rating and a user rating, both nullable and capped at
 * ScaleMaximum. A read-only EffectiveRating shows the user's rating when set and the community
 * rating otherwise. Values flow through coercion: changing either rating or the scale re-coerces
 * what depends on it. Any change of UserRating raises the bubbling RatingChange event, and a
 * class-wide command clears the user rating.
 */
using System;
using System.Windows;
using System.Windows.Input;

namespace Sytato.Utility.Windows.Controls
{
	public class Rating : System.Windows.Controls.Control
	{
		static Rating()
		{
			// The static fields have no initializers and get their values here. CoerceRating reads
			// ScaleMaximumProperty, which is registered later, but coercion only runs on
			// instances.
			CommunityRatingProperty = DependencyProperty.Register(
				"CommunityRating", typeof(double?), typeof(Rating), new PropertyMetadata(null, CommunityRatingChanged, CoerceRating));

			// UserRating binds two-way by default, so a rating chosen in the control flows back to
			// the bound source.
			UserRatingProperty = DependencyProperty.Register(
				"UserRating", typeof(double?), typeof(Rating),
				new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, UserRatingChanged, CoerceRating));

			ScaleMaximumProperty = DependencyProperty.Register(
				"ScaleMaximum", typeof(int), typeof(Rating), new PropertyMetadata(5, ScaleMaximumChanged));

			EffectiveRatingPropertyKey = DependencyProperty.RegisterReadOnly(
				"EffectiveRating", typeof(double?), typeof(Rating), new PropertyMetadata(null, null, CoerceEffectiveRating));

			EffectiveRatingProperty = EffectiveRatingPropertyKey.DependencyProperty;



			RatingChangeEvent = EventManager.RegisterRoutedEvent("RatingChange", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(Rating));

			ClearUserRatingCommand = new RoutedCommand("ClearUserRatingCommand", typeof(Rating));



			DefaultStyleKeyProperty.OverrideMetadata(typeof(Rating), new FrameworkPropertyMetadata(typeof(Rating)));

			CommandManager.RegisterClassCommandBinding(
				typeof(Rating),
				new CommandBinding(
					ClearUserRatingCommand,
					ClearUserRatingCommandExecuted,
					ClearUserRatingCommandCanExecute));
		}

		public double? EffectiveRating
		{
			get { return (double?)GetValue(EffectiveRatingProperty); }
		}

		public double? CommunityRating
		{
			get { return (double?)GetValue(CommunityRatingProperty); }
			set { SetValue(CommunityRatingProperty, value); }
		}

		public double? UserRating
		{
			get { return (double?)GetValue(UserRatingProperty); }
			set { SetValue(UserRatingProperty, value); }
		}

		public int ScaleMaximum
		{
			get { return (int)GetValue(ScaleMaximumProperty); }
			set { SetValue(ScaleMaximumProperty, value); }
		}

		public event RoutedEventHandler RatingChange
		{
			add { AddHandler(RatingChangeEvent, value); }
			remove { RemoveHandler(RatingChangeEvent, value); }
		}


		private static object CoerceEffectiveRating(DependencyObject obj, object value)
		{
			Rating r = obj as Rating;

			if(r != null)
			{
				// Ignores the passed value and computes from the two ratings. With UserRating null
				// and CommunityRating 3.5 the result is 3.5; with UserRating 4 it is 4, whatever
				// CommunityRating is.
				return r.UserRating ?? r.CommunityRating;
			}

			return null;
		}

		private static object CoerceRating(DependencyObject obj, object value)
		{
			double? rating = (double?)value;

			if(rating == null)
			{
				return null;
			}

			double scaleMax = (int)obj.GetValue(ScaleMaximumProperty);

			// Only the upper end is capped: with ScaleMaximum 5, a value of 7 becomes 5, while
			// negatives pass unchanged. Coercion keeps the base value, so lowering the scale to 3
			// turns 4.2 into 3, and raising it back to 5 restores 4.2.
			return Math.Min(scaleMax, (double)rating);
		}


		private static void ScaleMaximumChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
		{
			// If either rating changes under the new maximum, its changed callback then re-coerces
			// EffectiveRating.
			obj.CoerceValue(CommunityRatingProperty);
			obj.CoerceValue(UserRatingProperty);
		}

		private static void CommunityRatingChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
		{
			obj.CoerceValue(EffectiveRatingProperty);
		}

		private static void UserRatingChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
		{
			obj.CoerceValue(EffectiveRatingProperty);
			Rating r = obj as Rating;

			if(r != null)
			{
				// RatingChange fires on every effective change of UserRating, including a clamp
				// from a smaller scale and the clear command; CommunityRating changes don't raise
				// it.
				r.RaiseEvent(new RoutedEventArgs(Rating.RatingChangeEvent, r));
			}
		}


		private static void ClearUserRatingCommandCanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			Rating r = sender as Rating;

			e.CanExecute = r.UserRating != null;
		}

		private static void ClearUserRatingCommandExecuted(object sender, ExecutedRoutedEventArgs e)
		{
			Rating r = sender as Rating;

			// Clearing makes EffectiveRating fall back to CommunityRating and raises RatingChange
			// through UserRatingChanged.
			r.UserRating = null;
		}


		// Dependency Properties
		public static readonly DependencyProperty EffectiveRatingProperty;
		public static readonly DependencyProperty CommunityRatingProperty;
		public static readonly DependencyProperty UserRatingProperty;
		public static readonly DependencyProperty ScaleMaximumProperty;

		// Routed Events
		public static readonly RoutedEvent RatingChangeEvent;

		// Commands
		public static readonly RoutedCommand ClearUserRatingCommand;

		// Protected Keys
		private static readonly DependencyPropertyKey EffectiveRatingPropertyKey;
	}
}
