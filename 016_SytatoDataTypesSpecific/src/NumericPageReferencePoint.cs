/*
 * Point type that the page, volume-page and volume-number-page data types create from their
 * integer value arrays.
 */
namespace Sytato.DataTypes.Specific
{
	public sealed class NumericPageReferencePoint : NumericHierarchyReferencePoint
	{
		internal NumericPageReferencePoint(NumericHierarchyDataTypeBase dt, int[] anValues)
			: base(dt, anValues)
		{
		}
	}
}
