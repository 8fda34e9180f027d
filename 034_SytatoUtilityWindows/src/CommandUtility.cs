using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;

namespace Sytato.Utility.Windows
{
    /// <summary>
    /// Handles everything related to using commands in an ad-hoc, declarative manner.
    /// </summary>
    /// <status>reviewed</status>
    public static class CommandUtility
    {
        #region Command Execution

        /// <summary>
        /// Simplifies the common task of executing a command from code, including handling
        /// explicit command targets.
        /// </summary>
        /// <param name="elemSource">The element that is considered to execute the command.</param>
        /// <param name="cmd">The command to execute.</param>
        /// <param name="objParameter">An optional parameter for the command.</param>
        /// <param name="elemTarget">An optional target for the command.</param>
        /// <status>reviewed</status>
        public static void ExecuteCommand(
            this DependencyObject elemSource,
            ICommand cmd,
            object objParameter = null,
            IInputElement elemTarget = null)
        {
            // A routed command needs a target to route from. Without one it uses keyboard focus,
            // so the source element is the default target when the source is an input element.
            var cmdRouted = cmd as RoutedCommand;
            if (cmdRouted != null)
            {
                // Use the source element as the default target
                if (elemTarget == null) elemTarget = elemSource as IInputElement;

                // Check if the command can execute
                if (cmdRouted.CanExecute(objParameter, elemTarget))
                {
                    // Run the command
                    cmdRouted.Execute(objParameter, elemTarget);
                }
            }
            else
            {
                // Check if the command can execute
                if (cmd != null && cmd.CanExecute(objParameter))
                {
                    // Run the command
                    cmd.Execute(objParameter);
                }
            }
        }

        /// <summary>
        /// Simplifies querying if a command can execute from code.
        /// </summary>
        /// <param name="elemSource">The element that is considered to execute the command.</param>
        /// <param name="cmd">The command to query.</param>
        /// <param name="objParameter">An optional parameter for the command.</param>
        /// <param name="elemTarget">An optional target for the command.</param>
        /// <returns>True, if the command can execute, false otherwise.</returns>
        /// <status>reviewed</status>
        public static bool CanExecuteCommand(
            DependencyObject elemSource,
            ICommand cmd,
            object objParameter,
            IInputElement elemTarget)
        {
            // The routed and plain paths mirror ExecuteCommand so that the answer here matches
            // what ExecuteCommand would do.
            var cmdRouted = cmd as RoutedCommand;
            if (cmdRouted != null)
            {
                // Use the source element as the default target
                if (elemTarget == null) elemTarget = elemSource as IInputElement;

                return cmdRouted.CanExecute(objParameter, elemTarget);
            }
            return cmd.CanExecute(objParameter);
        }

        /// <summary>
        /// Clones a key binding, mouse binding or plain input binding.
        /// </summary>
        /// <param name="binding">The binding to clone.</param>
        /// <returns>The cloned binding.</returns>
        /// <status>reviewed</status>
        public static InputBinding CloneInputBinding(InputBinding binding)
        {
            if (binding == null) throw new ArgumentNullException("binding");
            var binType = binding.GetType();
            // The exact type is compared, not checked with is, so subclasses of these bindings are
            // rejected rather than silently losing their extra state.
            if (binType == typeof(KeyBinding))
            {
                var key = (KeyBinding)binding;
                // Only the command, key and modifiers are copied. CommandParameter, CommandTarget
                // and any bindings on the original are not carried over.
                return new KeyBinding(key.Command, key.Key, key.Modifiers);
            }
            if (binType == typeof(MouseBinding))
            {
                var mouse = (MouseBinding)binding;
                // The gesture cast assumes a mouse binding always holds a MouseGesture.
                return new MouseBinding(mouse.Command, (MouseGesture)mouse.Gesture);
            }
            if (binType == typeof(InputBinding))
            {
                return new InputBinding(binding.Command, binding.Gesture);
            }
            // Any derived or unknown binding type is rejected with an exception rather than cloned
            // partially.
            throw new ArgumentException("The input binding was not recognized.", "binding");
        }

        #endregion

        #region Attached Properties

        #region Behavior

        /// <summary>
        /// Defines the behavior for a target element.
        /// </summary>
        /// <status>reviewed</status>
        public static readonly DependencyProperty BehaviorProperty =
            DependencyPropertyUtility.RegisterAttached<IBehavior, DependencyObject>(
                typeof(CommandUtility),
                "Behavior",
                null,
                CommandUtility_BehaviorChanged);

        /// <summary>
        /// Gets the value of the BehaviorProperty dependency property.
        /// </summary>
        /// <param name="d">The dependency object on which to query the property.</param>
        /// <returns>The value of the property.</returns>
        /// <status>reviewed</status>
        public static IBehavior GetBehavior(DependencyObject d)
        {
            return (IBehavior)d.GetValue(BehaviorProperty);
        }

        /// <summary>
        /// Sets the value of the BehaviorProperty dependency property.
        /// </summary>
        /// <param name="d">The dependency object on which to set the property.</param>
        /// <param name="value">The property value to set.</param>
        /// <status>reviewed</status>
        public static void SetBehavior(DependencyObject d, IBehavior value)
        {
            d.SetValue(BehaviorProperty, value);
        }

        /// <summary>
        /// The routed command through which behaviors are executed.
        /// </summary>
        /// <status>reviewed</status>
        public static readonly RoutedCommand BehaviorCommand =
            new RoutedCommand("BehaviorCommand", typeof(CommandUtility));

        #endregion

        #region MergedCommandBindings

        /// <summary>
        /// Defines the sequence of command bindings associated with the target element.
        /// </summary>
        /// <status>reviewed</status>
        public static readonly DependencyProperty MergedCommandBindingsProperty =
            DependencyPropertyUtility.RegisterAttached<object, DependencyObject>(
                typeof(CommandUtility),
                "MergedCommandBindings",
                null,
                CommandUtility_MergedCommandBindingsChanged);

        /// <summary>
        /// Gets the value of the MergedCommandBindingsProperty dependency property.
        /// </summary>
        /// <param name="d">The dependency object on which to query the property.</param>
        /// <returns>The value of the property.</returns>
        /// <status>reviewed</status>
        public static object GetMergedCommandBindings(DependencyObject d)
        {
            return d.GetValue(MergedCommandBindingsProperty);
        }

        /// <summary>
        /// Sets the value of the MergedCommandBindingsProperty dependency property.
        /// </summary>
        /// <param name="d">The dependency object on which to set the property.</param>
        /// <param name="value">The property value to set.</param>
        /// <status>reviewed</status>
        public static void SetMergedCommandBindings(DependencyObject d, object value)
        {
            d.SetValue(MergedCommandBindingsProperty, value);
        }

        #endregion
        
        #region MergedInputBindings

        /// <summary>
        /// Defines the sequence of input bindings associated with the command bindings
        /// of the target element.
        /// </summary>
        /// <status>reviewed</status>
        public static readonly DependencyProperty MergedInputBindingsProperty =
            DependencyPropertyUtility.RegisterAttached<IList, DependencyObject>(
                typeof(CommandUtility),
                "MergedInputBindings",
                null,
                CommandUtility_MergedInputBindingsChanged);

        /// <summary>
        /// Gets the value of the MergedInputBindingsProperty dependency property.
        /// </summary>
        /// <param name="d">The dependency object on which to query the property.</param>
        /// <returns>The value of the property.</returns>
        /// <status>reviewed</status>
        public static IList GetMergedInputBindings(DependencyObject d)
        {
            return (IList)d.GetValue(MergedInputBindingsProperty);
        }

        /// <summary>
        /// Sets the value of the MergedInputBindingsProperty dependency property.
        /// </summary>
        /// <param name="d">The dependency object on which to set the property.</param>
        /// <param name="value">The property value to set.</param>
        /// <status>reviewed</status>
        public static void SetMergedInputBindings(DependencyObject d, IList value)
        {
            d.SetValue(MergedInputBindingsProperty, value);
        }

        #endregion

        #region InputBindingParameter

        /// <summary>
        /// Defines the default command parameter for the input bindings associated with this element.
        /// </summary>
        /// <status>reviewed</status>
        public static readonly DependencyProperty InputBindingParameterProperty =
            DependencyProperty.RegisterAttached(
                "InputBindingParameter",
                typeof(object),
                typeof(CommandUtility),
                new FrameworkPropertyMetadata(
                    null,
                    CommandUtility_InputBindingParameterChanged));

