/*
 * Empty subclass that bootstraps the MvvmCross messenger plugin through its PluginLoader.
 */
using MvvmCross.Platform.Plugins;
using MvvmCross.Plugins.Messenger;

namespace Lorvinix.Mobile.Accounts.ViewModels.Android.Bootstrap
{
    public class MessengerPluginBootstrap : MvxPluginBootstrapAction<PluginLoader>
    {
    }
}
