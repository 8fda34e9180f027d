using Lorvinix.SermonWriterApi.Client.Dtos;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Lorvinix.SermonWriterApi.Client
{
	/// <summary>
	/// Converts the extra properties of sync items and the DTOs kept in them.
	/// </summary>
	public static class SyncItemUtility
	{
		/// <summary>
		/// The JSON of the extra properties; null when none is set.
		/// </summary>
		public static JObject ConvertExtraDtoToJObject<T>(T extra)
			where T : class
		{
			if (extra == null)
				return null;
			JObject json = JObject.FromObject(extra, JsonSerializer.Create(new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore }));
			return json.HasValues ? json : null;
		}

		/// <summary>
		/// The extra properties of the JSON; an empty DTO for null.
		/// </summary>
		public static T ConvertExtraJObjectToDto<T>(JObject json)
			where T : class, new()
		{
			return json == null ? new T() : json.ToObject<T>();
		}

		public static PassageOptions MapPassageOptions(this SermonPassageOptionsDto options)
		{
			return options == null ? null : new PassageOptions(options.StyleName, options.VerseNumbers, options.SectionHeadings, options.WordsOfChristInRed);
		}

		public static EditablePassage MapEditablePassage(this SermonEditablePassageDto passage)
		{
			return passage == null ? null : new EditablePassage(MapResource(passage.Resource), passage.Reference?.Raw, passage.IsLabelBlock, passage.GroupId, passage.OneVersePerSlide);
		}

		public static EditableClipping MapEditableClipping(this SermonEditableClippingDto clipping)
		{
			return clipping == null ? null : new EditableClipping(MapResource(clipping.Resource), clipping.TextRange?.Saved, clipping.TextRange?.Position, clipping.Title, clipping.IsLabelBlock, clipping.GroupId);
		}

		private static ResourceInfo MapResource(SermonResourceDto resource)
		{
			return resource == null ? null : new ResourceInfo(resource.Id, resource.Version, resource.Title, resource.AbbreviatedTitle);
		}
	}
}
