/*
 * Holds the per-term search options gathered while parsing: language, stemming and case flags,
 * field and markup restrictions, and match-filter names. The factory methods each set a few of
 * these and leave the rest unset, meaning null flags and empty collections. Combine merges two
 * sets with the right-hand one taking precedence, so options can be layered onto a term one after
 * another. Every instance passes through the private constructor, so the three collections are
 * never null.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Sytato.SearchEngine.LocalizedResources;
using Sytato.Utility;

namespace Sytato.SearchEngine.Parser
{
	internal sealed class TermAttributes
	{
        readonly ReadOnlyCollection<QueryTermFields> m_collFields;
		readonly ReadOnlyCollection<QueryTermMarkup> m_collMarkup;
        /// <summary>
        /// Compared with the current culture ignoring case, so filter names that differ only in
        /// letter case are stored once.
        /// </summary>
        readonly HashSet<String> m_collMatchFilters;
        readonly String m_strLanguage;
		/// <summary>
		/// Null means unset, which lets Combine fall back to the other operand's value; m_bCase and
		/// m_strLanguage work the same way.
		/// </summary>
		readonly bool? m_bStem;
        readonly bool? m_bCase;

		public String Language
		{
			get { return m_strLanguage; }
		}

		public bool? Stem
		{
			get { return m_bStem; }
		}

		public bool? Case
		{
			get { return m_bCase; }
		}

		public ReadOnlyCollection<QueryTermFields> Fields 
		{ 
			get { return m_collFields; }
		}

		public ReadOnlyCollection<QueryTermMarkup> Markup
		{
			get { return m_collMarkup; }
		}

        public HashSet<String> MatchFilters
        {
            get { return m_collMatchFilters; }
        }

		public static TermAttributes Create()
		{
			return new TermAttributes();
		}

		/// <summary>
		/// Stemming is set to false explicitly rather than left unset, so a later Combine keeps it
		/// off unless the right operand sets stem.
		/// </summary>
		public static TermAttributes CreateCase( bool bCase, String strLanguage )
		{
			return new TermAttributes( strLanguage, false, bCase );
		}

		/// <summary>
		/// Exact matching is unstemmed and case-sensitive and also carries the localized
		/// exact-match filter name.
		/// </summary>
		public static TermAttributes CreateExact( String strLanguage )
		{
            return new TermAttributes( strLanguage, false, true, null, null, new[] { OurResources.TermMatchExact } );
		}

		public static TermAttributes CreateField( QueryTermFields fields )
		{
			if( fields == null )
				throw new ArgumentNullException( nameof(fields) );

            return new TermAttributes( null, null, null, fields.Enumerate(), null, null );
		}

		public static TermAttributes CreateMarkup( QueryTermMarkup markup )
		{
			if( markup == null )
				throw new ArgumentNullException( nameof( markup ) );

            return new TermAttributes( null, null, null, null, markup.Enumerate(), null );
		}

		public static TermAttributes CreateLanguage( String strLanguage )
		{
			if( strLanguage == null )
				throw new ArgumentNullException( nameof( strLanguage ) );

			return new TermAttributes( strLanguage, null, null );
		}

		public static TermAttributes CreateNoStem()
		{
			return new TermAttributes( null, false, null );
		}

		public static TermAttributes CreateStem( String strLanguage )
		{
			return new TermAttributes( strLanguage, true, null );
		}

        /// <summary>
        /// Stemming is forced off; bCase may stay null, and a null filter sequence gives an empty
        /// filter set.
        /// </summary>
        public static TermAttributes CreateMatch(bool? bCase, IEnumerable<String> seqFilters)
        {
            return new TermAttributes(null, false, bCase, null, null, seqFilters);
        }

		public static TermAttributes Combine( TermAttributes taLeft, TermAttributes taRight )
		{
			// A null left operand, or both arguments being the same instance, returns the right
			// one unchanged, which may itself be null.
			if( taLeft == null || taLeft == taRight )
				return taRight;

			if( taRight == null )
				return taLeft;

			String strLanguage = taRight.m_strLanguage ?? taLeft.m_strLanguage;

            // Left entries come first. Fields and markup are concatenated with no deduplication,
            // while repeated match filters collapse in the constructor's HashSet.
            var collFields = taLeft.m_collFields.Concat( taRight.m_collFields );
			var collMarkup = taLeft.m_collMarkup.Concat( taRight.m_collMarkup );
            var collMatchFilters = taLeft.m_collMatchFilters.Concat(taRight.m_collMatchFilters);

			bool? bStem;
			bool? bCase;

			// Asking for stemming on the right clears any case flag. For example, left
			// CreateCase(true, "en") and right CreateStem(null) combine to language "en", stem
			// true and case null.
			if( taRight.m_bStem == true )
			{
				bStem = true;
				bCase = null;
			}
			else
			{
				bStem = taRight.m_bStem ?? taLeft.m_bStem;
				bCase = taRight.m_bCase ?? taLeft.m_bCase;
			}

			return new TermAttributes( strLanguage, bStem, bCase, collFields, collMarkup, collMatchFilters );
		}

		/// <summary>
		/// Empty collections here let Combine concatenate without null checks; both public
		/// constructors chain back to this one.
		/// </summary>
		TermAttributes()
		{
			m_collFields = ListUtility.CreateReadOnlyCollection<QueryTermFields>();
			m_collMarkup = ListUtility.CreateReadOnlyCollection<QueryTermMarkup>();
            m_collMatchFilters = new HashSet<string>( StringComparer.CurrentCultureIgnoreCase );
		}

		public TermAttributes( String strLanguage, bool? bStem, bool? bCase )
			: this()
		{
			m_strLanguage = strLanguage;
			m_bStem = bStem;
			m_bCase = bCase;
		}

        public TermAttributes(String strLanguage, bool? bStem, bool? bCase, IEnumerable<QueryTermFields> seqFields, IEnumerable<QueryTermMarkup> seqMarkup, IEnumerable<String> seqMatchFilters) : this (strLanguage, bStem, bCase)
        {
            m_collFields = seqFields != null ? seqFields.ToReadOnlyCollection() : ListUtility.CreateReadOnlyCollection<QueryTermFields>();
            m_collMarkup = seqMarkup != null ? seqMarkup.ToReadOnlyCollection() : ListUtility.CreateReadOnlyCollection<QueryTermMarkup>();
            // EmptyIfNull lets a null filter sequence produce an empty set instead of failing.
            m_collMatchFilters = new HashSet<string>(seqMatchFilters.EmptyIfNull(), StringComparer.CurrentCultureIgnoreCase);
        }
	}
}
