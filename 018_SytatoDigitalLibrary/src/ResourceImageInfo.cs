/*
 * Immutable image data for one record: an optional image URI, optional raw image bytes and an
 * optional version string, all set at construction.
 */
using System;
using Sytato.Utility;

namespace Sytato.DigitalLibrary
{
	[ObjectiveCVisible]
	public sealed class ResourceImageInfo
	{
		public ResourceImageInfo(long recordId, Uri? imageUri, byte[]? imageBytes, string? version)
		{
			RecordId = recordId;
			ImageUri = imageUri;
			ImageBytes = imageBytes;
			Version = version;
		}

		public long RecordId { get; }
		public Uri? ImageUri { get; }
		public byte[]? ImageBytes { get; }
		public string? Version { get; }
	}
}
