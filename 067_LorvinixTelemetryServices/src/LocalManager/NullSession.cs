using System;
using Sytato.Utility;
using Lorvinix.TelemetryServices.Data;

namespace Lorvinix.TelemetryServices.LocalManager
{
	/// <summary>
	/// Does nothing.
	/// </summary>
	internal sealed class NullSession : ISession
	{
		public string SessionId
		{
			// Every null session shares the all-zero GUID as its ID, so it cannot be confused with
			// a real session.
			get { return GuidUtility.ToLowerNoDashString(Guid.Empty); }
		}

		/// <summary>
		/// Method stub.
		/// </summary>
		public void AddOperation(object operation)
		{
			// Do nothing.
		}

		/// <summary>
		/// Method stub.
		/// </summary>
		public Scope StartTimedOperation(object operation)
		{
			return Scope.Empty;
		}

		/// <summary>
		/// Method stub.
		/// </summary>
		public void Dispose()
		{
			// Do nothing.
		}
	}
}
