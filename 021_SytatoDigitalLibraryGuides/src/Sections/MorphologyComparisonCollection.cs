/*
 * Builds morphology comparisons for rich-text words and looks them up by word number or by tag.
 * Create first maps each tagged word that has morphology to its part-of-speech and named field
 * references, and returns only that map when word numbers are not in use. Otherwise it groups
 * morphologies by word number, then adds distinct readings from other resources whose morph name
 * differs. For each word number it merges similar parts of speech and fields, counting how many
 * readings share each one. It then splits them into those shared by every reading and the rest.
 * GetComparison prefers the word-number map over the tag map.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Sytato.DataTypes;
using Sytato.DataTypes.Morph;
using Sytato.DigitalLibrary.Resources.RichText;
using Sytato.Utility;
using Sytato.Utility.Threading;

namespace Sytato.DigitalLibrary.Guides.Sections
{
	public class MorphologyComparisonCollection
	{
		private readonly Dictionary<string, MorphologyComparison> m_dictTagToMorphFields;
		/// <summary>
		/// Filled only when Create runs with word numbers; otherwise stays empty, so lookups fall
		/// through to the tag map.
		/// </summary>
		private readonly Dictionary<StringReference, MorphologyComparison> m_dictWordNumberToMorphFields;

		private MorphologyComparisonCollection(Dictionary<string, MorphologyComparison> dictTagToMorphFields)
			: this(dictTagToMorphFields, new Dictionary<StringReference, MorphologyComparison>())
		{
		}

		private MorphologyComparisonCollection(Dictionary<string, MorphologyComparison> dictTagToMorphFields, Dictionary<StringReference, MorphologyComparison> dictWordNumberToMorphFields)
		{
			m_dictTagToMorphFields = dictTagToMorphFields;
			m_dictWordNumberToMorphFields = dictWordNumberToMorphFields;
		}

		public static MorphologyComparisonCollection Create(IWorkState state, ResourceInfo infoCurrent, IEnumerable<ResourceInfo> seqResourceInfos, IEnumerable<RichTextContentUnitOld> seqRichTextContentUnits, bool bHasWordNumbers, DataTypeReference reference, ResourceManager resourceManager, RichTextContentExtractor extractor)
		{
			// ToDictionary throws if two content items carry the same Tag.
			var dictTagToMorphFields = seqRichTextContentUnits.SelectMany(unit => unit.ContentData)
				.Where(data => data.Morphology != null).Select(data => new
				{
					Tag = data.Tag,
					MorphFields = new MorphologyComparison(GetMorphFieldReferences(data.Morphology).ToList().AsReadOnly())
				}).ToDictionary(item => item.Tag, item => item.MorphFields);

			if (!bHasWordNumbers)
				return new MorphologyComparisonCollection(dictTagToMorphFields);

			var seqResourceMorphNames = new HashSet<string>();

			// May be null when the resource has no matching trait; null names are skipped in the
			// loop below in any case.
			var strCurrentMorphName = FindMorphName(infoCurrent);

			seqResourceMorphNames.Add(strCurrentMorphName);

			// DistinctBy keeps the first item for each word number, so each list starts with
			// exactly one morphology from the current content.
			var dictWordNumberToMorphReferences = seqRichTextContentUnits.SelectMany(unit => unit.ContentData)
				.Where(data => (data.WordNumber != null) && (data.Morphology != null)).DistinctBy(data => data.WordNumber).ToDictionary(data => data.WordNumber, data => new List<MorphReference>() { data.Morphology });

			foreach (var info in seqResourceInfos)
			{
				var strMorphName = FindMorphName(info);

				// Each morph name contributes only once, from the first resource that carries it,
				// and the current resource's scheme is never re-read.
				if ((strMorphName == null) || seqResourceMorphNames.Contains(strMorphName))
					continue;

				seqResourceMorphNames.Add(strMorphName);

				foreach (var wordData in extractor.ExtractUnitsOld(AsyncWorkItem.Current, info.ResourceId, reference).SelectMany(unit => unit.ContentData))
				{
					if (wordData.WordNumber == null || wordData.Morphology == null)
						continue;

					var seqReferenceMorphReferences = dictWordNumberToMorphReferences.GetValueOrDefault(wordData.WordNumber);

					// Word numbers absent from the current content are ignored, and a reading
					// similar to one already in the list is not added again.
					if (seqReferenceMorphReferences == null || seqReferenceMorphReferences.Any(dtr => IsSimilar(dtr, wordData.Morphology)))
						continue;

					seqReferenceMorphReferences.Add(wordData.Morphology);
				}
			}
			var dictWordNumberToMorphFields = new Dictionary<StringReference, MorphologyComparison>();

			foreach (var dictPair in dictWordNumberToMorphReferences)
			{
				// Number of distinct readings for this word; an entry whose merged count equals it
				// is common to all readings.
				var nMorphCount = dictPair.Value.Count;

				var seqPartOfSpeechOrFields = new List<MorphPartOfSpeechOrField>();


				foreach (var dtrMorph in dictPair.Value)
				{
					var pos = new MorphPartOfSpeechOrField(dtrMorph.PartOfSpeech);

					var nPosIndex = seqPartOfSpeechOrFields.FindIndex(x => x.IsSimilarTo(pos));

					if (nPosIndex >= 0)
						seqPartOfSpeechOrFields[nPosIndex] = seqPartOfSpeechOrFields[nPosIndex].UnionWith(pos);
					else
						seqPartOfSpeechOrFields.Add(pos);

					foreach (var field in dtrMorph.FieldValues)
					{
						// Fields without a reference cannot be reported, so they are neither
						// counted nor merged.
						if (field.Reference == null)
							continue;

						var fieldOrNothing = new MorphPartOfSpeechOrField(field);

						var nFieldIndex = seqPartOfSpeechOrFields.FindIndex(x => x.IsSimilarTo(fieldOrNothing));

						if (nFieldIndex >= 0)
							seqPartOfSpeechOrFields[nFieldIndex] = seqPartOfSpeechOrFields[nFieldIndex].UnionWith(fieldOrNothing);
						else
							seqPartOfSpeechOrFields.Add(fieldOrNothing);
					}
				}

				// Parts of speech are placed ahead of fields so they come first in both output
				// lists.
				var seqFilteredInformation = new List<MorphPartOfSpeechOrField>(seqPartOfSpeechOrFields.Where(x => x.IsPartOfSpeech));
				seqFilteredInformation.AddRange(seqPartOfSpeechOrFields.Where(x => !x.IsPartOfSpeech));

				// With three readings, a part of speech similar in all three ends with Count 3 and
				// lands here, while a field present in only two has Count 2 and goes to the other
				// list.
				var seqFilteredSame = seqFilteredInformation.Where(x => (x.Count == nMorphCount)).Select(x => x.Reference).ToList().AsReadOnly();
				var seqFilteredOther = seqFilteredInformation.Where(x => !(x.Count == nMorphCount)).Select(x => x.Reference).ToList().AsReadOnly();

				// An empty list of differing entries is stored as null.
				dictWordNumberToMorphFields[dictPair.Key] = new MorphologyComparison(seqFilteredSame, seqFilteredOther.NullIfEmpty(), dictPair.Value.AsReadOnly());
			}

			return new MorphologyComparisonCollection(dictTagToMorphFields, dictWordNumberToMorphFields);
		}

		/// <summary>
		/// Two readings match when data type and part of speech are equal and their named,
		/// referenced field values are equal in the same order.
		/// </summary>
		private static bool IsSimilar(MorphReference dtrFirst, MorphReference dtrSecond)
		{
			return (dtrFirst.DataType == dtrSecond.DataType) && (dtrFirst.PartOfSpeech == dtrSecond.PartOfSpeech)
			       && dtrFirst.FieldValues.Where(value => !string.IsNullOrEmpty(value.Name) && (value.Reference != null)).SequenceEqual(dtrSecond.FieldValues.Where(value => !string.IsNullOrEmpty(value.Name) && (value.Reference != null)));
		}

		/// <summary>
		/// Takes the text between "supports-" and the first "-morph" after it; for a trait
		/// "supports-abc-morph", IndexOf gives 12 and Substring(9, 3) yields "abc". Returns null
		/// when no trait matches or the name would be empty.
		/// </summary>
		private static string FindMorphName(ResourceInfo info)
		{
			//														supports-
			const int nPrefixLength = 9;

			var seqMorphNames = info.Traits.Where(trait => (trait.StartsWith("supports-")))
				.Select(trait => new {trait, nIndex = trait.IndexOf("-morph", nPrefixLength)}).Where(c => c.nIndex >= 1)
				.Select(c => new {c.trait, strMorph = c.trait.Substring(nPrefixLength, (c.nIndex - nPrefixLength))}).Where(c => !string.IsNullOrEmpty(c.strMorph)).Select(c => c.strMorph);

			return seqMorphNames.FirstOrDefault();
		}

		/// <summary>
		/// Returns null when neither the word number nor the tag has an entry.
		/// </summary>
		public MorphologyComparison GetComparison(RichTextContentWordData data)
		{
			if (data.WordNumber != null && m_dictWordNumberToMorphFields.ContainsKey(data.WordNumber))
				return m_dictWordNumberToMorphFields[data.WordNumber];

			if (m_dictTagToMorphFields.ContainsKey(data.Tag))
				return m_dictTagToMorphFields[data.Tag];

			return null;
		}

		/// <summary>
		/// Holds either a part of speech or a field value, plus how many readings have been merged
		/// into it.
		/// </summary>
		private sealed class MorphPartOfSpeechOrField
		{
			private readonly MorphFieldValue? m_field;
			private readonly MorphPartOfSpeech m_pos;
			private int m_nCount;

			private MorphPartOfSpeechOrField()
			{
				// Each new item stands for one reading until UnionWith sums counts.
				m_nCount = 1;
			}

			public MorphPartOfSpeechOrField(MorphPartOfSpeech pos)
				: this()
			{
				if (pos == null)
					throw new ArgumentNullException("pos");

				m_pos = pos;
			}

			public MorphPartOfSpeechOrField(MorphFieldValue field)
				: this()
			{
				m_field = field;
			}

			public bool IsPartOfSpeech
			{
				get { return (m_pos != null); }
			}

			public MorphFieldReference Reference
			{
				get { return (m_pos != null) ? m_pos.Reference : m_field.Value.Reference; }
			}

			public int Count
			{
				get { return m_nCount; }
				set { m_nCount = value; }
			}

			/// <summary>
			/// Returns a new item and leaves both inputs unchanged; the part of speech wins over a
			/// field when either side has one, and the counts are added.
			/// </summary>
			public MorphPartOfSpeechOrField UnionWith(MorphPartOfSpeechOrField other)
			{
				if (!(IsSimilarTo(other)))
					throw new ArgumentException("Items must be similar.", "other");

				var pos = (m_pos ?? other.m_pos);

				var new_item = (pos != null) ? new MorphPartOfSpeechOrField(pos) : new MorphPartOfSpeechOrField(m_field.Value);

				new_item.Count = m_nCount + other.m_nCount;

				return new_item;
			}

			/// <summary>
			/// Like kinds use their own similarity checks, while a part of speech and a field match
			/// only through a shared Similarities value, with null treated as empty.
			/// </summary>
			public bool IsSimilarTo(MorphPartOfSpeechOrField other)
			{
				if ((m_pos != null) && (other.m_pos != null))
					return (m_pos.IsSimilarToPartOfSpeech(other.m_pos));

				if (m_field != null && other.m_field != null)
					return (m_field.Value.IsSimilarToField(other.m_field.Value));

				var first_sim = (m_pos != null) ? m_pos.Similarities : m_field.Value.Similarities;
				var second_sim = (other.m_pos != null) ? other.m_pos.Similarities : other.m_field.Value.Similarities;

				return (first_sim.EmptyIfNull().Intersect(second_sim.EmptyIfNull()).Any());
			}
		}

		/// <summary>
		/// Yields the part-of-speech reference first, then the reference of each named field; a
		/// null morphology yields nothing.
		/// </summary>
		private static IEnumerable<MorphFieldReference> GetMorphFieldReferences(MorphReference dtrMorph)
		{
			if (dtrMorph != null)
			{
				Debug.Assert(dtrMorph.PartOfSpeech != null);

				yield return dtrMorph.PartOfSpeech.Reference;
			}

			if (dtrMorph == null)
				yield break;

			foreach (var fieldValue in dtrMorph.FieldValues)
			{
				if (string.IsNullOrEmpty(fieldValue.Name))
					continue;

				yield return fieldValue.Reference;
			}
		}
	}
}
