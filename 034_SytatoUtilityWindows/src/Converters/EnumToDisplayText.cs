using System;
using System.Globalization;
using System.Reflection;
using System.Resources;
using System.Windows;
using System.Windows.Data;

namespace Sytato.Utility.Windows.Converters
{
   /// <summary>
   /// Converts from the enum values to the localized string that is associated in the resources
   /// for that enum value.
   /// </summary>
   public class EnumToDisplayText : IValueConverter
   {
      /// <summary>
      /// Sets the type containing the strongly-typed localized strings
      /// </summary>
      public Type ResourcesType { get; set; }

      /// <summary>
      /// Optionally, sets a name of a module (e.g. Spotlight) to use for localized strings. 
      /// If set, localized strings are looked for of the form
      /// &lt;EnumName&gt;_&lt;EnumValue&gt;&lt;ModuleName&gt;, e.g.
      /// Enum_One (if there is no module name) or Enum_OneSpotlight (if there is).
      /// If a module-specific string is not found, &lt;EnumName&gt;_&lt;EnumValue&gt; is used.
      /// </summary>
      public string ModuleName { get; set; }

      /// <summary>
      /// Convert
      /// </summary>
      /// <returns>A <see cref="System.String"/> object containing the localized version of the enum.</returns>
      /// <exception cref="ArgumentException">if the value is not an enum.</exception>
      public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
      {
         // Only string targets with a non-null, non-empty value are converted; everything else
         // yields UnsetValue.
         if (targetType == typeof(string) && (value != null) && !((value as string) == string.Empty))
         {
            var enumType = value.GetType();
            // WPF passes this placeholder for containers whose item has been removed; it is not an
            // enum, so it is returned as null instead of throwing.
            if (enumType.Name == "NamedObject" && value.ToString() == "{DisconnectedItem}")
            {
               return null;
            }

            if (!enumType.IsEnum)
               throw new ArgumentException("value is not an Enum type.", "value");

            // Resources are optional here; without a ResourceManager the enum name itself is
            // shown.
            var resources = ResourcesType == null ? null : ResourcesType.InvokeMember("ResourceManager",
                                                      BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.GetProperty,
                                                      null,
                                                      null,
                                                      new object[0]) as ResourceManager;

            var strResource = default(string);
            if (resources != null)
            {
               if (ModuleName != null)
               {
                  // The module-specific key is tried first, then the plain key.
                  strResource = resources.GetString(enumType.Name + "_" + value + ModuleName);
               }
               if (strResource == null)
               {
                  strResource = resources.GetString(enumType.Name + "_" + value);
               }
            }

            // Without a string for it, the value's own name is displayed.
            if (strResource == null)
               strResource = value.ToString();

            return strResource;
         }

         return DependencyProperty.UnsetValue;
      }

      /// <summary>
      /// ConvertBack (not supported)
      /// </summary>
      public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
      {
         return null;
      }
   }
}
