using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Text;
using JetBrains.Annotations;
using Sytato.DataTypes;
using Sytato.Globalization;
using Sytato.Utility;
using Sytato.Utility.SQLite;

namespace Sytato.SearchEngine {

	internal sealed class OperatorProximitySearchResultReader : OperatorProximitySearchResultReaderBase {
		private readonly ProximityDirection m_direction;
		private readonly ReadOnlyCollection<ProximityDistance?> m_distances;
		private static readonly ProximityDistance s_defaultDistance = new ProximityDistance(ProximityUnit.Character, 1, 2147483647);

		public OperatorProximitySearchResultReader(ProximityDirection direction, IEnumerable<ProximityDistance?> distances, IEnumerable<SearchResultReader> seqReaders) : base(seqReaders)
		{
			m_direction = direction;
			m_distances = distances.ToList().AsReadOnly();
		}
		
		protected override bool CanReturnHits(int[] anHitIndex, IList<SearchResultHit>[] alistHit) {
			SearchResultHit previousHit = alistHit[0][anHitIndex[0]];
			bool isMatch = true;
			for (int i = 1; (isMatch && (i < anHitIndex.Length)); i++) {
				SearchResultHit currentHit = alistHit[i][anHitIndex[i]];
				ProximityDistance proximityDistance = this.m_distances[i - 1] ?? OperatorProximitySearchResultReader.s_defaultDistance;
				int previousOffset = (proximityDistance.Unit == ProximityUnit.Word) ? previousHit.WordOffset : previousHit.Offset;
				int previousLength = (proximityDistance.Unit == ProximityUnit.Word) ? previousHit.WordLength : previousHit.Length;
				int currentOffset = (proximityDistance.Unit == ProximityUnit.Word) ? currentHit.WordOffset : currentHit.Offset;
				int currentLength = (proximityDistance.Unit == ProximityUnit.Word) ? currentHit.WordLength : currentHit.Length;
				int leadingLength = (previousOffset < currentOffset) ? previousLength : currentLength;
				int distance = currentOffset - previousOffset;
				if (distance > 0) {
					distance = Math.Max(0, ((distance - leadingLength) + 1));
				}
				else if (distance < 0) {
					distance = Math.Min(0, ((distance + leadingLength) - 1));
				}
				// The hits of one result lie in the same article (the media search counts in articles).
				if (proximityDistance.Unit == ProximityUnit.Articles)
					distance = 0;
				isMatch = false;
				if ((this.m_direction & ProximityDirection.Before) == ProximityDirection.Before) {
					isMatch = (proximityDistance.Minimum <= distance) && (distance <= proximityDistance.Maximum);
				}
				if (((this.m_direction & ProximityDirection.After) == ProximityDirection.After) && !isMatch) {
					isMatch = (proximityDistance.Minimum <= (0 - distance)) && ((0 - distance) <= proximityDistance.Maximum);
				}
				previousHit = currentHit;
			}
			return isMatch;
		}
	}
	
	internal sealed class OperatorWithinHitsSearchResultReader : OperatorAndSearchResultReaderBase {
		private List<SearchResultHit> m_returnHits;
		
		public OperatorWithinHitsSearchResultReader(IEnumerable<SearchResultReader> readers) : base(readers) {}
		
		protected override bool OnCanReturnCurrentResult() {
			ReadOnlyCollection<SearchResultHit> hits = base.ChildReaders[0].GetHits();
			IList<SearchResultHit>[] containerHitLists = new IList<SearchResultHit>[base.ChildReaders.Count - 1];
			for (int i = 1; i < base.ChildReaders.Count; i++) {
				containerHitLists[i - 1] = base.ChildReaders[i].GetHits();
			}
			this.m_returnHits = new List<SearchResultHit>(hits.Count);
			foreach (SearchResultHit hit in hits) {
				bool isContainedInAll = true;
				foreach (IList<SearchResultHit> containerHits in containerHitLists) {
					bool isContained = false;
					foreach (SearchResultHit containerHit in containerHits) {
						if (containerHit.Offset > (hit.Offset + hit.Length)) {
							break;
						}
						if ((containerHit.Offset <= hit.Offset) && ((containerHit.Offset + containerHit.Length) >= (hit.Offset + hit.Length))) {
							isContained = true;
							break;
						}
					}
					if (!isContained) {
						isContainedInAll = false;
						break;
					}
				}
				if (isContainedInAll) {
					this.m_returnHits.Add(hit);
				}
			}
			return (this.m_returnHits.Count > 0);
		}
		
