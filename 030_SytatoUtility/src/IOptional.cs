/*
 * Untyped view of an optional value, giving whether one is present and the value as object.
 */
namespace Sytato.Utility
{
    public interface IOptional
    {
        bool HasValue { get; }
        object Value { get; }
    }
}
