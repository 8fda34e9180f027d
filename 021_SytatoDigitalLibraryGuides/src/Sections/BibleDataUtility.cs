using Sytato.DataTypes.Bible;

namespace Sytato.DigitalLibrary.Guides.Sections
{
	/// <summary>
	/// Questions about Bible references that the word sections ask.
	/// </summary>
	public static class BibleDataUtility
	{
		/// <summary>
		/// The canonical number (<see cref="CanonicalBibleBookNumber"/>) of the reference's first book, whatever its
		/// versification numbers it.
		/// </summary>
		public static int GetCanonicalBookNumber(BibleReference reference)
		{
			return reference.StartPoint.Book.CanonicalNumber;
		}
	}
}
