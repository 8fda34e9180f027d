using System;
using System.Windows.Controls;

using JetBrains.Annotations;
namespace Sytato.Utility.Windows
{
	/// <summary>
	/// Helper methods for ContentControl-derived instances.
	/// </summary>
	public static class ContentControlUtility
	{
		/// <summary>
		/// Gets the content as an instance of T.
		/// This wrapper ensures that the content is null or of the correct type.
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="control">The control.</param>
		/// <returns></returns>
		[CanBeNull]
		public static T GetContent<T>(this ContentControl control) where T : class
		{
			var content = control.Content;
			try
			{
				// A cast failure is rethrown unless the content is WPF's disconnected-item
				// placeholder, which is returned as null instead.
				return (T)content;
			}
			catch (InvalidCastException)
			{
				// Work-around for a goofiness in .NET 4.5 
				// http://connect.microsoft.com/VisualStudio/feedback/details/734670/selectedvalue-property-on-combobox-returns-namedobject
				if (content.GetType().Name == "NamedObject" && content.ToString() == "{DisconnectedItem}")
					return null;

				throw;
			}
		}
	}
}
