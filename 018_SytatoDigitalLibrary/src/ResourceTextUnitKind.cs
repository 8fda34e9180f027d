/*
 * Lists four text unit kinds; Custom is 0, so it is the default value.
 */
namespace Sytato.DigitalLibrary
{
	public enum ResourceTextUnitKind
	{
		Custom,
		Character,
		Word,
		Block
	}
}
