/*
 * Lays out child elements left to right in rows that wrap at the available width, and on render
 * tier 1 or higher glides each child from its current spot toward its laid-out slot instead of
 * jumping there. Measure and arrange walk the children with the same wrapping rule, and arrange
 * hands each finished row to ArrangeRow, which stores the slot on the child as its target. A
 * per-frame rendering handler moves each child's stored location toward that target with a damped
 * spring. Because the location property affects parent arrange, each change triggers another
 * arrange that draws the child at the new point. The handler unhooks itself once no child needs
 * further frames.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Sytato.Utility.Windows.Controls
{
  /// <summary>
  /// AnimatedWrapPanel displays its children in a horizontal wrapping layout,
  /// animating them toward their arranged positions when hardware rendering allows.
  /// </summary>
  public class AnimatedWrapPanel : Panel
  {
    public AnimatedWrapPanel()
    {
      // RenderCapability.Tier keeps the tier in its high word, so shifting by 16 yields the tier
      // number; animation is decided once here and never rechecked.
      int renderTier = RenderCapability.Tier >> 16;

      m_bAnimatePanel = renderTier >= 1;

      m_random = new Random();
    }

    /// <summary>
    /// Children are measured with no limit so DesiredSize is their natural size, then rows wrap
    /// against the available width. Example: width 100 with children 40, 50, 30 gives rows of 90
    /// and 30, so the result is 90 wide and both row heights tall. With infinite width nothing
    /// wraps.
    /// </summary>
    protected override Size MeasureOverride(Size sizeAvailable)
    {
      Size sizeRow = new Size();
      Size sizePanel = new Size();
      Size sizeChildConstraint = new Size(Double.PositiveInfinity, Double.PositiveInfinity);

      foreach (UIElement element in InternalChildren)
      {
        if (element != null)
        {
          element.Measure(sizeChildConstraint);
          Size sizeChild = element.DesiredSize;

          Size sizeTest = new Size(sizeChild.Width, element.DesiredSize.Height);

          // If this child doesn't fit on the current row, wrap
          if (GreaterThan(sizeRow.Width + sizeTest.Width, sizeAvailable.Width))
          {
            // Update the panel's estimate of desired size accordingly
            sizePanel.Width = Math.Max(sizeRow.Width, sizePanel.Width);
            // Closes the current row; when the very first child overflows, this row is empty and
            // adds zero height.
            sizePanel.Height += sizeRow.Height;

            {
              sizeRow = sizeTest;

              // If this child was too big for an entire row by itself, give it its own row.
              if (GreaterThan(sizeTest.Width, sizeAvailable.Width))
              {
                sizePanel.Width = Math.Max(sizeTest.Width, sizePanel.Width);
                sizePanel.Height += sizeTest.Height;
                // The oversized child has been counted alone, so the next child starts a fresh
                // empty row.
                sizeRow = new Size();
              }
            }
          }

          else // otherwise just continue this row
          {
            sizeRow.Width += sizeTest.Width;
            sizeRow.Height = Math.Max(sizeTest.Height, sizeRow.Height);
          }
        }
      }

      // The last row is still accumlating
      sizePanel.Width = Math.Max(sizeRow.Width, sizePanel.Width);
      // Adds the row still open after the loop.
      sizePanel.Height += sizeRow.Height;

      return sizePanel;
    }

    /// <summary>
    /// Repeats the measure pass's wrapping decisions so rows match, flushing each completed row to
    /// ArrangeRow with the running top offset; nStartSequence marks the first child of the open
    /// row.
    /// </summary>
    protected override Size ArrangeOverride(Size sizeAvailable)
    {
      int nStartSequence = 0;
      double fTotalHeight = 0;
      Size sizeRow = new Size();

      UIElementCollection children = InternalChildren;
      int nChildNum = 0;
      int nChildCount = children.Count;
      for (; nChildNum < nChildCount; ++nChildNum)
      {
        UIElement element = children[nChildNum];
        if (element != null)
        {
          Size sizeRequested = element.DesiredSize;
          Size sizeTest = new Size(sizeRequested.Width, element.DesiredSize.Height);

          // If this child doesn't fit on the current row, wrap
          if (GreaterThan(sizeRow.Width + sizeTest.Width, sizeAvailable.Width))
          {
            ArrangeRow(fTotalHeight, sizeRow.Height, nStartSequence, nChildNum); // arrange the row
            fTotalHeight += sizeRow.Height;
            sizeRow = sizeTest;

            // If this child was too big for the entire row, put it on its own row
            if (GreaterThan(sizeTest.Width, sizeAvailable.Width))
            {
              ArrangeRow(fTotalHeight, sizeTest.Height, nChildNum, nChildNum + 1); // arrange the row

              fTotalHeight += sizeTest.Height;
              sizeRow = new Size();
            }

            // After an oversized child has taken its own row, the open row begins with the next
            // child; otherwise it begins with the child that wrapped.
            nStartSequence = GreaterThan(sizeTest.Width, sizeAvailable.Width) ? nChildNum + 1 : nChildNum;
          }

          else // otherwise just continue this row
          {
            sizeRow.Width += sizeTest.Width;
            sizeRow.Height = Math.Max(sizeTest.Height, sizeRow.Height);
          }
        }
      }

      // The last row is still accumlating
      if (nStartSequence < children.Count)
      {
        // Skipped when the last child was oversized and already arranged, since the open row is
        // then empty.
        ArrangeRow(fTotalHeight, sizeRow.Height, nStartSequence, children.Count); // arrange the last (possibly only) row
      }

      return sizeAvailable;
    }

    /// <summary>
    /// Places children from nStartChild up to but not including nPastEndChild left to right from x
    /// = 0 at top fTotalHeight, each as tall as the row. With animation the slot becomes the
    /// child's target and the child is drawn at its current animated location.
    /// </summary>
    private void ArrangeRow(double fTotalHeight, double fRowHeight, int nStartChild, int nPastEndChild)
    {
      double fWidthSoFar = 0;

      UIElementCollection children = InternalChildren;
      for (int nChild = nStartChild; nChild < nPastEndChild; ++nChild)
      {
        UIElement element = children[nChild];
        if (element != null)
        {
          double fChildWidth = element.DesiredSize.Width;

          Point pointChild = new Point(fWidthSoFar, fTotalHeight);
          Size sizeChildArrange = new Size(fChildWidth, fRowHeight);

          fWidthSoFar += fChildWidth;

          if (m_bAnimatePanel)
          {
            Point pointExistingTarget = (Point)element.GetValue(ChildTargetProperty);

            if (pointExistingTarget != pointChild)
            {
              element.SetValue(ChildTargetProperty, pointChild);

              // Restarts the two-second window after which UpdateElement stops animating.
              m_nLastArrangeTickCount = Environment.TickCount;
            }

            // A child with no local location yet appears directly in its slot instead of moving in
            // from the origin.
            if (element.ReadLocalValue(ChildLocationProperty) == DependencyProperty.UnsetValue)
            {
              element.SetValue(ChildLocationProperty, pointChild);
              element.Arrange(new Rect(pointChild, sizeChildArrange));
            }
            else
            {
              Point point = (Point)element.GetValue(ChildLocationProperty);

              element.Arrange(new Rect(point, sizeChildArrange));
            }

            // The flag keeps the rendering handler from being subscribed more than once.
            if (!m_bAnimating)
            {
              CompositionTarget.Rendering += new EventHandler(CompositionTarget_Rendering);

              m_bAnimating = true;
            }

            if (element is FrameworkElement && (element.IsKeyboardFocused || element.IsKeyboardFocusWithin))
            {
              ((element as FrameworkElement)).BringIntoView();
            }
          }

          else
          {
            element.Arrange(new Rect(pointChild, sizeChildArrange));
          }
        }
      }
    }

    /// <summary>
    /// Treats values within a tiny relative tolerance as equal, so rounding noise doesn't force a
    /// wrap.
    /// </summary>
    private static bool GreaterThan(double value1, double value2)
    {
      return value1 > value2 && !AreClose(value1, value2);
    }
    // Test for relative equality of two coordinates
    private static bool AreClose(double f1, double f2)
    {
      if (f1 == f2)
        return true;

      // Example: if f1 is 100 and f2 exceeds it by 1e-14, delta is about 210 × 2.2e-16 ≈ 4.7e-14,
      // larger than the difference, so they count as close.
      double delta = (Math.Abs(f1) + Math.Abs(f2) + 10.0) * 2.2204460492503131E-16;

      double difference = Math.Abs(f1 - f2);

      return difference < delta;
    }

    /// <summary>
    /// Runs once per rendered frame while subscribed, turning the millisecond tick difference since
    /// the previous frame into seconds and stepping every child.
    /// </summary>
    void CompositionTarget_Rendering(object sender, EventArgs e)
    {
      int nTickCount = Environment.TickCount;

      // On the first frame ever there is no previous tick, so that step is zero seconds.
      int nLastTickCount = m_nLastTickCount ?? nTickCount;
      m_nLastTickCount = nTickCount;

      int nTimeDelta = nTickCount - nLastTickCount;

      double fSeconds = nTimeDelta / (double) c_nTicksPerSecond;

      bool bMoreWork = false;

      foreach (UIElement element in InternalChildren)
      {
        if (UpdateElement(element, fSeconds))
          bMoreWork = true;
      }

      if (!bMoreWork)
      {

        // Clearing the flag lets ArrangeRow resubscribe when a target next changes.
        CompositionTarget.Rendering -= CompositionTarget_Rendering;

        m_bAnimating = false;
      }
    }

    /// <summary>
    /// Advances one child's animated location toward its target and returns whether it still needs
    /// frames.
    /// </summary>
    private bool UpdateElement(UIElement element, double fSeconds)
    {
      Point pt1 = (Point)element.GetValue(ChildLocationProperty);
      Point pt2 = (Point)element.GetValue(ChildTargetProperty);
      Vector vel1 = (Vector) element.GetValue(VelocityProperty);


      // Jitter lies in [-0.1, 0.1) and scales both dampening and attraction, so children don't
      // move in lockstep.
      double fRandonJitter = (m_random.NextDouble() - 0.5) * (100000.0 / 500000.0);

      Vector toTarget = pt2 - pt1;

      bool bNearTarget = toTarget.Length <= c_fMinimumDistance;

      int nTickCount = Environment.TickCount;
      int nelapsed = nTickCount - m_nLastArrangeTickCount;

      // once at rest, or after a couple of seconds, stop animating as our target may move further away as we update
      if ((bNearTarget && vel1.Length <= c_fMinimumVelocity) || nelapsed > 500 * 4)
      {
        // A child stopping with leftover velocity snaps to its target and asks for one more frame;
        // on that frame it is at rest and returns false.
        if (vel1.Length > 0)
        {
          element.SetValue(ChildLocationProperty, pt2);
          element.SetValue(VelocityProperty, new Vector());

          return true;
        }

        return false;
      }

      // Keeps 72% to 88% of the previous velocity depending on jitter; the remaining distance is
      // then added as acceleration.
      vel1.X *= c_fDampening + c_fDampening * fRandonJitter;
      vel1.Y *= c_fDampening + c_fDampening * fRandonJitter;

      vel1 = vel1 + toTarget;

      // Example with no jitter, location (0,0), target (100,0), zero velocity and a 16 ms frame:
      // velocity becomes (100,0) and the step is 100 × 0.016 × 2 = 3.2, moving the child to
      // (3.2,0).
      Vector vecMove = vel1 * fSeconds * (c_fAttraction + c_fAttraction * fRandonJitter);

      // Caps one frame's step at 100 units, keeping its direction.
      if (vecMove.Length > c_fMaximumVelocity)
      {
        vecMove = vecMove * (c_fMaximumVelocity / vecMove.Length);
      }

      Point ptNewLocation = pt1 + vecMove;

      // Setting this invalidates the panel's arrange, and the next ArrangeRow draws the child
      // here.
      element.SetValue(ChildLocationProperty, ptNewLocation);
      element.SetValue(VelocityProperty, vel1);

      return true;
    }

    /// <summary>
    /// Current animated position of a child; AffectsParentArrange is what drives the per-frame
    /// re-layout.
    /// </summary>
    static readonly DependencyProperty ChildLocationProperty = DependencyProperty.RegisterAttached("ChildLocation", typeof(Point), typeof(AnimatedWrapPanel), new FrameworkPropertyMetadata(new Point(), FrameworkPropertyMetadataOptions.AffectsParentArrange));

    /// <summary>
    /// Slot computed by the last arrange, which the child is animated toward.
    /// </summary>
    static readonly DependencyProperty ChildTargetProperty = DependencyProperty.RegisterAttached("ChildTarget", typeof(Point), typeof(AnimatedWrapPanel));

    /// <summary>
    /// Velocity carried between frames; unset reads as a zero vector.
    /// </summary>
    static readonly DependencyProperty VelocityProperty = DependencyProperty.RegisterAttached("Velocity", typeof(Vector), typeof(AnimatedWrapPanel));

    const double c_fDampening = 0.8;

    const double c_fAttraction = 2.0;
    /// <summary>
    /// Within this distance and at or below c_fMinimumVelocity a child counts as settled.
    /// </summary>
    const double c_fMinimumDistance = 1.0;
    const double c_fMinimumVelocity = 1.0;
    const double c_fMaximumVelocity = 100.0;

    /// <summary>
    /// Environment.TickCount counts milliseconds.
    /// </summary>
    const int c_nTicksPerSecond = 1000;

    bool m_bAnimatePanel;
    int? m_nLastTickCount; // when did we last jump the simulation forward
    /// <summary>
    /// Tick count of the last target change in ArrangeRow.
    /// </summary>
    int m_nLastArrangeTickCount;

    /// <summary>
    /// True while the rendering handler is subscribed.
    /// </summary>
    bool m_bAnimating;

    Random m_random;

  }
}