        /// <summary>
        /// Gets the value of the InputBindingParameterProperty dependency property.
        /// </summary>
        /// <param name="d">The dependency object on which to query the property.</param>
        /// <returns>The value of the property.</returns>
        /// <status>reviewed</status>
        public static object GetInputBindingParameter(DependencyObject d)
        {
            return d.GetValue(InputBindingParameterProperty);
        }

        /// <summary>
        /// Sets the value of the InputBindingParameterProperty dependency property.
        /// </summary>
        /// <param name="d">The dependency object on which to set the property.</param>
        /// <param name="value">The property value to set.</param>
        /// <status>reviewed</status>
        public static void SetInputBindingParameter(DependencyObject d, object value)
        {
            d.SetValue(InputBindingParameterProperty, value);
        }

        #endregion
        
        #region EventBindings

        /// <summary>
        /// Defines the sequence of event bindings associated with the target element.
        /// </summary>
        /// <status>reviewed</status>
        public static readonly DependencyProperty EventBindingsProperty =
            DependencyPropertyUtility.RegisterAttached<IList, DependencyObject>(
                typeof(CommandUtility),
                "EventBindings",
                null,
                CommandUtility_EventBindingsChanged);

        /// <summary>
        /// Gets the value of the EventBindingsProperty dependency property.
        /// </summary>
        /// <param name="d">The dependency object on which to query the property.</param>
        /// <returns>The value of the property.</returns>
        /// <status>reviewed</status>
        public static IList GetEventBindings(DependencyObject d)
        {
            return (IList)d.GetValue(EventBindingsProperty);
        }

        /// <summary>
        /// Sets the value of the EventBindingsProperty dependency property.
        /// </summary>
        /// <param name="d">The dependency object on which to set the property.</param>
        /// <param name="value">The property value to set.</param>
        /// <status>reviewed</status>
        public static void SetEventBindings(DependencyObject d, IList value)
        {
            d.SetValue(EventBindingsProperty, value);
        }

        #endregion

        #region EnableDrag

        /// <summary>
        /// Defines whether dragging the target element with the left mouse button
        /// is allowed and what commands are executed.
        /// </summary>
        /// <status>reviewed</status>
        public static readonly DependencyProperty EnableDragProperty =
            DependencyPropertyUtility.RegisterAttached<bool, DependencyObject>(
                typeof(CommandUtility),
                "EnableDrag",
                false,
                CommandUtility_EnableDragChanged);

        /// <summary>
        /// Gets the value of the EnableDragProperty dependency property.
        /// </summary>
        /// <param name="d">The dependency object on which to query the property.</param>
        /// <returns>The value of the property.</returns>
        /// <status>reviewed</status>
        public static bool GetEnableDrag(DependencyObject d)
        {
            return (bool)d.GetValue(EnableDragProperty);
        }

        /// <summary>
        /// Sets the value of the EnableDragProperty dependency property.
        /// </summary>
        /// <param name="d">The dependency object on which to set the property.</param>
        /// <param name="value">The property value to set.</param>
        /// <status>reviewed</status>
        public static void SetEnableDrag(DependencyObject d, bool value)
        {
            d.SetValue(EnableDragProperty, value);
        }

        #endregion

        #region RequeryWhenLoaded

        /// <summary>
        /// Defines whether the source element of the command should be requeried when
        /// its loaded event is raised.
        /// </summary>
        /// <status>reviewed</status>
        public static readonly DependencyProperty RequeryWhenLoadedProperty =
            DependencyPropertyUtility.RegisterAttached<bool, DependencyObject>(
                typeof(CommandUtility),
                "RequeryWhenLoaded",
                false,
                CommandUtility_RequeryWhenLoadedChanged);

        /// <summary>
        /// Gets the value of the RequeryWhenLoadedProperty dependency property.
        /// </summary>
        /// <param name="d">The dependency object on which to query the property.</param>
        /// <returns>The value of the property.</returns>
        /// <status>reviewed</status>
        public static bool GetRequeryWhenLoaded(DependencyObject d)
        {
            return (bool)d.GetValue(RequeryWhenLoadedProperty);
        }

        /// <summary>
        /// Sets the value of the RequeryWhenLoadedProperty dependency property.
        /// </summary>
        /// <param name="d">The dependency object on which to set the property.</param>
        /// <param name="value">The property value to set.</param>
        /// <status>reviewed</status>
        public static void SetRequeryWhenLoaded(DependencyObject d, bool value)
        {
            d.SetValue(RequeryWhenLoadedProperty, value);
        }

        #endregion

        #region ExecuteOnLeftClick

        /// <summary>
        /// Defines whether the target element executes its bound command when it
        /// receives a left mouse down and mouse up event. This is useful to make
        /// any framework element or hyperlink behave like a button.
        /// </summary>
        /// <status>reviewed</status>
        public static readonly DependencyProperty ExecuteOnLeftClickProperty =
            DependencyPropertyUtility.RegisterAttached<bool, DependencyObject>(
                typeof(CommandUtility),
                "ExecuteOnLeftClick",
                false,
                ExecuteOnLeftClickChanged);
        
        /// <summary>
        /// Gets the value of the ExecuteOnLeftClickProperty dependency property.
        /// </summary>
        /// <param name="dependencyObject">The dependency object on which to query the property.</param>
        /// <returns>The value of the property.</returns>
        /// <status>reviewed</status>
        public static bool GetExecuteOnLeftClick(
            DependencyObject dependencyObject)
        {
            return (bool)dependencyObject.GetValue(ExecuteOnLeftClickProperty);
        }

        /// <summary>
        /// Sets the value of the ExecuteOnLeftClickProperty dependency property.
        /// </summary>
        /// <param name="dependencyObject">The dependency object on which to set the property.</param>
        /// <param name="value">The property value to set.</param>
        /// <status>reviewed</status>
        public static void SetExecuteOnLeftClick(
            DependencyObject dependencyObject,
            bool value)
        {
            dependencyObject.SetValue(ExecuteOnLeftClickProperty, value);
        }
    
        /// <summary>
        /// The key of the read-only IsExecutingOnLeftClick dependency property.
        /// </summary>
        /// <status>reviewed</status>
        private static readonly DependencyPropertyKey IsExecutingOnLeftClickPropertyKey =
            DependencyPropertyUtility.RegisterAttachedReadOnly<bool, DependencyObject>(
                typeof(CommandUtility),
                "IsExecutingOnLeftClick",
                false);

        /// <summary>
        /// The IsExecutingOnLeftClickProperty helper property indicates whether a left click
        /// is in progress on the target element.
        /// </summary>
        /// <status>reviewed</status>
        private static readonly DependencyProperty IsExecutingOnLeftClickProperty =
            IsExecutingOnLeftClickPropertyKey.DependencyProperty;
        #endregion

        #region EnterCommand

        /// <summary>
        /// Defines a command which is executed when the Enter key is pressed while the target element
        /// has keyboard focus.
        /// </summary>
        /// <status>reviewed</status>
        public static readonly DependencyProperty EnterCommandProperty =
            DependencyPropertyUtility.RegisterAttached<ICommand, DependencyObject>(
                typeof(CommandUtility),
                "EnterCommand",
                null,
                CommandUtility_EnterCommandChanged);

        /// <summary>
        /// Gets the value of the EnterCommandProperty dependency property.
        /// </summary>
        /// <param name="d">The dependency object on which to query the property.</param>
        /// <returns>The value of the property.</returns>
        /// <status>reviewed</status>
        public static ICommand GetEnterCommand(DependencyObject d)
        {
            return (ICommand)d.GetValue(EnterCommandProperty);
        }

        /// <summary>
        /// Sets the value of the EnterCommandProperty dependency property.
        /// </summary>
        /// <param name="d">The dependency object on which to set the property.</param>
        /// <param name="value">The property value to set.</param>
        /// <status>reviewed</status>
        public static void SetEnterCommand(DependencyObject d, ICommand value)
        {
            d.SetValue(EnterCommandProperty, value);
        }