		protected override ReadOnlyCollection<SearchResultHit> OnGetHits() {
			return this.m_returnHits.ToReadOnlyCollection<SearchResultHit>();
		}
	}
	
	internal sealed class OperatorWithinResultsSearchResultReader : OperatorAndSearchResultReaderBase {
		public OperatorWithinResultsSearchResultReader(IEnumerable<SearchResultReader> readers) : base(readers) {}

		protected override bool OnCanReturnCurrentResult() {
			return true;
		}
		
		protected override ReadOnlyCollection<SearchResultHit> OnGetHits() {
			return base.ChildReaders[0].GetHits();
		}
	}
}
namespace Sytato.SearchEngine.Parser {
	
	internal sealed class AndNotBooleanQueryExpression : BooleanQueryExpression {
		public AndNotBooleanQueryExpression(QueryExpression exprLeft,
			QueryExpression exprRight, bool hasImpliedEnd)
		: base(exprLeft, exprRight, hasImpliedEnd, true) {
			this.AddExpression<AndNotBooleanQueryExpression>(exprLeft);
			this.AddExpression(exprRight);
		}
		
		public override QueryNode ConvertToQueryNode(
			QueryParserSettings settings) {
			return CreateQueryNodeFromExpressions(n => new AndNotQueryNode(n),
				settings);
		}
	}

	internal sealed class DataTypeCurrentCultureFormatInfo : ISearchDataTypeFormatInfo {
		private readonly DataTypeFormatInfo m_formatInfo;
		
		/// <param name="dataType">The data type. Must not be <c>null</c>.
		/// </param>
		public DataTypeCurrentCultureFormatInfo(DataType dataType) {
			this.m_formatInfo = dataType.CurrentCultureFormatInfo;
		}

		public DataType DataType {
			get {
				return this.m_formatInfo.DataType;
			}
		}

		public IReadOnlyCollection<string> Aliases {
			get {
				return ListUtility.CreateReadOnlyCollection(this.m_formatInfo.PrimaryAlias);
			}
		}
		
		public DataTypeReference ParseReference(string text, out int score) {
			return this.m_formatInfo.ParseReference(text, out score);
		}
		
		public string RenderReference(DataTypeReference reference,
			DataTypeRenderStyle style) {
			return this.m_formatInfo.RenderReference(reference, style);
		}

		// The current ISearchDataTypeFormatInfo members; this class keeps the current culture's format info, so the
		// culture passed in is not consulted.
		public IReadOnlyList<string> GetAliases(Culture culture) {
			return this.Aliases.ToList();
		}

		public bool CanHandleReference(DataTypeReference reference) {
			return reference.DataType == this.DataType;
		}

		public DataTypeReference ParseReference(string text, Culture culture, out int score) {
			return this.ParseReference(text, out score);
		}

		public string RenderReference(DataTypeReference reference, Culture culture, DataTypeRenderStyle style) {
			return this.RenderReference(reference, style);
		}
	}
}
namespace Sytato.SearchEngine {
	/// <summary>
	/// Provides the context for computing completions for query strings that
	/// contain partial data type references. For example, completions for the
	/// query string "xref:jh|" are sought in the context of this class.
	/// </summary>
	/// <seealso cref="SearchEngine.GetCompletions"/>
	/// <seealso cref="PartialDataTypeReferenceCompleter"/>
	public class PartialDataTypeReferenceCompleterContext : CompleterContext {
		private readonly string m_dataTypeAlias;
		private readonly DataType m_dataType;
		private readonly DataTypeReferenceMatch? m_match;

