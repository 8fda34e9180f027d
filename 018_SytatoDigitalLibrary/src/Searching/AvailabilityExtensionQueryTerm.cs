using System.Collections.Generic;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Searching
{
	/// <summary>
	/// A custom extension query term for filtering results by the
	/// availability of the books.
	/// </summary>
	public sealed class AvailabilityExtensionQueryTerm : SearchEngine.ExtensionQueryTerm
	{
		/// <summary>
		/// Gets the availability.
		/// </summary>
		/// <value>The availability.</value>
		public ResourceAvailability Availability
		{
			// Set only by the constructor, so it never changes after creation.
			get;
			private set;
		}

		/// <summary>
		/// Creates a new AvailabilityExtensionQueryTerm.
		/// </summary>
		public static AvailabilityExtensionQueryTerm Create(ResourceAvailability availability, SearchEngine.RawExtensionQueryTerm originalTerm)
		{
		    // Copies name, data, fields and markup from the raw term and adds only the
		    // availability.
		    return new AvailabilityExtensionQueryTerm(availability, originalTerm.Name, originalTerm.Data, originalTerm.Fields, originalTerm.Markup);
		}

		private AvailabilityExtensionQueryTerm(ResourceAvailability availability, string name, string data, IEnumerable<SearchEngine.QueryTermFields> fields, IEnumerable<SearchEngine.QueryTermMarkup> markup)
			: base(name, data, fields, markup)
		{
			this.Availability = availability;
		}
	}
}
