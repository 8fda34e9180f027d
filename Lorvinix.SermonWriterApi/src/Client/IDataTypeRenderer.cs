using System.Threading;
using System.Threading.Tasks;

namespace Lorvinix.SermonWriterApi.Client
{
	/// <summary>
	/// Renders saved data-type references for display (the program hands in its own).
	/// </summary>
	public interface IDataTypeRenderer
	{
		/// <summary>
		/// The display text of a saved reference in a language (null for the renderer's choice); null when it can't be rendered.
		/// </summary>
		Task<string> RenderReference(string raw, string language, CancellationToken cancellationToken);
	}
}
