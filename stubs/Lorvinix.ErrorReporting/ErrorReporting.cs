// Stands in for Lorvinix.ErrorReporting: the error reporter interface, the error of a report and the NLog target that
// keeps the recent log messages attached to reports. Nothing is sent anywhere: there is no error-reporting service here.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading.Tasks;
using NLog;
using NLog.Targets;

namespace Lorvinix.ErrorReporting
{
	/// <summary>Reports errors, with the custom data of its providers.</summary>
	public interface IErrorReporter
	{
		/// <summary>Reports the error.</summary>
		Task ReportAsync(ErrorReportError error);

		/// <summary>Adds a provider of custom data for every report, until the returned object is disposed.</summary>
		IDisposable AddCustomDataProvider(Func<Dictionary<string, object>> provider);
	}

	/// <summary>An error to report: its message, stack trace and data.</summary>
	public sealed class ErrorReportError
	{
		ErrorReportError(string message, StackTrace stackTrace)
		{
			Message = message;
			StackTrace = stackTrace;
		}

		public static ErrorReportError Create(string message, StackTrace stackTrace) => new ErrorReportError(message, stackTrace);

		public string Message { get; }

		public StackTrace StackTrace { get; }

		public Dictionary<string, string> Data { get; set; }
	}

	/// <summary>An NLog target that keeps the last messages it was given, formatted by its layout.</summary>
	[Target("RecentMessages")]
	public sealed class RecentMessagesNLogTarget : TargetWithLayout
	{
		public RecentMessagesNLogTarget() => MaximumCount = 100;

		/// <summary>How many messages are kept.</summary>
		public int MaximumCount { get; set; }

		/// <summary>The kept messages, oldest first.</summary>
		public IEnumerable<string> RecentMessages
		{
			get
			{
				lock (m_messages)
					return m_messages.ToArray();
			}
		}

		protected override void Write(LogEventInfo logEvent)
		{
			string message = Layout.Render(logEvent);
			lock (m_messages)
			{
				m_messages.Enqueue(message);
				while (m_messages.Count > MaximumCount)
					m_messages.Dequeue();
			}
		}

		readonly Queue<string> m_messages = new Queue<string>();
	}
}
