/*
 * Root type for date periods, which visitors reach through an internal Accept method.
 */
using Sytato.Utility;

namespace Sytato.DataTypes
{
    namespace Date
    {
        public abstract class DatePeriod
        {
            internal abstract void Accept(IDatePeriodVisitor visitor);
        }
    }
}
