/*
 * A WPF control that holds a user rating and a community rating on an integer scale, which
 * defaults to 1 to 5. It exposes a read-only EffectiveRating, which is the user rating when one is
 * set and the community rating otherwise. Both ratings are coerced: values below ScaleMinimum
 * become null and values above ScaleMaximum are capped. Changing either scale bound coerces both
 * ratings again. Setting UserRating updates EffectiveRating and raises the bubbling RatingChange
 * event. Arrow keys, Delete, Escape and ClearUserRatingCommand all work by writing UserRating, so
 * every edit goes through the same coercion and change path.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Sytato.Utility.Windows.Controls
{
	public class Rating : Control
	{
		public static readonly DependencyProperty IsContextMenuEnabledProperty;
		public static readonly DependencyProperty EffectiveRatingProperty;
		public static readonly DependencyProperty CommunityRatingProperty;
		public static readonly DependencyProperty CommunityRatingCountProperty;
		public static readonly DependencyProperty UserRatingProperty;
		public static readonly DependencyProperty ScaleMinimumProperty;
		public static readonly DependencyProperty ScaleMaximumProperty;

		public static readonly RoutedEvent RatingChangeEvent;

		public static readonly RoutedCommand ClearUserRatingCommand;

		#region Constructors

		static Rating()
		{
			IsContextMenuEnabledProperty = DependencyProperty.Register(
				"IsContextMenuEnabled",
				typeof (bool),
				typeof (Rating),
				new PropertyMetadata(true));

			CommunityRatingProperty = DependencyProperty.Register(
				"CommunityRating",
				typeof(double?),
				typeof(Rating),
				new PropertyMetadata(null, (o, e) => o.CoerceValue(EffectiveRatingProperty), CoerceRating));

			CommunityRatingCountProperty = DependencyProperty.Register(
				"CommunityRatingCount",
				typeof(long?),
				typeof(Rating));

			UserRatingProperty = DependencyProperty.Register(
				"UserRating",
				typeof (double?),
				typeof (Rating),
				new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, UserRatingChanged, CoerceRating));

			ScaleMinimumProperty = DependencyProperty.Register(
				"ScaleMinimum",
				typeof (int),
				typeof (Rating),
				new PropertyMetadata(1, ScaleChanged));

			ScaleMaximumProperty = DependencyProperty.Register(
				"ScaleMaximum",
				typeof (int),
				typeof (Rating),
				new PropertyMetadata(5, ScaleChanged));

			RatingChangeEvent = EventManager.RegisterRoutedEvent(
				"RatingChange",
				RoutingStrategy.Bubble,
				typeof (RoutedEventHandler),
				typeof (Rating));

			ClearUserRatingCommand = new RoutedCommand("ClearUserRatingCommand", typeof(Rating));

			DefaultStyleKeyProperty.OverrideMetadata(typeof(Rating), new FrameworkPropertyMetadata(typeof(Rating)));

			// Class-level binding, so every Rating handles the command; CanExecute is true only
			// while a user rating exists.
			CommandManager.RegisterClassCommandBinding(
				typeof(Rating),
				new CommandBinding(ClearUserRatingCommand, ClearUserRatingCommandExecuted, ClearUserRatingCommandCanExecute));

			// EffectiveRatingPropertyKey is a field initializer and has already run before this
			// body, so its public identifier can be taken here. The change callbacks later pass
			// that identifier to CoerceValue.
			EffectiveRatingProperty = EffectiveRatingPropertyKey.DependencyProperty;
		}

		#endregion

		#region Properties

		public bool IsContextMenuEnabled
		{
			get { return (bool) GetValue(IsContextMenuEnabledProperty); }
			set { SetValue(IsContextMenuEnabledProperty, value); }
		}



		/// <summary>
		/// Nothing ever sets this property; its value comes entirely from CoerceEffectiveRating
		/// each time CoerceValue is called.
		/// </summary>
		private static readonly DependencyPropertyKey EffectiveRatingPropertyKey = DependencyProperty.RegisterReadOnly(
			"EffectiveRating",
			typeof (double?),
			typeof (Rating),
			new PropertyMetadata(null, null, CoerceEffectiveRating));

		public double? EffectiveRating
		{
			get { return (double?) GetValue(EffectiveRatingProperty); }
		}

		public double? CommunityRating
		{
			get { return (double?) GetValue(CommunityRatingProperty); }
			set { SetValue(CommunityRatingProperty, value); }
		}

		public long? CommunityRatingCount
		{
			get { return (long?) GetValue(CommunityRatingCountProperty); }
			set { SetValue(CommunityRatingCountProperty, value); }
		}

		public double? UserRating
		{
			get { return (double?) GetValue(UserRatingProperty); }
			set { SetValue(UserRatingProperty, value); }
		}

		public int ScaleMinimum
		{
			get { return (int) GetValue(ScaleMinimumProperty); }
			set { SetValue(ScaleMinimumProperty, value); }
		}

		public int ScaleMaximum
		{
			get { return (int) GetValue(ScaleMaximumProperty); }
			set { SetValue(ScaleMaximumProperty, value); }
		}

		#endregion

		#region Events

		public event RoutedEventHandler RatingChange
		{
			add { AddHandler(RatingChangeEvent, value); }
			remove { RemoveHandler(RatingChangeEvent, value); }
		}

		#endregion

		protected override void OnKeyDown(KeyEventArgs e)
		{
			switch (e.Key)
			{
			case Key.Escape:
				// With no user rating, Escape leaves the switch without being marked handled.
				if (UserRating != null)
				{
					ClearUserRating();
					e.Handled = true;
					return;
				}
				break;

			case Key.Delete:
				ClearUserRating();
				e.Handled = true;
				return;

			case Key.Left:
				// Values outside the scale are coerced: with scale 1 to 5, Left from 1 gives 0,
				// which becomes null. Left from no rating starts at ScaleMinimum.
				UserRating = UserRating != null ? new double?(UserRating.GetValueOrDefault() - 1) : ScaleMinimum;
				e.Handled = true;
				return;

			case Key.Right:
				// With scale 1 to 5, Right from 5 gives 6, which is capped to 5. Right from no
				// rating starts at ScaleMinimum.
				UserRating = UserRating != null ? new double?(UserRating.GetValueOrDefault() + 1) : ScaleMinimum;
				e.Handled = true;
				return;

			default:
				base.OnKeyDown(e);
				break;
			}
		}

		/// <summary>
		/// The incoming value is ignored and the result is derived from the two ratings; any object
		/// that is not a Rating gets null.
		/// </summary>
		private static object CoerceEffectiveRating(DependencyObject obj, object value)
		{
			var rating = obj as Rating;
			if (rating != null)
			{
				var userRating = rating.UserRating;
				return userRating.HasValue ? new double?(userRating.GetValueOrDefault()) : rating.CommunityRating;
			}

			return null;
		}

		/// <summary>
		/// With the default scale 1 to 5: 0.5 becomes null, 3.4 stays 3.4, and 7.2 becomes 5.
		/// </summary>
		private static object CoerceRating(DependencyObject obj, object value)
		{
			var rating = (double?) value;
			if (!rating.HasValue)
				return null;
			
			var nMin = (int)obj.GetValue(ScaleMinimumProperty);
			var nMax = (int)obj.GetValue(ScaleMaximumProperty);
			if (rating.Value < nMin)
				return null;

			return Math.Min(rating.Value, nMax);
		}

		private static void ScaleChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
		{
			// Coercion reads the current bounds, so recoercing both ratings applies the new scale
			// to values that are already set.
			obj.CoerceValue(CommunityRatingProperty);
			obj.CoerceValue(UserRatingProperty);
		}

		private static void UserRatingChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
		{
			var rating = obj as Rating;
			if (rating != null)
			{
				// EffectiveRating is updated before the event is raised, so handlers already see
				// the new effective value.
				rating.CoerceValue(EffectiveRatingProperty);
				var newEventArgs = new RoutedEventArgs(RatingChangeEvent, rating);
				rating.RaiseEvent(newEventArgs);
			}
		}

		private static void ClearUserRatingCommandCanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = ((Rating) sender).UserRating.HasValue;
		}

		private static void ClearUserRatingCommandExecuted(object sender, ExecutedRoutedEventArgs e)
		{
			((Rating)sender).ClearUserRating();
		}

		private void ClearUserRating()
		{
			UserRating = null;
		}
	}
}
