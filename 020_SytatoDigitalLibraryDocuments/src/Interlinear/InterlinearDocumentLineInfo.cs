/*
 * Describes one editable line of an interlinear document. The constructor rejects a null or empty
 * name and a completion info that is not valid, then wraps the integer document line id in a
 * private InterlinearLineId. IsValidValue accepts any non-null value when there is no data type,
 * and always accepts the empty string. Otherwise the value must load as a reference of the line's
 * data type.
 */
using System;
using Sytato.DataTypes;
using Sytato.DigitalLibrary.Interlinear;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Documents.Interlinear
{
	/// <summary>
	/// Defines a line of data in an <see cref="InterlinearDocument"/>.
	/// </summary>
	public class InterlinearDocumentLineInfo : InterlinearLineInfoBase
	{
		private readonly string m_name;
		private readonly LanguageName? m_language;
		private readonly DataType m_dataType;
		/// <summary>
		/// The raw integer is kept alongside m_id, so DocumentLineId can return it without
		/// unwrapping the Id.
		/// </summary>
		private readonly int m_documentLineId;
		private readonly InterlinearLineId m_id;
		private readonly InterlinearSuggestionInfo m_suggestionInfo;
		private readonly InterlinearCompletionInfo m_completionInfo;

		/// <summary>
		/// Constructs an instance of the <see cref="InterlinearDocumentLineInfo"/> class.
		/// </summary>
		public InterlinearDocumentLineInfo(string name, LanguageName? language, DataType dataType, int documentLineId,
			InterlinearSuggestionInfo suggestionInfo, InterlinearCompletionInfo completionInfo)
		{
			if (name == null)
				throw new ArgumentNullException("name");
			if (name.Length == 0)
				throw new ArgumentException("Must not be empty.", "name");
			// Null completion info is allowed and means the line has none; only a non-null value
			// must pass IsValid.
			if (completionInfo != null && !completionInfo.IsValid())
				throw new ArgumentException("Must be null or valid.", "completionInfo");
			m_name = name;
			m_language = language;
			m_dataType = dataType;
			m_documentLineId = documentLineId;
			// The wrapper's equality compares only this integer, so two line infos built with the
			// same document line id have equal Ids even when their names or types differ.
			m_id = new InterlinearDocumentLineId(documentLineId);
			m_suggestionInfo = suggestionInfo;
			m_completionInfo = completionInfo;
		}

		public override string Name { get { return m_name; } }

		public override LanguageName? Language { get { return m_language; } }

		public override DataType DataType { get { return m_dataType; } }

		public override InterlinearLineId Id { get { return m_id; } }

		public InterlinearSuggestionInfo SuggestionInfo { get { return m_suggestionInfo; } }

		public InterlinearCompletionInfo CompletionInfo { get { return m_completionInfo; } }

		/// <summary>
		/// Every line defined by a document reports itself editable, whatever its kind or data
		/// type.
		/// </summary>
		public override bool IsEditable { get { return true; } }

		public int DocumentLineId { get { return m_documentLineId; } }

		/// <summary>
		/// Returns whether the specified value is valid for this line.
		/// </summary>
		public bool IsValidValue(string value)
		{
			// Handle empty string.  This makes the UI much easier since we don't need to inflate everything within
			// <see cref="DataTypeUtility.TryLoadReference"/>
			return value != null && (value.Length == 0 || DataType == null || DataTypeUtility.TryLoadReference(DataType, value) != null);
		}

		/// <summary>
		/// Equality for this id compares only the document line id, and only between instances of
		/// this wrapper type.
		/// </summary>
		private class InterlinearDocumentLineId : InterlinearLineId
		{
			private readonly int m_documentLineId;

			public InterlinearDocumentLineId(int documentLineId)
			{
				m_documentLineId = documentLineId;
			}

			public override bool Equals(InterlinearLineId other)
			{
				// Any InterlinearLineId of another type becomes null after the cast, so it never
				// equals a document line id.
				return Equals(other as InterlinearDocumentLineId);
			}

			public bool Equals(InterlinearDocumentLineId other)
			{
				return other != null && m_documentLineId == other.m_documentLineId;
			}

			public override int GetHashCode()
			{
				// The hash comes from the line id combined with a fixed 0, so ids that are equal
				// always hash alike, as dictionary keys need.
				return HashCodeUtility.CombineHashCodes(m_documentLineId, 0);
			}
		}
	}
}
