using System;
using System.Collections.Generic;
using Sytato.Globalization;
using Sytato.Utility;

namespace Sytato.DataTypes
{
	/// <summary>
	/// Provides localized data type information for a culture.
	/// </summary>
	[ObjectiveCVisible]
	public abstract class DataTypeFormatInfo
	{
		/// <summary>
		/// Gets the culture under which the display strings were formatted.
		/// Never null.
		/// </summary>
		public Culture Culture => m_culture;

		/// <summary>
		/// Gets the title of this data type.  Primarily used for parsing and rendering references.
		/// </summary>
		/// <remarks>
		/// E.g. the Bible data type provides "Scripture" for a title.
		/// <para/>
		/// The title is typically used as the expanded abbreviation of the <see cref="PrimaryAlias"/>.
		/// </remarks>
		public string Title => GetTitleCore();

		/// <summary>
		/// Gets the sort title of this data type.  Primarily used for rendering sorted lists.
		/// </summary>
		public string SortTitle => GetSortTitleCore();

		/// <summary>
		/// Gets the primary abbreviated name (alias) of this data type.
		/// </summary>
		/// <remarks>
		/// E.g. the Bible data type provides "ESV" for an alias if it is an ESV data type.
		/// <para />
		/// Markup tags containing the data type will use the primary alias as the type name.
		/// </remarks>
		public string PrimaryAlias => GetPrimaryAliasCore();

		/// <summary>
		/// Renders the reference.
		/// </summary>
		/// <param name="reference">The reference.</param>
		/// <param name="style">The style in which to render the reference.</param>
		/// <returns>The rendering.</returns>
		public string RenderReference(DataTypeReference reference, DataTypeRenderStyle style)
		{
			// A null context means no extra rendering information is passed.
			return RenderReference(reference, style, null);
		}

		/// <summary>
		/// Renders the reference with the specified transient context.
		/// </summary>
		/// <param name="reference">The reference.</param>
		/// <param name="style">The style in which to render the reference.</param>
		/// <param name="context">A transient parameter used to communicate additional information about how to render the text
		/// that is not part of the data type's format info.  Available data types should ignore this if unknown.</param>
		/// <returns>The rendering.</returns>
		/// <remarks>
		/// The <paramref name="context"/> parameter is used to communicate the culture in which the
		/// reference is being rendered.
		/// </remarks>
		public string RenderReference(DataTypeReference reference, DataTypeRenderStyle style, object context)
		{
			// This layer checks only for null and the style; whether the reference has the right
			// data type is left to the core.
			if (reference == null)
				throw new ArgumentNullException(nameof(reference));
			if (!DataTypeAlgorithms.IsValidRenderStyle(style))
				throw new ArgumentOutOfRangeException(nameof(style));

			return RenderReferenceCore(reference, style, context);
		}

		/// <summary>
		/// Renders the set of references.
		/// </summary>
		/// <param name="seqReferences">The set of references to be rendered.</param>
		/// <param name="style">The style in which to render the reference.</param>
		/// <returns>The rendering, which indicates the character ranges (incl. leading and trailing punctuation)
		/// of the text representing the rendering of each reference.</returns>
		/// <exception cref="ArgumentNullException">Argument is null.</exception>
		/// <exception cref="ArgumentOutOfRangeException">Style parameter is out of range.</exception>
		/// <remarks>
		/// This should be used instead of RenderReference() because there is a greater chance that an
		/// implementation may be able to optimize the rendering of the complete set of references.
		/// </remarks>
		public RenderedReferenceCollection RenderReferences(IEnumerable<DataTypeReference> seqReferences, DataTypeRenderStyle style)
		{
			// Null context is passed, the same as the single-reference overload.
			return RenderReferences(seqReferences, style, null);
		}

		/// <summary>
		/// Renders the set of references with the specified transient context.
		/// </summary>
		/// <param name="seqReferences">The set of references to be rendered.</param>
		/// <param name="style">The style in which to render the reference.</param>
		/// <param name="context">A transient parameter used to communicate additional information about how to render the text
		/// that is not part of the data type's format info.  Available data types should ignore this if unknown.</param>
		/// <returns>The rendering, which indicates the character ranges (incl. leading and trailing punctuation)
		/// of the text representing the rendering of each reference.</returns>
		/// <exception cref="ArgumentNullException">Argument is null.</exception>
		/// <exception cref="ArgumentOutOfRangeException">Style parameter is out of range.</exception>
		/// <remarks>
		/// The <paramref name="context"/> parameter is used to communicate the culture in which the
		/// reference is being rendered.
		/// </remarks>
		public RenderedReferenceCollection RenderReferences(IEnumerable<DataTypeReference> seqReferences, DataTypeRenderStyle style,
			object context)
		{
			if (seqReferences == null)
				throw new ArgumentNullException(nameof(seqReferences));
			if (!DataTypeAlgorithms.IsValidRenderStyle(style))
				throw new ArgumentOutOfRangeException(nameof(style));