        /// <summary>
        /// Defines a command parameter which accompanies the EnterCommand when using the default
        /// Enter key assignment.
        /// </summary>
        /// <status>reviewed</status>
        public static readonly DependencyProperty EnterCommandParameterProperty =
            DependencyPropertyUtility.RegisterAttached<object, DependencyObject>(
                typeof(CommandUtility),
                "EnterCommandParameter",
                null);                

        /// <summary>
        /// Gets the value of the EnterCommandParameterProperty dependency property.
        /// </summary>
        /// <param name="d">The dependency object on which to query the property.</param>
        /// <returns>The value of the property.</returns>
        /// <status>reviewed</status>
        public static object GetEnterCommandParameter(DependencyObject d)
        {
            return d.GetValue(EnterCommandParameterProperty);
        }

        /// <summary>
        /// Sets the value of the EnterCommandParameterProperty dependency property.
        /// </summary>
        /// <param name="d">The dependency object on which to set the property.</param>
        /// <param name="value">The property value to set.</param>
        /// <status>reviewed</status>
        public static void SetEnterCommandParameter(
            DependencyObject d,
            object value)
        {
            d.SetValue(EnterCommandParameterProperty, value);
        }

        /// <summary>
        /// Defines an optional command target which accompanies the EnterCommand when
        /// using the default Enter key assignment.
        /// </summary>
        /// <status>reviewed</status>
        public static readonly DependencyProperty EnterCommandTargetProperty =
            DependencyPropertyUtility.RegisterAttached<IInputElement, DependencyObject>(
                typeof(CommandUtility),
                "EnterCommandTarget",
                null);

        /// <summary>
        /// Gets the value of the EnterCommandTargetProperty dependency property.
        /// </summary>
        /// <param name="d">The dependency object on which to query the property.</param>
        /// <returns>The value of the property.</returns>
        /// <status>reviewed</status>
        public static IInputElement GetEnterCommandTarget(DependencyObject d)
        {
            return (IInputElement)d.GetValue(EnterCommandTargetProperty);
        }

        /// <summary>
        /// Sets the value of the EnterCommandTargetProperty dependency property.
        /// </summary>
        /// <param name="d">The dependency object on which to set the property.</param>
        /// <param name="value">The property value to set.</param>
        /// <status>reviewed</status>
        public static void SetEnterCommandTarget(
            DependencyObject d,
            IInputElement value)
        {
            d.SetValue(EnterCommandTargetProperty, value);
        }

        #endregion

        #region EscapeCommand

        /// <summary>
        /// Defines a command which is executed when the Escape key is pressed while the target element
        /// has keyboard focus.
        /// </summary>
        /// <status>reviewed</status>
        public static readonly DependencyProperty EscapeCommandProperty =
            DependencyPropertyUtility.RegisterAttached<ICommand, DependencyObject>(
                typeof(CommandUtility),
                "EscapeCommand",
                null,
                CommandUtility_EscapeCommandChanged);

        /// <summary>
        /// Gets the value of the EscapeCommandProperty dependency property.
        /// </summary>
        /// <param name="d">The dependency object on which to query the property.</param>
        /// <returns>The value of the property.</returns>
        /// <status>reviewed</status>
        public static ICommand GetEscapeCommand(DependencyObject d)
        {
            return (ICommand)d.GetValue(EscapeCommandProperty);
        }

        /// <summary>
        /// Sets the value of the EscapeCommandProperty dependency property.
        /// </summary>
        /// <param name="d">The dependency object on which to set the property.</param>
        /// <param name="value">The property value to set.</param>
        /// <status>reviewed</status>
        public static void SetEscapeCommand(DependencyObject d, ICommand value)
        {
            d.SetValue(EscapeCommandProperty, value);
        }

        /// <summary>
        /// Defines a command parameter which accompanies the EscapeCommand when using the default
        /// Escape key assignment.
        /// </summary>
        /// <status>reviewed</status>
        public static readonly DependencyProperty EscapeCommandParameterProperty =
            DependencyPropertyUtility.RegisterAttached<object, DependencyObject>(
                typeof(CommandUtility),
                "EscapeCommandParameter",
                null);

        /// <summary>
        /// Gets the value of the EscapeCommandParameterProperty dependency property.
        /// </summary>
        /// <param name="d">The dependency object on which to query the property.</param>
        /// <returns>The value of the property.</returns>
        /// <status>reviewed</status>
        public static object GetEscapeCommandParameter(DependencyObject d)
        {
            return d.GetValue(EscapeCommandParameterProperty);
        }

        /// <summary>
        /// Sets the value of the EscapeCommandParameterProperty dependency property.
        /// </summary>
        /// <param name="d">The dependency object on which to set the property.</param>
        /// <param name="value">The property value to set.</param>
        /// <status>reviewed</status>
        public static void SetEscapeCommandParameter(DependencyObject d, object value)
        {
            d.SetValue(EscapeCommandParameterProperty, value);
        }

        /// <summary>
        /// Defines an optional command target which accompanies the EscapeCommand when
        /// using the default Escape key assignment.
        /// </summary>
        /// <status>reviewed</status>
        public static readonly DependencyProperty EscapeCommandTargetProperty =
            DependencyPropertyUtility.RegisterAttached<IInputElement, DependencyObject>(
                typeof(CommandUtility),
                "EscapeCommandTarget",
                null);

        /// <summary>
        /// Gets the value of the EscapeCommandTargetProperty dependency property.
        /// </summary>
        /// <param name="d">The dependency object on which to query the property.</param>
        /// <returns>The value of the property.</returns>
        /// <status>reviewed</status>
        public static IInputElement GetEscapeCommandTarget(DependencyObject d)
        {
            return (IInputElement)d.GetValue(EscapeCommandTargetProperty);
        }

        /// <summary>
        /// Sets the value of the EscapeCommandTargetProperty dependency property.
        /// </summary>
        /// <param name="d">The dependency object on which to set the property.</param>
        /// <param name="value">The property value to set.</param>
        /// <status>reviewed</status>
        public static void SetEscapeCommandTarget(DependencyObject d, IInputElement value)
        {
            d.SetValue(EscapeCommandTargetProperty, value);
        }

        #endregion

        #region KillFocusWithinCommand

        /// <summary>
        /// Defines a command which is executed when the IsKeyboardFocusWithin property changes
        /// to false.
        /// </summary>
        /// <status>reviewed</status>
        public static readonly DependencyProperty KillFocusWithinCommandProperty =
            DependencyPropertyUtility.RegisterAttached<ICommand, UIElement>(
                typeof(CommandUtility),
                "KillFocusWithinCommand",
                null,
                CommandUtility_KillFocusWithinCommandChanged);

        /// <summary>
        /// Gets the value of the KillFocusWithinCommandProperty dependency property.
        /// </summary>
        /// <param name="d">The dependency object on which to query the property.</param>
        /// <returns>The value of the property.</returns>
        /// <status>reviewed</status>
        public static ICommand GetKillFocusWithinCommand(UIElement d)
        {
            return (ICommand)d.GetValue(KillFocusWithinCommandProperty);
        }

        /// <summary>
        /// Sets the value of the KillFocusWithinCommandProperty dependency property.
        /// </summary>
        /// <param name="d">The dependency object on which to set the property.</param>
        /// <param name="value">The property value to set.</param>
        /// <status>reviewed</status>
        public static void SetKillFocusWithinCommand(UIElement d, ICommand value)
        {
            d.SetValue(KillFocusWithinCommandProperty, value);
        }

        /// <summary>
        /// Defines a command parameter which accompanies the KillFocusWithinCommand when using
        /// the default IsKeyboardFocusWithin assignment.
        /// </summary>
        /// <status>reviewed</status>
        public static readonly DependencyProperty KillFocusWithinCommandParameterProperty =
            DependencyPropertyUtility.RegisterAttached<object, UIElement>(
                typeof(CommandUtility),
                "KillFocusWithinCommandParameter",
                null);

        /// <summary>
        /// Gets the value of the KillFocusWithinCommandParameterProperty dependency property.
        /// </summary>
        /// <param name="d">The dependency object on which to query the property.</param>
        /// <returns>The value of the property.</returns>
        /// <status>reviewed</status>
        public static object GetKillFocusWithinCommandParameter(UIElement d)
        {
            return d.GetValue(KillFocusWithinCommandParameterProperty);
        }

