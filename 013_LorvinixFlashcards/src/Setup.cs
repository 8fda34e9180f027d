/*
 * MvvmCross Android setup for the app. It starts at StacksViewModel with a custom presenter, adds
 * view assemblies so layouts and bindings can resolve their types, registers platform services as
 * lazy singletons, and sends MvvmCross trace output to a logger at debug level. Once an
 * AuthenticationManager is registered, it keeps the Raygun crash-report user in step with the
 * signed-in user.
 */
using System.Linq;
using Sytato.Utility.Logging;
using Android.Content;
using MvvmCross.Core.ViewModels;
using MvvmCross.Droid.Platform;
using MvvmCross.Droid.Views;
using MvvmCross.Platform;
using MvvmCross.Platform.Platform;
using System;
using System.Collections.Generic;
using System.Reflection;
using Android.Views;
using Lorvinix.Flashcards.Core;
using Lorvinix.Mobile;
using Lorvinix.Mobile.Accounts;
using Lorvinix.Mobile.Accounts.Android;
using Lorvinix.Mobile.Accounts.ViewModels.Android;
using Lorvinix.Mobile.Android.PushNotifications;
using Lorvinix.Mobile.Android.Utility.NetworkConnectivity;
using Lorvinix.Mobile.ViewModels.Android;
using Mindscape.Raygun4Net;
using Sytato.Utility;
using Sytato.Utility.Platform;

namespace Lorvinix.Flashcards
{
	public class Setup : MvxAndroidSetup
	{
	    public Setup(Context applicationContext)
	        : base(applicationContext)
	    {
	    }

	    protected override IEnumerable<Assembly> AndroidViewAssemblies
	    {
	        get
	        {
	            // HACK: This addresses an issue with the referenced assemblies not properly getting included in the APK.
	            var assemblies = base.AndroidViewAssemblies.ToList();
	            // Adds the assembly containing Android.Widget.Switch, plus the accounts view
	            // assemblies below, to the list MvvmCross searches for view types.
	            assemblies.Add(typeof(Android.Widget.Switch).Assembly);

	            // HACK: This addresses an issue where the XML data binding is not correctly registered.
	            // This registers resource view assemblies that are not referenced anywhere
            	assemblies.AddRange(AccountsAndroidSetupUtility.GetViewAssemblies());
	            return assemblies;
	        }
	    }

	    protected override IMvxApplication CreateApp()
	    {
			// This ensures that all assemblies that may contain configuration files are registered with ConfigurationLocator
			ConfigurationLocator.RegisterConfigurationAssembly(typeof(Setup).Assembly.GetName());

	        return new AppModel<StacksViewModel>();
	    }

	    protected override IMvxAndroidViewPresenter CreateViewPresenter()
	    {
	        return new OurPresenter();
	    }

	    protected override void InitializePlatformServices()
	    {
	        base.InitializePlatformServices();

	        AccountsAndroidSetupUtility.InitializePlatformServices(this);
	        
	        // Each singleton is constructed on first resolve, not here.
	        Mvx.LazyConstructAndRegisterSingleton<INetworkConnectivityService, NetworkConnectivityService>();
	        Mvx.LazyConstructAndRegisterSingleton<DeviceManager, AndroidDeviceManager>();
	        Mvx.LazyConstructAndRegisterSingleton<PushNotificationManager, PushNotificationManager>();
	    }

	    protected override void InitializeLastChance()
	    {
	        base.InitializeLastChance();
	        
	        // Sets the crash-report user once if already signed in, then again after every
	        // authentication state change.
	        Mvx.CallbackWhenRegistered<AuthenticationManager>(authenticationManager =>
	        {
	            if(authenticationManager.IsSignedIn)
	                SetCrashReportUser(authenticationManager);

	            authenticationManager.AuthenticationStateChanged += (s, e) => SetCrashReportUser(authenticationManager);
	        });
	    }

        protected override MvxAndroidLifetimeMonitor CreateLifetimeMonitor()
        {
            return AndroidSetupUtility.CreateLifetimeMonitor();
        }

	    protected override IMvxTrace CreateDebugTrace()
	    {
	        return new OurDebugTrace();
	    }

	    private static void SetCrashReportUser(AuthenticationManager authenticationManager)
	    {
	        var user = authenticationManager.User;

	        // A null user clears the crash-report user; otherwise the user id is formatted with
	        // the invariant culture.
	        RaygunClient.Current.User = user == null ? null : "{0}".FormatInvariant(user.Id);
	    }

	    private static readonly Logger Log = LogManager.GetLogger("Setup");
	    
        /// <summary>
        /// Every trace level is written at debug level, with the tag prefixed to the message.
        /// </summary>
        private class OurDebugTrace : IMvxTrace
        {
            private const string c_tag = "Setup";

            public void Trace(MvxTraceLevel level, string tag, string message)
            {
                Log.Debug(tag + ": " + message);
            }

            public void Trace(MvxTraceLevel level, string tag, Func<string> message)
            {
                // The message delegate is always invoked, whatever the level.
                Log.Debug(tag + ": " + message());
            }

            public void Trace(MvxTraceLevel level, string tag, string message, params object[] args)
            {
                // The tag is joined to the format string, and args are passed on as its formatting
                // arguments.
                Log.Debug(tag + ": " + message, args);
            }
        }
	}
}
