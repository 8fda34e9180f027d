/*
 * Pages a ResourceDisplay: PrepareForRender returns progress for a text range, then each RenderTo
 * call draws one page and updates that progress through ref.
 */
using System.Windows;
using System.Windows.Media;

namespace Sytato.DigitalLibrary.Controls
{
    public interface IResourceDisplayPaginator : System.IDisposable
    {
        ResourceDisplay ResourceDisplay { get; }
        IResourceDisplayRenderProgress PrepareForRender(ResourceTextRange trExtent);
        void RenderTo(DrawingContext drawingContext, Size sizePage, ref IResourceDisplayRenderProgress progress);
    }
}
