/*
 * Carries an error message and exception type, and without JsonProperty attributes default member
 * naming applies.
 */
namespace Lorvinix.DocumentSharing.Contracts
{
	public class ServiceErrorDto
	{
		public string Message { get; set; }
		public string ExceptionType { get; set; }
	}
}
