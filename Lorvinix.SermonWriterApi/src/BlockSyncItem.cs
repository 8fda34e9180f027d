/*
 * Holds one block of a sermon document as an immutable sync item. The block carries layout flags,
 * an indent, rich text and a style, an optional passage or clipping (plain or editable), a rank
 * and its slide groups. The sync id, deletion flag, version, epoch, modified date and extra JSON
 * go to the SermonWriterSyncItem base. Nothing can change after construction because every
 * property is get-only.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Lorvinix.SermonWriterApi
{
	/// <summary>
	/// A block of a sermon document's content (text, a passage, a clipping …), ordered by its rank.
	/// </summary>
	public sealed class BlockSyncItem : SermonWriterSyncItem
	{
		/// <summary>
		/// Stores the block arguments exactly as given, with no checks, so null kinds, content or
		/// infos and any indent or rank value are kept as they are.
		/// </summary>
		public BlockSyncItem(SyncId syncId, bool isDeleted, long? version, int? epoch, DateTimeOffset modifiedDate, string kind, bool question, bool handout, bool needsSlides,
			int indent, string content, string style, Passage passage, Clipping clipping, EditablePassage editablePassage, EditableClipping editableClipping, long rank,
			IEnumerable<SlideGroupInfo> slideGroups, int uiVersion, string extraPropertiesJson)
			: base(syncId, isDeleted, version, epoch, modifiedDate, extraPropertiesJson)
		{
			Kind = kind;
			Question = question;
			Handout = handout;
			NeedsSlides = needsSlides;
			Indent = indent;
			Content = content;
			Style = style;
			Passage = passage;
			Clipping = clipping;
			EditablePassage = editablePassage;
			EditableClipping = editableClipping;
			Rank = rank;
			// ToList copies the sequence once, so later changes to the caller's collection do not
			// reach the item; a null sequence leaves SlideGroups null.
			SlideGroups = slideGroups?.ToList().AsReadOnly();
			UIVersion = uiVersion;
		}

		public string Kind { get; }

		public bool Question { get; }

		public bool Handout { get; }

		public bool NeedsSlides { get; }

		public int Indent { get; }

		/// <summary>
		/// The block's rich text.
		/// </summary>
		public string Content { get; }

		public string Style { get; }

		public Passage Passage { get; }

		public Clipping Clipping { get; }

		public EditablePassage EditablePassage { get; }

		public EditableClipping EditableClipping { get; }

		public long Rank { get; }

		/// <summary>
		/// Null when the constructor received null, otherwise a read-only copy.
		/// </summary>
		public ReadOnlyCollection<SlideGroupInfo> SlideGroups { get; }
	}
}
