// Stand-in for Facility.Core.Json's ServiceJsonUtility (the maker's package, not served): the JSON form of DTOs
// (camelCase names, nulls left out, dates kept as written).
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace Facility.Core.Json
{
	/// <summary>
	/// Reads and writes DTOs as JSON.
	/// </summary>
	public static class ServiceJsonUtility
	{
		public static string ToJson(object value) => JsonConvert.SerializeObject(value, Settings);

		internal static T FromJson<T>(string json) => JsonConvert.DeserializeObject<T>(json, Settings);

		public static T FromJToken<T>(JToken token) => token == null ? default(T) : token.ToObject<T>(JsonSerializer.Create(Settings));

		internal static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
		{
			ContractResolver = new DefaultContractResolver { NamingStrategy = new CamelCaseNamingStrategy { ProcessDictionaryKeys = false } },
			NullValueHandling = NullValueHandling.Ignore,
			DateParseHandling = DateParseHandling.None,
			MissingMemberHandling = MissingMemberHandling.Ignore,
		};
	}
}
