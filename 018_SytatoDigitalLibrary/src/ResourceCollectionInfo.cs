/*
 * Describes one resource collection, either stored with a collection GUID or implied by a kind
 * plus a parameter dictionary, and derives its name, display title and cache identifier from that
 * definition. Filtering and record lookups go to the owning ResourceCollectionManager.
 * AllResources has no manager, so it yields an empty filter and an empty id list.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Sytato.RichText;
using Sytato.Utility;
using Sytato.Utility.Threading;

namespace Sytato.DigitalLibrary
{
	[ObjectiveCVisible]
	public class ResourceCollectionInfo
	{
		/// <summary>
		/// Has no manager and no collection GUID, so Exists is false and both lookups return empty
		/// results.
		/// </summary>
		public static ResourceCollectionInfo AllResources = new ResourceCollectionInfo(null, ResourceCollectionKind.Custom, new ParametersDictionary("Title", "All Resources"));

		public string Name
		{
			get { return m_strName; }
		}

		public string BestId
		{
			get { return m_strBestId; }
		}

		public string Title
		{
			get
			{
				// Kinds other than default, Series and System prefix the title with their search
				// field name and a colon, in the form "field:Title".
				if (!HasSearchFieldName())
					return m_dict["Title"];
				return string.Format("{0}:{1}", Kind.ToSearchFieldName(), m_dict["Title"]);
			}
		}

		public IEnumerable<RichTextElement> RichTextTitle
		{
			get
			{
				if (HasSearchFieldName())
				{
					RichTextRun fieldRun = new RichTextRun();
					fieldRun.Text = Kind.ToSearchFieldName() + ":";
					// The field prefix is drawn in opaque grey (RGB 102, 102, 102) ahead of the
					// plain title run.
					fieldRun.FontColor = Color32.FromArgb(255, 102, 102, 102);
					yield return fieldRun;
				}

				RichTextRun titleRun = new RichTextRun();
				titleRun.Text = m_dict["Title"];
				yield return titleRun;
			}
		}

		public ResourceCollectionKind Kind
		{
			get { return m_kind; }
		}

		/// <summary>
		/// True only for collections constructed with a stored collection GUID.
		/// </summary>
		public bool Exists
		{
			get { return m_guidCollectionId.HasValue; }
		}

		public bool ExcludeFromParallelResources
		{
			get { return m_bExcludeFromParallelResources; }
		}

		public string Trait
		{
			get { return DictionaryUtility.GetValueOrDefault(m_dict, "Trait", ""); }
		}

		public ResourceFilter GetResourceFilter()
		{
			if (m_manager == null)
				return new ResourceFilter();
			return m_manager.GetResourceFilter(this, null);
		}

		public ReadOnlyCollection<long> GetRecordIds(IWorkState state)
		{
			if (m_manager == null)
				return new ReadOnlyCollection<long>(new List<long>(0));
			return m_manager.EvaluateAndCacheResourceFilter(state, this);
		}

		/// <summary>
		/// Returns false when either side lacks a GUID, so two implicit collections never match
		/// here even when their definitions are equal.
		/// </summary>
		public bool CollectionIdIsEquivalent(ResourceCollectionInfo otherInfo)
		{
			return m_guidCollectionId.HasValue && otherInfo.m_guidCollectionId.HasValue &&
				m_guidCollectionId.Value == otherInfo.m_guidCollectionId.Value;
		}

		/// <summary>
		/// Stored collections are always Custom and carry both Title and CollectionId in their
		/// dictionary.
		/// </summary>
		internal ResourceCollectionInfo(ResourceCollectionManager manager, Guid guidCollectionId, string strTitle, bool bExcludeFromParallelResources)
			: this(manager, guidCollectionId, ResourceCollectionKind.Custom, new ParametersDictionary("Title", strTitle, c_strCollectionIdName, guidCollectionId.ToString()), bExcludeFromParallelResources)
		{
		}

		internal ResourceCollectionInfo(ResourceCollectionManager manager, ResourceCollectionKind kind, ParametersDictionary dictImplicitCollDefinition)
			: this(manager, null, kind, dictImplicitCollDefinition, false)
		{
		}

		/// <summary>
		/// Throws InvalidOperationException for implicit collections because the nullable has no
		/// value; check Exists first.
		/// </summary>
		internal Guid CollectionId
		{
			get { return m_guidCollectionId.Value; }
		}

		/// <summary>
		/// Implicit collections get a GUID built from a fixed namespace and the text
		/// "{kind}-{definition}", so equal kinds and definitions give the same input; stored
		/// collections reuse their collection GUID.
		/// </summary>
		internal Guid CacheId
		{
			get
			{
				if (!m_guidCollectionId.HasValue)
					return GuidUtility.Create(s_implicitCollectionNamespace, StringUtility.FormatInvariant("{0}-{1}", m_kind, m_dict));
				return m_guidCollectionId.Value;
			}
		}

		private ResourceCollectionInfo(ResourceCollectionManager manager, Guid? guidCollectionId, ResourceCollectionKind kind, ParametersDictionary dictDefinition, bool bExcludeFromParallelResources)
		{
			m_manager = manager;
			m_guidCollectionId = guidCollectionId;
			m_kind = kind;
			m_dict = dictDefinition;
			m_bExcludeFromParallelResources = bExcludeFromParallelResources;
			m_strName = dictDefinition.ToString();
			// For a stored collection, BestId holds only the CollectionId entry, so a title change
			// leaves it unchanged; implicit collections use the full definition text, the same as
			// Name.
			m_strBestId = guidCollectionId.HasValue ? new ParametersDictionary(c_strCollectionIdName, guidCollectionId.Value.ToString()).ToString() : m_strName;
		}

		private bool HasSearchFieldName()
		{
			return Kind != default(ResourceCollectionKind) && Kind != ResourceCollectionKind.Series && Kind != ResourceCollectionKind.System;
		}

		private const string c_strCollectionIdName = "CollectionId";

		private static readonly Guid s_implicitCollectionNamespace = new Guid("2f651569-a84b-41f8-b59c-7dc7f18db009");

		private readonly ResourceCollectionManager m_manager;
		private readonly Guid? m_guidCollectionId;
		private readonly string m_strName;
		private readonly string m_strBestId;
		private readonly ParametersDictionary m_dict;
		private readonly ResourceCollectionKind m_kind;
		private readonly bool m_bExcludeFromParallelResources;
	}
}
