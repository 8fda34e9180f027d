namespace Lorvinix.UserEvents.Contracts.Json
{
	// We choose not to declare this as immutable because it is a DTO
	// for async communication.
	public sealed class ServiceErrorDto
	{
		/// <summary>
		/// No JsonProperty attributes here, so the JSON keys follow the property names.
		/// </summary>
		public string Message { get; set; }
		public string ExceptionType { get; set; }
	}
}
