/*
 * JSON response shape that carries a read-only list of resource uses under "uses".
 */
using System.Collections.ObjectModel;
using Newtonsoft.Json;

namespace Lorvinix.Documents.Contracts.LibraryCatalog
{
	public class ListResourceUsesResult
	{
		[JsonProperty("uses")]
		public ReadOnlyCollection<ResourceUseDto> Uses { get; set; }
	}
}
