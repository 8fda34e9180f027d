using System;

namespace Sytato.DigitalLibrary.Synchronization
{
	/// <summary>
	/// Content for Note Sync Item.
	/// </summary>
	public sealed class NoteContent : SyncItemContentBase<NoteContent>
	{
		/// <summary>
		/// Gets or sets the resource ID of the document for unsupported resource documents. 
		/// </summary>
		public string DocumentId { get; set; }


		/// <summary>
		/// Gets or sets note kind.
		/// </summary>
		public long Kind { get; set; }


		/// <summary>
		/// Gets or sets the header guid for the content of the note.
		/// </summary>
		public string Data { get; set; }


		/// <summary>
		/// Gets or sets the user's title for the note.
		/// </summary>
		public string UserTitle { get; set; }


		/// <summary>
		/// Gets or sets the base64-encoded string representing the binary serialization of the rtf
		/// </summary>
		public string RichTextContent { get; set; }


		/// <summary>
		/// Gets or sets the color of the note.
		/// </summary>
		public int? ColorArgb { get; set; }


		/// <summary>
		/// Gets or sets the markup kind.
		/// </summary>
		public int MarkupKind { get; set; }


		/// <summary>
		/// When <see cref="MarkupKind"/> is set to <see cref="Sytato.DigitalLibrary.NoteMarkupKind.Style"/> 
		/// add this string as a style to markup the note with.
		/// </summary>
		public string MarkupStyleName { get; set; }


		/// <summary>
		/// Gets or sets what order the note should be displayed in an outline. -1 indicates unordered.
		/// </summary>
		public int Position { get; set; }


		/// <summary>
		/// Gets or sets the indentation level of this note; this number is only useful in an outline hierarchy,
		/// where it represents how many antecedent notes must exist before this one can exist.
		/// </summary>
		public int Level { get; set; }


		/// <summary>
		/// Gets or sets the creation date of this note.
		/// </summary>
		public string Created { get; set; }


		/// <summary>
		/// Gets or sets the last modification date of this note.
		/// </summary>
		public string Modified { get; set; }


		/// <summary>
		/// Gets or sets the Guid  of a note to embed as a child node in this note.
		/// </summary>
		public Guid? ImportId { get; set; }
	}
}
