/*
 * Holds a verse word entry's saved state: whether it was selected or expanded, and its rich-text
 * notes. All three values can be changed after construction.
 */
using System.Collections.ObjectModel;
using Sytato.DataTypes;
using Sytato.DataTypes.Bible;
using Sytato.DigitalLibrary.Guides.Sections;
using Sytato.Globalization;
using Sytato.RichText;
using Sytato.Utility;
using Sytato.DigitalLibrary.Guides;
using System.Windows;

namespace Sytato.DigitalLibrary.Guides.Sections
{
	public class VerseWordSavedSettings
	{
		public VerseWordSavedSettings(bool bIsSelected, bool bIsExpanded, ReadOnlyCollection<RichTextElement> seqNotes)
		{
			IsSelected = bIsSelected;
			IsExpanded = bIsExpanded;
			Notes = seqNotes;
		}

		public bool IsSelected { get; set; }
		public bool IsExpanded { get; set; }
		public ReadOnlyCollection<RichTextElement> Notes { get; set; }

		/// <summary>
		/// A null note list and an empty one both count as having no notes.
		/// </summary>
		public bool HasNotes()
		{
			return Notes != null && Notes.Count > 0;
		}
	}
}
