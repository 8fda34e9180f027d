/*
 * Wraps WPF's DependencyProperty.Register, RegisterAttached, RegisterReadOnly and
 * RegisterAttachedReadOnly in generic overloads that take strongly typed delegates instead of
 * object-typed callbacks. Most short overloads pass null for the callbacks they lack and forward
 * to the fullest overload of their family. That overload builds PropertyMetadata, or
 * FrameworkPropertyMetadata when options are given, and calls WPF. Callbacks for owned properties
 * are factories that take the owner and return the handler, and the Generate* methods convert
 * them. Change handlers for attached properties receive the target directly and are wrapped inline
 * with a type filter. WPF rejects a second registration of the same name and owner, so each call
 * belongs in a static field initializer.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Reflection;
using System.Windows;
using JetBrains.Annotations;
using Sytato.Utility;
using Sytato.Utility.Windows;

namespace Sytato.Utility.Windows
{
    public static class DependencyPropertyUtility
    {
        #region Dependency

        /// <summary>
        /// Registers a plain property on TOwner with only a default value. It has no change, coerce
        /// or validate callback.
        /// </summary>
        public static DependencyProperty Register<TProperty, TOwner>([Localizable(false)] [NotNull] string strName, TProperty valueDefault) where TOwner : DependencyObject
        {
            return Register<TProperty, TOwner>(strName, valueDefault, null, null);
        }

        /// <summary>
        /// Only a change-handler factory is supplied. The coerce slot is passed as null to the
        /// four-argument overload.
        /// </summary>
        public static DependencyProperty Register<TProperty, TOwner>([Localizable(false)] [NotNull] string strName, TProperty valueDefault, Func<TOwner, Action<TProperty, TProperty>> fnPropertyChangedGenerator) where TOwner : DependencyObject
        {
            return Register<TProperty, TOwner>(strName, valueDefault, fnPropertyChangedGenerator, null);
        }

        /// <summary>
        /// Only a coerce factory is supplied. A lambda shaped owner =&gt; value =&gt; result binds
        /// here, while owner =&gt; (oldValue, newValue) =&gt; ... binds to the change-handler
        /// overload. A literal null third argument matches both.
        /// </summary>
        public static DependencyProperty Register<TProperty, TOwner>([Localizable(false)] [NotNull] string strName, TProperty valueDefault, Func<TOwner, Func<TProperty, object>> fnCoerceValueCallback) where TOwner : DependencyObject
        {
            return Register<TProperty, TOwner>(strName, valueDefault, null, fnCoerceValueCallback);
        }

        /// <summary>
        /// This is the end point of the overloads without options. It uses plain PropertyMetadata,
        /// so no framework flags such as AffectsRender apply. Nothing here validates values.
        /// </summary>
        public static DependencyProperty Register<TProperty, TOwner>([Localizable(false)] [NotNull] string strName, TProperty valueDefault, [CanBeNull] Func<TOwner, Action<TProperty, TProperty>> fnPropertyChangedGenerator, [CanBeNull] Func<TOwner, Func<TProperty, object>> fnCoerceValueCallback) where TOwner : DependencyObject
        {
            return DependencyProperty.Register(
                strName, typeof(TProperty), typeof(TOwner),
                new PropertyMetadata(valueDefault, GeneratePropertyChangedCallback(fnPropertyChangedGenerator), GenerateCoerceValueCallback(fnCoerceValueCallback)));
        }

        /// <summary>
        /// Adds framework metadata options and a change-handler factory. It forwards with neither a
        /// coerce nor a validate callback.
        /// </summary>
        public static DependencyProperty Register<TProperty, TOwner>([Localizable(false)] [NotNull] string strName, TProperty valueDefault, FrameworkPropertyMetadataOptions options, [CanBeNull] Func<TOwner, Action<TProperty, TProperty>> fnPropertyChangedGenerator) where TOwner : DependencyObject
        {
            return Register<TProperty, TOwner>(strName, valueDefault, options, fnPropertyChangedGenerator, null, null);
        }

        /// <summary>
        /// Options only. It forwards to the six-argument overload with all three callbacks null.
        /// </summary>
        public static DependencyProperty Register<TProperty, TOwner>([Localizable(false)] [NotNull] string strName, TProperty valueDefault, FrameworkPropertyMetadataOptions options) where TOwner : DependencyObject
        {
            return Register<TProperty, TOwner>(strName, valueDefault, options, null, null, null);
        }

        /// <summary>
        /// Options, change factory and coerce factory. Validation is left out.
        /// </summary>
        public static DependencyProperty Register<TProperty, TOwner>([Localizable(false)] [NotNull] string strName, TProperty valueDefault, FrameworkPropertyMetadataOptions options, [CanBeNull] Func<TOwner, Action<TProperty, TProperty>> fnPropertyChangedGenerator, [CanBeNull] Func<TOwner, Func<TProperty, object>> fnCoerceValue) where TOwner : DependencyObject
        {
            return Register<TProperty, TOwner>(strName, valueDefault, options, fnPropertyChangedGenerator, fnCoerceValue, null);
        }

        /// <summary>
        /// Options, change factory and validation. The fifth parameter's type, a Func from
        /// TProperty to bool, is what separates this from the coerce overload above.
        /// </summary>
        public static DependencyProperty Register<TProperty, TOwner>([Localizable(false)] [NotNull] string strName, TProperty valueDefault, FrameworkPropertyMetadataOptions options, [CanBeNull] Func<TOwner, Action<TProperty, TProperty>> fnPropertyChangedGenerator, [CanBeNull] Func<TProperty, bool> fnValidateValueCallback) where TOwner : DependencyObject
        {
            return Register<TProperty, TOwner>(strName, valueDefault, options, fnPropertyChangedGenerator, null, fnValidateValueCallback);
        }

        /// <summary>
        /// This is the end point of every Register overload that takes options. It is the only
        /// owned, non-read-only form that accepts a validate callback.
        /// </summary>
        public static DependencyProperty Register<TProperty, TOwner>(
            [Localizable(false)][NotNull] string strName, TProperty valueDefault,
            FrameworkPropertyMetadataOptions options,
            [CanBeNull] Func<TOwner, Action<TProperty, TProperty>> fnPropertyChangedGenerator,
            [CanBeNull] Func<TOwner, Func<TProperty, object>> fnCoerceValue,
            [CanBeNull] Func<TProperty, bool> fnValidateValueCallback)
            where TOwner : DependencyObject
        {
            // The validate callback goes to Register itself rather than into the metadata. WPF
            // also runs it against the default value during this call, so a default that fails
            // validation makes registration throw.
            return DependencyProperty.Register(
                strName, typeof(TProperty), typeof(TOwner),
                new FrameworkPropertyMetadata(valueDefault, options, GeneratePropertyChangedCallback(fnPropertyChangedGenerator), GenerateCoerceValueCallback(fnCoerceValue)),
                GenerateValidateValueCallback(fnValidateValueCallback));
        }

        /// <summary>
        /// Registers a property with the type's default value (Register&lt;T, TOwner&gt;("Name")).
        /// </summary>
        public static DependencyProperty Register<TProperty, TOwner>([Localizable(false)] [NotNull] string strName) where TOwner : DependencyObject
        {
            // Forwards to the two-argument overload with default(TProperty), so reference types
            // start as null and numbers start as 0.
            return Register<TProperty, TOwner>(strName, default(TProperty));
        }

        /// <summary>
        /// An attached property that may be set on any DependencyObject.
        /// </summary>
        public static DependencyProperty RegisterAttached<TProperty>([Localizable(false)][NotNull] Type typeOwner, [Localizable(false)][NotNull] string strName, TProperty valueDefault)
        {
            // Uses DependencyObject as the target type, so the change filter in the full overload
            // accepts every object the property is set on.
            return RegisterAttached<TProperty, DependencyObject>(typeOwner, strName, valueDefault);
        }

        /// <summary>
        /// A read-only attached property that may be set on any DependencyObject.
        /// </summary>
        public static DependencyPropertyKey RegisterAttachedReadOnly<TProperty>([Localizable(false)][NotNull] Type typeOwner, [Localizable(false)][NotNull] string strName, TProperty valueDefault)
        {
            // Uses DependencyObject as the target type and forwards to the generic read-only
            // attached overload with no callbacks.
            return RegisterAttachedReadOnly<TProperty, DependencyObject>(typeOwner, strName, valueDefault);
        }

        /// <summary>
        /// Registers an attached property with no callbacks. TTarget only matters once a change or
        /// coerce delegate is given.
        /// </summary>
        public static DependencyProperty RegisterAttached<TProperty, TTarget>([Localizable(false)][NotNull] Type typeOwner, [Localizable(false)][NotNull] string strName, TProperty valueDefault) where TTarget : DependencyObject
        {
            return RegisterAttached<TProperty, TTarget>(typeOwner, strName, valueDefault, null, null, null);
        }
        
        /// <summary>
        /// Unlike the owned-property overloads, the change handler here is called directly with the
        /// target and both values; it is not a factory.
        /// </summary>
        public static DependencyProperty RegisterAttached<TProperty, TTarget>([Localizable(false)][NotNull] Type typeOwner, [Localizable(false)][NotNull] string strName, TProperty valueDefault, [CanBeNull] Action<TTarget, TProperty, TProperty> fnPropertyChanged) where TTarget : DependencyObject
        {
            return RegisterAttached<TProperty, TTarget>(typeOwner, strName, valueDefault, fnPropertyChanged, null, null);
        }

        /// <summary>
        /// Change and coerce delegates with no validation. The coerce delegate is still a factory
        /// that takes the target.
        /// </summary>
        public static DependencyProperty RegisterAttached<TProperty, TTarget>([Localizable(false)][NotNull] Type typeOwner, [Localizable(false)][NotNull] string strName, TProperty valueDefault, [CanBeNull] Action<TTarget, TProperty, TProperty> fnPropertyChanged, [CanBeNull] Func<TTarget, Func<TProperty, object>> fnCoerceValue) where TTarget : DependencyObject
        {
            return RegisterAttached<TProperty, TTarget>(typeOwner, strName, valueDefault, fnPropertyChanged, fnCoerceValue, null);
        }

        /// <summary>
        /// Change handler plus validation, with no coerce step.
        /// </summary>
        public static DependencyProperty RegisterAttached<TProperty, TTarget>([Localizable(false)][NotNull] Type typeOwner, [Localizable(false)][NotNull] string strName, TProperty valueDefault, [CanBeNull] Action<TTarget, TProperty, TProperty> fnPropertyChanged, [CanBeNull] Func<TProperty, bool> fnValidateValueCallback) where TTarget : DependencyObject
        {
            return RegisterAttached<TProperty, TTarget>(typeOwner, strName, valueDefault, fnPropertyChanged, null, fnValidateValueCallback);
        }

        /// <summary>
        /// This is the end point for attached properties without options. The owner is passed as a
        /// Type because an attached property's owner is often a static class, which cannot be a
        /// generic type argument.
        /// </summary>
        public static DependencyProperty RegisterAttached<TProperty, TTarget>([Localizable(false)][NotNull] Type typeOwner, [Localizable(false)][NotNull] string strName,
            TProperty valueDefault, [CanBeNull] Action<TTarget, TProperty, TProperty> fnPropertyChanged,
            [CanBeNull] Func<TTarget, Func<TProperty, object>> fnCoerceValue, [CanBeNull] Func<TProperty, bool> fnValidateValueCallback) where TTarget : DependencyObject
        {
            // A null change handler leaves the metadata callback null, so WPF has no handler to
            // invoke for this property.
            return DependencyProperty.RegisterAttached(
                strName, typeof(TProperty), typeOwner,
                new PropertyMetadata(valueDefault, (fnPropertyChanged == null) ? null : new PropertyChangedCallback((d, e) =>
                {
                    // The property can be set on any DependencyObject. When the object is not a
                    // TTarget, the change is stored but the handler is skipped without any error.
                    var target = d as TTarget;
                    if (target != null)
                        fnPropertyChanged.Invoke(target, (TProperty)e.OldValue, (TProperty)e.NewValue);
                }), GenerateCoerceValueCallback(fnCoerceValue)),
                GenerateValidateValueCallback(fnValidateValueCallback));
        }

        /// <summary>
        /// Options with no callbacks. It forwards to the seven-argument attached overload.
        /// </summary>
        public static DependencyProperty RegisterAttached<TProperty, TTarget>([Localizable(false)][NotNull] Type typeOwner, [Localizable(false)][NotNull] string strName,
            TProperty valueDefault, FrameworkPropertyMetadataOptions options) where TTarget : DependencyObject
        {
            return RegisterAttached<TProperty, TTarget>(typeOwner, strName, valueDefault, options, null, null, null);
        }

        /// <summary>
        /// Options and change handler. Coerce and validate are passed as null.
        /// </summary>
        public static DependencyProperty RegisterAttached<TProperty, TTarget>([Localizable(false)][NotNull] Type typeOwner, [Localizable(false)][NotNull] string strName,
            TProperty valueDefault, FrameworkPropertyMetadataOptions options, [CanBeNull] Action<TTarget, TProperty, TProperty> fnPropertyChanged) where TTarget : DependencyObject
        {
            return RegisterAttached<TProperty, TTarget>(typeOwner, strName, valueDefault, options, fnPropertyChanged, null, null);
        }

        /// <summary>
        /// Options, change handler and coerce factory. Validate is null.
        /// </summary>
        public static DependencyProperty RegisterAttached<TProperty, TTarget>([Localizable(false)][NotNull] Type typeOwner, [Localizable(false)][NotNull] string strName,
            TProperty valueDefault, FrameworkPropertyMetadataOptions options, [CanBeNull] Action<TTarget, TProperty, TProperty> fnPropertyChanged,
            [CanBeNull] Func<TTarget, Func<TProperty, object>> fnCoerceValue) where TTarget : DependencyObject
        {
            return RegisterAttached<TProperty, TTarget>(typeOwner, strName, valueDefault, options, fnPropertyChanged, fnCoerceValue, null);
        }

        /// <summary>
        /// Options, change handler and validation. Coerce is null.
        /// </summary>
        public static DependencyProperty RegisterAttached<TProperty, TTarget>([Localizable(false)][NotNull] Type typeOwner, [Localizable(false)][NotNull] string strName,
            TProperty valueDefault, FrameworkPropertyMetadataOptions options, [CanBeNull] Action<TTarget, TProperty, TProperty> fnPropertyChanged, [CanBeNull] Func<TProperty, bool> fnValidateValueCallback) where TTarget : DependencyObject
        {
            return RegisterAttached<TProperty, TTarget>(typeOwner, strName, valueDefault, options, fnPropertyChanged, null, fnValidateValueCallback);
        }

        /// <summary>
        /// This is the end point for attached properties with options. It mirrors the overload
        /// without options but builds FrameworkPropertyMetadata so the options flags apply.
        /// </summary>
        public static DependencyProperty RegisterAttached<TProperty, TTarget>([Localizable(false)][NotNull] Type typeOwner, [Localizable(false)][NotNull] string strName,
            TProperty valueDefault, FrameworkPropertyMetadataOptions options, [CanBeNull] Action<TTarget, TProperty, TProperty> fnPropertyChanged,
            [CanBeNull] Func<TTarget, Func<TProperty, object>> fnCoerceValue, [CanBeNull] Func<TProperty, bool> fnValidateValueCallback) where TTarget : DependencyObject
        {
            // The wrapping here matches the overload without options: the filtered change handler,
            // the coerce callback built by GenerateCoerceValueCallback, and validation passed at
            // registration.
            return DependencyProperty.RegisterAttached(
                strName, typeof(TProperty), typeOwner,
                new FrameworkPropertyMetadata(valueDefault, options, (fnPropertyChanged == null) ? null : new PropertyChangedCallback((d, e) =>
                {
                    // Changes on objects that are not a TTarget are ignored, in the same way as
                    // the overload without options.
                    var target = d as TTarget;
                    if (target != null)
                        fnPropertyChanged.Invoke(target, (TProperty)e.OldValue, (TProperty)e.NewValue);
                }), GenerateCoerceValueCallback(fnCoerceValue)),
                GenerateValidateValueCallback(fnValidateValueCallback));
        }

        #endregion

        #region ReadOnly Dependency 

        /// <summary>
        /// Returns the key rather than the property. Only code holding the key can set the value,
        /// while readers use the key's DependencyProperty for reads and bindings.
        /// </summary>
        public static DependencyPropertyKey RegisterReadOnly<TProperty, TOwner>([Localizable(false)][NotNull] string strName, TProperty valueDefault) where TOwner : DependencyObject
        {
            return DependencyProperty.RegisterReadOnly(
                strName, typeof(TProperty), typeof(TOwner),
                new PropertyMetadata(valueDefault));
        }
        
        /// <summary>
        /// Adds a change-handler factory but calls WPF directly, so no coerce callback is attached.
        /// </summary>
        public static DependencyPropertyKey RegisterReadOnly<TProperty, TOwner>([Localizable(false)][NotNull] string strName,
            TProperty valueDefault, [CanBeNull] Func<TOwner, Action<TProperty, TProperty>> fnPropertyChanged) where TOwner : DependencyObject
        {
            return DependencyProperty.RegisterReadOnly(
                strName, typeof(TProperty), typeof(TOwner),
                new PropertyMetadata(valueDefault, GeneratePropertyChangedCallback(fnPropertyChanged)));
        }

        /// <summary>
        /// Forwards to the four-argument read-only overload with a null change factory.
        /// </summary>
        public static DependencyPropertyKey RegisterReadOnly<TProperty, TOwner>([Localizable(false)][NotNull] string strName,
            TProperty valueDefault, [CanBeNull] Func<TOwner, Func<TProperty, object>> fnCoerceValue) where TOwner : DependencyObject
        {
            return RegisterReadOnly<TProperty, TOwner>(strName, valueDefault, null, fnCoerceValue);
        }

        /// <summary>
        /// Read-only registration with both factories. No read-only owned overload accepts a
        /// validate callback.
        /// </summary>
        public static DependencyPropertyKey RegisterReadOnly<TProperty, TOwner>([Localizable(false)][NotNull] string strName, TProperty valueDefault,
            [CanBeNull] Func<TOwner, Action<TProperty, TProperty>> fnPropertyChanged, [CanBeNull] Func<TOwner, Func<TProperty, object>> fnCoerceValue) where TOwner : DependencyObject
        {
            return DependencyProperty.RegisterReadOnly(strName, typeof(TProperty), typeof(TOwner),
                new PropertyMetadata(valueDefault, GeneratePropertyChangedCallback(fnPropertyChanged), GenerateCoerceValueCallback(fnCoerceValue)));
        }

        /// <summary>
        /// The same as the four-argument read-only overload, but it uses FrameworkPropertyMetadata
        /// so the options flags apply.
        /// </summary>
        public static DependencyPropertyKey RegisterReadOnly<TProperty, TOwner>([Localizable(false)][NotNull] string strName,
            TProperty valueDefault, FrameworkPropertyMetadataOptions options, [CanBeNull] Func<TOwner, Action<TProperty, TProperty>> fnPropertyChanged,
            [CanBeNull] Func<TOwner, Func<TProperty, object>> fnCoerceValue) where TOwner : DependencyObject
        {
            return DependencyProperty.RegisterReadOnly(strName, typeof(TProperty), typeof(TOwner),
                new FrameworkPropertyMetadata(valueDefault, options, GeneratePropertyChangedCallback(fnPropertyChanged), GenerateCoerceValueCallback(fnCoerceValue)));
        }

        /// <summary>
        /// Read-only attached property with no callbacks. It forwards to the six-argument overload.
        /// </summary>
        public static DependencyPropertyKey RegisterAttachedReadOnly<TProperty, TTarget>([Localizable(false)][NotNull] Type typeOwner, [Localizable(false)][NotNull] string strName,
            TProperty valueDefault) where TTarget : DependencyObject
        {
            return RegisterAttachedReadOnly<TProperty, TTarget>(typeOwner, strName, valueDefault, null, null, null);
        }

        /// <summary>
        /// Adds only a change handler, which is called directly with the target.
        /// </summary>
        public static DependencyPropertyKey RegisterAttachedReadOnly<TProperty, TTarget>([Localizable(false)][NotNull] Type typeOwner, [Localizable(false)][NotNull] string strName,
            TProperty valueDefault, [CanBeNull] Action<TTarget, TProperty, TProperty> fnPropertyChanged) where TTarget : DependencyObject
        {
            return RegisterAttachedReadOnly<TProperty, TTarget>(typeOwner, strName, valueDefault, fnPropertyChanged, null, null);
        }

        /// <summary>
        /// Change handler and coerce factory. Validation is null.
        /// </summary>
        public static DependencyPropertyKey RegisterAttachedReadOnly<TProperty, TTarget>([Localizable(false)][NotNull] Type typeOwner, [Localizable(false)][NotNull] string strName,
            TProperty valueDefault, [CanBeNull] Action<TTarget, TProperty, TProperty> fnPropertyChanged, [CanBeNull] Func<TTarget, Func<TProperty, object>> fnCoerceValue) where TTarget : DependencyObject
        {
            return RegisterAttachedReadOnly<TProperty, TTarget>(typeOwner, strName, valueDefault, fnPropertyChanged, fnCoerceValue, null);
        }

        /// <summary>
        /// Change handler and validation. Coerce is null.
        /// </summary>
        public static DependencyPropertyKey RegisterAttachedReadOnly<TProperty, TTarget>([Localizable(false)][NotNull] Type typeOwner, [Localizable(false)][NotNull] string strName,
            TProperty valueDefault, [CanBeNull] Action<TTarget, TProperty, TProperty> fnPropertyChanged, [CanBeNull] Func<TProperty, bool> fnValidateValueCallback) where TTarget : DependencyObject
        {
            return RegisterAttachedReadOnly<TProperty, TTarget>(typeOwner, strName, valueDefault, fnPropertyChanged, null, fnValidateValueCallback);
        }

        /// <summary>
        /// This is the end point for read-only attached properties. Its wrapping matches the
        /// writable attached overload without options, but it returns the key so that only its
        /// holder can set values.
        /// </summary>
        public static DependencyPropertyKey RegisterAttachedReadOnly<TProperty, TTarget>([Localizable(false)][NotNull] Type typeOwner, [Localizable(false)][NotNull] string strName,
            TProperty valueDefault, [CanBeNull] Action<TTarget, TProperty, TProperty> fnPropertyChanged,
            [CanBeNull] Func<TTarget, Func<TProperty, object>> fnCoerceValue, [CanBeNull] Func<TProperty, bool> fnValidateValueCallback) where TTarget : DependencyObject
        {
            // No options overload exists for read-only attached properties, so plain
            // PropertyMetadata is always used.
            return DependencyProperty.RegisterAttachedReadOnly(strName, typeof(TProperty), typeOwner,
                new PropertyMetadata(valueDefault, (fnPropertyChanged == null) ? null : new PropertyChangedCallback((d, e) =>
                {
                    // Objects that are not a TTarget keep the value without the handler running,
                    // in the same way as the writable attached overloads.
                    var target = d as TTarget;
                    if (target != null)
                        fnPropertyChanged.Invoke(target, (TProperty)e.OldValue, (TProperty)e.NewValue);
                }), GenerateCoerceValueCallback(fnCoerceValue)),
                GenerateValidateValueCallback(fnValidateValueCallback));
        }

        #endregion

        #region Utilities

        /// <summary>
        /// Subscribes to value changes of one property on one specific object. The handler receives
        /// that object as sender and EventArgs without the old or new value.
        /// </summary>
        public static void AddPropertyChangedHandler([NotNull] DependencyObject objSource, [NotNull] DependencyProperty property, [NotNull] EventHandler fnHandler)
        {
            // The descriptor is looked up for the object's runtime type, so metadata that a
            // derived class overrides for this property is used.
            var dpd = DependencyPropertyDescriptor.FromProperty(property, objSource.GetType());
            dpd.AddValueChanged(objSource, fnHandler);
        }

        /// <summary>
        /// To unsubscribe, pass the same source object, property and handler instance that were
        /// given to AddPropertyChangedHandler.
        /// </summary>
        public static void RemovePropertyChangedHandler([NotNull] DependencyObject objSource, [NotNull] DependencyProperty property, [NotNull] EventHandler fnHandler)
        {
            var dpd = DependencyPropertyDescriptor.FromProperty(property, objSource.GetType());
            dpd.RemoveValueChanged(objSource, fnHandler);
        }

        /// <summary>
        /// Converts an owner-taking factory into WPF's object-typed callback. The factory is called
        /// again on each change to get that change's handler. A null factory gives a null callback,
        /// so no change handling is registered.
        /// </summary>
        public static PropertyChangedCallback GeneratePropertyChangedCallback<TOwner, TProperty>(Func<TOwner, Action<TProperty, TProperty>> fnPropertyChangedGenerator) where TOwner : DependencyObject
        {
            if (fnPropertyChangedGenerator != null)
            {
                // Both the object and the values are cast without a type check, so the property
                // must only ever be set on TOwner instances and hold TProperty-compatible values.
                return (d, e) => fnPropertyChangedGenerator.Invoke((TOwner)d).Invoke((TProperty)e.OldValue, (TProperty)e.NewValue);
            }
            return null;
        }

        /// <summary>
        /// Converts an owner-taking coerce factory into a CoerceValueCallback. A null factory gives
        /// a null callback.
        /// </summary>
        public static CoerceValueCallback GenerateCoerceValueCallback<TOwner, TProperty>(Func<TOwner, Func<TProperty, object>> fnCoerceValue) where TOwner : DependencyObject
        {
            if (fnCoerceValue != null)
            {
                // When the object is not a TOwner, for example a type the property was added to
                // elsewhere, the incoming value is returned unchanged and no coercion happens. The
                // coerced result is returned as object and is not checked against TProperty.
                return (d, value) => (d is TOwner) ? fnCoerceValue.Invoke((TOwner)d).Invoke((TProperty)value) : value;
            }
            return null;
        }

        /// <summary>
        /// Converts a typed predicate into a ValidateValueCallback. WPF gives that callback only
        /// the value, never the owning object, so validation cannot depend on instance state.
        /// </summary>
        public static ValidateValueCallback GenerateValidateValueCallback<TProperty>([CanBeNull] Func<TProperty, bool> fnValidateValueCallback)
        {
            if (fnValidateValueCallback != null)
            {
                // The value is cast directly to TProperty before the predicate runs.
                return objValue => fnValidateValueCallback.Invoke((TProperty)objValue);
            }
            return null;
        }

        [Conditional("DEBUG")]
        private static void VerifyPropertyName([NotNull] Type typeOwner, string strName)
        {
            var fieldDependencyProperty = typeOwner.GetField(strName + "Property", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static);
            Verify.IsNotNull(fieldDependencyProperty);
            if (fieldDependencyProperty.IsPublic)
            {
                var property = typeOwner.GetProperty(strName, BindingFlags.Public | BindingFlags.Instance);
                Verify.IsNotNull(property);
                Verify.IsNotNull(property.GetGetMethod());
                Verify.IsNotNull(property.GetSetMethod());
            }
        }

        [Conditional("DEBUG")]
        private static void VerifyAttachedPropertyName([NotNull] Type typeOwner, [NotNull] Type typeTarget, [NotNull] Type typeProperty, string strName)
        {
            var fieldDependencyProperty = typeOwner.GetField(strName + "Property", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static);
            Verify.IsNotNull(fieldDependencyProperty);
            if (fieldDependencyProperty.IsPublic)
            {
                var methodGetter = typeOwner.GetMethod("Get" + strName, new[] { typeTarget });
                var methodSetter = typeOwner.GetMethod("Set" + strName, new[] { typeTarget, typeProperty });
                Verify.IsNotNull(methodGetter);
                Verify.IsNotNull(methodSetter);
            }
        }

        [Conditional("DEBUG")]
        private static void VerifyReadOnlyPropertyName([NotNull] Type typeOwner, [NotNull] string strName)
        {
            var fieldDependencyPropertyKey = typeOwner.GetField(strName + "PropertyKey", BindingFlags.NonPublic | BindingFlags.Static);
            Verify.IsNotNull(fieldDependencyPropertyKey);
            var fieldDependencyProperty = typeOwner.GetField(strName + "Property", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static);
            Verify.IsNotNull(fieldDependencyProperty);
            if (fieldDependencyProperty.IsPublic)
            {
                var property = typeOwner.GetProperty(strName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
                Verify.IsNotNull(property);
                var getMethod = property.GetGetMethod(true);
                Verify.IsTrue(getMethod != null && getMethod.IsPublic);
                var setMethod = property.GetSetMethod(true);
                Verify.IsTrue(setMethod == null || !setMethod.IsPublic);
            }
        }

        [Conditional("DEBUG")]
        private static void VerifyAttachedReadOnlyPropertyName([NotNull] Type typeOwner, [NotNull] Type typeTarget, [NotNull] Type typeProperty, string strName)
        {
            var fieldDependencyPropertyKey = typeOwner.GetField(strName + "PropertyKey", BindingFlags.NonPublic | BindingFlags.Static);
            Verify.IsNotNull(fieldDependencyPropertyKey);
            var fieldDependencyProperty = typeOwner.GetField(strName + "Property", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static);
            Verify.IsNotNull(fieldDependencyProperty);
            if (fieldDependencyProperty.IsPublic)
            {
                var methodGetter = typeOwner.GetMethod("Get" + strName, new[] { typeTarget });
                var methodSetter = typeOwner.GetMethod("Set" + strName, new[] { typeTarget, typeProperty });
                Verify.IsTrue(methodGetter != null && methodGetter.IsPublic);
                Verify.IsTrue(methodSetter == null || !methodSetter.IsPublic);
            }
        }

        #endregion
    }
}
