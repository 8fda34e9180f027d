/*
 * Shows a side-by-side stereo image as a WPF control in one of several modes: the whole image, one
 * eye's view, a two-colour anaglyph, or a "wiggle" where the right view fades in and out over the
 * left. When Image becomes non-null, InitializeImageParts fills m_bitmapLeft and m_bitmapRight
 * from it. Any change to State, crop or offset properties, or relative dimensions, goes through
 * UpdateState, which rebuilds DisplayCanvas and then resizes the control with UpdateSize. Values
 * move between image pixels and the relative space of RelativePixelWidth/Height through
 * ConvertValue.
 */
using Sytato.Utility.ViewModels;
using Sytato.Utility.Windows.Animations;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;

namespace Sytato.Utility.Windows.Controls
{
	public sealed partial class Stereoscopic : UserControl
	{
		/// <summary>
		/// Left-eye bitmap, used by every mode except Normal; set by InitializeImageParts and
		/// replaced by Crop when both crop sizes are non-zero.
		/// </summary>
		private System.Windows.Media.Imaging.BitmapSource m_bitmapLeft;
		private System.Windows.Media.Imaging.BitmapSource m_bitmapRight;
		/// <summary>
		/// Wiggle Image elements, non-null only while the wiggle view is on the canvas; SetImage
		/// and UpdateWiggle reset them, so DisplacementPropertyChanged can tell whether
		/// repositioning alone is enough.
		/// </summary>
		private System.Windows.Controls.Image m_imageWiggleLeft;
		private System.Windows.Controls.Image m_imageWiggleRight;
		
		public Stereoscopic()
		{
			InitializeComponent();
		}

		public static readonly DependencyProperty ImageProperty
			= DependencyPropertyUtility.Register< BitmapSource, Stereoscopic >(
				"Image", null, x=>x.ImagePropertyChanged );
		public BitmapSource Image
		{
			get { return (BitmapSource)GetValue( ImageProperty ); }
			set { SetValue( ImageProperty, value ); }
		}

		public static readonly DependencyProperty StateProperty
			= DependencyPropertyUtility.Register< StereoscopicState, Stereoscopic >(
				"State", StereoscopicState.Normal, x=>(oldValue, newValue)=>x.UpdateState() );
		public StereoscopicState State
		{
			get { return (StereoscopicState)GetValue( StateProperty );	 }
			set { SetValue( StateProperty, value ); }
		}

		// The image aspect ratio is calculated as the Image.PixelWidth/Image.PixelHeight.  These relative dimensions
		// may be different if the image is half width or double width (stretching will occur).
		public static readonly DependencyProperty RelativePixelWidthProperty
			= DependencyPropertyUtility.Register< double, Stereoscopic >(
				"RelativePixelWidth", 0d, x=>(oldValue, newValue)=>x.UpdateState() );
		public double RelativePixelWidth
		{
			get { return (double)GetValue( RelativePixelWidthProperty ); }
			set { SetValue( RelativePixelWidthProperty, value ); }
		}
		
		// The image aspect ratio is calculated as the Image.PixelWidth/Image.PixelHeight.  These relative dimensions
		// may be different if the image is half width or double width (stretching will occur).
		public static readonly DependencyProperty RelativePixelHeightProperty
			= DependencyPropertyUtility.Register< double, Stereoscopic >(
				"RelativePixelHeight", 0d, x=>(oldValue, newValue)=>x.UpdateState() );
		public double RelativePixelHeight
		{
			get { return (double)GetValue( RelativePixelHeightProperty ); }
			set { SetValue( RelativePixelHeightProperty, value ); }
		}
		
		/// <summary>
		/// Horizontal offset, in relative units, between the two wiggle images; changes go through
		/// DisplacementPropertyChanged rather than straight to UpdateState.
		/// </summary>
		public static readonly DependencyProperty DisplacementProperty
			= DependencyPropertyUtility.Register< double, Stereoscopic >(
				"Displacement", 0d, x=>x.DisplacementPropertyChanged );
		public double Displacement
		{
			get { return (double)GetValue( DisplacementProperty ); }
			set { SetValue( DisplacementProperty, value ); }
		}

