namespace Sytato.DataTypes
{
	using System;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.Globalization;
	using System.IO;
	using System.Linq;
	using System.Reflection;
	using System.Text;
	using System.Text.RegularExpressions;
	using System.Xml;
	using Sytato.Globalization;
	using Sytato.RichText;
	using Sytato.Utility;
	using Sytato.Utility.IfNotNull;
	using Sytato.Utility.Logging;

    /// <summary>
    /// Provides a base class for <see cref="DataType"/>s with custom references
    /// and a common set of infrastructure methods.
    /// </summary>
	/// <typeparam name="StandardReference">
    /// The type of <see cref="DataTypeReference"/> used by this <see cref="DataType"/>.
    /// </typeparam>
	public abstract class StandardDataType<StandardReference> : DataType
		where StandardReference : DataTypeReference
	{
		/// <summary>
		/// Logger used only to time Initialize inside a debug scope.
		/// </summary>
		private static readonly Logger Log = LogManager.GetLogger("StandardDataType");
		/// <summary>
		/// Removes every run of characters other than ASCII letters, backslashes and dots, turning
		/// a data type name into a folder or resource prefix.
		/// </summary>
		private static readonly Regex s_reNotAlphaDotSlash = new Regex(@"[^a-zA-Z\\.]+", RegexOptions.CultureInvariant);
		/// <summary>
		/// Matches a literal plus sign; both callers replace only its first occurrence.
		/// </summary>
		private static readonly Regex s_rePlus = new Regex(@"\+", RegexOptions.CultureInvariant);

		/// <summary>
		/// Keys are the cultures listed in the invariant XML, and a null value means that culture's
		/// details are not loaded yet. The field is not readonly because GetCultureInfo swaps in a
		/// new dictionary instead of changing this one.
		/// </summary>
		private SortedDictionary<LanguageName, StandardDataTypeCultureInfo> m_dictSupportedCultures;
		/// <summary>
		/// Holds every alias in document order, including aliases that are also primary for some
		/// culture.
		/// </summary>
		private readonly List<string> m_listAliases;
		/// <summary>
		/// Holds the first alias seen for each culture named in an alias's culture attribute; later
		/// aliases for the same culture are ignored.
		/// </summary>
		private readonly SortedDictionary<LanguageName, string> m_dictPrimaryAliases;

		#region Load References

		/// <summary>
		/// Receives the text after the "Name." prefix that LoadReferenceFromString checks and
		/// strips.
		/// </summary>
		protected abstract StandardReference LoadReferenceFromStringData(StringSegment segData);
		/// <summary>
		/// Reads one reference starting at nOffset and reports how many bytes it consumed, so a
		/// caller can read several references from one buffer.
		/// </summary>
		protected abstract StandardReference LoadReferenceFromBytes(byte[] aby, int nOffset, out int nBytesRead);

		/// <summary>
		/// Converts a string representation of a specified <see cref="DataType"/> into 
		/// its <see cref="DataType.StandardReference"/> of invariant names.
		/// </summary>
		/// <param name="str">
		/// A <see cref="String"/> that represents a <see cref="DataType.StandardReference"/>.
		/// </param>
		/// <returns>
		/// A <see cref="DataType.StandardReference"/> of invariant names.
		/// </returns>
		/// <exception cref="FormatException">
		/// If <paramref name="str"/> is in an invalid format.
		/// </exception>
		public StandardReference LoadReference(string str)
		{
			// Goes through the virtual LoadReferenceFromString, so a derived override of the
			// prefix handling applies here too.
			return LoadReferenceFromString(str);
		}

		/// <summary>
		/// Converts a serialized byte array representation of 
		/// a point of this <see cref="DataType"/> into its 
		/// <see cref="DataType.StandardReference"/> of invariant 
		/// names.
		/// </summary>
		/// <param name="aby">
		/// An array of bytes created by serializing a 
		/// <see cref="Point"/> using the <see cref="DataType.Save"/> 
		/// method and the same <see cref="DataType"/> as this 
		/// instance.
		/// </param>
		/// <returns>
		/// A point of invariant names from the serialized 
		/// binary representation.
		/// </returns>
		/// <exception cref="ArgumentNullException">
		/// <paramref name="aby"/> is <c>null</c>.
		/// </exception>
		/// <exception cref="FormatException">
		/// If <paramref name="aby"/> is in an invalid format.
		/// </exception>
		public StandardReference LoadReference(byte[] aby)
		{
			var reference = LoadReferenceFromBytes(aby, 0, out int nBytesRead);
			// The array must hold exactly one reference. For example, if the reader consumes 8
			// bytes of a 10-byte array, the 2 trailing bytes cause a FormatException.
			if (nBytesRead != aby.Length)
			{
				throw new FormatException();
			}
			return reference;
		}

		/// <summary>
		/// Unlike the single-argument overload, this one does not check for leftover bytes; the
		/// caller can continue reading at nOffset + nBytesRead.
		/// </summary>
		public StandardReference LoadReference(byte[] aby, int nOffset, out int nBytesRead)
		{
			return LoadReferenceFromBytes(aby, nOffset, out nBytesRead);
		}

		/// <summary>
		/// Base data types expose no citation fields, and
		/// ConvertStandardReferenceToCitationFieldsCore likewise throws NotSupportedException
		/// unless it is overridden.
		/// </summary>
		public override bool SupportsCitationFields => false;

		#endregion

		#region Initialization

		/// <summary>
		/// Creates a new <see cref="DataType"/> with the specified name.
		/// </summary>
		/// <param name="strName">
		/// The invariant name of the <see cref="DataType"/>.
		/// </param>
		/// <exception cref="ArgumentNullException">
		/// If <paramref name="strName"/> is <c>null</c>.
		/// </exception>
		/// <exception cref="ArgumentException">
		/// If <paramref name="strName"/> is empty.
		/// </exception>
		protected StandardDataType(string strName)
			: base(strName)
		{
			// The constructor only creates empty collections; cultures, aliases and flags stay
			// empty until a derived class calls Initialize.
			this.m_dictSupportedCultures = new SortedDictionary<LanguageName, StandardDataTypeCultureInfo>();
			this.m_listAliases = new List<string>();
			this.m_dictPrimaryAliases = new SortedDictionary<LanguageName, string>();
		}

		/// <summary>
		/// Factory hook for the format info that GetFormatInfoCore hands out; a derived type can
		/// return its own subclass built from the same culture and culture info.
		/// </summary>
		protected virtual DataTypeFormatInfo CreateFormatInfoCore(Culture culture, StandardDataTypeCultureInfo infoCulture)
		{
			return new StandardDataTypeFormatInfo<StandardReference>(this, culture, infoCulture);
		}

		/// <summary>
		/// Initializes the <see cref="DataType"/>, loading the needed information 
		/// to support operation.
		/// </summary>
		protected void Initialize()
		{
			using (var scopeLog = LogUtility.TimedDebug(Log, "Initializing data type {0}.", Name))
			{
				// Looks first for "<zip name>.xml" through DataTypeManager. A null stream means
				// there is no external copy, so the embedded resource is used instead.
				using (var stream = DataTypeManager.Instance.GetDataTypeInfoStream(string.Format("{0}.xml", GetDataTypeZipName(Name))))
				{
					if (stream == null)
					{
						var assembly = GetType().Assembly;
						string assemblyName = new AssemblyName(assembly.FullName).Name;
						// Example: the name "Foo+Bar,2" in an assembly named "Asm" gives the
						// resource "Asm.DataTypeInfo.Foo.Bar.Foo+Bar-2.xml" (see
						// GetDataTypeResourceName).
						string strResourceName = StringUtility.FormatInvariant("{0}.DataTypeInfo.{1}.xml", assemblyName, GetDataTypeResourceName(Name));
						using (Stream streamResource = assembly.GetManifestResourceStream(strResourceName))
						{
							Initialize(streamResource);
						}
					}
					else
					{
						Initialize(stream);
					}
				}
			}
		}

		/// <summary>
		/// Reads the invariant description. The root attributes set the generic, hidden and
		/// versified flags. The child elements come in a fixed order: whatever
		/// ReadSpecializedDataTypeInfo consumes, then "cultures", then "aliases", and nothing after
		/// them.
		/// </summary>
		private void Initialize(Stream infoStream)
		{
			// With XmlResolver set to null, the reader resolves no external resources referenced
			// by the document.
			XmlReaderSettings settings = new XmlReaderSettings { XmlResolver = null };
			using (var reader = XmlReader.Create(infoStream, settings))
			{
				reader.MoveToContent();
				// Only the exact value "true" sets a flag; a missing attribute leaves it false.
				SetIsGeneric(reader.GetAttribute("generic", "") == "true");
				SetIsHidden(reader.GetAttribute("hidden", "") == "true");
				SetIsVersified(reader.GetAttribute("versified", "") == "true");
				using (var childNodeCollection = XmlUtility.ReadChildNodes(reader))
				{
					using (IEnumerator<XmlReader> enumerator = childNodeCollection.GetEnumerator())
					{
						// At least one child element must exist; the enumerator stays on that
						// element for the hook.
						Verify.IsTrue(enumerator.MoveNext());
						// The base hook reads nothing, so with it the first child must be
						// "cultures". An override that reads its own leading elements must leave
						// the enumerator on the "cultures" element.
						this.ReadSpecializedDataTypeInfo(enumerator);

						using (XmlReader readerCultures = enumerator.Current)
						{
							Verify.IsTrue(readerCultures.LocalName == "cultures");
							SetCanParse(reader.GetAttribute("parse", "") == "true");
							SetCanDetect(reader.GetAttribute("detect", "") == "true");
							// This list is filled dynamically as cultures are requested.
							// A null StandardDataTypeCultureInfo means it has not yet been loaded.
							XmlUtility.ForEachChildNode(readerCultures, readerCulture =>
							{
								Verify.IsTrue(readerCulture.LocalName == "culture");
								LanguageName languageName = new LanguageName(readerCulture.GetAttribute("name", ""));
								// Duplicate culture names collapse into one key.
								this.m_dictSupportedCultures[languageName] = null;
							});
						}
						// Advances to the element after "cultures", which must exist and be
						// "aliases".
						Verify.IsTrue(enumerator.MoveNext());

						using (XmlReader readerAliases = enumerator.Current)
						{
							Verify.IsTrue(readerAliases.LocalName == "aliases");
							XmlUtility.ForEachChildNode(readerAliases, readerAlias =>
							{
								Verify.IsTrue(readerAlias.LocalName == "alias");
								// When the culture attribute is absent, the alias is still
								// recorded but is primary for no culture.
								string arrayCultureNames = readerAlias.GetAttribute("culture", "");
								string strAlias = readerAlias.ReadElementContentAsString();
								this.m_listAliases.Add(strAlias);
								if (arrayCultureNames != null)
								{
									foreach (string strCultureName in XmlUtility.SplitAttributeValue(arrayCultureNames))
									{
										LanguageName culture = new LanguageName(strCultureName);
										// Only the first alias for a culture is kept, so document
										// order decides the primary alias.
										if (!this.m_dictPrimaryAliases.ContainsKey(culture))
										{
											this.m_dictPrimaryAliases.Add(culture, strAlias);
										}
									}
								}
							});
							// The alias list does not change after loading, so the spare capacity
							// is released.
							this.m_listAliases.TrimExcess();
						}
						// Any element after "aliases" fails verification.
						Verify.IsFalse(enumerator.MoveNext());
					}
				}
			}
		}

		#endregion

		#region Base Implementation

		/// <summary>
		/// Resolves the request to a listed culture. An unlisted language is replaced by
		/// FindBestMatch over the listed keys and rebuilt as a Culture; in that case TryGetValue
		/// has set infoCulture to null, so the details load for the matched culture. A listed
		/// culture that is not loaded yet also has a null value and loads the same way.
		/// </summary>
		protected sealed override DataTypeFormatInfo GetFormatInfoCore(Culture culture)
		{
			StandardDataTypeCultureInfo infoCulture;
			if (!this.m_dictSupportedCultures.TryGetValue(culture.LanguageName, out infoCulture))
			{
				var newCulture = culture.FindBestMatch(this.m_dictSupportedCultures.Keys);
				// The CultureInfo is created with useUserOverride set to false, so the user's
				// settings don't change the matched culture's formatting.
				culture = Culture.Create(new CultureInfo(newCulture.ToString(), false));
			}
			if (infoCulture == null)
			{
				infoCulture = GetCultureInfo(culture);
			}
			return CreateFormatInfoCore(culture, infoCulture);
		}

		/// <summary>
		/// Copies the keys into an array, so the returned collection doesn't follow later changes
		/// to the cultures field.
		/// </summary>
		protected sealed override ReadOnlyCollection<LanguageName> GetSupportedLanguagesCore()
		{
			return this.m_dictSupportedCultures.Keys.ToArray().AsReadOnly();
		}

		protected sealed override DataTypeReference LoadReferenceCore(string str)
		{
			return LoadReference(str);
		}

		protected sealed override DataTypeReference LoadReferenceCore(byte[] aby, int nOffset, out int nBytesRead)
		{
			return LoadReference(aby, nOffset, out nBytesRead);
		}

		protected override ReadOnlyCollection<DataTypeReference> MergeReferencesCore(IEnumerable<DataTypeReference> seqReferences)
		{
			// The base keeps every reference as given and in order, without merging any of them.
			return seqReferences.ToList().AsReadOnly();
		}

		protected sealed override ReadOnlyCollection<string> GetAliasesCore()
		{
			return this.m_listAliases.AsReadOnly();
		}

		#endregion

		#region Protected Interface

		protected virtual void ReadSpecializedDataTypeInfo(IEnumerator<XmlReader> seqInfo)
		{
		}

		/// <summary>
		/// The string must start with this data type's Name followed by a dot, compared ordinally.
		/// Example: with Name "Foo", "Foo.12" passes the segment "12" starting at offset 4, while
		/// "foo.12" or "Fo" throws FormatException.
		/// </summary>
		protected virtual StandardReference LoadReferenceFromString(string str)
		{
			string strPrefix = Name + ".";
			if (string.CompareOrdinal(str, 0, strPrefix, 0, strPrefix.Length) != 0)
			{
				throw new FormatException(StringUtility.FormatInvariant("The string '{0}' has an invalid format.", str));
			}
			return LoadReferenceFromStringData(new StringSegment(str, strPrefix.Length));
		}

		protected virtual ReadOnlyDictionary<string, string> ConvertStandardReferenceToCitationFieldsCore(StandardReference reference, StandardDataTypeCultureInfo infoCulture)
		{
			throw new NotSupportedException();
		}

		protected virtual string RenderStandardReferenceCore(StandardReference reference, StandardDataTypeCultureInfo infoCulture, DataTypeRenderStyle style, object context)
		{
			// The base renders a single point, with no end point, through RenderPoint.
			return RenderPoint(reference, null, infoCulture, style, context);
		}

		protected virtual IEnumerable<RichTextElement> RenderRichTextStandardReferenceCore(StandardReference reference, StandardDataTypeCultureInfo infoCulture, DataTypeRenderStyle style, object context)
		{
			// The base rich-text rendering wraps the point as a link through RenderRichTextPoint.
			return RenderRichTextPoint(reference, infoCulture, style, context);
		}

		protected virtual StandardReference ParseStandardReferenceCore(string strText, StandardDataTypeCultureInfo infoCulture, object context, StandardDataTypeParseSettings settings)
		{
			// Computes the score and discards it.
			return ParseStandardReferenceCore(strText, infoCulture, context, settings, out int nScore);
		}

		/// <summary>
		/// Null or empty text and a failed ParsePoint both give null with a score of 0, so callers
		/// can treat a score of 0 as no result.
		/// </summary>
		protected virtual StandardReference ParseStandardReferenceCore(string strText, StandardDataTypeCultureInfo infoCulture, object context, StandardDataTypeParseSettings settings, out int nScore)
		{
			if (string.IsNullOrEmpty(strText))
			{
				nScore = 0;
				return null;
			}
			var point = ParsePoint(strText, infoCulture, context, settings, out int nPointScore);
			if (point == null)
			{
				nScore = 0;
				return null;
			}
			else
			{
				nScore = nPointScore;
				return point;
			}
		}

		/// <summary>
		/// Parses text that may hold several references. Without split regexes, the whole text is
		/// one candidate spanning from 0 to its length. Otherwise each regex is tried in order. The
		/// first regex whose split gives only non-empty trimmed segments, all of which parse with
		/// nonzero scores, wins, and the later regexes are skipped.
		/// </summary>
		protected virtual ParsedReferenceCollection ParseStandardReferencesCore(string strText, StandardDataTypeCultureInfo infoCulture, object context, StandardDataTypeParseSettings settings)
		{
			// Handle data types that don't parse blocks.
			if (infoCulture.MultiParseSplitRegexes == null || infoCulture.MultiParseSplitRegexes.Length == 0)
			{
				var point = ParseStandardReferenceCore(strText, infoCulture, context, settings, out int parseScore);
				if (point != null)
				{
					return new ParsedReferenceCollection(new[] { new ParsedReference(point, 0, strText.Length) }, parseScore);
				}
				else
				{
					return ParsedReferenceCollection.Empty;
				}
			}

			// Null or empty text can't be split, so the method returns before building segments.
			if (string.IsNullOrEmpty(strText))
			{
				return ParsedReferenceCollection.Empty;
			}

			var listParsedReferences = new List<ParsedReference>();
			var strFullText = new StringSegment(strText);
			int nBestScore = 0;
			foreach (Regex splitRegex in infoCulture.MultiParseSplitRegexes)
			{
				// The segments keep their offsets into strText, and those offsets become the
				// ParsedReference positions.
				var listSegments = strFullText.Split(splitRegex).Select((StringSegment seg) => seg.Trim()).ToList();
				// If any segment is empty after trimming, this regex is ruled out entirely.
				if (!listSegments.Any((StringSegment seg) => seg.Length == 0))
				{
					var frsFirst = listSegments[0];
					// The first segment is parsed with the caller's context, and its score seeds
					// nBestScore.
					var refFirst = ParseStandardReferenceCore(frsFirst.ToString(), infoCulture, context, settings, out nBestScore);
					if (refFirst != null && nBestScore != 0)
					{
						listParsedReferences.Add(new ParsedReference(refFirst, frsFirst.Offset, frsFirst.Length));
						int nCount = listSegments.Count;
						for (int nRun = 1; nRun < nCount; nRun++)
						{
							var frsRun = listSegments[nRun];
							// Each later segment is parsed with the previous reference as context,
							// so patterns limited to the "reference" context type can accept text
							// that relies on it.
							var refRun = ParseStandardReferenceCore(frsRun.ToString(), infoCulture, refFirst, settings, out int nRunScore);
							// One failed segment voids the whole split: the list and the score are
							// reset and the next regex is tried.
							if (refRun == null || nRunScore == 0)
							{
								nBestScore = 0;
								listParsedReferences.Clear();
								break;
							}

							listParsedReferences.Add(new ParsedReference(refRun, frsRun.Offset, frsRun.Length));
							// The combined score drops only when one of the two scores is below
							// 50; two scores of 50 or more keep the current value. Examples: 80
							// then 90 stays 80, 60 then 55 stays 60, 80 then 40 gives 40, and 40
							// then 90 gives 40.
							if (nBestScore < 50 || nRunScore < 50)
							{
								nBestScore = Math.Min(nBestScore, nRunScore);
							}

							// Chains the context, so the third segment is read relative to the
							// second segment, not the first.
							refFirst = refRun;
						}

						if (listParsedReferences.Count != 0)
						{
							// Stop processing regexes since one of them worked.
							break;
						}
					}
				}
			}

			// When no regex produced a full set, the list is empty.
			return new ParsedReferenceCollection(listParsedReferences, nBestScore);
		}

		protected TitleTableDictionary GetTitleTables(Culture culture)
		{
			// Loads the culture's details on first use. The culture goes to GetCultureInfo as
			// given, without the best-match step of GetFormatInfoCore.
			var infoCulture = GetCultureInfo(culture);
			return infoCulture.TitleTables;
		}

		/// <summary>
		/// Finds a reference at or after nStartIndex. Detect patterns are tried in order. For a
		/// match, the candidate ends are the match end followed by each distinct start of an "x"
		/// capture, from right to left. The longest candidate is therefore tried first and then
		/// shortened until a strict parse scores above zero.
		/// </summary>
		protected virtual ParsedReferenceCollection DetectStandardReferencesCore(string strText, int nStartIndex, StandardDataTypeCultureInfo infoCulture, object context)
		{
			Match matchMain = null;
			string strCandidate = null;
			ParsedReferenceCollection references = null;
			foreach (var pattern in infoCulture.DetectPatterns)
			{
				// Searches only the text from nStartIndex to the end.
				matchMain = pattern.Expression.Match(strText, nStartIndex, strText.Length - nStartIndex);

				if (matchMain.Success)
				{
					// A pattern whose "x" group captured nothing supplies no extra cutoffs, so
					// only nStartIndex plus the match length is tried.
					var arrayCutoffIndexes = GetCutoffIndexes((matchMain.Groups["x"]).IfNotNull((Group captureGroup) => captureGroup.Captures), matchMain.Length + nStartIndex);
					foreach (var nCutoff in arrayCutoffIndexes)
					{
						// Each candidate runs from nStartIndex to the cutoff. It is trimmed, and
						// any trailing run of periods, commas, semicolons, colons or dash
						// punctuation is removed. Example: "abc 12, 13." becomes "abc 12, 13".
						strCandidate = Regex.Replace(strText.Substring(nStartIndex, nCutoff - nStartIndex).Trim(), @"[\.,;:\p{Pd}]+$", string.Empty, RegexOptions.RightToLeft);
						// A candidate that matches any ignore pattern is not parsed, and the next
						// shorter cutoff is tried.
						if (!infoCulture.IgnorePatterns.Any((StandardDataTypeDetectPattern ignorePattern) => ignorePattern.Expression.IsMatch(strCandidate)))
						{
							// Strict settings reach TryParsePattern through ParsePoint and become
							// ScoreTextSettings.Strict.
							references = ParseStandardReferencesCore(strCandidate, infoCulture, context, StandardDataTypeParseSettings.Strict);
							if (references.Score > 0)
							{
								// This break ends the cutoff loop. The detect pattern loop then
								// stops as well, so references, strCandidate and matchMain keep
								// the successful match.
								break;
							}
						}
					}
					if (references != null && references.Score > 0)
					{
						break;
					}
				}
			}

			// If no candidate succeeded for any pattern, or the score is 0, the result is the
			// empty collection.
			if (references == null || references.Score == 0)
			{
				references = ParsedReferenceCollection.Empty;
			}
			else
			{
				// Penalize if any of the patterns indicate that we may be a false positive.
				if (infoCulture.PenalizePatterns.Any((StandardDataTypeDetectPattern pattern) => pattern.Expression.IsMatch(strCandidate)))
				{
					// Example: a score of 70 becomes 50. The penalty checks only the final
					// candidate text.
					references = new ParsedReferenceCollection(references, references.Score - 20);
				}

				// The parenthesis indicates a pattern where we're surrounded by parenthesis.
				// Keep the parenthesis as separate text.
				if (matchMain.Groups["lparen"].Success)
				{
					var reference = references[0];
					Group groupLeftParenthesis = matchMain.Groups["lparen"];
					// Moves the first reference's start past the left parenthesis. Example: with
					// nStartIndex 10, an lparen group at index 10 with length 1, and a reference
					// at 0 with length 9, the new index is 1 and the length is 8. When the new
					// length is not positive, the reference stays unchanged.
					int nTextIndex = reference.TextIndex + groupLeftParenthesis.Index + groupLeftParenthesis.Length - nStartIndex;
					int nTextLength = reference.TextLength - (nTextIndex - reference.TextIndex);
					if (nTextLength > 0)
					{
						reference = new ParsedReference(reference.Reference, nTextIndex, nTextLength);
						// Replaces only the first reference and keeps the remaining references and
						// the score.
						var listParsedReferences = EnumerableUtility.Enumerate(reference).Concat(references.Skip(1)).ToList();
						references = new ParsedReferenceCollection(listParsedReferences, references.Score);
					}
				}
			}

			return references;
		}

        /// <summary>
        /// Classifies the parse context so it can be matched against a pattern's context list. Null
        /// gives "none", this data type gives "data-type", and a reference of this same data type
        /// instance gives "reference". Anything else, including a reference of another data type,
        /// throws ArgumentOutOfRangeException.
        /// </summary>
        protected virtual string DetermineParseContextType(object context)
        {
            if (context == null)
            {
                return "none"; // None
            }
            else if (context == this)
            {
                return "data-type"; // DataType
            }
            else if (context is StandardReference)
            {
                var refContext = context as StandardReference;
                if (refContext.DataType == this)
                {
                    return "reference"; // Reference
                }
            }
            throw new ArgumentOutOfRangeException(nameof(context));
		}

		/// <summary>
		/// Uses the same classification as DetermineParseContextType to choose render formats;
		/// because it is virtual, an override can also take the point and the end point into
		/// account.
		/// </summary>
		protected virtual string DetermineRenderContextType(StandardReference point, StandardReference pointEnd, object context)
		{
			if (context == null)
			{
				return "none"; // None
			}
			else if (context == this)
			{
				return "data-type"; // DataType
			}
			else if (context is StandardReference)
			{
                var refContext = context as StandardReference;
                if (refContext.DataType == this)
				{
					return "reference"; // Reference
				}
			}
			throw new ArgumentOutOfRangeException(nameof(context));
		}

		protected virtual string DetermineRenderCase(StandardReference point)
		{
			// FindBestRenderFormat matches this case name against each format's case list; a
			// format with a null case list matches any case.
			return "";
		}

		protected IFormatProvider GetTitleTableFormatProvider(DataTypeRenderStyle style, StandardDataTypeCultureInfo infoCulture, IFormatProvider fpFallback)
		{
			return new StandardDataTypeTitleTableFormatProvider(style, infoCulture, fpFallback);
		}

		protected IFormatProvider GetBibleReferenceFormatProvider(DataTypeRenderStyle style, Culture culture, IFormatProvider fpFallback)
		{
			return new StandardDataTypeBibleReferenceFormatProvider(style, culture, fpFallback);
        }

        /// <summary>
        /// Attempts to parse text, interpreting it as a starting point
        /// of this data type.
        /// </summary>
        /// <param name="strText">
        /// The text to be interpreted as a point.
        /// </param>
        /// <returns>
        /// A data type point corresponding to <paramref name="strText"/>.
        /// </returns>
        protected StandardReference ParsePoint(string strText, StandardDataTypeCultureInfo infoCulture, object context, StandardDataTypeParseSettings settings, out int nScore)
        {
            if (string.IsNullOrEmpty(strText))
            {
                nScore = 0;
                return null;
            }

            // Trims the text and applies Unicode normalization (String.Normalize uses form C by
            // default), so composed and decomposed input match the same patterns.
            strText = strText.Trim().Normalize();
            // Throws for an unsupported context before any pattern is tried.
            string strContextType = DetermineParseContextType(context);

            if (infoCulture.ParsePatterns != null)
            {
                foreach (var pattern in infoCulture.ParsePatterns)
                {
                    // A pattern with no context list applies to any context; otherwise its list
                    // must contain the context type.
                    if (pattern.Context == null || Array.IndexOf(pattern.Context, strContextType) >= 0)
                    {
                        // The loop stops at the first pattern for which TryParsePattern returns
                        // true. That includes the case where a scorer returned 0: the result is
                        // then null with a score of 0, and later patterns are not tried. A false
                        // result (no match, a group no scorer claims, or no built reference) moves
                        // on to the next pattern.
                        if (TryParsePattern(strText, infoCulture.Culture, pattern, infoCulture.Scorers, strContextType, context, settings, out var reference, out nScore))
                        {
                            return reference;
                        }
                    }
                }
            }
            // Reached when no pattern accepted the text or when ParsePatterns is null.
            nScore = 0;
            return null;
        }

		/// <summary>
		/// Converts a data type point of this data type
		/// into a specified style using specified options.
		/// </summary>
		/// <param name="point">
		/// The point to convert.
		/// </param>
		/// <param name="style">
		/// The render style.
		/// </param>
		/// <param name="context">
		/// The context.
		/// </param>
		/// <returns>
		/// The string representation of <paramref name="point"/> in 
		/// the style of <paramref name="infoCulture"/> Culture.
		/// </returns>
		/// <exception cref="ArgumentOutOfRangeException">
		/// If <paramref name="style"/> is not a valid render style.
		/// </exception>
		protected string RenderPoint(StandardReference point, StandardReference pointEnd, StandardDataTypeCultureInfo infoCulture, DataTypeRenderStyle style, object context)
		{
			// Invalid styles are rejected before any format is looked up.
			if (!style.IsValidRenderStyle())
			{
				throw new ArgumentOutOfRangeException(nameof(style));
			}

			string strContextType = DetermineRenderContextType(point, pointEnd, context);
			string strRenderCase = DetermineRenderCase(point);
			StandardDataTypeRenderFormat[] arrayFormats = infoCulture.RenderFormats;
			// Throws InvalidOperationException when no format matches.
			StandardDataTypeRenderFormat renderFormat = FindBestRenderFormat(style, strContextType, strRenderCase, arrayFormats);

			object[] arrayValues = GetRenderValuesForReference(point);
			IFormatProvider fp = GetFormatProvider(infoCulture, style);
			StringBuilder stb = new StringBuilder();
			// Each run's Text is a composite format string, and all runs are filled with the same
			// values. Example: runs "{0} " and "{1}" with the values "A" and 3 give "A 3".
			foreach (var runFormat in renderFormat.Format)
			{
				stb.Append(string.Format(fp, runFormat.Text, arrayValues));
			}

			return stb.ToString();
		}

		protected abstract object[] GetRenderValuesForReference(StandardReference reference);

        protected abstract IFormatProvider GetFormatProvider(StandardDataTypeCultureInfo infoCulture, DataTypeRenderStyle style);

		/// <summary>
		/// Places the runs between a RichTextReference that links to the point in the culture's
		/// language and a closing RichTextEndElement, so the rendered text forms one link.
		/// </summary>
		protected IEnumerable<RichTextElement> RenderRichTextPoint(StandardReference point, StandardDataTypeCultureInfo infoCulture, DataTypeRenderStyle style, object context)
		{
			if (!style.IsValidRenderStyle())
			{
				throw new ArgumentOutOfRangeException(nameof(style));
			}

			var listRuns = new List<RichTextElement>();
			listRuns.Add(new Sytato.DataTypes.RichText.RichTextReference()
			{
				Reference = point,
				Language = infoCulture.Culture.LanguageName,
				IsLink = true,
			});
			listRuns.AddRange(RenderRichTextPointCore(point, null, infoCulture, style, context));
			listRuns.Add(new RichTextEndElement());
			return listRuns;
		}

		/// <summary>
		/// Picks the format the same way RenderPoint does, but emits one RichTextRun per format
		/// run, and only the italic flag is carried over to the run.
		/// </summary>
		protected List<RichTextElement> RenderRichTextPointCore(StandardReference point, StandardReference pointEnd, StandardDataTypeCultureInfo infoCulture, DataTypeRenderStyle style, object context)
		{
			string strContextType = DetermineRenderContextType(point, pointEnd, context);
			string strRenderCase = DetermineRenderCase(point);
			var arrayFormats = infoCulture.RenderFormats;
			var renderFormat = FindBestRenderFormat(style, strContextType, strRenderCase, arrayFormats);

			object[] arrayValues = GetRenderValuesForReference(point);
			IFormatProvider fp = GetFormatProvider(infoCulture, style);
			var listRuns = new List<RichTextElement>();
			foreach (var runFormat in renderFormat.Format)
			{
				var runCurrent = new RichTextRun
				{
					Text = string.Format(fp, runFormat.Text, arrayValues),
				};
				if ((runFormat.Formatting & StandardDataTypeFormatRunFormatting.Italic) == StandardDataTypeFormatRunFormatting.Italic)
				{
					runCurrent.FontItalic = true;
				}
				listRuns.Add(runCurrent);
			}

			return listRuns;
		}

		#endregion

		#region Virtual Interface

		/// <summary>
		/// Called at the start of LoadCultureInfo, so an override can return a derived info type
		/// that ReadCustomCultureInfo then fills.
		/// </summary>
		protected virtual StandardDataTypeCultureInfo CreateCultureInfo(Culture culture)
		{
			return new StandardDataTypeCultureInfo
			{
				Culture = culture
			};
		}

		/// <summary>
		/// Receives the reader for the optional "custom" element; the reader is disposed after this
		/// method returns.
		/// </summary>
		protected virtual void ReadCustomCultureInfo(XmlReader reader, StandardDataTypeCultureInfo cultureInfo)
		{
		}

		#endregion

		#region Internal Interface

		/// <summary>
		/// Returns null for null input. A reference of another type, or of the right type but
		/// belonging to another data type instance, throws WrongDataTypeException naming
		/// strArgName.
		/// </summary>
		internal StandardReference CastReference(DataTypeReference refIn, string strArgName)
		{
			if (ReferenceEquals(refIn, null))
			{
				return null;
			}
			StandardReference reference = refIn as StandardReference;
			if (ReferenceEquals(reference, null) || reference.DataType != this)
			{
				throw new WrongDataTypeException(strArgName);
			}
			return reference;
		}

		/// <summary>
		/// Joins the run texts and upper-cases small-caps runs with the culture's format culture,
		/// so the plain text looks the way small caps would render.
		/// </summary>
		internal static string ConvertFormatRunToPlainText(IEnumerable<StandardDataTypeFormatRun> seqTitle, Culture culture)
		{
			StringBuilder stbTitle = new StringBuilder();
			foreach (var frThis in EnumerableUtility.EmptyIfNull(seqTitle))
			{
				stbTitle.Append(((frThis.Formatting & StandardDataTypeFormatRunFormatting.SmallCaps) == StandardDataTypeFormatRunFormatting.SmallCaps) ? frThis.Text.ToUpper(culture.FormatCultureInfo) : frThis.Text);
			}
			return stbTitle.ToString();
		}

		/// <summary>
		/// Yields one run per format run on demand, mapping italic to FontItalic and small caps to
		/// SmallCapitals.
		/// </summary>
		internal static IEnumerable<RichTextElement> ConvertFormatRunToRichText(IEnumerable<StandardDataTypeFormatRun> seqTitle)
		{
			foreach (var fmtrun in EnumerableUtility.EmptyIfNull(seqTitle))
			{
				var runCurrent = new RichTextRun
				{
					Text = fmtrun.Text,
				};
				if ((fmtrun.Formatting & StandardDataTypeFormatRunFormatting.Italic) == StandardDataTypeFormatRunFormatting.Italic)
				{
					runCurrent.FontItalic = true;
				}
				if ((fmtrun.Formatting & StandardDataTypeFormatRunFormatting.SmallCaps) == StandardDataTypeFormatRunFormatting.SmallCaps)
				{
					runCurrent.FontCapitals = RichTextFontCapitals.SmallCapitals;
				}
				yield return runCurrent;
			}
		}

		/// <summary>
		/// Gets a culture neutral alias for the data type.
		/// </summary>
		/// <param name="culture">
		/// The culture.
		/// </param>
		/// <returns>
		/// A culture neutral alias for the data type.
		/// </returns>
		internal string GetPrimaryAliasForSupportedCulture(Culture culture)
		{
			// Falls back to the primary alias for Culture.EnglishUS's language when the culture
			// has none. If that alias is missing too, the dictionary indexer throws
			// KeyNotFoundException.
			return this.m_dictPrimaryAliases.ContainsKey(culture.LanguageName) ? this.m_dictPrimaryAliases[culture.LanguageName] : this.m_dictPrimaryAliases[Culture.EnglishUS.LanguageName];
		}

		/// <summary>
		/// These internal entry points only forward to the virtual Core methods, so a derived
		/// override takes effect for every caller.
		/// </summary>
		internal ReadOnlyDictionary<string, string> ConvertStandardReferenceToCitationFields(StandardReference reference, StandardDataTypeCultureInfo infoCulture)
		{
			return this.ConvertStandardReferenceToCitationFieldsCore(reference, infoCulture);
		}

		internal string RenderStandardReference(StandardReference reference, StandardDataTypeCultureInfo infoCulture, DataTypeRenderStyle style, object context)
		{
			return this.RenderStandardReferenceCore(reference, infoCulture, style, context);
		}

		internal IEnumerable<RichTextElement> RenderRichTextStandardReference(StandardReference reference, StandardDataTypeCultureInfo infoCulture, DataTypeRenderStyle style, object context)
		{
			return this.RenderRichTextStandardReferenceCore(reference, infoCulture, style, context);
		}

		internal StandardReference ParseStandardReference(string strText, StandardDataTypeCultureInfo infoCulture, object context, StandardDataTypeParseSettings settings)
		{
			return this.ParseStandardReferenceCore(strText, infoCulture, context, settings);
		}

		internal StandardReference ParseStandardReference(string strText, StandardDataTypeCultureInfo infoCulture, object context, StandardDataTypeParseSettings settings, out int nScore)
		{
			return this.ParseStandardReferenceCore(strText, infoCulture, context, settings, out nScore);
		}

		internal ParsedReferenceCollection ParseStandardReferences(string strText, StandardDataTypeCultureInfo infoCulture, object context, StandardDataTypeParseSettings settings)
		{
			return this.ParseStandardReferencesCore(strText, infoCulture, context, settings);
		}

		internal ParsedReferenceCollection DetectStandardReferences(string strText, int nStartIndex, StandardDataTypeCultureInfo infoCulture, object context)
		{
			return this.DetectStandardReferencesCore(strText, nStartIndex, infoCulture, context);
		}

		#endregion

		#region Private Implementation
		/// <summary>
		/// Builds the path used with DataTypeManager. For the folder, the first "+" becomes a
		/// backslash and everything except letters, dots and backslashes is dropped; the file part
		/// keeps the full name with commas turned into dashes. Each part is cut to 45 characters.
		/// Example: "Foo+Bar,2" gives "Foo\Bar\Foo+Bar-2".
		/// </summary>
		private static string GetDataTypeZipName(string strName)
		{
			string strFileName = strName.Replace(',', '-');
			string strDirectoryName = s_reNotAlphaDotSlash.Replace(s_rePlus.Replace(strName, @"\", 1), "");
			if (strDirectoryName.Length > 45)
			{
				strDirectoryName = strDirectoryName.Substring(0, 45);
			}
			if (strFileName.Length > 45)
			{
				strFileName = strFileName.Substring(0, 45);
			}
			return strDirectoryName + @"\" + strFileName;
		}

		/// <summary>
		/// Works like GetDataTypeZipName but uses dots where that method uses backslashes, to match
		/// manifest resource names. Example: "Foo+Bar,2" gives "Foo.Bar.Foo+Bar-2".
		/// </summary>
		private static string GetDataTypeResourceName(string strName)
		{
			string strFileName = strName.Replace(',', '-');
			string strDirectoryName = s_reNotAlphaDotSlash.Replace(s_rePlus.Replace(strName, ".", 1), "");
			if (strDirectoryName.Length > 45)
			{
				strDirectoryName = strDirectoryName.Substring(0, 45);
			}
			if (strFileName.Length > 45)
			{
				strFileName = strFileName.Substring(0, 45);
			}
			return strDirectoryName + "." + strFileName;
		}

        /// <summary>
        /// Returns the cached details or loads them. After loading, it copies the dictionary, adds
        /// the new entry to the copy and then replaces the field, so it never changes a dictionary
        /// that is already in use. A culture that was never listed is still loaded and added by
        /// this path.
        /// </summary>
        private StandardDataTypeCultureInfo GetCultureInfo(Culture Culture)
        {
            StandardDataTypeCultureInfo info;
            this.m_dictSupportedCultures.TryGetValue(Culture.LanguageName, out info);
            if (info != null)
            {
                return info;
            }

            info = this.LoadCultureInfo(Culture);
            SortedDictionary<LanguageName, StandardDataTypeCultureInfo> dictSupportedCultures = new SortedDictionary<LanguageName, StandardDataTypeCultureInfo>(this.m_dictSupportedCultures);
            dictSupportedCultures[Culture.LanguageName] = info;
            this.m_dictSupportedCultures = dictSupportedCultures;
            return info;
        }

		/// <summary>
		/// Looks for "&lt;zip name&gt;-&lt;language in lower case&gt;.xml" through DataTypeManager
		/// and falls back to the matching embedded resource, in the same way as Initialize.
		/// </summary>
		private StandardDataTypeCultureInfo LoadCultureInfo(Culture Culture)
		{
			using (var stream = DataTypeManager.Instance.GetDataTypeInfoStream(StringUtility.FormatInvariant("{0}-{1}.xml", GetDataTypeZipName(Name), Culture.LanguageName.ToString().ToLowerInvariant())))
			{
				if (stream == null)
				{
					var assembly = this.GetType().Assembly;
					string strAssemblyName = new AssemblyName(assembly.FullName).Name;
					string strResourceName = StringUtility.FormatInvariant("{0}.DataTypeInfo.{1}-{2}.xml", strAssemblyName, GetDataTypeResourceName(Name), Culture.LanguageName.ToString().ToLowerInvariant());
					using (var streamResource = assembly.GetManifestResourceStream(strResourceName))
					{
						return LoadCultureInfo(Culture, streamResource);
					}
				}
				else
				{
					return LoadCultureInfo(Culture, stream);
				}
			}
		}

		/// <summary>
		/// Reads optional sections that must appear in this order: title, abbrev, custom, render,
		/// render-range, multi-render, parse, parse-range, multi-parse, detect, title-tables. An
		/// absent section is skipped. An unknown or out-of-order element stays in readerChild and
		/// fails the final Verify.IsNull.
		/// </summary>
		private StandardDataTypeCultureInfo LoadCultureInfo(Culture Culture, Stream stream)
		{
			XmlReaderSettings settings = new XmlReaderSettings { XmlResolver = null };
            // The info object is created first, so the hooks and scorer loaders below all fill the
            // type that CreateCultureInfo returns.
            var info = this.CreateCultureInfo(Culture);
			using (var reader = XmlReader.Create(stream, settings))
			{
				reader.MoveToContent();
				using (var childNodeCollection = XmlUtility.ReadChildNodes(reader))
				{
					using (IEnumerator<XmlReader> enumerator = childNodeCollection.GetEnumerator())
					{
						// Title
						XmlReader readerChild = (enumerator.MoveNext() ? enumerator.Current : null);
						if (readerChild != null && readerChild.LocalName == "title")
						{
							using (readerChild)
							{
								info.Title = ParseRichText(readerChild);
								// The sort title is built from the plain text, with small-caps
								// runs upper-cased.
								info.SortTitle = SortTitleUtility.CreateSortTitle(ConvertFormatRunToPlainText(info.Title, Culture), Culture.LanguageName);
							}
							readerChild = (enumerator.MoveNext() ? enumerator.Current : null);
						}

						// Abbreviated Title
						if (readerChild != null && readerChild.LocalName == "abbrev")
						{
							using (readerChild)
							{
								info.AbbreviatedTitle = ParseRichText(readerChild);
							}
							readerChild = (enumerator.MoveNext() ? enumerator.Current : null);
						}

						// Custom Settings
						if (readerChild != null && readerChild.LocalName == "custom")
						{
							using (readerChild)
							{
								this.ReadCustomCultureInfo(readerChild, info);
							}
							readerChild = (enumerator.MoveNext() ? enumerator.Current : null);
						}

						// Render Formats
						if (readerChild != null && readerChild.LocalName == "render")
						{
							using (readerChild)
							{
								using (var renderChildNodeCollection = XmlUtility.ReadChildNodes(readerChild))
								{
									using (var renderEnumerator = renderChildNodeCollection.GetEnumerator())
									{
										var renderChild = (renderEnumerator.MoveNext() ? renderEnumerator.Current : null);
										if (renderChild != null && renderChild.LocalName == "formats")
										{
											using (renderChild)
											{
												// Formats keep document order, which matters because
												// FindBestRenderFormat returns the first match.
												info.RenderFormats = renderChild.SelectChildNodes(readerFormat =>
												{
													Verify.IsTrue(readerFormat.LocalName == "format");
													return new StandardDataTypeRenderFormat
													{
														Context = StandardDataTypeCache.SplitString(readerFormat.GetAttribute("context", "")),
														Style = ParseDataTypeRenderStyle(readerFormat.GetAttribute("style", "")),
														Case = StandardDataTypeCache.SplitString(readerFormat.GetAttribute("case", "")),
														Format = ParseRichText(readerFormat),
													};
												}).ToArray();
											}
											renderChild = (renderEnumerator.MoveNext() ? renderEnumerator.Current : null);
										}
										// The "render" element may contain only an optional
										// "formats" element.
										Verify.IsNull(renderChild);
									}
								}
							}
							readerChild = (enumerator.MoveNext() ? enumerator.Current : null);
						}

						// Render Range Delimiter
						if (readerChild != null && readerChild.LocalName == "render-range")
						{
							using (var readerRange = readerChild)
							{
								// Read moves into the element, so ReadElementContentAsString can
								// require a "delimiter" child; any other first child throws
								// XmlException.
								readerRange.Read();
								readerRange.MoveToContent();
								info.RenderRangeDelimiter = readerRange.ReadElementContentAsString("delimiter", "");
							}
							readerChild = (enumerator.MoveNext() ? enumerator.Current : null);
						}

						// Multi Render Delimiter
						if (readerChild != null && readerChild.LocalName == "multi-render")
						{
							using (var readerMultiRender = readerChild)
							{
								readerMultiRender.Read();
								readerMultiRender.MoveToContent();
								info.MultiRenderDelimiter = readerMultiRender.ReadElementContentAsString("delimiter", "");
							}
							readerChild = (enumerator.MoveNext() ? enumerator.Current : null);
						}

						// Parse
						if (readerChild != null && readerChild.LocalName == "parse")
						{
							using (readerChild)
							{
								using (var parseChildNodeCollection = XmlUtility.ReadChildNodes(readerChild))
								{
									using (var parseEnumerator = parseChildNodeCollection.GetEnumerator())
									{
										var parseChild = (parseEnumerator.MoveNext() ? parseEnumerator.Current : null);
										if (parseChild != null && parseChild.LocalName == "patterns")
										{
											using (parseChild)
											{
												// The patterns keep document order, which is the
												// order ParsePoint tries them in.
												info.ParsePatterns = parseChild.SelectChildNodes(readerPattern =>
												{
													Verify.IsTrue(readerPattern.LocalName == "pattern");
													return new StandardDataTypeParsePattern
													{
														Context = StandardDataTypeCache.SplitString(readerPattern.GetAttribute("context", "")),
														Expression = ReadPatternRegex(readerPattern),
													};
												}).ToArray();
											}
											parseChild = (parseEnumerator.MoveNext() ? parseEnumerator.Current : null);
										}
										if (parseChild != null && parseChild.LocalName == "scorers")
										{
											using (parseChild)
											{
												// Each scorer names a regex group, and its text
												// scorers are tried in order; the first non-null
												// score counts (see ScoreParseScorer).
												info.Scorers = parseChild.SelectChildNodes(readerScorer =>
												{
													Verify.IsTrue(readerScorer.LocalName == "scorer");
													return new StandardDataTypeParseScorer
													{
														GroupName = readerScorer.GetAttribute("group", ""),
														TextScorers = readerScorer.SelectChildNodes(readerText =>
														{
															// Each loader returns null for an element it doesn't
															// handle, so the first loader in this chain that
															// recognizes the element wins, and the order settles
															// any overlap. The cast gives the right-associative
															// ?? chain the common type TextScorer.
															TextScorer scorer = TextScorerText.Load(readerText) ??
																				TextScorerInteger.Load(readerText) ??
																				TextScorerDouble.Load(readerText) ??
																				StandardDataTypeTextScorerTitle.Load(readerText, info) ??
																				TextScorerRomanNumeral.Load(readerText) ??
																				TextScorerAlphabeticNumeral.Load(readerText) ??
																				TextScorerGreekNumeral.Load(readerText) ??
																				TextScorerNumberLetterNumeral.Load(readerText) ??
																				TextScorerNumberNumberLetterNumeral.Load(readerText) ??
																				TextScorerChineseNumeral.Load(readerText) ??
																				TextScorerSinoKoreanNumeral.Load(readerText) ??
																				(TextScorer) TextScorerNativeKoreanNumeral.Load(readerText) ??
																				TextScorerString.Load(readerText);

															// Ensure we caught something.
															Verify.IsNotNull(scorer);
															return scorer;
														}).ToArray(),
													};
												}).ToArray();
											}
											parseChild = (parseEnumerator.MoveNext() ? parseEnumerator.Current : null);
										}
										Verify.IsNull(parseChild);
									}
								}
							}
							readerChild = (enumerator.MoveNext() ? enumerator.Current : null);
						}

						// ParseRange
						if (readerChild != null && readerChild.LocalName == "parse-range")
						{
							using (var readerRange = readerChild)
							{
								// Natural ranges are on unless the attribute is exactly "false"; a
								// missing attribute counts as on.
								info.UsesNaturalRanges = readerRange.GetAttribute("natural") != "false";
								readerRange.Read();
								readerRange.MoveToContent();
								info.ParseRangeSplit = StandardDataTypeCache.CreateRegex(readerRange.ReadElementContentAsString("split", ""));
							}
							readerChild = (enumerator.MoveNext() ? enumerator.Current : null);
						}

						// MultiParse
						if (readerChild != null && readerChild.LocalName == "multi-parse")
						{
							using (var readerRange = readerChild)
							{
								// Each child's text becomes one split regex, kept in document
								// order for ParseStandardReferencesCore.
								info.MultiParseSplitRegexes = readerRange.SelectChildNodes(readerSplit => StandardDataTypeCache.CreateRegex(readerSplit.ReadElementContentAsString())).ToArray();
							}
							readerChild = (enumerator.MoveNext() ? enumerator.Current : null);
						}

						// Detect
						if (readerChild != null && readerChild.LocalName == "detect")
						{
							// These are set before reading, so any missing sub-element leaves an
							// empty collection.
							info.DetectPatterns = StandardDataTypeDetectPattern.EmptyCollection;
							info.PenalizePatterns = StandardDataTypeDetectPattern.EmptyCollection;
							info.IgnorePatterns = StandardDataTypeDetectPattern.EmptyCollection;
							using (readerChild)
							{
								using (var detectChildNodeCollection = XmlUtility.ReadChildNodes(readerChild))
								{
									using (var detectEnumerator = detectChildNodeCollection.GetEnumerator())
									{
										var detectChild = (detectEnumerator.MoveNext() ? detectEnumerator.Current : null);
										if (detectChild != null && detectChild.LocalName == "patterns")
										{
											using (detectChild)
											{
												info.DetectPatterns = ReadDetectPatterns(detectChild).ToArray();
											}
											detectChild = (detectEnumerator.MoveNext() ? detectEnumerator.Current : null);
										}
										if (detectChild != null && detectChild.LocalName == "penalize-patterns")
										{
											using (detectChild)
											{
												info.PenalizePatterns = ReadDetectPatterns(detectChild).ToArray();
											}
											detectChild = (detectEnumerator.MoveNext() ? detectEnumerator.Current : null);
										}
										if (detectChild != null && detectChild.LocalName == "ignore-patterns")
										{
											using (detectChild)
											{
												info.IgnorePatterns = ReadDetectPatterns(detectChild).ToArray();
											}
											detectChild = (detectEnumerator.MoveNext() ? detectEnumerator.Current : null);
										}
										// The sub-elements must appear in the order patterns,
										// penalize-patterns, ignore-patterns.
										Verify.IsNull(detectChild);
									}
								}
							}
							readerChild = (enumerator.MoveNext() ? enumerator.Current : null);
						}

						// Title Tables
						if (readerChild != null && readerChild.LocalName == "title-tables")
						{
							// Title tables map a table name to groups of titles, and each group
							// carries a value and its types.
							info.TitleTables = new TitleTableDictionary();
							using (var readerTitlesRoot = readerChild)
							{
								using (var titleTableCollection = XmlUtility.ReadChildNodes(readerTitlesRoot))
								{
									foreach (var readerTitleTable in titleTableCollection)
									{
										using (var readerTitleTableCurrent = readerTitleTable)
										{
											Verify.IsTrue(readerTitleTable.LocalName == "title-table");
											var strName = readerTitleTable.GetAttribute("name", "");
											var listTitleTable = new List<StandardDataTypeTitles>();
											using (var titlesCollection = XmlUtility.ReadChildNodes(readerTitleTable))
											{
												foreach (var readerTitles in titlesCollection)
												{
													using (var readerTitlesCurrent = readerTitles)
													{
														Verify.IsTrue(readerTitles.LocalName == "titles");
														var titles = new StandardDataTypeTitles
														{
															Value = readerTitles.GetAttribute("value", ""),
															Types = StandardDataTypeCache.SplitString(readerTitles.GetAttribute("type", "")),
														};

														var listTitles = new List<StandardDataTypeTitle>();
														using (var seqTitle = XmlUtility.ReadChildNodes(readerTitles))
														{
															foreach (var readerTitle in seqTitle)
															{
																using (var readerTitleCurrent = readerTitle)
																{
																	Verify.IsTrue(readerTitle.LocalName == "title");
																	var title = new StandardDataTypeTitle
																	{
																		Style = ParseDataTypeRenderStyle(readerTitle.GetAttribute("style", "")),
																		Score = ParseAttributeValueInteger(readerTitle.GetAttribute("score", "")) ?? 100,
																		IgnoreCase = XmlConvert.ToBoolean(readerTitle.GetAttribute("ignore-case", "") ?? "true"),
																		IgnorePunctuation = XmlConvert.ToBoolean(readerTitle.GetAttribute("ignore-punctuation", "") ?? "true"),
																		Text = StandardDataTypeCache.CacheString(readerTitle.ReadElementContentAsString()),
																	};
																	// The scoring text keeps punctuation only when the
																	// title does not ignore punctuation.
																	title.TextForScoring = StandardDataTypeCache.CacheString(TextScorer.PrepareTextForScoring(title.Text,
																		title.IgnorePunctuation ? PrepareTextOptions.None : PrepareTextOptions.PreservePunctuation));
																	listTitles.Add(title);
																}
															}
														}
														titles.Titles = listTitles.ToArray();
														listTitleTable.Add(titles);
													}
												}
											}
											info.TitleTables.Add(strName, listTitleTable.ToArray());
										}
									}
								}
							}
							// The tables don't change after loading, so spare capacity is
							// released.
							info.TitleTables.TrimExcess();

							readerChild = (enumerator.MoveNext() ? enumerator.Current : null);
						}
						// Anything left after title-tables is an unexpected element.
						Verify.IsNull(readerChild);
					}
				}
			}
			return info;
		}

		/// <summary>
		/// Builds one detect pattern per child element, each from that element's single regex
		/// child.
		/// </summary>
		private static IEnumerable<StandardDataTypeDetectPattern> ReadDetectPatterns(XmlReader readerDetect)
		{
			var collectionPatterns = new List<StandardDataTypeDetectPattern>();
			using (var childNodeCollection = XmlUtility.ReadChildNodes(readerDetect))
			{
				foreach (var readerPattern in childNodeCollection)
				{
					using (var readerPatternCurrent = readerPattern)
					{
						collectionPatterns.Add(new StandardDataTypeDetectPattern { Expression = ReadPatternRegex(readerPattern) });
					}
				}
			}
			return collectionPatterns;
		}

		/// <summary>
		/// The element must have exactly one child, named "regex", and its text is compiled through
		/// StandardDataTypeCache.CreateRegex.
		/// </summary>
		private static Regex ReadPatternRegex(XmlReader readerPattern)
		{
			using (var childNodeCollection = XmlUtility.ReadChildNodes(readerPattern))
			{
				using (IEnumerator<XmlReader> iterator = childNodeCollection.GetEnumerator())
				{
					Verify.IsTrue(iterator.MoveNext());
					Verify.IsTrue(iterator.Current.LocalName == "regex");
					Regex regex;
					using (var readerRegex = iterator.Current)
					{
						regex = StandardDataTypeCache.CreateRegex(readerRegex.ReadElementContentAsString());
					}
					Verify.IsFalse(iterator.MoveNext());

					return regex;
				}
			}
		}

		/// <summary>
		/// Gets the cutoff indexes.
		/// </summary>
		/// <remarks>
		/// Returns one cutoff index for each distinct capture index in <paramref name="captures"/>.
		/// 
		/// The indexes returned are the unique indices of <paramref name="captures"/> starting from the length of the string (nFinalCutoff) and going in right to left order. The first entry is <paramref name="nFinalCutoff"/>.
		/// </remarks>
		private static IEnumerable<int> GetCutoffIndexes(CaptureCollection captures, int nFinalCutoff)
		{
			int nLastCutoff = nFinalCutoff;
			yield return nLastCutoff;
			if (captures != null)
			{
				int nCurrentCutoff = nFinalCutoff;
				// Walks the captures from last to first and yields an index only when it differs
				// from the last one yielded. Example: a final cutoff of 20 with captures at 8, 14
				// and 14 yields 20, 14, 8.
				for (int i = captures.Count - 1; i >= 0; i--)
				{
					int nIndex = captures[i].Index;
					if (nIndex != nCurrentCutoff)
					{
						nCurrentCutoff = nIndex;
						nLastCutoff = nCurrentCutoff;
						yield return nLastCutoff;
					}
				}
			}
		}

		/// <summary>
		/// Turns mixed content into runs: an "i" element marks italic, an "sc" element marks small
		/// caps, plain text has no formatting, and any other element throws FormatException.
		/// </summary>
		private static ReadOnlyCollection<StandardDataTypeFormatRun> ParseRichText(XmlReader readerFormat)
		{
			List<StandardDataTypeFormatRun> listFormat = new List<StandardDataTypeFormatRun>();
			XmlUtility.ForEachChildNode(readerFormat, reader =>
			{
				StandardDataTypeFormatRun run = new StandardDataTypeFormatRun();
				switch (reader.NodeType)
				{
				case XmlNodeType.Element:
					if (reader.Name == "i")
					{
						run.Formatting = StandardDataTypeFormatRunFormatting.Italic;
					}
					else if (reader.Name == "sc")
					{
						run.Formatting = StandardDataTypeFormatRunFormatting.SmallCaps;
					}
					else
					{
						throw new FormatException();
					}
					run.Text = reader.ReadElementContentAsString();
					break;
				case XmlNodeType.Text:
					run.Text = reader.Value;
					break;
				}
				// Other node types reach this line too and add a run with default formatting and
				// no text set.
				listFormat.Add(run);
			});
			listFormat.TrimExcess();
			return listFormat.AsReadOnly();
		}

		private static DataTypeRenderStyle ParseDataTypeRenderStyle(string strStyle)
		{
			// Null or empty gives None, which FindBestRenderFormat treats as matching any style.
			if (string.IsNullOrEmpty(strStyle))
			{
				return DataTypeRenderStyle.None;
			}
			DataTypeRenderStyle eStyle = DataTypeRenderStyle.None;
			var arrayStyles = XmlUtility.SplitAttributeValue(strStyle);
			// The listed names are OR-ed together; for example, "long" and "display" give Long |
			// Display, and an unknown name throws FormatException.
			foreach (var strThis in arrayStyles)
			{
				switch (strThis)
				{
				case "long":
					eStyle |= DataTypeRenderStyle.Long;
					break;
				case "medium":
					eStyle |= DataTypeRenderStyle.Medium;
					break;
				case "short":
					eStyle |= DataTypeRenderStyle.Short;
					break;
				case "display":
					eStyle |= DataTypeRenderStyle.Display;
					break;
				default:
					throw new FormatException("Unrecognized render style: " + strThis);
				}
			}
			return eStyle;
		}

		private static int? ParseAttributeValueInteger(string strValue)
		{
			if (string.IsNullOrEmpty(strValue))
			{
				return null;
			}
			// NumberStyles.None accepts digits only, so a sign, a space or a decimal point throws
			// FormatException, and a value beyond the int range throws OverflowException.
			return int.Parse(strValue, NumberStyles.None, CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Matches the whole parse pattern and then scores each successful named group. No match,
		/// or a group that no text scorer claims, returns false so the next pattern can try. A
		/// group scored 0 returns true with null, which stops the remaining patterns. Otherwise the
		/// lowest group score, starting from 100, goes by ref to BuildParsedReferenceCore, which
		/// builds the reference and may adjust the score.
		/// </summary>
		private bool TryParsePattern(string strText, Culture Culture, StandardDataTypeParsePattern pattern, StandardDataTypeParseScorer[] scorers, string strContextType, object context, StandardDataTypeParseSettings settings, out StandardReference reference, out int nScore)
		{
			var matchParse = pattern.Expression.Match(strText);
			if (!matchParse.Success)
			{
				reference = null;
				nScore = 0;
				return false;
			}
			ScoreTextSettings scoreSettings = ScoreTextSettings.None;
			// Only the Strict flag of the parse settings is passed on to the text scorers.
			if ((settings & StandardDataTypeParseSettings.Strict) == StandardDataTypeParseSettings.Strict)
			{
				scoreSettings |= ScoreTextSettings.Strict;
			}
			var fields = new SortedList<string, object>();
			int nBestScore = 100;
			foreach (var scorer in scorers)
			{
				// Groups the pattern lacks, or that did not take part in the match, are skipped
				// and don't affect the score.
				Group group = matchParse.Groups[scorer.GroupName];
				if (group.Success)
				{
					int? nScorerScore = ScoreParseScorer(group, Culture, scorer, fields, scoreSettings);
					if (nScorerScore == 0 && nScorerScore != null)
					{
						reference = null;
						nScore = 0;
						return true;
					}
					if (nScorerScore == null)
					{
						reference = null;
						nScore = 0;
						return false;
					}
					// Example: group scores of 90 and 70 give 70; with no scored groups the score
					// stays 100.
					nBestScore = Math.Min(nScorerScore.Value, nBestScore);
				}
			}

			nScore = nBestScore;
			// nScore enters as the lowest group score and can be changed by the derived builder.
			reference = BuildParsedReferenceCore(fields, Culture, strContextType, context, settings, ref nScore);
			if (reference == null)
			{
				// A null reference makes this pattern fail, so ParsePoint tries the next one.
				nScore = 0;
				return false;
			}

			return true;
		}

		/// <summary>
		/// Receives the fields gathered by the text scorers, keyed by string, and may lower or
		/// raise nScore; returning null makes the pattern fail.
		/// </summary>
		protected abstract StandardReference BuildParsedReferenceCore(SortedList<string, object> listFields, Culture culture, string strContextType, object context, StandardDataTypeParseSettings settings, ref int nScore);

        /// <summary>
        /// Returns the first non-null score among the scorer's text scorers; null means no text
        /// scorer claimed the group's text. Each text scorer receives listFields, so a successful
        /// one can add the values it parsed.
        /// </summary>
        private static int? ScoreParseScorer(Group group, Culture culture, StandardDataTypeParseScorer scorer, SortedList<string, object> listFields, ScoreTextSettings settings)
		{
			foreach (TextScorer textScorer in scorer.TextScorers)
			{
				int? nTestScore = textScorer.ScoreText(group.Value, culture, listFields, settings);
				if (nTestScore != null)
				{
					return nTestScore;
				}
			}

			return null;
		}
		/// <summary>
		/// Returns the first format in document order whose context list, style and case all match.
		/// A null context or case list matches anything, and style None matches any requested
		/// style; otherwise the format must include every requested flag. Example: a format styled
		/// Long | Short matches a request for Short but not one for Long | Medium.
		/// </summary>
		private static StandardDataTypeRenderFormat FindBestRenderFormat(DataTypeRenderStyle style, string strContextType, string strRenderCase, StandardDataTypeRenderFormat[] arrayFormats)
		{
			foreach (var format in arrayFormats)
			{
				if (format.Context == null || Array.IndexOf(format.Context, strContextType) >= 0)
				{
					if (format.Style == DataTypeRenderStyle.None || (format.Style & style) == style)
					{
						if (format.Case == null || Array.IndexOf(format.Case, strRenderCase) >= 0)
						{
							return format;
						}
					}
				}
			}

			throw new InvalidOperationException(string.Format("Could not find render format (Context: {0}, Case: {1})", strContextType, strRenderCase));
		}
		#endregion
	}
}
