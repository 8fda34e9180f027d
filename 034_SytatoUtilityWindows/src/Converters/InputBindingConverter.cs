using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;

namespace Sytato.Utility.Windows.Converters
{
	/// <summary>
	/// Turns a flat list of values into InputBindings: each InputBinding starts a new entry and the
	/// values after it fill its command parameter, then its command target.
	/// </summary>
	internal sealed class InputBindingConverter : IMultiValueConverter
	{
		public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
		{
			// There may be an array of InputBinding and/or command parameter objects.
			var listInputBindings = new List<InputBinding>();
			int cOf = values.Length;
			// No values gives an empty array; a null first value also gives an empty array, since
			// the loop only runs when the first item is an InputBinding.
			if (cOf == 0)
				return listInputBindings.ToArray();

			// Just clone the first one...
			var inputBinding = values[0] as InputBinding;
			if (inputBinding != null)
			{
				// Set up the first one.
				inputBinding = CommandUtility.CloneInputBinding(inputBinding);

				// Use the next two objects, if they are available.
				bool bParameterSet = false;
				bool bTargetSet = false;

				// Loop through the items to build up the list of input bindings.
				for (int i = 1; i < cOf; ++i)
				{
					// A value is only used as parameter or target if the current binding has none
					// set already; once both are filled, further non-binding values are ignored.
					object oCurrent = values[i];
					var currentInputBinding = oCurrent as InputBinding;
					if (currentInputBinding != null)
					{
						// Flush the new InputBinding...
						listInputBindings.Add(inputBinding);
						inputBinding = CommandUtility.CloneInputBinding(currentInputBinding); // Note - we are cloning here just to ensure we are not dealing with something like a MarkupExtension...

						// Wait for the next parameter/target...
						bParameterSet = false;
						bTargetSet = false;
					}
					else if (!bParameterSet && inputBinding.CommandParameter == null)
					{
						inputBinding.CommandParameter = oCurrent;
						bParameterSet = true;
					}
					else if (!bTargetSet && inputBinding.CommandTarget == null)
					{
						var current = oCurrent as IInputElement;
						if (current != null)
						{
							inputBinding.CommandTarget = current;
							// Setting the target also marks the parameter slot as taken so no
							// later value overwrites it.
							bParameterSet = true; // If this target value was not null it is a command parameter...
							bTargetSet = true;
						}
						else
						{
							// Something has gone wrong somewhere. Stop with an array of nulls (?)...
							return null;
						}
					}
				}

				// Flush the last new InputBinding...
				listInputBindings.Add(inputBinding);
			}

			// Return an array of InputBinding...
			return listInputBindings.ToArray();
		}

		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
		{
			// Nothing to do here...
			return null;
		}
	}
}
