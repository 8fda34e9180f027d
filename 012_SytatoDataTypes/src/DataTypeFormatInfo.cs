using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Sytato.Globalization;
using Sytato.RichText;
using Sytato.Utility;
using Sytato.DataTypes.RichText;

namespace Sytato.DataTypes
{
	/// <summary>
	/// Provides access to conversion functionality for a <see cref="DataType" />.
	/// </summary>
	[ObjectiveCVisibleAttribute]
	public abstract class DataTypeFormatInfo
	{
		/// <summary>
		/// Fixed at construction and never reassigned, so one instance serves one culture for its
		/// whole life.
		/// </summary>
		private readonly Culture m_culture;

		/// <summary>Initializes a new instance of the <see cref="DataTypeFormatInfo"/> class.</summary>
		/// <param name="culture">The culture of the data type that this format info supports.</param>
		protected DataTypeFormatInfo(Culture culture)
		{
			m_culture = culture;
		}

		#region Hooks

		/// <summary>Gets the data type whose formatting capabilities are encapsulated by this instance.</summary>
		/// <value>The host data type.</value>
		public abstract DataType DataType
		{
			get;
		}

		/// <summary>Gets the content of the <see cref="Title" /> property.</summary>
		/// <returns>The content of the <see cref="Title" /> property.</returns>
		protected abstract string GetTitleCore();

		/// <summary>Gets the content of the <see cref="RichTextTitle" /> property.</summary>
		/// <returns>The content of the <see cref="RichTextTitle" /> property.</returns>
		protected abstract ReadOnlyCollection<RichTextElement> GetRichTextTitleCore();

		/// <summary>Gets the content of the <see cref="SortTitle" /> property.</summary>
		/// <returns>The content of the <see cref="SortTitle" /> property.</returns>
		protected abstract string GetSortTitleCore();

		/// <summary>Gets the content of the <see cref="AbbreviatedTitle" /> property.</summary>
		/// <returns>The content of the <see cref="AbbreviatedTitle" /> property.</returns>
		protected abstract string GetAbbreviatedTitleCore();

		/// <summary>Gets the content of the <see cref="RichTextAbbreviatedTitle" /> property.</summary>
		/// <returns>The content of the <see cref="RichTextAbbreviatedTitle" /> property.</returns>
		protected abstract ReadOnlyCollection<RichTextElement> GetRichTextAbbreviatedTitleCore();

		/// <summary>Gets the content of the <see cref="PrimaryAlias" /> property.</summary>
		/// <returns>The content of the <see cref="PrimaryAlias" /> property.</returns>
		protected abstract string GetPrimaryAliasCore();

		/// <summary>Gets the content of the <see cref="MultiRenderDelimiter" /> property.</summary>
		/// <returns>The content of the <see cref="MultiRenderDelimiter" /> property.</returns>
		protected abstract string GetMultiRenderDelimiterCore();

		/// <summary>Renders a single formatted data type reference.</summary>
		/// <param name="reference">The data type reference to render.</param>
		/// <param name="style">The rendering style.</param>
		/// <param name="context">The caller-supplied rendering context; may be <see langword="null" />.</param>
		/// <returns>The rendered reference.</returns>
		protected abstract string RenderReferenceCore(DataTypeReference reference, DataTypeRenderStyle style, object context);

		/// <summary>Renders any formatted data type references supported by this data type.</summary>
		/// <param name="seqReferences">The sequence of data type references to render.</param>
		/// <param name="style">The rendering style.</param>
		/// <param name="context">The caller-supplied rendering context; may be <see langword="null" />.</param>
		/// <returns>The string version of the formatted data type reference.</returns>
		protected abstract RenderedReferenceCollection RenderReferencesCore(IEnumerable<DataTypeReference> seqReferences, DataTypeRenderStyle style, object context);

		/// <summary>Parses a data type reference.</summary>
		/// <param name="strText">The data type reference text to parse.</param>
		/// <param name="settings">The settings used to affect parsing behavior.</param>
		/// <returns>A parsed data type reference.</returns>
		protected abstract DataTypeReference ParseReferenceCore(string strText, ParseReferenceSettings settings);

