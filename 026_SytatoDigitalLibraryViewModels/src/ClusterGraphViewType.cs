/*
 * Names the two cluster graph view kinds: three- and two-dimensional.
 */
namespace Sytato.DigitalLibrary.ViewModels
{
    public enum ClusterGraphViewType
    {
        ThreeDee,
        TwoDee
    }
}