		/// <summary>
		/// Offsets and crop sizes are in relative units and are converted to pixels only inside
		/// Crop.
		/// </summary>
		public static readonly DependencyProperty LeftImageLeftProperty
			= DependencyPropertyUtility.Register< int, Stereoscopic >(
				"LeftImageLeft", 0, x=>(oldValue, newValue)=>x.UpdateState() );
		public int LeftImageLeft
		{
			get { return (int)GetValue( LeftImageLeftProperty ); }
			set { SetValue( LeftImageLeftProperty, value ); }
		}

		public static readonly DependencyProperty RightImageLeftProperty
			= DependencyPropertyUtility.Register< int, Stereoscopic >(
				"RightImageLeft", 0, x=>(oldValue, newValue)=>x.UpdateState() );
		public int RightImageLeft
		{
			get { return (int)GetValue( RightImageLeftProperty ); }
			set { SetValue( RightImageLeftProperty, value ); }
		}

		public static readonly DependencyProperty LeftImageTopProperty
			= DependencyPropertyUtility.Register< int, Stereoscopic >(
				"LeftImageTop", 0, x=>(oldValue, newValue)=>x.UpdateState() );
		public int LeftImageTop
		{
			get { return (int)GetValue( LeftImageTopProperty ); }
			set { SetValue( LeftImageTopProperty, value ); }
		}

		public static readonly DependencyProperty RightImageTopProperty
			= DependencyPropertyUtility.Register< int, Stereoscopic >(
				"RightImageTop", 0, x=>(oldValue, newValue)=>x.UpdateState() );
		public int RightImageTop
		{
			get { return (int)GetValue( RightImageTopProperty ); }
			set { SetValue( RightImageTopProperty, value ); }
		}

		public static readonly DependencyProperty CropWidthProperty
			= DependencyPropertyUtility.Register< int, Stereoscopic >(
				"CropWidth", 0, x=>(oldValue, newValue)=>x.UpdateState() );
		public int CropWidth
		{
			get { return (int)GetValue( CropWidthProperty ); }
			set { SetValue( CropWidthProperty, value ); }
		}

		public static readonly DependencyProperty CropHeightProperty
			= DependencyPropertyUtility.Register< int, Stereoscopic >(
				"CropHeight", 0, x=>(oldValue, newValue)=>x.UpdateState() );
		public int CropHeight
		{
			get { return (int)GetValue( CropHeightProperty ); }
			set { SetValue( CropHeightProperty, value ); }
		}

		/// <summary>
		/// Converts the relative crop rectangle to pixels and cuts both eye bitmaps from the full
		/// Image with one shared size, so the two views match. Example: PixelWidth 2000,
		/// RelativePixelWidth 1000, LeftImageLeft 100, CropWidth 400 gives a left edge of 200 px
		/// and a width of 800 px; the int casts drop fractional pixels.
		/// </summary>
		private void Crop()
		{
			int cropWidth = (int)ComputeAbsoluteX( CropWidth );
			int cropHeight = (int)ComputeAbsoluteY( CropHeight );
			m_bitmapLeft	= StereoscopicUtility.GetCroppedImage( Image, (int)ComputeAbsoluteX( LeftImageLeft ),	(int)ComputeAbsoluteY( LeftImageTop ),	cropWidth, cropHeight );
			m_bitmapRight	= StereoscopicUtility.GetCroppedImage( Image, (int)ComputeAbsoluteX( RightImageLeft ),	(int)ComputeAbsoluteY( RightImageTop ),	cropWidth, cropHeight );
		}

		private void ImagePropertyChanged( BitmapSource oldValue, BitmapSource newValue )
		{
			// A null image is ignored, leaving the previous bitmaps and canvas content in place.
			if ( newValue != null )
			{
				// The eye bitmaps must be refreshed before UpdateState because every non-Normal
				// mode reads them.
				InitializeImageParts();
				UpdateState();
			}
		}

		private void DisplacementPropertyChanged( double oldValue, double newValue )
		{
			if ( Image != null )
			{
				// Both wiggle elements exist only while the wiggle view is built; in that case
				// only their positions and the control width change, while anything else rebuilds
				// the whole view.
				if ( State == StereoscopicState.Wiggle 
					&& m_imageWiggleLeft != null && m_imageWiggleRight != null )
				{
					UpdateWiggleDisplacement();
					UpdateSize();
				}
				else
				{
					UpdateState();
				}
			}
		}

