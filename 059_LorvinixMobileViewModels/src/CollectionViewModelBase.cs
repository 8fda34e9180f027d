using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Lorvinix.Mobile.ViewModels
{
	/// <summary>
	/// A view model over a list of items, one of which can be selected.
	/// </summary>
	public abstract class CollectionViewModelBase<T>
		: ViewModelBase
	{
		T m_selectedItem;

		public abstract ReadOnlyCollection<T> Items { get; protected set; }

		public T SelectedItem
		{
			get { return m_selectedItem; }
			private set { SetPropertyField(() => SelectedItem, value, ref m_selectedItem); }
		}

		public void SelectItem(T item)
		{
			SelectItemCore(item);
		}

		/// <summary>
		/// By default selecting an item records it as the selected item.
		/// </summary>
		protected virtual void SelectItemCore(T item)
		{
			SelectedItem = item;
		}

		/// <summary>
		/// Called with the parameters of a later request for this view model; the default ignores them.
		/// </summary>
		public virtual void OnNewRequest(IDictionary<string, string> parameters)
		{
		}
	}
}