		/// <summary>
		/// Initializes a new instance of the
		/// <see cref="PartialDataTypeReferenceCompleterContext"/> class.
		/// </summary>
		/// <param name="completionText">
		/// The completions text. Can be <c>null</c>.
		/// </param>
		/// <param name="queryContext">Text preceding the cursor position
		/// indicating that completion is needed, not including
		/// <paramref name="completionText"/>.
		/// </param>
		public PartialDataTypeReferenceCompleterContext(
			[CanBeNull] string dataTypeAlias,
			[CanBeNull] DataType dataType,
			DataTypeReferenceMatch? match,
			[CanBeNull] string completionText,
			StringSegment queryContext
			) : base(completionText, queryContext) {
			this.m_dataTypeAlias = dataTypeAlias;
			this.m_dataType = dataType;
			this.m_match = match;
		}

		/// <summary>
		/// Gets the alias specified in the partial data type reference whose
		/// completions text has been requested. May be <c>null</c> if no
		/// alias has been specified.
		/// </summary>
		/// <value>The <c>dataTypeAlias</c> parameter passed in the
		/// constructor.</value>
		/// <overloads>
		/// Gets the alias specified in the partial data type reference whose
		/// completions text has been requested. May be <c>null</c> if no
		/// alias has been specified.
		/// </overloads>
		[CanBeNull]
		public string DataTypeAlias {
			get {
				return this.m_dataTypeAlias;
			}
		}
		
		/// <summary>
		/// Gets a value indicating what caused parsing of the partial data
		/// type reference to stop. May be <c>null</c>.
		/// </summary>
		/// <value>The <c>match</c> parameter passed in the constructor.</value>
		public DataTypeReferenceMatch? Match {
			get {
				return this.m_match;
			}
		}

		/// <summary>
		/// Gets the data type associated with the alias specified in the
		/// partial data type reference whose completions text has been
		/// requested. May be <c>null</c>.
		/// </summary>
		/// <value>The <c>dataType</c> parameter passed in the constructor.
		/// </value>
		/// <overloads>
		/// Gets the data type associated with the alias specified in the
		/// partial data type reference whose completions text has been
		/// requested. May be <c>null</c>.
		/// </overloads>
		[CanBeNull]
		public DataType DataType {
			get {
				return this.m_dataType;
			}
		}
	}
}
namespace Sytato.SearchEngine {
	
	internal sealed class PhraseSearchResultReader : OperatorAndSearchResultReaderBase {
		private readonly int[] m_maximumLength;
		private readonly int[] m_orderedChildIndexes;
		private List<SearchResultHit> m_listPhraseHits;

		public PhraseSearchResultReader(IEnumerable<SearchResultReader> collReaders) : base(collReaders) {
			this.m_maximumLength = new int[base.ChildReaders.Count];
			for (int i = 0; i < this.m_maximumLength.Length; i++) {
				this.m_maximumLength[i] = 6;
			}
			this.m_orderedChildIndexes = (from x in base.ChildReaders.Select((SearchResultReader r, int n) => new { Index = n, SectionCount = r.GetDefaultDocumentSectionCount() }) orderby x.SectionCount select x.Index).ToArray<int>();
		}
		
		public override SearchResultHitReader GetHitReader() {
			return new StandardSearchResultHitReader(this.m_listPhraseHits);
		}
		
		public override int GetDefaultDocumentSectionCount() {
			return base.ChildReaders.Min<SearchResultReader>(r => r.GetDefaultDocumentSectionCount());
		}

		protected override ReadOnlyCollection<SearchResultHit> OnGetHits() {
			return this.m_listPhraseHits.AsReadOnly();
		}

