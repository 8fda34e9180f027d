/*
 * Flags for reading XML child nodes, where None is 0 and IncludeWhitespace is 1.
 */
using System;

namespace Sytato.Utility
{
	[Flags]
	public enum XmlReadChildNodesOptions
	{
		None,
		IncludeWhitespace
	}
}
