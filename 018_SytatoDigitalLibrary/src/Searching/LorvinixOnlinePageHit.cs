namespace Sytato.DigitalLibrary.Searching
{
	/// <summary>
	/// A search term found on a page of an online book, with its box on the page image.
	/// </summary>
	public sealed class LorvinixOnlinePageHit
	{
		public LorvinixOnlinePageHit(string term, double left, double top, double width, double height)
		{
			Term = term;
			Left = left;
			Top = top;
			Width = width;
			Height = height;
		}

		public string Term { get; }

		public double Left { get; }

		public double Top { get; }

		public double Width { get; }

		public double Height { get; }
	}
}
