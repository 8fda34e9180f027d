using System;
using Sytato.Utility.Json.Converters;
using Newtonsoft.Json;

namespace Lorvinix.UserEvents.Contracts.Json
{
	// We choose not to declare this as immutable because it is a DTO
	// for async communication.
	public sealed class UserEventValueDto
	{
		// Public Properties...................................................
		/// <summary>
		/// The revision value.
		/// </summary>
		[JsonConverter(typeof(GuidLowerNoDashJsonConverter))]
		[JsonProperty("rev")]
		public Guid Revision { get; set; }
	}
}
