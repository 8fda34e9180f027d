/*
 * Parses a string into a read-only list of detected references, and a flag chooses whether to
 * detect all of them.
 */
using System.Collections.ObjectModel;

namespace Sytato.DigitalLibrary.ReferenceDetector
{
	public interface IReferenceDetector
	{
		ReadOnlyCollection<SinaiEditorDetectedReference> DetectReferences(string textToParse,
			bool shouldDetectAllReferences);
	}
}
