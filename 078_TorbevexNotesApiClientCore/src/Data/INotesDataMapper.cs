using System.Collections.Generic;

namespace Torbevex.NotesApi.ClientCore.Data
{
	/// <summary>
	/// Maps the names and ids of the lookup tables of the notes database (styles, data types, languages, resources,
	/// workflows, guide sections, input ids, tags); the TryGet forms create a missing row when asked to.
	/// </summary>
	public interface INotesDataMapper
	{
		string GetNoteIndicatorName(int id);
		int GetNoteIndicatorId(string name);
		string GetNoteColorName(int id);
		int GetNoteColorId(string name);
		string GetNoteStyleName(int id);
		int GetNoteStyleId(string name);
		long? TryGetResourceVersionId(string resourceId, string resourceVersion, bool createIfMissing);
		int? TryGetDataTypeId(string dataTypeName, bool createIfMissing);
		int? TryGetLanguageId(string languageName, bool createIfMissing);
		int? TryGetResourceIdId(string resourceId, bool createIfMissing);
		int? TryGetWorkflowTemplateIdId(string templateId, bool createIfMissing);
		int? TryGetWorkflowKeyId(string key, bool createIfMissing);
		int? TryGetGuideSectionId(string key, bool createIfMissing);
		int? TryGetInputIdId(string key, bool createIfMissing);
		int? TryGetTagId(string tagText, bool createIfMissing);
		string GetDataTypeName(int id);
		string GetLanguageName(int id);
		string GetResourceId(int id);
		string GetGuideSection(int id);

		/// <summary>
		/// The text range anchors of a resource version that overlap [offset, pastEnd), of notes that are not deleted,
		/// trashed or in a hidden notebook (only those of filterNoteIds when given), by offset (descending when
		/// backward), each with its note record holding the columns named.
		/// </summary>
		IReadOnlyList<(int Offset, int PastEnd, NoteRecord Note)> GetTextRangeAnchors(long resourceVersionId, int offset, int pastEnd, bool backward,
			IReadOnlyCollection<string> noteColumns, IReadOnlyList<string> filterNoteIds);

		/// <summary>
		/// One shared instance of an often repeated string.
		/// </summary>
		string GetCachedString(string value);
	}
}
