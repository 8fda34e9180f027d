using Lorvinix.SermonWriterApi.Client.Dtos;

namespace Sytato.DigitalLibrary.Documents.Sermon
{
	public static partial class SermonDtoUtility
	{
		/// <summary>
		/// Fills the resource's title and abbreviated title from the library catalog. As with references,
		/// values already present are kept, and a resource the catalog does not know is left as it is.
		/// </summary>
		public static void UpdateGeneratedFields(this SermonResourceDto dto, SermonDocumentFieldServices services)
		{
			if (dto.Id == null)
				return;

			ResourceInfo? resourceInfo = services.GetResourceInfo(dto.Id, s_resourceFields);
			if (resourceInfo == null)
				return;

			dto.Title = dto.Title ?? resourceInfo.Value.Title;
			dto.AbbreviatedTitle = dto.AbbreviatedTitle ?? resourceInfo.Value.AbbreviatedTitle;
		}

		static readonly ResourceFieldSet s_resourceFields = new ResourceFieldSet(ResourceField.Title, ResourceField.AbbreviatedTitle);
	}
}
