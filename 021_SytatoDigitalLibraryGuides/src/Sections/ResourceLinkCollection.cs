using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using Sytato.Utility;
using Sytato.Utility.IfNotNull;
using Sytato.Utility.Windows.Controls;
using Sytato.Utility.Xml;
using Sytato.DigitalLibrary.Text;
using Sytato.Utility.Windows.Globalization;
using Sytato.Utility.Windows;
using System.Collections.ObjectModel;
using Sytato.Utility.ViewModels;
using Clump = Sytato.DigitalLibrary.Clump;

namespace Sytato.DigitalLibrary.Guides.Sections
{
	/// <summary>
	/// A collection of resource links.
	/// </summary>
	[ObjectiveCVisible]
	public class ResourceLinkCollection : NotifyPropertyChangedBase
	{
		#region Construction
		public ResourceLinkCollection()
			: this( null )
		{
		}

		/// <summary>
		/// With a null executor, actions run directly and no undo entry is recorded.
		/// </summary>
		public ResourceLinkCollection( Action<UndoableOperation> fnExecute )
			: this( fnExecute, ListUtility.CreateReadOnlyCollection<ResourceLink>() )
		{
		}

		public ResourceLinkCollection( Action<UndoableOperation> fnExecute, IEnumerable<ResourceLink> seqLinks )
		{
			m_fnExecute = fnExecute;
			m_collItems = ObservableCollectionUtility.Create<ResourceLink>();

			// Links are routed through Add so each one gets the star-change handler subscribed.
			AddRange( seqLinks );
			m_collReadOnlyItems = new ReadOnlyObservableCollection<ResourceLink>( m_collItems );
		}
		
		#endregion

		/// <summary>
		/// The name of the <see cref="NeedsSaving"/> property.
		/// </summary>
		public static readonly string NeedsSavingProperty = ExpressionUtility.GetPropertyName<ResourceLinkCollection, bool>( s => s.NeedsSaving );

		/// <summary>
		/// Gets the collection of resource links
		/// </summary>
		public ReadOnlyObservableCollection<ResourceLink> Items
		{
			get
			{
				return m_collReadOnlyItems;
			}
		}

		/// <summary>
		/// Each get returns a new Behavior object bound to this collection.
		/// </summary>
		public IBehavior AscendSelectedResultsBehavior
		{
			get
			{
				return new Behavior( AscendSelectedResults );
			}
		}

		public IBehavior DescendSelectedResultsBehavior
		{
			get
			{
				return new Behavior( DescendSelectedResults );
			}
		}

		public IBehavior DropBehavior
		{
			get
			{
				// A drop is accepted only when the dragged item is a ResourceLink already in this
				// list; other items are ignored.
				return new Behavior<ItemInsertionRequest>(
					request => ( request.Item as ResourceLink ).IfNotNull( link =>
						MoveItem( request.OriginalIndex, request.TargetIndex ) ),
					request => request.IfNotNull( r => ( r.Item as ResourceLink ).IfNotNull( link =>
						m_collItems.Contains( link ) ) ) );

			}
		}

		public IBehavior RemoveSelectedResultsBehavior
		{
			get
			{
				return new Behavior<ResourceLink>( result =>
				{
					// A null argument means the command applies to every selected link rather than
					// to a single one.
					if( result == null )
					{
						RemoveSelectedResults();
						return;
					}

					// The rest of the items will have changed their positions
					NeedsSaving = true;

					// The index is captured before removal so undo can reinsert the link at its
					// original place.
					var nOldIndex = m_collItems.IndexOf( result );
					ExecuteUndoableAction( () => RemoveLink( result ), () => InsertLink( nOldIndex, result ) );
				} );
			}
		}
		public IBehavior SelectAllBehavior
		{
			get
			{
				return new Behavior( () =>
				{
					m_collItems.ForEach( link => link.IsSelected = true );
				} );
			}
		}
		
		#region Command methods
		/// <summary>
		/// Moves selected results up to the next lowest milestone, if possible.
		/// </summary>
		private void AscendSelectedResults()
		{
			// The original indices are recorded so undo can move each link back.
			var listSelected =
				Items.Where( link => link.IsSelected ).
				Select( link => new { result = link, index = m_collItems.IndexOf( link ) } ).
				ToList();

			// This is the index just above the first selected link that isn't at the top. For
			// example, with links 2 and 4 selected the boundary is 1; with no such link FindIndex
			// returns -1, giving -2, and the method returns.
			var nBoundary =
				m_collItems.FindIndex( link => link.IsSelected && m_collItems.IndexOf( link ) > 0 ) - 1;

			if( nBoundary < 0 )
				return;

			// Selected links are moved to the boundary in reverse order, so they end up there in
			// their original relative order.
			listSelected.Reverse();
			ExecuteUndoableAction(
				() => listSelected.ForEach( item => m_collItems.Move( m_collItems.IndexOf( item.result ), nBoundary ) ),
				() => listSelected.ForEach( item => m_collItems.Move( m_collItems.IndexOf( item.result ), item.index ) ) );
		}
		#endregion

