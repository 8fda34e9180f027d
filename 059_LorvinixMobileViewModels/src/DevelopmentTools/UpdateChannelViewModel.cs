/*
 * A development-tool choice among three fixed update channel names, backed by the update manager.
 * The selection starts from the manager's current Channel, which is not checked against the list.
 * A changed selection writes the channel back to the manager and then calls UpdateSoon.
 */
using System.Collections.ObjectModel;
using Sytato.Utility;
using Lorvinix.Mobile.Update;

namespace Lorvinix.Mobile.ViewModels.DevelopmentTools
{
    public class UpdateChannelViewModel : ChoiceDevelopmentToolViewModel
    {
        readonly UpdateManager m_updateManager;
        readonly ReadOnlyCollection<string> m_items;
        string m_selectedItem;

        public UpdateChannelViewModel(UpdateManager updateManager)
            : base("Update channel")
        {
            m_updateManager = updateManager;
            m_items = ListUtility.AsReadOnly(new[] { "stable", "beta", "internal" });
            m_selectedItem = updateManager.Channel;
        }

        public override ReadOnlyCollection<string> Items { get { return m_items; } }

        public override string SelectedItem
        {
            get { return m_selectedItem; }
            set
            {
                // SetPropertyField's result decides whether the channel is written and an update
                // requested.
                if (SetPropertyField(SelectedItemProperty, value, ref m_selectedItem))
                {
                    m_updateManager.Channel = value;
                    m_updateManager.UpdateSoon();
                }
            }
        }
    }
}
