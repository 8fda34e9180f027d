/*
 * TextView that shrinks its text until it fits its content area, trying larger sizes with fewer
 * lines first. Layout and size changes call ResizeText, which keeps the full original text so each
 * refit starts from it rather than from an already shortened version. It also records the size and
 * text it last fitted, so unchanged layouts skip the work.
 */
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;
using Android.Widget;
using Lorvinix.Flashcards.Core;
using Lorvinix.Mobile.Android;

namespace Lorvinix.Flashcards
{
	public class ResizableTextView : TextView
	{

		#region Constructors

		public ResizableTextView (Context context, IAttributeSet attributes) : base (context, attributes)
		{
		}

		#endregion

		#region Methods

		protected override void OnSizeChanged (int w, int h, int oldw, int oldh)
		{
			if (w != oldw || h != oldh) {
				ResizeText (w, h);
			}
		}

		/// <summary>
		/// Caches the spacing so each fitting pass hands the same values to FontResizer.
		/// </summary>
		public override void SetLineSpacing (float add, float mult)
		{
			base.SetLineSpacing (add, mult);
			m_spacingMult = mult;
			m_spacingAdd = add;
		}

		protected override void OnLayout (bool changed, int left, int top, int right, int bottom)
		{
			int contentWidth = right - left - CompoundPaddingLeft - CompoundPaddingRight;
			int contentHeight = bottom - top - CompoundPaddingBottom - CompoundPaddingTop;
			// Refits only when the area inside the compound paddings, or the text, has changed
			// since the last fit.
			if (contentWidth != m_fittedWidth || contentHeight != m_fittedHeight || Text != m_fittedText) {
				ResizeText (contentWidth, contentHeight);
			}
			base.OnLayout (changed, left, top, right, bottom);
		}

		public void ResizeText (int width, int height)
		{
			// Text that differs from the last fitted result was set from outside, so it becomes
			// the new original.
			if (Text != m_fittedText) {
				m_originalText = Text;
			}
			m_fittedText = AdjustTextToFit (m_originalText, width, height);
			m_fittedWidth = width;
			m_fittedHeight = height;
			Text = m_fittedText;
		}

		private string AdjustTextToFit (string text, int width, int height)
		{
			string result = "";
			SetLineSpacing (m_spacingAdd, m_spacingMult);
			if (text != null) {
				int maxLines = 1;
				SetTextSize (ComplexUnitType.Sp, c_maxTextSize);
				result = FontResizer.AdjustStringToFitConstraintAndroid (text, Paint, maxLines, new System.Drawing.SizeF (width, height), 
					LineHeight, m_spacingMult, m_spacingAdd);
				// A different result means the text didn't fit and was shortened; the loop runs i
				// from 2 to 4, so i=3 gives 60-22.5=37.5sp with up to 3 lines.
				if (result != text) {
					for (int i = 2; i < c_maxLines; ++i) {
						float textSize = c_maxTextSize - i * 7.5f;
						maxLines = i;
						SetTextSize (ComplexUnitType.Sp, textSize);

						result = FontResizer.AdjustStringToFitConstraintAndroid (text, Paint, maxLines, 
							new System.Drawing.SizeF (width, height), LineHeight, m_spacingMult, m_spacingAdd);
						if (result == text) {
							break;
						}
					}
					// Last resort: 5 lines at 30sp, taking whatever FontResizer returns.
					if (result != text) {
						maxLines = c_maxLines;
						SetTextSize (ComplexUnitType.Sp, c_minTextSize);
						result = FontResizer.AdjustStringToFitConstraintAndroid (text, Paint, maxLines, 
							new System.Drawing.SizeF (width, height), LineHeight, m_spacingMult, m_spacingAdd);
					}
				}
			}
			return result;
		}

		#endregion

		#region Fields

		private float m_spacingAdd = 0.2f;
		private float m_spacingMult = 1f;

		private string m_originalText;
		private string m_fittedText;
		private int m_fittedWidth = -1;
		private int m_fittedHeight = -1;

		private const string c_ellipsis = "...";
		private const int c_maxLines = 5;
		const float c_maxTextSize = 60f;
		const float c_minTextSize = 30f;

		#endregion

	}
}
