using Sytato.DataTypes;
using Sytato.DataTypes.Bible;
using System.Linq;
using Sytato.Utility;
using Sytato.Utility.Data;
using Sytato.Utility.Threading;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Sytato.DigitalLibrary
{
	/// <summary>
	/// Determines whether resources are versified for a data type.
	/// </summary>
	public sealed class VersifiedResourceManager : DisposableService
	{
		/*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~
		 * Methods
		 *~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*/
		/*================================================================
		 * Constructors
		 *================================================================*/

		public VersifiedResourceManager()
		{
		}

		/// <summary>
		/// A manager that lists the versified resources of the catalog and the collections holding them.
		/// </summary>
		public VersifiedResourceManager(LibraryCatalog catalog, ResourceCollectionManager collectionManager)
		{
			m_catalog = catalog;
			m_collectionManager = collectionManager;
		}

		/// <summary>
		/// A manager that also counts the words of the resources by reference, from the word counts the manager holds.
		/// </summary>
		public VersifiedResourceManager(LibraryCatalog catalog, ResourceCollectionManager collectionManager, ReferenceWordCounts.ReferenceWordCountManager wordCountManager)
			: this(catalog, collectionManager)
		{
			m_wordCountManager = wordCountManager;
		}

		/// <summary>
		/// Gets the groups of versified data types whose references convert to each other (e.g. the Bible
		/// versifications), each group headed by the first of its types that the data type manager lists.
		/// </summary>
		public ReadOnlyCollection<ReadOnlyCollection<DataType>> GetDataTypeGroups()
		{
			var listGroups = new List<ReadOnlyCollection<DataType>>();
			var listTypes = DataTypeManager.Instance.DataTypes.Values.Where(x => x.IsVersified && !x.IsGeneric).ToList();
			var setGrouped = new HashSet<DataType>();
			foreach (DataType dt in listTypes)
			{
				if (setGrouped.Contains(dt))
					continue;
				var group = new[] { dt }.Concat(listTypes.Where(x => x != dt && !setGrouped.Contains(x) && dt.CanConvertReferencesTo(x) && x.CanConvertReferencesTo(dt))).ToList();
				setGrouped.UnionWith(group);
				listGroups.Add(group.AsReadOnly());
			}
			return listGroups.AsReadOnly();
		}

		/// <summary>
		/// Gets the group of the data type (the data type alone if it is in no group).
		/// </summary>
		public ReadOnlyCollection<DataType> GetDataTypeGroup(DataType dataType)
		{
			return GetDataTypeGroups().FirstOrDefault(x => x.Contains(dataType)) ?? new[] { dataType }.ToList().AsReadOnly();
		}

		/// <summary>
		/// Gets the catalog's resources that are versified for any of the data types, by title.
		/// </summary>
		public ReadOnlyCollection<VersifiedResourceInfo> GetVersifiedResources(IEnumerable<DataType> dataTypes, IWorkState state)
		{
			VerifyNotDisposed();
			var listDataTypes = dataTypes.ToList();
			return GetVersifiedResourceInfos(listDataTypes, state)
				.Select(x => new VersifiedResourceInfo(x.ResourceId, x.Title, x.AbbreviatedTitle, x.Languages.Count != 0 ? x.Languages[0] : LanguageName.Neutral))
				.ToList().AsReadOnly();
		}

		/// <summary>
		/// Gets the resource collections that hold a resource versified for any of the data types.
		/// </summary>
		public ReadOnlyCollection<ResourceCollectionInfo> GetCollections(IEnumerable<DataType> dataTypes, IWorkState state)
		{
			VerifyNotDisposed();
			var setRecordIds = new HashSet<long>(GetVersifiedResourceInfos(dataTypes.ToList(), state).Select(x => x.RecordId));
			var listCollections = new List<ResourceCollectionInfo>();
			foreach (ResourceCollectionInfo collection in m_collectionManager.GetResourceCollections())
			{
				if (state.Canceled)
					break;
				if (m_collectionManager.EvaluateResourceFilter(state, collection.GetResourceFilter()).Any(setRecordIds.Contains))
					listCollections.Add(collection);
			}
			return listCollections.AsReadOnly();
		}

		private IEnumerable<ResourceInfo> GetVersifiedResourceInfos(List<DataType> listDataTypes, IWorkState state)
		{
			var fields = new ResourceFieldSet(ResourceField.ResourceId, ResourceField.Title, ResourceField.AbbreviatedTitle, ResourceField.Type,
				ResourceField.Languages, ResourceField.MilestoneIndexes);
			return m_catalog.GetSortedResourceInfos(new[] { new LibraryCatalogSortDescription(ResourceField.Title, LibraryCatalogSortDirection.Ascending) },
				fields, LibraryCatalogRecordOptions.Default).Where(info => listDataTypes.Any(dt => IsResourceVersifiedForDataType(info, dt)));
		}

		/// <summary>
		/// Static; a null info or dt throws NullReferenceException.
		/// </summary>
		public static bool IsResourceVersifiedForDataType(ResourceInfo info, DataType dt)
		{
			bool bFoundMatch = false;
			// Bible data types match only on the resource type, so milestone indexes are not
			// checked for them.
			if (dt is Sytato.DataTypes.Bible.BibleDataType)
			{
				// Many of the monograph package resources are flagged in DAAS with the correct versified data type,
				// but aren't actually versified. To work around this, we now limit searching on versified
				// resources by bible-data-type (and to the subtypes) to only those resources that are bibles.
				bFoundMatch = info.Type == "text.monograph.bible";
			}
			else
			{
				if (dt.IsVersified)
				{
					// Other versified data types need a monograph or ancient manuscript that
					// carries a milestone index of that exact data type name.
					if (info.Type == "text.monograph" || info.Type == "text.monograph.ancient-manuscript")
					{
						bFoundMatch = info.MilestoneIndexes.Any(x => x.DataTypeName == dt.Name);
					}
				}
			}
			return bFoundMatch;
		}

		/// <summary>
		/// Whether the catalog's resource is versified for the data type (false if the catalog does not hold it).
		/// </summary>
		public bool IsResourceVersifiedForDataType(string strResourceId, DataType dt)
		{
			ResourceInfo? info = m_catalog.GetResourceInfo(strResourceId, new ResourceFieldSet(ResourceField.ResourceId, ResourceField.Type, ResourceField.MilestoneIndexes));
			return info != null && IsResourceVersifiedForDataType(info.Value, dt);
		}

		/// <summary>
		/// Gets the versified data types the catalog's resource is versified for: those of its milestone indexes.
		/// </summary>
		public ReadOnlyCollection<DataType> GetResourceVersifiedDataTypes(string strResourceId)
		{
			ResourceInfo? info = m_catalog.GetResourceInfo(strResourceId, new ResourceFieldSet(ResourceField.ResourceId, ResourceField.Type, ResourceField.MilestoneIndexes));
			if (info == null)
				return new List<DataType>().AsReadOnly();
			return info.Value.MilestoneIndexes.Select(x => DataTypeManager.Instance.DataTypes.GetValueOrDefault(x.DataTypeName))
				.Where(dt => dt != null && dt.IsVersified && IsResourceVersifiedForDataType(info.Value, dt)).Distinct().ToList().AsReadOnly();
		}

		/// <summary>
		/// Whether the words of the catalog's resource can be counted by reference (a word count manager is given and the
		/// catalog knows the resource's version).
		/// </summary>
		public bool SupportsWordCounts(string strResourceId)
		{
			return m_wordCountManager != null && m_catalog != null && GetResourceVersion(strResourceId) != null;
		}

		/// <summary>
		/// The number of words of the resource's current version within the reference; 0 when its words cannot be counted.
		/// </summary>
		public int GetWordCount(string strResourceId, DataTypeReference reference)
		{
			string strVersion = m_wordCountManager == null || m_catalog == null ? null : GetResourceVersion(strResourceId);
			return strVersion == null ? 0 : m_wordCountManager.GetWordCounts(strResourceId, strVersion, reference);
		}

		private string GetResourceVersion(string strResourceId)
		{
			ResourceInfo? info = m_catalog.GetResourceInfo(strResourceId, new ResourceFieldSet(ResourceField.ResourceId, ResourceField.Version));
			return info == null || string.IsNullOrEmpty(info.Value.Version) ? null : info.Value.Version;
		}

		readonly ReferenceWordCounts.ReferenceWordCountManager m_wordCountManager;
		readonly LibraryCatalog m_catalog;
		readonly ResourceCollectionManager m_collectionManager;
	}
}
