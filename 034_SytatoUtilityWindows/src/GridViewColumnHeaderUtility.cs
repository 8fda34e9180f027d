/*
 * Keeps a GridViewColumn from being resized narrower than a minimum set as an attached MinWidth on
 * its header: setting MinWidth hooks the header's SizeChanged, and each width change below the
 * minimum writes the minimum back to the column's Width.
 */
using System.Windows;
using System.Windows.Controls;
using Sytato.Utility.Windows;

namespace Sytato.Utility.Windows
{
	public static class GridViewColumnHeaderUtility
	{
		public static readonly DependencyProperty MinWidthProperty = DependencyPropertyUtility.RegisterAttached<double, GridViewColumnHeader>(typeof(GridViewColumnHeaderUtility), "MinWidth", 0, MinWidthChanged);
		
		public static double GetMinWidth(DependencyObject dependencyObject)
		{
			return (double)dependencyObject.GetValue(MinWidthProperty);
		}

		public static void SetMinWidth(DependencyObject dependencyObject, double value)
		{
			dependencyObject.SetValue(MinWidthProperty, value);
		}

		/// <summary>
		/// Removing before adding leaves exactly one subscription however often MinWidth changes,
		/// and the handler stays attached even when MinWidth goes back to 0.
		/// </summary>
		private static void MinWidthChanged(GridViewColumnHeader target, double fOldMinWidth, double fNewMinWidth)
		{
			// Make sure the sizechanged isn't already registered.
			target.SizeChanged -= GridViewColumnHeader_SizeChanged;

			target.SizeChanged += GridViewColumnHeader_SizeChanged;
		}

		private static void GridViewColumnHeader_SizeChanged(object sender, SizeChangedEventArgs e)
		{
			GridViewColumnHeader header = (GridViewColumnHeader)sender;

			// Column could be null if the GridViewColumnHeader was initialized before the GridViewColumn
			if (header.Column == null)
				return;
			double fMinWidth = GridViewColumnHeaderUtility.GetMinWidth(header);
			if (e.WidthChanged)
			{
				// With MinWidth 40, dragging the column to 25 sets Column.Width back to 40.
				if (e.NewSize.Width < fMinWidth)
				{
					header.Column.Width = fMinWidth;
					e.Handled = true;
				}
			}
		}

	}
}
