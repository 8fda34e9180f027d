using System.Collections.Generic;
using System.Threading.Tasks;

namespace Lorvinix.SermonWriterApi.Client
{
	/// <summary>
	/// Maps data-type references (e.g. "bible.1.1.1") to their display titles.
	/// </summary>
	public interface ISermonsApiDataTypeReferenceMapper
	{
		/// <summary>
		/// The title of each reference, in the order given; a reference without a title maps to itself.
		/// </summary>
		Task<IReadOnlyList<(string Reference, string Title)>> MapAsync(IEnumerable<string> rawReferences);
	}
}
