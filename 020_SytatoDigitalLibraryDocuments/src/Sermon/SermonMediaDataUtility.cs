using Newtonsoft.Json.Linq;

namespace Sytato.DigitalLibrary.Documents.Sermon
{
	/// <summary>
	/// The schema-10 upgrade's step for media: older clients kept a slide group media's data fields in the extra
	/// properties (MediaData); they move into the media's own data.
	/// </summary>
	public static class SermonMediaDataUtility
	{
		/// <summary>
		/// Sets each field of <paramref name="mediaData"/> on <paramref name="data"/>, replacing a field of the same
		/// name; the values are carried over as they are.
		/// </summary>
		public static void ConvertMediaDataFieldsToRichText(this JObject data, JObject mediaData)
		{
			if (mediaData == null)
				return;
			foreach (JProperty property in mediaData.Properties())
				data[property.Name] = property.Value.DeepClone();
		}
	}
}
