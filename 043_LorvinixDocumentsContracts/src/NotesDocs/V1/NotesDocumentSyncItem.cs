using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Sytato.Utility;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Sytato.Utility.Json.Converters;
using Lorvinix.Sync;
using Lorvinix.Sync.Patch;
using Sytato.Utility.IfNotNull;

namespace Lorvinix.Documents.Contracts.NotesDocs.V1
{
	/// <summary>
	/// A sync item representing a notes document.
	/// </summary>
	public sealed class NotesDocumentSyncItem : JsonPatchableSyncItem< NotesDocumentSyncItem >, IHasTitle
	{
		/// <summary>
		/// The name of this service, used in conversions between the canonical id format and the
		/// service-specific format.
		/// </summary>
		public const string ServiceName = "Notes";

		/// <summary>
		/// Initializes a new notes document sync item.
		/// </summary>
		public NotesDocumentSyncItem()
		{
		}

		/// <summary>
		/// Gets or sets the notes document's title.
		/// </summary>
		[JsonProperty( "title", NullValueHandling = NullValueHandling.Ignore )]
		public string Title { get; set; }
		
		/// <summary>
		/// Gets or sets the notes document's import id.
		/// </summary>
		[JsonProperty( "importId", NullValueHandling = NullValueHandling.Ignore )]
		public string ImportId { get; set; }
		
		/// <summary>
		/// Gets or sets the notes document's file creation date.
		/// </summary>
		[JsonProperty( "created", NullValueHandling = NullValueHandling.Ignore )]
		[JsonConverter( typeof( IsoDateTimeOffsetJsonConverter ) )]
		public DateTimeOffset CreatedDate { get; set; }

		/// <summary>
		/// Gets or sets the notes items included in the notes document.
		/// </summary>
		[JsonProperty( "items", NullValueHandling = NullValueHandling.Ignore )]
		public ReadOnlyCollection< NotesItemRevisionId > Items { get; set; }

		/// <summary>
		/// True if this sync item originated from V3 Notes, false otherwise.
		/// </summary>
		[JsonIgnore]
		public bool HasV3Data { get; set; }

		/// <summary>
		/// Creates an independent clone of this notes document sync item.
		/// </summary>
		/// <returns>An independent clone of this notes document sync item.</returns>
		public new NotesDocumentSyncItem Clone()
		{
			// Cloning goes through CloneCore, which calls the private copy constructor, so the
			// cast cannot fail.
			return ( NotesDocumentSyncItem )CloneCore();
		}

		/// <summary>
		/// Converts a uniform document id in canonical format to a Guid.
		/// </summary>
		/// <param name="documentId">The string document id to convert.</param>
		/// <returns>A Guid representing the given document id.</returns>
		public static Guid ConvertIdToGuid( string documentId )
		{
			// Unlike TryConvertIdToGuid, this is expected to reject ids that are not in canonical
			// form; ValidateCore depends on that.
			return DocumentSyncUtility.ConvertDocumentIdToGuid( documentId );
		}

		/// <summary>
		/// Converts a uniform document id in canonical format to a nullable Guid.
		/// </summary>
		/// <param name="documentId">The string document id to convert.</param>
		/// <returns>A nullable Guid representing the given document id.</returns>
		public static Guid? TryConvertIdToGuid( string documentId )
		{
			return DocumentSyncUtility.TryConvertDocumentIdToGuid( documentId );
		}

		/// <summary>
		/// Converts a Guid to a uniform document id in canonical format.
		/// </summary>
		/// <param name="id">The guid to convert.</param>
		/// <returns>A string document id representing the given Guid.</returns>
		public static string ConvertIdToString( System.Guid id )
		{
			// ServiceName is part of the canonical id, so ids built here round-trip through
			// ConvertIdToGuid only for this service.
			return DocumentSyncUtility.ConvertGuidToDocumentId( ServiceName, id );
		}

		/// <summary>
		/// Clears out any of this item's content while ensuring that it remains valid.  A
		/// user data cleanup process may call this method to remove references to user
		/// content before uploading the content elsewhere and deleting it from the sync
		/// service.
		/// 
		/// In order to preserve patching correctness it is important that any patch state
		/// such as the original item, patch object, and patch check be cleared as well.
		/// </summary>
		public override void ClearContent()
		{
			// Only the note list and the patch state are dropped; Title stays, because ValidateCore
			// requires a non-null title on a full item.
			Items = null;
			Patch = null;
			PatchCheck = null;
		}

		/// <summary>
		/// Returns true if the current sync item is logically equivalent to the other item given.
		/// </summary>
		/// <param name="other">The other sync item with which to compare this instance for equivalence.</param>
		/// <returns>True if the sync items are equivalent, false otherwise.</returns>
		protected override bool IsEquivalentToCore( SyncItem other )
		{
			// The base comparison runs first so that the shared sync item state must match before
			// any notes document fields are compared.
			if ( base.IsEquivalentToCore( other ) == false )
				return false;

			// A null or different item type fails the null check below, so this returns false
			// rather than throwing.
			NotesDocumentSyncItem notesDocument = other as NotesDocumentSyncItem;
			// Items is compared element by element with the equivalence comparer, so HasV3Data on
			// each revision id counts, and order matters.
			return ( notesDocument != null
				&& notesDocument.Title == Title
				&& notesDocument.ImportId == ImportId
				&& notesDocument.CreatedDate == CreatedDate
				&& notesDocument.HasV3Data == HasV3Data
				&& EnumerableUtility.AreEqual( notesDocument.Items, Items, Equivalence.GetEqualityComparer< NotesItemRevisionId >() ) );
		}

