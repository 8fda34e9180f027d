using System.Collections.ObjectModel;
using System.Windows;
using Sytato.RichText;
using Sytato.Utility.Windows;

namespace Sytato.DigitalLibrary.Resources.Media
{
	/// <summary>
	/// A clickable area over a media item, with the rich-text content it acts on. Its two behaviors are also held as
	/// dependency properties so <see cref="HotspotUtility"/> can bind commands to them.
	/// </summary>
	public abstract class HotspotDisplayBase : DependencyObject
	{
		protected HotspotDisplayBase(Rect rect, ReadOnlyCollection<RichTextElement> listRichTextContent)
		{
			m_rect = rect;
			m_listRichTextContent = listRichTextContent;
			SetValue(ExecuteBehaviorProperty, ExecuteBehavior);
			SetValue(ExecuteContextMenuBehaviorProperty, ExecuteContextMenuBehavior);
		}

		public Rect Rect
		{
			get { return m_rect; }
		}

		public ReadOnlyCollection<RichTextElement> RichTextContent
		{
			get { return m_listRichTextContent; }
		}

		public abstract IBehavior ExecuteBehavior { get; }

		public abstract IBehavior ExecuteContextMenuBehavior { get; }

		public abstract void Execute();

		public abstract void ExecuteContextMenu();

		public abstract void ShowHotspotTip();

		public abstract void ShowStatus();

		public abstract void Clear();

		public static readonly DependencyProperty ExecuteBehaviorProperty = DependencyProperty.Register("ExecuteBehavior", typeof(IBehavior), typeof(HotspotDisplayBase));

		public static readonly DependencyProperty ExecuteContextMenuBehaviorProperty = DependencyProperty.Register("ExecuteContextMenuBehavior", typeof(IBehavior), typeof(HotspotDisplayBase));

		readonly Rect m_rect;
		readonly ReadOnlyCollection<RichTextElement> m_listRichTextContent;
	}
}