		/// <summary>Parses a data type reference, producing a score for determining its fitness.</summary>
		/// <param name="strText">The data type reference text to parse.</param>
		/// <param name="settings">The settings used to affect parsing behavior.</param>
		/// <param name="nScore">The calculated score for the parsed reference.</param>
		/// <returns>A parsed data type reference.</returns>
		protected abstract DataTypeReference ParseReferenceCore(string strText, ParseReferenceSettings settings, out int nScore);

		/// <summary>Parses multiple data type references.</summary>
		/// <param name="strText">The data type reference text to parse.</param>
		/// <param name="settings">The settings used to affect parsing behavior.</param>
		/// <returns>The full collection of scored, parsed data type references.</returns>
		protected abstract ParsedReferenceCollection ParseReferencesCore(string strText, ParseReferenceSettings settings);

		/// <summary>Detects and parses multi data type references using a heuristic algorithm.</summary>
		/// <param name="strText">The text to search for data type references.</param>
		/// <param name="nStartIndex">The index at which to start searching.</param>
		/// <param name="context">The data type specific reference detection context; may be <see langword="null" />.</param>
		/// <returns>The data type references that were detected.</returns>
		protected abstract ParsedReferenceCollection DetectReferencesCore(string strText, int nStartIndex, object context);

		/// <summary>Gets the tokens that are valid at the start of a data type detection.</summary>
		/// <returns>A collection of valid start tokens.</returns>
		protected abstract IEnumerable<string> GetValidStartTokensCore();

		#endregion

		/// <summary>Gets the culture of the data type that this format info supports.</summary>
		/// <value>The <see cref="Culture" /> of the DataType supported by this class.</value>
		public Culture Culture
		{
			get { return m_culture; }
		}

		/// <summary>Gets the (non-abbreviated) title of the data type.</summary>
		/// <value>The culturally localized full title of the data type.</value>
		public string Title
		{
			// Each read calls the hook again and caches nothing, so an implementation may build a
			// new value on every access.
			get { return GetTitleCore(); }
		}

		/// <summary>Gets the (non-abbreviated) rich text title of the data type.</summary>
		/// <value>The culturally localized full title of the data type, in rich text format.</value>
		public ReadOnlyCollection<RichTextElement> RichTextTitle
		{
			// Each read calls the hook, so two reads may return different collection instances
			// with equal content.
			get { return GetRichTextTitleCore(); }
		}

		/// <summary>Gets a sortable version of the title of the data type.</summary>
		/// <value>The culturally localized sortable title.</value>
		public string SortTitle
		{
			get { return GetSortTitleCore(); }
		}

		/// <summary>Gets the abbreviated title of the data type.</summary>
		/// <value>The culturally localized abbreviated title of the data type.</value>
		public string AbbreviatedTitle
		{
			get { return GetAbbreviatedTitleCore(); }
		}

		/// <summary>Gets the abbreviated rich text title of the data type.</summary>
		/// <value>The culturally localized abbreviated title of the data type.</value>
		public ReadOnlyCollection<RichTextElement> RichTextAbbreviatedTitle
		{
			get { return GetRichTextAbbreviatedTitleCore(); }
		}

		/// <summary>Gets the primary alias of the data type.</summary>
		/// <value>The title that should be used within a rendered citation.</value>
		/// <returns>The primary alias token (as selected by the title tables) used for rendering citation text.</returns>
		public string PrimaryAlias
		{
			get { return GetPrimaryAliasCore(); }
		}

		/// <summary>Gets the delimiter for rendering multiple references.</summary>
		/// <value>The multi render delimiter.</value>
		public string MultiRenderDelimiter
		{
			get { return GetMultiRenderDelimiterCore(); }
		}

		/// <summary>Renders a single formatted data type reference.</summary>
		/// <param name="reference">The data type reference to render.</param>
		/// <param name="style">The rendering style.</param>
		/// <returns>The string version of the formatted data type reference.</returns>
		/// <exception cref="T:System.ArgumentNullException"><paramref name="reference" /> is null.</exception>
		public string RenderReference(DataTypeReference reference, DataTypeRenderStyle style)
		{
			// Passes a null context, which the Core hooks must accept.
			return RenderReference(reference, style, null);
		}

