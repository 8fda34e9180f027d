/*
 * Renders Bible references as text and gives them one shared base for equality, ordering and range
 * tests. BibleDataTypeFormatInfo takes a sequence of references, converts each to the Bible data
 * type, and renders them one after another. A separator is chosen by whether a reference starts in
 * the chapter where the one before it ended. It also decides, from an optional BibleRenderContext,
 * whether verse map titles or equivalent verses should be forced. BibleReference leaves the
 * positional points and the typed Equals/CompareTo to subclasses, and routes the DataTypeReference
 * and object overloads through DataType.CastReference or the shared helpers.
 */
using Sytato.Utility;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Sytato.DataTypes.Bible
{
	// Summary:
	//     BibleDataTypeFormatInfo
	// Remarks:
	//     Provides formatting information specific to the Bible data type.
	public class BibleDataTypeFormatInfo : StandardDataTypeFormatInfo<BibleReference>
	{
        /// <summary>
        /// The same BibleDataType passed to the base constructor, kept with its concrete type so
        /// rendering can cast, convert and query verse map titles without casting DataType each
        /// time.
        /// </summary>
        private readonly BibleDataType m_dt;

	    public BibleDataTypeFormatInfo(BibleDataType dt, Sytato.Globalization.Culture culture, StandardDataTypeCultureInfo infoCulture)
			: base(dt, culture, infoCulture)
        {
            m_dt = dt;
		}

		public string VerseMapTitle
		{
			// Chooses the title for this format info's culture, so two cultures over one data type
			// can yield different titles.
			get { return ((BibleDataType) DataType).GetBestVerseMapTitle(Culture); }
		}
	    /// <summary>
	    /// Works out the effective context first, then walks the converted references with one
	    /// enumerator, rendering each and pairing every reference after the first with a separator.
	    /// </summary>
	    protected override RenderedReferenceCollection RenderReferencesCore(IEnumerable<DataTypeReference> seqReferences, DataTypeRenderStyle style, object context)
	    {
            bool forceRenderEquivalentVerses = false;
	        bool forceRenderVerseMapTitle = false;
            // Any other context, including null, is passed to RenderReferenceCore unchanged.
            BibleRenderContext renderContext = context as BibleRenderContext;
            if (renderContext != null)
            {
                if (renderContext.CanRenderEquivalentVerses)
                {
                    forceRenderEquivalentVerses = true;
                }

                // We must check all references because we want to know if we can
                // replace them with a verse map title
                if (renderContext.ForceRenderVerseMapTitle)
                {
                    forceRenderVerseMapTitle = true;
                }
                else if (renderContext.CanRenderVerseMapTitle)
                {
                    // A probe context with no inner context and only CanRenderVerseMapTitle set.
                    // The loop stops at the first reference for which the data type reports a
                    // title can be rendered, and the returned reference list is ignored.
                    BibleRenderContext newContext = new BibleRenderContext(null, renderContext.PreferredDataTypes);
                    newContext.CanRenderVerseMapTitle = true;
                    foreach (var reference in seqReferences.Cast<BibleReference>())
                    {
                        ReadOnlyCollection<BibleReference> allReferences;
                        if (m_dt.GetRenderVerseMapTitle(reference, newContext, out allReferences))
                        {
                            forceRenderVerseMapTitle = true;
                            break;
                        }
                    }
                }

                // Re-wraps only the two resolved flags around the inner context. When neither is
                // set, the wrapper is dropped and the inner Context is used, so
                // CanRenderVerseMapTitle alone never reaches RenderReferenceCore.
                if (forceRenderVerseMapTitle || forceRenderEquivalentVerses)
                {
                    context = new BibleRenderContext(renderContext.Context, renderContext.PreferredDataTypes) { ForceRenderVerseMapTitle = forceRenderVerseMapTitle, CanRenderEquivalentVerses = forceRenderEquivalentVerses };
                }
                else
                {
                    context = renderContext.Context;
                }
            }

	        // Each input reference is converted on its own and may expand to several Bible
	        // references. The using block disposes the enumerator on every return and throw.
	        using (var enumRefs = seqReferences.SelectMany(x => DataTypeUtility.ConvertIfNeeded(m_dt, new[] { x })).GetEnumerator())
	        {
	            // An empty sequence, or one whose conversions yield nothing, renders as the shared
	            // empty collection.
	            if (!enumRefs.MoveNext())
	                return RenderedReferenceCollection.Empty;

	            // A converted item that cannot be cast to BibleReference aborts the whole render
	            // with ArgumentOutOfRangeException naming seqReferences.
	            BibleReference prev = m_dt.CastReference(enumRefs.Current, "seqReferences");
	            if (prev == null)
	                throw new ArgumentOutOfRangeException("seqReferences");

	            // Only the last chapter of the previous reference is remembered; it decides the
	            // next separator.
	            BibleReferencePoint prevEnd = prev.LastChapter;
	            string prevRender = RenderReferenceCore(prev, style, context);

	            // Only the first reference is rendered with the resolved context. Later references
	            // get a context built from their predecessor instead.
	            if (!enumRefs.MoveNext()) // only one reference, no need to involve the RenderedReference objects
	            {
	                return new RenderedReferenceCollection(new[] { new RenderedReference(prev, String.Empty, prevRender, String.Empty) });
	            }

	            List<RenderedReference> li = new List<RenderedReference>();
	            li.Add(new RenderedReference(prev, String.Empty, prevRender, String.Empty));
	            do
	            {
	                BibleReference cur = m_dt.CastReference(enumRefs.Current, "seqReferences");
	                if (cur == null)
	                    throw new ArgumentOutOfRangeException("seqReferences");

	                // Example: if the previous reference ends in chapter 3 and the current one
	                // starts in chapter 3, the culture's MultiRenderDelimiter is used. If it
	                // starts in chapter 4, "; " is used.
	                string curDelim = (cur.FirstChapter == prevEnd) ? CultureInfo.MultiRenderDelimiter : "; ";

	                // The previous reference becomes the render context, so a renderer can shorten
	                // output relative to it. When equivalent verses are forced, it is wrapped with
	                // that flag. renderContext is non-null here because the flag is only set after
	                // the null check.
	                li.Add(new RenderedReference(cur, curDelim, RenderReferenceCore(cur, style, forceRenderEquivalentVerses ? new BibleRenderContext(prev, renderContext.PreferredDataTypes) { CanRenderEquivalentVerses = true } : prev), String.Empty));

	                prev = cur;
	                // Updated together with prev so the next separator compares against this
	                // reference's last chapter.
	                prevEnd = prev.LastChapter;
	            }
	            while (enumRefs.MoveNext());

	            return new RenderedReferenceCollection(li);
	        }
	    }
	}

    // Summary:
    //     BibleReference
    // Remarks:
    //     Provides uniform methods for interaction with Bible references
    [ObjectiveCVisible]
    public abstract class BibleReference : DataTypeReference, IEquatable<BibleReference>, IComparable<BibleReference>, IComparable<BibleReferencePoint>, IComparable<BibleReferenceRange>, IStandardRangedReferenceDefinition<BibleReferencePoint>
    {
	    #region OverwritingMembers
		/// <summary>
		/// Any reference that is not a BibleReference becomes null before reaching the abstract
		/// typed Equals.
		/// </summary>
		public override bool Equals(DataTypeReference other)
	    {
	        return Equals(other as BibleReference);
	    }

	    public override bool Equals(object obj)
	    {
	        return Equals(obj as BibleReference);
	    }

	    /// <summary>
	    /// Unlike Equals, this goes through DataType.CastReference, which handles the argument and
	    /// reports problems under the name "other".
	    /// </summary>
	    public override int CompareTo(DataTypeReference other)
	    {
	        return CompareTo(DataType.CastReference(other, "other"));
	    }

	    public override int CompareTo(object obj)
	    {
			// Object comparison is handled by the shared helper, typed as DataTypeReference.
			return ComparableImpl.CompareToObject<DataTypeReference>(this, obj);
	    }
	    #endregion
		#region ScriptureDataTypes
		// Summary:
        //     Gets the DataType property
        //
        // Returns:
        //     DataType
        public abstract BibleDataType DataType { get; }

        // Summary:
        //     Gets the StartPoint property
        //
        // Returns:
        //     BibleReferencePoint
        public abstract BibleReferencePoint StartPoint { get; }

        // Summary:
        //     Gets the EndPoint property
        //
        // Returns:
        //     BibleReferencePoint
        public abstract BibleReferencePoint EndPoint { get; }

        // Summary:
        //     Gets the NextBook property
        //
        // Returns:
        //     BibleReferencePoint
        public abstract BibleReferencePoint NextBook { get; }

        // Summary:
        //     Gets the NextChapter property
        //
        // Returns:
        //     BibleReferencePoint
        public abstract BibleReferencePoint NextChapter { get; }

        // Summary:
        //     Gets the NextVerse property
        //
        // Returns:
        //     BibleReferencePoint
        public abstract BibleReferencePoint NextVerse { get; }

        // Summary:
        //     Gets the PreviousBook property
        //
        // Returns:
        //     BibleReferencePoint
        public abstract BibleReferencePoint PreviousBook { get; }

        // Summary:
        //     Gets the PreviousChapter property
        //
        // Returns:
        //     BibleReferencePoint
        public abstract BibleReferencePoint PreviousChapter { get; }

        // Summary:
        //     Gets the PreviousVerse property
        //
        // Returns:
        //     BibleReferencePoint
        public abstract BibleReferencePoint PreviousVerse { get; }

        // Summary:
        //     Gets the FirstBook property
        //
        // Returns:
        //     BibleReferencePoint
        public abstract BibleReferencePoint FirstBook { get; }

        // Summary:
        //     Gets the FirstChapter property
        //
        // Returns:
        //     BibleReferencePoint
        public abstract BibleReferencePoint FirstChapter { get; }

        // Summary:
        //     Gets the FirstVerse property
        //
        // Returns:
        //     BibleReferencePoint
        public abstract BibleReferencePoint FirstVerse { get; }

        // Summary:
        //     Gets the LastBook property
        //
        // Returns:
        //     BibleReferencePoint
        public abstract BibleReferencePoint LastBook { get; }

        // Summary:
        //     Gets the LastChapter property
        //
        // Returns:
        //     BibleReferencePoint
        public abstract BibleReferencePoint LastChapter { get; }

        // Summary:
        //     Gets the LastVerse property
        //
        // Returns:
        //     BibleReferencePoint
        public abstract BibleReferencePoint LastVerse { get; }

        // Summary:
        //     Equals method
        //
        // Parameters:
        //   other:
        //     BibleReference
        //
        // Returns:
        //     Boolean
        public abstract bool Equals(BibleReference other);

        // Summary:
        //     CompareTo method
        //
        // Parameters:
        //   other:
        //     BibleReferencePoint
        //
        // Returns:
        //     Int32
        public abstract int CompareTo(BibleReferencePoint other);

        // Summary:
        //     CompareTo method
        //
        // Parameters:
        //   other:
        //     BibleReferenceRange
        //
        // Returns:
        //     Int32
        public abstract int CompareTo(BibleReferenceRange other);

        /// <summary>
        /// Re-declared abstract so every concrete reference must supply its own saved form.
        /// </summary>
        public abstract override string SaveToString();

        /// <summary>
        /// Abstract so subclasses must pair a hash with their own Equals; equal references need
        /// equal hashes.
        /// </summary>
        public abstract override int GetHashCode();
        #endregion
        /// <summary>
        /// Null sorts before any reference, so CompareTo(null) returns 1.
        /// </summary>
        public int CompareTo(BibleReference other)
        {
            if (other == null)
            {
                return 1;
            }
            // Dispatches on IsRange. The casts throw InvalidCastException if a subclass reports
            // IsRange inconsistently with its actual type.
            if (other.IsRange)
                return CompareTo((BibleReferenceRange)other);
            else
                return CompareTo((BibleReferencePoint)other);
        }

		/// <summary>
		/// Sealed so every subclass uses the same cast-then-compare path.
		/// </summary>
		public sealed override RangeCompare CompareToRange(DataTypeReference other)
        {
			return CompareToRange(DataType.CastReference(other, "other"));
        }

        public RangeCompare CompareToRange(BibleReference other)
        {
            // Both operands are cast to the ranged-reference interface so the generic hierarchy
            // algorithm computes the overlap from their start and end points.
            return DataTypeAlgorithms.HierarchyReferenceCompareToRange((IStandardRangedReferenceDefinition<BibleReferencePoint>)this, (IStandardRangedReferenceDefinition<BibleReferencePoint>)other);
        }

		public sealed override bool Intersects(DataTypeReference other)
		{
			return Intersects(DataType.CastReference(other, "other"));
		}
		public bool Intersects(BibleReference other)
		{
			// Intersection is read off the range comparison result rather than computed
			// separately.
			return CompareToRange(other).Intersects;
		}


		#region ScriptureComparisonOperators
		/// <summary>
		/// Equality operators use the shared object helpers, so null operands are handled the same
		/// way for every reference type.
		/// </summary>
		public static bool operator ==(BibleReference left, BibleReference right)
        {
			return ObjectImpl.OperatorEquality(left, right);
        }

        public static bool operator !=(BibleReference left, BibleReference right)
        {
			return ObjectImpl.OperatorInequality(left, right);
        }

        /// <summary>
        /// Ordering operators use the shared comparable helpers built on CompareTo.
        /// </summary>
        public static bool operator <=(BibleReference left, BibleReference right)
        {
			return ComparableImpl.OperatorLessThanOrEqual(left, right);
        }

        public static bool operator >=(BibleReference left, BibleReference right)
        {
			return ComparableImpl.OperatorGreaterThanOrEqual(left, right);
        }
		#endregion

		#region NonVirtualMethods
		public int ComparePastEndTo(BibleReference other)
        {
            // Compares the point just past this reference's end with other as a whole.
            return PastEnd.CompareTo(other);
        }
		public override int ComparePastEndTo(DataTypeReference other)
		{
			return PastEnd.CompareTo(DataType.CastReference(other, "other"));
		}

		public int ComparePastEndToPastEnd(BibleReference other)
        {
            // A null other passes null into the point comparison rather than throwing here.
            return PastEnd.CompareTo(other == null ? null : other.PastEnd);
        }
		public override int ComparePastEndToPastEnd(DataTypeReference other)
		{
			return ComparePastEndToPastEnd(DataType.CastReference(other, "other"));
		}
		public override GetBytesResult GetPastEndSortKey(byte[] aby, int nOffset)
		{
			// Writes the past-end point's sort key into aby starting at nOffset, so byte keys sort
			// like ComparePastEndTo.
			return PastEnd.GetSortKey(aby, nOffset);
		}
		#endregion
		#region NonScriptureDataTypes
		// Summary:
		//     Gets the DataTypeCore property
		//
		// Returns:
		//     DataType
		protected sealed override DataType DataTypeCore
		{
			// Exposes the Bible-typed DataType to base-class code through the general DataType
			// slot.
			get { return DataType; }
		}
		// Summary:
		//     BibleReference
		protected BibleReference()
		{
		}

		/// <summary>
		/// The point just after this reference's end. Every past-end comparison and the past-end
		/// sort key depend on it.
		/// </summary>
		internal abstract BibleReferencePoint PastEnd { get; }
		#endregion
    }
}