		/// <summary>
		/// Creates an independent clone of this notes document sync item.
		/// </summary>
		/// <returns>An independent clone of this notes document sync item.</returns>
		protected override SyncItem CloneCore()
		{
			// The copy constructor clones Items and Patch, so changes to the clone do not reach
			// this item.
			return new NotesDocumentSyncItem( this );
		}

		/// <summary>
		/// Throws an exception if this object is in any way invalid.
		/// </summary>
		protected override void ValidateCore()
		{
			// id must round-trip
			if ( ConvertIdToString( ConvertIdToGuid( Id ) ) != Id )
				throw new SyncItemException( "Id does not round-trip." );

			// A patch carries only changed fields, so the title rule applies only to full items;
			// the id rule above applies to both.
			if ( !IsPatch() )
			{
				// title must not be null
				if ( Title == null )
					throw new SyncItemException( "Title must not be null" );
			}
		}

		/// <summary>
		/// Verifies that the patch check generated by the patchable item matches that of this sync
		/// item. If they do not match exactly, a sync item exception should be thrown.
		/// 
		/// Occasionally the server may alter our DateTimeOffset serialization and the PatchCheck consequently fails.
		/// In this case, we want to retry with a new offset to see if we can find one that matches.
		/// </summary>
		protected override void VerifyPatchCheck( NotesDocumentSyncItem patchableItem, JToken patched )
		{
			// The normal byte-exact check is tried first; the offset search below runs only when
			// it fails.
			try
			{
				// A failure here is expected when the server has rewritten the "created" value
				// with a different offset but the same instant.
				base.VerifyPatchCheck( patchableItem, patched );
			}
			catch ( SyncItemPatchException )
			{
				// PatchCheck is captured once so that every candidate below is compared against
				// the same expected value.
				string patchCheck = PatchCheck;
				// A copy is edited so that the caller's patched token is never changed while
				// offsets are tried.
				JObject jObject = new JObject( ( JObject )patched );
				// This assumes that "created" is present in the patched object; the parsed instant
				// is kept, and only its offset is varied.
				DateTimeOffset date = DateTimeOffsetUtility.ParseIso8601( jObject[ "created" ].ToString() );
				bool patchCheckPassed = false;
				// The offsets are tried in array order, and the first one whose patch check
				// matches is accepted.
				foreach ( var optionalOffset in s_timeZoneOffsets )
				{
					// ToOffset keeps the instant and changes only the written offset. For example,
					// 12:00+00:00 becomes 07:00-05:00.
					jObject[ "created" ] = DateTimeOffsetUtility.ToIso8601( date.ToOffset( optionalOffset ) );
					if ( patchCheck == CreatePatchCheck( jObject ) )
					{
						patchCheckPassed = true;
						break;
					}
				}
				// A bare throw rethrows the original patch exception with its stack trace when no
				// offset gives a match.
				if ( !patchCheckPassed )
					throw;
			}

		}

		/// <summary>
		/// Initializes a copy of another notes document sync item.
		/// </summary>
		/// <param name="source">The notes document sync item to copy.</param>
		private NotesDocumentSyncItem( NotesDocumentSyncItem source )
			: base( source )
		{
			Title = source.Title;
            ImportId = source.ImportId;
            CreatedDate = source.CreatedDate;
			// The revision ids are cloned one by one, so the copy does not share mutable
			// NotesItemRevisionId objects with the source. A null list stays null.
			Items = source.Items.IfNotNull( x => x.Select( r => r.Clone() ).ToList().AsReadOnly() );
			// The patch is cloned so that changes to the copy's patch state do not affect the
			// source item.
			Patch = source.Patch.IfNotNull( x => x.Clone() );
			PatchCheck = source.PatchCheck;
            HasV3Data = source.HasV3Data;
		}

		/// <summary>
		/// These offsets include fractional ones such as 5.75 hours, because the server's written
		/// offset may be any of them. Each retry costs one patch check, so every entry adds work on
		/// the failure path.
		/// </summary>
		private static readonly TimeSpan[] s_timeZoneOffsets = new TimeSpan[]
		{
			TimeSpan.FromHours( -12 ),
			TimeSpan.FromHours( -11 ),
			TimeSpan.FromHours( -10 ),
			TimeSpan.FromHours( -9 ),
			TimeSpan.FromHours( -8 ),
			TimeSpan.FromHours( -7 ),
			TimeSpan.FromHours( -6 ),
			TimeSpan.FromHours( -5 ),
			TimeSpan.FromHours( -4.5 ),
			TimeSpan.FromHours( -4 ),
			TimeSpan.FromHours( -3.5 ),
			TimeSpan.FromHours( -3 ),
			TimeSpan.FromHours( -2 ),
			TimeSpan.FromHours( -1 ),
			TimeSpan.FromHours( 0 ),
			TimeSpan.FromHours( 1 ),
			TimeSpan.FromHours( 2 ),
			TimeSpan.FromHours( 3 ),
			TimeSpan.FromHours( 3.5 ),
			TimeSpan.FromHours( 4 ),
			TimeSpan.FromHours( 4.5 ),
			TimeSpan.FromHours( 5 ),
			TimeSpan.FromHours( 5.5 ),
			TimeSpan.FromHours( 5.75 ),
			TimeSpan.FromHours( 6 ),
			TimeSpan.FromHours( 6.5 ),
			TimeSpan.FromHours( 7 ),
			TimeSpan.FromHours( 8 ),
			TimeSpan.FromHours( 9 ),
			TimeSpan.FromHours( 9.5 ),
			TimeSpan.FromHours( 10 ),
			TimeSpan.FromHours( 11 ),
			TimeSpan.FromHours( 12 ),
			TimeSpan.FromHours( 13 ),
		};
	}
}
