/*
 * LinearLayout whose measured width is capped at MaxWidth, read in pixels from the maxWidth layout
 * attribute, where int.MaxValue means no cap.
 */
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace Lorvinix.Flashcards
{
	public class MaxWidthLinearLayout : LinearLayout
	{
		public MaxWidthLinearLayout(Context context) : base(context)
		{
			MaxWidth = int.MaxValue;
		}

		public MaxWidthLinearLayout(Context context, IAttributeSet attrs) : base(context, attrs)
		{
			var styleAttributes = Context.ObtainStyledAttributes(attrs, Resource.Styleable.MaxWidthLinearLayout);
			MaxWidth = styleAttributes.GetDimensionPixelSize(Resource.Styleable.MaxWidthLinearLayout_maxWidth, int.MaxValue);
		}

		public int MaxWidth { get; set; }

		protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
		{
			var specWidth = MeasureSpec.GetSize(widthMeasureSpec);
			// Only narrows the width: with MaxWidth 600 and an exact 1080px spec, the layout
			// measures against an exact 600, while a 400px spec passes through unchanged.
			if (MaxWidth > 0 && MaxWidth < specWidth)
			{
				var specMode = MeasureSpec.GetMode(widthMeasureSpec);
				widthMeasureSpec = MeasureSpec.MakeMeasureSpec(MaxWidth, specMode);
			}

			base.OnMeasure(widthMeasureSpec, heightMeasureSpec);
		}
	}
}
