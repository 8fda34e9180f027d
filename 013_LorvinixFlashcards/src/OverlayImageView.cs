/*
 * Image view that draws its normal content and then paints translucent white ovals over parts of
 * the tutorial screen. Ovals appear only while DrawOvals is true and the view model's tutorial
 * frame is Frame1, Frame4 or Frame5, and the frame decides which of three rectangles gets an oval.
 * The constructor takes sizes from the speaker bitmap and from density-scaled constants. The
 * rectangles are built on the first qualifying draw and reused afterwards. ViewModel must be set
 * before DrawOvals is turned on, because OnDraw reads it.
 */
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Util;
using Android.Widget;
using Lorvinix.Flashcards.Core;

namespace Lorvinix.Flashcards
{
    public class OverlayImageView : ImageView
    {
        private readonly int m_buttonHeight;
        private readonly float m_density;
        private readonly int m_gotItWidth;
        private readonly int m_missedItWidth;
        private readonly int m_ovalPadding;
        private readonly int m_padding;
        private readonly Paint m_paint;
        private readonly float m_posHorizontal;
        private readonly int m_speakerHeight;
        private readonly int m_width;
        private RectF m_gotItRect;

        private RectF m_missedItRect;
        private float m_posVertical;
        private RectF m_speakerRect;

        private TutorialViewModel m_viewModel;

        public OverlayImageView(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
            // The speaker bitmap's pixel size becomes the speaker oval's height and width. The
            // drawable is disposed as soon as both values are read.
            using (var speakerDrawable = (BitmapDrawable) Resources.GetDrawable(Resource.Drawable.speaker, Context.Theme))
            {
                m_speakerHeight = speakerDrawable.Bitmap.Height;
                m_width = speakerDrawable.Bitmap.Width;
            }
            DrawOvals = false;

            m_density = Resources.DisplayMetrics.Density;
            m_gotItWidth = 50; //in dp
            m_missedItWidth = 80; //in dp
            // Button height is 27 dp converted to pixels; for example, density 2 gives 54 px.
            m_buttonHeight = (int) (27f*m_density);
            m_padding = 32; //in dp
            m_ovalPadding = 8; //in dp

            m_posHorizontal = m_padding*m_density;
            m_paint = new Paint(PaintFlags.AntiAlias)
            {
                Color = new Color(255, 255, 255, 90)
            };
        }

        public TutorialViewModel ViewModel
        {
            get { return m_viewModel; }
            set { m_viewModel = value; }
        }

        public bool DrawOvals { get; set; }

        protected override void OnDraw(Canvas canvas)
        {
            //draw any base code
            base.OnDraw(canvas);

            //hide it or show it
            if (!DrawOvals)
            {
                return;
            }
            if (m_viewModel.TutorialFrame != TutorialFrame.Frame4 &&
                m_viewModel.TutorialFrame != TutorialFrame.Frame1 &&
                m_viewModel.TutorialFrame != TutorialFrame.Frame5)
            {
                //Not time to draw this
                return;
            }

            //init some variables we only want to do once
            if (m_posVertical == 0f)
            {
                // The ovals' baseline sits 32 dp above the view's bottom. It is read from Height
                // on the first qualifying draw and kept from then on, so later size changes do not
                // move it.
                m_posVertical = Height - m_padding * m_density;
            }
            if (m_speakerRect == null)
            {
                m_speakerRect = new RectF(m_posHorizontal,
                   m_posVertical - m_speakerHeight,
                   m_posHorizontal + m_width,
                   m_posVertical);
            }
            if (m_missedItRect == null)
            {
                // Worked with density 2: left is 64 - 8 = 56, right is 64 + 80*2 + 16 = 240, top
                // is the baseline minus 54 minus 8, and bottom is the baseline plus 8.
                m_missedItRect = new RectF(m_posHorizontal - m_ovalPadding,
                                        m_posVertical - m_buttonHeight - m_ovalPadding,
                                        m_posHorizontal + m_density * m_missedItWidth + 2 * m_ovalPadding,
                                        m_posVertical + m_ovalPadding);
            }
            if (m_gotItRect == null)
            {
               // Mirrors the missed-it oval against the right edge: it is 50 dp plus padding on
               // each side wide and ends the horizontal margin (plus padding) from the view's
               // right side.
               m_gotItRect = new RectF(Width - m_posHorizontal - m_gotItWidth * m_density - m_ovalPadding,
                                         m_posVertical - m_buttonHeight - m_ovalPadding,
                                         Width - m_posHorizontal + m_ovalPadding,
                                         m_posVertical + m_ovalPadding);
            }

            //draw the shapes
            switch (m_viewModel.TutorialFrame)
            {
                case TutorialFrame.Frame1:
                    canvas.DrawOval(m_missedItRect, m_paint);
                    canvas.DrawOval(m_gotItRect, m_paint);
                    break;
                case TutorialFrame.Frame4:
                    canvas.DrawOval(m_gotItRect, m_paint);
                    break;
                case TutorialFrame.Frame5:
                    canvas.DrawOval(m_speakerRect, m_paint);
                    break;
            }
        }
    }
}