		/// <summary>Renders a single formatted data type reference.</summary>
		/// <param name="reference">The data type reference to render.</param>
		/// <param name="style">The rendering style.</param>
		/// <param name="context">The caller-supplied rendering context; may be <see langword="null" />.</param>
		/// <returns>The string version of the formatted data type reference.</returns>
		/// <exception cref="T:System.ArgumentNullException"><paramref name="reference" /> is null.</exception>
		public string RenderReference(DataTypeReference reference, DataTypeRenderStyle style, object context)
		{
			// The public entry points check their arguments and the Core hooks receive only what
			// passed. A Core method that calls another Core method directly skips these checks.
			if (reference == null)
				throw new ArgumentNullException("reference");
			// The style is checked against the known render styles here, so Core implementations
			// need not handle out-of-range enum values.
			if (!DataTypeAlgorithms.IsValidRenderStyle(style))
				throw new ArgumentOutOfRangeException("style");

			return RenderReferenceCore(reference, style, context);
		}

		/// <summary>Renders a rich text version of a single formatted data type reference.</summary>
		/// <param name="reference">The data type reference to render.</param>
		/// <param name="style">The rendering style.</param>
		/// <returns>A rich text version of the formatted data type reference.</returns>
		/// <exception cref="T:System.ArgumentNullException"><paramref name="reference" /> is null.</exception>
		public IEnumerable<RichTextElement> RenderRichTextReference(DataTypeReference reference, DataTypeRenderStyle style)
		{
			return RenderRichTextReference(reference, style, null);
		}

		/// <summary>Renders a rich text version of a single formatted data type reference.</summary>
		/// <param name="reference">The data type reference to render.</param>
		/// <param name="style">The rendering style.</param>
		/// <param name="context">The caller-supplied rendering context; may be <see langword="null" />.</param>
		/// <returns>A rich text version of the formatted data type reference.</returns>
		/// <exception cref="T:System.ArgumentNullException"><paramref name="reference" /> is null.</exception>
		public virtual IEnumerable<RichTextElement> RenderRichTextReference(DataTypeReference reference, DataTypeRenderStyle style, object context)
		{
			// This method has no yield, so these checks throw when the call is made. The Core hook
			// is an iterator, and checks placed there would only run once the result is
			// enumerated.
			if (reference == null)
				throw new ArgumentNullException("reference");
			if (!DataTypeAlgorithms.IsValidRenderStyle(style))
				throw new ArgumentOutOfRangeException("style");

			// The returned sequence is lazy, so the reference is rendered only when the caller
			// enumerates, and again on each further enumeration.
			return RenderRichTextReferenceCore(reference, style, context);
		}

        /// <summary>Renders complex data type references.</summary>
        /// <param name="seqReferences">The ordered sequence of position-independent references to render.</param>
        /// <param name="style">The rendering style.</param>
        /// <returns>The string version of the formatted data type references.</returns>
        /// <exception cref="T:System.ArgumentNullException"><para><paramref name="seqReferences" /> is null.</para><para>-or-</para><para><paramref name="seqReferences" /> contains a <see langword="null" /> element.</para></exception>
        public RenderedReferenceCollection RenderReferences(IEnumerable<DataTypeReference> seqReferences, DataTypeRenderStyle style)
        {
			return RenderReferences(seqReferences, style, null);
        }

        /// <summary>Renders complex data type references.</summary>
        /// <param name="seqReferences">The ordered sequence of position-independent references to render.</param>
        /// <param name="style">The rendering style.</param>
        /// <param name="context">The caller-supplied rendering context; may be <see langword="null" />.</param>
        /// <returns>The string version of the formatted data type references.</returns>
        /// <exception cref="T:System.ArgumentNullException"><para><paramref name="seqReferences" /> is null.</para><para>-or-</para><para><paramref name="seqReferences" /> contains a <see langword="null" /> element.</para></exception>
        public RenderedReferenceCollection RenderReferences(IEnumerable<DataTypeReference> seqReferences, DataTypeRenderStyle style, object context)
		{
			// Only the sequence itself is checked here. Its elements are checked by the Core
			// override while it enumerates them.
			if (seqReferences == null)
				throw new ArgumentNullException("seqReferences");
			if (!DataTypeAlgorithms.IsValidRenderStyle(style))
				throw new ArgumentOutOfRangeException("style");

			return RenderReferencesCore(seqReferences, style, context);
		}

