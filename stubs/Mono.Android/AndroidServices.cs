// Stands in for Mono.Android's Android.Media, Android.Net, Android.Locations, Android.Database and
// Android.Webkit, and for the Android support library (Android.Support.V4.*): only the types and members
// the mobile parts use. There is no device: players, managers and fragments are plain objects, and a
// Location is a plain data object; the connectivity manager reports this machine's network interfaces.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Runtime;

namespace Android.Media
{
	public enum Stream
	{
		Music = 3,
	}

	public enum AudioFocus
	{
		Gain = 1,
		GainTransient = 2,
		GainTransientMayDuck = 3,
		Loss = -1,
		LossTransient = -2,
		LossTransientCanDuck = -3,
	}

	public enum AudioFocusRequest
	{
		Failed = 0,
		Granted = 1,
	}

	public class AudioManager : Java.Lang.Object
	{
		public interface IOnAudioFocusChangeListener : IJavaObject
		{
			void OnAudioFocusChange (AudioFocus focusChange);
		}

		/// <summary>There is no audio device here: focus is never granted.</summary>
		public AudioFocusRequest RequestAudioFocus (IOnAudioFocusChangeListener l, Stream streamType, AudioFocus durationHint) => AudioFocusRequest.Failed;
	}

	/// <summary>A player with no audio output: it accepts its settings and raises no events.</summary>
	public class MediaPlayer : Java.Lang.Object
	{
		public event EventHandler Prepared;
		public event EventHandler Completion;
		public event EventHandler<ErrorEventArgs> Error;

		public void Reset () { }
		public void SetAudioStreamType (Stream streamtype) { }
		public void SetDataSource (Java.IO.FileDescriptor fd) { }
		public void SetDisplay (Java.Lang.Object sh) { }
		public void Prepare () { }
		public void PrepareAsync () { }
		public void Start () { }
		public void Pause () { }
		public void Stop () { }
		public void Release () { }

		public class ErrorEventArgs : EventArgs
		{
			public bool Handled { get; set; }
		}
	}
}

namespace Android.Net
{
	/// <summary>This machine's network state: the default network is its first network interface that is up (not loopback or a tunnel).</summary>
	public class ConnectivityManager : Java.Lang.Object
	{
		public NetworkInfo ActiveNetworkInfo {
			get {
				var network = System.Array.Find (System.Net.NetworkInformation.NetworkInterface.GetAllNetworkInterfaces (),
					x => x.OperationalStatus == System.Net.NetworkInformation.OperationalStatus.Up
						&& x.NetworkInterfaceType != System.Net.NetworkInformation.NetworkInterfaceType.Loopback
						&& x.NetworkInterfaceType != System.Net.NetworkInformation.NetworkInterfaceType.Tunnel);
				return network == null ? null : new NetworkInfo (network);
			}
		}
	}

	public class NetworkInfo : Java.Lang.Object
	{
		readonly System.Net.NetworkInformation.NetworkInterface m_network;

		internal NetworkInfo (System.Net.NetworkInformation.NetworkInterface network) { m_network = network; }

		public bool IsConnected => m_network.OperationalStatus == System.Net.NetworkInformation.OperationalStatus.Up;
	}

	public abstract class Uri : Java.Lang.Object
	{
		protected Uri (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }
	}
}

namespace Android.Locations
{
	public enum Availability
	{
		OutOfService = 0,
		TemporarilyUnavailable = 1,
		Available = 2,
	}

	/// <summary>A location fix as plain data.</summary>
	public class Location : Java.Lang.Object
	{
		float m_accuracy;

		public Location (string provider) { Provider = provider; }

		public Location (Location l)
		{
			Provider = l.Provider;
			Time = l.Time;
			Latitude = l.Latitude;
			Longitude = l.Longitude;
			HasAccuracy = l.HasAccuracy;
			m_accuracy = l.m_accuracy;
		}

		public string Provider { get; set; }
		/// <summary>UTC time of the fix, in milliseconds since 1970.</summary>
		public long Time { get; set; }
		public double Latitude { get; set; }
		public double Longitude { get; set; }
		public bool HasAccuracy { get; private set; }
		public float Accuracy {
			get => m_accuracy;
			set {
				m_accuracy = value;
				HasAccuracy = true;
			}
		}
	}

