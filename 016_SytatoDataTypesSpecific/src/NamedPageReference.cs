/*
 * String reference created by NamedPageDataType for its page names; it adds nothing to
 * StringReference.
 */
namespace Sytato.DataTypes.Specific
{
	public sealed class NamedPageReference : StringReference
	{
		internal NamedPageReference(StringDataTypeBase dt, string strValues)
			: base(dt, strValues)
		{
		}
	}
}
