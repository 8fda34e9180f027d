using System;
using System.Diagnostics;
using System.Threading;
using Sytato.Utility;
using Sytato.Utility.Logging;
using Lorvinix.TelemetryServices.Data;
using Lorvinix.TelemetryServices.Services;

namespace Lorvinix.TelemetryServices.LocalManager
{
	/// <summary>
	/// Represents a session of telemetry data.
	/// </summary>
	internal sealed class Session : ISession
	{
		private readonly object m_lock = new object();
		private LocalSqlCache m_localSqlCache;
		/// <summary>
		/// This is incremented atomically, so the first point in a session gets 1 and the numbers
		/// are unique within the session.
		/// </summary>
		private long m_sequenceNumber;

		public Session(LocalSqlCache localSqlCache)
		{
			if (localSqlCache == null)
				throw new ArgumentNullException("localSqlCache");

			m_localSqlCache = localSqlCache;
			SessionId = GuidUtility.ToLowerNoDashString(Guid.NewGuid());
		}

		/// <summary>
		/// Gets the current session ID.
		/// </summary>
		public string SessionId { get; private set; }

		/// <summary>
		/// Adds an operation to the local cache.
		/// </summary>
		/// <param name="operation">Operation to be added.</param>
		public void AddOperation(object operation)
		{
			lock (m_lock)
			{
				if (m_localSqlCache != null)
					m_localSqlCache.AddOperation(new TelemetryDataPoint(SessionId, Interlocked.Increment(ref m_sequenceNumber), operation));
			}
		}

		/// <summary>
		/// Starts an operation timer which will report its results to the local
		/// cache upon disposal.
		/// </summary>
		/// <param name="operation">The operation to be started.</param>
		/// <returns>A Scope disposable object.</returns>
		public Scope StartTimedOperation(object operation)
		{
			var stopwatch = Stopwatch.StartNew();
			// The number and time are fixed when the operation starts, so a timed point sorts by
			// its start even though it is written at its end.
			var operationEnd = new TelemetryDataPoint(SessionId,
													  Interlocked.Increment(ref m_sequenceNumber), operation);

			return Scope.Create(() =>
									{
										stopwatch.Stop();
										operationEnd.ElapsedMilliseconds = stopwatch.ElapsedMilliseconds;
										lock (m_lock)
										{
										    // If the session is disposed before the scope ends,
										    // the timed point is dropped.
										    if (m_localSqlCache != null)
										        m_localSqlCache.AddOperation(operationEnd);
										}
									});
		}

		/// <summary>
		/// Disposes the object.  AddOperation and StartTimedOperation calls
		/// will be ignored after this call completes.
		/// </summary>
		public void Dispose()
		{
			lock (m_lock)
			{
				// Clearing the cache reference only stops new writes; this session does not own
				// the cache and does not dispose it.
				m_localSqlCache = null;
			}
		}
	}
}
