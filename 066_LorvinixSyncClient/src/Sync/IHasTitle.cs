namespace Lorvinix.Sync
{
	/// <summary>
	/// A sync item with a title (e.g. a document).
	/// </summary>
	public interface IHasTitle
	{
		string Title { get; }
	}
}
