/*
 * Lets converters be written against typed source, target and parameter types. The untyped
 * IValueConverter calls check the value's type, convert the parameter with TypeConverterUtility,
 * and forward to typed methods. A value of the wrong type, or a NotSupportedException, yields
 * UnsetValue. The two-argument variant fixes the parameter type to object and ignores it.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Sytato.Utility.Windows
{
   public abstract class TypedValueConverterBase<TSource, TTarget, TParameter> : IValueConverter
   {
      private static readonly Sytato.Utility.Logging.Logger Log = 
         Sytato.Utility.Logging.LogManager.GetLogger("TypedValueConverter");

      protected abstract TTarget Convert(TSource source, TParameter parameter);

      public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
      {
         // A null value fails this check and returns UnsetValue without logging; only non-null
         // values of the wrong type are logged.
         if (!(value is TSource))
         {
            if (value != null)
               Log.Warn("Unexpected value type '{0}'; expected type was '{1}'", value.GetType().Name, typeof(TSource).Name);

            return DependencyProperty.UnsetValue;
         }

         try
         {
            var parameterTyped = TypeConverterUtility<TParameter>.ConvertFrom(parameter, culture);
            return Convert((TSource)value, parameterTyped);
         }
         catch (NotSupportedException)
         {
            // A NotSupportedException from the parameter conversion or from the typed override
            // becomes UnsetValue; other exceptions propagate.
            return DependencyProperty.UnsetValue;
         }
      }

      public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
      {
         // Unlike Convert, a target value of the wrong type is not logged.
         if (!(value is TTarget))
            return DependencyProperty.UnsetValue;

         try
         {
            var parameterTyped = TypeConverterUtility<TParameter>.ConvertFrom(parameter, culture);
            return ConvertBack((TTarget)value, parameterTyped);
         }
         catch (NotSupportedException)
         {
            return DependencyProperty.UnsetValue;
         }
      }

      /// <summary>
      /// Subclasses that do not override this make ConvertBack return UnsetValue, through the
      /// NotSupportedException catch above.
      /// </summary>
      protected virtual TSource ConvertBack(TTarget target, TParameter parameter)
      {
         throw new NotSupportedException();
      }
   }

   public abstract class TypedValueConverterBase<TSource, TTarget> : TypedValueConverterBase<TSource, TTarget, object>
   {
      protected abstract TTarget Convert(TSource source);

      /// <summary>
      /// Sealed so that subclasses implement only the parameterless overloads; the parameter is
      /// dropped here.
      /// </summary>
      protected sealed override TTarget Convert(TSource source, object parameter)
      {
         return Convert(source);
      }

      protected sealed override TSource ConvertBack(TTarget target, object parameter)
      {
         return ConvertBack(target);
      }

      protected virtual TSource ConvertBack(TTarget target)
      {
         throw new NotSupportedException();
      }
   }
}
