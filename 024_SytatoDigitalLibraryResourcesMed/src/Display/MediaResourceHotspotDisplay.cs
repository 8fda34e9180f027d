/*
 * A clickable region of a media display that holds rich text content and hands every user action
 * back to the owning MediaResourceDisplay. Execute, the context menu, the tip, status and clear
 * each call ExecuteDisplayAction with the hotspot's RichTextContent and a matching
 * ResourceDisplayAction, so the display decides what each action does.
 */
using Sytato.DigitalLibrary;
using Sytato.RichText;
using Sytato.Utility;
using Sytato.Utility.Windows;

using System.Collections.ObjectModel;
using System.Windows;

namespace Sytato.DigitalLibrary.Resources.Media.Display
{
  [ObjectiveCVisibleAttribute]
  public sealed class MediaResourceHotspotDisplay : HotspotDisplayBase
  {
    public MediaResourceHotspotDisplay(Rect rect, ReadOnlyCollection<RichTextElement> listRichTextContent,
                                MediaResourceDisplay display)
        : base(rect, listRichTextContent)
    {
      m_display = display;
    }

    /// <summary>
    /// Each read builds a new Behavior around Execute, so callers get a fresh object on every
    /// access.
    /// </summary>
    public override IBehavior ExecuteBehavior
    {
      get
      {
        return new Behavior(Execute);
      }
    }

    /// <summary>
    /// Same pattern as ExecuteBehavior, wrapping ExecuteContextMenu instead.
    /// </summary>
    public override IBehavior ExecuteContextMenuBehavior
    {
      get
      {
        return new Behavior(ExecuteContextMenu);
      }
    }

    public override void Execute()
    {
      m_display.ExecuteDisplayAction(this.RichTextContent, ResourceDisplayAction.ExecuteAction);
    }

    public override void ExecuteContextMenu()
    {
      m_display.ExecuteDisplayAction(this.RichTextContent, ResourceDisplayAction.DisplayContextMenu);
    }

    public override void ShowHotspotTip()
    {
      m_display.ExecuteDisplayAction(this.RichTextContent, ResourceDisplayAction.ShowHotspotTip);
    }

    public override void ShowStatus()
    {
      m_display.ExecuteDisplayAction(this.RichTextContent, ResourceDisplayAction.ShowStatus);
    }

    public override void Clear()
    {
      m_display.ExecuteDisplayAction(this.RichTextContent, ResourceDisplayAction.ClearDisplay);
    }

    private readonly MediaResourceDisplay m_display;
  }
}
