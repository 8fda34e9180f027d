/*
 * Kinds of value a wiki relationship can hold; Unknown, being zero, is the default.
 */
namespace Sytato.Utility.WikiParser
{
	public enum WikiRelationshipValueType
	{
		Unknown,
		Page,
		String,
		Integer,
		Float,
		Date,
		Complex
	}
}
