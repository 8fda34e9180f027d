/*
 * Produces a Separator that honours only VisibilityBinding, ignoring caption, command, style and
 * submenu settings.
 */
namespace Sytato.Utility.Windows
{
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Data;

	public sealed class SeparatorModel : MenuItemModel
	{
		public override Control CreateMenuItem()
		{
			var item = new Separator();
			if (VisibilityBinding != null)
			{
				BindingOperations.SetBinding(item, Separator.VisibilityProperty, VisibilityBinding);
			}
			return item;
		}
	}
}
