/*
 * Tracks the device's best known position for a set of subscribers: the first subscriber starts
 * listening and the last one to leave stops it. Network fixes are requested every minute. GPS
 * starts at once when the network provider is missing or disabled, or after a delay otherwise;
 * each network fix stops GPS and schedules that delayed start again. Each incoming fix is copied,
 * sanity-checked and time-corrected, then compared with the kept fix by age, accuracy and
 * provider. Subscribers hear only when the kept object changes, and shared state is guarded by
 * locking on the manager instance.
 */
using Android.App;
using Android.Content;
using Android.Locations;
using Android.OS;
using Sytato.Utility;
using Sytato.Utility.Logging;
using Lorvinix.Mobile.Android.Utility.DateTime;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Availability = Android.Locations.Availability;
using Object = Java.Lang.Object;

namespace Lorvinix.Mobile.Android.Location
{
	public class OurLocationManager
	{
		static readonly Logger Log = LogManager.GetLogger(typeof(OurLocationManager).Name);

		/// <summary>
		/// The minimum interval between network updates requested from the platform: 1 minute =
		/// 60,000 ms.
		/// </summary>
		static readonly long s_networkUpdateFrequency = TimeUtility.MinutesToMilliseconds(1);

		/// <summary>
		/// The delay handed to the delayed GPS starter. Network events call CallSoon on it, and
		/// Stop cancels it.
		/// </summary>
		static readonly TimeSpan s_gpsFallbackDelay = TimeSpan.FromMinutes(5);

		static readonly long s_gpsUpdateFrequency = TimeUtility.MinutesToMilliseconds(5);

		/// <summary>
		/// A candidate more than 120,000 ms newer than the kept fix wins outright, one more than
		/// 120,000 ms older loses, and within that window accuracy decides.
		/// </summary>
		static readonly long s_locationTimeSignificance = TimeUtility.MinutesToMilliseconds(2);

		/// <summary>
		/// The largest accuracy loss, in metres, that a strictly newer fix from the same provider
		/// may have and still replace the kept one.
		/// </summary>
		const int c_locationAccuracySignificance = 200;

		/// <summary>
		/// Fix times below this epoch-millisecond value are treated as invalid and replaced during
		/// normalization.
		/// </summary>
		const long c_effective0CutoffTime = 946684800000L;

		readonly global::Android.Locations.LocationManager m_locationManager;

		/// <summary>
		/// Subscribers. The set's size going from 0 to 1 starts location services, and going back
		/// to 0 stops them. Adding the same listener twice leaves one entry.
		/// </summary>
		readonly HashSet<IOurLocationListener> m_locationListeners;

		readonly DelayedTaskCaller m_startGpsLocationListener;

		/// <summary>
		/// Non-null only while network updates are registered. The listener checks it, so callbacks
		/// arriving after Stop are ignored.
		/// </summary>
		ILocationListener m_networkLocationListener;

		/// <summary>
		/// Non-null only while GPS updates are registered, and checked the same way by the GPS
		/// listener.
		/// </summary>
		ILocationListener m_gpsLocationListener;

		/// <summary>
		/// The best fix kept so far. This class replaces it rather than editing it, so an instance
		/// already passed to subscribers keeps its values.
		/// </summary>
		NormalizedLocation m_currentLocation;

		public OurLocationManager()
		{
			m_locationManager = (global::Android.Locations.LocationManager)Application.Context.GetSystemService(Context.LocationService);
			m_locationListeners = new HashSet<IOurLocationListener>();
			// FromCurrentSynchronizationContext needs a synchronization context on the
			// constructing thread, so the manager must be created on one, such as the UI thread;
			// the delayed GPS start then runs there.
			m_startGpsLocationListener = new DelayedTaskCaller(s_gpsFallbackDelay, () =>
				{
					lock (this)
					{
						// The cancellation request may have been dropped if the callback occurred just after the delay. Only start gps if we're still around
						if (m_startGpsLocationListener != null)
						{
							StartGpsLocationListener();
						}
					}
				}, TaskScheduler.FromCurrentSynchronizationContext());
		}

