using System.Collections.Generic;

namespace Sytato.DigitalLibrary.VisualMarkup
{
	/// <summary>
	/// Maps the titles of highlighting styles (as a search names them) to their style paths.
	/// </summary>
	public interface IVisualMarkupNameMapping
	{
		/// <summary>
		/// The paths of the styles with this title.
		/// </summary>
		ICollection<string> GetStylePathsFromTitle(string title);

		/// <summary>
		/// The paths of the styles with any of these titles.
		/// </summary>
		ICollection<string> GetStylePathsFromTitles(IEnumerable<string> titles);
	}
}
