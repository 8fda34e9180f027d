/*
 * A word sense string reference that adds nothing beyond StringReference.
 */
using System.Diagnostics.CodeAnalysis;
using Sytato.Utility;

namespace Sytato.DataTypes.Specific
{
	[ObjectiveCVisible]
	public sealed class WordSenseReference : StringReference
	{
		internal WordSenseReference(StringDataTypeBase dt, string strValues)
			: base(dt, strValues)
		{
		}		
	}
}
