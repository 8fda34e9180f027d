using System;
using System.Collections.Generic;
using Torbevex.FacilitySync;
using Torbevex.NotesApi.v1;

namespace Torbevex.NotesApi.ClientCore.Data
{
	/// <summary>
	/// Collects the columns changed on one note or notebook and, when disposed, raises one
	/// <see cref="NotesApiDataChangeEventArgs"/> with the fields they belong to (nothing if nothing changed).
	/// </summary>
	public sealed class ChangeTracker : IDisposable
	{
		/// <summary>
		/// A tracker of local changes (which are to be synced up).
		/// </summary>
		public static ChangeTracker CreateLocal(Action<FacilitySyncItemChangeEventArgs> raise) => new ChangeTracker(raise, isLocal: true);

		/// <summary>
		/// A tracker of changes that a sync brought.
		/// </summary>
		public static ChangeTracker CreateSync(Action<FacilitySyncItemChangeEventArgs> raise) => new ChangeTracker(raise, isLocal: false);

		private ChangeTracker(Action<FacilitySyncItemChangeEventArgs> raise, bool isLocal)
		{
			m_raise = raise;
			m_isLocal = isLocal;
			m_noteFields = new HashSet<NoteField>();
			m_notebookFields = new HashSet<NotebookField>();
		}

		/// <summary>
		/// The external id of the note that changed.
		/// </summary>
		public string NoteId { get; set; }

		/// <summary>
		/// The external id of the notebook that changed.
		/// </summary>
		public string NotebookId { get; set; }

		/// <summary>
		/// Records a changed column of Notes or Notebooks.
		/// </summary>
		public void AddColumnName(string columnName)
		{
			if (s_noteFieldsByColumn.TryGetValue(columnName, out var noteField))
				m_noteFields.Add(noteField);
			if (s_notebookFieldsByColumn.TryGetValue(columnName, out var notebookField))
				m_notebookFields.Add(notebookField);
		}

		/// <summary>
		/// Records changed columns of Notes or Notebooks.
		/// </summary>
		public void AddColumnNames(params string[] columnNames)
		{
			foreach (var columnName in columnNames)
				AddColumnName(columnName);
		}

		/// <summary>
		/// Records changed columns of Notes or Notebooks.
		/// </summary>
		public void AddColumnNames(IEnumerable<string> columnNames)
		{
			foreach (var columnName in columnNames)
				AddColumnName(columnName);
		}

		/// <summary>
		/// Records a changed note field.
		/// </summary>
		public void AddField(NoteField field) => m_noteFields.Add(field);

		/// <summary>
		/// Records a changed notebook field.
		/// </summary>
		public void AddField(NotebookField field) => m_notebookFields.Add(field);

		/// <summary>
		/// Raises the change, if there was one.
		/// </summary>
		public void Dispose()
		{
			var raise = m_raise;
			m_raise = null;
			if (raise == null)
				return;
			if (NoteId != null && m_noteFields.Count != 0)
				raise(new NotesApiDataChangeEventArgs(NoteId, m_noteFields, isLocal: m_isLocal, isSync: !m_isLocal));
			else if (NotebookId != null && m_notebookFields.Count != 0)
				raise(new NotesApiDataChangeEventArgs(NotebookId, m_notebookFields, isLocal: m_isLocal, isSync: !m_isLocal));
		}

		private static readonly Dictionary<string, NoteField> s_noteFieldsByColumn = new Dictionary<string, NoteField>(StringComparer.OrdinalIgnoreCase)
		{
			["ExternalId"] = NoteField.Id,
			["RevisionToken"] = NoteField.Revision,
			["ImportId"] = NoteField.ImportId,
			["CreatedDate"] = NoteField.Created,
			["ModifiedDate"] = NoteField.Modified,
			["CreatedBy"] = NoteField.CreatedBy,
			["ModifiedBy"] = NoteField.ModifiedBy,
			["IsDeleted"] = NoteField.IsDeleted,
			["IsTrashed"] = NoteField.IsTrashed,
			["Kind"] = NoteField.NoteKind,
			["ContentRichText"] = NoteField.Content,
			["NoteIndicatorId"] = NoteField.Style,
			["NoteColorId"] = NoteField.Style,
			["NoteStyleId"] = NoteField.Style,
			["AnchorsJson"] = NoteField.Anchors,
			["TagsJson"] = NoteField.Tags,
			["NotebookExternalId"] = NoteField.Placement,
			["Rank"] = NoteField.Placement,
			["Indent"] = NoteField.Placement,
			["LabelsJson"] = NoteField.Labels,
			["ClippingTitleRichText"] = NoteField.Clipping,
			["ClippingExcerptRichText"] = NoteField.Clipping,
			["Role"] = NoteField.Role,
		};

		private static readonly Dictionary<string, NotebookField> s_notebookFieldsByColumn = new Dictionary<string, NotebookField>(StringComparer.OrdinalIgnoreCase)
		{
			["ExternalId"] = NotebookField.Id,
			["RevisionToken"] = NotebookField.Revision,
			["ImportId"] = NotebookField.ImportId,
			["CreatedDate"] = NotebookField.Created,
			["ModifiedDate"] = NotebookField.Modified,
			["CreatedBy"] = NotebookField.CreatedBy,
			["ModifiedBy"] = NotebookField.ModifiedBy,
			["IsDeleted"] = NotebookField.IsDeleted,
			["IsTrashed"] = NotebookField.IsTrashed,
			["Title"] = NotebookField.Title,
			["Role"] = NotebookField.Role,
		};

		private Action<FacilitySyncItemChangeEventArgs> m_raise;
		private readonly bool m_isLocal;
		private readonly HashSet<NoteField> m_noteFields;
		private readonly HashSet<NotebookField> m_notebookFields;
	}
}
