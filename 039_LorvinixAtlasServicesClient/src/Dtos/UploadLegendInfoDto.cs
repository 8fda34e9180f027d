/*
 * Legend upload payload: rich-text legend plus a read-only list of legend image and storage key
 * pairs.
 */
using System.Collections.ObjectModel;

namespace Lorvinix.AtlasServices.Client.Dtos
{
	public sealed class UploadLegendInfoDto
	{
		public string RichTextLegend { get; set; }

		public ReadOnlyCollection<LegendImageKeyDto> LegendImagesKeys { get; set; }
	}
}
