using System.Collections.ObjectModel;
using Newtonsoft.Json;

namespace Lorvinix.DocumentSharing.Client.Dtos
{
	/// <summary>
	/// A change to a collection: Replace is the whole new collection.
	/// </summary>
	public sealed class CollectionChangeSetDto<T>
	{
		[JsonProperty ("replace", NullValueHandling = NullValueHandling.Ignore)]
		public ReadOnlyCollection<T> Replace { get; set; }
	}
}
