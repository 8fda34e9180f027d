/*
 * Separates block content from run content; Block, being zero, is the default.
 */
namespace Sytato.Utility.WikiParser
{
	public enum WikiContentCategory
	{
		Block,
		Run
	}
}
