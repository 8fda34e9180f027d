/*
 * Text view that measures with its width spec in both directions, so its height gets the same
 * constraint as its width and the box comes out square.
 */
using Android.Content;
using Android.Text;
using Android.Text.Method;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace Lorvinix.Flashcards
{
    public class SquareTextView : TextView
    {
        public SquareTextView(Context context, IAttributeSet attributes) : base(context, attributes)
        {

        }

        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            base.OnMeasure(widthMeasureSpec, widthMeasureSpec);
        }
    }
}
