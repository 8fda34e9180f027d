/*
 * Page rendering progress: whether it is finished and which text range has been shown.
 */
namespace Sytato.DigitalLibrary.Controls
{
    public interface IResourceDisplayRenderProgress
    {
        bool IsCompleted { get; }
        ResourceTextRange GetDisplayedRange();
    }
}
