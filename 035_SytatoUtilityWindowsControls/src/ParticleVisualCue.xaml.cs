/*
 * Hosts an animation of two particles travelling between two points, placed in a box that encloses
 * both points plus a 50-unit margin on every side. The constructor passes the box's top-left to
 * the base class and converts both points to coordinates relative to that box. The grid takes the
 * box's size and uses the control as its data context, so the markup can read StartPoint and
 * EndPoint. Two private handlers forward animation progress: one raises EndPointReached, and the
 * other stops both particles before passing the storyboard's completion on.
 */
namespace Sytato.Utility.Windows.Controls {
   using System;
   using System.Windows;
   using System.Windows.Media.Animation;

   /// <summary>
   /// Interaction logic for ParticleVisualCue.xaml
   /// </summary>
   public partial class ParticleVisualCue : VisualCue {
      #region Delegates and Events

      /// <summary>
      /// Adding or removing a handler calls VerifyAccess, which throws if the caller is not on the
      /// control's dispatcher thread.
      /// </summary>
      public event EventHandler EndPointReached {
         add {
            VerifyAccess();
            m_endPointReached += value;
         }
         remove {
            VerifyAccess();
            m_endPointReached -= value;
         }
      }

      #endregion Delegates and Events

      #region Constructors (1)

      public ParticleVisualCue(Point ptStart, Point ptEnd) : base(GetAbsoluteLocation(ptStart, ptEnd)) {
         // For example, start (100,200) and end (300,150) give the rect (50,100) with size
         // 300x150, so the particle start becomes (50,100) and the end becomes (250,50).
         Rect rectBounding = GetContainingRect(ptStart, ptEnd);

         m_ptParticleStart = new Point(ptStart.X - rectBounding.X, ptStart.Y - rectBounding.Y);
         m_ptParticleEnd = new Point(ptEnd.X - rectBounding.X, ptEnd.Y - rectBounding.Y);

         InitializeComponent();

         // The grid's size and data context are set after InitializeComponent, because OurGrid
         // only exists once the markup has loaded.
         OurGrid.DataContext = this;
         OurGrid.Height = rectBounding.Height;
         OurGrid.Width = rectBounding.Width;
      }

      #endregion Constructors

      #region Properties (2)

      public Point StartPoint {
         get {
            return m_ptParticleStart;
         }
      }

      public Point EndPoint {
         get {
            return m_ptParticleEnd;
         }
      }

      #endregion Properties

      #region Methods (4)

      // Private Methods (4)

      private static Point GetAbsoluteLocation(Point ptStart, Point ptEnd) {
         return GetContainingRect(ptStart, ptEnd).TopLeft;
      }

      /// <summary>
      /// The rect starts at zero size on ptStart and grows to take in ptEnd. Inflating it then adds
      /// 50 on each side, so its width and height are always at least 100.
      /// </summary>
      private static Rect GetContainingRect(Point ptStart, Point ptEnd) {
         Rect startBounds = new Rect(ptStart, new Size(0.0, 0.0));

         // Automatically expands the rect to include the end point.
         startBounds.Union(ptEnd);
         startBounds.Inflate(50.0, 50.0);

         return startBounds;
      }

      private void OnEndPointReached(object sender, EventArgs e) {
         EventHandlerUtility.Raise(m_endPointReached, this);
      }

      private void OnStoryboardCompleted(object sender, EventArgs e) {
         // Both particles are stopped before the completion is passed on to StoryboardCompleted.
         ParticleOne.StopAnimation();
         ParticleTwo.StopAnimation();

         StoryboardCompleted(sender, e);
      }

      #endregion Methods

      #region Fields (3)

      // Private Fields (3)

      private readonly Point m_ptParticleStart;
      private readonly Point m_ptParticleEnd;

      private EventHandler m_endPointReached;

      #endregion Fields
   }
}
