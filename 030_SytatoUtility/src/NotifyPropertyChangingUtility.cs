/*
 * Raises a property-changing event with the given name, but only when the handler is non-null.
 */
using System.ComponentModel;

namespace Sytato.Utility
{
	public static class NotifyPropertyChangingUtility
	{
		public static void Raise(this PropertyChangingEventHandler fn, object sender, string strPropertyName)
		{
			if (fn != null)
			{
				fn(sender, new PropertyChangingEventArgs(strPropertyName));
			}
		}
	}
}
