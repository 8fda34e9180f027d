using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Torbevex.NotesApi.v1
{
	/// <summary>
	/// The highlight of a note style.
	/// </summary>
	[JsonConverter(typeof(StringEnumConverter), true)]
	public enum NoteHighlight
	{
		None,
		Custom,
	}

	/// <summary>
	/// The kind of a notebook, as stored in Notebooks.Role.
	/// </summary>
	[JsonConverter(typeof(StringEnumConverter), true)]
	public enum NotebookRole
	{
		Personal = 1,
		Group = 2,
	}

	/// <summary>
	/// Whether values are members of their enums.
	/// </summary>
	public static class NotesApiEnumUtility
	{
		public static bool IsDefined(this NoteHighlight value) => System.Enum.IsDefined(typeof(NoteHighlight), value);

		public static bool IsDefined(this NotebookRole value) => System.Enum.IsDefined(typeof(NotebookRole), value);
	}
}