		/// <summary>
		/// Does nothing while Image is null, so properties set earlier take effect when
		/// ImagePropertyChanged runs for a non-null image.
		/// </summary>
		private void UpdateState()
		{
			if ( Image != null )
			{
				switch ( State )
				{
					case StereoscopicState.Normal:		ShowTypeNormal();		break;
					case StereoscopicState.Wiggle:		ShowTypeWiggle();		break;
					case StereoscopicState.RedBlue:		ShowTypeRedBlue();		break;
					case StereoscopicState.BlueRed:		ShowTypeBlueRed();		break;
					case StereoscopicState.Left:		ShowTypeLeft();			break;
					case StereoscopicState.Right:		ShowTypeRight();		break;
					// An undefined enum value throws rather than leaving the canvas stale.
					default:							throw new InvalidOperationException();
				}
				
				UpdateSize();
			}
		}

		/// <summary>
		/// Sizes the control in relative units from the full image in Normal mode or from the left
		/// bitmap otherwise. Wiggle adds the absolute displacement so the shifted image fits: a
		/// 1000 px left bitmap with both relative extents at 0 and Displacement -30 gives Width
		/// 1030.
		/// </summary>
		private void UpdateSize()
		{
			if ( State == StereoscopicState.Normal )
			{
				Width = ComputeRelativeX( Image.PixelWidth );
				Height = ComputeRelativeY( Image.PixelHeight );
			}
			else if ( State == StereoscopicState.Wiggle )
			{
				Width = ComputeRelativeX( m_bitmapLeft.PixelWidth ) + Math.Abs( Displacement );
				Height = ComputeRelativeY( m_bitmapLeft.PixelHeight );
			}
			else
			{
				Width = ComputeRelativeX( m_bitmapLeft.PixelWidth );
				Height = ComputeRelativeY( m_bitmapLeft.PixelHeight );
			}
		}
		
		private void ShowTypeNormal()
		{
			if ( Image != null )
			{
				SetImage( Image );
			}
		}

		private void ShowTypeWiggle()
		{
			// The crop is only applied when both crop dimensions are non-zero.
			if ( Image != null )
			{
				if ( CropWidth != 0 && CropHeight != 0 )
				{
					Crop();
				}
				UpdateWiggle();
			}
		}

		private void ShowTypeLeft()
		{
			if ( Image != null )
			{
				if ( CropWidth != 0 && CropHeight != 0 )
				{
					Crop();
				}
				SetImage( m_bitmapLeft );
			}
		}

		private void ShowTypeRight()
		{
			if ( Image != null )
			{
				if ( CropWidth != 0 && CropHeight != 0 )
				{
					Crop();
				}
				SetImage( m_bitmapRight );
			}
		}

		private void ShowTypeBlueRed()
		{
			if ( Image != null )
			{
				if ( CropWidth != 0 && CropHeight != 0 )
				{
					Crop();
				}
				// The two anaglyph modes differ only in the order of the two colours passed with
				// the left and right bitmaps.
				BitmapSource bitmapBlueRed = StereoscopicUtility.CreateAnaglyph( m_bitmapLeft, m_bitmapRight, Colors.Red, Colors.Cyan );
				SetImage( bitmapBlueRed );
			}
		}

		private void ShowTypeRedBlue()
		{
			if ( Image != null )
			{
				if ( CropWidth != 0 && CropHeight != 0 )
				{
					Crop();
				}
				BitmapSource bitmapRedBlue = StereoscopicUtility.CreateAnaglyph( m_bitmapLeft, m_bitmapRight, Colors.Cyan, Colors.Red );
				SetImage( bitmapRedBlue );
			}
		}

