/*
 * Records a batch of style-path renames in a RenameOperations table under one operation id,
 * applies them through a subclass, and tracks their status. SetPendingRenameOperations inserts the
 * rows as Pending in its own transaction. PerformPendingRenameOperations opens a connector and
 * transaction that it keeps in fields, reads the rows back, passes them to
 * PerformRenameOperationsCore and marks them Completed without committing. The caller then ends
 * the operation with CommitActiveRenameOperations or CancelActiveRenameOperations. Dispose
 * releases the held connector and transaction, and it calls OnRenameOperationsCompleted only after
 * a commit.
 */
using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using Sytato.Utility;
using Sytato.Utility.Data;
using Sytato.Utility.Threading;

namespace Sytato.DigitalLibrary.VisualMarkup
{
	public abstract class VisualMarkupRenameProvider : IDisposable
	{
		private const string c_strInsertRenameOperation = "insert into RenameOperations (OperationId, OldStylePath, NewStylePath, OperationStatus) values (@OperationId, @OldStylePath, @NewStylePath, @OperationStatus)";
		private const string c_strGetRenameOperationIdsByStatus = "select distinct OperationId from RenameOperations where OperationStatus = @OperationStatus;";
		/// <summary>
		/// Every row of one operation carries the same status, because updates are applied by
		/// OperationId, so reading one row is enough.
		/// </summary>
		private const string c_strGetOperationStatus = "select OperationStatus from RenameOperations where OperationId = @OperationId limit 1;";
		private const string c_strGetRenameOperationsByOperationId = "select OldStylePath, NewStylePath from RenameOperations where OperationId = @OperationId";
		private const string c_strUpdateOperationStatuses = "update RenameOperations set OperationStatus = @NewOperationStatus where OperationId = @OperationId";
		private const string c_strCreateRenameOperationsTable = @"
create table RenameOperations (
	OperationId guid not null,
	OldStylePath text not null,
	NewStylePath text not null,
	OperationStatus int not null
);

create index RenameOperations_OperationId on RenameOperations(OperationId);
create index RenameOperations_OperationStatus on RenameOperations(OperationStatus);
";

		public Guid OperationId
		{
			get { return m_operationId; }
		}

		public VisualMarkupRenameOperationStatus? Status
		{
			get { return m_status; }
		}

		protected abstract IConnector GetConnector();

