/*
 * Searches and describes the WPF logical tree. Null-safe parent and child lookups feed ancestor
 * searches, which walk up through GetParent, and descendant searches, which walk down through
 * GetChildren depth-first or breadth-first. Every public descendant finder goes through one
 * private FindDescendants that picks the traversal. The single-result finders take FirstOrDefault
 * of that lazy sequence, so the walk stops at the first match. A null starting object gives null
 * or an empty sequence rather than an exception.
 */
namespace Sytato.Utility.Windows
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Text;
	using System.Windows;

	public static class LogicalTreeUtility
	{
		public static DependencyObject GetParent(DependencyObject d)
		{
			if (d == null)
			{
				return null;
			}
			return LogicalTreeHelper.GetParent(d);
		}

		/// <summary>
		/// Keeps only the DependencyObject children that LogicalTreeHelper reports, dropping
		/// logical children such as plain strings.
		/// </summary>
		public static IEnumerable<DependencyObject> GetChildren(DependencyObject d)
		{
			if (d == null)
			{
				return Enumerable.Empty<DependencyObject>();
			}
			else if (d is FrameworkContentElement)
			{
				return LogicalTreeHelper.GetChildren(d).OfType<DependencyObject>();
			}
			else
			{
				return LogicalTreeHelper.GetChildren(d).OfType<DependencyObject>();
			}
		}

		/// <summary>
		/// Tests the object itself before each parent, so a T passed in comes back unchanged.
		/// Returns null when nothing up to the root is a T.
		/// </summary>
		public static T FindAncestorOrSelf<T>(DependencyObject obj)
			where T : DependencyObject
		{
			while (obj != null)
			{
				T t = obj as T;
				if (t != null)
				{
					return t;
				}

				obj = GetParent(obj);
			}

			return null;
		}

		/// <summary>
		/// A null predicate throws at once. Ancestors of type T that fail the test are passed over,
		/// and the walk keeps going up.
		/// </summary>
		public static T FindAncestorOrSelf<T>(DependencyObject obj, Predicate<T> fnTest)
			where T : DependencyObject
		{
			if (fnTest == null)
			{
				throw new ArgumentNullException("fnTest");
			}

			while (obj != null)
			{
				T t = obj as T;
				if (t != null && fnTest(t))
				{
					return t;
				}

				obj = GetParent(obj);
			}

			return null;
		}

		/// <summary>
		/// Starting from the parent excludes obj itself; a null obj or a root gives null.
		/// </summary>
		public static T FindAncestor<T>(DependencyObject obj)
			where T : DependencyObject
		{
			return FindAncestorOrSelf<T>(GetParent(obj));
		}

		public static T FindAncestor<T>(DependencyObject obj, Predicate<T> fnTest)
			where T : DependencyObject
		{
			return FindAncestorOrSelf<T>(GetParent(obj), fnTest);
		}

		public static T FindDescendantOrSelf<T>(DependencyObject obj, TreeTraversal treeTraversal)
			where T : DependencyObject
		{
			return FindDescendants<T>(obj, treeTraversal, null, true).FirstOrDefault<T>();
		}

		public static T FindDescendantOrSelf<T>(DependencyObject obj, TreeTraversal treeTraversal, Func<T, bool> fnTest)
			where T : DependencyObject
		{
			if (fnTest == null)
			{
				throw new ArgumentNullException("fnTest");
			}
			return FindDescendants<T>(obj, treeTraversal, fnTest, true).FirstOrDefault<T>();
		}

		public static T FindDescendant<T>(DependencyObject obj, TreeTraversal treeTraversal)
			where T : DependencyObject
		{
			return FindDescendants<T>(obj, treeTraversal, null, false).FirstOrDefault<T>();
		}

		public static T FindDescendant<T>(DependencyObject obj, TreeTraversal treeTraversal, Func<T, bool> fnTest)
			where T : DependencyObject
		{
			if (fnTest == null)
			{
				throw new ArgumentNullException("fnTest");
			}
			return FindDescendants<T>(obj, treeTraversal, fnTest, false).FirstOrDefault<T>();
		}

		public static IEnumerable<T> FindDescendants<T>(DependencyObject obj, TreeTraversal treeTraversal)
			where T : DependencyObject
		{
			return FindDescendants<T>(obj, treeTraversal, null, false);
		}

		public static IEnumerable<T> FindDescendants<T>(DependencyObject obj, TreeTraversal treeTraversal, Func<T, bool> fnTest)
			where T : DependencyObject
		{
			if (fnTest == null)
			{
				throw new ArgumentNullException("fnTest");
			}
			return FindDescendants<T>(obj, treeTraversal, fnTest, false);
		}

		/// <summary>
		/// Example output: "Button (ok) &lt;- StackPanel &lt;- Window". A null object gives
		/// "(null)", and a root gives only its own text.
		/// </summary>
		public static string GetAncestryAsString(DependencyObject d)
		{
			string s = ElementToString(d);

			if (d == null)
			{
				return s;
			}

			DependencyObject parent = LogicalTreeHelper.GetParent(d);
			if (parent == null)
			{
				return s;
			}

			var sb = new StringBuilder(s);
			do
			{
				sb.Append(" <- ");
				sb.Append(ElementToString(parent));
				DependencyObject parentNext = LogicalTreeHelper.GetParent(parent);
				parent = parentNext;
			} while (parent != null);

			return sb.ToString();
		}

		private static string ElementToString(DependencyObject d)
		{
			if (d == null)
			{
				return "(null)";
			}

			string type = d.GetType().Name;
			string name = ElementUtility.GetName(d) ?? "";

			// A null or empty name leaves the bare type name with no parentheses.
			if (name.Length > 0)
			{
				type += " (" + name + ")";
			}

			return type;
		}

		/// <summary>
		/// This method is not an iterator, so a bad traversal value throws at the call rather than
		/// on first enumeration.
		/// </summary>
		private static IEnumerable<T> FindDescendants<T>(DependencyObject obj, TreeTraversal treeTraversal, Func<T, bool> fnTest, bool bIncludeSelf)
			where T : DependencyObject
		{
			if (obj == null)
			{
				return Enumerable.Empty<T>();
			}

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

		/// <summary>
		/// Pre-order: the object itself comes first when asked for, then each child subtree in turn
		/// with its root included. Each tree level nests another enumerator, so a deep yield passes
		/// through every level above it.
		/// </summary>
		private static IEnumerable<T> FindDescendantsDepthFirst<T>(DependencyObject obj, Func<T, bool> fnTest, bool bIncludeSelf)
			where T : DependencyObject
		{
			if (bIncludeSelf)
			{
				T u = obj as T;
				if (u != null)
				{
					if (fnTest == null || fnTest(u))
					{
						yield return u;
					}
				}
			}

			foreach (DependencyObject objChild in GetChildren(obj))
			{
				foreach (T t in FindDescendantsDepthFirst<T>(objChild, fnTest, true))
				{
					yield return t;
				}
			}
		}

		/// <summary>
		/// Yields level by level. For root R with children A and B, where A has child C, the order
		/// is R (if included), A, B, C.
		/// </summary>
		private static IEnumerable<T> FindDescendantsBreadthFirst<T>(DependencyObject obj, Func<T, bool> fnTest, bool bIncludeSelf)
			where T : DependencyObject
		{
			if (bIncludeSelf)
			{
				T u = obj as T;
				if (u != null)
				{
					if (fnTest == null || fnTest(u))
					{
						yield return u;
					}
				}
			}

			var queue = new Queue<DependencyObject>();
			queue.Enqueue(obj);
			while (queue.Count > 0)
			{
				DependencyObject objNext = queue.Dequeue();
				foreach (DependencyObject objChild in GetChildren(objNext))
				{
					T t = objChild as T;
					if (t != null && (fnTest == null || fnTest(t)))
					{
						yield return t;
					}
				}
				// Only children that have children of their own are queued, since a leaf would add
				// nothing when dequeued.
				foreach (DependencyObject objChild in GetChildren(objNext))
				{
					if (GetChildren(objChild).Any())
					{
						queue.Enqueue(objChild);
					}
				}

			}
		}
	}
}