		/// <summary>
		/// Builds the wiggle view: both images at the narrower of the two widths, stacked on one
		/// inner canvas, with the right image on top. Its opacity runs linearly from 0 to 1 in 300
		/// ms and back, forever, so each full fade cycle takes 600 ms.
		/// </summary>
		private void UpdateWiggle()
		{
			double fLeftWidth = ComputeRelativeX( m_bitmapLeft.PixelWidth );
			double fRightWidth = ComputeRelativeX( m_bitmapRight.PixelWidth );
			double fHeight = ComputeRelativeY( m_bitmapRight.PixelHeight );

			double fWidth = Math.Min( fLeftWidth, fRightWidth );
			// Clearing the canvas drops the previous elements, including any image that was still
			// animating.
			DisplayCanvas.Children.Clear();
			m_imageWiggleLeft = null;
			m_imageWiggleRight = null;

			Canvas panelWiggle = new Canvas();
			DisplayCanvas.Children.Add( panelWiggle );

			System.Windows.Controls.Image imageLeft = new System.Windows.Controls.Image()
			{
				StretchDirection = StretchDirection.Both,
				Source = m_bitmapLeft,
				Width = fWidth,
				Height = fHeight
			};
			panelWiggle.Children.Add( imageLeft );

			System.Windows.Controls.Image imageRight = new System.Windows.Controls.Image()
			{
				StretchDirection = StretchDirection.Both,
				Source = m_bitmapRight,
				Width = fWidth,
				Height = fHeight
			};
			panelWiggle.Children.Add( imageRight );
			
			m_imageWiggleLeft = imageLeft;
			m_imageWiggleRight = imageRight;

			// Positions need the element fields set just above, so this must follow those
			// assignments.
			UpdateWiggleDisplacement();

			CustomDoubleAnimation animation = new CustomDoubleAnimation(
				PennerDoubleAnimation.Linear, 0.0d, 1.0d, new Duration( TimeSpan.FromMilliseconds( 300 ) ) );
			animation.AutoReverse = true;
			animation.RepeatBehavior = RepeatBehavior.Forever;
			imageRight.BeginAnimation( UIElement.OpacityProperty, animation );

			UpdateSize();
		}

		/// <summary>
		/// Requires both wiggle elements to be non-null. Keeps both Canvas.Left values non-negative
		/// by shifting whichever image would go left. Displacement 20: left at 20, right at 0.
		/// Displacement -20: fLeftPosition is 20, so left is at 0 and right at 20.
		/// </summary>
		private void UpdateWiggleDisplacement()
		{
			double fLeftPosition = - Math.Min( Displacement, 0 );
			m_imageWiggleLeft.SetValue( Canvas.LeftProperty, Displacement + fLeftPosition );
			m_imageWiggleRight.SetValue( Canvas.LeftProperty, fLeftPosition );
		}

		private void InitializeImageParts()
		{
			m_bitmapLeft = StereoscopicUtility.GetLeftHalfImage( Image );
			m_bitmapRight = StereoscopicUtility.GetRightHalfImage( Image );
		}

		/// <summary>
		/// Replaces the whole canvas with one image sized in relative units, and clears the wiggle
		/// references so later displacement changes rebuild through UpdateState.
		/// </summary>
		private void SetImage( BitmapSource bitmap )
		{
			DisplayCanvas.Children.Clear();
			m_imageWiggleLeft = null;
			m_imageWiggleRight = null;

			DisplayCanvas.Children.Add( new System.Windows.Controls.Image()
			{
				StretchDirection = StretchDirection.Both,
				Source = bitmap,
				Width = ComputeRelativeX( bitmap.PixelWidth ),
				Height = ComputeRelativeY( bitmap.PixelHeight )
			} );                       
		}

		/// <summary>
		/// Pixel-to-relative conversions; all four helpers read Image, so they require it to be
		/// non-null.
		/// </summary>
		private double ComputeRelativeX( double fAbsoluteX )
		{
			return ConvertValue( fAbsoluteX, Image.PixelWidth, RelativePixelWidth );
		}

		private double ComputeRelativeY( double fAbsoluteY )
		{
			return ConvertValue( fAbsoluteY, Image.PixelHeight, RelativePixelHeight );
		}

		private double ComputeAbsoluteX( double fRelativeX )
		{
			return ConvertValue( fRelativeX, RelativePixelWidth, Image.PixelWidth );
		}

		private double ComputeAbsoluteY( double fRelativeY )
		{
			return ConvertValue( fRelativeY, RelativePixelHeight, Image.PixelHeight );
		}

		/// <summary>
		/// Rescales a value proportionally between two extents, e.g. 300 of 1500 into 500 gives
		/// 100. If either extent is zero the value is returned unchanged, so the default relative
		/// sizes of 0 make relative units equal pixels.
		/// </summary>
		private static double ConvertValue( double fValue, double fSourceExtent, double fTargetExtent )
		{
			if ( fSourceExtent != 0 && fTargetExtent != 0 )
			{
				return fValue / fSourceExtent * fTargetExtent;
			}
			else
			{
				return fValue;
			}
		}
	}
}
