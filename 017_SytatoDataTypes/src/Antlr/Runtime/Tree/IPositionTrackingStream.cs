/*
 * Lets a stream return a known-position element, optionally allowing an approximate location.
 */
namespace Antlr.Runtime.Tree
{
    interface IPositionTrackingStream
    {
        object GetKnownPositionElement( bool allowApproximateLocation );
    }
}
