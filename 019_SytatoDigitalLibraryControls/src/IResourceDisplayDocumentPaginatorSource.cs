namespace Sytato.DigitalLibrary.Controls
{
	/// <summary>
	/// A display that can be printed: it makes a paginator of its content (022's book display).
	/// </summary>
	public interface IResourceDisplayDocumentPaginatorSource
	{
		IResourceDisplayDocumentPaginator CreateDocumentPaginator();
	}
}
