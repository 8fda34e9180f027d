/*
 * Holds two non-null fixes: a corrected copy that consumers read as the location, and the
 * unmodified provider fix it came from. The internal constructor keeps creation inside this
 * assembly.
 */
using Android.Locations;
using Sytato.Utility;

namespace Lorvinix.Mobile.Android.Location
{
	public class NormalizedLocation
	{
		readonly global::Android.Locations.Location m_normalizedLocation;

		readonly global::Android.Locations.Location m_rawLocation;

		internal NormalizedLocation(global::Android.Locations.Location normalizedLocation, global::Android.Locations.Location rawLocation)
		{
			Verify.IsNotNull(normalizedLocation);
			Verify.IsNotNull(rawLocation);

			m_normalizedLocation = normalizedLocation;
			m_rawLocation = rawLocation;
		}

		public virtual global::Android.Locations.Location Location
		{
			get { return m_normalizedLocation; }
		}

		public virtual global::Android.Locations.Location RawLocation
		{
			get { return m_rawLocation; }
		}

		public override string ToString()
		{
			// Both fixes are printed with the manager's formatter, so logs show the adjusted and
			// original times side by side.
			return "NormalizedLocation= " + OurLocationManager.LocationToDebugString(m_normalizedLocation) + ", RawLocation= " + OurLocationManager.LocationToDebugString(m_rawLocation);
		}
	}
}
