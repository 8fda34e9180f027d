using Sytato.DataTypes;
using Sytato.DataTypes.Bible;
using System.Linq;
using Sytato.Utility;
using Sytato.Utility.Data;
using System;

namespace Sytato.DigitalLibrary
{
	/// <summary>
	/// Determines whether resources are versified for a data type.
	/// </summary>
	public sealed class VersifiedResourceManager : DisposableService
	{
		/*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~
		 * Methods
		 *~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*/
		/*================================================================
		 * Constructors
		 *================================================================*/

		public VersifiedResourceManager()
		{
		}

		/// <summary>
		/// Static; a null info or dt throws NullReferenceException.
		/// </summary>
		public static bool IsResourceVersifiedForDataType(ResourceInfo info, DataType dt)
		{
			bool bFoundMatch = false;
			// Bible data types match only on the resource type, so milestone indexes are not
			// checked for them.
			if (dt is Sytato.DataTypes.Bible.BibleDataType)
			{
				// Many of the monograph package resources are flagged in DAAS with the correct versified data type,
				// but aren't actually versified. To work around this, we now limit searching on versified
				// resources by bible-data-type (and to the subtypes) to only those resources that are bibles.
				bFoundMatch = info.Type == "text.monograph.bible";
			}
			else
			{
				if (dt.IsVersified)
				{
					// Other versified data types need a monograph or ancient manuscript that
					// carries a milestone index of that exact data type name.
					if (info.Type == "text.monograph" || info.Type == "text.monograph.ancient-manuscript")
					{
						bFoundMatch = info.MilestoneIndexes.Any(x => x.DataTypeName == dt.Name);
					}
				}
			}
			return bFoundMatch;
		}
	}
}
