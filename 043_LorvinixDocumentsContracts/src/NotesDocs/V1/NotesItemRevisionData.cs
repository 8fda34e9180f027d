using System;
using Sytato.Utility;
using System.ComponentModel;
using Newtonsoft.Json;
using Sytato.Utility.Json.Converters;
using Lorvinix.Sync;

namespace Lorvinix.Documents.Contracts.NotesDocs.V1
{
	/// <summary>
	/// A note stored in a notes document.
	/// WARNING
	/// Any change to this class should probably precipitate a corresponding change to the FileNoteTransporter
	/// </summary>
	public sealed class NotesItemRevisionData : IHasEquivalence< NotesItemRevisionData >
	{
		/// <summary>
		/// Gets or sets the note's identifier.
		/// </summary>
		[JsonProperty( "id", DefaultValueHandling = DefaultValueHandling.Include )]
		[JsonConverter( typeof( GuidLowerNoDashJsonConverter ) )]
		public System.Guid Id { get; set; }
	
		/// <summary>
		/// Gets or sets the note's revision.
		/// </summary>
		[JsonProperty( "rev", DefaultValueHandling = DefaultValueHandling.Include )]
		[JsonConverter( typeof( GuidLowerNoDashJsonConverter ) )]
		public System.Guid Revision { get; set; }
		
		/// <summary>
		/// Gets or sets the note's document id.
		/// </summary>
		[JsonProperty( "docId", NullValueHandling = NullValueHandling.Ignore )]
		public string DocumentId { get; set; }
			
		/// <summary>
		/// Gets or sets the note's kind.
		/// </summary>
		[JsonProperty( "kind", DefaultValueHandling = DefaultValueHandling.Include )]
		[DefaultValue( NotesItemKind.None )]
		public NotesItemKind Kind { get; set; }
		
		/// <summary>
		/// Gets or sets the note's resource id.
		/// </summary>
		[JsonProperty( "resourceId", NullValueHandling = NullValueHandling.Ignore )]
		public string ResourceId { get; set; }

		/// <summary>
		/// Gets or sets the note's text range.
		/// </summary>
		[JsonProperty( "textRange", NullValueHandling = NullValueHandling.Ignore )]
		public string TextRange { get; set; }

		/// <summary>
		/// Gets or sets the note's data type name.
		/// </summary>
		[JsonProperty( "dataTypeName", NullValueHandling = NullValueHandling.Ignore )]
		public string DataTypeName { get; set; }

		/// <summary>
		/// Gets or sets the note's data type reference.
		/// </summary>
		[JsonProperty( "reference", NullValueHandling = NullValueHandling.Ignore )]
		public string DataTypeReference { get; set; }

		/// <summary>
		/// The headword for the note.
		/// </summary>
		[JsonProperty( "headword", NullValueHandling = NullValueHandling.Ignore )]
		public string Headword { get; set; }
		
		/// <summary>
		/// The language in which the headword is written.
		/// </summary>
		[JsonProperty( "headwordLanguage", NullValueHandling = NullValueHandling.Ignore )]
		public string HeadwordLanguage { get; set; }
		
		/// <summary>
		/// Gets or sets the note's user title.
		/// </summary>
		[JsonProperty( "userTitle", NullValueHandling = NullValueHandling.Ignore )]
		public string UserTitle { get; set; }
		
		/// <summary>
		/// Gets or sets the note's content.
		/// </summary>
		[JsonProperty( "content", NullValueHandling = NullValueHandling.Ignore )]
		public string Content { get; set; }
		
		/// <summary>
		/// Gets or sets the note's color.
		/// </summary>
		[JsonProperty( "color", NullValueHandling = NullValueHandling.Ignore )]
		public System.Nullable< Color32 > Color { get; set; }
		
		/// <summary>
		/// Gets or sets the note's markup kind.
		/// </summary>
		[JsonProperty( "markupKind", DefaultValueHandling = DefaultValueHandling.Include )]
		[DefaultValue( NotesItemMarkupKind.Highlight )]
		public NotesItemMarkupKind MarkupKind { get; set; }

		/// <summary>
		/// Gets or sets the note's markup style's name.
		/// </summary>
		[JsonProperty( "markupStyle", NullValueHandling = NullValueHandling.Ignore )]
		public string MarkupStyleName { get; set; }
		
