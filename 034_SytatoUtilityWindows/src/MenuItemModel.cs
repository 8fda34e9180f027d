/*
 * Describes one menu entry that can be declared in markup and turned into a WPF MenuItem on
 * demand. Nested entries in markup fill SubmenuItems, the content property. CreateMenuItem copies
 * the plain values first and then applies each binding that is set on top of them. It hands
 * SubmenuItems to MenuItemUtility for the new item.
 */
namespace Sytato.Utility.Windows
{
	using System.Collections.ObjectModel;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Data;
	using System.Windows.Input;
	using System.Windows.Markup;

	[ContentProperty("SubmenuItems")]
	public class MenuItemModel
	{
		public MenuItemModel()
		{
			SubmenuItems = ObservableCollectionUtility.Create<MenuItemModel>();
		}

		public string Caption { get; set; }
		public BindingBase CaptionBinding { get; set; }
		public ICommand Command { get; set; }
		public object CommandParameter { get; set; }
		public BindingBase CommandParameterBinding { get; set; }
		public BindingBase BehaviorBinding { get; set; }
		public BindingBase VisibilityBinding { get; set; }
		public BindingBase IsEnabledBinding { get; set; }
		public BindingBase IsCheckedBinding { get; set; }
		public bool IsDefault { get; set; }
		public bool StaysOpenOnClick { get; set; }
		public ObservableCollection<MenuItemModel> SubmenuItems { get; private set; }
		public Style MenuItemStyle { get; set; }

		/// <summary>
		/// Bindings are applied after the plain values, so CaptionBinding replaces Caption and
		/// CommandParameterBinding replaces CommandParameter when both are set. The method is
		/// overridable so a subclass can produce a different control.
		/// </summary>
		public virtual Control CreateMenuItem()
		{
			var item = new MenuItem
			{
				Header = Caption,
				FontWeight = IsDefault ? FontWeights.Bold : FontWeights.Normal,
				Command = Command,
				CommandParameter = CommandParameter,
				StaysOpenOnClick = StaysOpenOnClick
			};
			MenuItemUtility.SetMenuItems(item, SubmenuItems);
			// Assigned only when given, so otherwise the item keeps its implicit or default style.
			if (MenuItemStyle != null)
			{
				item.Style = MenuItemStyle;
			}
			if (CaptionBinding != null)
			{
				BindingOperations.SetBinding(item, MenuItem.HeaderProperty, CaptionBinding);
			}
			if (CommandParameterBinding != null)
			{
				BindingOperations.SetBinding(item, MenuItem.CommandParameterProperty, CommandParameterBinding);
			}
			if (BehaviorBinding != null)
			{
				BindingOperations.SetBinding(item, CommandUtility.BehaviorProperty, BehaviorBinding);
			}
			if (VisibilityBinding != null)
			{
				BindingOperations.SetBinding(item, MenuItem.VisibilityProperty, VisibilityBinding);
			}
			if (IsEnabledBinding != null)
			{
				BindingOperations.SetBinding(item, MenuItem.IsEnabledProperty, IsEnabledBinding);
			}
			if (IsCheckedBinding != null)
			{
				// Supplying IsCheckedBinding also makes the item checkable, so a click toggles
				// IsChecked; otherwise IsCheckable keeps its default.
				item.IsCheckable = true;
				BindingOperations.SetBinding(item, MenuItem.IsCheckedProperty, IsCheckedBinding);
			}
			return item;
		}
	}
}
