/*
 * Represents a span of a Lorvinix book as two (article, offset) ends, with a point being a span
 * whose ends are equal. Equality and ordering compare the four numbers directly, and they require
 * the two ranges to belong to equivalent resources. The set operations (intersects, intersect,
 * union, minus) convert both ranges to absolute character offsets through the resource. They work
 * on those offsets as half-open spans and build their results back through
 * CreateTextRangeFromIndexedOffset.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using Sytato.RichText;
using Sytato.Utility;
using Sytato.Utility.Threading;

namespace Sytato.DigitalLibrary.Lorvinix
{
	/// <summary>
	/// A range of text in a Lorvinix book, from an article and offset to an article and offset (a point when both ends
	/// are the same). Expanding, moving, finding and reading the text are done by the native engine.
	/// </summary>
	internal sealed class LorvinixResourceTextRange : ResourceTextRange, IEquatable<LorvinixResourceTextRange>, IComparable<LorvinixResourceTextRange>
	{
		/// <summary>
		/// The ends are stored exactly as given; no constructor reorders them or checks that the
		/// start comes before the end.
		/// </summary>
		readonly LorvinixResource m_resource;
		readonly uint m_nArticleStart;
		readonly uint m_nOffsetStart;
		readonly uint m_nArticleEnd;
		readonly uint m_nOffsetEnd;

		public LorvinixResourceTextRange( LorvinixResource resource, uint nArticle, uint nOffset )
			: this( resource, nArticle, nOffset, nArticle, nOffset )
		{
		}

		public LorvinixResourceTextRange( LorvinixResource resource, uint nArticleStart, uint nOffsetStart, uint nArticleEnd, uint nOffsetEnd )
			: base( resource )
		{
			m_resource = resource;
			m_nArticleStart = nArticleStart;
			m_nOffsetStart = nOffsetStart;
			m_nArticleEnd = nArticleEnd;
			m_nOffsetEnd = nOffsetEnd;
		}

		#region ResourceTextRange Overrides
		/// <summary>
		/// A range is empty only when both its article and its offset match at the two ends.
		/// </summary>
		public override bool IsEmpty
		{
			get { return m_nArticleStart == m_nArticleEnd && m_nOffsetStart == m_nOffsetEnd; }
		}

		public override ResourceTextRange Start
		{
			get { return new LorvinixResourceTextRange( m_resource, m_nArticleStart, m_nOffsetStart ); }
		}

		public override ResourceTextRange End
		{
			get { return new LorvinixResourceTextRange( m_resource, m_nArticleEnd, m_nOffsetEnd ); }
		}

		/// <summary>
		/// A position carries only the start point; the end is dropped.
		/// </summary>
		public override ResourcePosition Position
		{
			get { return new LorvinixResourcePosition( m_resource, m_nArticleStart, m_nOffsetStart ); }
		}

		public override int IndexedOffset
		{
			// The resource maps an (article, offset) pair to one running character count, and the
			// set operations below rely on this count.
			get { return (int) m_resource.GetAbsoluteCharacterOffset( m_nArticleStart, m_nOffsetStart ); }
		}

		public override int IndexedLength
		{
			// This is the end's absolute offset minus the start's. For example, if the start maps
			// to 100 and the end maps to 130, the length is 30.
			get { return (int) m_resource.GetAbsoluteCharacterOffset( m_nArticleEnd, m_nOffsetEnd ) - IndexedOffset; }
		}

		public override string SaveToString()
		{
			// Every number is written with the invariant culture, so reading it back does not
			// depend on the current locale. Unlike the position's SaveToString, this always
			// includes the resource parameters.
			return m_resource.CreateResourceParameters( "ArticleStart", m_nArticleStart.ToString( CultureInfo.InvariantCulture ),
				"OffsetStart", m_nOffsetStart.ToString( CultureInfo.InvariantCulture ), "ArticleEnd", m_nArticleEnd.ToString( CultureInfo.InvariantCulture ),
				"OffsetEnd", m_nOffsetEnd.ToString( CultureInfo.InvariantCulture ) ).ToString();
		}

		public override bool Equals( ResourceTextRange other )
		{
			return Equals( other as LorvinixResourceTextRange );
		}

		public override bool Equals( object obj )
		{
			return Equals( obj as LorvinixResourceTextRange );
		}

		public bool Equals( LorvinixResourceTextRange other )
		{
			// A null range, or a range whose resource is not equivalent, is never equal to this
			// one.
			return !ReferenceEquals( other, null ) && m_resource.IsEquivalentTo( other.m_resource ) &&
				m_nArticleStart == other.m_nArticleStart && m_nOffsetStart == other.m_nOffsetStart &&
				m_nArticleEnd == other.m_nArticleEnd && m_nOffsetEnd == other.m_nOffsetEnd;
		}

		public override int GetHashCode()
		{
			return HashCodeUtility.CombineHashCodes( m_resource.ResourceId.GetHashCode(), (int) m_nArticleStart, (int) m_nOffsetStart, (int) m_nArticleEnd, (int) m_nOffsetEnd );
		}

		public override int CompareTo( ResourceTextRange other )
		{
			return ComparableImpl.CompareToObject( this, other );
		}

		public int CompareTo( LorvinixResourceTextRange other )
		{
			// A null range sorts before every range.
			if ( ReferenceEquals( other, null ) )
				return 1;
			if ( !m_resource.IsEquivalentTo( other.m_resource ) )
				throw new ArgumentException( "Underlying Resources for TextRanges are different." );
			// Ranges are ordered by start article, then start offset, then end article, then end
			// offset. For example, (2,5)-(2,9) sorts before (2,5)-(3,0) because the end articles
			// differ, 2 against 3.
			if ( m_nArticleStart != other.m_nArticleStart )
				return (int) m_nArticleStart - (int) other.m_nArticleStart;
			if ( m_nOffsetStart != other.m_nOffsetStart )
				return (int) m_nOffsetStart - (int) other.m_nOffsetStart;
			if ( m_nArticleEnd != other.m_nArticleEnd )
				return (int) m_nArticleEnd - (int) other.m_nArticleEnd;
			return (int) m_nOffsetEnd - (int) other.m_nOffsetEnd;
		}

		protected override ResourceTextRange ExpandCore( ResourceTextUnit unit )
		{
			throw new NotSupportedException( "The Lorvinix book engine is not available." );
		}

		protected override ResourceTextRange MoveCore( ResourceTextUnit unit, int nUnitsToMove )
		{
			throw new NotSupportedException( "The Lorvinix book engine is not available." );
		}

		protected override ResourceTextRange FindNearbyCore( string strFindText, TextDirection direction, IWorkState state )
		{
			throw new NotSupportedException( "The Lorvinix book engine is not available." );
		}

		protected override ReadOnlyCollection<ResourceTextRange> MultiFindTextCore( IEnumerable<string> seqText, string strFieldFilter )
		{
			throw new NotSupportedException( "The Lorvinix book engine is not available." );
		}

		protected override bool IntersectsCore( ResourceTextRange tr )
		{
			LorvinixResourceTextRange other = (LorvinixResourceTextRange) tr;
			// The test treats both spans as half-open. So [0,10) and [10,20) do not intersect,
			// because 10 < 10 is false.
			return IndexedOffset < other.IndexedOffset + other.IndexedLength && other.IndexedOffset < IndexedOffset + IndexedLength;
		}

		protected override ResourceTextRange IntersectCore( ResourceTextRange tr )
		{
			int nStart = Math.Max( IndexedOffset, tr.IndexedOffset );
			int nEnd = Math.Min( IndexedOffset + IndexedLength, tr.IndexedOffset + tr.IndexedLength );
			// Ranges that only touch still yield a range here. For [0,10) and [10,20), nStart and
			// nEnd are both 10, which gives an empty range at offset 10 rather than null.
			return nEnd < nStart ? null : m_resource.CreateTextRangeFromIndexedOffset( nStart, nEnd - nStart );
		}

		protected override ResourceTextRange UnionCore( ResourceTextRange tr )
		{
			// The result also covers any gap between the two spans. For example, [0,5) and [10,15)
			// become [0,15).
			int nStart = Math.Min( IndexedOffset, tr.IndexedOffset );
			int nEnd = Math.Max( IndexedOffset + IndexedLength, tr.IndexedOffset + tr.IndexedLength );
			return m_resource.CreateTextRangeFromIndexedOffset( nStart, nEnd - nStart );
		}

		protected override ReadOnlyCollection<ResourceTextRange> MinusCore( ResourceTextRange tr )
		{
			// The result has zero, one or two pieces: the part before tr and the part after it.
			// For this [0,20) minus [5,10), the pieces are [0,5) and [10,20). If tr covers all of
			// this range, the list is empty.
			var list = new List<ResourceTextRange>();
			int nEnd = IndexedOffset + IndexedLength;
			int nOtherEnd = tr.IndexedOffset + tr.IndexedLength;
			if ( tr.IndexedOffset > IndexedOffset )
				list.Add( m_resource.CreateTextRangeFromIndexedOffset( IndexedOffset, Math.Min( tr.IndexedOffset, nEnd ) - IndexedOffset ) );
			if ( nOtherEnd < nEnd )
				list.Add( m_resource.CreateTextRangeFromIndexedOffset( Math.Max( nOtherEnd, IndexedOffset ), nEnd - Math.Max( nOtherEnd, IndexedOffset ) ) );
			return list.AsReadOnly();
		}

		protected override ReadOnlyCollection<RichTextElement> GetRichTextContentCore( ResourceRichTextSettings settings, IWorkState state )
		{
			throw new NotSupportedException( "The Lorvinix book engine is not available." );
		}
		#endregion
	}
}
