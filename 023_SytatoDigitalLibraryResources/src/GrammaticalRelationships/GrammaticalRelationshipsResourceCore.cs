/*
 * Reads grammatical relationship data for one lemma from the "grammar.db" database of an encrypted
 * volume and returns it grouped three ways: by labelled list, by constituent column, and by
 * preposition and required case. Each query method opens a connector, finds the lemma, then walks
 * its tables (list or column, row, cell, mark, hit, reference) one SQL command at a time. Along
 * the way it collects the highlighted word numbers, the hit word numbers and the Bible references
 * that pass the caller's range. The constructor sets the database name, loads the analysis
 * metadata from driver-specific XML and fills the per-language table of prepositions and the cases
 * they take. Only the list and preposition queries check the IWorkState while they loop.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;

using Sytato.DataTypes;
using Sytato.DataTypes.Bible;
using Sytato.DataTypes.Specific;
using Sytato.DigitalLibrary.Resources.Core;
using Sytato.Globalization;
using Sytato.Utility;
using Sytato.Utility.Data;
using Sytato.Utility.Threading;

namespace Sytato.DigitalLibrary.Resources.GrammaticalRelationships
{
	/// <summary>
	/// Resource core for the grammar database; CreateShim wraps it in a
	/// GrammaticalRelationshipsResource, and the three query methods supply the data.
	/// </summary>
	internal sealed class GrammaticalRelationshipsResourceCore : EncryptedVolumeResourceCore
	{
		/// <summary>
		/// Keyed first by language name, then by preposition lemma text, giving case patterns. An
		/// empty list means any case is accepted, and "a+b" means either case within one result.
		/// </summary>
		private readonly Dictionary<string, Dictionary<string, List<string>>> m_dictPrepositionRequiredCases;
		/// <summary>
		/// Filled once by the constructor from the grammatical-metadata XML; Analysis and
		/// GetAssociatedVisualizationResourceId read it.
		/// </summary>
		private readonly GrammaticalRelationshipsResourceInfo m_info;

		/// <summary>
		/// Each call builds a new shim around this same core.
		/// </summary>
		protected override Resource CreateShim()
		{
			return new GrammaticalRelationshipsResource(this);
		}

		/// <summary>
		/// Returns one GrammaticalContext per list under the lemma, using the list's label text.
		/// For each list, three list-wide queries gather marks, hits and references by cell id. The
		/// three results are then joined per cell in memory. If the lemma is not in the Lemma
		/// table, the result is empty.
		/// </summary>
		public ReadOnlyCollection<GrammaticalContext> GetLemmaHitsByContext(LemmaReference dtrLemma,
		                                                                    ReferenceRange referenceRange,
		                                                                    IWorkState state)
		{
			DataType dtWordNumber = CommonDataTypes.WordNumber;

			List<GrammaticalContext> lstContexts = new List<GrammaticalContext>();

		    using (IConnector conn = CreateConnector())
		    using (conn.OpenConnection())
		    {
		        // store the list's id in this variable so we can close this first command
		        long? loLemmaId =
		            conn.ExecuteScalar<long?>("\r\n\t\t\tselect Id from Lemma\r\n\t\t\twhere Reference = @Reference",
		                "Reference", dtrLemma.SaveToBytes());
		        // A lemma with no Id row skips all work, and an empty collection is returned.
		        if (loLemmaId.HasValue)
		        {
		            // retrieve the columns under this lemma
		            ReadOnlyCollection<TupleStruct<long, string>> columns;
		            // The list rows are read into memory first, so this reader is closed before
		            // the per-list commands run on the same connection.
		            using (var readerLists = conn.ExecuteReader(c_strSqlGetListByLemmaId, "LemmaId", loLemmaId.Value))
		                columns = readerLists.ReadToEnd(r => Utility.TupleStruct.Create(r.GetValue<long>(0), r.GetValue<string>(1)));

		            // for each column...
		            foreach (var columnInfo in columns.UntilCanceled(state))
		            {
		                // Built fresh for each list, so cells from one list never leak into
		                // another.
		                List<GrammaticalHit> lstHits = new List<GrammaticalHit>();
		                // Collects the union of cell ids seen in the marks, hits or in-range
		                // references of this list; it decides which cells become hits.
		                HashSet<long> lsCellIds = new HashSet<long>();

		                Dictionary<long, List<DataTypeReference>> dictWordNumbersByCellId =
		                    new Dictionary<long, List<DataTypeReference>>();
		                // Keyed by cell id, like the other two dictionaries, although its name
		                // says hit.
		                Dictionary<long, List<DataTypeReference>> dictWordNumbersByHitId =
		                    new Dictionary<long, List<DataTypeReference>>();
		                Dictionary<long, List<BibleReference>> dictReferencesByHitId =
		                    new Dictionary<long, List<BibleReference>>();

		                // get the cells in each row with a word highlight
		                using (var readerMarks = conn.ExecuteReader(c_strSqlGetMarksByListId, "ListId", columnInfo.First))
		                    while (readerMarks.Read())
		                    {
		                        // A cell can return several mark rows, one per highlighted word;
		                        // GetOrAddValue groups them under the cell.
		                        long loCellId = readerMarks.GetValue<long>(0);
		                        lsCellIds.Add(loCellId);
		                        dictWordNumbersByCellId.GetOrAddValue(loCellId)
		                                               .Add(dtWordNumber.LoadReference(
		                                                                readerMarks.GetValue<byte[]>(1)));
		                    }

		                // get the cells in each row with a hit
		                using (var readerHits = conn.ExecuteReader(c_strSqlGetHitsByListId, "ListId", columnInfo.First))
		                    while (readerHits.Read())
		                    {
		                        // The same union applies here: a cell with hits but no marks still
		                        // gets an entry in lsCellIds.
		                        long loCellId = readerHits.GetValue<long>(0);
		                        lsCellIds.Add(loCellId);
		                        dictWordNumbersByHitId.GetOrAddValue(loCellId)
		                                              .Add(dtWordNumber.LoadReference(
		                                                       readerHits.GetValue<byte[]>(1)));
		                    }

		                // grab the references
		                using (var readerReferences = conn.ExecuteReader(c_strSqlGetReferencesByListId, "ListId", columnInfo.First))
		                    while (readerReferences.Read())
		                    {
		                        long loCellId = readerReferences.GetValue<long>(0);
		                        BibleReference refBible = LoadReference(readerReferences.GetValue<string>(1),
		                                                                readerReferences.GetValue<byte[]>(2));
		                        // References outside the caller's range are dropped and do not add
		                        // their cell. Example: cell 5 has two marks and an in-range
		                        // reference, and cell 7 has only a hit word. The list then yields
		                        // two hits, and the hit for cell 7 has an empty reference list.
		                        if (referenceRange.Intersects(refBible))
		                        {
		                            // Adding the id here also brings in cells that have references
		                            // but no marks or hits.
		                            lsCellIds.Add(loCellId);
		                            dictReferencesByHitId.GetOrAddValue(loCellId).Add(refBible);
		                        }
		                    }

		                // make sure we actually got some references, otherwise the filter range excludes this whole column
		                if (dictReferencesByHitId.Any())
		                {
		                    // add a hit for every row with marks or hits
		                    foreach (long loCellId in lsCellIds)
		                        lstHits.Add(new GrammaticalHit(
		                                        dictWordNumbersByCellId.GetValueOrDefault(loCellId).EmptyIfNull(),
		                                        dictWordNumbersByHitId.GetValueOrDefault(loCellId).EmptyIfNull(),
		                                        dictReferencesByHitId.GetValueOrDefault(loCellId).EmptyIfNull()));

		                    // save this column off in the results list
		                    lstContexts.Add(new GrammaticalContext(columnInfo.Second, lstHits));
		                }
		            }
		        }
		    }

			// Contexts come back in the order the list query returned them, minus lists with no
			// in-range reference.
			return lstContexts.AsReadOnly();
		}

		/// <summary>
		/// Walks column, row and cell with one command per level, keeping the column reader open
		/// while nested commands run on the same connection. A row is kept only if at least one of
		/// its cells keeps a reference after range filtering. A column is kept only if at least one
		/// of its rows is kept.
		/// </summary>
		public ReadOnlyCollection<GrammaticalConstituent> GetLemmaHitsByConstituent(LemmaReference dtrLemma,
		                                                                            ReferenceRange referenceRange,
		                                                                            IWorkState state)
		{
			DataType dtWordNumber = CommonDataTypes.WordNumber;
			DataType dtLemma = CommonDataTypes.Lemma;

			List<GrammaticalConstituent> lstRelationships = new List<GrammaticalConstituent>();

			using (IConnector conn = CreateConnector())
			using (conn.OpenConnection())
			using (var readerColumns = conn.ExecuteReader(c_strSqlGetColumnsByLemma,
			                                              "Reference", dtrLemma.SaveToBytes()))
				while (readerColumns.Read())
				{
					// store the row's properties so we can close this first command
					long loColumnId = readerColumns.GetValue<long>(0);
					// The column is labelled either by Label text (LabelId) or by a lemma
					// (LabelLemmaId); see the branch near the end of the loop.
					long? loLabelId = readerColumns.GetValue<long?>(1);
					long? loLabelLemmaId = readerColumns.GetValue<long?>(2);

					// retrieve the rows under this column
					List<GrammaticalRelatedWord> lstRelatedWords = new List<GrammaticalRelatedWord>();

					using (var readerRows = conn.ExecuteReader(c_strSqlGetRowByColumnId, "ColumnId", loColumnId))
						while (readerRows.Read())
						{
							// store the row's properties so we can close this reader while we retrieve the labels
							long loRowId = readerRows.GetValue<long>(0);
							// The row's lemma becomes the related word that owns this row's hits.
							LemmaReference welWord = (LemmaReference) dtLemma.LoadReference(readerRows.GetValue<byte[]>(1));
							List<GrammaticalHit> lstHits = new List<GrammaticalHit>();

							using (var readerCells = conn.ExecuteReader(c_strSqlGetCellsByRowId, "RowId", loRowId))
								while (readerCells.Read()) // we're retrieving separated fields so we can join all of the tables appropriately
								{
									long loCellId = readerCells.GetValue<long>(0);
									// The cell's HitId, not its own id, keys the hit word and
									// reference queries below.
									long loHitId = readerCells.GetValue<long>(1);

									ReadOnlyCollection<DataTypeReference> bueReferencesHighlighted;
									using (var readerMarks = conn.ExecuteReader(c_strSqlGetMarksByCellId, "CellId", loCellId))
										bueReferencesHighlighted = readerMarks.ReadToEnd(r => dtWordNumber.LoadReference(r.GetValue<byte[]>(0)));

									ReadOnlyCollection<DataTypeReference> lueReferencesHit;
									using (var readerHits = conn.ExecuteReader(c_strSqlGetHitsByHitId, "HitId", loHitId))
										lueReferencesHit = readerHits.ReadToEnd(r => dtWordNumber.LoadReference(r.GetValue<byte[]>(0)));

									ReadOnlyCollection<BibleReference> lueReferencesSource;
									using (var readerReferences = conn.ExecuteReader(c_strSqlGetReferencesByHitId, "HitId", loHitId))
										lueReferencesSource =
											readerReferences.ReadToEnd(
												r =>
												LoadReference(r.GetValue<string>(0), r.GetValue<byte[]>(1)));

									// limit results by range
									var references = lueReferencesSource;
									// A range with no references means no filtering, and every
									// source reference is kept.
									if (referenceRange.References.Any())
									{
										references = referenceRange.GetIntersectingReferences(lueReferencesSource.Cast<DataTypeReference>().ToReadOnlyCollection())
										                           .Cast<BibleReference>().ToReadOnlyCollection();
									}
									// Example: a hit with references in two chapters and a range
									// covering one chapter keeps one reference. A hit with none
									// left is dropped.
									if (references.Any())
									{
										// Unlike the preposition query, the hit stores the
										// filtered references.
										lstHits.Add(new GrammaticalHit(bueReferencesHighlighted, lueReferencesHit, references));
									}
								}

							if (lstHits.Any())
							{
								lstRelatedWords.Add(new GrammaticalRelatedWord(welWord, lstHits));
							}
						}

					if (lstRelatedWords.Any())
					{
						// there are two level relationships: Preposition+Subject, Preposition+Word(s)
						if (loLabelId.HasValue)
						{
							// The label text is fetched per column only after the column proved to
							// have rows, so empty columns cost no lookup.
							lstRelationships.Add(new GrammaticalConstituent(conn.ExecuteScalar<string>(c_strSqlGetLabelById, "Id", loLabelId.Value),
							                                        lstRelatedWords));
						}
						else
						{
							// Columns without a LabelId are expected to have a LabelLemmaId; the
							// lemma bytes it points to become the constituent's label.
							lstRelationships.Add(new GrammaticalConstituent((LemmaReference) dtLemma.LoadReference(conn.ExecuteScalar<byte[]>(c_strSqlGetLemmaById, "id", loLabelLemmaId.Value)),
							                                        lstRelatedWords));
						}
					}
				}

			return lstRelationships.AsReadOnly();
		}

		/// <summary>
		/// For each PrepositionColumn of the lemma and each case the preposition requires, reads
		/// that column's cells and assigns each cell a case. A cell is kept when its case matches
		/// the requirement and some of its references fall in range. Results are merged by
		/// preposition lemma and case string.
		/// </summary>
		public ReadOnlyCollection<GrammaticalPreposition> GetLemmaHitsByPreposition(LemmaReference dtrLemma, ReferenceRange referenceRange, IWorkState state)
		{
			DataType dtWordNumber = CommonDataTypes.WordNumber;
			DataType dtLemma = CommonDataTypes.Lemma;

			LanguageName langName = dtrLemma.Language;
			// Languages absent from the table get an empty map, so every preposition falls back to
			// the single unfiltered case.
			Dictionary<string, List<string>> dictRequiredCases = m_dictPrepositionRequiredCases.ContainsKey(langName.ToString()) ? m_dictPrepositionRequiredCases[langName.ToString()] : new Dictionary<string, List<string>>();

			// For each preposition, get relationship data.
			Dictionary<TupleStruct<LemmaReference, string>, GrammaticalPreposition> dictGrammaticalPrepositions = new Dictionary<TupleStruct<LemmaReference, string>, GrammaticalPreposition>();
			using (IConnector conn = CreateConnector())
			using (conn.OpenConnection())
			{
				// Get the id of the current lemma.
				long? loLemmaIdCurrent = conn.ExecuteScalar<long?>("select Id from Lemma where Reference = @Reference", "@Reference", dtrLemma.SaveToBytes());
				// An unknown lemma leaves the dictionary empty and returns an empty collection.
				if (loLemmaIdCurrent != null)
				{
					// Get all the "necessary relationships" between the current lemma and prepositions.
					using (IDataReader reader = conn.ExecuteReader(@"
						select pc.Id, l.Reference
						from PrepositionColumn pc join Lemma l on pc.LabelLemmaId = l.Id
						where pc.LemmaId = @LemmaId", "@LemmaId", loLemmaIdCurrent.Value))
					{
						// Cancellation is checked before each preposition row is read; the results
						// built so far are still returned.
						while (!state.Canceled && reader.Read())
						{
							// For each preposition, get case-filtered relationship data.
							long idPrepositionColumn = reader.GetValue<long>(0);
							LemmaReference lemmaRefPreposition = (LemmaReference) dtLemma.LoadReference(reader.GetValue<byte[]>(1));
							// The lookup is by the preposition's lemma text, so the text must
							// match the table's keys exactly, accents included.
							List<string> lstRequiredCases = dictRequiredCases.ContainsKey(lemmaRefPreposition.Text) ? dictRequiredCases[lemmaRefPreposition.Text] : new List<string>();
							// An empty requirement becomes one empty case string, which builds the
							// match-all pattern below.
							if (lstRequiredCases.Count == 0)
								lstRequiredCases.Add("");
							foreach (string strCase in lstRequiredCases.UntilCanceled(state))
							{
								// Turn plus signs into regex alternation.
								string strRegex = strCase.Length == 0 ? ".*" : string.Join("|", strCase.Split(new[] { '+' }, 2));
								// The pattern is unanchored and ignores case, so "Genitive" and
								// any text containing "genitive" both match.
								Regex regex = new Regex(strRegex, RegexOptions.IgnoreCase);

								// Get all the things grouped by the constituent cell.
								List<GrammaticalHit> lstHits = new List<GrammaticalHit>();
								// A second connector is used because the preposition reader on
								// conn is still open during these commands.
								using (IConnector conn2 = CreateConnector())
								using (conn2.OpenConnection())
								{
									// Returns one row per mark with its label and case label, read
									// fully before the reader is disposed and then grouped by cell
									// id. The inner joins drop marks that have no case label.
									var rdr = DisposableUtility.DisposeAfter(conn2.ExecuteReader(@"
											select c.Id, l.Text, cl.Text
											from Cell c
												inner join Mark m on c.Id = m.CellId
												inner join Label l on m.LabelId = l.Id
												inner join Label cl on m.CaseId = cl.Id
											where c.PrepositionColumnId = @PrepositionColumnId
											order by c.Id", "@PrepositionColumnId", idPrepositionColumn),
										readerCells => readerCells.ReadToEnd(state, c => new
										{
											Id = c.GetValue<long>(0),
											LabelText = c.GetValue<string>(1),
											CaseText = c.GetValue<string>(2)
										}))
										.GroupBy(c => c.Id);
									
									foreach (var constituent in rdr.UntilCanceled(state))
									{
										// Only marks labelled "substantive", compared ignoring
										// case, supply the case. A cell with none gets "Other",
										// which passes only the match-all pattern among the
										// table's entries.
										long idCell = constituent.Key;
										
										// get the (first) grammatical case of this constituent cell
										string strCaseText = constituent.Where(c => string.Compare(c.LabelText, "substantive", StringComparison.OrdinalIgnoreCase) == 0)
																		.Select(c => c.CaseText)
																		.FirstOrDefault() ?? "Other";
										
										// check if it satisfies the required case for this preposition
										if (regex.IsMatch(strCaseText))
										{
											// Get the references highlighted and the references hit.
											IReadOnlyCollection<DataTypeReference> colReferencesHighlighted;
											// Highlighted word numbers come from the cell's marks,
											// as in the constituent query.
											using (IDataReader readerHighlighted = conn2.ExecuteReader(c_strSqlGetMarksByCellId, "CellId", idCell))
												colReferencesHighlighted = readerHighlighted.ReadToEnd(state, r => dtWordNumber.LoadReference(r.GetValue<byte[]>(0)));
											IReadOnlyCollection<DataTypeReference> colReferencesHit;
											// Hit word numbers are reached through the cell's
											// HitId.
											using (IDataReader rdrHit = conn2.ExecuteReader("select wn.Reference from Cell c inner join HitWordNumber hwn on c.HitId = hwn.HitId inner join WordNumber wn on hwn.WordNumberId = wn.Id where c.Id = @CellId", "@CellId", idCell))
												colReferencesHit = rdrHit.ReadToEnd(state, r => dtWordNumber.LoadReference(r.GetValue<byte[]>(0)));
											IReadOnlyCollection<BibleReference> colReferences;
											// Each reference row names its own data type, which
											// LoadReference resolves.
											using (IDataReader readerRefs = conn2.ExecuteReader("select r.DataType, r.Reference from Cell c inner join HitReference hr on c.HitId = hr.HitId inner join Reference r on hr.ReferenceId = r.Id where c.Id = @CellId", "@CellId", idCell))
												colReferences = readerRefs.ReadToEnd(state, r => LoadReference(r.GetValue<string>(0), r.GetValue<byte[]>(1)));

											// Limit results by range.
											var colValidReferences = colReferences;
						                    // Same range rule as the constituent query: no
						                    // references in the range means no filtering.
						                    if (referenceRange.References.Any())
						                    {
						                        colValidReferences = referenceRange.GetIntersectingReferences(colReferences.Cast<DataTypeReference>().ToReadOnlyCollection()).Cast<BibleReference>().ToReadOnlyCollection();
						                    }
											// The filtered set only decides whether the cell is
											// kept; the hit itself stores all of the cell's
											// references, plus the case text.
											if (colValidReferences.Any())
											{
												// add a hit for every row with marks or hits
												lstHits.Add(new GrammaticalHit(colReferencesHighlighted, colReferencesHit, colReferences, strCaseText));
											}
										}
									}
								}

								// Add relationship (or overwrite with union of this case and other filtered relationship data).
								if (lstHits.Count > 0)
								{
									// Pairing the lemma with the case string keeps "genitive" and
									// "accusative" results for one preposition apart. A second
									// column with the same preposition and case appends its hits.
									TupleStruct<LemmaReference, string> key = Utility.TupleStruct.Create(lemmaRefPreposition, strCase);
									GrammaticalPreposition existing = dictGrammaticalPrepositions.GetValueOrDefault(key);
									GrammaticalPreposition newValue;
									if (existing != null)
										newValue = new GrammaticalPreposition(lemmaRefPreposition, strCase, existing.Usages.Concat(lstHits));
									else
										newValue = new GrammaticalPreposition(lemmaRefPreposition, strCase, lstHits);

									// The indexer both inserts a new entry and replaces an
									// existing one with the merged value.
									dictGrammaticalPrepositions[key] = newValue;
								}
							}
						}
					}
				}
			}

			return dictGrammaticalPrepositions.Values.ToList().AsReadOnly();
		}

		/// <summary>
		/// The analysis value read from the grammatical-metadata XML.
		/// </summary>
		internal string Analysis
		{
			get { return m_info.Analysis; }
		}

		/// <summary>
		/// Null when the metadata has no associated-resource-id element.
		/// </summary>
		internal string GetAssociatedVisualizationResourceId()
		{
			return m_info.AssociatedResourceId;
		}

		/// <summary>
		/// Resolves the data type by the name stored with the reference and loads the bytes with
		/// it. The cast throws InvalidCastException if that type is not a BibleDataType.
		/// </summary>
		private static BibleReference LoadReference(string strDataTypeName, byte[] abyReference)
		{
			BibleDataType bdt = (BibleDataType) DataTypeManager.Instance.DataTypes[strDataTypeName];
			return (BibleReference) bdt.LoadReference(abyReference);
		}

		#region Constructors

		/// <summary>
		/// Sets the database name, loads the resource info, then builds the preposition case table
		/// used by GetLemmaHitsByPreposition.
		/// </summary>
		internal GrammaticalRelationshipsResourceCore(EncryptedVolume volume)
			: base(volume)
		{
			SetDatabaseName("grammar.db");

			m_info = LoadResourceInfo();
			m_dictPrepositionRequiredCases = new Dictionary<string, Dictionary<string, List<string>>>();
			// Only the "el" language has entries. A preposition with two separate cases yields one
			// result per case, while a "+" entry yields one combined result.
			m_dictPrepositionRequiredCases.Add("el", new Dictionary<string, List<string>> {
				{ "περί", new List<string> { "genitive", "accusative", }},
				{ "ἐν", new List<string> { }},
				{ "ὑπέρ", new List<string> { "genitive", "accusative", }},
				{ "ἐπί", new List<string> { "genitive+dative", }},
				{ "ὑπό", new List<string> { "genitive", "accusative", }},
				{ "παρά", new List<string> { "dative+accusative", "genitive", }},
				{ "ἀντί", new List<string> { }},
				{ "σύν", new List<string> { }},
				{ "μετά", new List<string> { "genitive", "accusative", }},
				{ "πρό", new List<string> { }},
				{ "πρός", new List<string> { }},
				{ "εἰς", new List<string> { }},
				{ "διά", new List<string> { }},
				{ "ἀνά", new List<string> { }},
				{ "κατά", new List<string> { "genitive", "accusative", }},
				{ "ἐκ", new List<string> { }},
				{ "ἀπό", new List<string> { }},
			});
		}

		#endregion

		#region m_info

		/// <summary>
		/// Reads the grammatical-metadata root. Its analysis element must exist, since Element is
		/// dereferenced without a check. The associated-resource-id element is optional.
		/// </summary>
		private GrammaticalRelationshipsResourceInfo LoadResourceInfo()
		{
			XDocument x;
			// The XML reader is disposed as soon as the document is loaded.
			using (var xmlReader = GetDriverSpecificXml())
				x = XDocument.Load(xmlReader);

		    var grammaticalMetadata = x.Element("grammatical-metadata");
			{
				string strAnalysis = (string)grammaticalMetadata.Element("analysis").Attribute("value");

				string strAssociatedResourceId = null;
                // A missing element leaves the id null rather than failing.
                var associatedResourceId = grammaticalMetadata.Element("associated-resource-id");
				if (associatedResourceId != null)
					strAssociatedResourceId = (string)associatedResourceId.Attribute("value");

				// Both values are copied into a new info object, which the constructor stores
				// once.
				return new GrammaticalRelationshipsResourceInfo { Analysis = strAnalysis, AssociatedResourceId = strAssociatedResourceId };
			}
		}

		#endregion

		#region Constants

		/// <summary>
		/// Parameterised queries for the grammar schema. The list queries link cells through
		/// Cell.ListId, and the constituent queries go through Row and Cell.RowId. A cell's marks
		/// hang off its own id, while its hit words and references hang off its HitId.
		/// </summary>
		const string
			c_strSqlGetLemmaId = 
			@"
			select Id from Lemma
			where Reference = @Reference",

			c_strSqlGetLemmaById = 
			@"
			select Reference from Lemma
			where Id = @Id",

			c_strSqlGetColumnsByLemma =
			@"
			select ColumnEntity.Id, ColumnEntity.LabelId, ColumnEntity.LabelLemmaId
			from Lemma
			join ColumnEntity on ColumnEntity.LemmaId=Lemma.Id
			where Reference = @Reference",

			c_strSqlGetRowByColumnId =
			@"
			select Row.Id, Lemma.Reference
			from Row
			join Lemma on Lemma.Id = Row.LemmaId
			where Row.ColumnId = @ColumnId",

			c_strSqlGetCellsByRowId = @"select Id, HitId from Cell where RowId = @RowId",

			c_strSqlGetMarksByCellId =
			@"
			select WordNumber.Reference
			from Mark
			join WordNumber on Mark.WordNumberId=WordNumber.Id
			where Mark.CellId = @CellId",

			c_strSqlGetHitsByHitId =
			@"
			select WordNumber.Reference
			from HitWordNumber
			join WordNumber on HitWordNumber.WordNumberId=WordNumber.Id
			where HitWordNumber.HitId = @HitId",

			c_strSqlGetReferencesByHitId =
			@"
			select Reference.DataType, Reference.Reference
			from HitReference
			join Reference on HitReference.ReferenceId=Reference.Id
			where HitReference.HitId = @HitId",

			c_strSqlGetLabelById = @"select Text from Label where Id = @Id",

			c_strSqlGetListByLemmaId =
			@"
			select List.Id, Text from List
				join Label on List.LabelId = Label.Id
			where List.LemmaId = @LemmaId",

			c_strSqlGetMarksByListId =
			@"
			select Cell.Id, Reference from WordNumber
				join Mark on Mark.WordNumberId = WordNumber.Id
				join Cell on Mark.CellId = Cell.Id
				join List on Cell.ListId = List.Id
			where List.Id = @ListId",

			c_strSqlGetHitsByListId =
			@"
			select Cell.Id, Reference from WordNumber
				join HitWordNumber on HitWordNumber.WordNumberId = WordNumber.Id
				join Hit on HitWordNumber.HitId = Hit.Id
				join Cell on Cell.HitId = Hit.Id
				join List on Cell.ListId = List.Id
			where List.Id = @ListId",

			c_strSqlGetReferencesByListId =
			@"
			select Cell.Id, DataType, Reference from Reference
				join HitReference on HitReference.ReferenceId = Reference.Id
				join Hit on HitReference.HitId = Hit.Id
				join Cell on Cell.HitId = Hit.Id
				join List on Cell.ListId = List.Id
			where List.Id = @ListId";

		#endregion
	}
}
