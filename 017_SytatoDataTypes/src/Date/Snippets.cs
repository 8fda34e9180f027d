/*
 * Enumerations that qualify dates and date periods: a modifier such as circa, early, middle or
 * late, a precision unit, a season, BC or AD, and styles for rendering ordinals, year qualifiers
 * and multipliers. The visitor interface has one Visit overload for each concrete period point or
 * range type, so callers can dispatch on a period's type without type tests.
 */
using System;

namespace Sytato.DataTypes.Date
{
    internal enum DateDataTypeCultureGender
    {
        None,
        Masculine,
        Feminine,
        Neuter
    }

    public enum DatePeriodOrdinalRenderStyle
    {
        Numerals,
        FirstFewAsWords
    }

    public enum DatePeriodPointMultiplier
    {
        None,
        Double,
        Half,
        Quarter
    }

    internal enum DatePeriodYearQualifierPresence
    {
        NotPresent,
        Present,
    }

    public enum DateReferenceHint
    {
        None,
        Season,
        SouthernSeason
    }

    public enum DateReferenceModifier
    {
        None,
        Circa,
        Early,
        Middle,
        Late
    }

    public enum DateReferencePrecisionUnit
    {
        /// <summary>
        /// Units rise from Year at 0 to Second at 5, so finer units have larger values.
        /// </summary>
        Year,
        Month,
        Day,
        Hour,
        Minute,
        Second
    }

    public enum DateReferenceSeason
    {
        Winter,
        Spring,
        Summer,
        Fall
    }

    public enum DateReferenceYearQualifier
    {
        /// <summary>
        /// BC is 0, so an unset year qualifier reads as BC, not AD.
        /// </summary>
        BC, AD
    }

    public enum DateYearQualifierRenderStyle
    {
        RenderAll,
        RenderBc,
        RenderNone
    }

    internal interface IDatePeriodVisitor
    {
        #region methods (11)

        // Public methods (11) 

        void Visit( DatePeriodPointCardinalYear period );
        void Visit( DatePeriodPointDay period );
        void Visit( DatePeriodPointMonth period );
        void Visit( DatePeriodPointOrdinalYear period );
        void Visit( DatePeriodPointSingleYear period );
        void Visit( DatePeriodPointTime period );
        void Visit( DatePeriodRangeDay period );
        void Visit( DatePeriodRangeGeneric period );
        void Visit( DatePeriodRangeMonth period );
        void Visit( DatePeriodRangeOrdinalYear period );
        void Visit( DatePeriodRangeSingleYear period );

        #endregion methods
    }
}