	public interface ILocationListener : IJavaObject
	{
		void OnLocationChanged (Location location);
		void OnProviderDisabled (string provider);
		void OnProviderEnabled (string provider);
		void OnStatusChanged (string provider, Availability status, Android.OS.Bundle extras);
	}

	public sealed class LocationProvider : Java.Lang.Object
	{
		public LocationProvider (string name) { Name = name; }
		public string Name { get; }
	}

	/// <summary>A device with no location providers; the methods are virtual so that a caller can supply fixes.</summary>
	public class LocationManager : Java.Lang.Object
	{
		public const string GpsProvider = "gps";
		public const string NetworkProvider = "network";

		public virtual Location GetLastKnownLocation (string provider) => null;
		public virtual LocationProvider GetProvider (string name) => null;
		public virtual void RequestLocationUpdates (string provider, long minTime, float minDistance, ILocationListener listener) { }
		public virtual void RemoveUpdates (ILocationListener listener) { }
	}
}

namespace Android.Database
{
	public interface ICursor : IJavaObject { }
}

namespace Android.Webkit
{
	public class WebViewClient : Java.Lang.Object
	{
		public virtual bool ShouldOverrideUrlLoading (WebView view, string url) => false;
	}

	public class WebView : Android.Views.View
	{
		public WebView (Context context) : base (context) { }
		public WebView (Context context, Android.Util.IAttributeSet attrs) : base (context, attrs) { }
		public bool HorizontalScrollBarEnabled { get; set; }
		public bool VerticalScrollBarEnabled { get; set; }
		public string Url { get; private set; }
		public WebViewClient Client { get; private set; }
		public void SetWebViewClient (WebViewClient client) => Client = client;
		/// <summary>
		/// Only records the address; unlike Android's WebView, nothing is fetched or shown.
		/// </summary>
		public void LoadUrl (string url) => Url = url;
	}
}

namespace Android.Support.V4.App
{
	public class Fragment : Java.Lang.Object
	{
		public Android.OS.Bundle Arguments { get; set; }
		public FragmentActivity Activity { get; internal set; }
		public FragmentManager ChildFragmentManager { get; } = new FragmentManager ();
		public string Tag { get; internal set; }

		/// <summary>Creates the fragment whose Java class name is given (see Java.Lang.Class.Name) with its default constructor.</summary>
		public static Fragment Instantiate (Context context, string fname, Android.OS.Bundle args)
		{
			var fragment = (Fragment) Activator.CreateInstance (Java.Lang.Class.ForName (fname).Type);
			fragment.Arguments = args;
			return fragment;
		}

		public virtual Android.Views.View OnCreateView (Android.Views.LayoutInflater inflater, Android.Views.ViewGroup container, Android.OS.Bundle savedInstanceState) => null;
		public virtual void OnCreate (Android.OS.Bundle savedInstanceState) { }
		public virtual void OnSaveInstanceState (Android.OS.Bundle outState) { }
	}

	public class DialogFragment : Fragment
	{
		public bool Cancelable { get; set; } = true;
		public Android.App.Dialog Dialog { get; private set; }

		public virtual Android.App.Dialog OnCreateDialog (Android.OS.Bundle savedInstanceState) => new Android.App.Dialog (Activity);

		public void Show (FragmentManager manager, string tag)
		{
			manager.BeginTransaction ().Add (this, tag).Commit ();
			Dialog = OnCreateDialog (null);
			Dialog.Show ();
		}

		public void Dismiss () => DismissAllowingStateLoss ();
		public void DismissAllowingStateLoss ()
		{
			Dialog?.Dismiss ();
			Activity?.SupportFragmentManager.BeginTransaction ().Remove (this).Commit ();
		}
	}

	/// <summary>Keeps the fragments added to it by tag (an activity's manager attaches them to it); transactions apply at Commit.</summary>
	public class FragmentManager : Java.Lang.Object
	{
		internal readonly Dictionary<string, Fragment> ByTag = new Dictionary<string, Fragment> ();
		internal FragmentActivity Activity;

		public IList<Fragment> Fragments => new List<Fragment> (ByTag.Values);
		public Fragment FindFragmentByTag (string tag) => tag != null && ByTag.TryGetValue (tag, out var fragment) ? fragment : null;
		public FragmentTransaction BeginTransaction () => new FragmentTransaction (this);
		/// <summary>
		/// Always false: Commit here runs its steps at once, so nothing is ever pending, while the
		/// support library runs queued transactions here and returns true when it ran any.
		/// </summary>
		public bool ExecutePendingTransactions () => false;
	}