		/// <summary>
		/// The time at which the user created the note's data.
		/// </summary>
		[JsonProperty( "created", NullValueHandling = NullValueHandling.Ignore )]
		[JsonConverter( typeof( IsoDateTimeOffsetJsonConverter ) )]
		public DateTimeOffset CreatedDate { get; set; }
		
		/// <summary>
		/// The time at which the user created the note's current content.
		/// </summary>
		[JsonProperty( "modified", NullValueHandling = NullValueHandling.Ignore )]
		[JsonConverter( typeof( IsoDateTimeOffsetJsonConverter ) )]
		public DateTimeOffset ModifiedDate { get; set; }

		/// <summary>
		/// A null ImportId is left out of the JSON, so it adds nothing to the size estimate below.
		/// </summary>
		[JsonProperty( "importId", NullValueHandling = NullValueHandling.Ignore )]
		public string ImportId { get; set; }

		/// <summary>
		/// Because default values are included, "level" is always written, even when it is 0.
		/// </summary>
		[JsonProperty( "level", DefaultValueHandling = DefaultValueHandling.Include )]
		[DefaultValue( 0 )]
		public int Level { get; set; }

		/// <summary>
		/// Because default values are included, "indicatorKind" is always written, even when it is
		/// Box.
		/// </summary>
		[JsonProperty( "indicatorKind", DefaultValueHandling = DefaultValueHandling.Include )]
		[DefaultValue( NotesItemIndicatorKind.Box )]
		public NotesItemIndicatorKind IndicatorKind { get; set; }

		/// <summary>
		/// This holds the same value as the private revision namespace in NotesMigrationUtility;
		/// changing either one changes the import guids derived from it.
		/// </summary>
		public static readonly System.Guid NotesItemRevisionImportNamespace = new Guid( "bd39fb8f-1357-46a8-ba7f-8a9216177cb1" );

		/// <summary>
		/// Creates an independent clone of this instance.
		/// </summary>
		public NotesItemRevisionData Clone()
		{
			// Every property is copied here, so a new property must also be added here, to
			// IsEquivalentTo and to the byte estimate.
			return new NotesItemRevisionData()
			{
				Id = Id,
				Revision = Revision,
				DocumentId = DocumentId,
				Kind = Kind,
				ResourceId = ResourceId,
				TextRange = TextRange,
				DataTypeName = DataTypeName,
				DataTypeReference = DataTypeReference,
				Headword = Headword,
				HeadwordLanguage = HeadwordLanguage,
				UserTitle = UserTitle,
				Content = Content,
				Color = Color,
				MarkupKind = MarkupKind,
				MarkupStyleName = MarkupStyleName,
				CreatedDate = CreatedDate,
				ModifiedDate = ModifiedDate,
				ImportId = ImportId,
				Level = Level,
				IndicatorKind = IndicatorKind
			};
		}

		/// <summary>
		/// The colours are compared by presence first, and by value only when both are present, so
		/// two null colours are equal.
		/// </summary>
		public bool IsEquivalentTo( NotesItemRevisionData other )
		{
			return other != null
				&& other.Id == Id
				&& other.Revision == Revision
				&& other.DocumentId == DocumentId
				&& other.Kind == Kind
				&& other.ResourceId == ResourceId
				&& other.TextRange == TextRange
				&& other.DataTypeName == DataTypeName
				&& other.DataTypeReference == DataTypeReference
				&& other.Headword == Headword
				&& other.HeadwordLanguage == HeadwordLanguage
				&& other.UserTitle == UserTitle
				&& other.Content == Content
				&& ( other.Color != null ) == ( Color != null ) && ( other.Color == null || other.Color.Value == Color.Value )
				&& other.MarkupKind == MarkupKind
				&& other.MarkupStyleName == MarkupStyleName
				&& other.CreatedDate == CreatedDate
				&& other.ModifiedDate == ModifiedDate
				&& other.ImportId == ImportId
				&& other.Level == Level
				&& other.IndicatorKind == IndicatorKind;
		}
		
