/*
 * Builds a generic tree in which each node holds a parent link and an observable child list that
 * is exposed read-only. InsertChild and the private Parent setter keep both ends of every link in
 * agreement: a node leaves its old parent before joining a new one, and cycles are refused. Each
 * parent listens to its children's property changes and reports them as its own Children change.
 * Helpers find the root and list nodes level by level.
 */
#region Using Directives

using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.ComponentModel;
using Sytato.Utility;
using Sytato.Utility.Windows;
using System.Linq.Expressions;

using HistoryItem = Sytato.Utility.TupleStruct<int, Sytato.DigitalLibrary.Syntax.TreeNode<Sytato.DigitalLibrary.Syntax.SyntaxQueryNode>>;

#endregion

namespace Sytato.DigitalLibrary.Syntax
{
	/// <summary>
	/// This class represents a non-root node in a tree.
	/// </summary>
	/// <since>5.0.23</since>
	[ObjectiveCVisible]
	public class TreeNode<T> : NotifyPropertyChangedBase
	{
		/// <since>9.7</since>
		public static readonly string ChildrenProperty = ExpressionUtility.GetPropertyName((TreeNode<T> x) => x.Children);
		/// <since>9.7</since>
		public static readonly string ParentProperty = ExpressionUtility.GetPropertyName((TreeNode<T> x) => x.Parent);
		/// <since>9.7</since>
		protected TreeNode<T> m_parent;
		/// <since>9.7</since>
		protected ObservableCollection<TreeNode<T>> m_children;

		/// <since>9.7</since>
		protected ReadOnlyObservableCollection<TreeNode<T>> m_readOnlyChildren;
		/// <since>9.7</since>
		public ReadOnlyObservableCollection<TreeNode<T>> Children
		{
			get
			{
				return m_readOnlyChildren;
			}
		}

		/// <since>9.7</since>
		public virtual TreeNode<T> Parent
		{
			get
			{
				return m_parent;
			}
			private set
			{
				if (value == this)
				{
					throw new InvalidOperationException("Cannot add a node as a parent of itself.");
				}

				// Removing the node here means any assignment to Parent, including the null set by
				// Disassociate, also takes the node out of the old parent's list.
				if((m_parent != null) && m_parent.Children.Contains(this))
				{
					m_parent.m_children.Remove(this);
				}
				
				this.SetPropertyField(ParentProperty, value, ref m_parent);
			}
		}


		/// <since>9.7</since>
		public TreeNode() : this(Enumerable.Empty<TreeNode<T>>())
		{
		}

		/// <since>5.0.23</since>
		public TreeNode(IEnumerable<TreeNode<T>> seqChildren)
		{
			this.m_parent = null;
			this.m_children = ObservableCollectionUtility.Create<TreeNode<T>>(Enumerable.Empty<TreeNode<T>>());
			this.m_readOnlyChildren = new ReadOnlyObservableCollection<TreeNode<T>>(m_children);
			// Initial children go through AddChild one by one, so they get the same checks, parent
			// link and subscription as later additions.
			AddChildren(seqChildren);
		}
		
		#region helpers
		
		/// <since>5.0.24</since>
		public bool IsLeaf
		{
			get
			{
				return !Children.Any();
			}
		}

		/// <since>5.0.24</since>
		public bool IsDescendantOf(TreeNode<T> other)
		{
			if(this.Parent == null)
				return false;

			if (this.Parent == other)
				return true;
			else
				return this.Parent.IsDescendantOf(other);
		}
		#endregion //helpers


		/// <since>5.0.24</since>
		public void AddChild(TreeNode<T> node)
		{
			// Re-adding an existing child moves it to the end. With children [a, b, c],
			// AddChild(a) first removes a, leaving [b, c], and then inserts it at index 2, giving
			// [b, c, a].
			if (node.Parent == this)
			{
				RemoveChild(node);
			}
			InsertChild(Children.Count, node);
		}
		
		/// <since>5.0.24</since>
		public void AddChildren(IEnumerable<TreeNode<T>> nodes)
		{
			nodes.EmptyIfNull().ForEach(AddChild);
		}
		
		/// <since>5.0.24</since>
		public void InsertChild(int nIndex, TreeNode<T> node)
		{
			if (node == this)
			{
				throw new InvalidOperationException("Cannot add a node as a child of itself.");
			}

			if (this.IsDescendantOf(node))
			{
				throw new InvalidOperationException("Cannot add a node as a child of its own descendant.");
			}

			if (node.Parent != null)
			{
				node.Parent.RemoveChild(node);
			}
			
			node.Parent = this;
			node.PropertyChanged += Node_PropertyChanged;

			this.m_children.Insert(nIndex, node);

			RaisePropertyChanged("IsLeaf");
		}
		

		private void Node_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Child changes other than Parent are raised again as this node's Children change.
			// That change is not a Parent change either, so it climbs the tree to the root.
			if (e.PropertyName != ParentProperty)
			{
				RaisePropertyChanged(ChildrenProperty);
			}
		}

		/// <since>5.0.24</since>
		public bool RemoveChild(TreeNode<T> node)
		{
			// Disassociate also clears the node's Parent. The node is already out of the list by
			// then, so the setter finds nothing more to remove.
			bool fRemoved = m_children.Remove(node);
			Disassociate(node);

			RaisePropertyChanged("IsLeaf");
			
			return fRemoved;
		}

		/// <since>5.0.24</since>
		public void Disassociate(TreeNode<T> node)
		{
			node.PropertyChanged -= Node_PropertyChanged;
			node.Parent = null;
		}
		
		/// <since>5.0.24</since>
		public void ClearChildren()
		{
			// Cleared children are detached from this node, as in RemoveChild.
			foreach (TreeNode<T> child in this.m_children.ToList())
			{
				Disassociate(child);
			}
			this.m_children.Clear();
			RaisePropertyChanged("IsLeaf");
		}
		
		/// <since>9.0</since>
		public TreeNode<T> GetRoot()
		{
			if (m_parent != null)
			{
				return m_parent.GetRoot();
			}
			else
			{
				return this;
			}
		}



		public IEnumerable<TupleStruct<int, TreeNode<T>>> GetChildrenAndSelfByDepth(int nDepth)
		{
			List<TupleStruct<int, TreeNode<T>>> list = new List<TupleStruct<int, TreeNode<T>>>() { new TupleStruct<int, TreeNode<T>>(nDepth, this) };
			foreach(TreeNode<T> child in this.Children)
			{
				list.AddRange(child.GetChildrenAndSelfByDepth(nDepth + 1));
			}
			// OrderBy is stable, so nodes keep their pre-order within each depth. A root with
			// children A (which has child A1) and B is collected as root, A, A1, B and returned as
			// root, A, B, A1.
			return list.OrderBy(t => t.First);
		}
		
		/// <summary>
		/// This function will return all the nodes parented by this node, in the order in
		/// which they are expected to appear in the Choice palette.
		/// </summary>
		/// <since>9.0</since>
		public IEnumerable<S> GetAllNodes<S>()
		{
			// Starts from the root, so every node of the same tree yields the same sequence. Cast
			// throws InvalidCastException during enumeration if a node is not an S.
			return GetRoot()
					.GetChildrenAndSelfByDepth(0)
					.Select(g => g.Second) // unwrap depth
					.Where(n => n.Parent != null) // Don't give them the root node which is non-user visible
					.Cast<S>();
		}
	}
}
