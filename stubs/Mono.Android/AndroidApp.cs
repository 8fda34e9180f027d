// Stands in for Mono.Android's Android.App, Android.Content(.PM/.Res) and Android.OS: only the types and
// members the mobile parts use. There is no device or Android host here: activities, dialogs and services
// are plain objects whose members keep what is set on them and otherwise do nothing. Instrumentation does the
// host's part: it creates the application and the activities that StartActivity names and takes them through their
// lifecycle; an activity's SetContentView builds the views of the app's layout (see Android.Views.LayoutInflater).
using System;
using System.Collections.Generic;
using Android.Runtime;

namespace Android.App
{
	[AttributeUsage (AttributeTargets.Class)]
	public sealed class ApplicationAttribute : Attribute
	{
		public string Icon { get; set; }
		public string Label { get; set; }
	}

	[AttributeUsage (AttributeTargets.Class)]
	public sealed class ActivityAttribute : Attribute
	{
		public string Label { get; set; }
		public string Icon { get; set; }
		public string Theme { get; set; }
		public bool MainLauncher { get; set; }
		public bool NoHistory { get; set; }
		public Type ParentActivity { get; set; }
		public Android.Content.PM.ConfigChanges ConfigurationChanges { get; set; }
		public Android.Content.PM.ScreenOrientation ScreenOrientation { get; set; }
	}

	[AttributeUsage (AttributeTargets.Class | AttributeTargets.Assembly, AllowMultiple = true)]
	public sealed class MetaDataAttribute : Attribute
	{
		public MetaDataAttribute (string name) { Name = name; }
		public string Name { get; }
		public string Value { get; set; }
		public string Resource { get; set; }
	}

	public class Application : Android.Content.Context
	{
		public Application () { }
		public Application (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }

		/// <summary>The process-wide application context; the host sets it (a test may set its own).</summary>
		public static Android.Content.Context Context { get; set; } = new Application ();

		public virtual void OnCreate () { }

		/// <summary>The host that created this application (null for one a test makes itself).</summary>
		internal Instrumentation Instrumentation { get; set; }
	}

	public class Activity : Android.Content.Context
	{
		Android.Views.LayoutInflater m_layoutInflater;

		public Activity () { }
		public Activity (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }

		/// <summary>The intent that started this activity.</summary>
		public Android.Content.Intent Intent { get; set; }
		public virtual Android.Views.LayoutInflater LayoutInflater => m_layoutInflater ?? (m_layoutInflater = new Android.Views.LayoutInflater (this));

		public Application Application => Android.App.Application.Context as Application;
		public Android.Views.Window Window { get; } = new Android.Views.Window ();
		public virtual Android.Views.IWindowManager WindowManager { get; } = new Android.Views.WindowManagerImpl ();
		public virtual Android.Views.MenuInflater MenuInflater { get; } = new Android.Views.MenuInflater ();
		public virtual Android.Content.PM.ScreenOrientation RequestedOrientation { get; set; }
		public virtual Java.IO.File CacheDir => new Java.IO.File (System.IO.Path.GetTempPath ());
		public string Title { get; set; }
		public Android.Content.Res.AssetManager Assets { get; } = new Android.Content.Res.AssetManager ();

		protected virtual void OnCreate (Android.OS.Bundle savedInstanceState) { }
		protected virtual void OnStart () { }
		protected virtual void OnResume () { }
		protected virtual void OnPause () { }
		protected virtual void OnStop () { }
		protected virtual void OnDestroy () { }
		protected virtual void OnSaveInstanceState (Android.OS.Bundle outState) { }
		public virtual void OnBackPressed () => Finish ();
		public virtual bool OnTouchEvent (Android.Views.MotionEvent e) => false;
		public virtual void OnCreateContextMenu (Android.Views.IContextMenu menu, Android.Views.View v, Android.Views.IContextMenuContextMenuInfo menuInfo) { }
		public virtual bool OnContextItemSelected (Android.Views.IMenuItem item) => false;
		public virtual void OnContextMenuClosed (Android.Views.IMenu menu) { }
		public virtual bool OnCreateOptionsMenu (Android.Views.IMenu menu) => true;
		public virtual bool OnOptionsItemSelected (Android.Views.IMenuItem item) => false;

