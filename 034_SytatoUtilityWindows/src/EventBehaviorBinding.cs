using System;
using System.Windows;
using System.Windows.Data;

namespace Sytato.Utility.Windows
{
	/// <summary>
	/// Utility class to create bindings to a behavior, that will be executed when the given event has been raised.
	/// </summary>
	public static class EventBehaviorBinding
	{

		#region "Dependency properties"

		public static readonly DependencyProperty EventProperty = DependencyPropertyUtility.RegisterAttached<RoutedEvent, DependencyObject>(typeof(EventBehaviorBinding), "Event", null, EventChanged);

		public static readonly DependencyProperty BehaviorProperty = DependencyPropertyUtility.RegisterAttached<IBehavior, DependencyObject>(typeof(EventBehaviorBinding), "Behavior", null);

		public static readonly DependencyProperty EventArgsConverterProperty = DependencyPropertyUtility.RegisterAttached<IValueConverter, DependencyObject>(typeof(EventBehaviorBinding), "EventArgsConverter", null);


		public static RoutedEvent GetEvent(DependencyObject dependencyObject)
		{
			return (RoutedEvent)dependencyObject.GetValue(EventProperty);
		}

		public static void SetEvent(DependencyObject dependencyObject, RoutedEvent value)
		{
			dependencyObject.SetValue(EventProperty, value);
		}

		public static IBehavior GetBehavior(DependencyObject dependencyObject)
		{
			return (IBehavior)dependencyObject.GetValue(BehaviorProperty);
		}

		public static void SetBehavior(DependencyObject dependencyObject, IBehavior value)
		{
			dependencyObject.SetValue(BehaviorProperty, value);
		}

		public static IValueConverter GetEventArgsConverter(DependencyObject dependencyObject)
		{
			return (IValueConverter)dependencyObject.GetValue(EventArgsConverterProperty);
		}

		public static void SetEventArgsConverter(DependencyObject dependencyObject, IValueConverter value)
		{
			dependencyObject.SetValue(EventArgsConverterProperty, value);
		}

		#endregion "Dependency properties"

		#region "EventChanged"

		// EventChanged: We register an event handler when the attached property is set on a target (such as IInputElement), and unregister
		// the event handler when it is removed (or set to null). We have the Behaviors execute with the
		// event args as the binding source. IValueConverter is provided as a convenient mechanism by which you can transform the
		// event args before handing it off to the Execute(object value) method by setting the "EventArgsConverter" attached property.
		private static void EventChanged(DependencyObject obj, RoutedEvent eventOld, RoutedEvent eventNew)
		{
			// The cast throws unless the target is an IInputElement, so the Event property can
			// only be attached to such elements.
			IInputElement element = (IInputElement)obj;

			// First remove the old event handler.
			if (eventOld != null)
				element.RemoveHandler(eventOld, new RoutedEventHandler(OurEventHandler));

			// Setting the event to null only unsubscribes and leaves the behavior unused.
			if (eventNew != null)
				element.AddHandler(eventNew, new RoutedEventHandler(OurEventHandler));
		}

		#endregion// EventChanged

		#region "OurEventHandler"

		// The controller's handler of the event - this does the conversion of event to command.
		private static void OurEventHandler(object sender, EventArgs e)
		{
			DependencyObject obj = sender as DependencyObject;

			if (obj != null)
			{
				// Find the behavior of interest...
				IBehavior behavior = obj.GetValue(BehaviorProperty) as IBehavior;

				// Nothing runs when no behavior is attached, even though the handler stays
				// subscribed.
				if (behavior != null)
				{
					// Without an EventArgsConverter the behavior is executed with the event args
					// as they are.
					object eventData = e;

					// Run it through a value converter that we're using to allow for transforming the event args
					IValueConverter evtargsConvertor = obj.GetValue(EventArgsConverterProperty) as IValueConverter;

					if (evtargsConvertor != null)
					{
						// The converter receives the raw event args with no target type or
						// parameter, and uses the current culture.
						eventData = evtargsConvertor.Convert(e, typeof(object), null, System.Globalization.CultureInfo.CurrentCulture);
					}

					// Execute the behavior
					behavior.Execute(eventData);
				}
			}
		}

		#endregion// OurEventHandler

	}
}
