using System.Collections.ObjectModel;
using MvvmCross.Core.ViewModels;

namespace Lorvinix.Mobile.ViewModels
{
	/// <summary>
	/// Represents a <see cref="ListViewModelBase{ViewModelInfo}"/> that pushes a new view model when the selected
	/// item changes.
	/// </summary>
	public abstract class NavigationViewModelBase
		: ListViewModelBase<ViewModelInfo>
	{
		protected NavigationViewModelBase(ReadOnlyCollection<ViewModelInfo> items)
			: base(items)
		{
		}

		/// <summary>
		/// Selecting an item navigates to its view model instead of only recording the selection.
		/// </summary>
		protected override void SelectItemCore(ViewModelInfo item)
		{
			ShowViewModel(item.ViewModelType, item.Parameters);
		}
	}
}
