/*
 * Mirrors the shape of MapDefinitionDto but names the map by MapName and ResourceId instead of a
 * MapIdentifierDto, and lists styles as StyleIds rather than StyleKinds. It adds a DisplayVersion
 * string and a thumbnail image key string. Its collection properties are ReadOnlyCollection
 * wrappers, so they are replaced whole rather than edited in place.
 */
using System.Collections.ObjectModel;

namespace Lorvinix.AtlasServices.Client.Dtos
{
	/// <summary>
	/// Represents the service's atlas map definition communicated to the client.
	/// </summary>
	public sealed class StagedMapDefintionDto
	{
		public string MapName { get; set; }

		public string ResourceId { get; set; }

		public string Kind { get; set; }

		public string BaseMapId { get; set; }

		public string Title { get; set; }

		public string RichTextTitle { get; set; }

		public ReadOnlyCollection<string> StyleIds { get; set; }

		public string DefaultStyle { get; set; }

		public BoundingBoxDto Bounds { get; set; }

		public LocationDto DefaultCenter { get; set; }

		public int DefaultZoom { get; set; }

		public int MinZoom { get; set; }

		public int MaxZoom { get; set; }

		public ReadOnlyCollection<string> Categories { get; set; }

		public double Importance { get; set; }
		
		public ReadOnlyCollection<SearchReferenceDto> SearchReferences { get; set; }

		public string DisplayVersion { get; set; }

		public string MapThumbnailImageKey { get; set; }

		public string Language { get; set; }
	}
}
