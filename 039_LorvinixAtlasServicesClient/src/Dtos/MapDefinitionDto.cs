/*
 * Carries a map's full definition: its identifier, kind, base map, titles, style list with a
 * default, geographic bounds, default center and zoom range, categories, importance weight, search
 * references and language. Its collections are ReadOnlyCollection wrappers, so callers replace
 * them whole rather than adding items.
 */
using System.Collections.ObjectModel;

namespace Lorvinix.AtlasServices.Client.Dtos
{
	public sealed class MapDefinitionDto
	{
		public MapIdentifierDto Identifier { get; set; }

		public string Kind { get; set; }

		public string BaseMapId { get; set; }
		
		public string Title { get; set; }

		public string RichTextTitle { get; set; }

		public ReadOnlyCollection<string> StyleKinds { get; set; }

		public string DefaultStyle { get; set; }

		public BoundingBoxDto Bounds { get; set; }

		public LocationDto DefaultCenter { get; set; }

		public int DefaultZoom { get; set; }

		public int MinZoom { get; set; }

		public int MaxZoom { get; set; }

		public ReadOnlyCollection<string> Categories { get; set; }

		public double Importance { get; set; }

		public ReadOnlyCollection<SearchReferenceDto> SearchReferences { get; set; }

		public string Language { get; set; }
	}
}