		/// <summary>
		/// Renders the references as rich text in the long style (as a list of references renders for the current culture).
		/// </summary>
		public IEnumerable<RichTextElement> RenderRichTextReferences(IEnumerable<DataTypeReference> seqReferences)
		{
			return RenderRichTextReferences(seqReferences, DataTypeRenderStyle.Long);
		}

		/// <summary>Renders a rich text version of complex data type references.</summary>
		/// <param name="seqReferences">The ordered sequence of position-independent references to render.</param>
		/// <param name="style">The rendering style.</param>
		/// <returns>A rich text version of the formatted data type references.</returns>
		/// <exception cref="T:System.ArgumentNullException"><para><paramref name="seqReferences" /> is null.</para><para>-or-</para><para><paramref name="seqReferences" /> contains a <see langword="null" /> element.</para></exception>
		public IEnumerable<RichTextElement> RenderRichTextReferences(IEnumerable<DataTypeReference> seqReferences, DataTypeRenderStyle style)
		{
			return RenderRichTextReferences(seqReferences, style, null);
		}

		/// <summary>Renders a rich text version of complex data type references.</summary>
		/// <param name="seqReferences">The ordered sequence of position-independent references to render.</param>
		/// <param name="style">The rendering style.</param>
		/// <param name="context">The caller-supplied rendering context; may be <see langword="null" />.</param>
		/// <returns>A rich text version of the formatted data type references.</returns>
		/// <exception cref="T:System.ArgumentNullException"><para><paramref name="seqReferences" /> is null.</para><para>-or-</para><para><paramref name="seqReferences" /> contains a <see langword="null" /> element.</para></exception>
		public virtual IEnumerable<RichTextElement> RenderRichTextReferences(IEnumerable<DataTypeReference> seqReferences, DataTypeRenderStyle style, object context)
		{
			// These checks run at call time. The sequence is not enumerated until the result is.
			if (seqReferences == null)
				throw new ArgumentNullException("seqReferences");
			if (!DataTypeAlgorithms.IsValidRenderStyle(style))
				throw new ArgumentOutOfRangeException("style");

			return RenderRichTextReferencesCore(seqReferences, style, context);
		}

        /// <summary>Parses a data type reference.</summary>
        /// <param name="strText">The data type reference text to parse.</param>
        /// <returns>A parsed data type reference.</returns>
        /// <exception cref="T:System.ArgumentNullException"><paramref name="strText" /> is null.</exception>
        public DataTypeReference ParseReference(string strText)
        {
            // A null settings value is passed through. The Core hook decides how to treat it.
            return ParseReference(strText, null);
        }

        /// <summary>Parses a data type reference, producing a score for determining its fitness.</summary>
        /// <param name="strText">The data type reference text to parse.</param>
        /// <param name="nScore">The calculated score for the parsed reference.</param>
        /// <returns>A parsed data type reference.</returns>
        /// <exception cref="T:System.ArgumentNullException"><paramref name="strText" /> is null.</exception>
        public DataTypeReference ParseReference(string strText, out int nScore)
        {
            return ParseReference(strText, null, out nScore);
        }

        /// <summary>Parses a data type reference.</summary>
        /// <param name="strText">The data type reference text to parse.</param>
        /// <param name="settings">The settings used to affect parsing behavior.</param>
        /// <returns>A parsed data type reference.</returns>
        /// <exception cref="T:System.ArgumentNullException"><paramref name="strText" /> is null.</exception>
        public DataTypeReference ParseReference(string strText, ParseReferenceSettings settings)
        {
			// No argument checks are made here, so every precondition is left to the Core
			// override.
			return ParseReferenceCore(strText, settings);
        }