		/// <summary>Shows the views of the app's layout of that id, built by the activity's <see cref="LayoutInflater"/>.</summary>
		public virtual void SetContentView (int layoutResID) => SetContentView (LayoutInflater.Inflate (layoutResID, null));
		public virtual void SetContentView (Android.Views.View view) => Window.SetContentView (view);
		/// <summary>The view of that id among the shown views, or null.</summary>
		public virtual Android.Views.View FindViewById (int id) => Window.DecorView?.FindViewById (id);
		public T FindViewById<T> (int id) where T : Android.Views.View => (T) FindViewById (id);
		public void RunOnUiThread (Action action) => action ();
		public bool RequestWindowFeature (Android.Views.WindowFeatures featureId) => true;
		public void RegisterForContextMenu (Android.Views.View view) { }
		public void OpenContextMenu (Android.Views.View view) { }
		/// <summary>Closes the activity: the host that started it destroys it and brings back the one below.</summary>
		public virtual void Finish () => (Android.App.Application.Context as Application)?.Instrumentation?.FinishActivity (this);

		internal void PerformCreate (Android.OS.Bundle savedInstanceState) => OnCreate (savedInstanceState);
		internal void PerformStart () => OnStart ();
		internal void PerformResume () => OnResume ();
		internal void PerformPause () => OnPause ();
		internal void PerformStop () => OnStop ();
		internal void PerformDestroy () => OnDestroy ();
	}

	/// <summary>
	/// The host's calls into the app, as Android's Instrumentation makes them: it creates the application (which
	/// becomes <see cref="Application.Context"/>) and the activities, and takes them through their lifecycle. An activity
	/// started in front pauses the one it covers, which is stopped once the new one is resumed (and destroyed if it is
	/// NoHistory); a finished activity is destroyed and the one below it comes back (one back stack).
	/// </summary>
	public class Instrumentation : Java.Lang.Object
	{
		readonly List<Activity> m_backStack = new List<Activity> ();

		/// <summary>The activity in front (the one last resumed).</summary>
		public Activity ResumedActivity => m_backStack.Count == 0 ? null : m_backStack[m_backStack.Count - 1];

		/// <summary>Creates the application of that type (stand-in form of newApplication) as the process's application.</summary>
		public Application NewApplication (Type applicationType)
		{
			var application = applicationType.GetConstructor (new[] { typeof (IntPtr), typeof (JniHandleOwnership) }) != null
				? (Application) Activator.CreateInstance (applicationType, IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
				: (Application) Activator.CreateInstance (applicationType);
			application.Instrumentation = this;
			Application.Context = application;
			return application;
		}

		public void CallApplicationOnCreate (Application app) => app.OnCreate ();

		/// <summary>Creates the activity of that type for the intent (stand-in form of newActivity).</summary>
		public Activity NewActivity (Type activityType, Android.Content.Intent intent)
		{
			var activity = (Activity) Activator.CreateInstance (activityType);
			activity.Intent = intent;
			return activity;
		}

		public void CallActivityOnCreate (Activity activity, Android.OS.Bundle icicle) => activity.PerformCreate (icicle);
		public void CallActivityOnStart (Activity activity) => activity.PerformStart ();
		public void CallActivityOnResume (Activity activity) => activity.PerformResume ();
		public void CallActivityOnPause (Activity activity) => activity.PerformPause ();
		public void CallActivityOnStop (Activity activity) => activity.PerformStop ();
		public void CallActivityOnDestroy (Activity activity) => activity.PerformDestroy ();

		/// <summary>
		/// Starts the activity whose Java class name (see Java.Lang.Class.Name) is the intent's action: creates it and
		/// takes it through OnCreate, OnStart and OnResume in front of the one it covers. An intent that names no activity
		/// of the app (such as the home screen's) opens nothing here, and null comes back.
		/// </summary>
		public Activity ExecStartActivity (Android.Content.Intent intent)
		{
			Type type;
			try {
				type = intent.Action == null ? null : Java.Lang.Class.ForName (intent.Action).Type;
			} catch (Java.Lang.ClassNotFoundException) {
				type = null;
			}
			if (type == null || !typeof (Activity).IsAssignableFrom (type) || type.IsAbstract)
				return null;

			var activity = NewActivity (type, intent);
			var covered = ResumedActivity;
			if (covered != null)
				CallActivityOnPause (covered);
			CallActivityOnCreate (activity, null);
			CallActivityOnStart (activity);
			m_backStack.Add (activity);
			CallActivityOnResume (activity);
			if (covered != null) {
				CallActivityOnStop (covered);
				var attribute = (ActivityAttribute) Attribute.GetCustomAttribute (covered.GetType (), typeof (ActivityAttribute));
				if (attribute != null && attribute.NoHistory) {
					m_backStack.Remove (covered);
					CallActivityOnDestroy (covered);
				}
			}
			return activity;
		}

		/// <summary>Destroys the activity (pausing and stopping it first if in front) and resumes the one below it.</summary>
		public void FinishActivity (Activity activity)
		{
			if (!m_backStack.Contains (activity))
				return;
			bool inFront = activity == ResumedActivity;
			if (inFront)
				CallActivityOnPause (activity);
			m_backStack.Remove (activity);
			if (inFront && ResumedActivity != null) {
				CallActivityOnStart (ResumedActivity);
				CallActivityOnResume (ResumedActivity);
			}
			if (inFront)
				CallActivityOnStop (activity);
			CallActivityOnDestroy (activity);
		}
	}

