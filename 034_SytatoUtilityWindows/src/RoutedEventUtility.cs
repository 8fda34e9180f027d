using System.Windows;

namespace Sytato.Utility.Windows
{
	public static class RoutedEventUtility
	{
		/// <summary>
		/// Add a type-safe event within a control.
		/// </summary>
		/// <typeparam name="THandlerEventArgs">Event arguments.</typeparam>
		/// <typeparam name="TOwner">Owner of the event.</typeparam>
		/// <param name="strName">Name of the event</param>
		/// <param name="routingStrategy">Routing strategy</param>
		/// <returns>The routed event</returns>
		public static RoutedEvent RegisterRoutedEvent<THandlerEventArgs, TOwner>(string strName, RoutingStrategy routingStrategy)
			where THandlerEventArgs : System.Windows.RoutedEventArgs
		{
			// Registers with the generic handler type, so handlers must take THandlerEventArgs.
			return EventManager.RegisterRoutedEvent(strName, routingStrategy, typeof(RoutedEventHandler<THandlerEventArgs>), typeof(TOwner));
		}
	}
}
