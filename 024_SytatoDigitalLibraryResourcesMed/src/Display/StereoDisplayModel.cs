/*
 * Extends the image display model for stereo image pairs, taking width, height and the shown
 * bitmap from the owning display's current StereoscopicState. GetDisplayImage crops the source to
 * one half or merges both halves into a red and cyan anaglyph, while the natural size comes either
 * from the full metadata image or from the stereo info. Because the state lives on the display,
 * the model listens to the display's PropertyChanged and raises its own size and state
 * notifications when that state changes.
 */
using Sytato.DigitalLibrary;
using Sytato.Utility;
using Sytato.Utility.Threading;
using Sytato.Utility.Windows;
using Sytato.Utility.Windows.Controls;
using Sytato.Utility.ViewModels;

using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Sytato.DigitalLibrary.Resources.Media.Display
{
  [ObjectiveCVisible]
  internal sealed class StereoDisplayModel : ImageDisplayModel
  {
    public static readonly string StereoscopicStateProperty = ExpressionUtility.GetPropertyName<StereoDisplayModel, StereoscopicState>(x => x.StereoscopicState);
    public StereoDisplayModel(MediaResourceDisplay display,
                              ResourceDisplayArticle article,
                              Int32 nIndex,
                              MediaMetadata metadata,
                              MediaMetadataStereoInfo info)
      : base(display, article, nIndex, metadata)
    {
      m_info = info;
      display.PropertyChanged += Display_PropertyChanged;
    }

    #region Model Properties

    public MediaMetadataStereoInfo Info
    {
      get
      {
        this.VerifyAccess();
        return m_info;
      }
    }

    #endregion

    #region Properties

    public StereoscopicState StereoscopicState
    {
      get
      {
        this.VerifyAccess();
        return this.ResourceDisplay.StereoscopicState;
      }
    }

    #endregion

    #region MediaItemDisplayModel Overrides

    public override int AdjustedWidth
    {
      get
      {
        // Side-by-side states keep the full metadata width; the other listed states show a single
        // image, so they use half of it, with integer division turning a width of 2001 into 1000.
        // Any other state throws.
        switch (this.StereoscopicState)
        {
          case StereoscopicState.LeftRight:
          case StereoscopicState.TopToLeftBottomToRight:
            return MetadataWidth;
          case StereoscopicState.RedCyan:
          case StereoscopicState.CyanRed:
          case StereoscopicState.Left:
          case StereoscopicState.Right:
            return MetadataWidth / 2;
          default:
            throw new ArgumentOutOfRangeException();
        }
      }
    }

    #endregion

    #region MediaItemDisplayModel Overrides

    public override BitmapSource GetDisplayImage(Size displaySize)
    {
      var img = this.Image;
      if (img == null)
        return null;

      // A null image returns null before the state is read. The two anaglyph cases pass the same
      // halves with the colours swapped; LeftRight, TopToLeftBottomToRight and any other state
      // return the full image as it is.
      switch (this.StereoscopicState)
      {
        case StereoscopicState.RedCyan:
          img = StereoscopicUtility.CreateAnaglyph(StereoscopicUtility.GetLeftHalfImage(img), StereoscopicUtility.GetRightHalfImage(img), Colors.Cyan, Colors.Red);
          break;
        case StereoscopicState.CyanRed:
          img = StereoscopicUtility.CreateAnaglyph(StereoscopicUtility.GetLeftHalfImage(img), StereoscopicUtility.GetRightHalfImage(img), Colors.Red, Colors.Cyan);
          break;
        case StereoscopicState.Left:
          img = StereoscopicUtility.GetLeftHalfImage(img);
          break;
        case StereoscopicState.Right:
          img = StereoscopicUtility.GetRightHalfImage(img);
          break;
        default:
          break;
      }

      return img;
    }

    protected override Double GetNaturalHeightCore()
    {
      // Only LeftRight uses the metadata height; every other state uses the stereo info height.
      return ResourceDisplay.StereoscopicState == StereoscopicState.LeftRight
                ? MetadataHeight : m_info.Height;
    }

    protected override Double GetNaturalWidthCore()
    {
      // In TopToLeftBottomToRight the width grows by the absolute displacement, so a 900 wide
      // image with a displacement of -40 needs 940.
      if (this.ResourceDisplay.StereoscopicState == StereoscopicState.LeftRight)
        return MetadataWidth;
      else if (this.ResourceDisplay.StereoscopicState == StereoscopicState.TopToLeftBottomToRight)
        return m_info.Width + Math.Abs(m_info.Displacement);
      else
        return m_info.Width;
    }

    #endregion

    private void Display_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      if (e.HasChanged(MediaResourceDisplay.StereoscopicStateProperty))
      {
        // Sizes depend on the state, so a single change raises natural width, display width,
        // display height and the state itself.
        this.RaisePropertyChanged(NaturalWidthProperty, DisplayWidthProperty, DisplayHeightProperty, StereoscopicStateProperty);
      }
    }

    private readonly MediaMetadataStereoInfo m_info;
  }
}
