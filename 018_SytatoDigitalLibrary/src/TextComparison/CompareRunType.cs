/*
 * Marks a compared run as Same, Base or Variant; Same is 0 and the default.
 */
namespace Sytato.DigitalLibrary.TextComparison
{
	public enum CompareRunType
	{
		Same,
		Base,
		Variant
	}
}
