/*
 * Implements the audit logger interface as a no-op: every Log overload ignores its input (the
 * generator delegate is never invoked), WasNewLogFile is always false, and Dispose does nothing.
 */
using System;
using System.Collections.Generic;

namespace Sytato.DigitalLibrary.ResourceAudit {
  public sealed class DisabledResourceAuditLogger : IResourceAuditLogger, IDisposable {
    public bool WasNewLogFile => false;

    public void Log(ResourceAuditEvent auditEvent) { }
    public void Log(string resourceId, ResourceAuditEvent auditEvent) { }
    public void Log(Func<IEnumerable<(string ResourceId, ResourceAuditEvent Event)>> generateLogs) { }
    public void Dispose() { }
  }
}