        /// <summary>
        /// Sets the value of the KillFocusWithinCommandParameterProperty dependency property.
        /// </summary>
        /// <param name="d">The dependency object on which to set the property.</param>
        /// <param name="value">The property value to set.</param>
        /// <status>reviewed</status>
        public static void SetKillFocusWithinCommandParameter(UIElement d, object value)
        {
            d.SetValue(KillFocusWithinCommandParameterProperty, value);
        }

        /// <summary>
        /// Defines an optional command target which accompanies the KillFocusWithinCommand
        /// when using the default IsKeyboardFocusWithin assignment.
        /// </summary>
        /// <status>reviewed</status>
        public static readonly DependencyProperty KillFocusWithinCommandTargetProperty =
            DependencyPropertyUtility.RegisterAttached<IInputElement, UIElement>(
                typeof(CommandUtility),
                "KillFocusWithinCommandTarget",
                null);

        /// <summary>
        /// Gets the value of the KillFocusWithinCommandTargetProperty dependency property.
        /// </summary>
        /// <param name="d">The dependency object on which to query the property.</param>
        /// <returns>The value of the property.</returns>
        /// <status>reviewed</status>
        public static IInputElement GetKillFocusWithinCommandTarget(UIElement d)
        {
            return (IInputElement)d.GetValue(KillFocusWithinCommandTargetProperty);
        }

        /// <summary>
        /// Sets the value of the KillFocusWithinCommandTargetProperty dependency property.
        /// </summary>
        /// <param name="d">The dependency object on which to set the property.</param>
        /// <param name="value">The property value to set.</param>
        /// <status>reviewed</status>
        public static void SetKillFocusWithinCommandTarget(UIElement d, IInputElement value)
        {
            d.SetValue(KillFocusWithinCommandTargetProperty, value);
        }

        #endregion

        #region AttachedCommand

        /// <summary>
        /// Defines the command of an attached command instance.
        /// </summary>
        /// <status>reviewed</status>
        public static readonly DependencyProperty AttachedCommandProperty =
            DependencyPropertyUtility.RegisterAttached<ICommand, DependencyObject>(
                typeof(CommandUtility),
                "AttachedCommand",
                null);

        /// <summary>
        /// Gets the value of the AttachedCommandProperty dependency property.
        /// </summary>
        /// <param name="d">The dependency object on which to query the property.</param>
        /// <returns>The value of the property.</returns>
        /// <status>reviewed</status>
        public static ICommand GetAttachedCommand(DependencyObject d)
        {
            return (ICommand)d.GetValue(AttachedCommandProperty);
        }

        /// <summary>
        /// Sets the value of the AttachedCommandProperty dependency property.
        /// </summary>
        /// <param name="d">The dependency object on which to set the property.</param>
        /// <param name="value">The property value to set.</param>
        /// <status>reviewed</status>
        public static void SetAttachedCommand(DependencyObject d, ICommand value)
        {
            d.SetValue(AttachedCommandProperty, value);
        }

        /// <summary>
        /// Defines the command parameter of an attached command instance.
        /// </summary>
        /// <status>reviewed</status>
        public static readonly DependencyProperty AttachedCommandParameterProperty =
            DependencyPropertyUtility.RegisterAttached<object, DependencyObject>(
                typeof(CommandUtility),
                "AttachedCommandParameter",
                null);

        /// <summary>
        /// Gets the value of the AttachedCommandParameterProperty dependency property.
        /// </summary>
        /// <param name="d">The dependency object on which to query the property.</param>
        /// <returns>The value of the property.</returns>
        /// <status>reviewed</status>
        public static object GetAttachedCommandParameter(DependencyObject d)
        {
            return d.GetValue(AttachedCommandParameterProperty);
        }

        /// <summary>
        /// Sets the value of the AttachedCommandParameterProperty dependency property.
        /// </summary>
        /// <param name="d">The dependency object on which to set the property.</param>
        /// <param name="value">The property value to set.</param>
        /// <status>reviewed</status>
        public static void SetAttachedCommandParameter(DependencyObject d, object value)
        {
            d.SetValue(AttachedCommandParameterProperty, value);
        }

        /// <summary>
        /// Defines the command target of an attached command instance.
        /// </summary>
        /// <status>reviewed</status>
        public static readonly DependencyProperty AttachedCommandTargetProperty =
            DependencyPropertyUtility.RegisterAttached<IInputElement, DependencyObject>(
                typeof(CommandUtility),
                "AttachedCommandTarget",
                null);

        /// <summary>
        /// Gets the value of the AttachedCommandTargetProperty dependency property.
        /// </summary>
        /// <param name="d">The dependency object on which to query the property.</param>
        /// <returns>The value of the property.</returns>
        /// <status>reviewed</status>
        public static IInputElement GetAttachedCommandTarget(DependencyObject d)
        {
            return (IInputElement)d.GetValue(AttachedCommandTargetProperty);
        }

        /// <summary>
        /// Sets the value of the AttachedCommandTargetProperty dependency property.
        /// </summary>
        /// <param name="d">The dependency object on which to set the property.</param>
        /// <param name="value">The property value to set.</param>
        /// <status>reviewed</status>
        public static void SetAttachedCommandTarget(DependencyObject d, IInputElement value)
        {
            d.SetValue(AttachedCommandTargetProperty, value);
        }

        /// <summary>
        /// Defines whether a target command should not be used and the attached command
        /// instance triggered instead.
        /// </summary>
        /// <status>reviewed</status>
        public static readonly DependencyProperty UseAttachedCommandProperty =
            DependencyPropertyUtility.RegisterAttached<bool, DependencyObject>(
                typeof(CommandUtility),
                "UseAttachedCommand",
                false,
                CommandUtility_UseAttachedCommandChanged);

        /// <summary>
        /// Gets the value of the UseAttachedCommandProperty dependency property.
        /// </summary>
        /// <param name="d">The dependency object on which to query the property.</param>
        /// <returns>The value of the property.</returns>
        /// <status>reviewed</status>
        public static bool GetUseAttachedCommand(DependencyObject d)
        {
            return (bool)d.GetValue(UseAttachedCommandProperty);
        }

        /// <summary>
        /// Sets the value of the UseAttachedCommandProperty dependency property.
        /// </summary>
        /// <param name="d">The dependency object on which to set the property.</param>
        /// <param name="value">The property value to set.</param>
        /// <status>reviewed</status>
        public static void SetUseAttachedCommand(DependencyObject d, bool value)
        {
            d.SetValue(UseAttachedCommandProperty, value);
        }

        #endregion

        #endregion

        #region Command Bindings

        /// <summary>
        /// Simplifies creating new command bindings.
        /// </summary>
        /// <typeparam name="T">The type of the command binding.</typeparam>
        /// <param name="command">The command to use for the binding.</param>
        /// <param name="fnExecuted">The callback to execute when the command is run.</param>
        /// <returns>The newly initialized command binding.</returns>
        /// <status>reviewed</status>
        public static CommandBinding CreateCommandBinding<T>(
            ICommand command,
            Func<T, Action<ExecutedRoutedEventArgs>> fnExecuted)
        {
            // The sender is cast to T on each invocation, so the binding throws if it is attached
            // to an element of another type.
            return new CommandBinding(
                command,
                (s, e) => fnExecuted((T)s)(e));
        }

        /// <summary>
        /// Simplifies creating new command bindings.
        /// </summary>
        /// <typeparam name="T">The type of the command binding.</typeparam>
        /// <param name="command">The command to use for the binding.</param>
        /// <param name="fnExecuted">The callback to execute when the command is run.</param>
        /// <param name="fnCanExecute">
        /// The callback to query wether a command can be executed.
        /// </param>
        /// <returns>The newly initialized command binding.</returns>
        /// <status>reviewed</status>
        public static CommandBinding CreateCommandBinding<T>(
            ICommand command,
              Func<T, Action<ExecutedRoutedEventArgs>> fnExecuted,
              Func<T, Action<CanExecuteRoutedEventArgs>> fnCanExecute)
        {
            return new CommandBinding(
                command,
                (s, e) => fnExecuted((T)s)(e),
                (s, e) => fnCanExecute((T)s)(e));
        }