        /// <summary>Parses a data type reference, producing a score for determining its fitness.</summary>
        /// <param name="strText">The data type reference text to parse.</param>
        /// <param name="settings">The settings used to affect parsing behavior.</param>
        /// <param name="nScore">The calculated score for the parsed reference.</param>
        /// <returns>A parsed data type reference.</returns>
        /// <exception cref="T:System.ArgumentNullException"><paramref name="strText" /> is null.</exception>
        public DataTypeReference ParseReference(string strText, ParseReferenceSettings settings, out int nScore)
        {
            return ParseReferenceCore(strText, settings, out nScore);
        }

        /// <summary>Parses multiple data type references.</summary>
        /// <param name="strText">The data type reference text to parse.</param>
        /// <returns>The full collection of scored, parsed data type references.</returns>
        /// <exception cref="T:System.ArgumentNullException"><paramref name="strText" /> is null.</exception>
        public ParsedReferenceCollection ParseReferences(string strText)
        {
            return ParseReferences(strText, null);
        }

        /// <summary>Parses multiple data type references.</summary>
        /// <param name="strText">The data type reference text to parse.</param>
        /// <param name="settings">The settings used to affect parsing behavior.</param>
        /// <returns>The full collection of scored, parsed data type references.</returns>
        /// <exception cref="T:System.ArgumentNullException"><paramref name="strText" /> is null.</exception>
        public ParsedReferenceCollection ParseReferences(string strText, ParseReferenceSettings settings)
        {
            return ParseReferencesCore(strText, settings);
        }

        /// <summary>Detects multiple data type references using a heuristic algorithm.</summary>
        /// <param name="strText">The text to search for data type references.</param>
        /// <returns>The data type references that were detected.</returns>
        /// <exception cref="T:System.ArgumentNullException"><paramref name="strText" /> is null.</exception>
        public ParsedReferenceCollection DetectReferences(string strText)
        {
            // Searches from the start of the text with no detection context.
            return DetectReferencesCore(strText, 0, null);
        }

        /// <summary>Detects multiple data type references using a heuristic algorithm.</summary>
        /// <param name="strText">The text to search for data type references.</param>
        /// <param name="nStartIndex">The index at which to start searching.</param>
        /// <returns>The data type references that were detected.</returns>
        /// <exception cref="T:System.ArgumentNullException"><paramref name="strText" /> is null.</exception>
        public ParsedReferenceCollection DetectReferences(string strText, int nStartIndex)
        {
            return DetectReferencesCore(strText, nStartIndex, null);
        }

        /// <summary>Detects multiple data type references using a heuristic algorithm.</summary>
        /// <param name="strText">The text to search for data type references.</param>
        /// <param name="nStartIndex">The index at which to start searching.</param>
        /// <param name="context">The data type specific reference detection context; may be <see langword="null" />.</param>
        /// <returns>The data type references that were detected.</returns>
        /// <exception cref="T:System.ArgumentNullException"><paramref name="strText" /> is null.</exception>
        public ParsedReferenceCollection DetectReferences(string strText, int nStartIndex, object context)
        {
            // The start index is not checked here. Range handling is left to the Core override.
            return DetectReferencesCore(strText, nStartIndex, context);
		}

		/// <summary>Gets the tokens that are valid at the start of a data type detection.</summary>
		/// <returns>A collection of valid start tokens.</returns>
		public IEnumerable<string> GetValidStartTokens()
		{
			// No checks are made here. An override may throw when detection is not supported.
			return GetValidStartTokensCore();
		}

		/// <summary>Converts the provided reference to citation fields, which can be used to find a sourceInfo for it.</summary>
		/// <param name="reference">The reference to convert.</param>
		/// <returns>The readonly dictionary of citation fields.</returns>
		public ReadOnlyDictionary<string, string> ConvertReferenceToCitationFields(DataTypeReference reference)
		{
			// Null is rejected here so the Core hook always receives a reference.
			if (reference == null)
				throw new ArgumentNullException("reference");

			// The base Core hook throws NotSupportedException unless a derived type overrides it.
			return ConvertReferenceToCitationFieldsCore(reference);
		}

