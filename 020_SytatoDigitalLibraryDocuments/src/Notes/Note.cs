/*
 * Base class for notes. It holds the shared NoteProperties, the storage id, and the edited and
 * filter-refresh flags, while subclasses supply the title, copying, extra indexing and the stored
 * data value. The static Create methods build notes with fresh properties and no id, so IsNew
 * stays true until NoteId is assigned once. Each Set method writes into the properties, marks the
 * note edited, sometimes flags a filter refresh, and raises a property change that is forwarded to
 * the owning NotesDocument. Index feeds the title, subclass data and content to a search indexer
 * in that order, threading character and word offsets through every call.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Linq.Expressions;
using Sytato.DataTypes;
using Sytato.DataTypes.RichText;
using Sytato.DigitalLibrary.RichText;
using Sytato.DigitalLibrary.Resources;
using Sytato.Globalization;
using Sytato.RichText;
using Sytato.SearchEngine;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Documents.Notes
{
	public abstract class Note : NotifyPropertyChangedBase
	{
		#region Constants

		/// <summary>
		/// Fully opaque color reported by Color, and used by NoteInfo, whenever no color has been
		/// set.
		/// </summary>
		public static readonly Color32 DefaultColor;

		#endregion

		#region Fields

		private readonly NoteKind m_noteKind;
		private readonly NoteProperties m_properties;
		private long? m_nId;
		/// <summary>
		/// Set to true by every Set method; nothing in this class clears it.
		/// </summary>
		private bool m_bIsEdited;
		/// <summary>
		/// Raw flag only; the NeedsFilterRefresh property combines it with the note kind and IsNew.
		/// </summary>
		private bool m_needsFilterRefresh;
		private NotesDocument m_document;

		#endregion

		#region Static Constructor

		static Note()
		{
			DefaultColor = Color32.FromArgb(0xFF, 0xEE, 0xEE, 0x00);
		}

		#endregion

		#region Static Members

		public static Note Create(DataTypeReference reference)
		{
			return new DataTypeReferenceNote(null, NoteProperties.CreateNew(), reference);
		}

		public static Note Create(string strHeadword, LanguageName language)
		{
			return new HeadwordNote(null, NoteProperties.CreateNew(), strHeadword, language);
		}

		/// <summary>
		/// The resource id and saved string are taken from the range itself and passed alongside
		/// it.
		/// </summary>
		public static Note Create(ResourceTextRange textRange)
		{
			if (textRange == null)
			{
				throw new ArgumentNullException("textRange");
			}

			return TextRangeNote.CreateTextRangeNote(null, NoteProperties.CreateNew(), textRange.Resource.ResourceId, textRange.SaveToString(), textRange);
		}

		public static Note CreateUnattached()
		{
			return new UnattachedNote(null, NoteProperties.CreateNew());
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Produces an unsaved duplicate. Display settings, level, title and content carry over,
		/// but the copy gets a new SyncId, sets Created and Modified to the same current time, has
		/// no ImportId and has a null id, so it reports IsNew.
		/// </summary>
		public Note CopyAsNew()
		{
			DateTimeOffset dateNow = DateTimeOffset.Now;

			var newProperties = new NoteProperties
			{
				IndicatorKind = m_properties.IndicatorKind,
				Color = m_properties.Color,
				MarkupKind = m_properties.MarkupKind,
				MarkupStylePath = m_properties.MarkupStylePath,
				// UserTitle and Content will be copied below.
				Level = m_properties.Level,
				SyncId = Guid.NewGuid(),
				Created = dateNow,
				Modified = dateNow,
				ImportId = null,
			};

			newProperties.UserTitleContainer.CopyFrom(m_properties.UserTitleContainer);
			newProperties.ContentContainer.CopyFrom(m_properties.ContentContainer);

			return CopyCore(null, newProperties);
		}

		#endregion

		#region Public Properties

		public bool IsNew
		{
			get { return m_nId == null; }
		}

		public Guid SyncId
		{
			get { return m_properties.SyncId; }
		}

		public NoteKind Kind
		{
			get { return m_noteKind; }
		}

		public NoteIndicatorKind IndicatorKind
		{
			get { return m_properties.IndicatorKind; }
		}

		public Color32 Color
		{
			// Falls back to DefaultColor when the stored color is null; GetColorValue keeps the
			// null, so an unset color can still be told apart.
			get { return m_properties.Color ?? DefaultColor; }
		}

		public NoteMarkupKind MarkupKind
		{
			get { return m_properties.MarkupKind; }
		}

		public string MarkupStylePath
		{
			get { return m_properties.MarkupStylePath; }
		}

		public DateTimeOffset Created
		{
			get
			{
				return m_properties.Created;
			}
		}

		public DateTimeOffset Modified
		{
			get
			{
				return m_properties.Modified;
			}
		}

		public string ImportId
		{
			get
			{
				return m_properties.ImportId;
			}
		}

		public ReadOnlyCollection<RichTextElement> UserTitle
		{
			// Read through the virtual GetUserTitleCore, so a subclass can supply a different
			// title container; UserTitleValue bypasses that override.
			get { return GetUserTitleCore().Elements; }
		}

		public RichTextContainer GetUserTitleContainer()
		{
			return GetUserTitleCore();
		}

		public ReadOnlyCollection<RichTextElement> Content
		{
			get { return m_properties.Content; }
		}

		public RichTextContainer GetContentContainer()
		{
			return m_properties.ContentContainer;
		}

		public int Level
		{
			get
			{
				return m_properties.Level;
			}
		}

		#endregion

		#region Public Modification Methods

		/// <summary>
		/// Passing null clears the stored color, after which Color reports DefaultColor.
		/// </summary>
		public void SetColor(Color32? color)
		{
			m_properties.Color = color;

			IsEdited = true;
			NeedsFilterRefresh = true;
			RaisePropertyChanged(ColorProperty);
		}

		public void SetUserTitle(ReadOnlyCollection<RichTextElement> userTitle)
		{
			if (userTitle == null)
			{
				throw new ArgumentNullException("userTitle");
			}

			SetUserTitle(userTitle.CreateContainer());
		}

		public void SetUserTitle(RichTextContainer userTitle)
		{
			if (userTitle == null)
			{
				throw new ArgumentNullException("userTitle");
			}

			m_properties.UserTitleContainer.CopyFrom(userTitle);

			IsEdited = true;
			// The subclass hook runs after the new title is stored and before listeners are
			// notified.
			OnSetUserTitle();
			RaisePropertyChanged(UserTitleProperty);
		}

		public void SetLevel(int newLevel)
		{
			m_properties.Level = newLevel;
			IsEdited = true;
			RaisePropertyChanged(LevelProperty);
		}

		public void SetContent(ReadOnlyCollection<RichTextElement> content)
		{
			if (content == null)
			{
				throw new ArgumentNullException("content");
			}

			SetContent(content.CreateContainer());
		}

		public void SetContent(RichTextContainer content)
		{
			if (content == null)
			{
				throw new ArgumentNullException("content");
			}

			m_properties.ContentContainer.CopyFrom(content);

			IsEdited = true;
			RaisePropertyChanged(ContentProperty);
		}

		public void SetIndicatorKind(NoteIndicatorKind newIndicatorKind)
		{
			m_properties.IndicatorKind = newIndicatorKind;

			IsEdited = true;
			NeedsFilterRefresh = true;
			RaisePropertyChanged(IndicatorKindProperty);
		}

		public void SetMarkupKind(NoteMarkupKind newMarkupKind)
		{
			m_properties.MarkupKind = newMarkupKind;

			IsEdited = true;
			NeedsFilterRefresh = true;
			RaisePropertyChanged(MarkupKindProperty);
		}

		public void SetMarkupStylePath(string newMarkupStylePath)
		{
			m_properties.MarkupStylePath = newMarkupStylePath;

			IsEdited = true;
			NeedsFilterRefresh = true;
			RaisePropertyChanged(MarkupStylePathProperty);
		}

		/// <summary>
		/// Counts characters by running the full Index pass against an indexer that discards every
		/// posting, so the result is the final character offset across title, subclass data and
		/// content. For example, a note whose title and content advance the offset by 5 and 12, and
		/// whose subclass adds nothing, returns 17.
		/// </summary>
		public int GetTextLength() 
		{
			int charOffset = 0, wordOffset = 0;
			var indexer = new FakeDocumentIndexer();
			Index(indexer, ref charOffset, ref wordOffset);
			return charOffset;
		}

		#endregion

		#region Protected Abstract Properties, Methods

		public abstract ReadOnlyCollection<RichTextElement> Title
		{
			get;
		}

		protected abstract Note CopyCore(long? nId, NoteProperties noteProperties);

		#endregion

		#region Protected Methods

		/// <summary>
		/// Null properties are rejected, and a null id marks the note as new.
		/// </summary>
		protected Note(NoteKind noteKind, long? nId, NoteProperties noteProperties)
		{
			if (noteProperties == null)
				throw new ArgumentNullException("noteProperties");

			m_noteKind = noteKind;
			m_nId = nId;
			m_properties = noteProperties;
		}

		/// <summary>
		/// Index calls this between the title and the content, so postings added here take offsets
		/// after the title's.
		/// </summary>
		protected virtual void IndexCore(Sytato.SearchEngine.IDocumentIndexer docIndex, ref int nCharacterOffset, ref int nWordOffset)
		{
			// Do nothing by default.
		}

		protected virtual RichTextContainer GetUserTitleCore()
		{
			return m_properties.UserTitleContainer;
		}

		protected virtual void OnSetUserTitle()
		{
		}

        public virtual DataTypeReference GetEffectiveReference()
        {
            return null;
        }
        #endregion

		#region Internal/Protected Overridable Properties, Methods
		internal abstract NoteData GetDataValue();

		/// <summary>
		/// When a subclass returns false, NeedsFilterRefresh is always false for it, regardless of
		/// the flag or IsNew.
		/// </summary>
		internal virtual bool NoteKindAffectsFilter
		{
			get { return true; }
		}
		#endregion

		#region Internal Methods

		/// <summary>
		/// Reading before an id exists throws InvalidOperationException from the nullable's Value.
		/// The setter accepts one assignment and throws on any later one.
		/// </summary>
		internal long NoteId
		{
			get { return m_nId.Value; }
			set
			{
				if (m_nId != null)
					throw new InvalidOperationException("A note's Id can only be set once.");

				m_nId = value;
			}
		}

		internal long Rank
		{
			get { return m_properties.Rank; }
			set { m_properties.Rank = value; }
		}

		internal bool IsEdited
		{
			get { return m_bIsEdited; }
			set { m_bIsEdited = value; }
		}

		internal bool NeedsFilterRefresh
		{
			// A new note always needs a refresh when its kind affects filtering; for example,
			// IsNew true with the flag false still yields true.
			get { return NoteKindAffectsFilter && (IsNew || m_needsFilterRefresh); }
			set { m_needsFilterRefresh = value; }
		}

		internal void Index(Sytato.SearchEngine.IDocumentIndexer docIndex, ref int nCharacterOffset, ref int nWordOffset)
		{
			// Runs whose language is Neutral are indexed with the current culture's language
			// instead.
			LanguageName languageDefault = Culture.Current.LanguageName;

			var title = UserTitle;
			var content = Content;

			// Order matters for offsets: title runs, then title references, then subclass data,
			// then content runs and content references, with each call advancing the shared
			// counters.
			if (title.HasContent())
			{
				foreach (RichTextRun run in title.EnumerateRunsWithLanguage())
					Sytato.SearchEngine.DocumentIndexerUtility.IndexWords(docIndex, NormalizeText(run.Text), GetRunLanguage(run, languageDefault), "title", ref nCharacterOffset, ref nWordOffset);

				foreach (var reference in title.OfType<RichTextReference>().Where(r => r.Reference != null))
				{
					Sytato.SearchEngine.DocumentIndexerUtility.IndexReference(docIndex, reference.Reference, "title", ref nCharacterOffset, ref nWordOffset);
				}
			}

			IndexCore(docIndex, ref nCharacterOffset, ref nWordOffset);

			if (content.HasContent())
			{

				foreach (RichTextRun run in content.EnumerateRunsWithLanguage())
					Sytato.SearchEngine.DocumentIndexerUtility.IndexWords(docIndex, NormalizeText(run.Text), GetRunLanguage(run, languageDefault), "content", ref nCharacterOffset, ref nWordOffset);

				foreach (var reference in content.OfType<RichTextReference>().Where(r => r.Reference != null))
				{
					Sytato.SearchEngine.DocumentIndexerUtility.IndexReference(docIndex, reference.Reference, "content", ref nCharacterOffset, ref nWordOffset);
				}
			}
		}
		#endregion

		#region Private Classes

		/// <summary>
		/// No-op indexer used only by GetTextLength, where only the offset arithmetic of the
		/// indexing helpers is wanted.
		/// </summary>
		private class FakeDocumentIndexer : IDocumentIndexer
		{
			public void AddDefaultSectionStart(int nOffset)
			{
			}

			public void AddNamedSectionStart(string strSectionType, int nOffset)
			{
			}

			public void AddDefaultSectionEnd(int nOffset)
			{
			}

			public void AddNamedSectionEnd(string strSectionType, int nOffset)
			{
			}

			public void AddPosting(string strText, LanguageName language, int nOffset, int nLength, int nWordOffset, int nWordLength, string strFields, int nSubOffset, int nSubLength, int nSubWordOffset, int nSubWordLength)
			{
			}

			public void AddPosting(DataTypeReference objReference, int nOffset, int nLength, int nWordOffset, int nWordLength, string strFields, int nSubOffset, int nSubLength, int nSubWordOffset, int nSubWordLength)
			{
			}

			public void AddImage(int nOffset, int nLength, int nWordOffset, int nWordLength, string strFields, int nSubOffset, int nSubLength, int nSubWordOffset, int nSubWordLength)
			{
			}

			// The indexer interface now takes images (and other media) through AddMedia; this fake ignores them too.
			public void AddMedia(DocumentMediaKind kind, int nOffset, int nLength, int nWordOffset, int nWordLength, string strFields, int nSubOffset, int nSubLength, int nSubWordOffset, int nSubWordLength)
			{
			}

			public void SetProgress(double fProgress)
			{
			}

			public void Dispose()
			{
			}
		}

		#endregion

		#region Internal Properties, Methods

		/// <summary>
		/// Null when no color has been chosen, unlike the Color property, which substitutes
		/// DefaultColor.
		/// </summary>
		internal int? GetColorValue()
		{
			return m_properties.Color?.ToArgb();
		}

		internal int? GetLevel()
		{
			return m_properties.Level;
		}

		/// <summary>
		/// Returns the stored title directly, without the GetUserTitleCore override used by
		/// UserTitle.
		/// </summary>
		internal ReadOnlyCollection<RichTextElement> UserTitleValue
		{
			get
			{
				return m_properties.UserTitle;
			}
		}

		internal RichTextContainer GetUserTitleValueContainer()
		{
			return m_properties.UserTitleContainer;
		}

		/// <summary>
		/// Property names taken from lambda expressions and passed to RaisePropertyChanged by the
		/// Set methods.
		/// </summary>
		public static readonly string IndicatorKindProperty = ExpressionUtility.GetPropertyName<Note, NoteIndicatorKind>(n => n.IndicatorKind);
		public static readonly string ColorProperty = ExpressionUtility.GetPropertyName<Note, Color32>(n => n.Color);
		public static readonly string MarkupKindProperty = ExpressionUtility.GetPropertyName<Note, NoteMarkupKind>(n => n.MarkupKind);
		public static readonly string MarkupStylePathProperty = ExpressionUtility.GetPropertyName<Note, string>(n => n.MarkupStylePath);
		public static readonly string TitleProperty = ExpressionUtility.GetPropertyName<Note, ReadOnlyCollection<RichTextElement>>(n => n.Title);
		public static readonly string UserTitleProperty = ExpressionUtility.GetPropertyName<Note, ReadOnlyCollection<RichTextElement>>(n => n.UserTitle);
		public static readonly string ContentProperty = ExpressionUtility.GetPropertyName<Note, ReadOnlyCollection<RichTextElement>>(n => n.Content);
		public static readonly string LevelProperty = ExpressionUtility.GetPropertyName<Note, int>(n => n.Level);

		/// <summary>
		/// Replaces each right single quotation mark with a plain apostrophe so both spellings
		/// index alike; null becomes an empty string.
		/// </summary>
		private static string NormalizeText(string strText)
		{
			return strText != null ? strText.Replace('’', '\'') : String.Empty;
		}

		private static LanguageName GetRunLanguage(RichTextRun run, LanguageName languageDefault)
		{
			LanguageName runLanguage = run.Language.GetValueOrDefault();
			return runLanguage != LanguageName.Neutral ? runLanguage : languageDefault;
		}

		/// <summary>
		/// The owning document; while it is null, property changes are not forwarded anywhere.
		/// </summary>
		internal Sytato.DigitalLibrary.Documents.Notes.NotesDocument Document
		{
			get
			{
				return m_document;
			}
			set
			{
				m_document = value;
			}
		}

		/// <summary>
		/// Unlike the NoteId setter, this overwrites any existing id without checking.
		/// </summary>
		internal void SetResurrectedId(long id)
		{
			m_nId = id;
		}

		/// <summary>
		/// Base notes never ask for their stored data to be rewritten; subclasses may override this
		/// and SetUpdatedDataValue.
		/// </summary>
		internal virtual bool ShouldUpdateDataValue
		{
			get
			{
				return false;
			}
		}

		internal virtual void SetUpdatedDataValue(NoteData dataSaved)
		{
		}

		internal static readonly string ShouldUpdateDataValueProperty = ExpressionUtility.GetPropertyName<Note, bool>(n => n.ShouldUpdateDataValue);
		#endregion

		/// <summary>
		/// Forwards notifications to the owning document only while the note belongs to one.
		/// </summary>
		protected override void OnPropertyChanged(string strPropertyName)
		{
			if (m_document != null)
			{
				m_document.Note_PropertyChanged();
			}
		}
	}
}
