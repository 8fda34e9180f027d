/*
 * Represents a string reference of the form corpus/data, split at the first slash into a corpus
 * identifier and a word-number part. An empty part after the slash marks a reference to the whole
 * corpus. Intersection and past-end ordering treat such a corpus reference as covering every
 * word-number reference in the same corpus. Same-kind pairs fall back to the base string rules.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Sytato.Globalization;
using Sytato.Utility.Collections;
using Sytato.Utility;

namespace Sytato.DataTypes.Specific
{
	public sealed class WordNumberReference : StringReference
	{
		#region Properties
		public string CorpusIdentifier
		{
			get;
			private set;
		}

		public string WordNumberData
		{
			get;
			private set;
		}

		/// <summary>
		/// True when nothing follows the slash. For example, "abc/" yields an empty WordNumberData,
		/// so it refers to all of corpus "abc".
		/// </summary>
		public bool IsCorpusReference
		{
			get
			{
				return StringUtility.IsNullOrEmpty(WordNumberData);
			}
		}
		#endregion

		#region Public members
		
		/// <summary>
		/// Beyond base string overlap, two references in the same corpus intersect when either is a
		/// corpus reference, e.g. "abc/" and "abc/7".
		/// </summary>
		public override bool Intersects(DataTypeReference other)
		{
			var otherWordNumber = other as WordNumberReference;

			return base.Intersects(other) ||
				(otherWordNumber != null && 
					this.CorpusIdentifier == otherWordNumber.CorpusIdentifier && 
						(this.IsCorpusReference || otherWordNumber.IsCorpusReference));
		}
		
		/// <summary>
		/// The past-end key is built from the value with a colon appended, not from the bare value.
		/// </summary>
		public override GetBytesResult GetPastEndSortKey(byte[] aby, int nOffset )
		{
			return GetPastEndSortKeyForString(aby, nOffset, this.Value + ":" );
		}
		
		/// <summary>
		/// Same-kind pairs use the base comparison; calling base explicitly avoids re-entering the
		/// override below, which would recurse. Mixed pairs order by corpus identifier code point,
		/// and with equal corpora this past end ranks after the other reference.
		/// </summary>
		public int ComparePastEndTo(WordNumberReference other)
		{
			if ((this.IsCorpusReference && other.IsCorpusReference) || (!this.IsCorpusReference && !other.IsCorpusReference))
			{
				return base.ComparePastEndToCore(other);
			}

			int comparisonResult = StringUtility.CompareByCodePoint(this.CorpusIdentifier, other.CorpusIdentifier);

			return comparisonResult != 0 ? comparisonResult : 1;
		}

		/// <summary>
		/// For mixed kinds with equal corpora, the corpus reference's past end ranks higher: "abc/"
		/// against "abc/7" gives 1, the reverse gives -1.
		/// </summary>
		public int ComparePastEndToPastEnd(WordNumberReference other)
		{
			if ((this.IsCorpusReference && other.IsCorpusReference) || (!this.IsCorpusReference && !other.IsCorpusReference))
			{
				return base.ComparePastEndToPastEndCore(other);
			}

			int comparisonResult = StringUtility.CompareByCodePoint(this.CorpusIdentifier, other.CorpusIdentifier);

			return comparisonResult != 0 ? comparisonResult : this.IsCorpusReference ? 1 : -1;
		}
		#endregion

		#region Protected methods
		/// <summary>
		/// The cast throws InvalidCastException if given a StringReference of another type.
		/// </summary>
		protected override int ComparePastEndToCore(StringReference other)
		{
			return ComparePastEndTo((WordNumberReference)other);
		}
		
		protected override int ComparePastEndToPastEndCore(StringReference other)
		{
			return ComparePastEndToPastEnd((WordNumberReference)other);
		}
		
		#endregion

		#region Internals
		/// <summary>
		/// Parsing at construction means no instance exists without a slash; a value lacking one
		/// makes the constructor throw FormatException.
		/// </summary>
		internal WordNumberReference(WordNumberDataType dt, string value) : base(dt, value)
		{
			this.ParseValue();
		}
		#endregion

		#region Privates
		
		/// <summary>
		/// Uses the same slash test as ParseValue, so callers can check a string before
		/// constructing and avoid the exception.
		/// </summary>
		static internal bool IsValidWordNumberReference(string value)
		{
			return(value != null) && (value.IndexOf( '/' ) != -1);
		}
		
		private void ParseValue()
		{
			bool bSuccess = false;

			if (this.Value != null)
			{
                // Only the first slash splits: "abc/1/2" gives corpus "abc" and data "1/2".
                int nSlash = this.Value.IndexOf('/');
                if (nSlash != -1)
                {
                    this.CorpusIdentifier = this.Value.Substring(0, nSlash);
                    this.WordNumberData = this.Value.Substring(nSlash + 1);
                    bSuccess = true;
                }
			}

			if (!bSuccess)
			{
                throw new FormatException(StringUtility.FormatInvariant("Invalid word number reference: \"{0}\"", this.Value));
			}
		}
		#endregion

	}
}
