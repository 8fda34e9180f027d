using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using Sytato.DataTypes.Converters;
using Sytato.Globalization;
using Sytato.Utility;
using Newtonsoft.Json;

namespace Sytato.DataTypes
{
	/// <summary>
	/// Represents a data type.
	/// </summary>
	[TypeConverter(typeof(DataTypeConverter))]
	[ObjectiveCVisible]
	[JsonConverter(typeof(DataTypeJsonConverter))]
	public abstract class DataType
	{
		/// <summary>
		/// Gets the name of the data type.
		/// This is the internal name used by the application and should not be translated.
		/// </summary>
		public string Name => m_strName;

		/// <summary>
		/// Gets the cached format info that is good for the current culture.
		/// This is the format info with language=null.
		/// </summary>
		/// <devdoc>
		/// Can be entered from multiple threads.
		/// </devdoc>
		public DataTypeFormatInfo CurrentCultureFormatInfo
		{
			// Several threads may race on the cache field; each writes a complete format info, so
			// the last write wins and no reader sees a partial object.
			get
			{
				Culture culture = Culture.Current;
				// The cache is filled once, the first time this is read, with the culture current
				// at that moment.
				DataTypeFormatInfo format = m_infoCurrentCultureFormat ?? (m_infoCurrentCultureFormat = GetFormatInfoCore(culture));

				// if the format info's culture is no longer current, re-get it:
				if (format.Culture != culture)
					return GetFormatInfoCore(culture);

				return format;
			}
		}

		/// <summary>
		/// Gets a regular (uncached) instance of DataTypeFormatInfo for the specified set of localizations.
		/// </summary>
		/// <param name="culture">
		/// A <see cref="Culture"/> that identifies the set of localizations to load.
		/// Must not be invariant.  If a corresponding localization is not available, falls
		/// back to English US.
		/// </param>
		/// <returns>The format info.</returns>
		public DataTypeFormatInfo GetFormatInfo(Culture culture)
		{
			if (culture == null)
				throw new ArgumentNullException(nameof(culture));
			// The neutral language is rejected here, while the cached property above passes
			// whatever culture is current straight to the core.
			if (culture.LanguageName == LanguageName.Neutral)
				throw new ArgumentException("Culture must not be invariant.", nameof(culture));

			return GetFormatInfoCore(culture);
		}

		/// <summary>
		/// Gets the languages that this data type is localized into.
		/// This list is never empty.  English is always supported.
		/// </summary>
		public ReadOnlyCollection<LanguageName> SupportedLanguages => GetSupportedLanguagesCore();

		/// <summary>
		/// Returns true if this data type should be included in the <see cref="DataTypeClasses.Generic"/> class.
		/// </summary>
		/// <remarks>
		/// If a data type is generic, then it should either be hidden (see <see cref="IsHidden"/>)
		/// or be a UI-friendly format (see <see cref="DataTypeFormatInfo.RenderReference"/>) for
		/// values of that type so that the user understands what the value actually means.
		/// <para />
		/// Don't set this to true unless you've made those modifications on this type
		/// or unless the parsing engine will act sensibly with it out of the box.
		/// </remarks>
		public bool IsGeneric => m_bIsGeneric;

		/// <summary>
		/// Returns true if this data type should be hidden to end-users.  
		/// The life sciences extensibility data types are good examples to hide.
		/// </summary>
		/// <remarks>
		/// Hidden data types are not included in <see cref="DataTypeClasses.Generic"/>
		/// even if they are also marked as generic.
		/// </remarks>
		public bool IsHidden => m_bIsHidden;

		/// <summary>
		/// Returns true if this data type is versified.
		/// </summary>
		public bool IsVersified => m_bIsVersified;

		/// <summary>
		/// Returns true if <see cref="DataTypeFormatInfo.ParseReference(string)"/> is safe to call for this type.
		/// </summary>
		public bool CanParse => m_bCanParse;

		/// <summary>
		/// Returns true if <see cref="DataTypeFormatInfo.ParseReferences"/> is safe to call for this type.
		/// </summary>
		public bool CanDetect => m_bCanDetect;

