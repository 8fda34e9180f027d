namespace Sytato.DigitalLibrary.Documents.Notes
{
	/// <summary>
	/// Where a note is anchored, as the notes database stores it: a resource's saved text range, a data type
	/// reference or a headword (each as saved strings).
	/// </summary>
	public sealed class NoteData
	{
		public string ResourceId { get; set; }

		public string SavedTextRange { get; set; }

		public string DataTypeName { get; set; }

		public string DataTypeReference { get; set; }

		public string Headword { get; set; }

		public string HeadwordLanguage { get; set; }
	}
}
