/*
 * JSON shape for one user-defined reference range, a title and its reference strings; null
 * properties are omitted when serialized.
 */
using System.Collections.ObjectModel;
using Newtonsoft.Json;

namespace Lorvinix.Documents.Contracts.ReferenceRangePreferences
{
	public class UserDefinedReferenceRange
	{
		[JsonProperty("title", NullValueHandling = NullValueHandling.Ignore)]
		public string Title { get; set; }
		[JsonProperty("references", NullValueHandling = NullValueHandling.Ignore)]
		public ReadOnlyCollection<string> References { get; set; }
	}
}
