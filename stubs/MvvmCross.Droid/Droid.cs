// Stands in for MvvmCross 4.x's Android layers: the setup and its singleton, the event-source activities,
// the Android target binding and the bindable views, with only the members the mobile parts use. There is
// no Android host: the setup runs its steps in order when asked, and activities raise their lifecycle events.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Android.Content;
using Android.OS;
using MvvmCross.Binding;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Core.ViewModels;
using MvvmCross.Droid.Views;
using MvvmCross.Platform;
using MvvmCross.Platform.Core;
using MvvmCross.Platform.Droid.Views;
using MvvmCross.Platform.Platform;

namespace MvvmCross.Platform.Droid.Views
{
	public interface IMvxEventSourceActivity
	{
		event EventHandler<MvxValueEventArgs<Bundle>> CreateCalled;
		event EventHandler StartCalled;
		event EventHandler StopCalled;
	}
}

namespace MvvmCross.Droid.Platform
{
	public class MvxAndroidLifetimeMonitor
	{
	}

	/// <summary>Sets MvvmCross up for an Android application: trace, platform services, the app, the presenter, then the last chance.</summary>
	public abstract class MvxAndroidSetup
	{
		bool m_initialized;

		protected MvxAndroidSetup (Context applicationContext) { ApplicationContext = applicationContext; }

		protected Context ApplicationContext { get; }

		protected virtual IEnumerable<Assembly> AndroidViewAssemblies => new[] { typeof (Android.Views.View).Assembly, GetType ().Assembly };

		protected abstract IMvxApplication CreateApp ();
		protected abstract IMvxAndroidViewPresenter CreateViewPresenter ();
		protected virtual IMvxTrace CreateDebugTrace () => null;
		protected virtual MvxAndroidLifetimeMonitor CreateLifetimeMonitor () => new MvxAndroidLifetimeMonitor ();
		protected virtual void InitializePlatformServices () { }
		protected virtual void InitializeLastChance () { }

		public void EnsureInitialized ()
		{
			if (m_initialized)
				return;
			m_initialized = true;
			var trace = CreateDebugTrace ();
			if (trace != null)
				Mvx.RegisterSingleton (trace);
			Mvx.RegisterSingleton (CreateLifetimeMonitor ());
			InitializePlatformServices ();
			var app = CreateApp ();
			Mvx.RegisterSingleton (app);
			app.Initialize ();
			Mvx.RegisterSingleton (CreateViewPresenter ());
			InitializeLastChance ();
		}
	}

	/// <summary>The process's one setup: the application's MvxAndroidSetup subclass, constructed with the application context.</summary>
	public sealed class MvxAndroidSetupSingleton
	{
		static MvxAndroidSetupSingleton s_instance;
		readonly MvxAndroidSetup m_setup;

		MvxAndroidSetupSingleton (MvxAndroidSetup setup) { m_setup = setup; }

		public static MvxAndroidSetupSingleton EnsureSingletonAvailable (Context applicationContext)
		{
			if (s_instance != null)
				return s_instance;
			var setupType = AppDomain.CurrentDomain.GetAssemblies ()
				.SelectMany (a => { try { return a.GetTypes (); } catch (ReflectionTypeLoadException e) { return e.Types.Where (t => t != null).ToArray (); } })
				.FirstOrDefault (t => !t.IsAbstract && typeof (MvxAndroidSetup).IsAssignableFrom (t))
				?? throw new InvalidOperationException ("No MvxAndroidSetup subclass is loaded.");
			return s_instance = new MvxAndroidSetupSingleton ((MvxAndroidSetup) Activator.CreateInstance (setupType, applicationContext));
		}

		public void EnsureInitialized () => m_setup.EnsureInitialized ();
	}
}

namespace MvvmCross.Droid.Views
{
	public interface IMvxAndroidViewPresenter
	{
		void Show (MvxViewModelRequest request);
	}

	/// <summary>An activity with a view model that raises its lifecycle events.</summary>
	public class MvxActivity : Android.Support.V4.App.FragmentActivity, IMvxEventSourceActivity, IMvxBindingContextOwner
	{
		IMvxViewModel m_viewModel;

		public event EventHandler<MvxValueEventArgs<Bundle>> CreateCalled;
		public event EventHandler StartCalled;
		public event EventHandler StopCalled;

		public object DataContext => m_viewModel;

		public IMvxViewModel ViewModel {
			get => m_viewModel;
			set {
				m_viewModel = value;
				OnViewModelSet ();
			}
		}

		protected virtual void OnViewModelSet () { }

		protected override void OnCreate (Bundle savedInstanceState)
		{
			base.OnCreate (savedInstanceState);
			CreateCalled?.Invoke (this, new MvxValueEventArgs<Bundle> (savedInstanceState));
		}

		protected override void OnStart ()
		{
			base.OnStart ();
			StartCalled?.Invoke (this, EventArgs.Empty);
		}

		protected override void OnStop ()
		{
			base.OnStop ();
			StopCalled?.Invoke (this, EventArgs.Empty);
		}
	}

	public class MvxSplashScreenActivity : MvxActivity
	{
		protected MvxSplashScreenActivity (int resourceId) { ResourceId = resourceId; }
		protected int ResourceId { get; }
	}
}

namespace MvvmCross.Binding.Droid.Target
{
	/// <summary>Binds one property of an Android view: SetValue hands the value to SetValueImpl, and the view's changes come back through ValueChanged.</summary>
	public abstract class MvxAndroidTargetBinding
	{
		protected MvxAndroidTargetBinding (object target) { Target = target; }

		public event EventHandler<MvxTargetChangedEventArgs> ValueChanged;

		protected object Target { get; }
		public abstract Type TargetType { get; }
		public virtual MvxBindingMode DefaultMode => MvxBindingMode.OneWay;

		public void SetValue (object value) => SetValueImpl (Target, value);
		protected abstract void SetValueImpl (object target, object value);
		protected void FireValueChanged (object newValue) => ValueChanged?.Invoke (this, new MvxTargetChangedEventArgs (newValue));
	}

	public class MvxTargetChangedEventArgs : EventArgs
	{
		public MvxTargetChangedEventArgs (object value) { Value = value; }
		public object Value { get; }
	}
}

namespace MvvmCross.Binding.Droid.Views
{
	public class MvxListView : Android.Widget.AdapterView
	{
		public MvxListView (Context context, Android.Util.IAttributeSet attrs) : base (context) { }
	}

	public class MvxImageView : Android.Widget.ImageView
	{
		public MvxImageView (Context context, Android.Util.IAttributeSet attrs) : base (context, attrs) { }
	}
}

namespace MvvmCross.Binding.Droid.BindingContext
{
	public static class MvxBindingContextOwnerExtensions
	{
		public static MvxFluentBindingDescriptionSet<TOwningTarget, TSource> CreateBindingSet<TOwningTarget, TSource> (this TOwningTarget self)
			where TOwningTarget : class, IMvxBindingContextOwner
			=> new MvxFluentBindingDescriptionSet<TOwningTarget, TSource> (self);
	}
}

namespace MvvmCross.Droid.Support.V7.AppCompat
{
	/// <summary>Placeholder: the parts only import this namespace.</summary>
	public class MvxAppCompatActivity : MvxActivity { }
}

namespace MvvmCross.Plugins.DownloadCache.Droid
{
	/// <summary>Placeholder: the parts only import this namespace.</summary>
	public sealed class Plugin { }
}
