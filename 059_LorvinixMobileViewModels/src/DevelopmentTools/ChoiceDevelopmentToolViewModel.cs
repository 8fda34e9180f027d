using System.Collections.ObjectModel;

namespace Lorvinix.Mobile.ViewModels.DevelopmentTools
{
	public abstract class ChoiceDevelopmentToolViewModel
		: DevelopmentToolViewModel
	{
		protected ChoiceDevelopmentToolViewModel(string title)
			: base(title)
		{
		}

		public static string SelectedItemProperty = "SelectedItem";
		public static string SelectedItemIndexProperty = "SelectedItemIndex";

		public abstract ReadOnlyCollection<string> Items { get; }

		/// <summary>
		/// Currently selected item. Will be null when the user hasn't selected anything (if no default was set).
		/// </summary>
		public abstract string SelectedItem { get; set; }

		public int SelectedItemIndex
		{
			// Returns -1 when nothing is selected.
			get { return Items.IndexOf(SelectedItem); }
			set
			{
				// value must be a valid index into Items, otherwise the indexer throws.
				// Reselecting the same item raises no change.
				if (SelectedItem != Items[value])
				{
					SelectedItem = Items[value];
					RaisePropertyChanged(() => SelectedItemIndex);
				}
			}
		}
	}
}
