using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Markup;

namespace Sytato.Utility.Windows.Converters
{
   /// <summary>
   /// Lets the converters be listed directly as element content in XAML.
   /// </summary>
   [ContentProperty("Converters")]
   public sealed class ConverterChain : IValueConverter
   {
      public ConverterChain()
      {
         m_listConverters = new Collection<IValueConverter>();
      }

      private readonly Collection<IValueConverter> m_listConverters;

      public Collection<IValueConverter> Converters
      {
         get { return m_listConverters; }
      }

      /// <summary>
      /// Runs the converters in list order, each fed the previous result; an empty chain returns
      /// the value unchanged.
      /// </summary>
      public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
      {
         object result = value;
         int count = m_listConverters.Count;
         for (int i = 0; i < count; i++)
         {
            // the TargetType of the last converter is the target type of the whole
            // expression (if it all the way through)
            IValueConverter converter = m_listConverters[i];
            // Inner stages get object as target type, since only the last stage produces the bound
            // property's type.
            result = converter.Convert(result, (i == (count - 1)) ? targetType : typeof(object), parameter, culture);
            // if a stage returns the 'DoNothing' object the value of that conversion is
            // the new value to report to the converter chain
            if (result == Binding.DoNothing)
               break;
         }
         return result;
      }

      public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
      {
         object result = value;

         // go in reverse order, the convert back should return a value of the type
         // that the first convert was called with so the the source and back types
         // work in reverse order coming in here.
         int count = m_listConverters.Count;
         // Runs in reverse, so the first converter hands back the source type.
         for (int i = count - 1; i >= 0; i--)
         {
            // the TargetType of the last converter is the target type of the whole
            // expression (if it all the way through)
            IValueConverter converter = m_listConverters[i];
            // Only the first converter, which finishes the back conversion, receives the real
            // target type.
            result = converter.ConvertBack(result, (i == 0) ? targetType : typeof(object), parameter, culture);
            // if a stage returns the 'DoNothing' object the value of that conversion is
            // the new value to report to the converter chain
            if (result == Binding.DoNothing)
               break;
         }
         return result;
      }
   }
}
