using Sytato.DigitalLibrary.Resources.Core;

namespace Sytato.DigitalLibrary.Lorvinix
{
	/// <summary>
	/// A display article of a Lorvinix book: one numbered article of the book.
	/// </summary>
	public sealed class LorvinixResourceDisplayArticle : StandardResourceDisplayArticle
	{
		public LorvinixResourceDisplayArticle( LorvinixResource resource, int nArticle )
			: base( resource, nArticle )
		{
		}
	}
}
