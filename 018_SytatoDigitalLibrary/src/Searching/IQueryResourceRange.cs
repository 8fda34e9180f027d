/*
 * Describes a query's resource range by its type, its list of resource ids and a test for whether
 * it includes an id.
 */
using System;
using System.Collections.ObjectModel;

namespace Sytato.DigitalLibrary.Searching
{
	public interface IQueryResourceRange
	{
		QueryRangeType Type { get;  }

		ReadOnlyCollection<string> GetResourceIds();

		bool IncludesResourceId(string strResourceId);
	}
}
