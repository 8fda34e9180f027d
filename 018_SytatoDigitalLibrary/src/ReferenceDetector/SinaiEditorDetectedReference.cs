using Sytato.Utility;

namespace Sytato.DigitalLibrary.ReferenceDetector
{
	/// <summary>Information about a parsed reference.</summary>
	[ObjectiveCVisible]
	public struct SinaiEditorDetectedReference
	{
		/// <summary>Offset from the beginning of the string.</summary>
		public int Offset { get; set; }

		/// <summary>Length of the reference.</summary>
		public int Length { get; set; }

		/// <summary>Reference as a fragment of Lorvinix Uri.</summary>
		public string Reference { get; set; }
	}
}
