/*
 * Returns the associated resource's id when one of its reference milestone indexes, matching the
 * reference's data type name, finds a milestone for the reference. Otherwise, including when
 * either argument is null, it returns null.
 */
using System;
using System.Linq;
using Sytato.DataTypes.Bible;

namespace Sytato.DigitalLibrary.Guides.Sections
{
    internal static class GrammaticalHitUtility
    {
        public static string GetAssociatedResourceId(Resource resAssociated, BibleReference reference)
        {
            if (resAssociated != null && reference != null)
            {
                string strResourceId = null;
                // Each query asks for at most one result and allows fallback. Indexes are searched
                // in order until one yields a range, and the range is only tested for presence.
                ResourceMilestoneRange rangeFirst = (from indexCurrent in resAssociated.MilestoneIndexes
                                                     where indexCurrent.Kind == ResourceMilestoneIndexKind.Reference &&
                                                           indexCurrent.DataTypeName == reference.DataType.Name
                                                     from queryResultCurrent in indexCurrent.FindMilestones(new ResourceMilestoneQuery(reference) { MaxResults = 1, AllowFallback = true })
                                                     select queryResultCurrent.Range).FirstOrDefault();
                if (rangeFirst != null)
                {
                    strResourceId = resAssociated.ResourceId;
                }
                return strResourceId;
            }
            return null;
        }
    }
}
