/*
 * Resource list description: kind, title, ids, types, collection name, optional result limit, and
 * provider lists of this same type, so lists nest as a tree.
 */
using System.Collections.ObjectModel;

namespace Lorvinix.InterlinearDocumentServices.Client.Dtos
{
	public sealed class ResourceListDto
	{
		public string Kind { get; set; }
		public string Title { get; set; }
		public ReadOnlyCollection<string> ResourceIds { get; set; }
		public string ResourceType { get; set; }
		public string DataType { get; set; }
		public string CollectionName { get; set; }
		public int? ResultLimit { get; set; }
		public ReadOnlyCollection<ResourceListDto> Providers { get; set; }
	}
}
