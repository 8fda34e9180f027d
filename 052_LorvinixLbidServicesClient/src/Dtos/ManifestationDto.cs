using System.Xml;
using Lorvinix.LbidServices.Client.Dtos;
using Newtonsoft.Json;

namespace Lorvinix.LbidServices.Client.Dtos
{
	/// <summary>Represents a "manifestation" object as defined by the services API specification.</summary>
	public sealed class ManifestationDto
	{
		[JsonProperty(PropertyName = "type")]
		public string Type { get; set; }

		[JsonProperty(PropertyName = "locator")]
		public string Locator { get; set; }

		[JsonProperty(PropertyName = "label")]
		public string Label { get; set; }

		/// <summary>
		/// Typed as an XML element, so the "metadata" value must be something Json.NET can convert
		/// to XML.
		/// </summary>
		[JsonProperty(PropertyName = "metadata")]
		public XmlElement MetaData { get; set; }
	}
}
