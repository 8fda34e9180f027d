/*
 * Mutable bundle of settings used when creating or updating a note. Title and content live in two
 * rich text containers created once in the internal constructor; UserTitle and Content read and
 * replace those containers' Elements, so the container objects themselves never change. CreateNew
 * supplies defaults for a fresh note.
 */
using System;
using System.Collections.ObjectModel;
using Sytato.DigitalLibrary.RichText;
using Sytato.RichText;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Documents.Notes
{
	/// <summary>
	/// Specification class for updating note properties when note properties are updated.
	/// </summary>
	public sealed class NoteProperties
	{
		public ReadOnlyCollection<RichTextElement> UserTitle
		{
			get { return m_userTitleContainer.Elements; }
			set { m_userTitleContainer.Elements = value; }
		}

		public RichTextContainer UserTitleContainer
		{
			get { return m_userTitleContainer; }
		}

		public ReadOnlyCollection<RichTextElement> Content
		{
			get { return m_contentContainer.Elements; }
			set { m_contentContainer.Elements = value; }
		}

		public RichTextContainer ContentContainer
		{
			get { return m_contentContainer; }
		}

		public NoteIndicatorKind IndicatorKind { get; set; }

		public Color32? Color { get; set; }

		public NoteMarkupKind MarkupKind { get; set; }

		public string MarkupStylePath
		{
			get;
			set;
		}

		public DateTimeOffset Created { get; set; }

		public DateTimeOffset Modified { get; set; }

		public string ImportId { get; set; }

		public long Rank { get; set; }

		public int Level { get; set; }

		public Guid SyncId { get; set; }

		internal static NoteProperties CreateNew()
		{
			// Created and Modified share one reading of the clock, so a new note starts with equal
			// times; Color stays null and Rank and Level stay zero.
			DateTimeOffset now = DateTimeOffset.Now;
			return new NoteProperties
			{
				SyncId = Guid.NewGuid(),
				UserTitle = ListUtility.CreateReadOnlyCollection<RichTextElement>(),
				Content = ListUtility.CreateReadOnlyCollection<RichTextElement>(),
				IndicatorKind = NoteIndicatorKind.Box,
				MarkupKind = NoteMarkupKind.Highlight,
				Created = now,
				Modified = now
			};
		}

		internal NoteProperties()
		{
			m_userTitleContainer = DigitalLibraryRichText.CreateContainer();
			m_contentContainer = DigitalLibraryRichText.CreateContainer();
		}

		readonly RichTextContainer m_userTitleContainer;
		readonly RichTextContainer m_contentContainer;
	}
}