		protected override bool OnCanReturnCurrentResult() {
			IList<SearchResultHit>[] hitClusters = this.FindHitClusters();
			this.m_listPhraseHits = new List<SearchResultHit>();
			int[] startIndexes = new int[base.ChildReaders.Count];
			while (startIndexes[0] < hitClusters[0].Count) {
				List<SearchResultHit> phraseHits = new List<SearchResultHit>();
				phraseHits.Add(hitClusters[0][startIndexes[0]]);
				for (int i = 1; i < hitClusters.Length; i++) {
					List<SearchResultHit> nextPhraseHits = new List<SearchResultHit>();
					if (phraseHits.Count == 0) {
						break;
					}
					foreach (SearchResultHit hit in phraseHits) {
						int hitIndex = startIndexes[i];
						while (hitIndex < hitClusters[i].Count) {
							WordPosition wordPositionForPhrase = ProximityUtility.GetWordPositionForPhrase(hit, hitClusters[i][hitIndex]);
							switch (wordPositionForPhrase) {
								case WordPosition.WordBeforePhrase:
									startIndexes[i]++;
									break;
								
								case WordPosition.WordInPhrase:
								case WordPosition.WordStartsPhrase:
									break;
								
								case WordPosition.WordAdjoinsPhrase: {
									int wordOffset = ((hit.WordOffset == -1) || (hitClusters[i][hitIndex].WordOffset == -1)) ? -1 : hit.WordOffset;
									int wordLength = ((hit.WordOffset == -1) || (hitClusters[i][hitIndex].WordOffset == -1)) ? -1 : ((hitClusters[i][hitIndex].WordOffset - hit.WordOffset) + hitClusters[i][hitIndex].WordLength);
									SearchResultHit item = new SearchResultHit(hit.TermId,
										hit.Offset, (hitClusters[i][hitIndex].Offset - hit.Offset) + hitClusters[i][hitIndex].Length,
										wordOffset, wordLength,
										hitClusters[i][hitIndex].SubOffset, hitClusters[i][hitIndex].SubLength,
										hitClusters[i][hitIndex].SubWordOffset, hitClusters[i][hitIndex].SubWordLength,
										hitClusters[i][hitIndex].Fields, hitClusters[i][hitIndex].Field, 1f);
									nextPhraseHits.Add(item);
									break;
								}
								
								case WordPosition.SubWordAfterPhrase:
									hitIndex++;
									continue;
								
								case WordPosition.WordAfterPhrase:
									hitIndex = hitClusters[i].Count;
									continue;
								
								default:
									Verify.IsTrue(false);
									break;
							}
							hitIndex++;
						}
					}
					phraseHits = nextPhraseHits;
				}
				this.m_listPhraseHits.AddRange(phraseHits);
				startIndexes[0]++;
			}
			return (this.m_listPhraseHits.Count > 0);
		}
		
		private List<SearchResultHit>[] FindHitClusters() {
			List<SearchResultHit>[] clusterHits = new List<SearchResultHit>[ChildReaders.Count];
			for (int i = 0; i < clusterHits.Length; i++)
				clusterHits[i] = new List<SearchResultHit>();

			SearchResultHitReader[] hitReaders = new SearchResultHitReader[ChildReaders.Count];
			for (int i = 0; i < hitReaders.Length; ++i)
				hitReaders[i] = ChildReaders[i].GetHitReader();

			for (;;) {
				// Find the largest current offset among the child readers.
				int nFirstChildOffset = -1;
				SearchResultHit searchResultHit = null;
				foreach (int i in m_orderedChildIndexes) {
					searchResultHit = hitReaders[i].Current;
					if (searchResultHit == null)
						break;
					if (searchResultHit.Offset > nFirstChildOffset)
						nFirstChildOffset = searchResultHit.Offset;

					if (searchResultHit.SubLength == 0 && searchResultHit.Length > m_maximumLength[i])
						m_maximumLength[i] = searchResultHit.Length;
					else if (searchResultHit.SubLength > m_maximumLength[i])
						m_maximumLength[i] = searchResultHit.SubLength;
				}

				if (searchResultHit == null)
					break;

				int nPhraseLength = m_maximumLength.Sum() + m_maximumLength.Length;
				int nTooEarly = nFirstChildOffset - nPhraseLength;
				int nUpperIndex = nFirstChildOffset + nPhraseLength;
				int nMidPoint;
				bool bOutOfLoop = true;
				do {
					nMidPoint = nUpperIndex;
					foreach (int i in m_orderedChildIndexes) {
						bOutOfLoop = true;
						searchResultHit = hitReaders[i].Current;
						if (searchResultHit != null && searchResultHit.Offset <= nUpperIndex) {
							if (searchResultHit.Offset >= nTooEarly) {
								// Remember the hit.
								clusterHits[i].Add(searchResultHit);
								bOutOfLoop = false;
								nUpperIndex = Math.Max(nUpperIndex,
									searchResultHit.Offset + nPhraseLength);
							}

							while (hitReaders[i].MoveToNextHit(nTooEarly)) {
								searchResultHit = hitReaders[i].Current;
								if (searchResultHit.Offset > nUpperIndex)
									break;

								clusterHits[i].Add(searchResultHit);
								bOutOfLoop = false;
								nUpperIndex = Math.Max(nUpperIndex,
									searchResultHit.Offset + nPhraseLength);
							}
						}
						if (bOutOfLoop)
							break;
					}
				} while (!bOutOfLoop && nUpperIndex != nMidPoint);
			}
			return clusterHits;
		}
	}
}
namespace Sytato.SearchEngine {
	/// <summary>
	/// Implements access to a postings file.
	/// </summary>
	internal sealed class PostingsFileReader {
		private readonly IndexInfo m_info;