		/// <summary>
		/// Returns true if this data type supports wildcard references for parsing or rendering.
		/// </summary>
		public virtual bool SupportsWildcards => false;

		/// <summary>
		/// Creates an instance of <see cref="DataTypeReference"/> of this type with the specified value.
		/// </summary>
		/// <param name="str">The text to parse, for example E.g. "kjv.GEN.1.1".</param>
		/// <returns>The data type reference.</returns>
		/// <exception cref="ArgumentNullException">Text parameter is null.</exception>
		/// <exception cref="FormatException">Text parameter has incorrect or invalid format: E.g. "kjv.GEN.1.1".</exception>
		/// <devdoc>
		/// This will work in any culture.
		/// </devdoc>
		public DataTypeReference LoadReference(string str)
		{
			if (str == null)
				throw new ArgumentNullException(nameof(str));

			// The check applies to this overload only; the core does the parsing and reports bad
			// text as a format error.
			return LoadReferenceCore(str);
		}

		/// <summary>
		/// Creates an instance of <see cref="DataTypeReference"/> of this type with the specified value.
		/// </summary>
		/// <param name="aby">The bytes to parse.</param>
		/// <returns>The data type reference.</returns>
		/// <exception cref="ArgumentNullException">Argument is null.</exception>
		/// <exception cref="FormatException">Invalid format.</exception>
		/// <devdoc>
		/// This will work in any culture.
		/// </devdoc>
		public DataTypeReference LoadReference(byte[] aby)
		{
			if (aby == null)
				throw new ArgumentNullException(nameof(aby));

			int nBytesRead;
			// Parsing always starts at offset zero, so the array must hold exactly one serialized
			// reference.
			var reference = LoadReferenceCore(aby, 0, out nBytesRead);

			// Trailing bytes left after one reference fail the load instead of being ignored, so
			// the bytes must have been written on their own.
			if (nBytesRead != aby.Length)
				throw new FormatException();

			return reference;
		}

		/// <summary>
		/// Returns a new set of references that are the union of the specified set of references.
		/// Subsumed and overlapping references are merged together.
		/// </summary>
		/// <param name="seqReferences">The set of references, which must be of this data type.</param>
		/// <returns>The list of merged and sorted references.</returns>
		/// <exception cref="ArgumentNullException">Argument is null.</exception>
		/// <exception cref="WrongDataTypeException">Argument references must be of this data type.</exception>
		/// <remarks>
		/// The caller must ensure that the references are in a reasonable case and
		/// that they do not all resolve to the empty set.
		/// <para />
		/// All references in the merged list are guaranteed to be of a form that can be rendered
		/// and parsed successfully by this same <see cref="DataType"/>.
		/// </remarks>
		public ReadOnlyCollection<DataTypeReference> MergeReferences(IEnumerable<DataTypeReference> seqReferences)
		{
			// The sequence is turned into a collection first, so a one-shot enumerable is read
			// once by both the check and the merge.
			ReadOnlyCollection<DataTypeReference> listReferences = seqReferences.ToReadOnlyCollection();
			// Every element must be non-null and of this data type before the core sees it.
			CheckReferencesParameter(listReferences, nameof(seqReferences));
			return MergeReferencesCore(listReferences);
		}

		/// <summary>
		/// Returns a new set of references based on the specified set of references sorted
		/// in ascending order by start position in Bible order.
		/// </summary>
		/// <param name="seqReferences">The set of references, which must be of this data type.</param>
		/// <returns>The list of sorted references.</returns>
		/// <exception cref="ArgumentNullException">Argument is null.</exception>
		/// <exception cref="WrongDataTypeException">Argument references must be of this data type.</exception>
		public ReadOnlyCollection<DataTypeReference> SortReferences(IEnumerable<DataTypeReference> seqReferences)
		{
			// As with merging, the sequence is enumerated only once.
			ReadOnlyCollection<DataTypeReference> listReferences = seqReferences.ToReadOnlyCollection();
			CheckReferencesParameter(listReferences, nameof(seqReferences));
			return SortReferencesCore(listReferences);
		}

