using System.Data;
using System.Threading.Tasks;

namespace Torbevex.Data
{
	/// <summary>
	/// A connector that hands every call on to an inner connector.
	/// </summary>
	public abstract class DelegatingDbConnector : DbConnector
	{
		/// <summary>
		/// Creates the connector.
		/// </summary>
		protected DelegatingDbConnector(DbConnector inner)
		{
			Inner = inner;
		}

		/// <summary>
		/// The inner connector.
		/// </summary>
		protected DbConnector Inner { get; }

		/// <inheritdoc />
		public override IDbConnection Connection => Inner.Connection;

		/// <inheritdoc />
		public override IDbTransaction Transaction => Inner.Transaction;

		/// <inheritdoc />
		public override DbConnectorTransaction BeginTransaction() => Inner.BeginTransaction();

		/// <inheritdoc />
		public override void CommitTransaction() => Inner.CommitTransaction();

		/// <inheritdoc />
		public override void RollbackTransaction() => Inner.RollbackTransaction();

		/// <inheritdoc />
		public override void Dispose() => Inner.Dispose();

		/// <inheritdoc />
		public override ValueTask DisposeAsync() => Inner.DisposeAsync();
	}
}
