/*
 * Items presenter that ignores horizontal and vertical offset changes while its owning paging
 * control is paging or fetching the next page, and otherwise passes them to the base presenter.
 */
using System.Windows;

namespace Sytato.Utility.Windows.Controls
{
  public class PagingVirtualItemsPresenter : VirtualItemsPresenter
  {
    protected override void SetVerticalOffsetCore(double fOffset)
    {
      if (!OwnerControl.IsPaging && !OwnerControl.IsGettingNextPage)
      {
        base.SetVerticalOffsetCore(fOffset);
      }
    }

    protected override void SetHorizontalOffsetCore(double fOffset)
    {
      if (!OwnerControl.IsPaging && !OwnerControl.IsGettingNextPage)
      {
        base.SetHorizontalOffsetCore(fOffset);
      }
    }

    private PagingVirtualItemsControl m_control;
    /// <summary>
    /// The templated parent is looked up lazily and cached; UpdateItemsPresenter is called only on
    /// the access that first finds it.
    /// </summary>
    private PagingVirtualItemsControl OwnerControl
    {
      get
      {
        if (m_control == null)
        {
          m_control = TemplatedParent as PagingVirtualItemsControl;
          if (m_control != null)
          {
            m_control.UpdateItemsPresenter(this);
          }
        }

        return m_control;
      }
    }
  }
}
