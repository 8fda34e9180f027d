/*
 * Turns a Bundle into a single line of "key=value" pairs separated by ", ", formatted with
 * invariant culture, for debug logging.
 */
using Android.OS;
using Sytato.Utility;
using Sytato.Utility.IfNotNull;
using System.Linq;

namespace Lorvinix.Mobile.Android
{
	public static class DebugUtility
	{
		public static string ToDebugString(this Bundle bundle)
		{
			return Sytato.Utility.StringUtility.Join(bundle.IfNotNull(e => e.KeySet()).EmptyIfNull().Select(x => Sytato.Utility.StringUtility.FormatInvariant("{0}={1}", x, bundle.Get(x))), ", ");
		}
	}
}
