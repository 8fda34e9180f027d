using System;

namespace Sytato.DigitalLibrary.Controls
{
	/// <summary>
	/// A paginator that prints a resource display (see <see cref="ResourceDisplayDocumentPaginator"/>).
	/// </summary>
	public interface IResourceDisplayDocumentPaginator : IDisposable
	{
	}
}