		public virtual NormalizedLocation CurrentLocation
		{
			get
			{
				// May return null until a valid last-known location or fix has been accepted.
				lock (this)
				{
					return m_currentLocation;
				}
			}
		}

		public virtual void AddLocationListener(IOurLocationListener listener)
		{
			lock (this)
			{
				// Start runs before the add, while the set is still empty. A location notification
				// raised by Start therefore reaches only existing listeners, not this new one.
				if (m_locationListeners.Count == 0)
				{
					Start();
				}

				m_locationListeners.Add(listener);
			}
		}

		public virtual void RemoveLocationListener(IOurLocationListener listener)
		{
			lock (this)
			{
				// Removing an unknown listener from an empty set still calls Stop, which does
				// nothing when neither platform listener is registered.
				m_locationListeners.Remove(listener);

				if (m_locationListeners.Count == 0)
				{
					Stop();
				}
			}
		}

		void Start()
		{
			lock (this)
			{
				// Repeated calls do nothing while either platform listener is registered.
				if (m_networkLocationListener == null && m_gpsLocationListener == null)
				{
					var previousLocation = m_currentLocation;

					// GPS is merged first and network second. With equal times and accuracy the
					// network candidate loses, because GetMostReliableLocation needs a strictly
					// positive time delta to break a tie.
					m_currentLocation = GetMostReliableLocation(NormalizeLocationCandidate(GetLastKnownLocation(LocationManager.GpsProvider)), m_currentLocation);
					m_currentLocation = GetMostReliableLocation(NormalizeLocationCandidate(GetLastKnownLocation(LocationManager.NetworkProvider)), m_currentLocation);
					Log.Info("Starting location services, last known location: " + m_currentLocation);

					if (!ReferenceEquals(previousLocation, m_currentLocation))
					{
						NotifyLocationUpdated();

					}

					StartNetworkLocationListener();
				}
			}
		}

		void Stop()
		{
			lock (this)
			{
				if (m_networkLocationListener != null)
				{
					Log.Info("Stopping network listener");
					m_locationManager.RemoveUpdates(m_networkLocationListener);
					m_networkLocationListener = null;
					// Cancelling here keeps a pending GPS start from firing after the last
					// subscriber has left.
					m_startGpsLocationListener.Cancel();
				}

				if (m_gpsLocationListener != null)
				{
					Log.Info("Stopping gps listener");
					StopGpsLocationListener();
				}
			}
		}

		public static string LocationToDebugString(global::Android.Locations.Location location)
		{
			return location == null ? null : "Location[Provider=" + location.Provider + ",Time=" + location.Time + ",Latitude=" + location.Latitude + ",Longitude=" + location.Longitude + ",HasAccuracy=" + location.HasAccuracy + ",Accuracy=" + location.Accuracy + "]";
		}

		void StartNetworkLocationListener()
		{
			// providerExists also becomes the outcome. It turns false if the provider is missing
			// or the update request throws, and either case starts GPS immediately. If a network
			// listener is already registered, nothing happens.
			var providerExists = HasLocationProvider(LocationManager.NetworkProvider);

			if (providerExists && m_networkLocationListener == null)
			{
				Log.Info("Starting network listener");

				ILocationListener listener = new NetworkLocationListener(this);

				providerExists = RequestLocationUpdates(LocationManager.NetworkProvider, s_networkUpdateFrequency, listener);

				if (providerExists)
				{
					m_networkLocationListener = listener;
					// On success, any running GPS is stopped and its delayed start is scheduled.
					ScheduleGpsAsNetworkFallback();
				}
			}

			if (!providerExists)
			{
				Log.Info("Network location provider does not exist");
				StartGpsAsNetworkFallback();
			}
		}

		void StartGpsAsNetworkFallback()
		{
			m_startGpsLocationListener.CallNow();
		}

		void ScheduleGpsAsNetworkFallback()
		{
			// Stopping GPS first means that while network fixes keep arriving, only the network
			// provider is active.
			StopGpsLocationListener();

			m_startGpsLocationListener.CallSoon();
		}

