/*
 * Era qualifier: BC is zero and so the default, AD is one.
 */
using Sytato.Utility;

namespace Sytato.DataTypes.Date
{
    public enum DateReferenceYearQualifier
    {
        BC,
        AD
    }
}
