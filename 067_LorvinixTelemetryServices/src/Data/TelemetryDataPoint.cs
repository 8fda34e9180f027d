using System;
using Sytato.Utility.Invariant;
using Sytato.Utility.Json;
using Sytato.Utility.Logging;
using Lorvinix.TouchPoints.Models.Telemetry;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Lorvinix.TelemetryServices.Data
{
	/// <summary>
	/// Represents a single telemetry log entry.
	/// </summary>
	internal sealed class TelemetryDataPoint
	{
		/// <summary>
		/// Default constructor.
		/// </summary>
		internal TelemetryDataPoint()
		{}

		/// <summary>
		/// Constructor.
		/// </summary>
		public TelemetryDataPoint(string sessionId, long sequenceNumber, object operation)
		{
			SessionId = sessionId;
			SequenceNumber = sequenceNumber;
			Time = DateTime.UtcNow;
			// The cast fails if the operation does not serialize to a JSON object, for example if
			// it is a string or an array.
			Attributes = (JObject) operation.ToJToken();
		}

		/// <summary>
		/// Identifying database ID for this operation entry.
		/// </summary>
		public long DataPointId { get; set; }

		/// <summary>
		/// Gets the current session ID.
		/// </summary>
		public string SessionId { get; internal set; }

		/// <summary>
		/// Sequence number for this data point.
		/// </summary>
		public long SequenceNumber { get; set; }

		/// <summary>
		/// UTC time of this data point.
		/// </summary>
		public DateTime Time { get; set; }

		/// <summary>
		/// Gets or sets how long (in milliseconds) the operation took.
		/// </summary>
		public long? ElapsedMilliseconds { get; set; }

		/// <summary>
		/// Gets or sets the attributes of this operation.
		/// </summary>
		public JObject Attributes { get; set; }
	}

	/// <summary>
	/// Extensions for TelemetryDataPoint.
	/// </summary>
	internal static class TelemetryDataPointUtility
	{
		/// <summary>
		/// Converts a local TelemetryDataPoint into a TelemetryDataPointDto.
		/// </summary>
		/// <param name="operation">Data point to convert.</param>
		/// <returns>A serializable version of operation.</returns>
		public static TelemetryDataPointDto ToTelemetryDataPointDto(this TelemetryDataPoint operation)
		{
			var dto = new TelemetryDataPointDto()
				{
					SessionId = Guid.Parse(operation.SessionId),
					SequenceNumber = operation.SequenceNumber,
					Time = operation.Time.ToLocalTime(),
					ElapsedMilliseconds = operation.ElapsedMilliseconds,
					Attributes = operation.Attributes
				};

			return dto;
		}
	}
}
