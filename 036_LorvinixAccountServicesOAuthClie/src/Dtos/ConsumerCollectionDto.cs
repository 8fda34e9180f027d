using System.Collections.ObjectModel;

namespace Lorvinix.AccountServices.OAuth.Client.Dtos
{
	/// <summary>
	/// Represents a collection of trusted consumers.
	/// </summary>
	/// <remarks>Supports JSON serialization.</remarks>
	public sealed class ConsumerCollectionDto
	{
		/// <summary>
		/// Trusted consumers.
		/// </summary>
		public ReadOnlyCollection<ConsumerDto> Consumers { get; set; }
	}
}
