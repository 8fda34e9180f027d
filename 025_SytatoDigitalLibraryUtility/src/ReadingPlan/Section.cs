using Sytato.DigitalLibrary.Documents.ReadingPlan;

namespace Sytato.DigitalLibrary.Utility.ReadingPlan
{
	/// <summary>
	/// A node in a singly linked chain of sections, ending where Next is null.
	/// </summary>
	public class Section
	{
		public bool IsImportant { get; set; }
		public int Priority { get; set; }
		public Unit FirstUnit { get; set; }
		public Section Next { get; set; }
		public System.Collections.ObjectModel.ReadOnlyCollection<ResourceReference> ResourceReferences { get; set; }
	}
}
