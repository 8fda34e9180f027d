/*
 * Describes a disposable audit logger with three Log overloads: one takes only an event, one takes
 * an event for a resource id, and one takes a deferred generator of id and event pairs.
 */
using System;
using System.Collections.Generic;

namespace Sytato.DigitalLibrary.ResourceAudit
{
	public interface IResourceAuditLogger : IDisposable
	{
		bool WasNewLogFile { get;  }

		void Log(
			ResourceAuditEvent auditEvent);

		void Log(
			string resourceId,
			ResourceAuditEvent auditEvent);

		void Log(
			Func< IEnumerable< (string ResourceId, ResourceAuditEvent Event) > > generateLogs);
	}
}
