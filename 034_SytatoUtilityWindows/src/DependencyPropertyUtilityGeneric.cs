/*
 * Registers dependency properties owned by TDependencyObject from a lambda that selects the CLR
 * property. Each overload passes the name that ExpressionUtility.GetPropertyName returns for the
 * lambda, plus its other arguments, to the matching DependencyPropertyUtility.Register or
 * RegisterReadOnly, with TDependencyObject as the owner type argument. Here the lambda serves only
 * as the source of that name, and no overload keeps state.
 */
using Sytato.Utility;
using Sytato.Utility.Logging;
using System;
using System.Windows;

namespace Sytato.Utility.Windows
{
    // Convenience class to strongly-bind the declaring type and avoid some generics.
    public static class DependencyPropertyUtility<TDependencyObject> where TDependencyObject : DependencyObject
    {
        /// <summary>
        /// The lambda fixes TProperty, so a default value of the wrong type fails at compile time
        /// rather than when WPF validates the default at registration.
        /// </summary>
        public static DependencyProperty Register<TProperty>(System.Linq.Expressions.Expression<Func<TDependencyObject, TProperty>> expr, TProperty valueDefault)
        {
            return DependencyPropertyUtility.Register<TProperty, TDependencyObject>(ExpressionUtility.GetPropertyName(expr), valueDefault);
        }

        /// <summary>
        /// Registers the property with its type's default value.
        /// </summary>
        public static DependencyProperty Register<TProperty>(System.Linq.Expressions.Expression<Func<TDependencyObject, TProperty>> expr)
        {
            // default(TProperty) is null for reference types, 0 for numbers and false for bool.
            return Register(expr, default(TProperty));
        }

        /// <summary>
        /// The generator is given the owning instance as a TDependencyObject and returns the
        /// handler for that instance, which takes two TProperty values.
        /// </summary>
        public static DependencyProperty Register<TProperty>(System.Linq.Expressions.Expression<Func<TDependencyObject, TProperty>> expr, TProperty valueDefault, Func<TDependencyObject, Action<TProperty, TProperty>> fnPropertyChangedGenerator)
        {
            return DependencyPropertyUtility.Register<TProperty, TDependencyObject>(ExpressionUtility.GetPropertyName(expr), valueDefault, fnPropertyChangedGenerator);
        }

        /// <summary>
        /// fnCoerceValueCallback works the same way: given the instance, it returns a function from
        /// the incoming TProperty to the object used as the coerced value.
        /// </summary>
        public static DependencyProperty Register<TProperty>(System.Linq.Expressions.Expression<Func<TDependencyObject, TProperty>> expr, TProperty valueDefault, Func<TDependencyObject, Action<TProperty, TProperty>> fnPropertyChangedGenerator, Func<TDependencyObject, Func<TProperty, object>> fnCoerceValueCallback)
        {
            return DependencyPropertyUtility.Register<TProperty, TDependencyObject>(ExpressionUtility.GetPropertyName(expr), valueDefault, fnPropertyChangedGenerator, fnCoerceValueCallback);
        }

        /// <summary>
        /// options are FrameworkPropertyMetadataOptions flags, such as AffectsRender, combined with
        /// |.
        /// </summary>
        public static DependencyProperty Register<TProperty>(System.Linq.Expressions.Expression<Func<TDependencyObject, TProperty>> expr, TProperty valueDefault, FrameworkPropertyMetadataOptions options)
        {
            return DependencyPropertyUtility.Register<TProperty, TDependencyObject>(ExpressionUtility.GetPropertyName(expr), valueDefault, options);
        }

        public static DependencyProperty Register<TProperty>(System.Linq.Expressions.Expression<Func<TDependencyObject, TProperty>> expr, TProperty valueDefault, FrameworkPropertyMetadataOptions options, Func<TDependencyObject, Action<TProperty, TProperty>> fnPropertyChangedGenerator)
        {
            return DependencyPropertyUtility.Register<TProperty, TDependencyObject>(ExpressionUtility.GetPropertyName(expr), valueDefault, options, fnPropertyChangedGenerator);
        }

        /// <summary>
        /// Returns the key, not the property. Code holding the key can set the value, and
        /// key.DependencyProperty is the identifier to expose for reading.
        /// </summary>
        public static DependencyPropertyKey RegisterReadOnly<TProperty>(System.Linq.Expressions.Expression<Func<TDependencyObject, TProperty>> expr, TProperty valueDefault)
        {
            return DependencyPropertyUtility.RegisterReadOnly<TProperty, TDependencyObject>(ExpressionUtility.GetPropertyName(expr), valueDefault);
        }

        public static DependencyPropertyKey RegisterReadOnly<TProperty>(System.Linq.Expressions.Expression<Func<TDependencyObject, TProperty>> expr, TProperty valueDefault, Func<TDependencyObject, Func<TProperty, object>> fnCoerceValue)
        {
            // The named arguments pass an explicit null change handler, so read-only properties
            // registered through this overload and the next get only the coercion function.
            return DependencyPropertyUtility.RegisterReadOnly<TProperty, TDependencyObject>(ExpressionUtility.GetPropertyName(expr), valueDefault, fnPropertyChanged: null, fnCoerceValue: fnCoerceValue);
        }

        public static DependencyPropertyKey RegisterReadOnly<TProperty>(System.Linq.Expressions.Expression<Func<TDependencyObject, TProperty>> expr, TProperty valueDefault, FrameworkPropertyMetadataOptions options, Func<TDependencyObject, Func<TProperty, object>> fnCoerceValue)
        {
            return DependencyPropertyUtility.RegisterReadOnly<TProperty, TDependencyObject>(ExpressionUtility.GetPropertyName(expr), valueDefault, options, fnPropertyChanged: null, fnCoerceValue: fnCoerceValue);
        }
    }
}
