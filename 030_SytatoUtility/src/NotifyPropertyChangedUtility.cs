/*
 * Null-safe raising and name filtering for property-changed notifications.
 */
using System.ComponentModel;

namespace Sytato.Utility
{
	public static class NotifyPropertyChangedUtility
	{
		public static void Raise(this PropertyChangedEventHandler eventHandler, object sender, string propertyName)
		{
			if (eventHandler != null)
			{
				eventHandler(sender, new PropertyChangedEventArgs(propertyName));
			}
		}

		/// <summary>
		/// A null or empty PropertyName means that all properties changed, so it matches any
		/// requested name.
		/// </summary>
		public static bool HasChanged(this PropertyChangedEventArgs e, string propertyName)
		{
			string changedProperty = e.PropertyName;
			return string.IsNullOrEmpty(changedProperty) || (propertyName == changedProperty);
		}

		public static bool HasChanged(this PropertyChangedEventArgs e, params string[] propertyNames)
		{
			string changedProperty = e.PropertyName;
			// Also matches when the changed name equals any one of the given names.
			return string.IsNullOrEmpty(changedProperty) || (System.Array.IndexOf(propertyNames, changedProperty) >= 0);
		}
	}
}