	public class Dialog : Java.Lang.Object, Android.Content.IDialogInterface
	{
		public Dialog (Android.Content.Context context) { Context = context; }
		public Android.Content.Context Context { get; }
		public Android.Views.Window Window { get; } = new Android.Views.Window ();
		public void SetContentView (Android.Views.View view) => Window.SetContentView (view);
		public bool IsShowing { get; private set; }
		public event EventHandler<Android.Content.DialogKeyEventArgs> KeyPress;
		public event EventHandler CancelEvent;
		public virtual void SetTitle (string title) { }
		public void SetCancelable (bool flag) { }
		public virtual void Show () => IsShowing = true;
		public virtual void Dismiss () => IsShowing = false;
		public virtual void Cancel ()
		{
			CancelEvent?.Invoke (this, EventArgs.Empty);
			Dismiss ();
		}
	}

	public class AlertDialog : Dialog
	{
		protected AlertDialog (Android.Content.Context context) : base (context) { }

		public class Builder : Java.Lang.Object
		{
			readonly Android.Content.Context m_context;
			public Builder (Android.Content.Context context) { m_context = context; }
			public Builder SetTitle (string title) => this;
			public Builder SetPositiveButton (string text, EventHandler<Android.Content.DialogClickEventArgs> handler) => this;
			public Builder SetNegativeButton (string text, EventHandler<Android.Content.DialogClickEventArgs> handler) => this;
			public AlertDialog Create () => new AlertDialog (m_context);
		}
	}

	public enum ProgressDialogStyle
	{
		Spinner = 0,
		Horizontal = 1,
	}

	public class ProgressDialog : AlertDialog
	{
		public ProgressDialog (Android.Content.Context context) : base (context) { }
		public bool Indeterminate { get; set; }
		public void SetProgressStyle (ProgressDialogStyle style) { }
		public void SetMessage (string message) { }
	}

	[Flags]
	public enum PendingIntentFlags
	{
		CancelCurrent = 268435456,
		UpdateCurrent = 134217728,
	}

	public sealed class PendingIntent : Java.Lang.Object
	{
		PendingIntent () { }
		public static PendingIntent GetActivity (Android.Content.Context context, int requestCode, Android.Content.Intent intent, PendingIntentFlags flags) => new PendingIntent ();
	}

	public enum AlarmType
	{
		RtcWakeup = 0,
		Rtc = 1,
	}

	public class AlarmManager : Java.Lang.Object
	{
		public void Set (AlarmType type, long triggerAtMillis, PendingIntent operation) { }
	}
}

namespace Android.Content
{
	public interface IDialogInterface : IJavaObject { }

	public abstract class Context : Java.Lang.Object
	{
		public const string AudioService = "audio";
		public const string ConnectivityService = "connectivity";
		public const string LocationService = "location";
		public const string WindowService = "window";

		protected Context () { }
		protected Context (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }

		/// <summary>The connectivity service (this machine's network state); no other system service runs here (null).</summary>
		public virtual Java.Lang.Object GetSystemService (string name) => name == ConnectivityService ? new Android.Net.ConnectivityManager () : null;
		public virtual Context ApplicationContext => Android.App.Application.Context;
		public virtual Android.Content.PM.PackageManager PackageManager { get; } = new Android.Content.PM.PackageManager ();
		public virtual string PackageName => "";
		public virtual Android.Content.Res.Resources Resources { get; } = new Android.Content.Res.Resources ();
		public virtual Android.Content.Res.Resources.Theme Theme => null;
		/// <summary>Hands the intent to the host that created the application (see Instrumentation.ExecStartActivity); without one, nothing starts.</summary>
		public virtual void StartActivity (Intent intent) => (Android.App.Application.Context as Android.App.Application)?.Instrumentation?.ExecStartActivity (intent);
		public Android.Content.Res.TypedArray ObtainStyledAttributes (Android.Util.IAttributeSet set, int[] attrs) => new Android.Content.Res.TypedArray ();
	}

