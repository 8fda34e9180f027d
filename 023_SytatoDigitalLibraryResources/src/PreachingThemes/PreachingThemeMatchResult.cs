using System;
using Sytato.DataTypes;
using Sytato.DataTypes.Specific;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Resources.PreachingThemes
{
	/// <summary>
		/// This class encapsulates the results of a preaching theme search.
		/// <seealso cref="PreachingThemeSearch"/>
		/// </summary>
		public sealed class PreachingThemeMatchResult
		{
			/// <summary>
			/// Not exposed publicly; set once by the internal constructor and never changed, as
			/// every setter here is private.
			/// </summary>
			internal long Id { get; private set; }

			/// <summary>
			/// The reference to the associated article, represented as an <see cref="BibleKnowledgebaseReference"/>.
			/// </summary>
			public BibleKnowledgebaseReference Reference { get; private set; }

			/// <summary>
			/// A measure of the relevance of the match.
			/// </summary>
			public double Rank { get; private set; }

			/// <summary>
			/// The title of the article matched during the search.
			/// </summary>
			public String Title { get; private set; }

			/// <summary>
			/// The term within the article that contributed most highly to the ranking.
			/// For instance, if you search for "Love of God" and the result is an article
			/// called "Preaching the Love of God", the matched term would be the title of
			/// the article "Preaching the Love of God".
			/// </summary>
			public String MatchedTerm { get; private set; }

			/// <summary>
			/// Whether or not the MatchedTerm is an alternate term (as opposed to primary term)
			/// defined in the digital library source data.
			/// </summary>
			public Boolean IsAlternateTerm { get; private set; }

			/// <summary>
			/// Only code in this assembly can create results, so callers outside receive them from
			/// a search and cannot build or alter one. Arguments are stored as given, with no null
			/// or range checks, so a null title or term reaches callers unchanged.
			/// </summary>
			internal PreachingThemeMatchResult(long id, BibleKnowledgebaseReference reference, double rank, 
							String title, String matchedTerm, Boolean isAlternateTerm)
			{
				Id = id;
				Reference = reference;
				Rank = rank;
				Title = title;
				MatchedTerm = matchedTerm;
				IsAlternateTerm = isAlternateTerm;
			}
		}
}
