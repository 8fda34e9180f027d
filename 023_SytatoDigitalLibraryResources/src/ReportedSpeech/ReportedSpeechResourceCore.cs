/*
 * Answers reported-speech queries against reportedspeech.db in the encrypted volume. Both lookups
 * first collect a set of matching SpeechId values, one by word number and one by overlap with a
 * Bible reference range. They then pass the ids to GetSpeeches on the same open connection.
 * GetSpeeches loads each speech's reference and speaker in batches, then fetches the word numbers
 * and groups them into one ReportedSpeechInfo per speech.
 */
#region Using Directives

using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using Sytato.DataTypes;
using Sytato.DataTypes.Bible;
using Sytato.DataTypes.Specific;
using Sytato.DigitalLibrary.Resources.Core;
using Sytato.Utility;
using Sytato.Utility.Data;
using Sytato.Utility.Threading;

#endregion

namespace Sytato.DigitalLibrary.Resources.ReportedSpeech
{
	public struct SpeechData
	{
		public readonly long SpeechId;
		public readonly BibleReference Reference;
		public readonly BibleKnowledgebaseReference Speaker;
		
		public SpeechData(long speechId, BibleReference reference, BibleKnowledgebaseReference speaker)
		{
			SpeechId = speechId;
			Reference = reference;
			Speaker = speaker;
		}
	}


	internal sealed class ReportedSpeechResourceCore : EncryptedVolumeResourceCore
	{
		protected override Resource CreateShim()
		{
			return new ReportedSpeechResource(this);
		}

		internal ReadOnlyCollection<ReportedSpeechInfo> GetReportedSpeechByWordNumbers(IEnumerable<DataTypeReference> wordNumbers, IWorkState state)
		{
			// Builds a comma-separated list of SQL string literals, doubling any embedded single
			// quote so each saved word number stays inside its quotes; two references give
			// 'a','b'.
			var parameters = StringUtility.Join(wordNumbers.Select(x => "'" + x.SaveToString().Replace("'", "''") + "'"), ",");

			using (var conn = CreateConnector())
			using (conn.OpenConnection())
			{
				// Matches speeches whose word number is in the list; ToSet drops repeated ids when
				// several listed word numbers belong to one speech.
				var speechIds = conn.ExecuteReader(StringUtility.FormatInvariant(@"
					select SpeechId from Speech s
						inner join WordNumbers wn on wn.WordNumberId = s.WordNumberId
					where wn.WordNumber in ({0})", parameters))
					.DisposeAfter(reader => reader.ReadToEnd(state, x => x.GetValue<long>(0)))
					.ToSet();

				return GetSpeeches(conn, state, speechIds);
			}
		}

		internal ReadOnlyCollection<ReportedSpeechInfo> GetReportedSpeechByBibleReference(BibleReference reference, IWorkState state)
		{
			using (var conn = CreateConnector())
			using (conn.OpenConnection())
			{
				// Half-open range overlap test: with query keys 10 and 20, a stored range 15–25
				// matches, while 20–30 does not because its start is not below 20.
				var speechIds = conn.ExecuteReader(@"
					select SpeechId from Speech s
						inner join BibleReferences br on br.ReferenceId = s.ReferenceId
					where
						br.StartSortKey < @PastEndSortKey and
						br.PastEndSortKey > @StartSortKey",
						"StartSortKey", reference.GetStartSortKey(),
						"PastEndSortKey", reference.GetPastEndSortKey())
					.DisposeAfter(reader => reader.ReadToEnd(state, x => x.GetValue<long>(0)))
					.ToSet();

				return GetSpeeches(conn, state, speechIds);
			}
		}

		internal ReportedSpeechResourceCore(EncryptedVolume volume)
			: base(volume)
		{
			SetDatabaseName("reportedspeech.db");
		}

		private static ReadOnlyCollection<ReportedSpeechInfo> GetSpeeches(IConnector conn, IWorkState state, IEnumerable<long> speechIds)
		{
			var allSpeechData = new Dictionary<long, SpeechData>();

		    // Ids are sent in chunks of 250 to keep each IN list bounded, so 600 ids run as 250,
		    // 250 and 100.
		    foreach (var batch in speechIds.EnumerateBatches(250))
			{
				var speechData = conn.ExecuteReader(StringUtility.FormatInvariant(@"
					select SpeechId, br.Reference, sk.BkId from Speech s
						inner join Speakers sk on sk.SpeakerId = s.SpeakerId
						inner join BibleReferences br on br.ReferenceId = s.ReferenceId
					where SpeechId in ({0})
					group by SpeechId",
					string.Join(",", batch)))
					.DisposeAfter(reader => reader.ReadToEnd(state, r =>
						new
						{
							SpeechId = r.GetValue<long>(0),
							Reference = r.GetValue<string>(1),
							Speaker = r.GetValue<string>(2)
						}))
						.Select(x => new KeyValuePair<long, SpeechData>(x.SpeechId, new SpeechData(
							x.SpeechId,
							CommonDataTypes.Bible.LoadReference(x.Reference),
							CommonDataTypes.BibleKnowledgebase.LoadReference(x.Speaker))))
					.ToDictionary();

				// With RightPreference, a later batch's entry wins if two batches share a key;
				// both callers pass sets, so the batches hold no shared ids.
				allSpeechData.MergeWith(speechData, MergeWithStrategy.RightPreference);
		    }

			// Word numbers are read in one query over every loaded id, not in batches.
			var r2 = conn.ExecuteReader(StringUtility.FormatInvariant(@"
				select s.SpeechId, wn.WordNumber from Speech s
					inner join WordNumbers wn on wn.WordNumberId = s.WordNumberId
				where s.SpeechId in ({0})",
				string.Join(",", allSpeechData.Keys)))
				.DisposeAfter(reader => reader.ReadToEnd(r => new { Speech = r.GetValue<long>(0), WordNumber = r.GetValue<string>(1) }));

			// Builds one ReportedSpeechInfo per speech that has word-number rows, taking its
			// reference and speaker from allSpeechData, which the batched query filled.
			return r2.GroupBy(x => x.Speech).Select(x => new ReportedSpeechInfo(allSpeechData[x.Key].Speaker, allSpeechData[x.Key].Reference, x.Select(y => (WordNumberReference) CommonDataTypes.WordNumber.LoadReference(y.WordNumber)).ToReadOnlyCollection())).ToReadOnlyCollection();
		}
	}
}
