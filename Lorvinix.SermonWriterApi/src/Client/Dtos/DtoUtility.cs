using Newtonsoft.Json;

namespace Lorvinix.SermonWriterApi.Client.Dtos
{
	internal static class DtoUtility
	{
		/// <summary>
		/// A deep copy, through the DTO's JSON.
		/// </summary>
		public static T Clone<T>(T dto)
			where T : class
		{
			return JsonConvert.DeserializeObject<T>(JsonConvert.SerializeObject(dto));
		}
	}
}