	public class FragmentTransaction : Java.Lang.Object
	{
		readonly FragmentManager m_manager;
		readonly List<Action> m_steps = new List<Action> ();

		internal FragmentTransaction (FragmentManager manager) { m_manager = manager; }

		public FragmentTransaction Add (Fragment fragment, string tag) => Step (() => { fragment.Tag = tag; fragment.Activity = m_manager.Activity; m_manager.ByTag[tag] = fragment; });
		/// <summary>
		/// The container id is ignored and the fragment is only registered by tag, while Android
		/// puts the fragment's view in that container.
		/// </summary>
		public FragmentTransaction Add (int containerViewId, Fragment fragment, string tag) => Add (fragment, tag);
		public FragmentTransaction Remove (Fragment fragment) => Step (() => { if (fragment.Tag != null) m_manager.ByTag.Remove (fragment.Tag); });
		/// <summary>
		/// Hide, Show and the animation setters record nothing and change no view, unlike the
		/// support library.
		/// </summary>
		public FragmentTransaction Hide (Fragment fragment) => this;
		public FragmentTransaction Show (Fragment fragment) => this;
		public FragmentTransaction SetCustomAnimations (int enter, int exit) => this;
		public FragmentTransaction SetCustomAnimations (int enter, int exit, int popEnter, int popExit) => this;

		/// <summary>
		/// Runs the queued steps at once on the calling thread and returns 0; the support library
		/// schedules the transaction to run later and returns a negative number unless it was added
		/// to the back stack.
		/// </summary>
		public int Commit ()
		{
			foreach (var step in m_steps)
				step ();
			m_steps.Clear ();
			return 0;
		}

		FragmentTransaction Step (Action step)
		{
			m_steps.Add (step);
			return this;
		}
	}

	public class FragmentActivity : Android.App.Activity
	{
		public FragmentActivity () { SupportFragmentManager = new FragmentManager { Activity = this }; }
		public FragmentManager SupportFragmentManager { get; }
	}

	/// <summary>Placeholder: the parts only name it in a using alias.</summary>
	public static class NavUtils
	{
	}
}

namespace Android.Support.V4.Content
{
	/// <summary>Delivers broadcasts in-process to the receivers registered for the intent's action.</summary>
	public sealed class LocalBroadcastManager : Java.Lang.Object
	{
		static readonly LocalBroadcastManager s_instance = new LocalBroadcastManager ();
		readonly List<(BroadcastReceiver Receiver, IntentFilter Filter)> m_receivers = new List<(BroadcastReceiver, IntentFilter)> ();

		LocalBroadcastManager () { }

		public static LocalBroadcastManager GetInstance (Context context) => s_instance;

		public void RegisterReceiver (BroadcastReceiver receiver, IntentFilter filter)
		{
			lock (m_receivers)
				m_receivers.Add ((receiver, filter));
		}

		public void UnregisterReceiver (BroadcastReceiver receiver)
		{
			lock (m_receivers)
				m_receivers.RemoveAll (r => r.Receiver == receiver);
		}

		/// <summary>
		/// Calls each matching receiver at once on the calling thread and matches on the action
		/// alone; Android's LocalBroadcastManager posts delivery to the main thread and matches the
		/// intent against the whole filter.
		/// </summary>
		public bool SendBroadcast (Intent intent)
		{
			List<BroadcastReceiver> targets;
			lock (m_receivers)
				targets = m_receivers.FindAll (r => r.Filter.Action == intent.Action).ConvertAll (r => r.Receiver);
			foreach (var receiver in targets)
				receiver.OnReceive (Android.App.Application.Context, intent);
			return targets.Count != 0;
		}
	}
}

namespace Android.Support.V4.View
{
	public class GestureDetectorCompat : Java.Lang.Object
	{
		public GestureDetectorCompat (Context context, Android.Views.GestureDetector.IOnGestureListener listener) { }
		/// <summary>
		/// Never calls the listener and always returns false; the support library's detector
		/// reports gestures to its listener.
		/// </summary>
		public bool OnTouchEvent (Android.Views.MotionEvent e) => false;
	}
}

namespace Android.Support.V4.Widget
{
	/// <summary>Placeholder: the parts only import this namespace.</summary>
	public class DrawerLayout : Android.Views.ViewGroup
	{
		public DrawerLayout (Context context) : base (context) { }
	}
}
