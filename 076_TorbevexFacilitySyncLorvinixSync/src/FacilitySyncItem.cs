using System;
using Lorvinix.Sync.V3;

namespace Torbevex.FacilitySync.LorvinixSync
{
	/// <summary>
	/// Factory that infers T from the argument.
	/// </summary>
	internal static class FacilitySyncItem
	{
		/// <summary>
		/// Creates a strongly-typed <see cref="FacilitySyncItem{T}" />.
		/// </summary>
		public static FacilitySyncItem<T> Create<T>(T dto)
			where T : IFacilitySyncItemDto
		{
			// The constraint still admits the interface type itself, so an untyped DTO would
			// type-check; this runtime check rejects it, because the item's concrete type must
			// identify the record type for content comparison.
			if (typeof(T) == typeof(IFacilitySyncItemDto))
				throw new InvalidOperationException("DTO should be strongly-typed.");

			return new FacilitySyncItem<T>(dto);
		}
	}

	internal sealed partial class FacilitySyncItem<T> : SyncItem
		where T : IFacilitySyncItemDto
	{
		/// <summary>
		/// The DTO.
		/// </summary>
		public T Dto { get; }

		/// <summary>
		/// Returns true if this item is equal in content (not instance identity) to the other item.
		/// </summary>
		/// <remarks>The other item is known to be of the same concrete type as this one.</remarks>
		protected override bool IsContentEquivalentToCore(SyncItem other) =>
			other is FacilitySyncItem<T> i && Dto.IsContentEquivalentTo(i.Dto);
	}
}
