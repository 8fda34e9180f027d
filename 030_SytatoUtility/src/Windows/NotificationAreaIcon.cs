using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Sytato.Utility.Windows
{
	/// <summary>
	/// An icon in the notification area (system tray) with a context menu whose items decide, each time the menu
	/// opens, whether they are shown and whether they are the default item. Built on WinForms' NotifyIcon, so a
	/// program without WPF (the Indexer) can use it.
	/// </summary>
	public sealed class NotificationAreaIcon : IDisposable
	{
		public NotificationAreaIcon()
		{
			m_menu = new ContextMenuStrip();
			m_menu.Opening += (sender, e) => UpdateContextMenu();
			m_icon = new NotifyIcon { ContextMenuStrip = m_menu };
			m_icon.MouseClick += (sender, e) =>
			{
				if (e.Button == MouseButtons.Left && SingleClick != null)
					SingleClick(this, new NotificationAreaIconSingleClickEventArgs());
			};
			m_icon.MouseDoubleClick += (sender, e) =>
			{
				if (DoubleClick != null)
					DoubleClick(this, EventArgs.Empty);
			};
			m_icon.BalloonTipClicked += (sender, e) => RaiseBalloonTip(true);
			m_icon.BalloonTipClosed += (sender, e) => RaiseBalloonTip(false);
		}

		/// <summary>
		/// Raised when the icon is double-clicked.
		/// </summary>
		public event EventHandler DoubleClick;

		/// <summary>
		/// Raised when the icon is clicked once with the left button.
		/// </summary>
		public event EventHandler<NotificationAreaIconSingleClickEventArgs> SingleClick;

		/// <summary>
		/// The icon shown. The caller keeps it alive while it is shown: the notification area uses its handle.
		/// </summary>
		public Icon Icon
		{
			get { return m_icon.Icon; }
			set { m_icon.Icon = value; }
		}

		/// <summary>
		/// The text shown when the mouse rests on the icon, cut to the 63 characters the notification area holds.
		/// </summary>
		public string ToolTipText
		{
			get { return m_icon.Text; }
			set { m_icon.Text = value == null ? "" : value.Length > 63 ? value.Substring(0, 63) : value; }
		}

		/// <summary>
		/// Adds a context-menu item: click runs when it is chosen, update runs each time the menu opens and says
		/// whether the item is hidden and whether it is the default (bold) item.
		/// </summary>
		public void AddContextMenuItem(string caption, EventHandler click, EventHandler<NotificationAreaIconContextMenuUpdateEventArgs> update)
		{
			var item = new ToolStripMenuItem(caption);
			if (click != null)
				item.Click += click;
			m_menu.Items.Add(item);
			m_updates.Add(item, update);
		}

		/// <summary>
		/// Puts the icon in the notification area.
		/// </summary>
		public void Show()
		{
			m_icon.Visible = true;
		}

		/// <summary>
		/// Opens the context menu at the mouse position.
		/// </summary>
		public void ShowContextMenu()
		{
			m_menu.Show(Cursor.Position);
		}

		/// <summary>
		/// Shows a balloon tip for the time given; click (if any) runs when the user clicks the balloon.
		/// </summary>
		public void ShowBalloonTip(ToolTipIcon icon, string title, string text, TimeSpan timeout)
		{
			ShowBalloonTip(icon, title, text, timeout, null);
		}

		public void ShowBalloonTip(ToolTipIcon icon, string title, string text, TimeSpan timeout, EventHandler click)
		{
			m_balloonClick = click;
			m_icon.ShowBalloonTip((int) timeout.TotalMilliseconds, title, text, icon);
		}

		public void Dispose()
		{
			m_icon.Visible = false;
			m_icon.Dispose();
			m_menu.Dispose();
		}

		/// <summary>
		/// The menu, as it stands after its last update.
		/// </summary>
		internal ContextMenuStrip ContextMenu
		{
			get { return m_menu; }
		}

		private void UpdateContextMenu()
		{
			foreach (var pair in m_updates)
			{
				var e = new NotificationAreaIconContextMenuUpdateEventArgs();
				if (pair.Value != null)
					pair.Value(this, e);
				pair.Key.Available = !e.IsHidden;
				pair.Key.Font = new Font(m_menu.Font, e.IsDefault ? FontStyle.Bold : FontStyle.Regular);
			}
		}

		private void RaiseBalloonTip(bool clicked)
		{
			EventHandler click = m_balloonClick;
			m_balloonClick = null;
			if (clicked && click != null)
				click(this, EventArgs.Empty);
		}

		readonly NotifyIcon m_icon;
		readonly ContextMenuStrip m_menu;
		readonly Dictionary<ToolStripMenuItem, EventHandler<NotificationAreaIconContextMenuUpdateEventArgs>> m_updates = new Dictionary<ToolStripMenuItem, EventHandler<NotificationAreaIconContextMenuUpdateEventArgs>>();
		EventHandler m_balloonClick;
	}

	/// <summary>
	/// Lets a context-menu item of a NotificationAreaIcon say, as the menu opens, whether it is hidden and whether it
	/// is the default item.
	/// </summary>
	public sealed class NotificationAreaIconContextMenuUpdateEventArgs : EventArgs
	{
		public bool IsHidden { get; set; }
		public bool IsDefault { get; set; }
	}

	/// <summary>
	/// The arguments of NotificationAreaIcon.SingleClick.
	/// </summary>
	public sealed class NotificationAreaIconSingleClickEventArgs : EventArgs
	{
	}
}
