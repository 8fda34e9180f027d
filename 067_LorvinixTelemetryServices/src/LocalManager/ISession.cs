/*
 * Defines a disposable telemetry session that records plain and timed operations under a session
 * identifier.
 */
using Sytato.Utility;
using System;

namespace Lorvinix.TelemetryServices.LocalManager
{
	internal interface ISession : IDisposable
	{
		string SessionId { get; }

		void AddOperation(object operation);
		Scope StartTimedOperation(object operation);
	}
}
