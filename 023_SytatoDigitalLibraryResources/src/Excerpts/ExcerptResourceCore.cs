/*
 * Serves excerpts stored as rows of one database inside an encrypted volume, alongside a full-text
 * index, and turns those rows into Excerpt objects. Lookups by stable id, by overlapping
 * references and by full-text query each open their own connection and read the same seven
 * columns. Each row then goes through TryCreateExcerpt, which opens the cited resource and maps
 * the stored start and end positions onto page milestones, or onto chapter milestones if the
 * resource has no page index. Rows whose milestones cannot be resolved are dropped. Reference
 * lookups only handle the data types in s_listSupportedDataTypes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using Sytato.DataTypes;
using Sytato.DataTypes.Bible;
using Sytato.DigitalLibrary.Resources.Core;
using Sytato.DigitalLibrary.Searching;
using Sytato.Globalization;
using Sytato.RichText.Conversions;
using Sytato.SearchEngine;
using Sytato.Utility;
using Sytato.Utility.Data;
using Sytato.Utility.Threading;

namespace Sytato.DigitalLibrary.Resources.Excerpts
{
	/// <summary>
	/// ExcerptResourceCore handles loading quick documents which are all inside one file.
	/// Used mostly by study helps since there can be several thousand quick documents.
	/// </summary>
	sealed class ExcerptResourceCore : EncryptedVolumeResourceCore
	{
		protected sealed override Resource CreateShim()
		{
			// Each call wraps this same core in a new ExcerptResource.
			return new ExcerptResource(this);
		}

		/// <summary>
		/// Returns every StableId in the Excerpt table, in whatever order the database yields them.
		/// </summary>
		internal ReadOnlyCollection<string> GetExcerptIds()
		{
			using var cn = CreateConnector();
			using var cx = cn.OpenConnection();

			using var reader = cn.ExecuteReader("select StableId from Excerpt;");
			return reader.ReadToEnd((r) => r.GetValue<string>(0));
		}

		internal ReadOnlyCollection<string> GetExcerptIds(IEnumerable<DataTypeReference> seqReferences)
		{
			// Each reference is converted to the supported data types, and each converted
			// reference gets its index n as a suffix on its parameter names. This lets the clauses
			// be joined with " or " without name clashes: two converted references use
			// @DataTypeName0…@StartSortKey0 and @DataTypeName1…@StartSortKey1.
			var seqWheres = seqReferences.
				SelectMany(dtr => dtr.ConvertToDataTypes(s_listSupportedDataTypes)).
				Select((dtr, n) =>
				{
					// This is an overlap test on half-open ranges. A row matches when its start
					// key is before the query's past-end key and its past-end key is after the
					// query's start key. So a row [5,10) and a query [10,12) do not match, because
					// 10 > 10 fails.
					var strWhere = StringUtility.FormatInvariant("(ExcerptReference.ReferenceDataType = @DataTypeName{0} and ExcerptReference.ReferenceStartSortKey < @PastEndSortKey{0} and ExcerptReference.ReferencePastEndSortKey > @StartSortKey{0})", n);
					// Parameters are passed as a flat list that alternates names and values.
					return new { Sql = strWhere, Arguments = new object[] { StringUtility.FormatInvariant("@DataTypeName{0}", n), dtr.DataType.Name, StringUtility.FormatInvariant("@PastEndSortKey{0}", n), dtr.GetPastEndSortKey(), StringUtility.FormatInvariant("@StartSortKey{0}", n), dtr.GetStartSortKey() } };
				});

			var listWheres = seqWheres.ToList();

			// With no clauses the where text would be empty, so an empty collection is returned
			// before any connection is opened.
			if (listWheres.Count == 0)
				return new List<string>().AsReadOnly();

			using var cn = CreateConnector();
			using var cx = cn.OpenConnection();

			// Distinct is needed because one excerpt can have several reference rows that match.
			using var reader = cn.ExecuteReader(StringUtility.FormatInvariant("select distinct Excerpt.StableId from ExcerptReference inner join Excerpt on ExcerptReference.ExcerptId = Excerpt.Id where {0};", StringUtility.Join(listWheres.Select(item => item.Sql), " or ")), listWheres.SelectMany(item => item.Arguments).ToArray());
			return reader.ReadToEnd((r) => r.GetValue<string>(0));
		}

		internal Excerpt GetExcerptFromExcerptId(ResourceManager resourceManager, string strExcerptId)
		{
			using var cn = CreateConnector();
			using var cx = cn.OpenConnection();

			using var reader = cn.ExecuteReader("select Id, Title, ResourceId, Content, Citation, StartPosition, EndPosition from Excerpt where StableId = @ExcerptId limit 1;", "@ExcerptId", strExcerptId);
			// The result is null both when no row has this id and when the row's milestones cannot
			// be resolved.
			return reader.ReadToEnd((r) => TryCreateExcerpt(resourceManager, r)).SingleOrDefault();
		}

		internal ReadOnlyCollection<Excerpt> GetExcerpts(LibraryCatalog catalog, ResourceManager resourceManager, DataTypeReference reference, int nLimit)
		{
			var infos = reference.ConvertToDataTypes(s_listSupportedDataTypes).Select((dtr, n) =>
			{
				return new
				{
					Sql = StringUtility.FormatInvariant("(ExcerptReference.ReferenceDataType = @DataTypeName{0} and ExcerptReference.ReferenceStartSortKey < @PastEndSortKey{0} and ExcerptReference.ReferencePastEndSortKey > @StartSortKey{0})", n), // NOTE: This is the "intersects" test.
					Arguments = new object[] { StringUtility.FormatInvariant("@DataTypeName{0}", n), dtr.DataType.Name, StringUtility.FormatInvariant("@PastEndSortKey{0}", n), dtr.GetPastEndSortKey(), StringUtility.FormatInvariant("@StartSortKey{0}", n), dtr.GetStartSortKey() }
				};
			}).ToList();

			if (infos.Count == 0)
				return new List<Excerpt>().AsReadOnly();

			using var cn = CreateConnector();
			using var cx = cn.OpenConnection();

			// The limit is applied in SQL before TryCreateExcerpt drops rows, so fewer than nLimit
			// excerpts can come back.
			using var reader = cn.ExecuteReader(StringUtility.FormatInvariant("select distinct Excerpt.Id, Title, ResourceId, Content, Citation, StartPosition, EndPosition from ExcerptReference inner join Excerpt on ExcerptReference.ExcerptId = Excerpt.Id where {0} limit @limit;", StringUtility.Join(infos.Select(item => item.Sql), " or ")), infos.SelectMany(item => item.Arguments).Concat(new object[] { "@limit", nLimit }).ToArray());
			var listExcerpts = new List<Excerpt>();
			while (reader.Read())
			{
				var excerpt = TryCreateExcerpt(resourceManager, reader);
				if (excerpt != null) listExcerpts.Add(excerpt);
			}
			// Results are ordered by their title converted to plain text, not by the order the
			// database returned them.
			return listExcerpts.OrderBy(excerpt => RichTextToPlainText.Convert(excerpt.Title)).ToList().AsReadOnly();
		}

		internal ReadOnlyCollection<Excerpt> GetExcerptsByFullText(LibraryCatalog catalog, ResourceManager resourceManager, string strQuery, int nMaxResults, IWorkState workState)
		{
			var builder = new BasicQueryBuilder();
			// Query text that the builder rejects yields an empty collection without touching the
			// index or the database.
			if (!builder.IsValidQueryText(strQuery))
				return ListUtility.CreateReadOnlyCollection<Excerpt>();

			var query = builder.BuildQuery(strQuery, new QueryRange(), TextMatchSettings.StemCurrentCulture);

			string strResourceIds;
			using (var searcher = CreateSearcher())
			{
				var options = new QueryOptions { ResultCount = nMaxResults, ResultOrder = SearchResultOrder.RelevanceThenDocument };
				var queryResult = searcher.ExecuteQuery(workState, query.Root, options);
				// The ids are placed directly into SQL text below, so only ids made purely of
				// digits are kept (NumberStyles.None rejects signs and spaces). For example, the
				// ids "12", "x", "7" become "12,7".
				strResourceIds = queryResult.Results.Select(r => r.DocumentId).Where(id => long.TryParse(id, System.Globalization.NumberStyles.None, System.Globalization.CultureInfo.InvariantCulture, out long nParsedId)).Join(",");
			}

			var listVerses = new List<Excerpt>();
			if (strResourceIds.Length > 0)
			{
				using (var cn = this.CreateConnector())
				using (var cx = cn.OpenConnection())
				{
					ReadOnlyCollection<string> collResourceIds;
					// This first pass collects only the distinct resource ids of the hits, so the
					// catalog can be asked which of them are available.
					using (var reader = cn.ExecuteReader(StringUtility.FormatInvariant("select distinct ResourceId from Excerpt where Id in ({0})", strResourceIds)))
					{
						collResourceIds = reader.ReadToEnd(workState, r => r.GetValue<string>(0));
					}

					var listResources = catalog.GetResourceInfos(collResourceIds,
						new ResourceFieldSet(ResourceField.ResourceId,
						ResourceField.IsAvailable));

					var setResources = listResources.Where(i => i.IsAvailable).Select(i => i.ResourceId).ToSet();

					// This second pass rereads the same rows in full. It has no order by, so the
					// relevance order from the search is not carried over.
					using (var reader = cn.ExecuteReader(StringUtility.FormatInvariant(
@"
						select Id, Title, ResourceId, Content, Citation, StartPosition, EndPosition
						from Excerpt
						where Id in ({0})", strResourceIds)))
					{
						while (reader.Read())
						{
							var excerpt = TryCreateExcerpt(resourceManager, reader);
							// Excerpts whose resource is unavailable in the catalog are skipped,
							// as are rows TryCreateExcerpt rejects.
							if (excerpt != null && setResources.Contains(excerpt.ResourceId))
							{
								listVerses.Add(excerpt);
							}
						}
					}
				}
			}

			return listVerses.AsReadOnly();
		}


		private static ResourceMilestoneRange LoadExcerptMilestones(Resource resource, string strStartPosition, string strEndPosition)
		{
			if (resource == null)
				return null;

			ResourceMilestoneRange range = null;
			// A null or empty position string is not loaded. A missing start leaves the range
			// null.
			var start = StringUtility.IsNullOrEmpty(strStartPosition) ? null : ResourceUtility.TryLoadPosition(resource, strStartPosition);
			var end = StringUtility.IsNullOrEmpty(strEndPosition) ? null : ResourceUtility.TryLoadPosition(resource, strEndPosition);

			ResourceMilestoneIndex assignedIndex = null;
            // The last index named "page" wins. Chapter-kind indexes are scanned only when no page
            // index exists, and again the last match is used.
            foreach (ResourceMilestoneIndex index in resource.MilestoneIndexes)
            {
                if (index.DataTypeName == "page")
                    assignedIndex = index;
            }

			if(assignedIndex == null)
			{
				foreach (ResourceMilestoneIndex index in resource.MilestoneIndexes)
				{
					if (index.MilestoneKind == ResourceMilestoneKind.Chapter)
						assignedIndex = index;
				}
			}

			if (assignedIndex != null && start != null)
			{
				var startMilestone = assignedIndex.GetMilestoneAtPosition(start, ResourceMilestoneFallback.EarlierNotLater);

				if (end != null)
				{
					var endMilestone = assignedIndex.GetMilestoneAtPosition(end, ResourceMilestoneFallback.EarlierNotLater);
					// Both ends snap to milestones with the same fallback. With no end, the range
					// is built from the start milestone alone.
					range = assignedIndex.CreateMilestoneRange(startMilestone, endMilestone);
				}
				else
					range = assignedIndex.CreateMilestoneRange(startMilestone);
			}

			return range;
		}

		private Excerpt TryCreateExcerpt(ResourceManager resourceManager, IDataRecord record)
		{
			// The values are read positionally, so every select passed here must list Id, Title,
			// ResourceId, Content, Citation, StartPosition, EndPosition in this order.
			record.GetValues(out long nId, out string strTitle, out string strResourceId, out string strContent, out string strCitation, out string strStartPosition, out string strEndPosition);
			return TryCreateExcerpt(this, resourceManager, nId, strTitle, strResourceId, strContent, strCitation, strStartPosition, strEndPosition);
		}

		private static Excerpt TryCreateExcerpt(ExcerptResourceCore core, ResourceManager resourceManager, long nId, string strTitle, string strResourceId, string strContent, string strCitation, string strStartPosition, string strEndPosition)
		{
			string strStartMilestone = null;
			string strEndMilestone = null;

			// If the resource cannot be opened or yields no milestone range, strStartMilestone
			// stays null and null is returned. Callers filter these out.
			var resource = resourceManager.OpenResource(strResourceId);
			if (resource != null)
			{
				var aligned = LoadExcerptMilestones(resource, strStartPosition, strEndPosition);

				if (aligned != null)
				{
					// The saved milestone strings come from the aligned range, while the raw
					// positions are also passed on unchanged.
					strStartMilestone = aligned.First.SaveToString();
					strEndMilestone = aligned.Last.SaveToString();
				}
			}

			if (strStartMilestone != null)
				return new Excerpt(core, nId, strTitle, strResourceId, strContent, strCitation, strStartPosition, strEndPosition, strStartMilestone, strEndMilestone);
			return null;
		}

		internal ReadOnlyCollection<DataTypeReference> GetReferences(Excerpt excerpt)
		{
			using var cn = CreateConnector();
			using var cx = cn.OpenConnection();

			// Each reference is stored as bytes and decoded by the data type named in the same
			// row.
			using var reader = cn.ExecuteReader("select ReferenceDataType, Reference from ExcerptReference where ExcerptId = @ExcerptId", "ExcerptId", excerpt.Id);
			return reader.ReadToEnd((r) =>
			{
				var strDataTypeName = r.GetValue<string>(0);
				var bytes = r.GetValue<byte[]>(1);
				return DataTypeManager.Instance.DataTypes[strDataTypeName].LoadReference(bytes);
			});
		}

		internal ExcerptResourceCore(EncryptedVolume volume)
			: base(volume)
		{
			// Sets the database file name and the search index name for the base class.
			this.SetDatabaseName("excerpts.db");
			this.SetIndexName("index");
		}

		/// <summary>
		/// Only Bible references are supported, so other reference types convert to nothing and
		/// produce no clauses.
		/// </summary>
		private static readonly ReadOnlyCollection<DataType> s_listSupportedDataTypes = ListUtility.CreateReadOnlyCollection<DataType>
		(
			CommonDataTypes.Bible
		);
	}
}
