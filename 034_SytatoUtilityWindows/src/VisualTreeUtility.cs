/*
 * Walks the WPF element tree in both directions and formats or measures the elements it visits.
 * Upward walks go through GetParent, which uses the content tree for ContentElements and the
 * visual tree for everything else; GetParentOrPlacementTarget also jumps out of a Popup to the
 * element it is placed on. Downward searches go through GetChildren, and the private
 * FindDescendants dispatches to a lazy depth-first or breadth-first iterator, so the
 * FirstOrDefault-based finders stop at the first match.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using Sytato.Utility.IfNotNull;

#endregion

namespace Sytato.Utility.Windows
{
	public static class VisualTreeUtility
	{
		#region IfNotNull

		private static Func<FrameworkContentElement, DependencyObject> pi;

		#endregion

		/// <summary>
		/// ContentElements are not Visuals, so VisualTreeHelper cannot be used for them; when
		/// ContentOperations reports no parent, the logical Parent of a FrameworkContentElement is
		/// tried next. A null input yields null.
		/// </summary>
		public static DependencyObject GetParent(this DependencyObject d)
		{
			if (d == null) return null;
			var ce = d as ContentElement;
			if (ce != null)
			{
				DependencyObject ret = ContentOperations.GetParent(ce);
				if (ret == null)
					ret = (ce as FrameworkContentElement).IfNotNull(fce => fce.Parent);
				return ret;
			}
			return VisualTreeHelper.GetParent(d);
		}

		/// <summary>
		/// Popup content sits in its own visual tree, so a child whose logical parent is a Popup is
		/// sent to the Popup's PlacementTarget, or to the Popup's own Parent when no target is set.
		/// This lets upward walks continue from popup content back into the owning window.
		/// </summary>
		public static DependencyObject GetParentOrPlacementTarget(DependencyObject d)
		{
			var popup = LogicalTreeHelper.GetParent(d) as Popup;
			if (popup != null)
				return popup.PlacementTarget ?? popup.Parent;
			return GetParent(d);
		}

		/// <summary>
		/// FrameworkContentElements have no visual children, so their logical children are used,
		/// filtered to DependencyObjects. Every other element uses its visual children. A null
		/// input gives an empty sequence.
		/// </summary>
		public static IEnumerable<DependencyObject> GetChildren(DependencyObject d)
		{
			if (d == null) return Enumerable.Empty<DependencyObject>();
			if (d is FrameworkContentElement)
			{
				return LogicalTreeHelper.GetChildren(d).OfType<DependencyObject>();
			}
			return GetVisualTreeChildren(d);
		}

		/// <summary>
		/// The walk includes the start element itself, so IsWithin(x, x) is true for any non-null
		/// x. It crosses from popup content to its placement target through
		/// GetParentOrPlacementTarget.
		/// </summary>
		public static bool IsWithin(DependencyObject dDescendant, DependencyObject dAncestor)
		{
			while (dDescendant != null)
			{
				if (dDescendant == dAncestor)
					return true;
				dDescendant = GetParentOrPlacementTarget(dDescendant);
			}
			return false;
		}

		[Obsolete("Use IsWithin. Note that it swaps the method arguments.")]
		public static bool IsDescendant(DependencyObject parent, DependencyObject decendant)
		{
			while (decendant != null)
			{
				if (decendant == parent)
					return true;
				// Unlike IsWithin, this checks the FrameworkElement.Parent and prefers the Popup's
				// Parent over its PlacementTarget when crossing a popup.
				var fe = decendant as FrameworkElement;

				if (fe != null && fe.Parent is Popup)
					decendant = GetPopupParent((fe.Parent as Popup));
				else
					decendant = GetParent(decendant);
			}
			return false;
		}

		/// <summary>
		/// Climbs until GetParent returns null and returns the last element reached. The result is
		/// null when that topmost element is not a Visual.
		/// </summary>
		public static Visual GetRoot(this DependencyObject obj)
		{
			if (obj == null) return null;
			DependencyObject lastNonVisual = obj;
			while ((obj = GetParent(obj)) != null)
			{
				lastNonVisual = obj;
			}
			return lastNonVisual as Visual;
		}

		public static T FindAncestorOrSelf<T>(this DependencyObject obj) where T : DependencyObject
		{
			while (obj != null)
			{
				T t = obj as T;
				if (t != null)
					return t;
				obj = GetParent(obj);
			}
			return null;
		}

		public static T FindAncestorOrSelf<T>(this DependencyObject obj, Predicate<T> fnTest) where T : DependencyObject
		{
			if (fnTest == null)
				throw new ArgumentNullException("fnTest");
			while (obj != null)
			{
				T t = obj as T;
				if (t != null && fnTest(t))
					return t;
				obj = GetParent(obj);
			}
			return null;
		}

		/// <summary>
		/// Skips obj itself by starting the upward search at its parent.
		/// </summary>
		public static T FindAncestor<T>(this DependencyObject obj) where T : DependencyObject
		{
			return FindAncestorOrSelf<T>(GetParent(obj));
		}

		public static T FindAncestor<T>(this DependencyObject obj, Predicate<T> fnTest) where T : DependencyObject
		{
			return FindAncestorOrSelf<T>(GetParent(obj), fnTest);
		}

		public static T FindDescendantOrSelf<T>(this DependencyObject obj, TreeTraversal treeTraversal) where T : DependencyObject
		{
			return FindDescendants<T>(obj, treeTraversal, null, true).FirstOrDefault();
		}

		public static T FindDescendantOrSelf<T>(this DependencyObject obj, TreeTraversal treeTraversal, Func<T, bool> fnTest) where T : DependencyObject
		{
			if (fnTest == null)
				throw new ArgumentNullException("fnTest");
			return FindDescendants<T>(obj, treeTraversal, fnTest, true).FirstOrDefault();
		}

		public static T FindDescendant<T>(this DependencyObject obj, TreeTraversal treeTraversal) where T : DependencyObject
		{
			return FindDescendants<T>(obj, treeTraversal, null, false).FirstOrDefault();
		}

		public static T FindDescendant<T>(this DependencyObject obj, TreeTraversal treeTraversal, Func<T, bool> fnTest) where T : DependencyObject
		{
			if (fnTest == null)
				throw new ArgumentNullException("fnTest");
			return FindDescendants<T>(obj, treeTraversal, fnTest, false).FirstOrDefault();
		}

		/// <summary>
		/// Finds the first descendant of type T, depth first.
		/// </summary>
		public static T FindDescendant<T>(this DependencyObject obj) where T : DependencyObject
		{
			return FindDescendant<T>(obj, TreeTraversal.Default);
		}

		/// <summary>
		/// Finds the first descendant of type T that passes the test, depth first.
		/// </summary>
		public static T FindDescendant<T>(this DependencyObject obj, Func<T, bool> fnTest) where T : DependencyObject
		{
			return FindDescendant<T>(obj, TreeTraversal.Default, fnTest);
		}

		public static IEnumerable<T> FindDescendants<T>(this DependencyObject obj) where T : DependencyObject
		{
			return FindDescendants<T>(obj, TreeTraversal.Default);
		}

		public static IEnumerable<T> FindDescendants<T>(this DependencyObject obj, TreeTraversal treeTraversal) where T : DependencyObject
		{
			return FindDescendants<T>(obj, treeTraversal, null, false);
		}

		public static IEnumerable<T> FindDescendants<T>(this DependencyObject obj, TreeTraversal treeTraversal, Func<T, bool> fnTest) where T : DependencyObject
		{
			if (fnTest == null)
				throw new ArgumentNullException("fnTest");
			return FindDescendants<T>(obj, treeTraversal, fnTest, false);
		}

		public static Rect GetTransformedBounds(FrameworkElement element, Visual ancestor)
		{
			if (element == null) throw new ArgumentNullException("element");
			if (ancestor == null) throw new ArgumentNullException("ancestor");

			// Maps the element's own rectangle (0,0 to ActualWidth by ActualHeight) into the
			// ancestor's coordinate space. This takes in any transforms between them.
			return element.TransformToAncestor(ancestor).TransformBounds(new Rect(0, 0,
				element.ActualWidth, element.ActualHeight));
		}

		public static Rect GetScreenBounds(FrameworkElement element)
		{
			if (element == null) throw new ArgumentNullException("element");
			
			Window window = Window.GetWindow(element);
			// An element that is not hosted in a Window has no screen position, so an empty Rect
			// is returned.
			if (window == null) return default(Rect);
			
			Rect bounds = GetTransformedBounds(element, window);
			// Only the location is converted to screen coordinates; the size stays in the window's
			// units from GetTransformedBounds.
			bounds.Location = window.PointToWpfScreen(bounds.TopLeft);
			return bounds;
		}

		/// <summary>
		/// Produces text such as "Button (ok) &lt;- Grid &lt;- Window", with the element first and
		/// each parent after an arrow. A null input gives "(null)".
		/// </summary>
		public static string GetAncestryAsString(this DependencyObject d)
		{
			string ret = VisualToString(d);
			if (d == null)
				return ret;
			var parent = GetParent(d);
			if (parent == null)
				return ret;
			StringBuilder sb = new StringBuilder(ret);
			do
			{
				sb.Append(" <- ");
				sb.Append(VisualToString(parent));
			}
			while ((parent = GetParent(parent)) != null);
			return sb.ToString();
		}

		private static string VisualToString(DependencyObject d)
		{
			if (d == null)
				return "(null)";
			string ret = d.GetType().Name;
			// An unnamed element shows only its type name, because a null name is treated as
			// empty.
			string name = d.GetName() ?? "";
			if (name.Length > 0)
				ret += " (" + name + ")";
			return ret;
		}

		private static DependencyObject GetPopupParent(Popup popup)
		{
			return popup != null ? popup.Parent ?? popup.PlacementTarget : null;
		}

		private static IEnumerable<DependencyObject> GetVisualTreeChildren(DependencyObject d)
		{
			int nChildCount = VisualTreeHelper.GetChildrenCount(d);
			for (int i = 0; i < nChildCount; i++)
			{
				yield return VisualTreeHelper.GetChild(d, i);
			}
		}

		/// <summary>
		/// bIncludeSelf lets the OrSelf finders test obj itself before its children. Any traversal
		/// value other than DepthFirst and BreadthFirst throws.
		/// </summary>
		private static IEnumerable<T> FindDescendants<T>(DependencyObject obj, TreeTraversal treeTraversal, Func<T, bool> fnTest, bool bIncludeSelf) where T : DependencyObject
		{
			if (obj == null) return Enumerable.Empty<T>();
			switch (treeTraversal)
			{
				case TreeTraversal.DepthFirst:
					return FindDescendantsDepthFirst<T>(obj, fnTest, bIncludeSelf);
				case TreeTraversal.BreadthFirst:
					return FindDescendantsBreadthFirst<T>(obj, fnTest, bIncludeSelf);
				default:
					throw new ArgumentOutOfRangeException("treeTraversal");
			}
		}

		private static IEnumerable<T> FindDescendantsDepthFirst<T>(DependencyObject obj, Func<T, bool> fnTest, bool bIncludeSelf) where T : DependencyObject
		{
			if (bIncludeSelf)
			{
				T tSelf = obj as T;
				if (tSelf != null && (fnTest == null || fnTest(tSelf)))
					yield return tSelf;
			}
			// This is a pre-order walk: each child is tested before its own subtree, and a child's
			// whole subtree is finished before the next sibling.
			foreach (DependencyObject dChild in GetChildren(obj))
			{
				foreach (T tChild in FindDescendantsDepthFirst(dChild, fnTest, true))
					yield return tChild;
			}
		}

		private static IEnumerable<T> FindDescendantsBreadthFirst<T>(DependencyObject obj, Func<T, bool> fnTest, bool bIncludeSelf) where T : DependencyObject
		{
			if (bIncludeSelf)
			{
				T tSelf = obj as T;
				if (tSelf != null && (fnTest == null || fnTest(tSelf)))
					yield return tSelf;
			}

			// The queue holds parents whose children have not yet been yielded. With root R having
			// children A (which has child C) and B, the order is A, B, then C.
			Queue<DependencyObject> queueBreadthSearch = new Queue<DependencyObject>();
			queueBreadthSearch.Enqueue(obj);
			while (queueBreadthSearch.Count > 0)
			{
				DependencyObject dequeued = queueBreadthSearch.Dequeue();
				foreach (var child in GetChildren(dequeued))
				{
					T t = child as T;
					if (t != null && !(fnTest != null && !fnTest(t)))
						yield return t;
				}
				// A child with no children of its own is not queued, since dequeuing it would
				// yield nothing. This means GetChildren is called a second time on each child
				// here.
				foreach (DependencyObject child in GetChildren(dequeued))
				{
					if (GetChildren(child).Any())
						queueBreadthSearch.Enqueue(child);
				}
			}
		}
	}
}
