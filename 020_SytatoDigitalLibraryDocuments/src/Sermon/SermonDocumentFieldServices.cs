using JetBrains.Annotations;
using Sytato.DataTypes;
using Lorvinix.SermonWriterApi.Client.Dtos;
using System;

namespace Sytato.DigitalLibrary.Documents.Sermon
{
	/// <summary> Used to populated <see cref="SermonContentDto"/> generated fields </summary>
	[PublicAPI]
	public sealed class SermonDocumentFieldServices
	{
		/// <summary> Used to populated the resource fields of references </summary>
		public Func<string, ResourceFieldSet, ResourceInfo?> GetResourceInfo { get; }

		/// <summary> Used to populated the text for all reference types </summary>
		public Func<DataTypeReference, string> RenderReference { get; }

		/// <summary> Constructor </summary>
		/// <param name="getResourceInfo"> Provides resource fields for bible and note types</param>
		/// <param name="renderReference"> Renders the resource references </param>
		public SermonDocumentFieldServices(
			Func<string, ResourceFieldSet, ResourceInfo?> getResourceInfo,
			Func<DataTypeReference, string> renderReference)
		{
			// Neither delegate is checked for null.
			GetResourceInfo = getResourceInfo;
			RenderReference = renderReference;
		}
	}
}