		void StartGpsLocationListener()
		{
			// This clears any pending scheduled start, because GPS is being started now.
			m_startGpsLocationListener.Cancel();

			var providerExists = HasLocationProvider(LocationManager.GpsProvider);

			if (providerExists && m_gpsLocationListener == null)
			{
				Log.Info("Starting gps listener");

				ILocationListener listener = new GpsLocationListener(this);

				providerExists = RequestLocationUpdates(LocationManager.GpsProvider, s_gpsUpdateFrequency, listener);

				if (providerExists)
				{
					m_gpsLocationListener = listener;
				}
			}

			if (!providerExists)
			{
				Log.Info("Gps location provider does not exist");
			}
		}

		void StopGpsLocationListener()
		{
			if (m_gpsLocationListener != null)
			{
				Log.Info("Stopping gps listener");
				m_locationManager.RemoveUpdates(m_gpsLocationListener);
				m_gpsLocationListener = null;
			}
		}

		void DidUpdateToLocation(global::Android.Locations.Location newLocationRaw)
		{
			// This is reached only from the platform listeners, which hold the manager's lock.
			var previousLocation = m_currentLocation;

			// Clamping the kept fix's time to now first stops a future-dated kept fix from beating
			// every candidate by the two-minute rule.
			NormalizeCurrentLocationTime();

			var normalizedNewLocation = NormalizeLocationCandidate(newLocationRaw);

			NormalizedLocation newLocation = GetMostReliableLocation(normalizedNewLocation, m_currentLocation);

			// previousLocation was taken before clamping. If clamping replaced the kept fix and
			// the candidate lost, newLocation is the clamped copy, so subscribers are still
			// notified.
			if (!ReferenceEquals(previousLocation, newLocation))
			{
				m_currentLocation = newLocation;
				NotifyLocationUpdated();
			}
		}

		void NotifyLocationUpdated()
		{
			lock (this)
			{
				// Iterating a snapshot lets a subscriber add or remove listeners inside its
				// callback, because the lock is re-entrant on the same thread.
				foreach (var listener in m_locationListeners.ToList())
				{
					listener.OnLocationChanged(m_currentLocation);
				}
			}
		}

		/// <summary>
		/// Determine which location is the most reliable, taking into account provider, age, and accuracy.
		/// </summary>
		static NormalizedLocation GetMostReliableLocation(NormalizedLocation newLocation, NormalizedLocation lastReliableLocation)
		{
			if (newLocation != null)
			{
				if (lastReliableLocation == null)
				{
					return newLocation;
				}

				// With a 120,000 ms window, a candidate 150,000 ms newer wins outright, while one
				// 150,000 ms older falls through and is discarded whatever its accuracy.
				var newTimeDelta = newLocation.Location.Time - lastReliableLocation.Location.Time;
				if (newTimeDelta > s_locationTimeSignificance)
				{
					return newLocation;
				}

				if (newTimeDelta >= -s_locationTimeSignificance)
				{
					// The cast truncates toward zero, so 10.0 m against 10.9 m gives 0. A
					// candidate must be at least 1 m better to win on accuracy alone.
					var accuracyDelta = (int)(newLocation.Location.Accuracy - lastReliableLocation.Location.Accuracy);
					if (accuracyDelta < 0)
					{
						return newLocation;
					}

					// A candidate that is not more accurate can win only if it is strictly newer.
					if (newTimeDelta > 0)
					{
						if (accuracyDelta == 0)
						{
							return newLocation;
						}

						// For example, a candidate 60,000 ms newer and 150 m worse from the same
						// provider replaces the kept fix. At 250 m worse, or from another
						// provider, it does not.
						if (accuracyDelta <= c_locationAccuracySignificance)
						{
							// Java's Objects.equals treats two null providers as equal.
							if (Java.Util.Objects.Equals(newLocation.Location.Provider, lastReliableLocation.Location.Provider))
							{
								return newLocation;
							}
						}
					}
				}
			}

			// This is reached when the candidate is null or loses. It yields null only if both
			// inputs are null.
			return lastReliableLocation;
		}

