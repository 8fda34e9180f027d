/*
 * Represents a heading row in a resource list: it carries only a title and reports itself as a
 * separator. Asking it for a name, for resources or to save it throws InvalidOperationException,
 * so callers must check IsSeparator before doing any of these. Two separators are equal when their
 * titles match exactly.
 */
using System;
using System.Collections.ObjectModel;
using Sytato.Utility;
using Sytato.Utility.Threading;

namespace Sytato.DigitalLibrary.ViewModels.ResourceList
{
	/// <summary>
	/// Represents a header or separator in a list of resources.
	/// </summary>
	[ObjectiveCVisible]
	public sealed class ResourceListSeparatorProvider : ResourceListProvider, IEquatable<ResourceListSeparatorProvider>
	{
		#region Fields

		readonly string m_strTitle;

		#endregion Fields

		#region Constructors

		public ResourceListSeparatorProvider(string strTitle)
		{
			// The title must not be null, because equality and the hash code both read it without
			// a null check.
			if (strTitle == null)
				throw new ArgumentNullException("strTitle");

			m_strTitle = strTitle;
		}

		#endregion Constructors

		#region Properties

		public override bool IsSeparator { get { return true; } }

		public override string Title { get { return m_strTitle; } }

		public override string Name { get { throw new InvalidOperationException("Separators do not have a name."); } }

		#endregion Properties

		#region Methods

		public override bool Equals(ResourceListProvider other)
		{
			return Equals(other as ResourceListSeparatorProvider);
		}

		public bool Equals(ResourceListSeparatorProvider other)
		{
			// Title comparison is ordinal and case-sensitive, so "Recent" and "recent" are
			// different separators.
			return other != null && m_strTitle == other.m_strTitle;
		}

		public override bool Equals(object obj)
		{
			return Equals(obj as ResourceListSeparatorProvider);
		}

		public override int GetHashCode()
		{
			return m_strTitle.GetHashCode();
		}

		protected override ReadOnlyCollection<string> GetSortedResourceIdsCore(IWorkState state)
		{
			throw new InvalidOperationException("Separators do not have resources.");
		}

		protected override void SaveCore(ParametersDictionaryBuilder builder)
		{
			throw new InvalidOperationException("Separators cannot be saved.");
		}
		#endregion Methods
	}
}
