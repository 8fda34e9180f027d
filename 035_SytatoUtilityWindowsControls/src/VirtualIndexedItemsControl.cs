using System.Windows;
using System.Windows.Controls;

namespace Sytato.Utility.Windows.Controls
{
	/// <summary>
	/// An items control positioned by a fractional Index (the item in view, e.g. 2.5 is halfway from the
	/// third item to the fourth); each item is shown in a ContentPresenter that GetChildAtIndex hands out.
	/// </summary>
	public class VirtualIndexedItemsControl : ItemsControl
	{
		public static readonly DependencyProperty IndexProperty = DependencyPropertyUtility.Register<double, VirtualIndexedItemsControl>("Index", 0);

		public double Index
		{
			get { return (double) GetValue(IndexProperty); }
			set { SetValue(IndexProperty, value); }
		}

		/// <summary>
		/// Gets the presenter of the item at the index (generated when it is not yet), or null outside the items.
		/// </summary>
		public ContentPresenter GetChildAtIndex(int nIndex)
		{
			if (nIndex < 0 || nIndex >= Items.Count)
				return null;
			var presenter = ItemContainerGenerator.ContainerFromIndex(nIndex) as ContentPresenter;
			if (presenter == null)
			{
				UpdateLayout();
				presenter = ItemContainerGenerator.ContainerFromIndex(nIndex) as ContentPresenter;
			}
			return presenter;
		}
	}
}
