/*
 * Tests OurLocationManager against a FakeLocationManager, reached through a FakeContext installed
 * as Application.Context. The fake offers only the network provider. It keeps the listener passed
 * to RequestLocationUpdates in Network and records removed listeners, so Report can push fixes
 * through that listener. The tests check seeding from the last-known fix, which of competing fixes
 * is kept, rejected coordinates, and clamped times.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Android.Locations;
using Lorvinix.Mobile.Android.Location;
using Xunit;

namespace Lorvinix.Mobile.Android.Tests
{
	public sealed class LocationTests
	{
		/// <summary>
		/// Static, so it is read once and all fix times are offsets from the same instant.
		/// </summary>
		static readonly long s_now = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
		readonly FakeLocationManager m_device = new FakeLocationManager();
		readonly List<NormalizedLocation> m_fixes = new List<NormalizedLocation>();
		readonly OurLocationManager m_manager;
		readonly OurLocationManager.ActionOurLocationListener m_listener;

		public LocationTests()
		{
			// The thread gets a synchronization context and the fake context is installed before
			// the manager is constructed, because the constructor runs after them.
			SynchronizationContext.SetSynchronizationContext(new SynchronizationContext());
			global::Android.App.Application.Context = new FakeContext(m_device);
			m_manager = new OurLocationManager();
			m_listener = new OurLocationManager.ActionOurLocationListener(m_fixes.Add);
		}

		[Fact]
		public void StartsFromTheLastKnownFixAndStopsWithTheLastListener()
		{
			// A one-minute-old last-known fix seeds CurrentLocation without reaching the listener,
			// so m_fixes stays empty.
			m_device.LastKnown[LocationManager.NetworkProvider] = Fix("network", s_now - 60000, 10, 50);
			m_manager.AddLocationListener(m_listener);
			Assert.Equal(10, m_manager.CurrentLocation.Location.Latitude);
			Assert.Empty(m_fixes);
			Assert.NotNull(m_device.Network);

			// Removing the only listener makes the manager call RemoveUpdates with the network
			// listener.
			m_manager.RemoveLocationListener(m_listener);
			Assert.Contains(m_device.Network, m_device.Removed);
		}

		[Fact]
		public void KeepsTheMoreReliableFix()
		{
			m_manager.AddLocationListener(m_listener);
			// Trace: the 10-minute-old network fix is kept. The newer GPS fix at accuracy 150 is
			// not kept. The network fix at 250 replaces the current one, as does the GPS fix at
			// 5000. The oldest fix is not kept despite accuracy 1. The listener saw three fixes.
			Report(Fix("network", s_now - 600000, 1, 100));
			Report(Fix("gps", s_now - 540000, 2, 150));
			Assert.Equal(1, m_manager.CurrentLocation.Location.Latitude);
			Report(Fix("network", s_now - 540000, 3, 250));
			Assert.Equal(3, m_manager.CurrentLocation.Location.Latitude);
			Report(Fix("gps", s_now - 200000, 4, 5000));
			Assert.Equal(4, m_manager.CurrentLocation.Location.Latitude);
			Report(Fix("gps", s_now - 900000, 5, 1));
			Assert.Equal(4, m_manager.CurrentLocation.Location.Latitude);
			Assert.Equal(3, m_fixes.Count);
		}

		[Fact]
		public void RejectsBadCoordinatesAndClampsBadTimes()
		{
			m_manager.AddLocationListener(m_listener);
			// A fix at latitude 0, longitude 0 and a fix at latitude 91 both leave CurrentLocation
			// null.
			var zero = Fix("network", s_now - 60000, 0, 0);
			zero.Longitude = 0;
			Report(zero);
			Report(Fix("network", s_now - 60000, 91, 10));
			Assert.Null(m_manager.CurrentLocation);

			// A fix stamped 1 s after the Unix epoch is kept, but its normalized time is clamped
			// into [s_now, s_now + 60 s]. RawLocation is the very object reported and keeps its
			// original time, so the clamped time lives on a separate Location.
			var early = Fix("network", 1000, 10, 10);
			Report(early);
			Assert.InRange(m_manager.CurrentLocation.Location.Time, s_now, s_now + 60000);
			Assert.Same(early, m_manager.CurrentLocation.RawLocation);
			Assert.Equal(1000, early.Time);

			var current = m_manager.CurrentLocation.Location.Time;
			// A fix an hour in the future leaves both the time and the latitude of the current fix
			// unchanged.
			Report(Fix("network", s_now + 3600000, 20, 10));
			Assert.Equal(current, m_manager.CurrentLocation.Location.Time);
			Assert.Equal(10, m_manager.CurrentLocation.Location.Latitude);
		}

		void Report(global::Android.Locations.Location fix) => m_device.Network.OnLocationChanged(fix);

		static global::Android.Locations.Location Fix(string provider, long time, double latitude, float accuracy)
			=> new global::Android.Locations.Location(provider) { Time = time, Latitude = latitude, Longitude = 5, Accuracy = accuracy };

		sealed class FakeLocationManager : LocationManager
		{
			public readonly Dictionary<string, global::Android.Locations.Location> LastKnown = new Dictionary<string, global::Android.Locations.Location>();
			public readonly List<ILocationListener> Removed = new List<ILocationListener>();
			public ILocationListener Network;

			/// <summary>
			/// Only the network provider exists; any other name gets null.
			/// </summary>
			public override LocationProvider GetProvider(string name) => name == NetworkProvider ? new LocationProvider(name) : null;
			public override global::Android.Locations.Location GetLastKnownLocation(string provider) => LastKnown.TryGetValue(provider, out var fix) ? fix : null;
			public override void RequestLocationUpdates(string provider, long minTime, float minDistance, ILocationListener listener) => Network = listener;
			public override void RemoveUpdates(ILocationListener listener) => Removed.Add(listener);
		}

		sealed class FakeContext : global::Android.App.Application
		{
			readonly LocationManager m_locationManager;
			public FakeContext(LocationManager locationManager) { m_locationManager = locationManager; }
			/// <summary>
			/// The fake location manager is returned only for LocationService; every other service
			/// is null.
			/// </summary>
			public override Java.Lang.Object GetSystemService(string name) => name == LocationService ? m_locationManager : null;
		}
	}
}
