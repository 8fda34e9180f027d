/*
 * Appends audit entries for one user to a text file in an existing folder, using a background
 * thread so that callers never wait on file I/O. Create opens the file for append, retrying on
 * sharing violations for up to ten seconds, and passes the writer to the constructor, which starts
 * the writer thread. Each Log overload timestamps its entry and enqueues it under m_lock, then
 * pulses. The thread drains the queue and writes one line per entry. Dispose raises the shutdown
 * flag and waits for the queue to empty before it closes the writer.
 */
namespace Sytato.DigitalLibrary.ResourceAudit {
  using System;
  using System.Collections.Generic;
  using System.IO;
  using System.Threading;
  using Sytato.Utility;

  public sealed class ResourceAuditLogger : IResourceAuditLogger, IDisposable {
    readonly object m_lock;
    readonly Queue<LogData> m_logQueue;
    readonly Thread m_thread;
    StreamWriter m_writer;
    bool m_isShuttingDown;

    public static ResourceAuditLogger Create(string logPath, string userId) {
      if (logPath == null) {
        throw new ArgumentNullException("logPath");
      }
      if (userId == null) {
        throw new ArgumentNullException("userId");
      }

      var logFolder = new DirectoryInfo(logPath);
      if (!logFolder.Exists) {
        throw new ArgumentException("The specified Resource Audit Log folder does not exist: " + logPath);
      }

      // One file per user: userId "u1" gives "ResourceAuditLog.u1.txt" inside logPath.
      var logFilePath = Path.Combine(logPath, $"ResourceAuditLog.{userId}.txt");

      StreamWriter writer = null;
      FileUtility.RetryOnSharingViolation(logFilePath, () => {
        writer = File.AppendText(logFilePath);
      }, TimeSpan.FromSeconds(10));
      // If the retry helper returns without the append having succeeded, writer is still null and
      // creation fails.
      if (writer == null) {
        throw new InvalidOperationException("Unable to append to file: " + logFilePath);
      }
      // Length is read after opening for append and before anything is written, so zero means the
      // file is new or was empty.
      var isNewLogFile = new FileInfo(logFilePath).Length == 0;

      return new ResourceAuditLogger(writer, isNewLogFile);
    }

    public bool WasNewLogFile { get; }

    public void Log(ResourceAuditEvent auditEvent) {
      Log(null, auditEvent);
    }

    public void Log(Func<IEnumerable<(string ResourceId, ResourceAuditEvent Event)>> generateLogs) {
      if (generateLogs == null) {
        throw new ArgumentNullException(nameof(generateLogs));
      }

      // The generator is invoked once. Entries are validated and enqueued one by one, so an
      // invalid entry throws after the earlier entries are already queued.
      foreach (var entry in generateLogs()) {
        Log(entry.ResourceId, entry.Event);
      }
    }

    public void Log(string resourceId, ResourceAuditEvent auditEvent) {
      // Only SettingInitialState may be logged without a resource id.
      if (resourceId == null && DoesEventRequireResourceId(auditEvent)) {
        throw new ArgumentException($"{auditEvent} requires a resourceId");
      }

      var data = new LogData(resourceId, auditEvent);

      lock (m_lock) {
        m_logQueue.Enqueue(data);
        Monitor.PulseAll(m_lock); // Notify in case the writer is waiting.
      }
    }

    public void Dispose() {
      // The flag is set and the pulse sent under the lock, so a writer thread that is waiting
      // wakes and sees the flag. The thread exits only once the queue is empty, so Dispose blocks
      // until every queued entry has been written.
      lock (m_lock) {
        // Sign to stop (will finish if log queue not empty).
        m_isShuttingDown = true;
        Monitor.PulseAll(m_lock);
      }

      // Wait for halt.
      m_thread.Join();

      // Must be called after Join.
      DisposableUtility.Dispose(ref m_writer);
    }

    ResourceAuditLogger(StreamWriter writer, bool isNewLogFile) {
      m_lock = new object();
      m_logQueue = new Queue<LogData>();
      m_thread = new Thread(WriterThread);

      m_writer = writer;
      // Each line is flushed as it is written rather than held in the buffer.
      m_writer.AutoFlush = true;

      WasNewLogFile = isNewLogFile;

      // The thread is started last so that it sees all fields already assigned.
      m_thread.Start();
    }

    void WriterThread() {
      while (true) {
        lock (m_lock) {
          if (m_isShuttingDown && m_logQueue.Count == 0) { // No pulse needed. Finish up.
            break;
          }

          if (m_logQueue.Count == 0) {
            // Wait releases the lock until Log or Dispose pulses. The wake may come from shutdown
            // with nothing queued, so the check is repeated.
            Monitor.Wait(m_lock);

            if (m_isShuttingDown && m_logQueue.Count == 0) { // Shutting down and nothing else to write.
              break;
            }
          }
        }

        // Write all data.
        while (true) {
          LogData data;

          // Entries are dequeued one at a time under the lock but written outside it, so Log
          // callers are not blocked by file writes.
          lock (m_lock) {
            data = (m_logQueue.Count > 0) ? m_logQueue.Dequeue() : null;
          }

          if (data == null) { // Empty queue.
            break;
          }

          string logEntry;
          // Entries without a resource id are framed with asterisks, e.g. "<timestamp> - *****
          // SettingInitialState *****".
          if (data.ResourceId == null) {
            logEntry = DateTimeOffsetUtility.ToIso8601(data.DateTimeOffset) + " - ***** " + data.Event.ToString() + " *****";
          }
          else {
            logEntry = DateTimeOffsetUtility.ToIso8601(data.DateTimeOffset) + " - " + data.Event.ToString() + " - " + data.ResourceId;
          }

          m_writer.WriteLine(logEntry);
        }
      }
    }

    static bool DoesEventRequireResourceId(ResourceAuditEvent auditEvent) {
      return auditEvent != ResourceAuditEvent.SettingInitialState;
    }

    sealed class LogData {
      public LogData(string resourceId, ResourceAuditEvent auditEvent) {
        // The timestamp records when Log was called, not when the line is written.
        DateTimeOffset = DateTimeOffset.Now;
        ResourceId = resourceId;
        Event = auditEvent;
      }

      public DateTimeOffset DateTimeOffset { get; }

      public string ResourceId { get; }

      public ResourceAuditEvent Event { get; }
    }
  }
}
