// Stands in for MvvmCross 4.x's Android layers: the setup and its singleton, the event-source activities,
// the Android target binding and the bindable views, with only the members the mobile parts use. The setup
// runs its steps in order when asked; an activity sets it up, loads its view model from the request its intent
// carries, binds its layout's MvxBind attributes and raises its lifecycle events; the splash screen starts the
// app once it is resumed.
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

namespace MvvmCross.Platform.Droid.Platform
{
	public interface IMvxAndroidCurrentTopActivity
	{
		/// <summary>The activity last resumed.</summary>
		Android.App.Activity Activity { get; }
	}
}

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
	/// <summary>Knows the activity in front: each MvvmCross activity tells it when it is resumed.</summary>
	public class MvxAndroidLifetimeMonitor : MvvmCross.Platform.Droid.Platform.IMvxAndroidCurrentTopActivity
	{
		public Android.App.Activity Activity { get; private set; }

		internal void OnResume (Android.App.Activity activity) => Activity = activity;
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
			var monitor = CreateLifetimeMonitor ();
			Mvx.RegisterSingleton (monitor);
			Mvx.RegisterSingleton<MvvmCross.Platform.Droid.Platform.IMvxAndroidCurrentTopActivity> (monitor);
			InitializePlatformServices ();
			var app = CreateApp ();
			Mvx.RegisterSingleton (app);
			app.Initialize ();
			var presenter = CreateViewPresenter ();
			Mvx.RegisterSingleton (presenter);
			var dispatcher = new ViewDispatcher (presenter);
			Mvx.RegisterSingleton<MvvmCross.Core.Views.IMvxViewDispatcher> (dispatcher);
			Mvx.RegisterSingleton<IMvxMainThreadDispatcher> (dispatcher);
			var views = new ViewsContainer ();
			Mvx.RegisterSingleton<IMvxAndroidViewModelRequestTranslator> (views);
			Mvx.RegisterSingleton<IMvxAndroidViewModelLoader> (views);
			InitializeLastChance ();
		}
	}

	/// <summary>
	/// Hands each view model request to the setup's presenter, and is the main-thread dispatcher: with no looper
	/// here, an action runs at once on the calling thread (as Activity.RunOnUiThread does here).
	/// </summary>
	sealed class ViewDispatcher : MvvmCross.Core.Views.IMvxViewDispatcher, IMvxMainThreadDispatcher
	{
		readonly IMvxAndroidViewPresenter m_presenter;

		public ViewDispatcher (IMvxAndroidViewPresenter presenter) { m_presenter = presenter; }

		public bool ShowViewModel (MvxViewModelRequest request)
		{
			m_presenter.Show (request);
			return true;
		}

		public bool RequestMainThreadAction (Action action)
		{
			action ();
			return true;
		}
	}

	/// <summary>
	/// Carries a view model request in an intent's extras (the view model's type and its parameters as a string
	/// dictionary) and loads the view model from them as MvvmCross does: constructed from the container, Init with
	/// the parameters, the saved state reloaded, then Start.
	/// </summary>
	sealed class ViewsContainer : IMvxAndroidViewModelRequestTranslator, IMvxAndroidViewModelLoader
	{
		const string c_viewModelTypeKey = "MvxViewModelType";
		const string c_launchDataKey = "MvxLaunchData";

		public Intent GetIntentFor (MvxViewModelRequest request)
		{
			var intent = new Intent ();
			intent.PutExtra (c_viewModelTypeKey, request.ViewModelType.AssemblyQualifiedName);
			intent.PutExtra (c_launchDataKey, new MvvmCross.Core.Parse.StringDictionary.MvxStringDictionaryWriter ().Write (request.ParameterValues));
			intent.SetFlags (ActivityFlags.NewTask);
			return intent;
		}

		public IMvxViewModel Load (Intent intent, IMvxBundle savedState)
		{
			string typeName = intent?.GetStringExtra (c_viewModelTypeKey);
			if (typeName == null)
				return null;
			var parameters = new MvxBundle (new MvvmCross.Core.Parse.StringDictionary.MvxStringDictionaryParser ().Parse (intent.GetStringExtra (c_launchDataKey)));
			var viewModel = (IMvxViewModel) MvxSimpleIoCContainer.Instance.IoCConstruct (Type.GetType (typeName, true));
			viewModel.CallBundleMethods ("Init", parameters);
			viewModel.Init (parameters);
			if (savedState != null) {
				viewModel.CallBundleMethods ("ReloadState", savedState);
				viewModel.ReloadState (savedState);
			}
			viewModel.Start ();
			return viewModel;
		}
	}

	/// <summary>The process's one setup: the application's MvxAndroidSetup subclass, constructed with the application context.</summary>
	public sealed class MvxAndroidSetupSingleton
	{
		static MvxAndroidSetupSingleton s_instance;
		static MvxSimpleIoCContainer s_container;
		readonly MvxAndroidSetup m_setup;

		MvxAndroidSetupSingleton (MvxAndroidSetup setup) { m_setup = setup; }

		/// <summary>The setup, made once per IoC container (a new container, as a test's, starts a new setup).</summary>
		public static MvxAndroidSetupSingleton EnsureSingletonAvailable (Context applicationContext)
		{
			if (s_instance != null && s_container == MvxSimpleIoCContainer.Instance)
				return s_instance;
			s_container = MvxSimpleIoCContainer.Instance;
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

	public interface IMvxAndroidViewModelRequestTranslator
	{
		/// <summary>An intent carrying the request; the presenter names the activity (its action).</summary>
		Intent GetIntentFor (MvxViewModelRequest request);
	}

	public interface IMvxAndroidViewModelLoader
	{
		/// <summary>The view model of the request the intent carries, or null when it carries none.</summary>
		IMvxViewModel Load (Intent intent, IMvxBundle savedState);
	}

	/// <summary>
	/// Makes the views of an MvvmCross activity's layout: MvvmCross's bindable views (MvxListView, MvxImageView) by
	/// name, the others through the inflater; then applies the element's MvxBind ("Target Source; …") to the activity's
	/// view model. Click runs the source command; any other target property takes the source property's value (as text
	/// for a string target), again whenever the view model raises that property's change. A binding whose target or
	/// source property does not exist is passed over, as MvvmCross does.
	/// </summary>
	sealed class MvxLayoutInflaterFactory : Java.Lang.Object, Android.Views.LayoutInflater.IFactory
	{
		const string c_appNamespace = "http://schemas.android.com/apk/res-auto";
		readonly MvxActivity m_activity;

		public MvxLayoutInflaterFactory (MvxActivity activity) { m_activity = activity; }

		public Android.Views.View OnCreateView (string name, Context context, Android.Util.IAttributeSet attrs)
		{
			var type = typeof (MvvmCross.Binding.Droid.Views.MvxListView).Assembly.GetType (typeof (MvvmCross.Binding.Droid.Views.MvxListView).Namespace + "." + name);
			var view = type == null ? Android.Views.LayoutInflater.From (context).CreateView (name, attrs) : (Android.Views.View) Activator.CreateInstance (type, context, attrs);
			object source = m_activity.DataContext;
			string bindings = attrs.GetAttributeValue (c_appNamespace, "MvxBind");
			if (bindings == null || source == null)
				return view;
			foreach (string[] binding in bindings.Split (';').Select (x => x.Trim ().Split (new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries)).Where (x => x.Length == 2)) {
				string path = binding[1].Trim ();
				PropertyInfo sourceProperty = source.GetType ().GetProperty (path);
				PropertyInfo targetProperty = view.GetType ().GetProperty (binding[0]);
				if (sourceProperty == null)
					continue;
				if (binding[0] == "Click") {
					view.Click += (sender, e) => {
						var command = (System.Windows.Input.ICommand) sourceProperty.GetValue (source);
						if (command != null && command.CanExecute (null))
							command.Execute (null);
					};
					continue;
				}
				if (targetProperty == null)
					continue;
				Action update = () => {
					object value = sourceProperty.GetValue (source);
					targetProperty.SetValue (view, targetProperty.PropertyType == typeof (string) ? Convert.ToString (value, System.Globalization.CultureInfo.InvariantCulture) : value);
				};
				update ();
				if (source is System.ComponentModel.INotifyPropertyChanged notifying)
					notifying.PropertyChanged += (sender, e) => { if (e.PropertyName == path) update (); };
			}
			return view;
		}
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

		public MvxActivity () { LayoutInflater.Factory = new MvxLayoutInflaterFactory (this); }

		protected virtual void OnViewModelSet () { }

		/// <summary>Makes sure the app's setup ran, then loads the view model of the request in the intent (if any).</summary>
		protected override void OnCreate (Bundle savedInstanceState)
		{
			base.OnCreate (savedInstanceState);
			MvvmCross.Droid.Platform.MvxAndroidSetupSingleton.EnsureSingletonAvailable (ApplicationContext).EnsureInitialized ();
			if (m_viewModel == null && Mvx.TryResolve (out IMvxAndroidViewModelLoader loader)) {
				var viewModel = loader.Load (Intent, null);
				if (viewModel != null)
					ViewModel = viewModel;
			}
			CreateCalled?.Invoke (this, new MvxValueEventArgs<Bundle> (savedInstanceState));
		}

		protected override void OnStart ()
		{
			base.OnStart ();
			StartCalled?.Invoke (this, EventArgs.Empty);
		}

		protected override void OnResume ()
		{
			base.OnResume ();
			if (Mvx.TryResolve (out MvvmCross.Platform.Droid.Platform.IMvxAndroidCurrentTopActivity top))
				(top as MvvmCross.Droid.Platform.MvxAndroidLifetimeMonitor)?.OnResume (this);
		}

		protected override void OnStop ()
		{
			base.OnStop ();
			StopCalled?.Invoke (this, EventArgs.Empty);
		}
	}

	/// <summary>The launcher screen: sets the app up and shows its layout; once resumed, starts the app (IMvxAppStart).</summary>
	public class MvxSplashScreenActivity : MvxActivity
	{
		protected MvxSplashScreenActivity (int resourceId) { ResourceId = resourceId; }
		protected int ResourceId { get; }

		protected override void OnCreate (Bundle savedInstanceState)
		{
			RequestWindowFeature (Android.Views.WindowFeatures.NoTitle);
			base.OnCreate (savedInstanceState);
			SetContentView (ResourceId);
		}

		protected override void OnResume ()
		{
			base.OnResume ();
			Mvx.Resolve<IMvxAppStart> ().Start ();
		}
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
	/// <summary>A list of the items of its ItemsSource; a tap on a row runs ItemClick with that row's item.</summary>
	public class MvxListView : Android.Widget.AdapterView
	{
		public MvxListView (Context context, Android.Util.IAttributeSet attrs) : base (context, attrs) { }

		public System.Collections.IEnumerable ItemsSource { get; set; }
		public System.Windows.Input.ICommand ItemClick { get; set; }
		public System.Windows.Input.ICommand ItemLongClick { get; set; }

		public override bool PerformItemClick (Android.Views.View view, int position, long id)
		{
			object item = ItemsSource?.Cast<object> ().ElementAtOrDefault (position);
			if (item == null || ItemClick == null || !ItemClick.CanExecute (item))
				return false;
			ItemClick.Execute (item);
			return true;
		}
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
