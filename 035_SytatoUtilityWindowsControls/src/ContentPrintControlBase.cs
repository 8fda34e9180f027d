/*
 * Base user control for printing a piece of content. The constructor stores the printable area
 * size, an optional borderless setting, the content element and the content size, and read-only
 * properties return them unchanged. Only the page orientation is a dependency property, so it
 * alone can be set after construction, bound or styled, and it defaults to null.
 */
using System.Printing;
using System.Windows;
using System.Windows.Controls;

namespace Sytato.Utility.Windows.Controls {
  public class ContentPrintControlBase : UserControl {
    /// <summary>
    /// Registered through the project's helper with a null default, so no orientation is set until
    /// a caller assigns one.
    /// </summary>
    public static readonly DependencyProperty PrintPageOrientationProperty =
      DependencyPropertyUtility.Register<PageOrientation?, ContentPrintControlBase>("PrintPageOrientation",
        default(PageOrientation?));
    private readonly double m_fMediaHeight;
    private readonly double m_fMediaWidth;
    private readonly double m_fPrintableAreaAreaWidth;
    private readonly double m_fPrintableHeight;

    private readonly PageBorderless? m_borderless;
    private readonly UIElement m_elemContent;

    /// <summary>
    /// Nothing is checked or copied here: a null element and any sizes, including zero or negative
    /// ones, are stored as given.
    /// </summary>
    public ContentPrintControlBase(double fPrintableAreaWidth, double fPrintableAreaHeight, PageBorderless? borderless,
      UIElement elemContent, double fContentWidth, double fContentHeight) {
      m_fPrintableHeight = fPrintableAreaHeight;
      m_fPrintableAreaAreaWidth = fPrintableAreaWidth;
      m_borderless = borderless;
      m_elemContent = elemContent;
      m_fMediaWidth = fContentWidth;
      m_fMediaHeight = fContentHeight;
    }

    public double PrintableAreaWidth {
      get { return m_fPrintableAreaAreaWidth; }
    }

    public double PrintableAreaHeight {
      get { return m_fPrintableHeight; }
    }

    public PageBorderless? PageBorderless {
      get { return m_borderless; }
    }

    public UIElement ContentElement {
      get { return m_elemContent; }
    }

    public double ContentWidth {
      get { return m_fMediaWidth; }
    }

    public double ContentHeight {
      get { return m_fMediaHeight; }
    }

    public PageOrientation? PrintPageOrientation {
      get { return (PageOrientation?)GetValue(PrintPageOrientationProperty); }
      set { SetValue(PrintPageOrientationProperty, value); }
    }
  }
}
