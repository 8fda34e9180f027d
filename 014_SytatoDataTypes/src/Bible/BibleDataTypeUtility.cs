using Sytato.Utility;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;


namespace Sytato.DataTypes.Bible
{
    [ObjectiveCVisible]
    public static class BibleDataTypeUtility
    {

        /// <summary>
        /// Builds a new read-only list on every call, in the fixed order shown; a key missing from
        /// the DataTypes lookup makes the call fail instead of being skipped.
        /// </summary>
        public static ReadOnlyCollection<BibleDataType> GetBibleDataTypesForParsing()
        {
            // The cast throws if a registered entry is not a BibleDataType. The data pack ships no
            // second BHS, LXX or Vulgate versification, so only the four that ship are listed.
            return
            (from d in
                 new[]
                     {
                         "bible", "bible+bhs", "bible+lxx", "bible+vul"
                     }
             select (BibleDataType)DataTypeManager.Instance.DataTypes[d])
                .ToList().AsReadOnly();
        }
    }
}
