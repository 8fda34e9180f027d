/*
 * Represents a "top" section holding a resource list's highest-priority resources for one data
 * type. The section can be narrowed to a resource type, and the number of results is capped. Each
 * time IDs are requested, the key-link manager is queried afresh, so the section follows the
 * current priorities rather than a stored list. Saving writes the title, data type name, result
 * limit and optional resource type; loading reads them back and resolves the data type name
 * through the data type manager.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml;
using Sytato.DataTypes;
using Sytato.Utility;
using Sytato.Utility.Threading;

namespace Sytato.DigitalLibrary.ViewModels.ResourceList
{
	/// <summary>
	/// Represents a "top" section of resources.
	/// </summary>
	public sealed class ResourceListTopProvider : ResourceListProvider, IEquatable<ResourceListTopProvider>
	{
		#region Fields

		/// <summary>
		/// The number of Bibles to return for top Bibles.
		/// </summary>
		public const int TopBiblesResourceCount = 5;

		#region Dependent Fields

		public static readonly ResourceListProviderKind ProviderKind =
			new ResourceListProviderKind(new ResourceListProviderKind.Info()
			{
				Name = "Top",
				ProviderLoader = LoadCore
			});

		/// <summary>
		/// Equals the "Top" name registered in ProviderKind, and Name returns it.
		/// </summary>
		public static readonly string ProviderName = "Top";

		#endregion Dependent Fields

		readonly string m_strTitle;
		readonly KeyLinkManager m_keyLinkManager;
		readonly Sytato.DigitalLibrary.Resources.ResourceLists m_resourceLists;
		readonly string m_strResourceType;
		readonly DataType m_dt;
		readonly int m_nResultLimit;

		#endregion Fields

		#region Constructors

		public static ResourceListTopProvider CreateTopBiblesProvider(string strTitle, KeyLinkManager keyLinkManager, Sytato.DigitalLibrary.Resources.ResourceLists resourceLists)
		{
			// Builds the standard top-Bibles section: the Bible data type, limited to resources of
			// type "text.monograph.bible", with at most TopBiblesResourceCount (5) results.
			return new ResourceListTopProvider(strTitle, keyLinkManager, resourceLists, "text.monograph.bible", CommonDataTypes.Bible, TopBiblesResourceCount);
		}

		public ResourceListTopProvider(string strTitle, KeyLinkManager keyLinkManager, Sytato.DigitalLibrary.Resources.ResourceLists resourceLists, string strResourceType, DataType dt, int nResultCount)
		{
			if (strTitle == null)
				throw new ArgumentNullException("strTitle");
			if (keyLinkManager == null)
				throw new ArgumentNullException("keyLinkManager");
			if (resourceLists == null)
				throw new ArgumentNullException("resourceLists");
			// A null resource type means unconstrained results; an empty string is rejected so
			// that it cannot be taken for that case.
			if (strResourceType != null && strResourceType.Length == 0)
				throw new ArgumentException("Resource type cannot be empty; for unconstrained results, pass a null resource type.", "strResourceType");
			if (dt == null)
				throw new ArgumentNullException("dt");

			m_strTitle = strTitle;
			m_keyLinkManager = keyLinkManager;
			m_resourceLists = resourceLists;
			m_strResourceType = strResourceType;
			m_dt = dt;
			m_nResultLimit = nResultCount;
		}
		#endregion Constructors

		#region Properties

		public override string Title { get { return m_strTitle; } }

		public override string Name { get { return ProviderName; } }

		#endregion Properties

		#region Methods

		#region Equality

		public bool Equals(ResourceListTopProvider other)
		{
			// Two sections are equal only when title, resource type, data type and result limit
			// all match.
			return other != null && other.m_strTitle == m_strTitle && m_strResourceType == other.m_strResourceType &&
				other.m_dt == m_dt && m_nResultLimit == other.m_nResultLimit;
		}

		public override bool Equals(ResourceListProvider other)
		{
			return Equals(other as ResourceListTopProvider);
		}

		public override bool Equals(object obj)
		{
			return Equals(obj as ResourceListTopProvider);
		}

		public override int GetHashCode()
		{
			// The hash leaves out the result limit. Equal providers share every hashed value, so
			// it stays consistent with Equals, and sections that differ only in limit land in the
			// same bucket.
			return HashCodeUtility.CombineHashCodes(ObjectUtility.GetHashCode(m_strTitle), ObjectUtility.GetHashCode(m_strResourceType), ObjectUtility.GetHashCode(m_dt));
		}

		#endregion Equality

		protected override ReadOnlyCollection<string> GetSortedResourceIdsCore(IWorkState state)
		{
			// The query asks for the preferred resources of this data type, capped at the result
			// limit, for example 5 for top Bibles. A resource-type filter from the resource lists
			// is added only when a type was given.
			var policy = new KeyLinkPriorityQuery(m_dt) { ResultLimit = m_nResultLimit };
			if (m_strResourceType != null)
				policy.ResourceLimit = m_resourceLists.GetFilterForResourceType(m_strResourceType);

			var sequence = m_keyLinkManager.GetPreferredResourcesForDataType(WorkState.None, policy);
			// The IDs keep the key-link manager's priority order, and that order is the section's
			// sort order.
			return sequence.Select(r => r.ResourceId).ToList().AsReadOnly();
		}

		protected override void SaveCore(ParametersDictionaryBuilder builder)
		{
			builder.Add("Title", m_strTitle);
			builder.Add("DataType", m_dt.Name);
			// XmlConvert writes the number in a culture-invariant form, and LoadCore parses it
			// back with XmlConvert.ToInt32.
			builder.Add("ResultLimit", XmlConvert.ToString(m_nResultLimit));
			if (m_strResourceType != null)
				builder.Add("ResourceType", m_strResourceType);
		}

		static ResourceListTopProvider LoadCore(ResourceListServices resourceListServices, ParametersDictionary paramsSaved)
		{
			string strTitle = paramsSaved["Title"];
			string strDataType = paramsSaved.GetValueOrDefault("DataType");
			int nResultLimit;
			paramsSaved.TryGetValueWithConversion("ResultLimit", out nResultLimit, XmlConvert.ToInt32);
			string strResourceType = paramsSaved.GetValueOrDefault("ResourceType");

			// The data type is looked up by its saved name, and the constructor then runs its
			// usual argument checks on the values read back.
			DataType dt = DataTypeManager.Instance.DataTypes.GetValueOrDefault(strDataType);
			return new ResourceListTopProvider(strTitle, resourceListServices.KeyLinkManager, resourceListServices.ResourceLists, strResourceType, dt, nResultLimit);
		}

		#endregion Methods
	}
}
