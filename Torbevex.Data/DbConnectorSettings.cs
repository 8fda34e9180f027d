using System.Data;

namespace Torbevex.Data
{
	/// <summary>
	/// Settings for <see cref="DbConnector.Create"/>.
	/// </summary>
	public sealed class DbConnectorSettings
	{
		/// <summary>
		/// True to open the connection when it is first used.
		/// </summary>
		public bool AutoOpen { get; set; }

		/// <summary>
		/// True to leave the connection undisposed when the connector is disposed.
		/// </summary>
		public bool NoDispose { get; set; }

		/// <summary>
		/// The transaction already running on the connection, if any.
		/// </summary>
		public IDbTransaction CurrentTransaction { get; set; }
	}
}
