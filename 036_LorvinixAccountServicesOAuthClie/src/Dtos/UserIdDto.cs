using System;

namespace Lorvinix.AccountServices.OAuth.Client.Dtos
{
	/// <summary>
	/// Represents a user.
	/// </summary>
	/// <remarks>Supports JSON serialization.</remarks>
	public sealed class UserIdDto
	{
		/// <summary>
		/// User identifier.
		/// </summary>
		public int UserId { get; set; }

		/// <summary>
		/// Impersonator identifier.
		/// </summary>
		public int? ImpersonatorId { get; set; }

		/// <summary>
		/// User alias.
		/// </summary>
		public string Alias { get; set; }

		/// <summary>
		/// Consumer name.
		/// </summary>
		public string ConsumerName { get; set; }

		/// <summary>
		/// Whether or not this user is an admin.
		/// </summary>
		public Boolean? IsAdminConsumer { get; set; }
	}
}
