using Newtonsoft.Json;

namespace Lorvinix.Documents.Contracts.ReadingProgress
{
	/// <summary>
	/// A read part of a resource, as fractions of its tracked length in millionths (0 to 1000000).
	/// </summary>
	public sealed class ReadingProgressRange
	{
		[JsonProperty("start")]
		public int StartPosition { get; set; }

		[JsonProperty("end")]
		public int EndPosition { get; set; }
	}
}
