/*
 * Sync item content whose only own value is a palette name.
 */
namespace Sytato.DigitalLibrary.Synchronization
{
	public class CustomPaletteContent : SyncItemContentBase< CustomPaletteContent >
	{
		public string PaletteName
		{
			get; set;
		}
	}
}