		/// <summary>
		/// Adds a new link to the end of the list.
		/// </summary>
		/// <param name="link"></param>
		public void Add( ResourceLink link )
		{
			// Subscribe before adding so star changes on the new link are tracked.
			link.PropertyChanged += ResourceLink_PropertyChanged;
			m_collItems.Add( link );
		}

		/// <summary>
		/// Adds the sequence to the collection of links.
		/// </summary>
		public void AddRange( IEnumerable<ResourceLink> seqLinks )
		{
			seqLinks.ForEach( Add );
		}

		/// <summary>
		/// Saves all links in the collection to XML
		/// </summary>
		public void SaveLinksToXml( XmlWriter writer )
		{
			RatedRange.SaveLinksToXml( Items, writer );
			// Cleared only after the write has been issued, so a throwing writer leaves the flag
			// set.
			NeedsSaving = false;
		}

		#region Command methods
		/// <summary>
		/// Moves selected results down to the next highest milestone, if possible.
		/// </summary>
		private void DescendSelectedResults()
		{
			var listSelected =
				Items.Where( link => link.IsSelected ).
				Select( link => new { milestone = link, index = m_collItems.IndexOf( link ) } ).
				ToList();

			// This is one past the last selected link that isn't at the bottom. When there is no
			// such link, IndexOf(null) returns -1, the result becomes 0, and the method returns.
			var nBoundary =
				m_collItems.IndexOf(
				m_collItems.LastOrDefault( link => link.IsSelected && m_collItems.IndexOf( link ) < m_collItems.Count - 1 ) ) + 1;

			if( nBoundary == 0 )
				return;

			ExecuteUndoableAction(
				() => listSelected.ForEach( item => m_collItems.Move( m_collItems.IndexOf( item.milestone ), nBoundary ) ),
				() => listSelected.ForEach( item => m_collItems.Move( m_collItems.IndexOf( item.milestone ), item.index ) ) );
		}

		/// <summary>
		/// Removes the selected results.
		/// </summary>
		private void RemoveSelectedResults()
		{
			var listSelected =
				Items.Where( link => link.IsSelected ).
				Select( link => new { result = link, index = m_collItems.IndexOf( link ) } ).
				ToList();

			// The rest of the items will have changed their positions
			NeedsSaving = true;

			ExecuteUndoableAction(
				() => listSelected.ForEach( item => RemoveLink( item.result ) ),
				() => listSelected.ForEach( item => InsertLink( item.index, item.result ) ) );
		}
		#endregion

		#region Handlers
		/// <summary>
		/// Unsubscribe on removal so a removed link no longer affects NeedsSaving.
		/// </summary>
		private void RemoveLink( ResourceLink link )
		{
			m_collItems.Remove( link );
			link.PropertyChanged -= ResourceLink_PropertyChanged;
		}

		private void InsertLink( int index, ResourceLink link )
		{
			m_collItems.Insert( index, link );
			link.PropertyChanged += ResourceLink_PropertyChanged;
		}
		#endregion

		/// <summary>
		/// Gets or sets a value indicating whether the links have changed since the last time they were loaded or saved.
		/// </summary>
		protected bool NeedsSaving
		{
			// Set by removals and star changes, and cleared only by SaveLinksToXml.
			get
			{
				return m_bNeedsSaving;
			}
			private set
			{
				SetPropertyField( NeedsSavingProperty, value, ref m_bNeedsSaving );
			}
		}
		
		private void ResourceLink_PropertyChanged( object sender, System.ComponentModel.PropertyChangedEventArgs e )
		{
			// Only a star change marks the list dirty; selection changes are ignored.
			if( e.HasChanged( ResourceLink.IsStarredProperty ) )
				NeedsSaving = true;
		}
		
		#region Implementation
		private void MoveItem( int nOriginalIndex, int nTargetIndex )
		{
			var nOldIndex = nOriginalIndex;
			var nNewIndex = nTargetIndex;
			// Registers no undo delegate, so a drop-move is executed with no explicit undo action.
			ExecuteUndoableAction( () =>
				{
					m_collItems.Move( nOldIndex, nNewIndex );
					var nSwap = nOldIndex;
					nOldIndex = nNewIndex;
					nNewIndex = nSwap;
				} );
		}

		#region Actions
		// Helper methods for performing undoable actions.
		void ExecuteUndoableAction( Action fnDo )
		{
			if( m_fnExecute != null )
				m_fnExecute( new UndoableAction( fnDo ) );
			else
				fnDo();
		}

		void ExecuteUndoableAction( Action fnDo, Action fnUndo )
		{
			if( m_fnExecute != null )
				m_fnExecute( new UndoableAction( fnDo, fnUndo ) );
			else
				fnDo();
		}
		#endregion
		#endregion

		#region Private Fields
		private readonly Action<UndoableOperation> m_fnExecute;
		private readonly ObservableCollection<ResourceLink> m_collItems;
		private readonly ReadOnlyObservableCollection<ResourceLink> m_collReadOnlyItems;
		private bool m_bNeedsSaving;
		#endregion
	}
}
