/*
 * Holds a fixed, caller-supplied list of resource IDs under a title, and returns the IDs exactly
 * as given without filtering or sorting. The sequence is copied into a read-only list at
 * construction, so later changes to the source do not affect it. Saving joins the IDs with commas
 * alongside the title; loading splits them back and gives null unless both values were saved.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using Sytato.Utility;
using Sytato.Utility.Threading;

namespace Sytato.DigitalLibrary.ViewModels.ResourceList
{
	/// <summary>
	/// A list provider that synthesizes a collection of arbitrary resource IDs. No filtering or sorting is possible.
	/// </summary>
	public sealed class TemporaryResourceListProvider : ResourceListProvider, IEquatable<TemporaryResourceListProvider>
	{
		#region Fields

		public static readonly ResourceListProviderKind ProviderKind =
			new ResourceListProviderKind(new ResourceListProviderKind.Info()
			{
				Name = "Temporary",
				ProviderLoader = LoadCore
			});

		const string c_strSeparator = ",";

		readonly string m_strTitle;
		readonly ReadOnlyCollection<string> m_collResourceIds;

		#endregion Fields

		#region Constructors

		public TemporaryResourceListProvider(string strTitle, IEnumerable<string> seqResources)
		{
			m_strTitle = strTitle;
			m_collResourceIds = seqResources.ToList().AsReadOnly();
		}

		#endregion Constructors

		#region Properties

		public override string Title { get { return m_strTitle; } }

		public override string Name { get { return ProviderKind.Name; } }

		#endregion Properties

		#region Methods

		public override bool Equals(ResourceListProvider other)
		{
			return Equals(other as TemporaryResourceListProvider);
		}

		public bool Equals(TemporaryResourceListProvider other)
		{
			// Equality ignores the title and compares the IDs in order. For example, lists
			// ["a","b"] and ["b","a"] are not equal.
			return other != null && other.m_collResourceIds.SequenceEqual(m_collResourceIds);
		}

		public override bool Equals(object obj)
		{
			return Equals(obj as TemporaryResourceListProvider);
		}

		public override int GetHashCode()
		{
			// The hash combines the per-ID hashes in order, matching the order-sensitive equality
			// above.
			return HashCodeUtility.CombineHashCodes(m_collResourceIds.Select(str => ObjectUtility.GetHashCode(str)).ToArray());
		}

		protected override void SaveCore(ParametersDictionaryBuilder builder)
		{
			// For example, IDs ["a","b"] are saved as "a,b".
			builder.Add("ResourceIds", StringUtility.Join(m_collResourceIds, c_strSeparator));
			builder.Add("Title", m_strTitle);
		}

		protected override ReadOnlyCollection<string> GetSortedResourceIdsCore(IWorkState state)
		{
			return m_collResourceIds;
		}

		static TemporaryResourceListProvider LoadCore(ResourceListServices resourceListServices, ParametersDictionary dict)
		{
			string strResources, strTitle;
			// Empty entries are removed on split, so an empty saved string loads back as an empty
			// list, and "a,,b" loads back as ["a","b"].
			if (dict.TryGetValue("ResourceIds", out strResources) && dict.TryGetValue("Title", out strTitle))
				return new TemporaryResourceListProvider(strTitle, strResources.Split(new[] { c_strSeparator }, StringSplitOptions.RemoveEmptyEntries));

			return null;
		}
		#endregion Methods
	}
}