        /// <summary>
        /// Simplifies creating new command bindings for behaviors. This is a specialised method
        /// that does not cover the general case.
        /// </summary>
        /// <param name="command">The command to use.</param>
        /// <param name="behavior">The behavior to use.</param>
        /// <returns>The newly initialized command binding.</returns>
        /// <status>improved</status>
        public static CommandBinding CreateCommandBindingForBehavior(
            this ICommand command,
            IBehavior behavior)
        {
            return new CommandBinding(
                command,
                (sender, e) =>
                    {
                        // Execute the behavior
                        if (behavior != null) behavior.Execute(e.Parameter);
                        // Marking the event handled stops the routed command from bubbling to
                        // outer bindings of BehaviorCommand. Each element therefore runs only its
                        // own behavior.
                        e.Handled = true;
                    },
                (sender, e) =>
                    {
                        // Query the behavior
                        e.CanExecute = behavior != null && behavior.CanExecute(e.Parameter);
                        // With a null behavior, the command reports that it cannot execute instead
                        // of letting an ancestor's behavior answer for it.
                        e.Handled = true;
                    });
        }

        #endregion

        #region Command Object/Property Heterogeneity
        
        /// <summary>
        /// Simplifies retrieving the command object from a dependency object in a generic fashion.
        /// </summary>
        /// <param name="d">The dependency object to query from.</param>
        /// <returns>The command object or null, if no command is set.</returns>
        /// <status>reviewed</status>
        public static ICommand GetCommand(DependencyObject d)
        {
            // The property is resolved on each call, so toggling UseAttachedCommand changes which
            // store later reads and writes use. Values already written to the other property stay
            // there.
            return (ICommand)d.GetValue(GetCommandProperty(d));
        }

        /// <summary>
        /// Simplifies setting the command object on a dependency object in generic fashion.
        /// </summary>
        /// <param name="d">The dependency object to set the command.</param>
        /// <param name="command">The command object to set or null to clear it.</param>
        /// <status>reviewed</status>
        public static void SetCommand(DependencyObject d, ICommand command)
        {
            d.SetValue(GetCommandProperty(d), command);
        }

        /// <summary>
        /// Simplifies retrieving the command parameter from a dependency object in generic fashion.
        /// </summary>
        /// <param name="d">The dependency object to query from.</param>
        /// <returns>The command parameter or null, if no command parameter is set.</returns>
        /// <status>reviewed</status>
        public static object GetCommandParameter(DependencyObject d)
        {
            return d.GetValue(GetCommandParameterProperty(d));
        }

        /// <summary>
        /// Simplifies setting the command parameter on a dependency object in generic fashion.
        /// </summary>
        /// <param name="d">The dependency object to set the command parameter.</param>
        /// <param name="obj">The command parameter to set or null to clear it.</param>
        /// <status>reviewed</status>
        public static void SetCommandParameter(DependencyObject d, object obj)
        {
            d.SetValue(GetCommandParameterProperty(d), obj);
        }

        /// <summary>
        /// Simplifies retrieving the command target from a dependency object in generic fashion.
        /// </summary>
        /// <param name="d">The dependency object to query from.</param>
        /// <returns>The command target or null, if no command target is set.</returns>
        /// <status>reviewed</status>
        public static IInputElement GetCommandTarget(DependencyObject d)
        {
            return (IInputElement)d.GetValue(GetCommandTargetProperty(d));
        }

        /// <summary>
        /// Simplifies setting the command target on a dependency object in generic fashion.
        /// </summary>
        /// <param name="d">The dependency object to set the command target.</param>
        /// <param name="elem">The command target to set or null to clear it.</param>
        /// <status>reviewed</status>
        public static void SetCommandTarget(DependencyObject d, IInputElement elem)
        {
            d.SetValue(GetCommandTargetProperty(d), elem);
        }

        /// <summary>
        /// Gets the correct command depending on the type of the target element.
        /// </summary>
        /// <param name="d">The dependency object to query the property from.</param>
        /// <returns>The dependency property that corresponds to the dependency object.</returns>
        /// <status>reviewed</status>
        public static DependencyProperty GetCommandProperty(DependencyObject d)
        {
            // UseAttachedCommand takes precedence, so a button, menu item or hyperlink can keep
            // its native Command empty and route through the attached command and the click
            // handler below. The order of the type checks matters only for types that derive from
            // more than one of these bases.
            if (GetUseAttachedCommand(d)) return AttachedCommandProperty;
            if (d is Hyperlink) return Hyperlink.CommandProperty;
            if (d is MenuItem) return MenuItem.CommandProperty;
            if (d is ButtonBase) return ButtonBase.CommandProperty;
            // Any element without a native Command property falls back to the attached command.
            // This is what lets ExecuteOnLeftClick and drag work on arbitrary elements.
            return AttachedCommandProperty;
        }

        /// <summary>
        /// Gets the correct command parameter depending on the type of the target element.
        /// </summary>
        /// <param name="d">The dependency object to query the property from.</param>
        /// <returns>The dependency property that corresponds to the dependency object.</returns>
        /// <status>reviewed</status>
        public static DependencyProperty GetCommandParameterProperty(DependencyObject d)
        {
            if (GetUseAttachedCommand(d)) return AttachedCommandParameterProperty;
            if (d is Hyperlink) return Hyperlink.CommandParameterProperty;
            if (d is MenuItem) return MenuItem.CommandParameterProperty;
            if (d is ButtonBase) return ButtonBase.CommandParameterProperty;
            return AttachedCommandParameterProperty; 
        }

        /// <summary>
        /// Gets the correct command target depending on the type of the target element.
        /// </summary>
        /// <param name="d">The dependency object to query the property from.</param>
        /// <returns>The dependency property that corresponds to the dependency object.</returns>
        /// <status>reviewed</status>
        public static DependencyProperty GetCommandTargetProperty(DependencyObject d)
        {
            if (GetUseAttachedCommand(d)) return AttachedCommandTargetProperty;
            if (d is Hyperlink) return Hyperlink.CommandTargetProperty;
            if (d is MenuItem) return MenuItem.CommandTargetProperty;
            if (d is ButtonBase) return ButtonBase.CommandTargetProperty;
            return AttachedCommandTargetProperty;
        }

        #endregion

        #region Handlers
        #region Behavior
        /// <summary>
        /// Handles a change to the behavior of an object.
        /// </summary>
        /// <param name="d">The dependency object with the changed behavior.</param>
        /// <param name="behaviorOld">The old behavior value.</param>
        /// <param name="behaviorNew">The new behavior value.</param>
        /// <status>reviewed</status>
        private static void CommandUtility_BehaviorChanged(DependencyObject d, IBehavior behaviorOld, IBehavior behaviorNew)
        {
            // Require a dependency object
            if (d == null) return;

            // Clear the associated command bindings
            var seqCommandBindings = ElementUtility.GetCommandBindings(d);
            // All command bindings on the element are cleared, not only the one added for the
            // previous behavior. Any other bindings on the element, including those added through
            // MergedCommandBindings, are lost whenever the behavior changes, and this also happens
            // when the new behavior is null.
            seqCommandBindings.Clear();

            // Simply bypass a null behavior...
            if (behaviorNew != null)
            {

                // Declare a command which handles all behaviors by responding to a routed command.
                seqCommandBindings.Add(
                    CreateCommandBindingForBehavior(BehaviorCommand, behaviorNew));

                // Update the command target to the behavior target
                SetCommandTarget(d, d as IInputElement);

                // Clear any other commands and set this as the only command
                d.ClearValue(GetCommandProperty(d));
                // Clearing the value first ensures the command source sees a real change even when
                // BehaviorCommand was already set. Otherwise setting the same value would not
                // re-subscribe or re-query. Both calls resolve the same property, because the
                // element type has not changed in between.
                SetCommand(d, BehaviorCommand);

                // Requery our element when its loaded
                SetRequeryWhenLoaded(d, true);
            }
        }
        #endregion

        #region MergedCommandBindings