		// This should not really happen but protects against bad clocks
		void NormalizeCurrentLocationTime()
		{
			var now = DateTimeUtility.ToUnixTimestamp(DateTime.UtcNow);
			if (m_currentLocation != null && m_currentLocation.Location.Time > now)
			{
				// The code copies the kept Location instead of editing it, because subscribers may
				// already hold that object. The raw fix is carried over unchanged.
				var newLocation = new global::Android.Locations.Location(m_currentLocation.Location);
				newLocation.Time = now;

				m_currentLocation = new NormalizedLocation(newLocation, m_currentLocation.RawLocation);
			}
		}

		/// <summary>
		/// Protects us from dodgy location values; dodgy coordinates return null and dodgy times are reset
		/// to the previous or the current time.
		/// </summary>
		NormalizedLocation NormalizeLocationCandidate(global::Android.Locations.Location rawLocation)
		{
			// Working on a copy leaves the provider's object, kept as RawLocation, untouched when
			// the time is reset.
			var candidate = rawLocation == null ? null : new global::Android.Locations.Location(rawLocation);

			// Take out invalid values
			if (candidate != null)
			{
				if (candidate.Latitude == 0 && candidate.Longitude == 0)
				{
					Log.Warn("Location is 0,0, presuming bad data and considering null, rawloc= " + LocationToDebugString(rawLocation));
					candidate = null;
				}
				else if (candidate.Latitude < -90 || candidate.Latitude > 90 || candidate.Longitude < -180 || candidate.Longitude > 180)
				{
					Log.Warn("Location has invalid coordinates, considering null, rawloc= " + LocationToDebugString(rawLocation));
					candidate = null;
				}
			}

			// Ensure the time is valid
			if (candidate != null)
			{
				var now = DateTimeUtility.ToUnixTimestamp(DateTime.UtcNow);

				// For example, with a kept fix at time T, a future-dated candidate is given time
				// T. Its delta is then 0, so it wins only by being at least 1 m more accurate.
				if (candidate.Time > now)
				{
					if (m_currentLocation != null)
					{
						var currentTime = m_currentLocation.Location.Time;

						Log.Warn("Location is newer than the current time, resetting to the last time of " + currentTime + ", rawloc= " + LocationToDebugString(rawLocation));
						candidate.Time = currentTime;
					}
					else
					{
						Log.Warn("Location is newer than the current time and no previous fix, so setting to now " + now + ", rawloc= " + LocationToDebugString(rawLocation));
						candidate.Time = now;
					}
				}
				else if (candidate.Time < c_effective0CutoffTime)
				{
					if (m_currentLocation != null)
					{
						var currentTime = m_currentLocation.Location.Time;

						Log.Warn("Location is older than cutoff date, resetting to the last time of " + currentTime + ", rawloc= " + LocationToDebugString(rawLocation));
						candidate.Time = currentTime;
					}
					else
					{
						Log.Warn("Location is older than the cutoff date and no previous fix, so setting to now " + now + ", rawloc= " + LocationToDebugString(rawLocation));
						candidate.Time = now;
					}
				}
			}

			// Null means the candidate was rejected. GetMostReliableLocation then keeps the
			// current fix.
			return candidate == null ? null : new NormalizedLocation(candidate, rawLocation);
		}

		global::Android.Locations.Location GetLastKnownLocation(string provider)
		{
			try
			{
				// Yields null when the provider is absent or permission is refused, so Start sees
				// no candidate.
				return HasLocationProvider(provider) ? m_locationManager.GetLastKnownLocation(provider) : null;
			}
			catch (Java.Lang.SecurityException)
			{
				return null;
			}
		}

		bool HasLocationProvider(string provider)
		{
			try
			{
				// A missing provider, a SecurityException and an ArgumentException all count as
				// unavailable.
				return m_locationManager.GetProvider(provider) != null;
			}
			catch (Java.Lang.SecurityException e)
			{
				Log.Info("Failed to get location provider " + provider, e);
			}
			catch (ArgumentException e)
			{
				Log.Info("Failed to get location provider " + provider, e);
			}

			return false;
		}

