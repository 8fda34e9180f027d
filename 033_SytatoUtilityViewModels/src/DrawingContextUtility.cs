using System;
using System.Windows.Media;

namespace Sytato.Utility.ViewModels
{
	/// <summary>
	/// Helpers over IDrawingContext: building a geometry in one call, and pushes undone by disposing a scope.
	/// </summary>
	public static class DrawingContextUtility
	{
		/// <summary>
		/// Creates a geometry, opens it, lets fnBuild draw its figures, then closes and freezes it.
		/// </summary>
		public static IGeometry BuildGeometry(this IDrawingContext drawingContext, Action<IGeometry> fnBuild)
		{
			IGeometry geometry = drawingContext.CreateGeometry();
			using (geometry.Open())
				fnBuild(geometry);
			geometry.Freeze();
			return geometry;
		}

		/// <summary>
		/// Pushes the guideline set; disposing the scope pops it.
		/// </summary>
		public static Scope ScopedPushGuidelineSet(this IDrawingContext drawingContext, GuidelineSet guidelines)
		{
			drawingContext.PushGuidelineSet(guidelines);
			return Scope.Create(drawingContext.Pop);
		}

		/// <summary>
		/// Pushes a translation; disposing the scope pops it.
		/// </summary>
		public static Scope ScopedPushTranslateTransform(this IDrawingContext drawingContext, double fOffsetX, double fOffsetY)
		{
			drawingContext.PushTransform(new TranslateTransform(fOffsetX, fOffsetY));
			return Scope.Create(drawingContext.Pop);
		}
	}
}