        /// <summary>
        /// Handles a change to the merged command bindings of an object.
        /// </summary>
        /// <param name="d">The dependency object with the changed behavior.</param>
        /// <param name="seqOld">The old merged command bindings value.</param>
        /// <param name="seqNew">The new merged command bindings value.</param>
        /// <status>reviewed</status>
        private static void CommandUtility_MergedCommandBindingsChanged(DependencyObject d, object seqOld, object seqNew)
        {
            if (d == null) return;

            
            var commandBindings = ElementUtility.GetCommandBindings(d);
            

            // Remove old bindings
            if (seqOld != null)
            {
                // Each item must be a CommandBinding, or the foreach cast throws. Removing a
                // binding that is absent is harmless for the collection.
                foreach (CommandBinding binding in (IEnumerable)seqOld)
                {
                    commandBindings.Remove(binding);
                }
            }

            // Add new bindings
            if (seqNew != null)
            {
                // The same binding instance can end up in several elements' collections if the
                // list is shared. Nothing here clones the bindings.
                foreach (CommandBinding binding in (IEnumerable)seqNew)
                {
                    commandBindings.Add(binding);
                }
            }

            // Ensure that requery when loaded kicks in
            CommandManager.InvalidateRequerySuggested();
            
        }

        #endregion

        #region MergedInputBindings

        /// <summary>
        /// Handles a change to the merged input bindings of an object.
        /// </summary>
        /// <param name="d">The dependency object with the changed behavior.</param>
        /// <param name="listOld">The old merged input bindings value.</param>
        /// <param name="listNew">The new merged input bindings value.</param>
        /// <status>reviewed</status>
        private static void CommandUtility_MergedInputBindingsChanged(DependencyObject d, IList listOld, IList listNew)
        {
            if (d == null) return;



            var inputBindings = ElementUtility.GetInputBindings(d);


            // Remove old bindings
            if (listOld != null)
            {
                // Items must be InputBinding instances, or the cast throws. Removal is by
                // instance, so a list must be set again unchanged for its bindings to be removed
                // cleanly later.
                foreach (InputBinding binding in listOld)
                {
                    inputBindings.Remove(binding);
                }
            }

            // Add new bindings
            if (listNew != null)
            {
                foreach (InputBinding binding in listNew)
                {
                    inputBindings.Add(binding);
                }
            }

            // Ensure that requery when loaded kicks in
            CommandManager.InvalidateRequerySuggested();

        }

        #endregion

        #region InputBindingParameter

        /// <summary>
        /// Handles a change to the input binding parameter of an object.
        /// </summary>
        /// <param name="d">The dependency object with the changed behavior.</param>
        /// <param name="e">The property change arguments holding the new input binding parameter.</param>
        /// <status>reviewed</status>
        private static void CommandUtility_InputBindingParameterChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {

            var inputBindings = ElementUtility.GetInputBindings(d);
            // The parameter overwrites CommandParameter on every input binding of the element,
            // including bindings that did not come from MergedInputBindings. It applies only to
            // bindings present now; bindings merged afterwards keep their own parameter.
            foreach (InputBinding binding in inputBindings)
            {
                // An explicit CommandParameter already set on a binding is replaced as well.
                binding.CommandParameter = e.NewValue;
            }

            // Ensure that requery when loaded kicks in
            CommandManager.InvalidateRequerySuggested();

        }

        #endregion

        #region EventBindings

        /// <summary>
        /// Handle changing of event bindings attached to a target element.
        /// </summary>
        /// <param name="d">The source element the event bindings changes for.</param>
        /// <param name="listOld">The old list of event bindings.</param>
        /// <param name="listNew">The new list of event bindings.</param>
        /// <status>reviewed</status>
        private static void CommandUtility_EventBindingsChanged(
            DependencyObject d,
            IList listOld,
            IList listNew)
        {
            // Only IInputElement exposes AddHandler and RemoveHandler. Event bindings set on any
            // other DependencyObject are stored but never fire.
            IInputElement elem = d as IInputElement;

            if (elem != null)
            {
                // Remove old event bindings
                if (listOld != null)
                {
                    foreach (EventBinding binding in listOld)
                    {
                        // A newly created delegate works for removal here, because routed event
                        // handler removal matches by target method rather than by delegate
                        // instance.
                        elem.RemoveHandler(binding.Event, new RoutedEventHandler(CommandUtility_EventBindingHandler));
                    }
                }

                // Add new event bindings
                if (listNew != null)
                {
                    foreach (EventBinding binding in listNew)
                    {
                        // One handler is added per binding, so two bindings on the same event
                        // register the handler twice. A non-input element is ignored entirely.
                        elem.AddHandler(binding.Event, new RoutedEventHandler(CommandUtility_EventBindingHandler));
                    }
                }
            }
        }

        /// <summary>
        /// Handles routed event bindings attached to target elements.
        /// </summary>
        /// <param name="sender">The source element of the event.</param>
        /// <param name="e">The event arguments.</param>
        /// <status>improved</status>
        private static void CommandUtility_EventBindingHandler(object sender, RoutedEventArgs e)
        {
            DependencyObject d = sender as DependencyObject;

            if (d == null) return;

            // Get event bindings from this element
            IList bindings = GetEventBindings(d);
            // A null list can occur here when the property was cleared while handlers from an
            // earlier list remained, so it is checked instead of assumed.
            if (bindings == null) return;

            // Resolve the event and execute the command
            foreach (EventBinding binding in bindings)
            {
                // The first binding for this event wins. Later bindings for the same routed event
                // never execute, because of the break below.
                if (binding.Event == e.RoutedEvent)
                {
                    ExecuteCommand(
                        d,
                        binding.Command,
                        binding.CommandParameter,
                        binding.CommandTarget);
                    // The break keeps one command per event raise. Every binding for the same
                    // event also added its own handler, though, so the handler runs once per such
                    // binding, and each run executes the first match again.
                    break;
                }
            }
        }

        #endregion

        #region EnableDrag

        /// <summary>
        /// Called when the EnableDragProperty dependency property is changed.
        /// </summary>
        /// <param name="d">The dependency object on which the property is changed.</param>
        /// <param name="bOld">The old value of the property.</param>
        /// <param name="bNew">The new value of the property.</param>
        /// <status>reviewed</status>
        private static void CommandUtility_EnableDragChanged(
            DependencyObject d,
            bool bOld,
            bool bNew)
        {
            // Require raising events
            if (bNew && !bOld)
            {
                // The transition checks avoid adding the drag start handler twice when a coerced
                // or repeated value arrives with old and new values equal.
                DragDropSource.SetRaisesEvents(d, true);
                DragDropSource.AddDragStartHandler(d, CommandDragSource_DragStart);
            }

            // Remove raising events
            else if (bOld && !bNew)
            {
                d.ClearValue(DragDropSource.RaisesEventsProperty);
                DragDropSource.RemoveDragStartHandler(d, CommandDragSource_DragStart);
            }
        }

        #endregion

        #region RequeryWhenLoaded

        /// <summary>
        /// Called when the RequeryWhenLoadedProperty dependency property is changed.
        /// </summary>
        /// <param name="d">The dependency object on which the property is changed.</param>
        /// <param name="bOld">The old value of the property.</param>
        /// <param name="bNew">The new value of the property.</param>
        /// <status>reviewed</status>
        private static void CommandUtility_RequeryWhenLoadedChanged(
            DependencyObject d,
            bool bOld,
            bool bNew)
        {
            // Requery when the command source is loaded again
            if (d is ICommandSource)
            {
                // Only command sources get the Loaded handler. For other elements,
                // RequeryWhenLoaded has no effect, even when it is set by a behavior.
                ElementUtility.AddOrRemoveHandler(
                    bNew,
                    d,
                    FrameworkElement.LoadedEvent,
                    new RoutedEventHandler(RequeryWhenLoadedElement_Loaded));
            }
        }

        /// <summary>
        /// Called when the source of a command has been loaded again.
        /// </summary>
        /// <param name="sender">The element that sends the event.</param>
        /// <param name="e">The event arguments.</param>
        /// <status>reviewed</status>
        private static void RequeryWhenLoadedElement_Loaded(object sender, RoutedEventArgs e)
        {
            // The handler is attached only to command sources that are DependencyObjects, so this
            // cast holds.
            DependencyObject d = (DependencyObject)sender;

            // Read the command for this element
            DependencyProperty prop = GetCommandProperty(d);
            // The local value is read rather than the effective value, so that commands coming
            // from styles or inheritance are not copied into local values below.
            object objCommand = d.ReadLocalValue(prop);

            // A data-bound command is left alone, because ClearValue would destroy the binding. A
            // general requery is requested instead.
            if (objCommand != DependencyProperty.UnsetValue &&
                   !BindingOperations.IsDataBound(d, prop))
            {
                // This command does not have a binding
                // so methods that rely on local values
                // will not be disturbed.
                d.ClearValue(prop);
                // Clearing and then resetting the same command makes the command source detach and
                // reattach, which forces it to re-query CanExecute now that the element sits in
                // the tree. Skipping the clear would be a no-op, because the value is unchanged.
                d.SetValue(prop, objCommand);
            }
            else
            {
                // Force-requery our sources...
                CommandManager.InvalidateRequerySuggested();
            }
        }

