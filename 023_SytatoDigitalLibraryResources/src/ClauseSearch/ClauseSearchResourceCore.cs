/*
 * Runs clause searches, autocomplete and reference filtering against a SQLite database held in an
 * encrypted volume. The constructor sets the database name and reads the driver XML metadata:
 * associated resource id, source language, morph data type, enabled search fields and supported
 * languages. Search and AnalysisSearch both turn the query nodes into one SQL query and read the
 * matching clause ids. They then fetch the details for those ids in batches of 500 over a single
 * open connection, merge each batch into per-clause dictionaries, and build results ordered by the
 * clause's first word ordinal. Autocomplete splits the entered text into words, untransliterates
 * each word, runs prefix queries joined with UNION, and intersects the results. Cancellation
 * through IWorkState is checked between steps, and a canceled call returns an empty collection.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Xml.Linq;
using Sytato.DataTypes;
using Sytato.DataTypes.Bible;
using Sytato.DataTypes.Morph;
using Sytato.DataTypes.Specific;
using Sytato.DigitalLibrary.Resources.Core;
using Sytato.Globalization;
using Sytato.Utility;
using Sytato.Utility.Data;
using Sytato.Utility.Logging;
using Sytato.Utility.SQLite;
using Sytato.Utility.Threading;

namespace Sytato.DigitalLibrary.Resources.ClauseSearch
{
	/// <summary>
	/// Each public-facing call opens its own connector and connection and disposes them before
	/// returning, so no database state is kept between calls.
	/// </summary>
	internal sealed class ClauseSearchResourceCore : EncryptedVolumeResourceCore
	{
		private static readonly Logger Log = LogManager.GetLogger( "ClauseSearchResource" );
		/// <summary>
		/// The shim handed out as the Resource wraps this core instance.
		/// </summary>
		protected override Resource CreateShim()
		{
			return new ClauseSearchResource( this );
		}

		internal string AssociatedResourceId { get { return m_associatedResourceId; } }
		internal MorphDataType MorphDataType { get { return m_morphDataType; } }

		/// <summary>
		/// The list is built by GetAllMorphs on first access, which opens its own connection. Later
		/// reads return the cached collection.
		/// </summary>
		internal LazyObject<ReadOnlyCollection<MorphReference>> AllMorphs
		{
			get { return m_allMorphs; }
		}
		/// <summary>
		/// Holds only the field kinds named in the metadata. A kind can be present and mapped to
		/// false, which is different from being absent.
		/// </summary>
		internal Dictionary<ClauseSearchFieldKind, bool> SupportedSearchFields
		{
			get { return m_supportedSearchFields; }
		}

		// Index of search fields that the user can use.
		private static readonly Dictionary<ClauseSearchFieldKind, ClauseSearchField> s_searchFields = new Dictionary<ClauseSearchFieldKind, ClauseSearchField>
		{
			// These are only the search fields that the user is able to use
			{ ClauseSearchFieldKind.Adverbial                  , new ClauseSearchField( ClauseSearchFieldKind.Adverbial                  , ClauseSearchFieldValueType.BibleKnowledgebaseReference, false, true ) },
			{ ClauseSearchFieldKind.AdverbialSurface           , new ClauseSearchField( ClauseSearchFieldKind.AdverbialSurface           , ClauseSearchFieldValueType.String                     , true,  false ) },
			{ ClauseSearchFieldKind.AdverbialLemma             , new ClauseSearchField( ClauseSearchFieldKind.AdverbialLemma             , ClauseSearchFieldValueType.LemmaReference             , false, true ) },
			{ ClauseSearchFieldKind.IndirectObject             , new ClauseSearchField( ClauseSearchFieldKind.IndirectObject             , ClauseSearchFieldValueType.BibleKnowledgebaseReference, false, true ) },
			{ ClauseSearchFieldKind.IndirectObjectSurface      , new ClauseSearchField( ClauseSearchFieldKind.IndirectObjectSurface      , ClauseSearchFieldValueType.String                     , true,  false ) },
			{ ClauseSearchFieldKind.IndirectObjectLemma        , new ClauseSearchField( ClauseSearchFieldKind.IndirectObjectLemma        , ClauseSearchFieldValueType.LemmaReference             , false, true ) },
			{ ClauseSearchFieldKind.Object                     , new ClauseSearchField( ClauseSearchFieldKind.Object                     , ClauseSearchFieldValueType.BibleKnowledgebaseReference, false, true ) },
			{ ClauseSearchFieldKind.ObjectSurface              , new ClauseSearchField( ClauseSearchFieldKind.ObjectSurface              , ClauseSearchFieldValueType.String                     , true,  false ) },
			{ ClauseSearchFieldKind.ObjectLemma                , new ClauseSearchField( ClauseSearchFieldKind.ObjectLemma                , ClauseSearchFieldValueType.LemmaReference             , false, true ) },
			{ ClauseSearchFieldKind.Subject                    , new ClauseSearchField( ClauseSearchFieldKind.Subject                    , ClauseSearchFieldValueType.BibleKnowledgebaseReference, false, true ) },
			{ ClauseSearchFieldKind.SubjectSurface             , new ClauseSearchField( ClauseSearchFieldKind.SubjectSurface             , ClauseSearchFieldValueType.String                     , true,  false ) },
			{ ClauseSearchFieldKind.SubjectLemma               , new ClauseSearchField( ClauseSearchFieldKind.SubjectLemma               , ClauseSearchFieldValueType.LemmaReference             , false, true ) },
			{ ClauseSearchFieldKind.Participant                , new ClauseSearchField( ClauseSearchFieldKind.Participant                , ClauseSearchFieldValueType.BibleKnowledgebaseReference, false, true ) },
			{ ClauseSearchFieldKind.ParticipantLemma           , new ClauseSearchField( ClauseSearchFieldKind.ParticipantLemma           , ClauseSearchFieldValueType.LemmaReference             , false, true ) },
			{ ClauseSearchFieldKind.Location                   , new ClauseSearchField( ClauseSearchFieldKind.Location                   , ClauseSearchFieldValueType.BibleKnowledgebaseReference, false, true ) },
			{ ClauseSearchFieldKind.LocationLemma              , new ClauseSearchField( ClauseSearchFieldKind.LocationLemma              , ClauseSearchFieldValueType.LemmaReference             , false, true ) },
			{ ClauseSearchFieldKind.Related                    , new ClauseSearchField( ClauseSearchFieldKind.Related                    , ClauseSearchFieldValueType.BibleKnowledgebaseReference, false, true ) },
			{ ClauseSearchFieldKind.RelatedLemma               , new ClauseSearchField( ClauseSearchFieldKind.RelatedLemma               , ClauseSearchFieldValueType.LemmaReference             , false, true ) },
			{ ClauseSearchFieldKind.Entity                     , new ClauseSearchField( ClauseSearchFieldKind.Entity                     , ClauseSearchFieldValueType.BibleKnowledgebaseReference, false, true ) },
			{ ClauseSearchFieldKind.Polarity                   , new ClauseSearchField( ClauseSearchFieldKind.Polarity                   , ClauseSearchFieldValueType.ClausePolarity             , false, false ) },
			{ ClauseSearchFieldKind.VerbLemma                  , new ClauseSearchField( ClauseSearchFieldKind.VerbLemma                  , ClauseSearchFieldValueType.LemmaReference             , false, true ) },
			{ ClauseSearchFieldKind.Verb                       , new ClauseSearchField( ClauseSearchFieldKind.Verb                       , ClauseSearchFieldValueType.String                     , true,  false ) },
			{ ClauseSearchFieldKind.VerbMorph                  , new ClauseSearchField( ClauseSearchFieldKind.VerbMorph                  , ClauseSearchFieldValueType.MorphReference             , false, false ) },
			{ ClauseSearchFieldKind.VerbSurface                , new ClauseSearchField( ClauseSearchFieldKind.VerbSurface                , ClauseSearchFieldValueType.String                     , true,  false ) },
			{ ClauseSearchFieldKind.VerbLouwNida               , new ClauseSearchField( ClauseSearchFieldKind.VerbLouwNida               , ClauseSearchFieldValueType.LouwNidaReference          , false, false ) },
			{ ClauseSearchFieldKind.VerbRoot                   , new ClauseSearchField( ClauseSearchFieldKind.VerbRoot                   , ClauseSearchFieldValueType.RootReference              , false, true ) },
			{ ClauseSearchFieldKind.VerbSense                  , new ClauseSearchField( ClauseSearchFieldKind.VerbSense                  , ClauseSearchFieldValueType.WordSenseReference         , false, true ) },
		};

		/// <summary>
		/// Backing field for AllMorphs. The factory delegate is set in the constructor but does not
		/// run until Value is requested.
		/// </summary>
		private readonly LazyObject<ReadOnlyCollection<MorphReference>> m_allMorphs;
		/// <summary>
		/// Keys come from attribute names under supported-search-fields, and values come from
		/// bool.Parse of the attribute values.
		/// </summary>
		private readonly Dictionary<ClauseSearchFieldKind, bool> m_supportedSearchFields;
		private readonly string m_associatedResourceId;
		/// <summary>
		/// Language of the stored surface words, used for the argument and verb surface
		/// autocomplete fields.
		/// </summary>
		private readonly LanguageName m_sourceLanguage;
		/// <summary>
		/// Best match between the current culture and the metadata's supported languages, used for
		/// autocomplete on Verb glosses.
		/// </summary>
		private readonly LanguageName m_preferredLanguage;
		/// <summary>
		/// Looked up by the name given in the morph-data-type metadata attribute.
		/// </summary>
		private readonly MorphDataType m_morphDataType;

		/// <summary>
		/// Returns the static field descriptors for kinds mapped to true. If a kind is enabled in
		/// metadata but missing from s_searchFields, the indexer throws KeyNotFoundException.
		/// </summary>
		internal ReadOnlyCollection<ClauseSearchField> GetAvailableFields()
		{
			return m_supportedSearchFields.Where( x => x.Value ).Select( x => s_searchFields[x.Key] ).ToReadOnlyCollection();
		}

		/// <summary>
		/// One verb row per clause for AnalysisSearch. Lemma stays as raw bytes and Morph as a
		/// string, and both are turned into references only when results are built.
		/// </summary>
		private sealed class VerbProperties
		{
			public ClausePolarity Polarity { get; set; }
			public byte[] Lemma { get; set; }
			public string Gloss { get; set; }
			public string Morph { get; set; }
		}
		/// <summary>
		/// One row per argument and linked entity pair. An argument tied to three entities arrives
		/// as three rows and is regrouped later.
		/// </summary>
		private sealed class ClauseArgumentData
		{
			public long ClauseId { get; set; }
			public long ArgumentId { get; set; }
			public int ClauseArgumentKind { get; set; }
			public byte[] Entity { get; set; }
		}
		/// <summary>
		/// Surface text and word numbers for a single argument, keyed by ArgumentId in
		/// AnalysisSearch.
		/// </summary>
		private sealed class ClauseArgumentText
		{
			public string SurfaceText { get; set; }
			public ReadOnlyCollection<WordNumberReference> WordNumbers { get; set; }
		}

		/// <summary>
		/// Given a set of references for a field kind, return those references that could possibly
		/// be returned from a search with only this query parameter.
		/// </summary>
		internal ISet<T> FilterForValidReferences<T>( ClauseSearchFieldKind fieldKind, IEnumerable<T> references, IWorkState state ) where T : DataTypeReference
		{
			// Throws KeyNotFoundException for kinds that are not in the static field table.
			var searchField = s_searchFields[fieldKind];

			Type requiredValueType;
			DataType valueDataType;
			// Chooses the reference type the field's values must have and the data type used to
			// load the returned bytes back into references. String, polarity, morph and Louw–Nida
			// fields are rejected.
			switch ( searchField.ValueType )
			{
			case ClauseSearchFieldValueType.BibleKnowledgebaseReference:
				requiredValueType = typeof( BibleKnowledgebaseReference );
				valueDataType = CommonDataTypes.BibleKnowledgebase;
				break;
			case ClauseSearchFieldValueType.LemmaReference:
				requiredValueType = typeof( LemmaReference );
				valueDataType = CommonDataTypes.Lemma;
				break;
			case ClauseSearchFieldValueType.RootReference:
				requiredValueType = typeof( RootReference );
				valueDataType = CommonDataTypes.Root;
				break;
			case ClauseSearchFieldValueType.WordSenseReference:
				requiredValueType = typeof( WordSenseReference );
				valueDataType = CommonDataTypes.WordSense;
				break;
			default:
				throw new ArgumentException( "Search field kind value type is not supported by this method", "fieldKind" );
			}
			// T must be the required type or a base of it. For example, T = DataTypeReference
			// passes for any field, while T = LemmaReference with a Subject field throws, because
			// BibleKnowledgebaseReference is not assignable to it.
			if ( !typeof( T ).IsAssignableFrom( requiredValueType ) )
			{
				throw new ArgumentException( "Field kind type does not match type of references", "fieldKind" );
			}
			// Each reference is saved to bytes and formatted as a SQL literal, and the literals
			// are joined with commas for the in() lists below. An empty input leaves that list
			// empty.
			var refs = references.Select( x => SQLiteUtility.FormatBytesForString( x.SaveToBytes() ) ).Join( "," );
			string query;
			// Argument-based fields keep only references tied to at least one argument whose
			// ClauseArgumentKind matches the field, as mapped by ClauseSearchUtility.
			switch ( fieldKind )
			{
			case ClauseSearchFieldKind.Adverbial:
			case ClauseSearchFieldKind.IndirectObject:
			case ClauseSearchFieldKind.Object:
			case ClauseSearchFieldKind.Subject:
			case ClauseSearchFieldKind.Participant:
			case ClauseSearchFieldKind.Location:
			case ClauseSearchFieldKind.Related:
				// Entity fields join BKEntities through ArgumentBKEntities to Arguments. A
				// reference survives only if some argument of the matching kind links to it.
				query = StringUtility.FormatInvariant(
@"
					select distinct bke.Reference from BKEntities bke
						inner join ArgumentBKEntities abke on abke.EntityId = bke.EntityId 
						inner join Arguments a on a.ArgumentId = abke.ArgumentId
					where bke.Reference in ({0}) and a.ClauseArgumentKind = {1}",
					refs,
					(int) ClauseSearchUtility.GetArgumentKindForFieldKind( fieldKind )
				);
				break;
			case ClauseSearchFieldKind.AdverbialLemma:
			case ClauseSearchFieldKind.IndirectObjectLemma:
			case ClauseSearchFieldKind.ObjectLemma:
			case ClauseSearchFieldKind.SubjectLemma:
			case ClauseSearchFieldKind.ParticipantLemma:
			case ClauseSearchFieldKind.LocationLemma:
			case ClauseSearchFieldKind.RelatedLemma:
				// Lemma fields follow the same pattern through ArgumentLemmas. A lemma used only
				// in arguments of another kind is dropped.
				query = StringUtility.FormatInvariant(
@"
					select distinct l.Reference from Lemmas l
						inner join ArgumentLemmas al on al.LemmaId = l.LemmaId
						inner join Arguments a on a.ArgumentId = al.ArgumentId
					where l.Reference in ({0}) and a.ClauseArgumentKind = {1}",
					refs,
					(int) ClauseSearchUtility.GetArgumentKindForFieldKind( fieldKind )
				);
				break;
			case ClauseSearchFieldKind.Entity:
				// Entity keeps any reference present in BKEntities, whatever argument kind uses
				// it.
				query = StringUtility.FormatInvariant( "select distinct Reference from BKEntities where Reference in ({0})", refs );
				break;
			case ClauseSearchFieldKind.VerbLemma:
				// VerbLemma keeps only lemmas that some clause uses as its verb lemma.
				query = StringUtility.FormatInvariant(
@"
					select distinct l.Reference from Lemmas l
						inner join Clauses c on c.VerbLemmaId = l.LemmaId
					where l.Reference in ({0})",
					refs
				);
				break;
			case ClauseSearchFieldKind.VerbRoot:
				// Roots and senses are checked only for presence in their tables, not for a link
				// to any clause.
				query = StringUtility.FormatInvariant( "select distinct Reference from Roots where Reference in ({0})", refs );
				break;
			case ClauseSearchFieldKind.VerbSense:
				query = StringUtility.FormatInvariant( "select distinct Reference from Senses where Reference in ({0})", refs );
				break;
			default:
				throw new ArgumentException( "Field kind does not support filtering", "fieldKind" );
			}
			using ( var conn = this.CreateConnector() )
			using ( conn.OpenConnection() )
			using ( var reader = conn.ExecuteReader( query ) )
			{
				// Reads the reference bytes from column 0 and stops early when the work state is
				// canceled. A canceled read returns an empty set instead of a partial one.
				var validRefs = reader.ReadToEnd( state, x => x.GetValue<byte[]>( 0 ) );
				if ( state.Canceled )
					return new List<T>().ReadOnly().ToSet();
				// The bytes are loaded back through the data type chosen above and cast to T. The
				// query's distinct and the set remove duplicates.
				return validRefs.ToReadOnlyCollection().Select( x => (T) valueDataType.LoadReference( x ) ).ToSet();
			}
		}

		/// <summary>
		/// Returns display strings ranked by how well they match the whole entered text and then by
		/// occurrence count, trimmed to resultLimit when it is given.
		/// </summary>
		internal ReadOnlyCollection<string> GetAutocompleteSuggestions( ClauseSearchFieldKind fieldKind, string enteredText, IWorkState state, int? resultLimit )
		{
			// Rejects fields whose descriptor does not support autocompletion.
			// GetSqlQueryForAutocompleteSuggestion also throws for any kind it has no query for.
			if ( !s_searchFields[fieldKind].SupportsAutocompletion )
			{
				throw new ArgumentException( StringUtility.FormatInvariant( "{0} is not supported for autocompletion.", fieldKind ), "fieldKind" );
			}
			using ( var conn = CreateConnector() )
			using ( conn.OpenConnection() )
			{
				// Stays null until the first batch query runs. That lets an input with no words,
				// or a canceled first word, be told apart from an input that matched nothing.
				IEnumerable<AutocompleteSuggestion> allMatches = null;
				// Surface fields use the source language and Verb uses the preferred gloss
				// language. Word breaking and untransliteration both use this language.
				var surfaceLanguage = GetSurfaceLanguageForFieldKind( fieldKind );
				var languageInfo = new LanguageInfo( surfaceLanguage );
				// Every word of the entered text narrows the result. For Verb, typing "go ou"
				// keeps only gloss texts returned for both "go" and "ou", such as a gloss "go out"
				// whose words match each prefix.
				foreach ( var word in WordBreaker.GetWords( enteredText, surfaceLanguage ).UntilCanceled( state ) )
				{
					var text = word.ToString();
					var untransliteratedText = UntransliterationUtility.Untransliterate( state, surfaceLanguage, text );
					// If untransliteration yields nothing, the raw word is used as the only
					// candidate.
					var candidates = untransliteratedText.Any() ? untransliteratedText : new[] { text }.ReadOnly();

					// Up to 100 candidate spellings are joined with UNION into one statement.
					// UNION removes duplicate rows within that statement.
					foreach ( var batch in candidates.EnumerateBatches( 100 ).UntilCanceled( state ) )
					{
						var query = batch.Select(
							x => GetSqlQueryForAutocompleteSuggestion( fieldKind, x, languageInfo )
						).Join( " UNION " );
						using ( var reader = conn.ExecuteReader( query ) )
						{
							// Column 2 is read into FieldValue but dropped. Only Text and the
							// occurrence count go on.
							var curMatches = reader
								.ReadToEnd( state, r => new
								{
									Text = r.GetValue<string>( 0 ),
									Occurrences = Convert.ToInt32( r.GetValue( 1 ) ),
									FieldValue = r.GetValue<string>( 2 ),
								} )
								.Select( x => new AutocompleteSuggestion
								{
									Text = x.Text,
									Occurrences = x.Occurrences,
								} )
								.ToList();

							// The running set is intersected, by Text only, with the rows of each
							// executed batch. Intersect is deferred, but it works over lists that
							// are already built, so running it after the readers close needs no
							// database access.
							allMatches = allMatches == null ? curMatches : allMatches.Intersect( curMatches, AutocompleteSuggestion.Comparer );
						}
					}
				}
				// Canceled work, or text that produced no words, gives an empty list rather than
				// an unfiltered one.
				if ( state.Canceled || allMatches == null )
					return new List<string>().ReadOnly();

				// DistinctBy keeps the first suggestion for each text. Ties on match score are
				// broken by the higher occurrence count.
				var matchScorer = StringFoldingUtility.GetMatchScoreDelegate( enteredText );
				allMatches = allMatches
					.DistinctBy( x => x.Text ) // no need to show obvious duplicates
					.OrderByDescending( x => matchScorer( x.Text ) )
					.ThenByDescending( x => x.Occurrences )
				;
				// A null limit returns every ranked suggestion.
				if ( resultLimit != null )
					allMatches = allMatches.Take( resultLimit.Value );

				return allMatches.Select( x => x.Text ).ToReadOnlyCollection();
			}
		}
		/// <summary>
		/// Suggestion row used while intersecting results across words.
		/// </summary>
		private sealed class AutocompleteSuggestion
		{
			/// <summary>
			/// Two suggestions are equal when their Text strings are equal, whatever their
			/// Occurrences.
			/// </summary>
			public static readonly GenericEqualityComparer<AutocompleteSuggestion> Comparer = new GenericEqualityComparer<AutocompleteSuggestion>(
				( x, y ) => x.Text == y.Text,
				x => x.Text.GetHashCode()
			);

			public string Text { get; set; }
			public int Occurrences { get; set; }
		}

		/// <summary>
		/// Returns one result per matching clause, ordered by the lowest word ordinal in that
		/// clause.
		/// </summary>
		internal ReadOnlyCollection<ClauseSearchResult> Search( IEnumerable<ClauseSearchQueryNode> query, IWorkState state )
		{
			// The query nodes are materialized once so that the empty check and query composition
			// enumerate them only once.
			var queryList = query.ToList();
			if ( !queryList.Any() )
				return new ReadOnlyCollection<ClauseSearchResult>( new ClauseSearchResult[0] );

			// Several nodes are ANDed together. The composed SQL must return clause ids in its
			// first column.
			var clauseQuery = ComposeSqlQuery( queryList );

			var allClauseReferences = new Dictionary<long, BibleReference>();
			var allClauseWordNumbers = new Dictionary<long, ClauseWordNumbers>();
			using ( var conn = CreateConnector() )
			using ( conn.OpenConnection() )
			{
				// The ids are read into an array because they are enumerated twice, once for
				// batching and once for building results.
				var matchingClauses = GetMatchingClauses( conn, clauseQuery, state );

				// Batches of 500 keep each in() list bounded. Cancellation is checked after each
				// step of every batch.
				foreach ( var batch in matchingClauses.EnumerateBatches( 500 ) )
				{
					// For example, ids 12, 15 and 40 become "12,15,40" in the in() lists of the
					// detail queries.
					var clauseSet = string.Join( ",", batch );
					if ( state.Canceled )
						return new List<ClauseSearchResult>().ReadOnly();

					// Batches hold different ids, so overwriting only matters if the match list
					// contains the same id twice.
					allClauseReferences.MergeWith(
						QueryClauseReferences( conn, state, clauseSet ),
						MergeWithStrategy.RightOverwritesLeft
					);
					if ( state.Canceled )
						return new List<ClauseSearchResult>().ReadOnly();

					allClauseWordNumbers.MergeWith(
						QueryClauseWordNumbers( conn, state, clauseSet ).ToDictionary( x => x.ClauseId ),
						MergeWithStrategy.RightOverwritesLeft
					);
					if ( state.Canceled )
						return new List<ClauseSearchResult>().ReadOnly();
				}

				// Every matching id must have a Clauses row and at least one ClauseWordNumbers
				// row, or the dictionary indexers throw KeyNotFoundException. Duplicate ids yield
				// duplicate results.
				return matchingClauses.Select(
					x => new ClauseSearchResult(
						allClauseReferences[x],
						allClauseWordNumbers[x].WordNumbers.Select( wn => (WordNumberReference) CommonDataTypes.WordNumber.LoadReference( wn ) ).ToReadOnlyCollection(),
						allClauseWordNumbers[x].Ordinal
					)
				).OrderBy( x => x.Ordinal ).ToReadOnlyCollection();
			}
		}

		/// <summary>
		/// Same flow as Search, but each batch also loads surface text, verb properties, verb roots
		/// and arguments with their entities and text.
		/// </summary>
		internal ReadOnlyCollection<ClauseSearchAnalysisResult> AnalysisSearch( IEnumerable<ClauseSearchQueryNode> query, IWorkState state )
		{
			var queryList = query.ToList();
			if ( !queryList.Any() )
				return new ReadOnlyCollection<ClauseSearchAnalysisResult>( new ClauseSearchAnalysisResult[0] );

			var clauseQuery = ComposeSqlQuery( queryList );

			var allClauseReferences = new Dictionary<long, BibleReference>();
			var allClauseWordNumbers = new Dictionary<long, ClauseWordNumbers>();
			var allClauseSurfaceTexts = new Dictionary<long, string>();
			var allClauseVerbProperties = new Dictionary<long, VerbProperties>();
			var allClauseVerbRoots = new Dictionary<long, ReadOnlyCollection<byte[]>>();
			var allClauseArguments = new Dictionary<long, List<ClauseArgument>>();
			using ( var conn = CreateConnector() )
			using ( conn.OpenConnection() )
			{
				var matchingClauses = GetMatchingClauses( conn, clauseQuery, state );

				// UntilCanceled ends the loop quietly on cancellation. The check after the loop
				// then returns an empty list instead of partial results.
				foreach ( var batch in matchingClauses.EnumerateBatches( 500 ).UntilCanceled( state ) )
				{
					var clauseSet = string.Join( ",", batch );
					if ( state.Canceled )
						return new List<ClauseSearchAnalysisResult>().ReadOnly();

					allClauseReferences.MergeWith(
						QueryClauseReferences( conn, state, clauseSet ),
						MergeWithStrategy.RightOverwritesLeft
					);
					if ( state.Canceled )
						return new List<ClauseSearchAnalysisResult>().ReadOnly();

					allClauseWordNumbers.MergeWith(
						QueryClauseWordNumbers( conn, state, clauseSet ).ToDictionary( x => x.ClauseId ),
						MergeWithStrategy.RightOverwritesLeft
					);
					if ( state.Canceled )
						return new List<ClauseSearchAnalysisResult>().ReadOnly();


					// Get surface text
					using ( var reader = conn.ExecuteReader( StringUtility.FormatInvariant(
@"
						select cwn.ClauseId, w.Text, wn.Suffix from WordNumbers wn
							inner join ClauseWordNumbers cwn on cwn.WordNumberId = wn.WordNumberId
							inner join SurfaceText st on st.SurfaceTextId = wn.SurfaceTextId
							inner join Words w on w.WordId = st.WordId
						where cwn.ClauseId in ({0})
						order by wn.Ordinal",
						clauseSet != "" ? clauseSet : "null"
					) ) )
					{
						// Rows are ordered by word ordinal, and grouping keeps that order within
						// each clause. Each word is followed by its suffix, or by a single space
						// when the suffix is null.
						var surfaceText = reader
							.ReadToEnd( state, r => new
							{
								ClauseId = r.GetValue<long>( 0 ),
								Word = r.GetValue<string>( 1 ),
								Suffix = r.GetValue<string>( 2 ),
							} )
							.GroupBy( x => x.ClauseId )
							.ToDictionary( x => x.Key, x => x.Select( st => st.Word + ( st.Suffix ?? " " ) ).Join() )
						;
						// Clauses with no surface text rows are absent here, and the final indexer
						// then throws for them.
						allClauseSurfaceTexts.MergeWith( surfaceText, MergeWithStrategy.RightOverwritesLeft );
						if ( state.Canceled )
							return new List<ClauseSearchAnalysisResult>().ReadOnly();
					}

					// Get verb properties
					using ( var reader = conn.ExecuteReader( StringUtility.FormatInvariant(
@"
						select ClauseId, IsNegated, l.Reference, g.Text, vmr.Reference from Clauses c
							left outer join Lemmas l on l.LemmaId = c.VerbLemmaId
							left outer join Glosses g on g.GlossId = c.VerbGlossId
							left outer join VerbMorphReferences vmr on vmr.MorphId = c.VerbMorphId
						where ClauseId in ({0})",
						clauseSet != "" ? clauseSet : "null"
					) ) )
					{
						// Left outer joins keep clauses that have no verb lemma, gloss or morph,
						// with null in those columns. IsNegated true maps to Negative polarity and
						// false to Positive.
						var verbProperties = reader.ReadToEnd( state, x => new
						{
							ClauseId = x.GetValue<long>( 0 ),
							IsNegated = x.GetValue<bool>( 1 ),
							Lemma = x.GetValue<byte[]>( 2 ),
							Gloss = x.GetValue<string>( 3 ),
							Morph = x.GetValue<string>( 4 ),
						} ).ToDictionary( x => x.ClauseId, x => new VerbProperties
						{
							Polarity = x.IsNegated ? ClausePolarity.Negative : ClausePolarity.Positive,
							Lemma = x.Lemma,
							Gloss = x.Gloss,
							Morph = x.Morph,
						} );
						// Every matching clause gets an entry, because the Clauses row itself
						// drives this query.
						allClauseVerbProperties.MergeWith( verbProperties, MergeWithStrategy.RightOverwritesLeft );
					}
					if ( state.Canceled )
						return new List<ClauseSearchAnalysisResult>().ReadOnly();

					// Get verb roots
					using ( var reader = conn.ExecuteReader( StringUtility.FormatInvariant(
@"
						select c.ClauseId, r.Reference from Clauses c
							inner join ClauseRoots cr on cr.ClauseId = c.ClauseId
							inner join Roots r on r.RootId = cr.RootId
						where c.ClauseId in ({0})",
						clauseSet != "" ? clauseSet : "null"
					) ) )
					{
						// The inner joins drop clauses that have no roots. The final projection
						// then gives such clauses a null root collection rather than an empty one.
						var verbRoots = reader.ReadToEnd( state, x => new
						{
							ClauseId = x.GetValue<long>( 0 ),
							Root = x.GetValue<byte[]>( 1 ),
						} ).GroupBy( x => x.ClauseId ).Select( x => new KeyValuePair<long, ReadOnlyCollection<byte[]>>(
							x.Key,
							x.Select( y => y.Root ).ToReadOnlyCollection()
						) ).ToDictionary();
						allClauseVerbRoots.MergeWith( verbRoots, MergeWithStrategy.RightOverwritesLeft );
					}
					if ( state.Canceled )
						return new List<ClauseSearchAnalysisResult>().ReadOnly();

					// Get clause arguments
					using ( var reader = conn.ExecuteReader( StringUtility.FormatInvariant(
@"
						select c.ClauseId, a.ArgumentId, a.ClauseArgumentKind, bke.Reference from Clauses c
							inner join Arguments a on a.ClauseId = c.ClauseId
							inner join ArgumentBKEntities abke on abke.ArgumentId = a.ArgumentId
							inner join BKEntities bke on bke.EntityId = abke.EntityId
						where c.ClauseId in ({0})",
						clauseSet != "" ? clauseSet : "null"
					) ) )
					{
						// Arguments with no linked entity are excluded by the inner joins, so they
						// never appear in the analysis results.
						var arguments = reader.ReadToEnd( state, x => new ClauseArgumentData
						{
							ClauseId = x.GetValue<long>( 0 ),
							ArgumentId = x.GetValue<long>( 1 ),
							ClauseArgumentKind = x.GetValue<int>( 2 ),
							Entity = x.GetValue<byte[]>( 3 ),
						} ).ToList();
						if ( state.Canceled )
							return new List<ClauseSearchAnalysisResult>().ReadOnly();

						// Query surface text for each argument
						var argumentIdSet = string.Join( ",", arguments.Select( x => x.ArgumentId ).Distinct() );
						using ( var reader2 = conn.ExecuteReader( StringUtility.FormatInvariant(
@"
						select a.ArgumentId, wn.Reference, w.Text, wn.Suffix from Arguments a
							inner join ArgumentWordNumbers awn on awn.ArgumentId = a.ArgumentId
							inner join WordNumbers wn on wn.WordNumberId = awn.WordNumberId
							inner join SurfaceText st on st.SurfaceTextId = wn.SurfaceTextId
							inner join Words w on w.WordId = st.WordId
						where a.ArgumentId in ({0})
						order by wn.Ordinal",
							argumentIdSet != "" ? argumentIdSet : "null"
						) ) )
						{
							// Words are ordered by ordinal, so each argument's text and word
							// numbers follow text order. A null suffix becomes a space, as for
							// clause text.
							var argumentText = reader2.ReadToEnd( state, x => new
							{
								ArgumentId = x.GetValue<long>( 0 ),
								WordNumber = x.GetValue<byte[]>( 1 ),
								Word = x.GetValue<string>( 2 ),
								Suffix = x.GetValue<string>( 3 ),
							} ).GroupBy( x => x.ArgumentId ).ToDictionary( x => x.Key, x => new ClauseArgumentText()
							{
								SurfaceText = x.Select( d => d.Word + ( d.Suffix ?? " " ) ).Join(),
								WordNumbers = x.Select( wn => (WordNumberReference) CommonDataTypes.WordNumber.LoadReference( wn.WordNumber ) )
									.ToReadOnlyCollection(),
							} );
							if ( state.Canceled )
								return new List<ClauseSearchAnalysisResult>().ReadOnly();

							// Grouping by clause, argument and kind folds the entity rows into one
							// ClauseArgument that carries all of its entities. An argument with no
							// word number rows makes the argumentText indexer throw.
							var argumentNodes = arguments.GroupBy( x => new { x.ClauseId, x.ArgumentId, x.ClauseArgumentKind } )
								.ToLookup( x => x.Key.ClauseId, x => new ClauseArgument(
									(ClauseArgumentKind) x.Key.ClauseArgumentKind,
									argumentText[x.Key.ArgumentId].SurfaceText,
									argumentText[x.Key.ArgumentId].WordNumbers,
									x.Select( arg => CommonDataTypes.BibleKnowledgebase.LoadReference( arg.Entity ) ).ToReadOnlyCollection()
								) );
							// Arguments are appended per clause. The list for a clause is created
							// on first use, since one clause's arguments arrive in a single batch.
							foreach ( var g in argumentNodes )
							{
								var argList = allClauseArguments.GetOrAddValue( g.Key, () => new List<ClauseArgument>() );
								argList.AddRange( g );
							}
						}
					}
				}

				// This catches a cancellation that ended the batch loop early.
				if ( state.Canceled )
					return new List<ClauseSearchAnalysisResult>().ReadOnly();

				// Lemma and morph are loaded only when present. Roots are null when the clause has
				// none, and clauses without arguments get an empty collection.
				return matchingClauses.Select( x => new ClauseSearchAnalysisResult(
					allClauseReferences[x],
					allClauseWordNumbers[x].WordNumbers.Select( wn => (WordNumberReference) CommonDataTypes.WordNumber.LoadReference( wn ) ).ToReadOnlyCollection(),
					allClauseWordNumbers[x].Ordinal,
					allClauseSurfaceTexts[x],
					allClauseVerbProperties[x].Polarity,
					allClauseVerbProperties[x].Lemma != null ? CommonDataTypes.Lemma.LoadReference( allClauseVerbProperties[x].Lemma ) : null,
					allClauseVerbProperties[x].Gloss,
					allClauseVerbProperties[x].Morph != null ? (MorphReference) DataTypeManager.Instance.LoadReference( allClauseVerbProperties[x].Morph ) : null,
					allClauseVerbRoots.ContainsKey( x ) ? allClauseVerbRoots[x].Select( r => CommonDataTypes.Root.LoadReference( r ) ).ToReadOnlyCollection() : null,
					allClauseArguments.GetValueOrDefault( x, () => new List<ClauseArgument>() ).ToReadOnlyCollection()
				) ).OrderBy( x => x.Ordinal ).ToReadOnlyCollection();
			}
		}

		/// <summary>
		/// Maps each clause id to its Bible reference, loaded through the data type named in the
		/// row. Rows are sorted by ReferenceSortKey, but the result is a dictionary keyed by id.
		/// </summary>
		private static Dictionary<long, BibleReference> QueryClauseReferences( IConnector conn, IWorkState state, string clauseSet )
		{
			using ( var reader = conn.ExecuteReader( StringUtility.FormatInvariant(
@"
				select ClauseId, Reference, DataType from Clauses
				where ClauseId in ({0})
				order by ReferenceSortKey",
				clauseSet != "" ? clauseSet : "null"
			) ) )
			{
				// ToDictionary throws if the query returns the same ClauseId twice.
				return reader.ReadToEnd( state, x => new KeyValuePair<long, BibleReference>(
					x.GetValue<long>( 0 ),
					CreateReference( x.GetValue<byte[]>( 1 ), x.GetValue<string>( 2 ) )
				) ).ToDictionary();
			}
		}
		/// <summary>
		/// The data type name stored with each clause selects the loader. The cast fails if that
		/// type is not a BibleDataType.
		/// </summary>
		private static BibleReference CreateReference( byte[] savedBytes, string dataTypeName )
		{
			var dataType = (BibleDataType) DataTypeManager.Instance.DataTypes[dataTypeName];
			return dataType.LoadReference( savedBytes );
		}

		/// <summary>
		/// Groups word number rows by clause. The query has no order by, so word number order
		/// within a clause follows the order the rows arrive in.
		/// </summary>
		private static IEnumerable<ClauseWordNumbers> QueryClauseWordNumbers( IConnector conn, IWorkState state, string clauseSet )
		{
			using ( var reader = conn.ExecuteReader( StringUtility.FormatInvariant(
@"
					select c.ClauseId, wn.Reference, wn.Ordinal from Clauses c
						inner join ClauseWordNumbers cwn on cwn.ClauseId = c.ClauseId
						inner join WordNumbers wn on wn.WordNumberId = cwn.WordNumberId
					where c.ClauseId in ({0})",
				clauseSet != "" ? clauseSet : "null"
			) ) )
			{
				// Ordinal is the smallest word ordinal in the clause. For example, ordinals 37, 35
				// and 36 give 35, which places the clause in text order when results are sorted.
				return reader.ReadToEnd( state, x => new
				{
					ClauseId = x.GetValue<long>( 0 ),
					WordNumber = x.GetValue<byte[]>( 1 ),
					Ordinal = x.GetValue<int>( 2 ),
				} ).GroupBy( x => x.ClauseId ).Select( x => new ClauseWordNumbers
				{
					ClauseId = x.Key,
					WordNumbers = x.Select( y => y.WordNumber ).ToReadOnlyCollection(),
					Ordinal = x.Min( y => y.Ordinal ),
				} );
			}
		}

		/// <summary>
		/// Runs the composed query and reads column 0 of each row as a clause id, stopping early on
		/// cancellation.
		/// </summary>
		private static long[] GetMatchingClauses( IConnector conn, string clauseQuery, IWorkState state )
		{
			using ( var reader = conn.ExecuteReader( clauseQuery ) )
			{
				return reader.ReadToEnd( state, x => x.GetValue<long>( 0 ) ).ToArray();
			}
		}

		private sealed class ClauseWordNumbers
		{
			public long ClauseId { get; set; }
			public ReadOnlyCollection<byte[]> WordNumbers { get; set; }
			public int Ordinal { get; set; }
		}

		/// <summary>
		/// Builds one SELECT for one candidate spelling. Columns are the display text, its
		/// occurrence count and the matched word, so the queries for a batch can be joined with
		/// UNION.
		/// </summary>
		private static string GetSqlQueryForAutocompleteSuggestion( ClauseSearchFieldKind fieldKind, string text, LanguageInfo languageInfo )
		{
			// The candidate is folded so it can be compared with the stored FoldedText column.
			var foldedText = StringFolder.Index.Fold( text );
			string query;
			switch ( fieldKind )
			{
			case ClauseSearchFieldKind.AdverbialSurface:
			case ClauseSearchFieldKind.IndirectObjectSurface:
			case ClauseSearchFieldKind.ObjectSurface:
			case ClauseSearchFieldKind.SubjectSurface:
				// The text is GLOB-escaped first and then SQL-escaped, so wildcard characters in
				// user input match literally. The trailing * makes it a prefix match. Only words
				// that occur in arguments of the field's argument kind are offered.
				query = StringUtility.FormatInvariant(
					@"select distinct w.Text, st.Occurrences, w.Text from SurfaceText st
					inner join Words w on w.WordId = st.WordId
					inner join WordNumbers wn on wn.SurfaceTextId = st.SurfaceTextId
					inner join ArgumentWordNumbers awn on awn.WordNumberId = wn.WordNumberId
					inner join Arguments a on a.ArgumentId = awn.ArgumentId
				where w.FoldedText GLOB '{0}*' and w.Language = '{1}' and a.ClauseArgumentKind = {2}",
					ClauseSearchUtility.EscapeSql( ClauseSearchUtility.GlobEscape( foldedText ) ),
					languageInfo.Language,
					(int) ClauseSearchUtility.GetArgumentKindForFieldKind( fieldKind )
				);
				break;
			case ClauseSearchFieldKind.Verb:
				// Verb suggests whole gloss texts. A gloss is returned when any of its words
				// starts with the entered prefix.
				query = StringUtility.FormatInvariant(
					@"
						select distinct g.Text, g.Occurrences, w.Text from Glosses g
							inner join GlossWords gw on gw.GlossId = g.GlossId
							inner join Words w on w.WordId = gw.WordId
						where w.FoldedText GLOB '{0}*' and w.Language = '{1}'
						",
					ClauseSearchUtility.EscapeSql( ClauseSearchUtility.GlobEscape( foldedText ) ),
					languageInfo.Language
				);
				break;
			case ClauseSearchFieldKind.VerbSurface:
				// VerbSurface offers only words found at a clause's verb word position.
				query = StringUtility.FormatInvariant(
					@"
						select distinct w.Text, st.Occurrences, w.Text from Clauses c
							inner join WordNumbers wn on wn.WordNumberId = c.VerbWordNumberId
							inner join SurfaceText st on st.SurfaceTextId = wn.SurfaceTextId
							inner join Words w on w.WordId = st.WordId
						where w.FoldedText GLOB '{0}*' and w.Language = '{1}'
						",
					ClauseSearchUtility.EscapeSql( ClauseSearchUtility.GlobEscape( foldedText ) ),
					languageInfo.Language
				);
				break;
			default:
				throw new ArgumentException( StringUtility.FormatInvariant( "Clause search field kind '{0}' does not support autocomplete suggestions.", fieldKind ), "fieldKind" );
			}
			return query;
		}

		/// <summary>
		/// Callers reject an empty list before calling this, since Single would throw on it.
		/// </summary>
		private string ComposeSqlQuery( List<ClauseSearchQueryNode> queryList )
		{
			ClauseSearchQueryNode rootQuery;
			if ( queryList.Count > 1 )
				rootQuery = new ClauseSearchOperatorAnd( queryList );
			else
				rootQuery = queryList.Single();

			return rootQuery.ComposeSqlQuery();
		}

		/// <summary>
		/// Throws for any kind that has no surface text to complete against.
		/// </summary>
		private LanguageName GetSurfaceLanguageForFieldKind( ClauseSearchFieldKind fieldKind )
		{
			switch ( fieldKind )
			{
			case ClauseSearchFieldKind.AdverbialSurface:
			case ClauseSearchFieldKind.IndirectObjectSurface:
			case ClauseSearchFieldKind.ObjectSurface:
			case ClauseSearchFieldKind.SubjectSurface:
			case ClauseSearchFieldKind.VerbSurface:
				return m_sourceLanguage;
			case ClauseSearchFieldKind.Verb:
				return m_preferredLanguage;
			default:
				throw new ArgumentException( StringUtility.FormatInvariant( "Clause search field kind '{0}' does not support surface text.", fieldKind ), "fieldKind" );
			}
		}

		/// <summary>
		/// Reads the driver metadata once. The morph list is not loaded until AllMorphs is used.
		/// </summary>
		internal ClauseSearchResourceCore( EncryptedVolume volume )
			: base( volume )
		{
			// Selects which database file in the volume this resource's connectors use.
			SetDatabaseName( "biblicalclauses.db" );

			m_allMorphs = new LazyObject<ReadOnlyCollection<MorphReference>>( GetAllMorphs );

			// Load Resource Driver Specific XML file and retrieve data
			XElement rootResElement;
			using ( var xml = GetDriverSpecificXml() )
				rootResElement = XDocument.Load( xml ).Element( "metadata" );

			// A document whose root element is not named metadata has no resource settings, so
			// construction fails.
			if ( rootResElement == null )
				throw new InvalidOperationException( "Could not load metadata for the ClauseSearchResource driver." );

			m_associatedResourceId = (string) rootResElement.Attribute( "associated-resource-id" );

			var sourceLanguage = (string) rootResElement.Attribute( "source-language" );
			m_sourceLanguage = new LanguageName( sourceLanguage );

			var morphDataType = (string) rootResElement.Attribute( "morph-data-type" );
			// The DataTypes lookup is by the name given in metadata, and the result is cast to
			// MorphDataType.
			m_morphDataType = (MorphDataType) DataTypeManager.Instance.DataTypes[morphDataType];

			// load supported search fields
			m_supportedSearchFields = new Dictionary<ClauseSearchFieldKind, bool>();
			var fieldRootElement = rootResElement.Element( "supported-search-fields" );
			if ( fieldRootElement != null )
			{
				foreach ( var field in fieldRootElement.Attributes() )
				{
					ClauseSearchFieldKind fieldKind;
					// Each attribute name is a field kind name and its value is "true" or "false".
					// bool.Parse throws on any other value. Unknown names are logged and skipped.
					if ( Enum.TryParse( field.Name.ToString(), out fieldKind ) )
					{
						m_supportedSearchFields.Add( fieldKind, bool.Parse( field.Value ) );
					}
					else
					{
						Log.Warn( StringUtility.FormatInvariant( "Unknown field kind '{0}'", field.Name.ToString() ) );
					}
				}
			}
			var supportedLanguages = new List<LanguageName>();
			var languageRootElement = rootResElement.Element( "supported-languages" );
			if ( languageRootElement != null )
			{
				// Only attribute values are used as language names. The attribute names are
				// ignored.
				supportedLanguages.AddRange( from field in languageRootElement.Attributes() select new LanguageName( field.Value ) );
			}
			// Chooses the supported language that best matches the current culture. This language
			// is used for gloss autocomplete.
			m_preferredLanguage = Culture.Current.FindBestMatch( supportedLanguages );
		}

		/// <summary>
		/// Loads every distinct verb morph string and turns each one into a MorphReference through
		/// DataTypeManager. This read is not tied to a work state, so it cannot be canceled.
		/// </summary>
		private ReadOnlyCollection<MorphReference> GetAllMorphs()
		{
			using ( var conn = CreateConnector() )
			using ( conn.OpenConnection() )
			{
				List<MorphReference> morphs;
				using ( var reader = conn.ExecuteReader( @"
					select distinct Reference from VerbMorphReferences"
				) )
				{
					var morphStrings = reader.ReadToEnd( x => x.GetValue<string>( 0 ) );
					morphs = morphStrings.Select( x => (MorphReference) DataTypeManager.Instance.LoadReference( x ) ).ToList();
				}

				return morphs.ReadOnly();
			}
		}
	}
}
