/*
 * Internal enum of the conditions an assertion checks: true, false, null or not null.
 */
namespace JetBrains.Annotations
{
    internal enum AssertionConditionType
    {
        IS_TRUE,
        IS_FALSE,
        IS_NULL,
        IS_NOT_NULL
    }
}
