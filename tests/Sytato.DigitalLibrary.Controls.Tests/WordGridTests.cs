using System.Windows;
using Sytato.DigitalLibrary.Controls.WordFind;
using Xunit;

namespace Sytato.DigitalLibrary.Controls.Tests
{
	/// <summary>
	/// The word-find grid's geometry (the bars and letters are WPF shapes; the cell centres are not).
	/// </summary>
	public sealed class WordGridTests
	{
		// A letter's cell centre: column 3 and row 2 of 24-by-24 cells lie at (84, 60).
		[Fact]
		public void GridLocationIsTheCellCentre()
		{
			Assert.Equal(new Point(84, 60), WordGridUtility.GridLocationToPoint(2, 3, 24, 24));
		}
	}
}