        #endregion

        #region DragStart

        /// <summary>
        /// Called when a drag operation has to be set up.
        /// </summary>
        /// <param name="sender">The element that sends the event.</param>
        /// <param name="e">The event arguments.</param>
        /// <status>reviewed</status>
        private static void CommandDragSource_DragStart(object sender, DragStartEventArgs e)
        {
            // The sender is assumed to be a DependencyObject, since the handler is added only to
            // the element passed to EnableDragChanged.
            DependencyObject d = (DependencyObject)sender;

            // Resolve the command
            ICommand cmdInner = GetCommand(d);

            // Prepare a drag operation
            if (cmdInner != null)
            {
                // The data carries the command and its parameter, but not the target. A drop site
                // has to supply its own target.
                e.Data = new DataObject(new CommandDragData(cmdInner, GetCommandParameter(d)));
                e.Effects = DragDropEffects.Copy | DragDropEffects.Link;
                // Drag data is supplied only when a command is resolved. Elements without a
                // command fall through, and the drag is left to other handlers.
                e.Handled = true;
            }
        }

        #endregion

        #region EnterCommand

        /// <summary>
        /// Handles changes in the EnterCommand associated with a target element.
        /// </summary>
        /// <param name="d">The dependency object on which the enter command changed.</param>
        /// <param name="cmdOld">The old value of the enter command.</param>
        /// <param name="cmdNew">The new value of the enter command.</param>
        /// <status>reviewed</status>
        private static void CommandUtility_EnterCommandChanged(
            DependencyObject d,
            ICommand cmdOld,
            ICommand cmdNew)
        {
            // Initialize or remove our handler
            if (cmdOld == null || cmdNew == null)
            {
                // A handler is added or removed only when the command switches between null and
                // non-null. Swapping one non-null command for another keeps the single existing
                // handler, which reads the current command at key time. The first argument is true
                // exactly when the old value was null, meaning a handler is being added.
                ElementUtility.AddOrRemoveHandler(
                    cmdOld == null,
                    d,
                    Keyboard.PreviewKeyDownEvent,
                    new KeyEventHandler(EnterCommandElement_PreviewKeyDown));
            }
        }

        /// <summary>
        /// Handles preview keydown events and decided wether to execute the command.
        /// </summary>
        /// <param name="sender">The source of the routed event.</param>
        /// <param name="e">The routed event arguments.</param>
        /// <status>reviewed</status>
        private static void EnterCommandElement_PreviewKeyDown(
            object sender,
            KeyEventArgs e)
        {
            // Ignore other key events
            if (e.Key != Key.Return || e.KeyboardDevice.Modifiers != ModifierKeys.None)
                return;

            DependencyObject d = (DependencyObject)sender;

            // Access our resources
            ICommand cmd = GetEnterCommand(d);

            // When no command is set, the key is left unhandled and continues routing. Enter is
            // consumed only when a command exists, even if that command cannot execute.
            if (cmd != null)
            {
                // Execute a command...
                ExecuteCommand(d, cmd, GetEnterCommandParameter(d), GetEnterCommandTarget(d));
                
                // Prevent other elements from using this key event
                e.Handled = true;
            }
        }

        #endregion

        #region EscapeCommand

        /// <summary>
        /// Handles changes in the EscapeCommand associated with a target element.
        /// </summary>
        /// <param name="d">The dependency object on which the escape command changed.</param>
        /// <param name="cmdOld">The old value of the escape command.</param>
        /// <param name="cmdNew">The new value of the escape command.</param>
        /// <status>reviewed</status>
        private static void CommandUtility_EscapeCommandChanged(
            DependencyObject d,
            ICommand cmdOld,
            ICommand cmdNew)
        {
            // Initialize or remove our handler
            if (cmdOld == null || cmdNew == null)
            {
                // This follows the same add-or-remove rule as the Enter command: only a transition
                // between null and non-null touches the handler, so replacing one command with
                // another never attaches a second handler.
                ElementUtility.AddOrRemoveHandler(
                    cmdOld == null,
                    d,
                    Keyboard.PreviewKeyDownEvent,
                    new KeyEventHandler(EscapeCommandElement_PreviewKeyDown));
            }
        }

        /// <summary>
        /// Handles preview keydown events and decided wether to execute the command.
        /// </summary>
        /// <param name="sender">The source of the routed event.</param>
        /// <param name="e">The routed event arguments.</param>
        /// <status>reviewed</status>
        private static void EscapeCommandElement_PreviewKeyDown(
            object sender,
            KeyEventArgs e)
        {
            // Ignore other key events
            if (e.Key != Key.Escape || e.KeyboardDevice.Modifiers != ModifierKeys.None)
                return;

            DependencyObject d = (DependencyObject)sender;

            // Access our resources
            ICommand cmd = GetEscapeCommand(d);

            // Escape is handled as soon as a command exists, whether or not CanExecute allowed it
            // to run.
            if (cmd != null)
            {
                // Execute a command...
                ExecuteCommand(d, cmd, GetEscapeCommandParameter(d), GetEscapeCommandTarget(d));

                // Prevent other elements from using this key event
                e.Handled = true;
            }
        }

        #endregion

        #region KillFocusWithinCommand

        /// <summary>
        /// Handles changes in the KillFocusWithinCommand associated with a target element.
        /// </summary>
        /// <param name="element">The dependency object on which the killfocus command changed.</param>
        /// <param name="cmdOld">The old value of the killfocus command.</param>
        /// <param name="cmdNew">The new value of the killfocus command.</param>
        /// <status>reviewed</status>
        private static void CommandUtility_KillFocusWithinCommandChanged(
            UIElement element,
            ICommand cmdOld,
            ICommand cmdNew)
        {
            // Initialize or remove our handler 
            if (cmdOld != null)
            {
                // Removal comes before addition, so replacing one non-null command with another
                // leaves exactly one subscription instead of two.
                element.IsKeyboardFocusWithinChanged -= new DependencyPropertyChangedEventHandler(
                    KillFocusWithinCommand_IsKeyboardFocusWithinChanged);
            }

            if (cmdNew != null)
            {
                element.IsKeyboardFocusWithinChanged += new DependencyPropertyChangedEventHandler(
                    KillFocusWithinCommand_IsKeyboardFocusWithinChanged);
            }
        }

        /// <summary>
        /// Handles that the IsKeyboardFocusWithin property has changed for the target element.
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="e">The event arguments.</param>
        /// <status>good.</status>
        private static void KillFocusWithinCommand_IsKeyboardFocusWithinChanged(
            object sender,
            DependencyPropertyChangedEventArgs e)
        {
            // Execute when we get rid of the focus
            if ((bool)e.NewValue != false) return;

            UIElement element = (UIElement)sender;

            // Access our resources
            ICommand cmd = GetKillFocusWithinCommand(element);

            // A command that has since been cleared simply does nothing, although the handler
            // itself is removed on the change callback.
            if (cmd != null)
            {
                // Execute a command...
                ExecuteCommand(
                    element,
                    cmd,
                    GetKillFocusWithinCommandParameter(element),
                    GetKillFocusWithinCommandTarget(element));
            }
        }

        #endregion

        #region AttachedCommand

        /// <summary>
        /// Handles changes to the UseAttachedCommand dependency property.
        /// </summary>
        /// <param name="d">The dependency object.</param>
        /// <param name="bOld">The old value.</param>
        /// <param name="bNew">The new value.</param>
        /// <status>improved</status>
        private static void CommandUtility_UseAttachedCommandChanged(
            DependencyObject d,
            bool bOld,
            bool bNew)
        {
            // Setup or remove handlers
            if (d is ButtonBase)
            {
                // Only ButtonBase, Hyperlink and MenuItem receive a click handler. For any other
                // element, UseAttachedCommand changes only which property stores the command, and
                // nothing executes it on click.
                ElementUtility.AddOrRemoveHandler(
                    bNew,
                    d,
                    ButtonBase.ClickEvent,
                    new RoutedEventHandler(UseAttachedCommand_ExecuteCommand));
            }
            else if (d is Hyperlink)
            {
                ElementUtility.AddOrRemoveHandler(
                    bNew,
                    d,
                    Hyperlink.ClickEvent,
                    new RoutedEventHandler(UseAttachedCommand_ExecuteCommand));
            }
            else if (d is MenuItem)
            {
                ElementUtility.AddOrRemoveHandler(
                    bNew,
                    d,
                    MenuItem.ClickEvent,
                    new RoutedEventHandler(UseAttachedCommand_ExecuteCommand));
            }
            
        }

