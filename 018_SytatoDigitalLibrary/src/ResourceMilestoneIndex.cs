using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Sytato.DataTypes;
using Sytato.DataTypes.Specific;
using Sytato.Utility;

namespace Sytato.DigitalLibrary
{
	/// <summary>
	/// What a milestone index indexes: references of a data type, page numbers, or headwords.
	/// </summary>
	public enum ResourceMilestoneIndexKind
	{
		Reference,
		Headword,
		Page,
		// The topic headings of a list (sermon files' topics), which 021's sermon-file topics read.
		ListTopic,
	}

	/// <summary>
	/// An index of the milestones of one kind (references of one data type, or headwords of one language)
	/// within a resource. Implementations call <see cref="InitializeReferenceIndex"/> or
	/// <see cref="InitializeHeadwordIndex"/> from their constructor and supply the Core members.
	/// </summary>
	[ObjectiveCVisible]
	public abstract class ResourceMilestoneIndex : ResourceObject
	{
		protected ResourceMilestoneIndex(Resource resource)
			: base(resource)
		{
		}

		/// <summary>
		/// Gets the kind of index; a reference index over a page data type is a page index.
		/// </summary>
		public ResourceMilestoneIndexKind Kind
		{
			get { return m_kind; }
		}

		/// <summary>
		/// Gets the kind of milestones the index holds.
		/// </summary>
		public ResourceMilestoneKind MilestoneKind
		{
			get { return m_kind == ResourceMilestoneIndexKind.Headword ? ResourceMilestoneKind.Headword : ResourceMilestoneKind.Reference; }
		}

		/// <summary>
		/// Gets the index name (the data type name for reference indexes).
		/// </summary>
		public string Name
		{
			get { return m_strName; }
		}

		/// <summary>
		/// Gets the name of the data type of a reference index, or null for a headword index.
		/// </summary>
		public string DataTypeName
		{
			get { return m_strDataTypeName; }
		}

		/// <summary>
		/// Gets the data type of a reference index, or null for a headword index.
		/// </summary>
		public DataType DataType
		{
			get { return m_dataType; }
		}

		/// <summary>
		/// Gets the language of a headword index.
		/// </summary>
		public LanguageName HeadwordLanguage
		{
			get { return m_headwordLanguage; }
		}

		/// <summary>
		/// Gets the references that cover all of the references in the index (e.g. the books of a Bible), or null.
		/// </summary>
		public ReadOnlyCollection<DataTypeReference> GetReferenceSupersets()
		{
			return m_kind == ResourceMilestoneIndexKind.Headword ? null : GetReferenceSupersetsCore();
		}

		/// <summary>
		/// Finds the milestone ranges matching the query.
		/// </summary>
		public ReadOnlyCollection<ResourceMilestoneQueryResult> FindMilestones(ResourceMilestoneQuery query)
		{
			Verify.IsNotNull(query, "query");
			return FindMilestonesCore(query) ?? new ReadOnlyCollection<ResourceMilestoneQueryResult>(new ResourceMilestoneQueryResult[0]);
		}

		/// <summary>
		/// True if any milestone of the index intersects the reference.
		/// </summary>
		public bool AnyMilestonesIntersectReference(DataTypeReference reference)
		{
			Verify.IsNotNull(reference, "reference");
			return AnyMilestonesIntersectReferenceCore(reference);
		}

		/// <summary>
		/// Gets the milestones from the first to the last, inclusive.
		/// </summary>
		public ReadOnlyCollection<ResourceMilestone> GetMilestonesInRange(ResourceMilestone msFirst, ResourceMilestone msLast)
		{
			Verify.IsNotNull(msFirst, "msFirst");
			Verify.IsNotNull(msLast, "msLast");
			return GetMilestonesInRangeCore(msFirst, msLast);
		}

		/// <summary>
		/// Creates the range spanning two milestones of this index.
		/// </summary>
		public ResourceMilestoneRange CreateMilestoneRange(ResourceMilestone msFirst, ResourceMilestone msLast)
		{
			Verify.IsNotNull(msFirst, "msFirst");
			Verify.IsNotNull(msLast, "msLast");
			return new ResourceMilestoneRange(this, msFirst, msLast);
		}

		/// <summary>
		/// Creates the range that holds one milestone of this index.
		/// </summary>
		public ResourceMilestoneRange CreateMilestoneRange(ResourceMilestone milestone)
		{
			return CreateMilestoneRange(milestone, milestone);
		}

		/// <summary>
		/// Gets the milestone whose text contains the position (the last one starting at or before it), or null.
		/// </summary>
		public ResourceMilestone GetMilestoneAtPosition(ResourcePosition position)
		{
			Verify.IsNotNull(position, "position");
			VerifyArgumentResource(position.Resource, "position");
			return GetMilestoneAtPositionCore(position);
		}

