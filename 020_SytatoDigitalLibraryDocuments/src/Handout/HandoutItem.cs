/*
 * Defines what every handout item provides: a kind, a rich-text title, XML saving, search indexing
 * with running offsets, and cloning.
 */
using System.Collections.Generic;
using System.Xml;
using Sytato.RichText;
using Sytato.Globalization;
using Sytato.SearchEngine;
using Sytato.Utility;
using Sytato.RichText.Conversions;

namespace Sytato.DigitalLibrary.Documents.Handout
{
	public abstract class HandoutItem
	{
		public abstract HandoutItemKind Kind { get; }

		public abstract IEnumerable<RichTextElement> Title { get; }

		/// <summary>
		/// A null Title yields false instead of throwing.
		/// </summary>
		public bool HasTitle
		{
			get { return Title != null && Title.HasContent(); }
		}

		public abstract void Save(XmlWriter writer);

		public abstract void Index(IDocumentIndexer docIndex, ref int nCharacterOffset, ref int nWordOffset);

		public abstract HandoutItem Clone();
	}
}
