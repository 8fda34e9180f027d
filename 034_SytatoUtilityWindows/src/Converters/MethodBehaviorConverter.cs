using System;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using Sytato.Utility.Logging;
using Binding = System.Windows.Data.Binding;
using IValueConverter = System.Windows.Data.IValueConverter;

namespace Sytato.Utility.Windows.Converters
{
	/// <summary>
	/// Converts a name string into a behavior invoking the named method on the target object.
	/// </summary>
	internal sealed class MethodBehaviorConverter : IValueConverter
	{
		/// <summary>
		/// Create a behavior invoking the named method on the target object.
		/// </summary>
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// Both the target object and the method name are required; with either missing the
			// converter returns null and nothing is logged.
			if (value != null && parameter != null)
			{
				// Get the type.
				Type type = value.GetType();

				// Get the method name.
				string strMethodName = parameter.ToString();

				// Ignore methods on disconnected objects.
				if (type.Name == "NamedObject" && value.ToString() == "{DisconnectedItem}")
					return null;

				// Try to get the method.
				MethodInfo methodExecute = type.GetMethod(strMethodName, Type.EmptyTypes);
				// A parameterless method wins over any one-parameter overload of the same name,
				// giving a plain Behavior rather than Behavior<object>.
				if (methodExecute != null)
				{
					// Create the execution action.
					Action actionExecute = () => TryInvoke(methodExecute, value);

					// Look for the can execute method.
					string strCanMethodName = "Can" + strMethodName;
					// The guard is looked up as "Can" plus the method name, so binding "Save"
					// pairs with a CanSave bool property or a parameterless CanSave() returning
					// bool.
					MethodInfo methodCanExecute = null;

					// Try a property first...
					PropertyInfo propertyCanExecute = type.GetProperty(strCanMethodName, typeof(bool));
					// A bool property is preferred over a method; its getter is used so both cases
					// are invoked the same way through TryInvoke.
					if (propertyCanExecute != null)
						methodCanExecute = propertyCanExecute.GetGetMethod();

					// Then try a method with no parameters...
					if (methodCanExecute == null)
					{
						methodCanExecute = type.GetMethod(strCanMethodName, Type.EmptyTypes);
						// A parameterless Can method that does not return bool is ignored rather
						// than cast, so the behavior is built without a guard.
						if (methodCanExecute != null && methodCanExecute.ReturnType != typeof(bool))
							methodCanExecute = null;
					}

					// Create the can execute function.
					if (methodCanExecute != null)
						return new Behavior(actionExecute, () => (bool)TryInvoke(methodCanExecute, value));

					// Create the behavior.
					return new Behavior(actionExecute);
				}

				// Try to get the method by name with one parameter.
				try
				{
					// GetMethod without a signature throws AmbiguousMatchException when the name
					// is overloaded; that is swallowed and methodExecute keeps its null from the
					// first lookup, so the name ends up logged as not found.
					methodExecute = type.GetMethod(strMethodName);
				}
				catch (AmbiguousMatchException ex)
				{
					// Ignore...
				}

				if (methodExecute != null)
				{
					// Look for a method with one parameter.
					ParameterInfo[] parameters = methodExecute.GetParameters();
					// Only single-parameter methods are bound here; any other arity falls through
					// to the error log and null result.
					if (parameters.Length == 1)
					{
						// Get the parameter type.
						Type paramType = parameters[0].ParameterType;

						// Create the execution action.
						Action<object> actionExecute =
							obj =>
							TryInvoke(methodExecute, value, obj == null || paramType.IsAssignableFrom(obj.GetType())
															? obj
															: TypeDescriptor.GetConverter(paramType).ConvertFrom(null, CultureInfo.InvariantCulture, obj));

						// Look for the can execute method.
						string strCanMethodName = "Can" + strMethodName;
						// The one-parameter guard must take exactly the execute method's parameter
						// type and return bool, otherwise no guard is attached.
						MethodInfo methodCanExecute = type.GetMethod(strCanMethodName, new[] { paramType });
						if (methodCanExecute != null && methodCanExecute.ReturnType == typeof(bool))
						{
							// Create the behavior.
							Func<object, bool> actionCanExecute =
								obj =>
								(bool)TryInvoke(methodCanExecute, value, obj == null || paramType.IsAssignableFrom(obj.GetType())
																		 ? obj
																		 : TypeDescriptor.GetConverter(paramType).ConvertFrom(null, CultureInfo.InvariantCulture, obj));

							// Arguments that are not already assignable to the parameter type go
							// through its TypeConverter with the invariant culture, so a string
							// "5" can reach an int parameter.
							return new Behavior<object>(actionExecute, actionCanExecute);
						}

						// Create the behavior.
						return new Behavior<object>(actionExecute);
					}
				}

				// Not found.
				Log.Error("Type '{0}' has no matching method '{1}'.", type.Name, strMethodName);
			}

			return null;
		}

		/// <summary>
		/// Not supported.
		/// </summary>
		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return null;
		}

		#region helpers
		/// <summary>
		/// Reflection exceptions are rewrapped with the declaring type and method name so failures
		/// raised from a behavior show what was being called.
		/// </summary>
		private static object TryInvoke(MethodBase method, object obj, params object[] aobjParams)
		{
			try
			{
				// Invoke the method on the target object.
				return method.Invoke(obj, aobjParams);
			}
			catch (Exception ex)
			{
				// Wrap and rethrow the exception.
				throw new MethodBehaviorConverterException(StringUtility.FormatInvariant("Exception executing {0}.{1}", method.DeclaringType.FullName, method.Name), ex);
			}
		}

		/// <summary>
		/// Encapsulates an exception than occured while invoking a method reflectively.
		/// </summary>
		[Serializable]
		private class MethodBehaviorConverterException : Exception
		{
			/// <summary>
			/// Constructor.
			/// </summary>
			public MethodBehaviorConverterException(string message, Exception innerException)
				: base(message, innerException)
			{
			}
		}
		#endregion

		#region fields
		/// <summary>
		/// Logger for this class.
		/// </summary>
		private static readonly Logger Log = LogManager.GetLogger("MethodBehaviorConverter");
		#endregion
	}
}
