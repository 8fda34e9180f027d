namespace Torbevex.FacilitySync.LorvinixSync
{
	internal sealed partial class FacilitySyncItem<T>
	{
		/// <summary>
		/// Wraps the DTO, taking the sync data the engine reads from it.
		/// </summary>
		public FacilitySyncItem(T dto)
			: base(dto.Id, dto.IsDeleted, dto.RevisionNumber, dto.Epoch, dto.Modified, dto.ExtraJson)
		{
			Dto = dto;
		}
	}
}
