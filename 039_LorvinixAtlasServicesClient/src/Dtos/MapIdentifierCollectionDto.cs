/*
 * One batch of map identifiers plus the token for requesting the following batch.
 */
using System.Collections.Generic;

namespace Lorvinix.AtlasServices.Client.Dtos
{
	public sealed class MapIdentifierCollectionDto
	{
		public ICollection<MapIdentifierDto> Maps { get; set; }

		public string NextBatchToken { get; set; }
	}
}