	[Flags]
	public enum ActivityFlags
	{
		ClearTop = 67108864,
		NewTask = 268435456,
	}

	public class Intent : Java.Lang.Object
	{
		public const string ActionMain = "android.intent.action.MAIN";
		public const string CategoryHome = "android.intent.category.HOME";

		public Intent () { }
		public Intent (string action) { Action = action; }
		readonly Dictionary<string, string> m_extras = new Dictionary<string, string> ();

		public string Action { get; set; }
		public ActivityFlags Flags { get; private set; }
		public Intent AddCategory (string category) => this;
		public Intent SetAction (string action)
		{
			Action = action;
			return this;
		}
		public Intent PutExtra (string name, string value)
		{
			m_extras[name] = value;
			return this;
		}
		public string GetStringExtra (string name) => m_extras.TryGetValue (name, out var value) ? value : null;
		public Intent SetFlags (ActivityFlags flags)
		{
			Flags = flags;
			return this;
		}
	}

	public class IntentFilter : Java.Lang.Object
	{
		public IntentFilter (string action) { Action = action; }
		public string Action { get; }
	}

	public abstract class BroadcastReceiver : Java.Lang.Object
	{
		public abstract void OnReceive (Context context, Intent intent);
	}

	public class DialogClickEventArgs : EventArgs
	{
		public DialogClickEventArgs (int which) { Which = which; }
		public int Which { get; }
	}

	public class DialogKeyEventArgs : EventArgs
	{
		public DialogKeyEventArgs (Android.Views.Keycode keyCode, Android.Views.KeyEvent e)
		{
			KeyCode = keyCode;
			Event = e;
		}
		public Android.Views.Keycode KeyCode { get; }
		public Android.Views.KeyEvent Event { get; }
		public bool Handled { get; set; }
	}
}

namespace Android.Content.PM
{
	[Flags]
	public enum ConfigChanges
	{
		Keyboard = 16,
		KeyboardHidden = 32,
		Orientation = 128,
		ScreenSize = 1024,
	}

	public enum ScreenOrientation
	{
		Unspecified = -1,
		Landscape = 0,
		Portrait = 1,
		SensorLandscape = 6,
	}

	public class PackageManager : Java.Lang.Object
	{
		public const string FeatureCamera = "android.hardware.camera";
		public const string FeatureCameraFront = "android.hardware.camera.front";

		/// <summary>A stand-in device has no hardware features.</summary>
		public virtual bool HasSystemFeature (string name) => false;
		public virtual Intent GetLaunchIntentForPackage (string packageName) => new Intent (Intent.ActionMain);
	}
}

namespace Android.Content.Res
{
	public class Resources : Java.Lang.Object
	{
		public Android.Util.DisplayMetrics DisplayMetrics { get; } = new Android.Util.DisplayMetrics ();
		public Android.Graphics.Drawables.Drawable GetDrawable (int id, Theme theme) => new Android.Graphics.Drawables.BitmapDrawable ();

		public sealed class Theme : Java.Lang.Object { }

		public class NotFoundException : Exception
		{
			public NotFoundException (string name) : base (name) { }
		}
	}

	public class TypedArray : Java.Lang.Object
	{
		/// <summary>No attributes are ever set on a stand-in view, so the default comes back.</summary>
		public int GetDimensionPixelSize (int index, int defValue) => defValue;
	}

	public class AssetManager : Java.Lang.Object { }
}

namespace Android.OS
{
	/// <summary>A key/value bundle held in a dictionary.</summary>
	public class Bundle : Java.Lang.Object
	{
		readonly Dictionary<string, object> m_values = new Dictionary<string, object> ();

		public ICollection<string> KeySet () => m_values.Keys;
		public Java.Lang.Object Get (string key) => m_values.TryGetValue (key, out var value) ? value as Java.Lang.Object : null;
		public string GetString (string key) => m_values.TryGetValue (key, out var value) ? value as string : null;
		public void PutString (string key, string value) => m_values[key] = value;
		public IList<string> GetStringArrayList (string key) => m_values.TryGetValue (key, out var value) ? value as IList<string> : null;
		public void PutStringArrayList (string key, IList<string> value) => m_values[key] = value;
	}

	public class Handler : Java.Lang.Object
	{
		/// <summary>Runs the action after the delay on a pool thread (there is no looper here).</summary>
		public bool PostDelayed (Action action, long delayMillis)
		{
			System.Threading.Tasks.Task.Delay (TimeSpan.FromMilliseconds (delayMillis)).ContinueWith (t => action ());
			return true;
		}
	}
}
