using System.Collections.ObjectModel;

namespace Lorvinix.Mobile.ViewModels
{
	/// <summary>
	/// Base class for <see cref="CollectionViewModelBase{TItem}"/> that uses a standard readonly list as its items.
	/// </summary>
	public abstract class ListViewModelBase<T>
		: CollectionViewModelBase<T>
	{
		ReadOnlyCollection<T> m_items;

		/// <summary>
		/// Items may be null until a subclass assigns them through the protected setter, which
		/// raises the Items change.
		/// </summary>
		protected ListViewModelBase(ReadOnlyCollection<T> items = null)
		{
			m_items = items;
		}

		public override ReadOnlyCollection<T> Items
		{
			get { return m_items; }
			protected set { this.SetPropertyField(() => Items, value, ref m_items); }
		}
	}
}
