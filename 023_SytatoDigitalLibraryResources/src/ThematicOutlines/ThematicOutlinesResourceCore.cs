/*
 * Serves thematic outlines stored in the volume's thematicoutlines.db database. The constructor
 * fixes one language for the resource, and every query filters titles and labels by it. Lookups by
 * preaching theme or Bible reference first collect matching outline ids; GetSortedOutlinesForQuery
 * then loads names and titles for those ids in batches and sorts them by title. Keyword search
 * joins the word tables directly. GetOutlineDetail reads one outline and builds its points,
 * attaching to each point its references and see-also entries along with their parallel
 * references. Each public call opens and disposes its own connection.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using JetBrains.Annotations;
using Sytato.DataTypes;
using Sytato.DataTypes.Bible;
using Sytato.DataTypes.Specific;
using Sytato.DigitalLibrary.Resources.Core;
using Sytato.Globalization;
using Sytato.Utility;
using Sytato.Utility.Data;
using Sytato.Utility.Threading;

namespace Sytato.DigitalLibrary.Resources.ThematicOutlines
{
	internal sealed class ThematicOutlinesResourceCore : EncryptedVolumeResourceCore
	{
		/// <summary>
		/// Resources at or above this version list their supported languages in the driver-specific
		/// XML. Versions are compared as ordinal strings, which orders them correctly only because
		/// they all share one fixed-width format.
		/// </summary>
		const string c_minimumSupportedLanguagesMetadataDriverVersion = "2012-11-27T00:00:00Z";

		/// <summary>
		/// Set once in the constructor and used by every query, so an outline with no title row in
		/// this language is never returned.
		/// </summary>
		readonly LanguageName m_language;

		protected override Resource CreateShim()
		{
			return new ThematicOutlinesResource(this);
		}

		public ThematicOutlinesResourceCore(EncryptedVolume volume)
			: base(volume)
		{
			SetDatabaseName("thematicoutlines.db");

			if(String.CompareOrdinal(ResourceVersion, c_minimumSupportedLanguagesMetadataDriverVersion) >= 0)
			{
				// extract list of languages from driver-specific xml
				XElement xml;
				using(XmlReader reader = GetDriverSpecificXml())
				{
					xml = XElement.Load(reader);
				}

				// Takes the name attribute of each language element under supported-languages;
				// FindBestMatch against the current culture then picks the resource language.
				IEnumerable<LanguageName> supportedLanguages = from x in xml.Element("supported-languages").Elements("language") select new LanguageName((string) x.Attribute("name"));

				m_language = Sytato.Globalization.Culture.Current.FindBestMatch(supportedLanguages);
			}
			else
			{
				// default to en-US for old resources
				m_language = Sytato.Globalization.Culture.EnglishUS.LanguageName;
			}
		}

		/// <summary>
		/// Returns null when the outline has no title row in the resource language. Otherwise it
		/// reads the row id, title and description, then loads the points over the same open
		/// connection, which must stay open until GetOutlinePoints returns.
		/// </summary>
		public ThematicOutlineDetail GetOutlineDetail(BibleKnowledgebaseReference id)
		{
			LanguageName bestLanguage = m_language;

			using(IConnector connector = CreateConnector())
			using(Scope scope = connector.OpenConnection())
			{
				long outlineRowId;
				string title, description;
				using(IDataReader reader = connector.ExecuteReader(
					"select o.OutlineId, Title, Description from Outlines o join OutlineTitles ot on o.OutlineId=ot.OutlineId where Name = @Name and Language = @Language",
					"Name", ((DataTypeReference) id).SaveToString(),
					"Language", bestLanguage.Language))
				{
					if(!reader.Read())
						return null;

					reader.GetValues(out outlineRowId, out title, out description);
				}

				ReadOnlyCollection<ThematicOutlinePoint> points = GetOutlinePoints(connector, outlineRowId, bestLanguage);

				return new ThematicOutlineDetail(id, title, description, points);
			}
		}

		public ReadOnlyCollection<ThematicOutlineInfo> GetOutlinesForPreachingTheme(BibleKnowledgebaseReference preachingTheme, IWorkState state)
		{
			// The id query is passed as a delegate so that it runs on the connection
			// GetSortedOutlinesForQuery opens.
			return GetSortedOutlinesForQuery(conn => conn.ExecuteReader("select OutlineId from OutlinePreachingThemes where PreachingTheme = @PreachingTheme", "PreachingTheme", ((DataTypeReference) preachingTheme).SaveToString()), state);
		}

		public ReadOnlyCollection<ThematicOutlineInfo> GetOutlinesForReference(BibleReference reference, IWorkState state)
		{
			// Half-open key ranges overlap when each one starts before the other ends. For a
			// reference covering keys 10 up to a past-end key of 20, a point reference spanning
			// 15–25 matches, but one starting at 20 does not, because 20 < 20 is false. Distinct
			// keeps an outline with several matching points from appearing twice.
			return GetSortedOutlinesForQuery(conn => conn.ExecuteReader(
				"select distinct OutlineId from PointReferences pr join Points p on pr.PointId=p.PointId where StartSortKey < @PastEndSortKey and PastEndSortKey > @StartSortKey",
				"StartSortKey", ((DataTypeReference) reference).GetStartSortKey(),
				"PastEndSortKey", ((DataTypeReference) reference).GetPastEndSortKey()), state);
		}

		public ReadOnlyCollection<ThematicOutlineMatchInfo> GetOutlinesMatchingKeyword(string word, IWorkState state)
		{
			LanguageName bestLanguage = m_language;
			LanguageInfo bestLanguageInfo = new LanguageInfo(bestLanguage);

			ReadOnlyCollection<ThematicOutlineMatchInfo> matches;
			using(IConnector connector = CreateConnector())
			using(Scope scope = connector.OpenConnection())
			using(IDataReader reader = connector.ExecuteReader(
				@"
select o.Name, ot.Title, pt.Title from Words w
join TitleWords tw on w.WordId = tw.WordId
join Outlines o on tw.OutlineId = o.OutlineId
join OutlineTitles ot on tw.OutlineId = ot.OutlineId and w.Language = ot.Language
left outer join PointTitles pt on tw.PointId = pt.PointId and w.Language = pt.Language
where w.Language = @Language and w.Word = @Word",
				"Language", bestLanguage.Language,
				"Word", StringFolder.Index.Fold(word)))
			{
				matches = reader.ReadToEnd(state, r =>
				{
					string name, title, matchedTitle;
					r.GetValues(out name, out title, out matchedTitle);

					return new ThematicOutlineMatchInfo(CommonDataTypes.BibleKnowledgebase.LoadReference(name), title, SortTitleUtility.CreateSortTitle(title, bestLanguage),
						matchedTitle, matchedTitle == null ? null : SortTitleUtility.CreateSortTitle(matchedTitle, bestLanguage));
				});
			}

			// A canceled read may be partial, so an empty collection is returned instead.
			if(state.Canceled)
				return ListUtility.CreateReadOnlyCollection<ThematicOutlineMatchInfo>();

			// StringComparer places null keys first, so hits on an outline's own title come before
			// hits on point titles; ties are then ordered by outline title.
			return matches
				.OrderBy(x => x.MatchedTitleSortKey, StringComparer.CurrentCultureIgnoreCase)
				.ThenBy(x => x.TitleSortKey, StringComparer.CurrentCultureIgnoreCase)
				.ToReadOnlyCollection();
		}

		/// <summary>
		/// Runs the caller's id query, then fetches the name and title for each id. Returns an
		/// empty collection if the work is canceled at either stage.
		/// </summary>
		ReadOnlyCollection<ThematicOutlineInfo> GetSortedOutlinesForQuery(Func<IConnector, IDataReader> getOutlineIds, IWorkState state)
		{
			LanguageName bestLanguage = m_language;
			List<ThematicOutlineInfo> outlines = new List<ThematicOutlineInfo>();

			using(IConnector connector = CreateConnector())
			using(Scope scope = connector.OpenConnection())
			{
				ReadOnlyCollection<long> outlineIds;
				using(IDataReader reader = getOutlineIds(connector))
				{
					outlineIds = reader.ReadToEnd(state, r => r.GetValue<long>(0));
				}

				if(state.Canceled)
					return ListUtility.CreateReadOnlyCollection<ThematicOutlineInfo>();

				// Ids are written inline into an IN list, in batches of 500, so 1,200 ids take
				// three queries (500, 500 and 200). UntilCanceled stops issuing batches once the
				// work state is canceled.
				foreach(ReadOnlyCollection<long> batch in outlineIds.EnumerateBatches(500).UntilCanceled(state))
				{
					using(IDataReader reader = connector.ExecuteReader(StringUtility.FormatInvariant(
						"select Name, Title from Outlines o join OutlineTitles ot on o.OutlineId=ot.OutlineId where Language = @Language and o.OutlineId in ({0})", string.Join(",", batch)),
						"Language", bestLanguage.Language))
					{
						outlines.AddRange(reader.ReadToEnd(state, r =>
						{
							string name, title;
							r.GetValues(out name, out title);

							return new ThematicOutlineInfo(CommonDataTypes.BibleKnowledgebase.LoadReference(name), title, SortTitleUtility.CreateSortTitle(title, bestLanguage));
						}));
					}
				}
			}

			if(state.Canceled)
				return ListUtility.CreateReadOnlyCollection<ThematicOutlineInfo>();

			return outlines
				.OrderBy(x => x.TitleSortKey, StringComparer.CurrentCultureIgnoreCase)
				.ToReadOnlyCollection();
		}

		/// <summary>
		/// Reads the outline's points in Rank order, then all of their reference rows in one query.
		/// It then groups those rows so that each point gets its own references and see-also
		/// entries.
		/// </summary>
		ReadOnlyCollection<ThematicOutlinePoint> GetOutlinePoints(IConnector conn, long outlineRowId, LanguageName bestLanguage)
		{
			// read points

			ReadOnlyCollection<PointData> points;
			// The null-language test keeps points that have no PointTitles row; their Title and
			// Description then stay null.
			using(IDataReader reader = conn.ExecuteReader(
				"select p.PointId, Rank, Depth, Title, Description from Points p left outer join PointTitles pt on p.PointId=pt.PointId where OutlineId = @OutlineId and (Language is null or Language = @Language) order by Rank", 
				"OutlineId", outlineRowId, "Language", bestLanguage.Language))
			{
				points = reader.ReadToEnd(r =>
				{
					PointData d = new PointData();
					r.GetValues(out d.PointId, out d.Rank, out d.Depth, out d.Title, out d.Description);
					return d;
				});
			}

			// With no points, the IN list in the next query would be empty, so the method returns
			// early.
			if(points.Count == 0)
				return ListUtility.CreateReadOnlyCollection<ThematicOutlinePoint>();

			// read references

			ReadOnlyCollection<PointBibleReferenceData> references;
			using(IDataReader reader = conn.ExecuteReader(StringUtility.FormatInvariant("select PointId, pr.PointReferenceId, Kind, IsParallelTo, Reference, Label from PointReferences pr left outer join PointReferenceLabels prl on pr.PointReferenceId=prl.PointReferenceId where (Language is null or Language = @Language) and pr.PointId in ({0})", string.Join(",", points.Select(x => x.PointId))),
				"Language", bestLanguage.Language))
			{
				references = reader.ReadToEnd(r =>
				{
					PointBibleReferenceData d = new PointBibleReferenceData();
					r.GetValues(out d.PointId, out d.PointReferenceId, out d.Kind, out d.ParallelTo, out d.ReferenceData, out d.Label);
					return d;
				});
			}

			// Parallel rows are keyed by the PointReferenceId they parallel, not by their own
			// point; rows without a ParallelTo value are dropped.
			ILookup<long, PointBibleReferenceData> parallels = references.Where(x => x.Kind == PointReferenceKind.Parallel && x.ParallelTo != null).ToLookup(x => x.ParallelTo.Value);
			ILookup<long, PointBibleReferenceData> seeAlsos = references.Where(x => x.Kind == PointReferenceKind.SeeAlso).ToLookup(x => x.PointId);
			ILookup<long, PointBibleReferenceData> references2 = references.Where(x => x.Kind == PointReferenceKind.Reference).ToLookup(x => x.PointId);

			// return final array
			return points.Select(x => new ThematicOutlinePoint(x.Depth, x.Title, x.Description,
				CreatePointReferences(x.PointId, references2, parallels),
				CreatePointReferences(x.PointId, seeAlsos, parallels))).ToReadOnlyCollection();
		}

		ReadOnlyCollection<ThematicOutlinePointBibleReference> CreatePointReferences(long pointId, ILookup<long, PointBibleReferenceData> referencesOrSeeAlsos, ILookup<long, PointBibleReferenceData> parallels)
		{
			// For each reference or see-also row, the parallels are the rows whose ParallelTo
			// equals its PointReferenceId. When there are none, the list becomes null rather than
			// empty.
			return referencesOrSeeAlsos[pointId].Select(data =>
			{
				ReadOnlyCollection<BibleReference> references = parallels[data.PointReferenceId].Select(d => CommonDataTypes.Bible.LoadReference(d.ReferenceData)).ToReadOnlyCollection();

				return new ThematicOutlinePointBibleReference(CommonDataTypes.Bible.LoadReference(data.ReferenceData), data.Label, references.NullIfEmpty());
			}).ToReadOnlyCollection();
		}

		sealed class PointData
		{
			public long PointId;
			public int Rank;
			public int Depth;
			[CanBeNull] public string Title;
			[CanBeNull] public string Description;
		}

		sealed class PointBibleReferenceData
		{
			public long PointId;
			public long PointReferenceId;
			public PointReferenceKind Kind;
			public long? ParallelTo;
			public byte[] ReferenceData;
			[CanBeNull] public string Label;
		}

		enum PointReferenceKind
		{
			Reference,
			SeeAlso,
			Parallel
		}
	}
}
