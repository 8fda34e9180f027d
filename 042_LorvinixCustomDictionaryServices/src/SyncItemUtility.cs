/*
 * Converts dictionary sync items in both directions between the domain types (WordSyncItem,
 * TombstoneSyncItem) and the SyncItemDto wire form, and validates DTOs. The public
 * ForUpload/ForDownload pairs only fix the isUpload flag they pass to the private Map or
 * GetValidationErrors. Upload forbids an epoch, download requires one, and download tolerates a
 * missing word on deleted items. Mapping a DTO to the domain throws ArgumentException listing
 * every validation message, while the includeEpochs overload of MapForDownload can instead return
 * an InvalidSyncItem carrying the messages.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Sytato.Utility;
using Lorvinix.CustomDictionaryServices.Client.Dtos;
using Lorvinix.Sync.V3;
using SyncItem = Lorvinix.Sync.V3.SyncItem;

namespace Lorvinix.CustomDictionaryServices.Client
{
	/// <summary>
	/// Provides utility methods related to sync items.
	/// </summary>
	public static class SyncItemUtility
	{
		/// <summary>
		/// Evaluation is lazy: messages, and the null check, run only as the caller enumerates, not
		/// at this call.
		/// </summary>
		public static IEnumerable<string> GetValidationErrorsForUpload(SyncItemDto syncItem)
		{
			return GetValidationErrors( syncItem, true );
		}

		public static IEnumerable<string> GetValidationErrorsForDownload(SyncItemDto syncItem)
		{
			return GetValidationErrors( syncItem, false );
		}

		/// <summary>
		/// Returns null for null input and throws InvalidOperationException for items that are
		/// neither word nor tombstone.
		/// </summary>
		public static SyncItemDto MapForUpload(SyncItem syncItem)
		{
			return Map( syncItem, true );
		}

		public static SyncItemDto MapForDownload(SyncItem syncItem)
		{
			return Map( syncItem, false );
		}

		/// <summary>
		/// Validates with the upload rules and throws ArgumentException if any rule fails.
		/// </summary>
		public static SyncItem MapForUpload(SyncItemDto syncItem)
		{
			return Map( syncItem, true );
		}

		public static SyncItem MapForDownload(SyncItemDto syncItem)
		{
			return Map( syncItem, false );
		}

		/// <summary>
		/// With includeEpochs true, a DTO that fails download validation becomes an InvalidSyncItem
		/// instead of an exception, but a null DTO still throws ArgumentNullException from
		/// validation. With false, a null DTO returns null.
		/// </summary>
		[SuppressMessage( "Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "If we can't map the item, we return an InvalidSyncItem containing the exception message." )]
		public static SyncItem MapForDownload( SyncItemDto syncItem, bool includeEpochs )
		{
			if ( includeEpochs )
			{
				// Collected once, so Any and the InvalidSyncItem see the same messages without
				// rerunning the iterator.
				var validationErrors = GetValidationErrorsForDownload( syncItem ).ToReadOnlyCollection();
				if ( validationErrors.Any() )
				{
					// A null ModifiedDate is itself a validation failure, so the fallback to the
					// current UTC time is what lets such an item still be built.
					return new InvalidSyncItem( syncItem.Id,
											    validationErrors,
										        syncItem.IsDeleted,
											    syncItem.Version,
											    syncItem.Epoch,
											    syncItem.ModifiedDate ?? DateTime.UtcNow,
											    null );
				}
			}

			// Reached when includeEpochs is false or validation passed; with false, an invalid
			// item throws ArgumentException from the mapping.
			return MapForDownload( syncItem );
		}

		/// <summary>
		/// Yields every failing rule, not just the first. For example, an upload DTO with a valid
		/// ID, a set date, Word null, IsDeleted false and Epoch 3 yields three messages: content,
		/// epoch-on-sync-up and tombstone.
		/// </summary>
		private static IEnumerable<string> GetValidationErrors(SyncItemDto syncItem, Boolean isUpload)
		{
			// Because this is an iterator, the throw happens on the first MoveNext, not when the
			// method is called.
			if ( syncItem == null )
			{
				throw new ArgumentNullException("syncItem");
			}

			// TryParse returning null marks an unparseable ID; Map relies on this check before it
			// calls SyncId.Parse.
			if ( SyncId.TryParse( syncItem.Id ) == null )
			{
				yield return "Sync ID must be in a valid format.";
			}

		    // It's deleted (and downloading), so contents don't matter; otherwise, word matters.
			if ( !( !isUpload && syncItem.IsDeleted ) && syncItem.Word == null )
			{
				yield return "Sync item content must not be empty for a non-deleted dictionary word.";
			}

			// A null Version counts as 0 and passes; only explicit negatives fail.
			if ( ( syncItem.Version ?? 0 ) < 0 )
			{
				yield return "Version must not be negative.";
			}

			// Applies the same null-as-0 rule; whether Epoch may be null at all is decided by the
			// direction checks below.
			if ( ( syncItem.Epoch ?? 0 ) < 0 )
			{
				yield return "Epoch must not be negative.";
			}

			// Required in both directions, because Map reads ModifiedDate.Value only after this
			// passes.
			if ( !syncItem.ModifiedDate.HasValue )
			{
				yield return "ModifiedDate must not be null.";
			}

			// For example, Epoch 0 fails here on upload, while on download a null Epoch fails the
			// next check.
			if ( isUpload && syncItem.Epoch != null )
			{
				yield return "Epoch must not be set on a sync up.";
			}

			if ( !isUpload && syncItem.Epoch == null )
			{
				yield return "Epoch must be set on a sync down.";
			}

			// Applies in both directions. A deleted DTO with null Word passes here, but on upload
			// it still fails the content check above.
			if ( syncItem.Word == null && !syncItem.IsDeleted )
			{
				yield return "isDeleted must be true on a tombstone.";
			}
		}

		/// <summary>
		/// Chooses the DTO shape by runtime type: a WordSyncItem copies its Word, and a
		/// TombstoneSyncItem leaves Word null, which is what marks a tombstone on the wire.
		/// </summary>
		private static SyncItemDto Map( SyncItem syncItem, Boolean isUpload )
		{
			if ( syncItem == null )
			{
				return null;
			}

			// Anything that is not a CustomDictionarySyncItem falls through to the throw.
			var customDictionaryItem = syncItem as CustomDictionarySyncItem;
			if ( customDictionaryItem != null )
			{
				var wordItem = customDictionaryItem as WordSyncItem;
				var tombstoneItem = customDictionaryItem as TombstoneSyncItem;

				if ( wordItem != null )
				{
					return new SyncItemDto
							{
								Id = customDictionaryItem.RenderedSyncId,
								IsDeleted = customDictionaryItem.IsDeleted,
								Version = customDictionaryItem.Version,
								Epoch = customDictionaryItem.Epoch,
								ModifiedDate = customDictionaryItem.ModifiedDate,
								Word = wordItem.Word
							};
				}

				if ( tombstoneItem != null )
				{
					return new SyncItemDto
							{
								Id = customDictionaryItem.RenderedSyncId,
								IsDeleted = customDictionaryItem.IsDeleted,
								Version = customDictionaryItem.Version,
								Epoch = customDictionaryItem.Epoch,
								ModifiedDate = customDictionaryItem.ModifiedDate
							};
				}
			}

			// Reached for non-dictionary items and for dictionary items that are neither word nor
			// tombstone.
			throw new InvalidOperationException( "syncItem must be a valid type of SyncItem." );
		}

		/// <summary>
		/// Validation runs first, so SyncId.Parse and ModifiedDate.Value below see an ID that
		/// TryParse accepted and a date that is set.
		/// </summary>
		private static SyncItem Map(SyncItemDto syncItem, Boolean isUpload)
		{
			if ( syncItem == null )
			{
				return null;
			}

			var validationErrors = GetValidationErrors( syncItem, isUpload ).ToReadOnlyCollection();

			if ( validationErrors.Count != 0 )
			{
				// All messages are joined with spaces into one exception message.
				throw new ArgumentException( "syncItem must be a valid sync item. {0}".FormatInvariant( validationErrors.Join( " " ) ), "syncItem" );
			}

			var id = SyncId.Parse( syncItem.Id );

			// A non-null Word makes a WordSyncItem, keeping IsDeleted as sent.
			if ( syncItem.Word != null )
			{
				return new WordSyncItem( id: id, isDeleted: syncItem.IsDeleted, version: syncItem.Version, word: syncItem.Word, epoch: syncItem.Epoch, modifiedDate: syncItem.ModifiedDate.Value );
			}

			// Reached only with Word null, and validation has then ensured IsDeleted is true, so
			// the tombstone takes no deleted flag.
			return new TombstoneSyncItem( id: id, version: syncItem.Version, epoch: syncItem.Epoch, modifiedDate: syncItem.ModifiedDate.Value );
		}
	}
}