			return RenderReferencesCore(seqReferences, style, context);
		}

		/// <summary>
		/// Parses a reference from the specified text.
		/// </summary>
		/// <param name="strText">The text to be parsed.</param>
		/// <returns>The parsed reference.</returns>
		/// <exception cref="ArgumentNullException">Argument is null.</exception>
		/// <exception cref="FormatException">Invalid format.</exception>
		public DataTypeReference ParseReference(string strText)
		{
			return ParseReference(strText, null);
		}

		/// <summary>
		/// Parses a reference from the specified text.
		/// </summary>
		/// <param name="strText">The text to be parsed.</param>
		/// <param name="nScore">Receives the confidence score with which we believe the text is actually a reference
		/// of this data type.  Score ranges from 0 to 100, where 0 indicates no overlap and 100 indicates a
		/// definitive match.</param>
		/// <returns>The parsed reference, or null if unable to parse.</returns>
		/// <exception cref="ArgumentNullException">Argument is null.</exception>
		public DataTypeReference ParseReference(string strText, out int nScore)
		{
			return ParseReference(strText, null, out nScore);
		}

		/// <summary>
		/// Parses a reference from the specified text with the given parsing settings.
		/// </summary>
		/// <param name="strText">The text to be parsed.</param>
		/// <param name="settings">The parsing settings, or null to use default settings</param>
		/// <returns>The parsed reference, or null if unable to parse.</returns>
		/// <exception cref="ArgumentNullException">Argument is null.</exception>
		public DataTypeReference ParseReference(string strText, ParseReferenceSettings settings)
		{
			// This wrapper does no null check, so whether a null text throws depends on the core.
			return ParseReferenceCore(strText, settings);
		}

		/// <summary>
		/// Parses a reference from the specified text with the given parsing settings.
		/// </summary>
		/// <param name="strText">The text to be parsed.</param>
		/// <param name="settings">The parsing settings, or null to use default settings</param>
		/// <param name="nScore">Receives the confidence score with which we believe the text is actually a reference
		/// of this data type.  Score ranges from 0 to 100, where 0 indicates no overlap and 100 indicates a
		/// definitive match.</param>
		/// <returns>The parsed reference, or null if unable to parse.</returns>
		/// <exception cref="ArgumentNullException">Text parameter is null.</exception>
		public DataTypeReference ParseReference(string strText, ParseReferenceSettings settings, out int nScore)
		{
			// No null check is done here either, despite the documented exception.
			return ParseReferenceCore(strText, settings, out nScore);
		}

		/// <summary>
		/// Parses any references of this data type present in a string of text. Like
		/// <see cref="ParseReference(string)"/>, but will parse all of the references results rather than just one.
		/// </summary>
		/// <param name="strText">The text to be parsed.</param>
		/// <returns>The collection of parsed references.</returns>
		/// <exception cref="ArgumentNullException">Thrown if text is null.</exception>
		public ParsedReferenceCollection ParseReferences(string strText)
		{
			return ParseReferences(strText, null);
		}

		/// <summary>
		/// Parses any references of this data type present in a string of text with a given
		/// set of parse settings to guide the parsing.  Like
		/// <see cref="ParseReference(string, ParseReferenceSettings)"/>, but will parse all of the references results rather than just one.
		/// </summary>
		/// <param name="strText">The text to be parsed.</param>
		/// <param name="settings">The parsing settings.</param>
		/// <returns>The collection of parsed references.</returns>
		/// <exception cref="ArgumentNullException">Thrown if text is null.</exception>
		public ParsedReferenceCollection ParseReferences(string strText, ParseReferenceSettings settings)
		{
			// Null checks and default settings are left to the core.
			return ParseReferencesCore(strText, settings);
		}

		/// <summary>
		/// Similar to <see cref="ParseReferences(string, ParseReferenceSettings)"/>, but works on a
		/// string fragment.
		/// </summary>
		/// <param name="segment">A segment of text to parse.</param>
		/// <returns>A collection of data type references.</returns>
		public ParsedReferenceCollection DetectReferences(StringSegment segment)
		{
			// Always passes a null context; callers cannot supply one.
			return DetectReferencesCore(segment, null);
		}

		/// <summary>
		/// Gets a collection of strings, any one of which could validly start a reference of this data type.
		/// </summary>
		/// <returns>The list of tokens.</returns>
		/// <remarks>
		/// Used to optimize data type detection so that we may eliminate data types from consideration.
		/// </remarks>
		public IEnumerable<string> GetValidStartTokens() => GetValidStartTokensCore();

