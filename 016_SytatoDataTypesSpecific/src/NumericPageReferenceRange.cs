/*
 * Range type returned by the page data types' OnCreateReferenceRange; it adds no members to its
 * base.
 */
namespace Sytato.DataTypes.Specific
{
	public sealed class NumericPageReferenceRange : NumericHierarchyReferenceRange
	{
		internal NumericPageReferenceRange() : base() { }
	}
}