		/// <summary>
		/// Converts a set of references to another data type if a standard conversion can be made.
		/// </summary>
		/// <param name="dt">The target data type.</param>
		/// <param name="seqReferences">The source references, which must be of this data type.</param>
		/// <returns>The converted references.</returns>
		/// <exception cref="ArgumentNullException">Argument is null.</exception>
		/// <exception cref="WrongDataTypeException">Argument references must be of this data type.</exception>
		/// <remarks>
		/// Returns an empty array if the conversion could not be made.
		/// </remarks>
		public ReadOnlyCollection<DataTypeReference> ConvertReferencesTo(DataType dt, IEnumerable<DataTypeReference> seqReferences)
		{
			if (dt == null)
				throw new ArgumentNullException(nameof(dt));
			// Unlike merge and sort, the raw sequence is checked here and then passed on, so it is
			// enumerated twice and must allow that.
			CheckReferencesParameter(seqReferences, nameof(seqReferences));

			// Converting to the same data type gives an empty result, not a copy of the input.
			if (dt == this)
				return ListUtility.CreateReadOnlyCollection<DataTypeReference>();

			// Only an ArgumentException from the core is turned into an empty result; any other
			// exception still reaches the caller.
			try
			{
				return ConvertReferencesToCore(dt, seqReferences);
			}
			catch (ArgumentException)
			{
				// the conversion could not be made
				return ListUtility.CreateReadOnlyCollection<DataTypeReference>();
			}
		}

		/// <summary>
		/// Returns true if references of this data type may be converted to negotiable references of the specified type.
		/// A negotiable reference is one that fails to wholly lie within an acceptable range, but still overlaps with one.
		/// </summary>
		/// <param name="dt">The target data type.</param>
		/// <returns>True if the conversion is supported, false if not.</returns>
		/// <exception cref="ArgumentNullException">Argument is null.</exception>
		public bool CanConvertReferencesTo(DataType dt)
		{
			if (dt == null)
				throw new ArgumentNullException(nameof(dt));

			// A type is never reported as convertible to itself, which agrees with the empty
			// result of ConvertReferencesTo.
			if (dt == this)
				return false;

			return CanConvertReferencesToCore(dt);
		}

		/// <summary>
		/// Gets an alternate, unlocalized name for this data type used in URIs.
		/// </summary>
		public string UriAlias => GetUriAliasCore();

		/// <summary>
		/// Parses a reference from a URI string fragment.
		/// </summary>
		/// <param name="str">The text to parse.</param>
		/// <returns>The parsed reference.</returns>
		/// <exception cref="ArgumentNullException">Argument is null.</exception>
		/// <exception cref="FormatException">Invalid format.</exception>
		public DataTypeReference ParseReferenceFromUri(string str)
		{
			if (str == null)
				throw new ArgumentNullException(nameof(str));

			return ParseReferenceFromUriCore(str);
		}

		/// <summary>
		/// Renders a reference to a URI string fragment.
		/// </summary>
		/// <param name="reference">The reference.</param>
		/// <returns>The rendered text.</returns>
		/// <exception cref="ArgumentNullException">Argument is null.</exception>
		/// <exception cref="WrongDataTypeException">Invalid data type.</exception>
		public string RenderReferenceForUri(DataTypeReference reference)
		{
			// Rejects null and references of another data type before the core renders.
			CheckReferenceParameter(reference, nameof(reference));

			return RenderReferenceForUriCore(reference);
		}

		/// <summary>
		/// Returns the name of the data type.
		/// </summary>
		public sealed override string ToString() => m_strName;

		/// <summary>
		/// Initializes the data type.
		/// </summary>
		/// <param name="strName">The canonical name of the data type (should be constant; not localized or configurable for a given data type)</param>
		protected DataType(string strName)
		{
			// The name is not checked for null, so a null name fails here with a
			// NullReferenceException.
			if (strName.Length > MAX_DATATYPE_NAME_LENGTH)
				throw new InvalidOperationException("Maximum data type name length exceeded: " + strName);

			// Names allow only lowercase ASCII letters, digits, '-' and '+'; uppercase or '.'
			// throws, so a loaded "type.ref" string can be split on its first period.
			foreach (var ch in strName)
				if ((ch < 'a' || ch > 'z') && (ch < '0' || ch > '9') && ch != '-' && ch != '+')
					throw new InvalidOperationException("Illegal character in data type name: " + ch + " in " + strName);

			m_strName = strName;
		}

