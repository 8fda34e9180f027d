/*
 * Shows a notification-area icon with three context menu items and checks that each item's update
 * callback runs again whenever the menu opens. Hidden items stay in the menu but are not
 * Available. A default item is drawn bold, and a click runs the item's handler.
 */
using System.Linq;
using System.Windows.Forms;
using Sytato.Utility.Windows;
using Xunit;

namespace Sytato.Utility.Tests
{
	public class NotificationAreaIconTests
	{
		[Fact]
		public void ContextMenuShowsTheItemsTheirUpdatesAllow()
		{
			bool paused = false;
			int pauses = 0;
			using (var icon = new NotificationAreaIcon { ToolTipText = "Indexer" })
			{
				icon.AddContextMenuItem("Pause", (s, e) => pauses++, (s, e) => e.IsHidden = paused);
				icon.AddContextMenuItem("Resume", null, (s, e) => e.IsHidden = !paused);
				icon.AddContextMenuItem("Install update", null, (s, e) => e.IsDefault = true);
				icon.Show();

				icon.ShowContextMenu();
				Assert.Equal(new[] { "Pause", "Install update" }, icon.ContextMenu.Items.Cast<ToolStripItem>().Where(item => item.Available).Select(item => item.Text));
				Assert.True(icon.ContextMenu.Items[2].Font.Bold);
				Assert.False(icon.ContextMenu.Items[0].Font.Bold);
				// Clicking Pause runs its handler once; the count is checked after the icon is
				// disposed.
				icon.ContextMenu.Items[0].PerformClick();
				icon.ContextMenu.Close();

				// The items are asked again each time the menu opens.
				paused = true;
				icon.ShowContextMenu();
				Assert.Equal(new[] { "Resume", "Install update" }, icon.ContextMenu.Items.Cast<ToolStripItem>().Where(item => item.Available).Select(item => item.Text));
				icon.ContextMenu.Close();
			}
			Assert.Equal(1, pauses);
		}
	}
}
