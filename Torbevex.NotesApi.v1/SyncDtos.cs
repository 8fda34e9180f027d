/*
 * Makes the generated sync DTOs readable through the Facility sync interfaces using explicit
 * interface members. Missing sync data reads as not deleted, with null revision and epoch and
 * DateTimeOffset.MinValue as the modified time. Result lists are rebuilt item by item as interface
 * results.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Facility.Core;
using Torbevex.FacilitySync;

namespace Torbevex.NotesApi.v1
{
	// The sync DTOs as the Facility sync contracts see them.
	public sealed partial class SyncItemDto : IFacilitySyncItemDto
	{
		bool IFacilitySyncItemDto.IsDeleted => Sync?.IsDeleted ?? false;
		long? IFacilitySyncItemDto.RevisionNumber => Sync?.RevisionNumber;
		int? IFacilitySyncItemDto.Epoch => Sync?.Epoch;
		/// <summary>
		/// Text without an offset is taken as UTC. A missing Sync or Modified value gives MinValue.
		/// </summary>
		DateTimeOffset IFacilitySyncItemDto.Modified => Sync?.Modified is string modified ? DateTimeOffset.Parse(modified, CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal) : DateTimeOffset.MinValue;
		string IFacilitySyncItemDto.ExtraJson => Sync?.Extra?.ToString(Newtonsoft.Json.Formatting.None);

		/// <summary>
		/// True if the content (everything but the sync data) is equivalent.
		/// </summary>
		public bool IsContentEquivalentTo(IFacilitySyncItemDto other)
		{
			if (!(other is SyncItemDto item))
				return false;
			// The shallow copy takes the other item's Sync, so IsEquivalentTo compares only the
			// content and this item stays unchanged.
			var copy = (SyncItemDto) MemberwiseClone();
			copy.Sync = item.Sync;
			return copy.IsEquivalentTo(item);
		}
	}

	public sealed partial class GetSyncServerInfoResponseDto : IFacilityGetSyncServerInfoResponseDto
	{
	}

	public sealed partial class GetSyncItemsResponseDto : IFacilityGetSyncItemsResponseDto
	{
		IReadOnlyList<IFacilitySyncItemDto> IFacilityGetSyncItemsResponseDto.Items => Items;
	}

	public sealed partial class CreateSyncItemsResponseDto : IFacilityCreateSyncItemsResponseDto
	{
		/// <summary>
		/// Each success carries its item cast to the interface, and each failure keeps its error. A
		/// null Results stays null.
		/// </summary>
		IReadOnlyList<ServiceResult<IFacilitySyncItemDto>> IFacilityCreateSyncItemsResponseDto.Results => Results?.Select(x => x.Map(y => (IFacilitySyncItemDto) y)).ToList();
	}

	public sealed partial class SyncUpResponseDto : IFacilitySyncUpResponseDto
	{
		IReadOnlyList<ServiceResult<IFacilitySyncItemDto>> IFacilitySyncUpResponseDto.Results => Results?.Select(x => x.Map(y => (IFacilitySyncItemDto) y)).ToList();
	}

	public sealed partial class SyncDownResponseDto : IFacilitySyncDownResponseDto
	{
		IReadOnlyList<IFacilitySyncItemDto> IFacilitySyncDownResponseDto.Items => Items;
		/// <summary>
		/// A missing More reads as false, meaning there are no more items.
		/// </summary>
		bool IFacilitySyncDownResponseDto.More => More ?? false;
	}
}