        /// <summary>
        /// Handle raised click events by executing the attached command with
        /// its optional command parameter and command target.
        /// </summary>
        /// <param name="source">The element raising the click.</param>
        /// <param name="e">The event arguments.</param>
        /// <status>reviewed</status>
        private static void UseAttachedCommand_ExecuteCommand(object source, RoutedEventArgs e)
        {
            // An already handled click is skipped, so a click the native command source or another
            // handler has processed does not also run the attached command.
            if (e.Handled) return;

            // The source is the element the handler was added to, which is always a ButtonBase,
            // Hyperlink or MenuItem.
            DependencyObject dc = (DependencyObject)source;

            // Execute the command
            ExecuteCommand(
                dc,
                GetCommand(dc),
                GetCommandParameter(dc),
                GetCommandTarget(dc));

            // Prevent anything else from being executed.
            e.Handled = true;
        }

        #endregion

        #region ExecuteOnLeftClick

        /// <summary>
        /// Indicates whether the target element is executing the left click.
        /// </summary>
        /// <param name="dependencyObject">The dependency object to query from.</param>
        /// <returns>True, if it is executing the left click, false otherwise.</returns>
        /// <status>reviewed</status>
        private static bool GetIsExecutingOnLeftClick(
            DependencyObject dependencyObject)
        {
            return (bool)dependencyObject.GetValue(IsExecutingOnLeftClickProperty);
        }

        /// <summary>
        /// Called when the ExecuteOnLeftClickProperty is changed.
        /// </summary>
        /// <param name="target">The dependency object.</param>
        /// <param name="oldValue">The old value.</param>
        /// <param name="newValue">The new value.</param>
        /// <status>reviewed</status>
        private static void ExecuteOnLeftClickChanged(
            DependencyObject target,
            bool oldValue,
            bool newValue)
        {
            if (oldValue)
            {
                ElementUtility.RemoveHandler(
                    target,
                    Mouse.PreviewMouseDownEvent,
                    new MouseButtonEventHandler(ExecuteOnLeftClick_PreviewMouseButtonDown));

                // Turning the property off in the middle of a click drops the pending click and
                // its handlers, so a later mouse up cannot run the command.
                ClearExecutingOnLeftClick(target);
            }

            if (newValue)
            {
                ElementUtility.AddHandler(
                    target,
                    Mouse.PreviewMouseDownEvent,
                    new MouseButtonEventHandler(ExecuteOnLeftClick_PreviewMouseButtonDown));
            }
        }

        /// <summary>
        /// Called when a mouse button is pressed on the target element.
        /// </summary>
        /// <param name="sender">The element sending the event.</param>
        /// <param name="e">The event arguments.</param>
        /// <status>reviewed</status>
        private static void ExecuteOnLeftClick_PreviewMouseButtonDown(
            object sender,
            MouseButtonEventArgs e)
        {
            if (e.ChangedButton == MouseButton.Left)
            {
                // The sender is an IInputElement here, because the handler is attached to an
                // element that receives mouse events. The capture call below depends on that.
                DependencyObject dependencyObject = (DependencyObject)sender;

                // Capture is taken on every left press, even when a click is already pending, so
                // the mouse up still reaches this element when the pointer has moved outside it.
                // That makes the hyperlink IsMouseOver test below meaningful.
                Mouse.Capture((IInputElement)dependencyObject);

                // The pending flag prevents the mouse up and lost capture handlers from being
                // added twice on repeated presses. ClearExecutingOnLeftClick removes each handler
                // only once, so a duplicate left attached would fire a second time.
                if (!GetIsExecutingOnLeftClick(dependencyObject))
                {
                    dependencyObject.SetValue(IsExecutingOnLeftClickPropertyKey, true);
                    ElementUtility.AddHandler(
                        dependencyObject,
                        Mouse.PreviewMouseUpEvent,
                        new MouseButtonEventHandler(ExecuteOnLeftClick_PreviewMouseButtonUp));
                    ElementUtility.AddHandler(
                        dependencyObject,
                        Mouse.LostMouseCaptureEvent,
                        new MouseEventHandler(ExecuteOnLeftClick_LostMouseCapture));
                }

                // Marking the press handled stops the element's own mouse down handling, such as a
                // hyperlink or button starting its own click, so the command runs only once, on
                // mouse up.
                e.Handled = true;
            }
        }

        /// <summary>
        /// Called when the mouse button goes up and the target element is executed.
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="e">The event arguments.</param>
        /// <status>reviewed</status>
        private static void ExecuteOnLeftClick_PreviewMouseButtonUp(
            object sender,
            MouseButtonEventArgs e)
        {
            if (e.ChangedButton == MouseButton.Left)
            {
                DependencyObject dependencyObject = (DependencyObject)sender;

                if (GetIsExecutingOnLeftClick(dependencyObject))
                {
                    // Reset our execution state before the command
                    // execution potentially occurs a second time.
                    ClearExecutingOnLeftClick(dependencyObject);

                    if (sender is Hyperlink)
                    {
                        // For hyperlink elements, mouse button up outside of 
                        // the hyperlink should not result in command execution

                        Hyperlink hyperlink = (Hyperlink)dependencyObject;

                        // A release outside the hyperlink cancels the click, which matches the
                        // usual button behaviour of committing only when released over the
                        // element.
                        if (hyperlink.IsMouseOver)
                        {
                            // This also raises the click event, which will then
                            // be handled by the command utility.
                            hyperlink.DoClick();
                            e.Handled = true;
                        }
                    }
                    else
                    {
                        // For configurable elements, simply execute the command

                        UIElement element = (UIElement)dependencyObject;

                        // For elements other than hyperlinks, the command is resolved through
                        // GetCommandProperty. That gives the attached command for plain elements
                        // and the native Command property for buttons and menu items.
                        ExecuteCommand(
                            element,
                            GetCommand(element),
                            GetCommandParameter(element),
                            GetCommandTarget(element));

                        e.Handled = true;
                    }
                }
            }
        }

        /// <summary>
        /// Handle losing of mouse capture by clearing the executing state of the target element.
        /// </summary>
        /// <param name="sender">The dependency object.</param>
        /// <param name="e">The event arguments.</param>
        /// <status>confirmed.</status>
        private static void ExecuteOnLeftClick_LostMouseCapture(
            object sender,
            MouseEventArgs e)
        {
            // Do not send a mouse up event, in case the control loses capture
            // via another way that additionally raises this event.
            ClearExecutingOnLeftClick((DependencyObject)sender);
        }

        /// <summary>
        /// Clears the executing on left click state from the target element.
        /// </summary>
        /// <param name="obj">The target element to clear.</param>
        /// <status>reviewed</status>
        private static void ClearExecutingOnLeftClick(DependencyObject obj)
        {
            // Clearing is idempotent. Lost capture, property removal and mouse up can all call it,
            // and only the first call changes state and removes handlers.
            if (GetIsExecutingOnLeftClick(obj))
            {
                obj.SetValue(IsExecutingOnLeftClickPropertyKey, false);

                ElementUtility.RemoveHandler(
                    obj,
                    Mouse.PreviewMouseUpEvent,
                    new MouseButtonEventHandler(ExecuteOnLeftClick_PreviewMouseButtonUp));

                ElementUtility.RemoveHandler(
                    obj,
                    Mouse.LostMouseCaptureEvent,
                    new MouseEventHandler(ExecuteOnLeftClick_LostMouseCapture));

                // Capture is released only if this element still holds it, so capture taken by
                // another element since the press is left alone.
                if (Mouse.Captured == obj)
                {
                    Mouse.Capture(null);
                }
            }
        }

        #endregion
        #endregion
    }
}