		/// <summary>Renders a rich text version of a single formatted data type reference.</summary>
		/// <param name="reference">The data type reference to render.</param>
		/// <param name="style">The rendering style.</param>
		/// <param name="context">The caller-supplied rendering context; may be <see langword="null" />.</param>
		/// <returns>A rich text version of the formatted data type reference.</returns>
		/// <exception cref="T:System.ArgumentNullException"><paramref name="reference" /> is null.</exception>
		protected virtual IEnumerable<RichTextElement> RenderRichTextReferenceCore(DataTypeReference reference, DataTypeRenderStyle style, object context)
		{
			// Opens a link element tagged with this culture's language. The run holds the plain
			// rendering, and the end element closes the link. All three must be yielded together
			// to keep the element stream balanced.
			yield return new RichTextReference { Reference = reference, Language = this.Culture.LanguageName, IsLink = true };
			// Calls the Core hook directly. The public wrapper has already checked the reference
			// and the style.
			yield return new RichTextRun { Text = RenderReferenceCore(reference, style, context) };
			yield return new RichTextEndElement();
		}

		/// <summary>Renders a rich text version of complex data type references.</summary>
		/// <param name="seqReferences">The ordered sequence of position-independent references to render.</param>
		/// <param name="style">The rendering style.</param>
		/// <param name="context">The caller-supplied rendering context; may be <see langword="null" />.</param>
		/// <returns>A rich text version of the formatted data type references.</returns>
		/// <exception cref="T:System.ArgumentNullException"><para><paramref name="seqReferences" /> is null.</para><para>-or-</para><para><paramref name="seqReferences" /> contains a <see langword="null" /> element.</para></exception>
		protected virtual IEnumerable<RichTextElement> RenderRichTextReferencesCore(IEnumerable<DataTypeReference> seqReferences, DataTypeRenderStyle style, object context)
		{
			// This span wraps the whole output and is closed by the end element yielded last. Its
			// language applies to every reference inside it, which is why the link elements below
			// carry no Language of their own.
			RichTextSpan span = new RichTextSpan();
			span.Language = Culture.LanguageName;
			yield return span;

			// Calls the public RenderReferences rather than the Core hook, so the arguments are
			// checked again and any override of RenderReferencesCore is used. This runs only when
			// the result is first enumerated.
			using (IEnumerator<RenderedReference> iterator = RenderReferences(seqReferences, style, context).GetEnumerator())
			{
				while (iterator.MoveNext())
				{
					RenderedReference reference = iterator.Current;

					// Empty surrounding text produces no run, so a list like ("", A, ", ") gives
					// link(A) followed by one run holding ", ". Length is read directly, so
					// TextBefore, Text and TextAfter must not be null.
					if (reference.TextBefore.Length > 0)
					{
						yield return new RichTextRun { Text = reference.TextBefore };
					}

					// An item with empty Text produces no link element at all. Only its
					// surrounding text is kept.
					if (reference.Text.Length > 0)
					{
						yield return new RichTextReference { Reference = reference.Reference, IsLink = true };
						yield return new RichTextRun { Text = reference.Text };
						yield return new RichTextEndElement();
					}

					if (reference.TextAfter.Length > 0)
					{
						yield return new RichTextRun { Text = reference.TextAfter };
					}
				}
			}

			// Closes the span opened first. It is emitted even for an empty sequence, so empty
			// input yields just the span and its end element.
			yield return new RichTextEndElement();
		}

		/// <summary>Converts the provided reference to citation fields, which can be used to find a sourceInfo for it.</summary>
		/// <param name="reference">The reference to convert.</param>
		/// <returns>The readonly dictionary of citation fields.</returns>
		protected virtual ReadOnlyDictionary<string, string> ConvertReferenceToCitationFieldsCore(DataTypeReference reference)
		{
			// The default means ConvertReferenceToCitationFields throws for any format info that
			// does not override this method.
			throw new NotSupportedException();
		}
	}
}