		/// <summary>
		/// Gets the maximum sort key length if the sort key is fixed length, otherwise returns null.
		/// </summary>
		public abstract int? MaxSortKeyLength { get; }

		/// <summary>
		/// Gets the format info for the specified culture.  Always succeeds, even if the
		/// culture isn't supported by English is used instead.
		/// </summary>
		/// <param name="culture">The culture.</param>
		/// <returns>The format info.</returns>
		protected abstract DataTypeFormatInfo GetFormatInfoCore(Culture culture);

		/// <summary>
		/// Gets the supported languages.
		/// </summary>
		/// <returns>The supported languages.</returns>
		protected abstract ReadOnlyCollection<LanguageName> GetSupportedLanguagesCore();

		/// <summary>
		/// Returns a new set of references that are the union of the specified set of references.
		/// Subsumed and overlapping references are merged together.
		/// </summary>
		/// <param name="seqReferences">The set of references.</param>
		/// <returns>The list of merged and sorted references.</returns>
		protected abstract ReadOnlyCollection<DataTypeReference> MergeReferencesCore(IEnumerable<DataTypeReference> seqReferences);

		/// <summary>
		/// Returns a new set of references based on the specified set of references sorted
		/// in ascending order by start point in Bible order.
		/// </summary>
		/// <param name="listReferences">The set of references.</param>
		/// <returns>The list of sorted references.</returns>
		protected virtual ReadOnlyCollection<DataTypeReference> SortReferencesCore(ICollection<DataTypeReference> listReferences)
		{
			// The caller's collection is copied into a new array, so sorting never reorders the
			// input.
			DataTypeReference[] aRef = new DataTypeReference[listReferences.Count];
			listReferences.CopyTo(aRef, 0);
			// Sorting uses the references' IComparable implementation, which compares them as
			// points.
			Array.Sort(aRef);
			return aRef.ToReadOnlyCollection();
		}

		/// <summary>
		/// Parses the data type reference from the specified text.
		/// </summary>
		/// <param name="str">The text to parse.</param>
		/// <returns>The reference.</returns>
		/// <exception cref="ArgumentNullException">Thrown if text is null.</exception>
		/// <exception cref="FormatException">Thrown if the text has an invalid format.</exception>
		/// <devdoc>
		/// This is the form used by Sytato and should be stable.  It should not include information about the language
		/// or the style in which it is being rendered.
		/// </devdoc>
		protected abstract DataTypeReference LoadReferenceCore(string str);

		/// <summary>
		/// Loads a text reference from bytes.
		/// </summary>
		/// <param name="aby">The array of bytes containing the references.</param>
		/// <param name="nOffset">The offset within the array at which the reference data starts.</param>
		/// <param name="nBytesRead">Receives the actual number of bytes consumed by parsing.</param>
		/// <returns>The reference.</returns>
		/// <exception cref="ArgumentNullException">Argument is null.</exception>
		/// <exception cref="ArgumentException">Invalid format.</exception>
		/// <exception cref="FormatException">Invalid format.</exception>
		/// <remarks>
		/// The implementation must check that <paramref name="nOffset"/> is not negative and
		/// is not >= the length of the array.
		/// </remarks>
		protected abstract DataTypeReference LoadReferenceCore(byte[] aby, int nOffset, out int nBytesRead);

		/// <summary>
		/// Converts a set of references to another data type if a standard conversion can be made.
		/// </summary>
		/// <param name="dt">The target data type.</param>
		/// <param name="seqReferences">The source references.</param>
		/// <returns>The converted references.</returns>
		/// <remarks>
		/// Returns an empty array if the conversion could not be made.
		/// </remarks>
		protected virtual ReadOnlyCollection<DataTypeReference> ConvertReferencesToCore(DataType dt, IEnumerable<DataTypeReference> seqReferences)
		{
			// The default supports no conversion and returns an empty collection.
			return ListUtility.CreateReadOnlyCollection<DataTypeReference>();
		}

