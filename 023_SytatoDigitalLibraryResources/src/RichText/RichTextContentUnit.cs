/*
 * Models one unit of rich text content, such as a word, as its chain of ancestor rich text
 * elements from the outermost down to the unit's own element, plus optional overriding text. Text,
 * language, fields, links and references are all read back from that chain. Parts scans the same
 * chain for part-starting references and alternates and groups them into RichTextContentUnitPart
 * objects, caching the result. Merge joins two word units into a new unit that keeps the left
 * unit's chain and lists the right unit in a merged-unit array. References, Parts and RichTextData
 * append the merged units' values after the unit's own.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Sytato.Globalization;
using Sytato.RichText;
using Sytato.Utility;
using Sytato.RichText.Filters;
using Sytato.DataTypes.Specific;
using Sytato.DataTypes.Morph;
using Sytato.DataTypes;
using Sytato.DataTypes.RichText;

namespace Sytato.DigitalLibrary.Resources.RichText
{


    /// <summary>
    /// Immutable apart from two lazily filled caches. The last element of the ancestry is the
    /// unit's own element, either a run or an inline object.
    /// </summary>
    [ObjectiveCVisible]
    public sealed class RichTextContentUnit
    {
        /// <summary>
        /// Ancestry ordered root first, so Last() is the leaf element of the unit.
        /// </summary>
        private readonly RichTextContentUnitKind m_kind;
        private readonly ReadOnlyCollection<RichTextElement> m_listAncestry;
        /// <summary>
        /// Overrides the leaf run's text when not null; merged units always set it.
        /// </summary>
        private readonly string m_strText;
        private readonly string m_strFullText;
        /// <summary>
        /// Units merged into this one, in merge order; null when nothing was merged.
        /// </summary>
        private readonly RichTextContentUnit[] m_arrayMergedUnits;

        /// <summary>
        /// Filled on the first read of Parts.
        /// </summary>
        private ReadOnlyCollection<RichTextContentUnitPart> m_listParts;
        private ReadOnlyCollection<RichTextElement> m_listRichTextData;

        /// <summary>
        /// Applied to an alternate's rich text before its first run is taken: every RichTextSpan is
        /// dropped, then the formatting and run-merging filters run in that order.
        /// </summary>
        private static readonly RichTextFilter s_filterAlternateRichText = new RichTextFilterChain {
            Filters = {
				new RichTextRemoveElementsFilter() { RemoveElementCallback = (elem) => elem is RichTextSpan },
				new RichTextFormattingFilter(),
				new RichTextMergeRunsFilter()
            }
        };

        public RichTextContentUnitKind Kind { get { return m_kind; } }
        public string Text {
            get {
                // An inline object has no text even if override text was supplied.
                RichTextElement element = m_listAncestry.Last();
                if (element is RichTextInlineObject)
                    return string.Empty;

                // Without override text the leaf is cast to RichTextRun, so a leaf that is neither
                // a run nor an inline object fails here.
                return m_strText ?? ((RichTextRun)m_listAncestry.Last()).Text ?? string.Empty;
            }
        }
        public string FullText { get { return m_strFullText ?? Text; } }
        /// <summary>
        /// The innermost content element that carries a language wins.
        /// </summary>
        public Sytato.Utility.LanguageName Language { get { return GetLanguageFromElements(m_listAncestry); } }
        public RichTextInlineObject InlineObject { get { return m_listAncestry.Last() as RichTextInlineObject; } }
        public string Tag { get { return (m_listAncestry.Last() as RichTextTaggedElement)?.Tag; } }
        public ReadOnlyCollection<string> Words {
            get {
                // Non-word units are split by the word breaker in the unit's language; a word unit
                // yields its stored text as the only entry.
                if (m_kind != RichTextContentUnitKind.Word)
                    return WordBreaker.GetWords(Text, Language).ToStrings().ToList().AsReadOnly();
                else
                    return EnumerableUtility.Return(m_strText).ToList().AsReadOnly();
            }
        }
        public ReadOnlyCollection<string> Fields { get { return GetFieldsFromElements(m_listAncestry); } }
        /// <summary>
        /// References and alternates are left out because References and Parts report them.
        /// </summary>
        public ReadOnlyCollection<RichTextData> Links { get { return m_listAncestry.OfType<RichTextData>().Where(x => x.IsLink() && !(x is RichTextReference) && !(x is RichTextAlternate)).ToList().AsReadOnly(); } }

        public ReadOnlyCollection<RichTextContentUnitReference> References
        {
            get
            {
                List<RichTextContentUnitReference> references = new List<RichTextContentUnitReference>();
                // Walks from root to leaf and stops at the first part starter, so only references
                // above the part structure land here; later ones belong to Parts.
                for (int i = 0; i < m_listAncestry.Count; ++i)
                {
                    RichTextElement elementAncestry = m_listAncestry[i];

                    RichTextReference elementReference = elementAncestry as RichTextReference;
                    if (elementReference != null && elementReference.Reference != null)
                    {
                        if (IsPartStarter(elementReference))
                            break;
                        references.Add(new RichTextContentUnitReference(
                            elementReference.Reference,
                            elementReference.Tag,
                            GetFieldsFromElements(m_listAncestry.Take(i))
                            ));
                    }
                    RichTextAlternate elementAlternate = elementAncestry as RichTextAlternate;
                    if (elementAlternate != null && elementAlternate.RichText != null)
                    {
                        if (IsPartStarter(elementAlternate))
                            break;

                        RichTextContentUnitReference unitReference = CreateUnitReferenceForAlternate(elementAlternate);
                        if (unitReference != null)
                            references.Add(unitReference);
                    }
                }
                // A merged unit adds its own references after this unit's.
                if (m_arrayMergedUnits != null)
                    foreach (RichTextContentUnit unit in m_arrayMergedUnits)
                        references.AddRange(unit.References);
                return references.AsReadOnly();
            }
        }

        public ReadOnlyCollection<RichTextContentUnitPart> Parts
        {
            get
            {
				// Built once and cached; later reads return the same collection.
				if (m_listParts == null)
				{
					List<RichTextContentUnitPart> parts = new List<RichTextContentUnitPart>();
					List<RichTextContentUnitReference> partReferences = new List<RichTextContentUnitReference>();
					// Holds the most recent non-null tag; a part closed at a new starter gets the
					// tag in force before that starter's tag is read.
					string strTag = null;
					// Nothing is collected until the first part starter is met; once on, every
					// later reference or alternate is collected.
					bool bIsOn = false;
					// Only updated when a language is found, so a reference without a language
					// never triggers a split.
					LanguageName? languageLast = default(LanguageName?);
					for (int i = 0; i < m_listAncestry.Count; ++i)
					{
						RichTextReference elementReference = m_listAncestry[i] as RichTextReference;
						RichTextAlternate elementAlternate = m_listAncestry[i] as RichTextAlternate;

						bool blockIsReference = elementReference != null && elementReference.Reference != null;
						bool blockIsAlternate = elementAlternate != null && elementAlternate.RichText != null;

						if (blockIsReference || blockIsAlternate)
						{
							if (blockIsReference)
							{
								bool bIsPartStarter = IsPartStarter(elementReference);
								if (!bIsOn)
								{
									if (!bIsPartStarter)
										continue;

									bIsOn = true;
								}

								LanguageName? language = GetLanguageFromReference(elementReference.Reference);
								DataType dt = elementReference.Reference.DataType;

								// Only the language codes are compared.
								bool bDifferentLanguages = language.HasValue && languageLast.HasValue && language.Value.Language != languageLast.Value.Language;
								// A new starter closes the group if the language changed, or if
								// the group has at least two entries and the starter's data type
								// matches the first entry's but not the last's. Example: group
								// [lemma L, morph M], then lemma L arrives: count 2, L matches the
								// first and differs from M, so [L, M] becomes a part. With [L]
								// alone, a second L just joins it.
								if (bIsPartStarter && (bDifferentLanguages ||
									(partReferences.Count >= 2 &&
									partReferences[0].Reference != null &&
									dt == partReferences[0].Reference.DataType &&
									(partReferences[partReferences.Count - 1].Reference == null || dt != partReferences[partReferences.Count - 1].Reference.DataType))))
								{
									parts.Add(new RichTextContentUnitPart(partReferences.ToList().AsReadOnly(), strTag));
									partReferences.Clear();
								}

								if (language.HasValue)
									languageLast = language.Value;

								if (elementReference.Tag != null)
									strTag = elementReference.Tag;
								partReferences.Add(new RichTextContentUnitReference(elementReference.Reference, elementReference.Tag, GetFieldsFromElements(m_listAncestry.Take(i))));
							}
							else
							{
								bool bIsPartStarter = IsPartStarter(elementAlternate);
								if (!bIsOn)
								{
									if (!bIsPartStarter)
										continue;

									bIsOn = true;
								}

								// Null when the alternate contains no run; it can still close the
								// group but is not added.
								RichTextContentUnitReference partReference = CreateUnitReferenceForAlternate(elementAlternate);
								LanguageName? language = GetLanguageFromUnitText(partReference);

								//	If the part has a valid language and the reference currently has one, and they are different keep the old part and start a new one
								bool bDifferentLanguages = language.HasValue && languageLast.HasValue && language.Value.Language != languageLast.Value.Language;
								// For alternates the repeat test looks at text instead: a group of
								// two or more whose first entry has text and whose last has none
								// is closed.
								if (bIsPartStarter && (bDifferentLanguages ||
									(partReferences.Count >= 2 && partReferences[0].Text != null && partReferences[partReferences.Count - 1].Text == null)))
								{
									parts.Add(new RichTextContentUnitPart(partReferences.ToList().AsReadOnly(), strTag));
									partReferences.Clear();
								}

								if (language.HasValue)
									languageLast = language.Value;
								if (elementAlternate.Tag != null)
									strTag = elementAlternate.Tag;

								if (partReference != null)
									partReferences.Add(partReference);
							}
						}
					}

					//	If we havent already added a part, then add it now
					if (partReferences.Count >= 1)
						parts.Add(new RichTextContentUnitPart(partReferences.ToList().AsReadOnly(), strTag));

					// Merged units' parts follow this unit's own parts.
					if (m_arrayMergedUnits != null)
						foreach (RichTextContentUnit unit in m_arrayMergedUnits)
							parts.AddRange(unit.Parts);
					m_listParts = parts.AsReadOnly();
				}

                return m_listParts;
            }
        }
        public ReadOnlyCollection<RichTextElement> RichTextData
        {
            get
            {
                if (m_listRichTextData == null)
                {
                    // One end marker is appended for each starting element, closing them. Example:
                    // ancestry [paragraph (start), span (start), run] gives paragraph, span, run,
                    // End, End.
                    var result = m_listAncestry.Concat(Enumerable.Repeat<RichTextElement>(RichTextEndElement.Instance, m_listAncestry.Count(x => x.IsStart))).ToList();
                    if (m_arrayMergedUnits != null)
                        foreach (RichTextContentUnit unit in m_arrayMergedUnits)
                            result.AddRange(unit.RichTextData);
                    m_listRichTextData = result.AsReadOnly();
                }

                return m_listRichTextData;
            }
        }

        /// <summary>
        /// Only entries carrying the form field count, and the x-tl language code is treated as no
        /// language.
        /// </summary>
        static private LanguageName? GetLanguageFromUnitText(RichTextContentUnitReference ur)
        {
            if (ur != null)
            {
                if (ur.Fields.Contains("form"))
                {
                    LanguageName language = ur.Language;
                    if (language.Language != "x-tl")
                        return language;
                }
            }

            return default(LanguageName?);
        }

        /// <summary>
        /// Creates a unit with no full text and no merged units, so FullText falls back to Text.
        /// </summary>
        internal static RichTextContentUnit Create(RichTextContentUnitKind kind, ReadOnlyCollection<RichTextElement> listAncestry, string strText)
        {
            return new RichTextContentUnit(kind, listAncestry, strText, null, null);
        }
        internal static RichTextContentUnit Create(RichTextContentUnitKind kind, ReadOnlyCollection<RichTextElement> listAncestry, string strText, string strFullText)
        {
            return new RichTextContentUnit(kind, listAncestry, strText, strFullText, null);
        }
        internal static RichTextContentUnit Create(RichTextContentUnitKind kind, ReadOnlyCollection<RichTextElement> listAncestry, string strText, string strFullText, RichTextContentUnit[] arrayMergedUnits)
        {
            return new RichTextContentUnit(kind, listAncestry, strText, strFullText, arrayMergedUnits);
        }

        internal static LanguageName GetLanguageFromElements(IEnumerable<RichTextElement> seqAncestry)
        {
            // Returns the default LanguageName when no content element has a language.
            return seqAncestry.OfType<RichTextContent>().Select(x => x.Language).WhereNotNull().LastOrDefault();
        }
        /// <summary>
        /// Collects the fields of every RichTextField in the sequence. If the final element is a
        /// reference with a reference value, its reference fields are added too. Duplicates are
        /// dropped, and empty input yields an empty list.
        /// </summary>
        internal static ReadOnlyCollection<string> GetFieldsFromElements(IEnumerable<RichTextElement> seqElements)
        {
            List<string> fields = new List<string>();

            RichTextElement last = null;
            foreach (RichTextElement element in seqElements)
            {
                last = element;
                RichTextField richTextField = element as RichTextField;
                if (richTextField != null)
                    fields.AddRange(richTextField.Fields);
            }

            RichTextReference richTextReference = last as RichTextReference;
            if (richTextReference != null && richTextReference.Reference != null && richTextReference.ReferenceFields != null)
                fields.AddRange(richTextReference.ReferenceFields);

            return fields.Distinct().ToList().AsReadOnly();
        }
        internal RichTextContentUnit Merge(RichTextContentUnit unit)
        {
            // Only two word units can merge; any other pair gives null.
            if (Kind != RichTextContentUnitKind.Word || unit.Kind != RichTextContentUnitKind.Word)
                return null;

            string strLeftText = Text;
            string strLeftFullText = FullText;
            string strRightText = unit.Text;
            string strRightFullText = unit.FullText;

            bool bMergeIntoArray = true;
            // English possessive handling: an "s" or "S" unit next to a ’ is merged into the text
            // but not listed as a merged unit, so its references, parts and data are not added.
            if (unit.Language.Language == "en" && (unit.Text == "s" || unit.Text == "S"))
            {
                char chLast = strLeftFullText[(strLeftFullText.Length - 1)];
                // && binds tighter than ||: either the left ends in ’ and the right starts with s
                // or S, or the right starts with ’ after a letter or digit. Example: "John’" + "s"
                // matches the first branch.
                if (chLast == '’' && (strRightFullText[0] == 's' || strRightFullText[0] == 'S') || strRightFullText[0] == '’' && char.IsLetterOrDigit(chLast))
                    bMergeIntoArray = false;
            }

            string strFullText = strLeftFullText + strRightFullText;
            string strText;
            // Text spans from the left text's last occurrence in its full text to the end of the
            // right text's first occurrence in its full text. Example: left "dog" in "(dog" gives
            // index 1, right "s" in "s)" gives index 0, so text is "dogs" and full text is
            // "(dogs)".
            int nLeftIndex = strLeftFullText.LastIndexOf(strLeftText, StringComparison.Ordinal);
            int nRightEndIndex = strRightFullText.IndexOf(strRightText, StringComparison.Ordinal);
            if (nLeftIndex != -1 && nRightEndIndex != -1)
                strText = strLeftFullText.Substring(nLeftIndex) + strRightFullText.Substring(0, nRightEndIndex + strRightText.Length);
            else
                strText = strLeftText + strRightText;

            // The left unit's merged units are kept, and the right unit is added after them; the
            // right unit's ancestry survives only through this array.
            RichTextContentUnit[] arrayMergedMargedUnits = m_arrayMergedUnits;
            if (bMergeIntoArray)
                arrayMergedMargedUnits = arrayMergedMargedUnits.EmptyIfNull().Append(unit).ToArray();

            return Create(m_kind, m_listAncestry, strText, strFullText, arrayMergedMargedUnits);
        }

        /// <summary>
        /// Creates a new rich text content unit.
        /// </summary>
        /// <param name="kind">The kind of content unit.</param>
        private RichTextContentUnit(RichTextContentUnitKind kind, ReadOnlyCollection<RichTextElement> listAncestry, string strText, string strFullText, RichTextContentUnit[] arrayMergedUnits)
        {
            // Arguments are stored as given without checks; the ancestry must be non-empty for
            // Text, InlineObject and Tag, which read its last element.
            m_kind = kind;
            m_listAncestry = listAncestry;
            m_strText = strText;
            m_strFullText = strFullText;
            m_arrayMergedUnits = arrayMergedUnits;
        }

        private static bool IsPartStarter(RichTextReference element)
        {
            DataTypeReference reference = element.Reference;
            // Lemma and morph references, the word-number data type, Strong's data types and the
            // data type named tvm start a part.
            return (reference is LemmaReference || reference is MorphReference || reference.DataType == CommonDataTypes.WordNumber || reference.DataType is StrongsDataType || reference.DataType.Name == "tvm");
        }
        private static bool IsPartStarter(RichTextAlternate element)
        {
            // An alternate starts a part when any of its field elements carries form or gloss.
            return element.RichText.OfType<RichTextField>().Any(x => x.Fields.Contains("form") || x.Fields.Contains("gloss"));
        }

        /// <summary>
        /// Returns a lemma's own language or a morph data type's language, and null for any other
        /// reference.
        /// </summary>
        private static LanguageName? GetLanguageFromReference(DataTypeReference reference)
        {
            LemmaReference refLemma = reference as LemmaReference;
            if (refLemma != null)
                return refLemma.Language;

            MorphReference refMorph = reference as MorphReference;
            if (refMorph != null)
                return refMorph.DataType.Language;

            return default(LanguageName?);
        }

        /// <summary>
        /// Load a unit reference for a RichTextAlternate.
        /// </summary>
        private static RichTextContentUnitReference CreateUnitReferenceForAlternate(RichTextAlternate elementAlternate)
        {
            // Each ancestry list from EnumerateWithAncestry has the element itself at index 0, so
            // this takes the first run together with its ancestors.
            ReadOnlyCollection<RichTextElement> listReferenceAncestry = 
                s_filterAlternateRichText.Execute(elementAlternate.RichText)
                .EnumerateWithAncestry()
                .Where(x => x[0] is RichTextRun)
                .FirstOrDefault();

            // An alternate without any run after filtering gives no reference.
            if (listReferenceAncestry == null)
                return null;

            RichTextRun run = (RichTextRun)listReferenceAncestry[0];
            return new RichTextContentUnitReference(
                run.Text ?? string.Empty,
                run.Language.GetValueOrDefault(),
                GetFieldsFromElements(listReferenceAncestry.InReverse()));
        }
    }
}
