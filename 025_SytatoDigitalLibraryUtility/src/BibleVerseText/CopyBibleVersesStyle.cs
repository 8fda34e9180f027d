/*
 * Represents a saved copy-verses style: a title, a format specification string and a read-only
 * flag. Rendering is delegated to the format parsed from that specification.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Sytato.DataTypes;
using Sytato.RichText;
using Sytato.Utility;
using Sytato.Utility.Threading;

namespace Sytato.DigitalLibrary.Utility.BibleVerseText
{
	[ObjectiveCVisible]
	public class CopyBibleVersesStyle
	{
		public String Title { get; private set; }
		public String FormatSpecification { get; private set; }
		/// <summary>
		/// Parsed from FormatSpecification on first access and then cached. The specification
		/// cannot change after construction, so the cached format stays in step with it.
		/// </summary>
		public CopyBibleVersesFormat Format { get { return m_format ?? (m_format = CopyBibleVersesFormat.Parse(FormatSpecification)); } }
		public Boolean IsReadOnly { get; private set; }

		public Guid Id { get { return m_guid; } }
		public Int32? OldId { get { return m_nOldId; } }

		public ReadOnlyCollection<RichTextElement> RenderRichText(IWorkState state, LibraryCatalog libcat,
				Resource resource, IEnumerable<DataTypeReference> references,
				String strCitationFormat,
				ResourceRichTextFontMappings fontMappings)
		{
			return Format.RenderRichText(state, libcat, resource, references, 
				strCitationFormat, fontMappings);
		}

		/// <summary>
		/// Only the title and specification are checked for null. The specification is not parsed
		/// here; parsing waits until the first Format or RenderRichText call.
		/// </summary>
		internal CopyBibleVersesStyle(Guid guid, Int32? nOldId, String strTitle, String strFormatSpecification, Boolean bIsReadOnly)
		{
			if (strTitle == null)
				throw new ArgumentNullException("strTitle");
			if (strFormatSpecification == null)
				throw new ArgumentNullException("strFormatSpecification");

			m_guid = guid;
			m_nOldId = nOldId;
			this.Title = strTitle;
			this.FormatSpecification = strFormatSpecification;
			this.IsReadOnly = bIsReadOnly;
		}

		private readonly Guid m_guid;
		private readonly Int32? m_nOldId;
		private CopyBibleVersesFormat m_format;
	}
}