		/// <summary>
		/// Returns true if references of this data type may be converted to negotiable references of the specified type.
		/// A negotiable reference is one that fails to wholly lie within an acceptable range, but still overlaps with one.
		/// </summary>
		/// <param name="dt">The target data type.</param>
		/// <returns>True if the conversion is supported, false if not.</returns>
		protected virtual bool CanConvertReferencesToCore(DataType dt)
		{
			return false;
		}

		/// <summary>
		/// Gets an alternate, unlocalized name for this data type used in URIs.
		/// </summary>
		protected virtual string GetUriAliasCore() => GetFormatInfoCore(Culture.EnglishUS).PrimaryAlias;

		/// <summary>
		/// Parses a URI reference string fragment according to the canonical query format.
		/// Must not be localized.
		/// </summary>
		/// <param name="str">The string.</param>
		/// <returns>The reference.</returns>
		protected virtual DataTypeReference ParseReferenceFromUriCore(string str)
		{
			// Parsing and rendering for URIs both use English US, so the two stay inverses
			// whatever the current culture.
			return GetFormatInfoCore(Culture.EnglishUS).ParseReference(str);
		}

		/// <summary>
		/// Renders a URI reference string fragment according to the canonical query format.
		/// Must not be localized.
		/// </summary>
		/// <param name="reference">The reference.</param>
		/// <returns>The string.</returns>
		protected virtual string RenderReferenceForUriCore(DataTypeReference reference)
		{
			// The data type itself is passed as the render context.
			return GetFormatInfoCore(Culture.EnglishUS).RenderReference(reference, DataTypeRenderStyle.Short, this);
		}

		/// <summary>
		/// Sets whether this data type is generic.
		/// </summary>
		/// <param name="bIsGeneric">True if is generic.</param>
		protected void SetIsGeneric(bool bIsGeneric)
		{
			m_bIsGeneric = bIsGeneric;
		}

		/// <summary>
		/// Sets whether this data type is hidden.
		/// </summary>
		/// <param name="bIsHidden">True if hidden.</param>
		protected void SetIsHidden(bool bIsHidden)
		{
			m_bIsHidden = bIsHidden;
		}

		/// <summary>
		/// Sets whether this data type should be versified.
		/// </summary>
		/// <param name="bIsVersified">True if versified.</param>
		protected void SetIsVersified(bool bIsVersified)
		{
			m_bIsVersified = bIsVersified;
		}

		/// <summary>
		/// Sets whether this data type can parse.
		/// </summary>
		/// <param name="bCanParse">True if can parse.</param>
		protected void SetCanParse(bool bCanParse)
		{
			m_bCanParse = bCanParse;
		}

		/// <summary>
		/// Sets whether this data type can detect.
		/// </summary>
		/// <param name="bCanDetect">True if can detect.</param>
		protected void SetCanDetect(bool bCanDetect)
		{
			m_bCanDetect = bCanDetect;
		}

		/// <summary>
		/// The data type is compared by reference, so the reference must come from this very
		/// instance.
		/// </summary>
		private void CheckReferenceParameter(DataTypeReference reference, string strParameterName)
		{
			if (reference == null)
				throw new ArgumentNullException();

			if (reference.DataType != this)
				throw new WrongDataTypeException(strParameterName);
		}

		private void CheckReferencesParameter(IEnumerable<DataTypeReference> seqReferences, string strParameterName)
		{
			if (seqReferences == null)
				throw new ArgumentNullException(strParameterName);

			foreach (DataTypeReference reference in seqReferences)
				CheckReferenceParameter(reference, strParameterName);
		}

		/// <summary>
		/// The limit is counted in characters and is checked before the characters themselves.
		/// </summary>
		const int MAX_DATATYPE_NAME_LENGTH = 100;

		readonly string m_strName;
		bool m_bIsGeneric;
		bool m_bIsHidden;
		bool m_bIsVersified;
		bool m_bCanParse;
		bool m_bCanDetect;
		DataTypeFormatInfo m_infoCurrentCultureFormat;
	}
}