		bool RequestLocationUpdates(string provider, long updateFrequency, ILocationListener locationListener)
		{
			try
			{
				// A minimum distance of 0 means updates are limited only by time. Returning false
				// on an exception lets callers fall back to GPS.
				m_locationManager.RequestLocationUpdates(provider, updateFrequency, 0, locationListener);

				return true;
			}
			catch (ArgumentException e)
			{
				Log.Info("Failed to request location updates from " + provider + " provider", e);
			}
			catch (Java.Lang.SecurityException e)
			{
				Log.Info("Failed to request location updates from " + provider + " provider", e);
			}

			return false;
		}

		/// <summary>
		/// Network provider events drive the GPS fallback: enabling the provider stops GPS and
		/// schedules its delayed start, and disabling it starts GPS at once.
		/// </summary>
		class NetworkLocationListener : Object, ILocationListener
		{
			readonly OurLocationManager m_instance;

			public NetworkLocationListener(OurLocationManager instance)
			{
				m_instance = instance;
			}

			public void OnStatusChanged(string provider, Availability status, Bundle extras)
			{
				Log.Debug("Status of " + provider + " changed to " + status + ", extras: " + extras);
			}

			public void OnProviderEnabled(string provider)
			{
				Log.Debug("Provider is now enabled: " + provider);
				m_instance.ScheduleGpsAsNetworkFallback();
			}

			public void OnProviderDisabled(string provider)
			{
				Log.Debug("Provider is now disabled: " + provider);
				m_instance.StartGpsAsNetworkFallback();
			}

			public void OnLocationChanged(global::Android.Locations.Location location)
			{
				lock (m_instance)
				{
					// This drops fixes that arrive after Stop has cleared the field. Each accepted
					// fix stops GPS and reschedules its start before the fix is merged.
					if (m_instance.m_networkLocationListener != null)
					{
						Log.Info("Location changed to " + LocationToDebugString(location));
						m_instance.ScheduleGpsAsNetworkFallback();
						m_instance.DidUpdateToLocation(location);
					}
				}
			}
		}

		/// <summary>
		/// GPS provider changes are only logged; only network provider events affect the fallback.
		/// </summary>
		class GpsLocationListener : Object, ILocationListener
		{
			readonly OurLocationManager m_instance;

			public GpsLocationListener(OurLocationManager instance)
			{
				m_instance = instance;
			}

			public void OnStatusChanged(string provider, Availability status, Bundle extras)
			{
				Log.Debug("Status of " + provider + " changed to " + status + ", extras: " + extras);
			}

			public void OnProviderEnabled(string provider)
			{
				Log.Debug("Provider is now enabled: " + provider);
			}

			public void OnProviderDisabled(string provider)
			{
				Log.Debug("Provider is now disabled: " + provider);
			}

			public void OnLocationChanged(global::Android.Locations.Location location)
			{
				lock (m_instance)
				{
					if (m_instance.m_gpsLocationListener != null)
					{
						Log.Info("Location changed to " + LocationToDebugString(location));
						m_instance.DidUpdateToLocation(location);
					}
				}
			}
		}

		/// <summary>
		/// Adapts a delegate to a subscriber. The set compares these by reference, so keep the
		/// instance in order to remove it later.
		/// </summary>
		public class ActionOurLocationListener : IOurLocationListener
		{
			readonly Action<NormalizedLocation> m_fn;

			public ActionOurLocationListener(Action<NormalizedLocation> fn)
			{
				m_fn = fn;
			}

			public void OnLocationChanged(NormalizedLocation location)
			{
				m_fn(location);
			}
		}

		public interface IOurLocationListener
		{
			/// <summary>
			/// Called while the manager's lock is held. The location passed is never null.
			/// </summary>
			void OnLocationChanged(NormalizedLocation location);
		}
	}
}
