/*
 * Visitor over eleven concrete date period types, one Visit overload each; overload resolution
 * picks the method from the argument's compile-time type.
 */
namespace Sytato.DataTypes.Date
{
    /// <summary>
    /// Internal, so only this assembly can implement it.
    /// </summary>
    internal interface IDatePeriodVisitor
    {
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
    }
}
