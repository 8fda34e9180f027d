/*
 * Holds one search result for a resource's user reference tags, keeping a resource id, hit count,
 * index, tag offset, tag limit and metadata provider that are all set once by the constructor and
 * returned unchanged by the getters.
 */
using System;

namespace Sytato.DigitalLibrary.Searching
{
	public sealed class UserReferenceTagsSearchResult
	{
		private readonly string m_resourceId;
		private readonly int m_hitCount;
		private readonly int m_index;
		private readonly int m_tagOffset;
		private readonly int m_tagLimit;
		private readonly IResourceSearchResultMetadataProvider m_metadataProvider;

		/// <summary>
		/// Stores each argument as given, with no checks, so null values and negative numbers reach
		/// callers unchanged.
		/// </summary>
		public UserReferenceTagsSearchResult(string resourceId, int hitCount, int index, int tagOffset, int tagLimit, IResourceSearchResultMetadataProvider metadataProvider)
		{
			m_resourceId = resourceId;
			m_hitCount = hitCount;
			m_index = index;
			m_tagOffset = tagOffset;
			m_tagLimit = tagLimit;
			m_metadataProvider = metadataProvider;
		}

		public string ResourceId
		{
			get
			{
				return m_resourceId;
			}
		}
	
		public int Index
		{
			get
			{
				return m_index;
			}
		}

		public int TagOffset
		{
			get
			{
				return m_tagOffset;
			}
		}

		public int TagLimit
		{
			get
			{
				return m_tagLimit;
			}
		}

		public int HitCount
		{
			get
			{
				return m_hitCount;
			}
		}

		public IResourceSearchResultMetadataProvider MetadataProvider
		{
			get
			{
				return m_metadataProvider;
			}
		}
	}
}
