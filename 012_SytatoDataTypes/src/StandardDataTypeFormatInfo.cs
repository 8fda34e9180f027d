using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Sytato.Globalization;
using Sytato.RichText;
using Sytato.Utility;

namespace Sytato.DataTypes
{
	/// <summary>Provides access to formatting facilities for a <see cref="StandardDataType&lt;TReference&gt;" />.</summary>
	/// <typeparam name="StandardReference">The type of references supported by the data type.</typeparam>
    public class StandardDataTypeFormatInfo<StandardReference> : DataTypeFormatInfo
        where StandardReference : DataTypeReference
    {
        private readonly StandardDataType<StandardReference> m_dt;
        /// <summary>
        /// Holds the same culture passed to the base constructor, kept here as a field of this
        /// class.
        /// </summary>
        private readonly Culture m_culture;
        private readonly StandardDataTypeCultureInfo m_infoCulture;

		/// <summary>Initializes a new instance of the <see cref="StandardDataTypeFormatInfo&lt;TReference&gt;" /> class.</summary>
		/// <param name="dt">The owning data type.</param>
		/// <param name="culture">The culture supported by the format info.</param>
		/// <param name="infoCulture">The supporting culture information.</param>
		public StandardDataTypeFormatInfo(
			StandardDataType<StandardReference> dt,
			Culture culture,
			StandardDataTypeCultureInfo infoCulture)
			: base(culture)
        {
			m_dt = dt;
			m_culture = culture;
			m_infoCulture = infoCulture;
		}

		#region DataTypeFormatInfo Overrides

		/// <summary>Gets the data type whose formatting capabilities are encapsulated by this instance.</summary>
		/// <value>The data type.</value>
		public override DataType DataType
		{
			get { return m_dt; }
		}

		/// <summary>Gets the culture-sensitive title accessor.</summary>
		/// <value>The culturally specific title information.</value>
		protected StandardDataTypeCultureInfo CultureInfo
		{
			get { return m_infoCulture; }
		}

		/// <summary>Gets the content of the <see cref="Title" /> property.</summary>
		/// <returns>The content of the <see cref="Title" /> property.</returns>
		protected override string GetTitleCore()
		{
			// The title is converted from its format run on every read. Nothing is cached.
			return StandardDataType<StandardReference>.ConvertFormatRunToPlainText(m_infoCulture.Title, m_culture);
		}

		/// <summary>Gets the content of the <see cref="RichTextTitle" /> property.</summary>
		/// <returns>The content of the <see cref="RichTextTitle" /> property.</returns>
		protected override ReadOnlyCollection<RichTextElement> GetRichTextTitleCore()
		{
			// ToArray materializes the conversion, so the read-only collection is a fixed snapshot
			// rather than a lazy sequence.
			return StandardDataType<StandardReference>.ConvertFormatRunToRichText(m_infoCulture.Title).ToArray().AsReadOnly<RichTextElement>();
		}

		/// <summary>Gets the content of the <see cref="SortTitle" /> property.</summary>
		/// <returns>The content of the <see cref="SortTitle" /> property.</returns>
		protected override string GetSortTitleCore()
		{
			return m_infoCulture.SortTitle;
		}

		/// <summary>Gets the content of the <see cref="AbbreviatedTitle" /> property.</summary>
		/// <returns>The content of the <see cref="AbbreviatedTitle" /> property.</returns>
		protected override string GetAbbreviatedTitleCore()
		{
			return StandardDataType<StandardReference>.ConvertFormatRunToPlainText(m_infoCulture.AbbreviatedTitle, m_culture);
		}

		/// <summary>Gets the content of the <see cref="RichTextAbbreviatedTitle" /> property.</summary>
		/// <returns>The content of the <see cref="RichTextAbbreviatedTitle" /> property.</returns>
		protected override ReadOnlyCollection<RichTextElement> GetRichTextAbbreviatedTitleCore()
		{
			return StandardDataType<StandardReference>.ConvertFormatRunToRichText(m_infoCulture.AbbreviatedTitle).ToArray().AsReadOnly<RichTextElement>();
		}

		/// <summary>Gets the content of the <see cref="PrimaryAlias" /> property.</summary>
		/// <returns>The content of the <see cref="PrimaryAlias" /> property.</returns>
		protected override string GetPrimaryAliasCore()
		{
			return m_dt.GetPrimaryAliasForSupportedCulture(m_culture);
		}

		/// <summary>Gets the content of the <see cref="MultiRenderDelimiter" /> property.</summary>
		/// <returns>The content of the <see cref="MultiRenderDelimiter" /> property.</returns>
		protected override string GetMultiRenderDelimiterCore()
		{
			return m_infoCulture.MultiRenderDelimiter;
		}

		/// <summary>Renders a single formatted data type reference.</summary>
		/// <param name="reference">The data type reference to render.</param>
		/// <param name="style">The rendering style.</param>
		/// <param name="context">The caller-supplied rendering context; may be <see langword="null" />.</param>
		/// <returns>The rendered reference.</returns>
		protected override string RenderReferenceCore(DataTypeReference reference, DataTypeRenderStyle style, object context)
		{
			StandardReference ar = m_dt.CastReference(reference, "reference");
			
			// The culture info of this instance is passed along, so rendering follows this format
			// info's culture and not the one stored on the reference.
			return m_dt.RenderStandardReference(ar, m_infoCulture, style, context);
		}

		/// <summary>Renders a rich text version of a single formatted data type reference.</summary>
		/// <param name="reference">The data type reference to render.</param>
		/// <param name="style">The rendering style.</param>
		/// <param name="context">The caller-supplied rendering context; may be <see langword="null" />.</param>
		/// <returns>A rich text version of the formatted data type reference.</returns>
		protected override IEnumerable<RichTextElement> RenderRichTextReferenceCore(DataTypeReference reference, DataTypeRenderStyle style, object context)
		{
			StandardReference ar = m_dt.CastReference(reference, "reference");

			return m_dt.RenderRichTextStandardReference(ar, m_infoCulture, style, context);
		}

		/// <summary>Renders any formatted data type references supported by this data type.</summary>
        /// <param name="seqReferences">The sequence of data type references to render.</param>
        /// <param name="style">The rendering style.</param>
        /// <param name="context">The caller-supplied rendering context; may be <see langword="null" />.</param>
        /// <returns>The string version of the formatted data type reference.</returns>
		protected override RenderedReferenceCollection RenderReferencesCore(IEnumerable<DataTypeReference> seqReferences, DataTypeRenderStyle style, object context)
        {
            // Output for [A, B, C] is ("", A, ""), (delim, B, ""), (delim, C, ""). The delimiter
            // always goes in front of each later item and never after the last one.
            using (IEnumerator<DataTypeReference> iterator = seqReferences.GetEnumerator())
            {
                if (!iterator.MoveNext())
                {
                    // An empty sequence returns the shared Empty collection without rendering
                    // anything.
                    return RenderedReferenceCollection.Empty;
                }

                StandardReference refPrev = m_dt.CastReference(iterator.Current, "listReferences");

                // A null cast result is rejected as ArgumentOutOfRangeException naming
                // seqReferences.
                if (refPrev == null)
                {
                    throw new ArgumentOutOfRangeException("seqReferences");
                }

                // Only the first reference is rendered with the caller's context.
                string strPrevRanged = this.RenderReferenceCore(refPrev, style, context);

				if (!iterator.MoveNext())
				{
					// A single reference returns early without allocating the list.
					return new RenderedReferenceCollection(new[] { new RenderedReference(refPrev, string.Empty, strPrevRanged, string.Empty) });
				}

				var result = new List<RenderedReference>();
				
				result.Add(new RenderedReference(refPrev, string.Empty, strPrevRanged, string.Empty));

                // The delimiter is read once, so every separator in one call is the same.
                string strMultiRenderDelimiter = m_infoCulture.MultiRenderDelimiter;
                StandardReference refCurrent;

                do
                {
                    refCurrent = m_dt.CastReference(iterator.Current, "listReferences");

                    if (refCurrent == null)
                    {
                        throw new ArgumentOutOfRangeException("seqReferences");
                    }

                    // Each later reference gets the previous reference as its context in place of
                    // the caller's context. Its rendering may therefore depend on its predecessor,
                    // and reordering the input can change the text.
                    result.Add(new RenderedReference(refCurrent, strMultiRenderDelimiter, this.RenderReferenceCore(refCurrent, style, refPrev), string.Empty));

                    refPrev = refCurrent;
                }
                while (iterator.MoveNext());

                return new RenderedReferenceCollection(result);
			}
        }

        /// <summary>Parses a data type reference.</summary>
        /// <param name="strText">The data type reference text to parse.</param>
        /// <param name="settings">The settings used to affect parsing behavior.</param>
        /// <returns>A parsed data type reference.</returns>
		protected override DataTypeReference ParseReferenceCore(string strText, ParseReferenceSettings settings)
        {
            // Parsing support is checked before anything else, so an unsupported data type throws
            // NotSupportedException even for null text.
            if (!m_dt.CanParse)
            {
                throw new NotSupportedException();
            }

            // A null settings value is treated as ParseReferenceSettings.None, giving no context
            // and no flexible parsing.
            if (settings == null)
            {
                settings = ParseReferenceSettings.None;
            }

            // Only a value equal to true selects flexible parsing. Any other value parses
            // strictly.
            return m_dt.ParseStandardReference(
                strText, 
				m_infoCulture,
                settings.Context, 
                settings.IsFlexible == true ? StandardDataTypeParseSettings.FlexibleParsing : StandardDataTypeParseSettings.None);
        }

        /// <summary>Parses a data type reference, producing a score for determining its fitness.</summary>
        /// <param name="strText">The data type reference text to parse.</param>
        /// <param name="settings">The settings used to affect parsing behavior.</param>
        /// <param name="nScore">The calculated score for the parsed reference.</param>
        /// <returns>A parsed data type reference.</returns>
		protected override DataTypeReference ParseReferenceCore(string strText, ParseReferenceSettings settings, out int nScore)
        {
            if (!m_dt.CanParse)
            {
                throw new NotSupportedException();
            }

            if (settings == null)
            {
                settings = ParseReferenceSettings.None;
            }

            return m_dt.ParseStandardReference(
                strText,
				m_infoCulture,
                settings.Context, 
                settings.IsFlexible == true ? StandardDataTypeParseSettings.FlexibleParsing : StandardDataTypeParseSettings.None,
                out nScore);
        }

        /// <summary>Parses multiple data type references.</summary>
        /// <param name="strText">The data type reference text to parse.</param>
        /// <param name="settings">The settings used to affect parsing behavior.</param>
        /// <returns>The full collection of scored, parsed data type references.</returns>
		protected override ParsedReferenceCollection ParseReferencesCore(string strText, ParseReferenceSettings settings)
        {
            if (!m_dt.CanParse)
            {
                throw new NotSupportedException();
            }

            if (settings == null)
            {
                settings = ParseReferenceSettings.None;
            }

            return m_dt.ParseStandardReferences(
                strText,
				m_infoCulture,
                settings.Context, 
                settings.IsFlexible == true ? StandardDataTypeParseSettings.FlexibleParsing : StandardDataTypeParseSettings.None);
        }

        /// <summary>Detects multiple data type references using a heuristic algorithm.</summary>
        /// <param name="strText">The text to search for data type references.</param>
        /// <param name="nStartIndex">The index at which to start searching.</param>
        /// <param name="context">The data type specific reference detection context; may be <see langword="null" />.</param>
        /// <returns>The data type references that were detected.</returns>
		protected override ParsedReferenceCollection DetectReferencesCore(string strText, int nStartIndex, object context)
        {
            // Detection support is checked first. The text and start index are passed on
            // unchecked.
            if (!m_dt.CanDetect)
            {
                throw new NotSupportedException();
            }

			return m_dt.DetectStandardReferences(strText, nStartIndex, m_infoCulture, context);
        }

		/// <summary>Gets the tokens that are valid at the start of a data type detection.</summary>
		/// <returns>A collection of valid start tokens.</returns>
		protected override IEnumerable<string> GetValidStartTokensCore()
		{
			// This check runs at call time. The query below is deferred and is evaluated only when
			// the tokens are enumerated.
			if (!m_dt.CanDetect)
			{
				throw new NotSupportedException();
			}

			// A token ends at a space, one of these punctuation marks, an apostrophe or a digit.
			char[] achSplit =
				new[]
				{
					' ', ',', ';', ':', '!', '.', '\'', '’',
					'0', '1', '2', '3', '4', '5', '6', '7', '8', '9'
				};

			// The search starts at index 1, so a leading digit or mark stays in the token. For
			// example, "1Cor" gives "1cor", "Song of Songs" gives "song", and a one-character
			// title is kept whole. An empty title text makes IndexOfAny throw when the sequence is
			// enumerated. Lowercasing before Distinct merges case variants of the same token.
			return
				(from table in m_infoCulture.TitleTables.Values
				from titles in table
				from title in titles.Titles
				let text = title.Text
				let indexOfSplit = text.IndexOfAny(achSplit, 1)
				let first = indexOfSplit != -1 ? text.Substring(0, indexOfSplit) : text
				select first.ToLowerInvariant())
			.Distinct();
		}

		/// <summary>Converts the provided reference to citation fields, which can be used to find a sourceInfo for it.</summary>
		/// <param name="reference">The reference to convert.</param>
		/// <returns>The readonly dictionary of citation fields.</returns>
		protected override ReadOnlyDictionary<string, string> ConvertReferenceToCitationFieldsCore(DataTypeReference reference)
		{
			// No null check is made here. The public wrapper has already rejected null.
			return m_dt.ConvertStandardReferenceToCitationFields(m_dt.CastReference(reference, "reference"), m_infoCulture);
		}

        #endregion
	}
}