		/// <summary>
		/// Gets the milestone at the position, falling back as told when no milestone holds it.
		/// </summary>
		public ResourceMilestone GetMilestoneAtPosition(ResourcePosition position, ResourceMilestoneFallback fallback)
		{
			Verify.IsNotNull(position, "position");
			VerifyArgumentResource(position.Resource, "position");
			return GetMilestoneAtPositionCore(position, fallback);
		}

		/// <summary>
		/// Gets the range of milestones that the text range touches, or null if there are none.
		/// </summary>
		public ResourceMilestoneRange GetMilestonesInTextRange(ResourceTextRange textRange)
		{
			Verify.IsNotNull(textRange, "textRange");
			VerifyArgumentResource(textRange.Resource, "textRange");
			return GetMilestonesInTextRangeCore(textRange);
		}

		/// <summary>
		/// The default takes the milestones at the range's first and last character.
		/// </summary>
		protected virtual ResourceMilestoneRange GetMilestonesInTextRangeCore(ResourceTextRange textRange)
		{
			ResourceMilestone msFirst = GetMilestoneAtPosition(Resource.CreatePositionFromIndexedOffset(textRange.IndexedOffset));
			ResourceMilestone msLast = GetMilestoneAtPosition(Resource.CreatePositionFromIndexedOffset(textRange.IndexedOffset + Math.Max(textRange.IndexedLength - 1, 0)));
			if (msFirst == null || msLast == null)
				return null;
			return CreateMilestoneRange(msFirst, msLast);
		}

		/// <summary>
		/// Gets the milestones within a display article, or null if the article has no text range.
		/// </summary>
		public ReadOnlyCollection<ResourceMilestone> GetMilestonesInDisplayArticle(ResourceDisplayArticle article)
		{
			Verify.IsNotNull(article, "article");
			ResourceMilestoneRange milestones = GetMilestonesInDisplayArticleCore(article);
			return milestones == null ? null : GetMilestonesInRange(milestones.First, milestones.Last);
		}

		/// <summary>
		/// Gets the range of the milestones within a display article, or null if the article has no text range.
		/// </summary>
		public ResourceMilestoneRange GetMilestoneRangeInDisplayArticle(ResourceDisplayArticle article)
		{
			Verify.IsNotNull(article, "article");
			return GetMilestonesInDisplayArticleCore(article);
		}

		/// <summary>
		/// The default takes the milestones in the article's text range, or null if it has none.
		/// </summary>
		protected virtual ResourceMilestoneRange GetMilestonesInDisplayArticleCore(ResourceDisplayArticle article)
		{
			ResourceTextRange range = article.TextRange;
			return range == null ? null : GetMilestonesInTextRange(range);
		}

		public override string ToString()
		{
			return m_strName;
		}

		protected void InitializeReferenceIndex(string strName, string strDataTypeName)
		{
			m_strName = strName;
			m_strDataTypeName = strDataTypeName;
			m_dataType = DataTypeManager.Instance.DataTypes.GetValueOrDefault(strDataTypeName);
			m_kind = m_dataType is PageDataType || m_dataType is VolumePageDataType || m_dataType is VolumeNumberPageDataType ?
				ResourceMilestoneIndexKind.Page : ResourceMilestoneIndexKind.Reference;
		}

		protected void InitializeHeadwordIndex(string strName, LanguageName language)
		{
			m_strName = strName;
			m_headwordLanguage = language;
			m_kind = ResourceMilestoneIndexKind.Headword;
		}

		public abstract ReadOnlyCollection<DataTypeReference> GetReferenceSupersetsCore();

		protected abstract ReadOnlyCollection<ResourceMilestoneQueryResult> FindMilestonesCore(ResourceMilestoneQuery query);

		protected abstract bool AnyMilestonesIntersectReferenceCore(DataTypeReference reference);

		protected abstract ReadOnlyCollection<ResourceMilestone> GetMilestonesInRangeCore(ResourceMilestone msFirst, ResourceMilestone msLast);

		/// <summary>
		/// The default looks the position's indexed offset up among the milestones of the whole index.
		/// </summary>
		protected virtual ResourceMilestone GetMilestoneAtPositionCore(ResourcePosition position)
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// The milestone at the position, with a fallback for positions between milestones; the default ignores the fallback.
		/// </summary>
		protected virtual ResourceMilestone GetMilestoneAtPositionCore(ResourcePosition position, ResourceMilestoneFallback fallback)
		{
			return GetMilestoneAtPositionCore(position);
		}

		ResourceMilestoneIndexKind m_kind;
		string m_strName;
		string m_strDataTypeName;
		DataType m_dataType;
		LanguageName m_headwordLanguage;
	}
}
