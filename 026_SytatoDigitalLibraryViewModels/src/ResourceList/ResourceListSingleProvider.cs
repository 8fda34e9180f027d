/*
 * Represents one resource, such as a Bible, as an entry in a resource list, and takes a snapshot
 * of its titles and reference data from a ResourceInfo at construction. Filtering matches the
 * filter text against the title, the abbreviated title and every alternative title. Saving writes
 * only the resource ID; loading looks that ID up again in the library catalog and gives null if
 * the catalog has no such resource. Equality and hashing go by resource ID alone.
 */
using System;
using System.Linq;
using Sytato.Utility;
using Sytato.Globalization;
using System.Collections.ObjectModel;
using Sytato.DataTypes;
using Sytato.Utility.Threading;

namespace Sytato.DigitalLibrary.ViewModels.ResourceList
{
	/// <summary>
	/// Represents a single resource, such as a Bible or reference work.
	/// </summary>
	[ObjectiveCVisible]
	public sealed class ResourceListSingleProvider : ResourceListProvider, IEquatable<ResourceListSingleProvider>
	{
		#region Fields

		/// <summary>
		/// Registers the loader under the name "Single"; Name returns this same string, which ties
		/// a saved provider back to LoadCore.
		/// </summary>
		public static readonly ResourceListProviderKind ProviderKind =
			new ResourceListProviderKind(new ResourceListProviderKind.Info()
			{
				Name = "Single",
				ProviderLoader = LoadCore
			});

		#region DependentFields

		/// <summary>
		/// These are the fields the constructor reads from ResourceInfo, and LoadCore requests them
		/// when it fetches the info.
		/// </summary>
		public static readonly ResourceFieldSet RequiredFields = new ResourceFieldSet(
			ResourceField.AbbreviatedTitle,
			ResourceField.AlternativeAbbreviatedTitles,
			ResourceField.AlternativeTitles,
			ResourceField.ClassificationDescription,
			ResourceField.ReferenceSupersets,
			ResourceField.Title);

		#endregion DependentFields

		readonly bool m_bHideWhenNoFilter;
		readonly bool m_bIsGroupMember;
		readonly string m_strAbbreviatedTitle;
		readonly string m_strTitle;
		readonly string m_strResourceId;
		readonly System.Collections.ObjectModel.ReadOnlyCollection<string> m_collAlternativeTitles;
		readonly System.Collections.ObjectModel.ReadOnlyCollection<string> m_collAlternativeAbbreviatedTitles;

		readonly DataType m_dtReferenceRangeDataType;

		#endregion Fields

		#region Constructors


		public ResourceListSingleProvider(ResourceInfo info)
			: this(info, info.AbbreviatedTitle)
		{
		}

		/// <summary>
		/// Chains to the title-taking constructor with the resource's own abbreviated title, then
		/// sets the group flag; the three-argument overload also sets the hide flag.
		/// </summary>
		public ResourceListSingleProvider(ResourceInfo info, bool bIsGroupMember)
			: this(info, info.AbbreviatedTitle)
		{
			m_bIsGroupMember = bIsGroupMember;
		}

		public ResourceListSingleProvider(ResourceInfo info, bool bIsGroupMember, bool bHideWhenNoFilter)
			: this(info, info.AbbreviatedTitle)
		{
			m_bIsGroupMember = bIsGroupMember;
			m_bHideWhenNoFilter = bHideWhenNoFilter;
		}

		public ResourceListSingleProvider(ResourceInfo info, string strAbbreviatedTitle)
		{
			m_strResourceId = info.ResourceId;
			m_strTitle = info.Title;

			// A null or empty abbreviation is replaced with one built from the full title, so
			// AbbreviatedTitle has a value to display and to match filters against.
			if ((string.IsNullOrEmpty(strAbbreviatedTitle)))
				strAbbreviatedTitle = ResourceUtility.SimulateAbbreviatedTitleIfNecessary(info.Title);
			m_strAbbreviatedTitle = strAbbreviatedTitle;


			m_collAlternativeTitles = info.AlternativeTitles;
			m_collAlternativeAbbreviatedTitles = info.AlternativeAbbreviatedTitles;

			// Only the first reference superset is used; a resource with none leaves
			// ReferenceRangeDataType null.
			DataTypeReference dtRef = info.ReferenceSupersets.FirstOrDefault();
			if (dtRef != null)
				m_dtReferenceRangeDataType = dtRef.DataType;
		}

		#endregion Constructors

		#region Properties

		public string ResourceId { get { return m_strResourceId; } }

		public DataType ReferenceRangeDataType { get { return m_dtReferenceRangeDataType; } }

		#region Overrides

		public override string AbbreviatedTitle { get { return m_strAbbreviatedTitle; } }

		public override bool ShowAbbreviatedTitle { get { return true; } }

		public override bool IsGroupMember { get { return m_bIsGroupMember; } }

		public override string Title { get { return m_strTitle; } }

		public override string Name { get { return ProviderKind.Name; } }

		#endregion Overrides

		#endregion Properties

		#region Methods

		#region Equality

		public bool Equals(ResourceListSingleProvider other)
		{
			return other != null && other.m_strResourceId == m_strResourceId;
		}

		public override bool Equals(ResourceListProvider other)
		{
			return Equals(other as ResourceListSingleProvider);
		}

		public override bool Equals(object obj)
		{
			return Equals(obj as ResourceListSingleProvider);
		}

		public override int GetHashCode()
		{
			return ObjectUtility.GetHashCode(m_strResourceId);
		}

		#endregion Equality

		public override bool MatchesFilter(string strNormalizedFilterText)
		{
			// With filter text, each title is normalized and the entry matches if any one of them
			// passes the filter test. The hide flag is not consulted here, so a hidden entry can
			// still appear once the user types something that matches.
			if (!StringUtility.IsNullOrEmpty(strNormalizedFilterText))
			{
				var seqTitles = EnumerableUtility.Enumerate(m_strTitle, m_strAbbreviatedTitle)
					.Concat(m_collAlternativeTitles)
					.Concat(m_collAlternativeAbbreviatedTitles);

				return seqTitles.Select(strTitle => UserTitleUtility.NormalizeTitle(strTitle))
					.Any(strTitle => UserTitleUtility.TitleMatchesFilter(strTitle, strNormalizedFilterText));
			}

			// With empty filter text, entries are shown unless they were built to be hidden. For
			// example, bHideWhenNoFilter = true gives false here.
			return !m_bHideWhenNoFilter;
		}

		protected override System.Collections.ObjectModel.ReadOnlyCollection<string> GetSortedResourceIdsCore(IWorkState state)
		{
			return ListUtility.CreateReadOnlyCollection(m_strResourceId);
		}

		protected override void SaveCore(ParametersDictionaryBuilder builder)
		{
			builder.Add("ResourceId", m_strResourceId);
		}

		public static ResourceListSingleProvider LoadCore(ResourceListServices resourceListServices, ParametersDictionary paramsSaved)
		{
			LibraryCatalog libraryCatalog = resourceListServices.LibraryCatalog;
			// The indexer is used directly, so the saved parameters are expected to contain
			// "ResourceId".
			string strResourceId = paramsSaved["ResourceId"];

			var optionalInfo = libraryCatalog.GetResourceInfo(strResourceId, RequiredFields.Union(Sytato.DigitalLibrary.ResourceField.ClassificationDescription));
			if (!optionalInfo.HasValue)
				return null;

			return new ResourceListSingleProvider(optionalInfo.Value);
		}
		#endregion Methods
	}
}
