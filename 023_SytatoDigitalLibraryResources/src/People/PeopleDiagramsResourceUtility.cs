using System.Collections.ObjectModel;

namespace Sytato.DigitalLibrary.Resources.People
{
	/// <summary>
	/// Contains miscellaneous utility methods for working with PeopleDiagramsResource objects.
	/// </summary>
	public static class PeopleDiagramsResourceUtility
	{
		/// <summary>
		/// Returns a list of diagram names to show for a given application, resource, and Bible person ID.
		/// </summary>
		/// <param name="applicationFamily"> The application family to show diagrams for. </param>
		/// <param name="resource"> The organizer people resource. </param>
		/// <param name="personId"> A Bible person ID, for example, "Dt_PAUL" </param>
		/// <returns>
		/// The diagram names the resource reports for the given person ID, preferring 'Epiphanian' diagrams
		/// when the given applicationFamily is ApplicationFamily.Sytato2 and 'Helvidian' diagrams otherwise.
		/// </returns>
		public static ReadOnlyCollection<string> GetDiagramNames(ApplicationFamily applicationFamily, PeopleDiagramsResource resource, string personId)
		{
			// The resource receives a single preferred diagram kind: "Epiphanian" for Sytato2
			// and "Helvidian" for every other application family.
			return resource.GetDiagramNames(personId, applicationFamily == ApplicationFamily.Sytato2 ? new[] { "Epiphanian" } : new[] { "Helvidian" });
		}
	}
}
