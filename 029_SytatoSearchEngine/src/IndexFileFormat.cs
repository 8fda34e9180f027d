/*
 * Numbers the index file formats that can be stored; None is zero.
 */
namespace Sytato.SearchEngine
{
	public enum IndexFileFormat
	{
		None                         = 0x00, // no index
		Original                     = 0x01,
		SkipList                     = 0x02,
		FloatingPointMathSkipList    = 0x03,
		/// <summary>
		/// Latest is an alias with the value 0x02, so FloatingPointMathSkipList (0x03) is used only
		/// when it is named directly.
		/// </summary>
		Latest                       = SkipList // latest stable release
	}
}