		public PostingsFileReader(IndexInfo info) {
			this.m_info = info;
		}
		
		public BitReader OpenBitReader(long nFileOffset) {
			Stream file = this.m_info.OpenStream(IndexComponent.PostingsFile,
				IndexMode.ReadOnly);
			file.Position = nFileOffset;
			return new BitReader(file);
		}
	}
}
namespace Sytato.SearchEngine {
	
	[GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0"), CompilerGenerated, DebuggerNonUserCode]
	internal class OurResources
	{
		private static ResourceManager resourceMan;

		private static CultureInfo resourceCulture;

		internal OurResources()
		{
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		internal static ResourceManager ResourceManager
		{
			get
			{
				if (OurResources.resourceMan == null)
				{
					ResourceManager temp = new ResourceManager("Sytato.SearchEngine.OurResources", typeof(OurResources).Assembly);
					OurResources.resourceMan = temp;
				}
				return OurResources.resourceMan;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		internal static CultureInfo Culture
		{
			get
			{
				return OurResources.resourceCulture;
			}
			set
			{
				OurResources.resourceCulture = value;
			}
		}

		internal static string LabelPatternAnd
		{
			get
			{
				return OurResources.ResourceManager.GetString("LabelPatternAnd", OurResources.resourceCulture);
			}
		}

		internal static string LabelPatternFalse
		{
			get
			{
				return OurResources.ResourceManager.GetString("LabelPatternFalse", OurResources.resourceCulture);
			}
		}

		internal static string LabelPatternNot
		{
			get
			{
				return OurResources.ResourceManager.GetString("LabelPatternNot", OurResources.resourceCulture);
			}
		}

		internal static string LabelPatternTrue
		{
			get
			{
				return OurResources.ResourceManager.GetString("LabelPatternTrue", OurResources.resourceCulture);
			}
		}

		internal static string LabelPatternWhere
		{
			get
			{
				return OurResources.ResourceManager.GetString("LabelPatternWhere", OurResources.resourceCulture);
			}
		}

		internal static string QueryExpressionLemma
		{
			get
			{
				return OurResources.ResourceManager.GetString("QueryExpressionLemma", OurResources.resourceCulture);
			}
		}

		internal static string QueryExpressionRoot
		{
			get
			{
				return OurResources.ResourceManager.GetString("QueryExpressionRoot", OurResources.resourceCulture);
			}
		}

		internal static string QueryExtensionLabel
		{
			get
			{
				return OurResources.ResourceManager.GetString("QueryExtensionLabel", OurResources.resourceCulture);
			}
		}

		internal static string QueryTokenAudio
		{
			get
			{
				return OurResources.ResourceManager.GetString("QueryTokenAudio", OurResources.resourceCulture);
			}
		}

		internal static string QueryTokenImage
		{
			get
			{
				return OurResources.ResourceManager.GetString("QueryTokenImage", OurResources.resourceCulture);
			}
		}

		internal static string QueryTokenOperatorAfter
		{
			get
			{
				return OurResources.ResourceManager.GetString("QueryTokenOperatorAfter", OurResources.resourceCulture);
			}
		}

		internal static string QueryTokenOperatorAnd
		{
			get
			{
				return OurResources.ResourceManager.GetString("QueryTokenOperatorAnd", OurResources.resourceCulture);
			}
		}

		internal static string QueryTokenOperatorAndEqual
		{
			get
			{
				return OurResources.ResourceManager.GetString("QueryTokenOperatorAndEqual", OurResources.resourceCulture);
			}
		}

		internal static string QueryTokenOperatorAndEquals
		{
			get
			{
				return OurResources.ResourceManager.GetString("QueryTokenOperatorAndEquals", OurResources.resourceCulture);
			}
		}

		internal static string QueryTokenOperatorAndNot
		{
			get
			{
				return OurResources.ResourceManager.GetString("QueryTokenOperatorAndNot", OurResources.resourceCulture);
			}
		}

		internal static string QueryTokenOperatorBefore
		{
			get
			{
				return OurResources.ResourceManager.GetString("QueryTokenOperatorBefore", OurResources.resourceCulture);
			}
		}

		internal static string QueryTokenOperatorNear
		{
			get
			{
				return OurResources.ResourceManager.GetString("QueryTokenOperatorNear", OurResources.resourceCulture);
			}
		}

		internal static string QueryTokenOperatorNotEqual
		{
			get
			{
				return OurResources.ResourceManager.GetString("QueryTokenOperatorNotEqual", OurResources.resourceCulture);
			}
		}

		internal static string QueryTokenOperatorNotEquals
		{
			get
			{
				return OurResources.ResourceManager.GetString("QueryTokenOperatorNotEquals", OurResources.resourceCulture);
			}
		}

		internal static string QueryTokenOperatorOr
		{
			get
			{
				return OurResources.ResourceManager.GetString("QueryTokenOperatorOr", OurResources.resourceCulture);
			}
		}

		internal static string QueryTokenOperatorWithin
		{
			get
			{
				return OurResources.ResourceManager.GetString("QueryTokenOperatorWithin", OurResources.resourceCulture);
			}
		}

		internal static string QueryTokenOperatorWithinHits
		{
			get
			{
				return OurResources.ResourceManager.GetString("QueryTokenOperatorWithinHits", OurResources.resourceCulture);
			}
		}

		internal static string QueryTokenOperatorWithinResults
		{
			get
			{
				return OurResources.ResourceManager.GetString("QueryTokenOperatorWithinResults", OurResources.resourceCulture);
			}
		}

		internal static string QueryTokenProximityUnitCharacters
		{
			get
			{
				return OurResources.ResourceManager.GetString("QueryTokenProximityUnitCharacters", OurResources.resourceCulture);
			}
		}

		internal static string QueryTokenProximityUnitWords
		{
			get
			{
				return OurResources.ResourceManager.GetString("QueryTokenProximityUnitWords", OurResources.resourceCulture);
			}
		}

		internal static string QueryTokenVideo
		{
			get
			{
				return OurResources.ResourceManager.GetString("QueryTokenVideo", OurResources.resourceCulture);
			}
		}

		internal static string TermMatch
		{
			get
			{
				return OurResources.ResourceManager.GetString("TermMatch", OurResources.resourceCulture);
			}
		}

		internal static string TermMatchAll
		{
			get
			{
				return OurResources.ResourceManager.GetString("TermMatchAll", OurResources.resourceCulture);
			}
		}

		internal static string TermMatchCase
		{
			get
			{
				return OurResources.ResourceManager.GetString("TermMatchCase", OurResources.resourceCulture);
			}
		}

		internal static string TermMatchExact
		{
			get
			{
				return OurResources.ResourceManager.GetString("TermMatchExact", OurResources.resourceCulture);
			}
		}

		internal static string TermMatchGreekAccents
		{
			get
			{
				return OurResources.ResourceManager.GetString("TermMatchGreekAccents", OurResources.resourceCulture);
			}
		}

		internal static string TermMatchGreekBreathing
		{
			get
			{
				return OurResources.ResourceManager.GetString("TermMatchGreekBreathing", OurResources.resourceCulture);
			}
		}

		internal static string TermMatchGreekDieresis
		{
			get
			{
				return OurResources.ResourceManager.GetString("TermMatchGreekDieresis", OurResources.resourceCulture);
			}
		}

		internal static string TermMatchGreekIotaSubscript
		{
			get
			{
				return OurResources.ResourceManager.GetString("TermMatchGreekIotaSubscript", OurResources.resourceCulture);
			}
		}

		internal static string TermMatchGreekPolytonic
		{
			get
			{
				return OurResources.ResourceManager.GetString("TermMatchGreekPolytonic", OurResources.resourceCulture);
			}
		}

		internal static string TermMatchGreekTechnicalMarks
		{
			get
			{
				return OurResources.ResourceManager.GetString("TermMatchGreekTechnicalMarks", OurResources.resourceCulture);
			}
		}

		internal static string TermMatchGreekUnaccented
		{
			get
			{
				return OurResources.ResourceManager.GetString("TermMatchGreekUnaccented", OurResources.resourceCulture);
			}
		}

		internal static string TermMatchHebrewAccents
		{
			get
			{
				return OurResources.ResourceManager.GetString("TermMatchHebrewAccents", OurResources.resourceCulture);
			}
		}

		internal static string TermMatchHebrewCantillated
		{
			get
			{
				return OurResources.ResourceManager.GetString("TermMatchHebrewCantillated", OurResources.resourceCulture);
			}
		}

		internal static string TermMatchHebrewCritical
		{
			get
			{
				return OurResources.ResourceManager.GetString("TermMatchHebrewCritical", OurResources.resourceCulture);
			}
		}

		internal static string TermMatchHebrewDagesh
		{
			get
			{
				return OurResources.ResourceManager.GetString("TermMatchHebrewDagesh", OurResources.resourceCulture);
			}
		}

		internal static string TermMatchHebrewHolemHaser
		{
			get
			{
				return OurResources.ResourceManager.GetString("TermMatchHebrewHolemHaser", OurResources.resourceCulture);
			}
		}

		internal static string TermMatchHebrewMassora
		{
			get
			{
				return OurResources.ResourceManager.GetString("TermMatchHebrewMassora", OurResources.resourceCulture);
			}
		}

		internal static string TermMatchHebrewPointed
		{
			get
			{
				return OurResources.ResourceManager.GetString("TermMatchHebrewPointed", OurResources.resourceCulture);
			}
		}

		internal static string TermMatchHebrewRafe
		{
			get
			{
				return OurResources.ResourceManager.GetString("TermMatchHebrewRafe", OurResources.resourceCulture);
			}
		}

		internal static string TermMatchHebrewVowels
		{
			get
			{
				return OurResources.ResourceManager.GetString("TermMatchHebrewVowels", OurResources.resourceCulture);
			}
		}

		internal static string TermMatchMarks
		{
			get
			{
				return OurResources.ResourceManager.GetString("TermMatchMarks", OurResources.resourceCulture);
			}
		}

		internal static string TermMatchNoMarks
		{
			get
			{
				return OurResources.ResourceManager.GetString("TermMatchNoMarks", OurResources.resourceCulture);
			}
		}

		internal static string TermMatchSyriacAbbrev
		{
			get
			{
				return OurResources.ResourceManager.GetString("TermMatchSyriacAbbrev", OurResources.resourceCulture);
			}
		}

		internal static string TermMatchSyriacAccents
		{
			get
			{
				return OurResources.ResourceManager.GetString("TermMatchSyriacAccents", OurResources.resourceCulture);
			}
		}

		internal static string TermMatchSyriacBarrekh
		{
			get
			{
				return OurResources.ResourceManager.GetString("TermMatchSyriacBarrekh", OurResources.resourceCulture);
			}
		}

		internal static string TermMatchSyriacBegadkephat
		{
			get
			{
				return OurResources.ResourceManager.GetString("TermMatchSyriacBegadkephat", OurResources.resourceCulture);
			}
		}

		internal static string TermMatchSyriacDialect
		{
			get
			{
				return OurResources.ResourceManager.GetString("TermMatchSyriacDialect", OurResources.resourceCulture);
			}
		}

		internal static string TermMatchSyriacGrammar
		{
			get
			{
				return OurResources.ResourceManager.GetString("TermMatchSyriacGrammar", OurResources.resourceCulture);
			}
		}

		internal static string TermMatchSyriacMusic
		{
			get
			{
				return OurResources.ResourceManager.GetString("TermMatchSyriacMusic", OurResources.resourceCulture);
			}
		}

		internal static string TermMatchSyriacSilent
		{
			get
			{
				return OurResources.ResourceManager.GetString("TermMatchSyriacSilent", OurResources.resourceCulture);
			}
		}

		internal static string TermMatchSyriacVowels
		{
			get
			{
				return OurResources.ResourceManager.GetString("TermMatchSyriacVowels", OurResources.resourceCulture);
			}
		}
	}
}