		/// <summary>
		/// Initializes a new instance of this class.
		/// </summary>
		/// <param name="culture">The culture of this format info.</param>
		protected DataTypeFormatInfo(Culture culture)
		{
			// A null culture is not rejected here, although Culture is documented as never null.
			m_culture = culture;
		}

		/// <summary>
		/// Gets the data type for which this format information applies.
		/// </summary>
		public abstract DataType DataType { get; }

		/// <summary>
		/// Gets the title.
		/// </summary>
		/// <returns>The title.</returns>
		/// <seealso cref="Title"/>
		protected abstract string GetTitleCore();

		/// <summary>
		/// Gets the sort title.
		/// </summary>
		/// <returns>The sort title.</returns>
		/// <seealso cref="SortTitle"/>
		protected abstract string GetSortTitleCore();

		/// <summary>
		/// Gets the primary alias.
		/// </summary>
		/// <returns>The primary alias.</returns>
		/// <seealso cref="PrimaryAlias"/>
		protected abstract string GetPrimaryAliasCore();

		/// <summary>
		/// Renders the specified reference.
		/// </summary>
		/// <param name="reference">The reference.</param>
		/// <param name="style">The requested render style.</param>
		/// <param name="context">A transient parameter used to communicate additional information about how to render the text
		/// that is not part of the data type's format info.  Available data types should ignore this if unknown.</param>
		/// <returns>The rendered reference.</returns>
		/// <seealso cref="RenderReference(DataTypeReference,DataTypeRenderStyle,System.Object)"/>
		protected abstract string RenderReferenceCore(DataTypeReference reference, DataTypeRenderStyle style, object context);

		/// <summary>
		/// Renders a set of references with the specified context.
		/// </summary>
		/// <param name="seqReferences">The set of references.</param>
		/// <param name="style">The requested render style.</param>
		/// <param name="context">A transient parameter used to communicate additional information about how to render the text
		/// that is not part of the data type's format info.  Available data types should ignore this if unknown.</param>
		/// <returns>The rendered result.</returns>
		/// <seealso cref="RenderReferences(System.Collections.Generic.IEnumerable{DataTypeReference},DataTypeRenderStyle,object)"/>
		protected abstract RenderedReferenceCollection RenderReferencesCore(IEnumerable<DataTypeReference> seqReferences, DataTypeRenderStyle style, object context);

		/// <summary>
		/// Parses a reference from the specified text with the given parsing settings.
		/// </summary>
		/// <param name="strText">The text to be parsed.</param>
		/// <param name="settings">The parsing settings, or null to use default settings</param>
		/// <returns>The parsed reference, or null if unable to parse.</returns>
		/// <seealso cref="ParseReference(string, ParseReferenceSettings)"/>
		protected abstract DataTypeReference ParseReferenceCore(string strText, ParseReferenceSettings settings);

		/// <summary>
		/// Parses a reference from the specified text with the given parsing settings.
		/// </summary>
		/// <param name="strText">The text to be parsed.</param>
		/// <param name="settings">The parsing settings, or null to use default settings</param>
		/// <param name="nScore">Receives the confidence score with which we believe the text is actually a reference
		/// of this data type.  Score ranges from 0 to 100, where 0 indicates no overlap and 100 indicates a
		/// definitive match.</param>
		/// <returns>The parsed reference, or null if unable to parse.</returns>
		/// <seealso cref="ParseReference(string, ParseReferenceSettings, out int)"/>
		protected abstract DataTypeReference ParseReferenceCore(string strText, ParseReferenceSettings settings, out int nScore);

		/// <summary>
		/// Parses references from a string of text.
		/// </summary>
		/// <param name="strText">The text to be parsed.</param>
		/// <param name="settings">The settings, or null to use default settings.</param>
		/// <returns>The collection of parsed references.</returns>
		/// <seealso cref="ParseReferences(string, ParseReferenceSettings)"/>
		protected abstract ParsedReferenceCollection ParseReferencesCore(string strText, ParseReferenceSettings settings);

		/// <summary>
		/// Similar to <see cref="ParseReferences(string, ParseReferenceSettings)"/>, but works on a
		/// string fragment.
		/// </summary>
		/// <param name="segment">A segment of text to parse.</param>
		/// <param name="context">The context.</param>
		/// <returns>A collection of data type references.</returns>
		/// <seealso cref="DetectReferences(StringSegment)" />
		protected abstract ParsedReferenceCollection DetectReferencesCore(StringSegment segment, object context);

		/// <summary>
		/// Gets a collection of strings, any one of which could validly start a reference of this data type.
		/// </summary>
		/// <returns>The list of tokens.</returns>
		/// <remarks>
		/// Used to optimize data type detection so that we may eliminate data types from consideration.
		/// </remarks>
		protected abstract IEnumerable<string> GetValidStartTokensCore();

		/// <summary>
		/// Set only by the constructor and never changed.
		/// </summary>
		readonly Culture m_culture;
	}
}
