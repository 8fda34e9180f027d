/*
 * Looks up application-wide resources by key and returns default when no Application is running.
 * The frozen variant passes any resource it finds through FreezableUtility.Frozen.
 */
using System.Windows;
using JetBrains.Annotations;

namespace Sytato.Utility.Windows
{
	public static class ApplicationResourceUtility
	{
		[CanBeNull]
		public static T FindResource<T>([NotNull] object key)
		{
			if(Application.Current == null)
				return default(T);

			return (T) Application.Current.FindResource(key);
		}

		[CanBeNull]
		public static T FindFrozenResource<T>([NotNull] object key) where T : Freezable
		{
			var tResource = FindResource<T>(key);
			if(tResource != null)
				return FreezableUtility.Frozen(tResource);

			return default(T);
		}
	}
}