		[SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope", Justification = "Nested using blocks would exceed acceptable line length.")]
		public void SetPendingRenameOperations(ReadOnlyCollection<VisualMarkupRenameOperation> renameOperations, IWorkState state)
		{
			using (var conn = GetConnector())
			using (var tscope = conn.BeginTransaction())
			{
				foreach (var renameOperation in renameOperations)
					conn.ExecuteNonQuery(c_strInsertRenameOperation,
						"OperationId", OperationId,
						"OldStylePath", renameOperation.OldMarkupStylePath,
						"NewStylePath", renameOperation.NewMarkupStylePath,
						"OperationStatus", VisualMarkupRenameOperationStatus.Pending);

				// On cancellation the method returns before CommitTransaction, so the commit is
				// skipped and m_status keeps its previous value.
				if (state.Canceled)
					return;

				conn.CommitTransaction();
				m_status = VisualMarkupRenameOperationStatus.Pending;
			}
		}

		[SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope", Justification = "The connection and scope are disposed when the operation is committed (success) or canceled (which may occur automatically when an exception occurs, via a destructor).")]
		public void PerformPendingRenameOperations(IWorkState state)
		{
			// The connector and transaction are kept in fields rather than using blocks so that
			// they outlive this call. The caller must later commit or cancel, and Dispose releases
			// them.
			m_performRenameConnector = GetConnector();
			m_performRenameTransactionScope = m_performRenameConnector.BeginTransaction();

			ReadOnlyCollection<VisualMarkupRenameOperation> renameOperations;
			using (var reader = m_performRenameConnector.ExecuteReader(c_strGetRenameOperationsByOperationId, "OperationId", OperationId))
				renameOperations = reader.ReadToEnd(r => new VisualMarkupRenameOperation { OldMarkupStylePath = r.GetValue<string>(0), NewMarkupStylePath = r.GetValue<string>(1) });

			if (!state.Canceled)
				PerformRenameOperationsCore(m_performRenameConnector, renameOperations, state);

			// The Completed status is written inside the still-open transaction, so it persists
			// only when CommitActiveRenameOperations commits it along with the subclass's changes.
			if (!state.Canceled)
				UpdateOperationStatuses(m_performRenameConnector, VisualMarkupRenameOperationStatus.Completed);
		}

		[SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope", Justification = "We are disposing it.")]
		public void CancelActiveRenameOperations()
		{
			// The transaction held from PerformPendingRenameOperations is disposed first, and the
			// cancel is then written in a separate transaction on the same connector.
			Sytato.Utility.DisposableUtility.Dispose(ref m_performRenameTransactionScope);
			// If PerformPendingRenameOperations never ran, a fresh connector is obtained so the
			// Canceled status can still be recorded.
			if (m_performRenameConnector == null)
				m_performRenameConnector = GetConnector();

			using (m_performRenameConnector.BeginTransaction())
			{
				UpdateOperationStatuses(m_performRenameConnector, VisualMarkupRenameOperationStatus.Canceled);
				m_performRenameConnector.CommitTransaction();
				m_status = VisualMarkupRenameOperationStatus.Canceled;
			}
		}

		public void CommitActiveRenameOperations()
		{
			// Throws InvalidOperationException unless PerformPendingRenameOperations has opened
			// both the connector and the transaction scope.
			VerifyActiveRenameOperations();

			m_performRenameConnector.CommitTransaction();
			m_status = VisualMarkupRenameOperationStatus.Completed;
			// This flag makes Dispose call OnRenameOperationsCompleted.
			m_operationCommitted = true;
		}

		public static void CreateRenameOperationsTable(IConnector conn)
		{
			conn.ExecuteNonQuery(c_strCreateRenameOperationsTable);
		}

		public static ReadOnlyCollection<Guid> GetPendingRenameOperationIds(IConnector conn)
		{
			using (var reader = conn.ExecuteReader(c_strGetRenameOperationIdsByStatus, "OperationStatus", VisualMarkupRenameOperationStatus.Pending))
				return reader.ReadToEnd(r => r.GetValue<Guid>(0));
		}

		public static VisualMarkupRenameOperationStatus? GetOperationStatus(IConnector conn, Guid operationId)
		{
			// Gives null when no row has this id, and the method passes that null on to its
			// caller.
			int? status = conn.ExecuteScalar<int?>(c_strGetOperationStatus, "OperationId", operationId);
			if (status == null)
				return null;

			// The stored int converts directly back to the enum value that was written as a
			// parameter.
			return (VisualMarkupRenameOperationStatus)status.Value;
		}

		protected VisualMarkupRenameProvider(Guid operationId)
		{
			m_operationId = operationId;
		}

		protected abstract void PerformRenameOperationsCore(IConnector conn, ReadOnlyCollection<VisualMarkupRenameOperation> renameOperations, IWorkState state);

		protected virtual void OnRenameOperationsCompleted()
		{
		}

		protected void ResumeOperation(VisualMarkupRenameOperationStatus resumingStatus)
		{
			// Resuming is allowed only on an untouched instance, with no status set and no held
			// connector or scope. Otherwise an InvalidOperationException is thrown. This lets a
			// subclass restore the known status of an existing operation id.
			if (m_status != null || m_performRenameTransactionScope != null || m_performRenameConnector != null)
				throw new InvalidOperationException();
			m_status = resumingStatus;
		}

		protected virtual void Dispose(bool disposing)
		{
			// When called with false, from the finalizer path, nothing is released and the
			// completion hook is not called.
			if (!disposing)
				return;

			Sytato.Utility.DisposableUtility.Dispose(ref m_performRenameTransactionScope);
			Sytato.Utility.DisposableUtility.Dispose(ref m_performRenameConnector);

			// The completion hook runs only after CommitActiveRenameOperations has succeeded, and
			// only after the connector and transaction have been released.
			if (m_operationCommitted)
				OnRenameOperationsCompleted();
		}

		private void UpdateOperationStatuses(IConnector conn, VisualMarkupRenameOperationStatus newStatus)
		{
			conn.ExecuteNonQuery(c_strUpdateOperationStatuses,
				"OperationId", OperationId,
				"NewOperationStatus", newStatus);
		}

		void VerifyActiveRenameOperations()
		{
			if (m_performRenameConnector == null ||
				m_performRenameTransactionScope == null)
				throw new InvalidOperationException();
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		readonly Guid m_operationId;
		/// <summary>
		/// Stays null until a pending set, a cancel, a commit or ResumeOperation assigns a status.
		/// </summary>
		VisualMarkupRenameOperationStatus? m_status;
		IConnector m_performRenameConnector;
		Scope m_performRenameTransactionScope;
		bool m_operationCommitted;
	}
}
