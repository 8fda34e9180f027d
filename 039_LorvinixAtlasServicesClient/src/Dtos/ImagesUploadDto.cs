/*
 * Groups several image uploads, each holding bytes and an external key, under one ImageKind value.
 */
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;

namespace Lorvinix.AtlasServices.Client.Dtos
{
	public sealed class ImagesUploadDto
	{
		public ImageKind ImageKind { get; set; }

		public ReadOnlyCollection<ImageUploadDto> ImageUploads { get; set; } 
	}
}
