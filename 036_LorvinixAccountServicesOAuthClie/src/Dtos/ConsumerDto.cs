namespace Lorvinix.AccountServices.OAuth.Client.Dtos
{
	/// <summary>
	/// An OAuth consumer (an application) registered with the account services: its credentials and
	/// what the service shows of it.
	/// </summary>
	public sealed class ConsumerDto
	{
		public string Token { get; set; }

		public string Secret { get; set; }

		public string Name { get; set; }

		public string Description { get; set; }

		public string CallbackUri { get; set; }

		public bool? IsTrusted { get; set; }
	}
}
