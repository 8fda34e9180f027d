using System;

namespace Lorvinix.AccountServices.OAuth.Client.Dtos
{
	/// <summary>
	/// Represents a service error.
	/// </summary>
	/// <remarks>Supports JSON serialization.</remarks>
	public sealed class ServiceErrorDto
	{
		/// <summary>
		/// Error message.
		/// </summary>
		public string Message { get; set; }

		/// <summary>
		/// Type of exception that caused the error.
		/// </summary>
		public string ExceptionType { get; set; }
	}
}