		/// <summary>
		/// Throws an exception if this object is in any way invalid.
		/// </summary>
		public void Validate()
		{
			// validate each of the non-null ids
			if ( ResourceId != null && !ResourceIdUtility.IsLegalId( ResourceId ) )
				throw new SyncItemException( StringUtility.FormatInvariant( "Invalid resource id: '{0}'", ResourceId ) );

			// check for well-formed kind
			bool wellFormed;
			// Each kind allows only its own fields to be set, so a stray field from another kind
			// makes the item invalid.
			switch ( Kind )
			{
				// A text range note must point at a resource and a range, with no reference or
				// headword fields.
				case NotesItemKind.TextRange:
					wellFormed = ResourceId != null
						&& TextRange != null
						&& DataTypeName == null
						&& DataTypeReference == null
						&& HeadwordLanguage == null
						&& Headword == null;
					break;

				// A reference note needs both the data type name and the reference, and no
				// resource or headword.
				case NotesItemKind.Reference:
					wellFormed = DataTypeName != null
						&& DataTypeReference != null
						&& ResourceId == null
						&& TextRange == null
						&& HeadwordLanguage == null
						&& Headword == null;
					break;

				// A headword note needs the headword together with its language, and no resource
				// or reference fields.
				case NotesItemKind.Headword:
					wellFormed = Headword != null
						&& HeadwordLanguage != null
						&& ResourceId == null
						&& TextRange == null
						&& DataTypeName == null
						&& DataTypeReference == null;
					break;

				// None and Unattached notes must have no location fields at all.
				case NotesItemKind.None:
				case NotesItemKind.Unattached:
					wellFormed = ResourceId == null
						&& TextRange == null
						&& DataTypeName == null
						&& DataTypeReference == null
						&& Headword == null
						&& HeadwordLanguage == null;
					break;

				// An enum value from a newer contract is rejected here rather than accepted
				// without checks.
				default:
					throw new SyncItemException( StringUtility.FormatInvariant( "Unknown kind: {0}", Kind ) );
			}

			// throw an exception if the object is not well-formed
			if ( !wellFormed )
				throw new SyncItemException( StringUtility.FormatInvariant( "The object's state is not consistent with its kind: {0}", Kind ) );
		}


		/// <summary>
		/// Calculates./approximates the number of UTF-8 bytes that will result when this
		/// item is serialized.
		/// </summary>
		public int GetApproximateJsonByteCount()
		{
			// The base count covers the fields that are always written; the steps below add the
			// optional ones.
			int count = 159;

			// Each optional string adds its JSON key and quotes plus its character count, so for
			// example a docId of "abc" adds the literal's length plus 3. Non-ASCII text takes more
			// UTF-8 bytes than characters, so the result may undercount.
			if ( DocumentId != null )
				count += @",""docId"":""""".Length + DocumentId.Length;

			// Kind is counted only when it is not None; fixed sizes like this one are estimates,
			// not exact amounts.
			if ( Kind != NotesItemKind.None )
				count += 20;

			if ( ResourceId != null )
				count += @",""resourceId"":""""".Length + ResourceId.Length;

			if ( TextRange != null )
				count += @",""textRange"":""""".Length + TextRange.Length;
			
			if ( DataTypeName != null )
				count += @",""dataTypeName"":""""".Length + DataTypeName.Length;
			
			if ( DataTypeReference != null )
				count += @",""reference"":""""".Length + DataTypeReference.Length;
			
			if ( Headword != null )
				count += @",""headword"":""""".Length + Headword.Length;
			
			// HeadwordLanguage is counted as a fixed size, whatever its length.
			if ( HeadwordLanguage != null )
				count += 27;

			if ( UserTitle != null )
				count += @",""userTitle"":""""".Length + UserTitle.Length;
			
			if ( Content != null )
				count += @",""content"":""""".Length + Content.Length;

			if ( Color != null )
				count += 20;

			// MarkupKind is counted only when it is not Highlight, its declared default.
			if ( MarkupKind != NotesItemMarkupKind.Highlight )
				count += 31;
			
			if ( MarkupStyleName != null )
				count += @",""markupStyle"":""""".Length + MarkupStyleName.Length;
			
			if ( ImportId != null )
				count += @",""importId"":""""".Length + ImportId.Length;
			
			if ( Level != 0 )
				count += 12;

			if ( IndicatorKind != NotesItemIndicatorKind.Box )
				count += 30;

			return count;
		}
	}
}
