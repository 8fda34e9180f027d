/*
 * Base user control that stores a framework element given at construction and exposes it read-only
 * through ContentElement; the reference never changes afterward.
 */
using System.Windows;
using System.Windows.Controls;

namespace Sytato.Utility.Windows.Controls {
  public class ContentCopyControlBase : UserControl {
    private readonly FrameworkElement m_elemContent;

    public ContentCopyControlBase(FrameworkElement elemContent) {
      m_elemContent = elemContent;
    }

    public FrameworkElement ContentElement {
      get { return m_elemContent; }
    }
  }
}
