/*
 * Public telemetry entry point: records operations into a current session, and ends or discards
 * that session.
 */
using Sytato.Utility;
using System;

namespace Lorvinix.TelemetryServices.LocalManager
{
	public interface ITelemetryManager : IDisposable
	{
		void EndCurrentSession();
		void DiscardCurrentSession();

		void AddOperation(object operation);
		Scope StartTimedOperation(object operation);
	}
}
