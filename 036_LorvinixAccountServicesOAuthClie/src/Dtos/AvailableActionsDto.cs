using System;

namespace Lorvinix.AccountServices.OAuth.Client.Dtos
{
	/// <summary>
	/// Represents the actions a specific user may perform.
	/// </summary>
	/// <remarks>Supports JSON serialization.</remarks>
	public sealed class AvailableActionsDto
	{
		/// <summary>
		/// Whether or not the user can create a trusted consumer.
		/// </summary>
		public Boolean? CreateTrustedConsumer { get; set; }
	}
}
