using System.Windows.Media;

namespace Sytato.Utility.Windows
{
    // Utilities to push/pop a drawing context in a more-RAII style (like using() or lock{})

    public static class DrawingContextUtility
    {
        /// <summary>
        /// Dispose the scope to pop the clip. Scopes must be disposed in reverse order, since Pop
        /// removes whatever was pushed last.
        /// </summary>
        public static Scope ScopedPushClip(this DrawingContext drawingContext, Geometry clipGeometry)
        {
            drawingContext.PushClip(clipGeometry);
            return Scope.Create(drawingContext.Pop);
        }

        /// <summary>
        /// Dispose the scope to pop the mask, with the same reverse-order rule as clips.
        /// </summary>
        public static Scope ScopedPushOpacityMask(this DrawingContext drawingContext, Brush opacityMask)
        {
            drawingContext.PushOpacityMask(opacityMask);
            return Scope.Create(drawingContext.Pop);
        }
    }
}
