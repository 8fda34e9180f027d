// Stands in for MvvmCross.Platform (4.x): the Mvx IoC container, tracing, converters, the main-thread
// dispatcher and plugin bootstrap types, with only the members the mobile parts use.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace MvvmCross.Platform
{
	/// <summary>
	/// The IoC container: singletons by interface type, made eagerly, from a factory on first use, or by
	/// constructing a type whose constructor parameters are resolved from the container.
	/// </summary>
	public sealed class MvxSimpleIoCContainer
	{
		readonly Dictionary<Type, Lazy<object>> m_singletons = new Dictionary<Type, Lazy<object>> ();
		readonly Dictionary<Type, List<Action<object>>> m_waiters = new Dictionary<Type, List<Action<object>>> ();

		MvxSimpleIoCContainer () { }

		public static MvxSimpleIoCContainer Instance { get; private set; } = new MvxSimpleIoCContainer ();

		/// <summary>Starts again with an empty container.</summary>
		public static MvxSimpleIoCContainer Initialize () => Instance = new MvxSimpleIoCContainer ();

		public bool TryResolve (Type type, out object resolved)
		{
			Lazy<object> entry;
			lock (m_singletons)
				m_singletons.TryGetValue (type, out entry);
			resolved = entry?.Value;
			return entry != null;
		}

		public object Resolve (Type type)
			=> TryResolve (type, out object resolved) ? resolved : throw new InvalidOperationException ($"Failed to resolve type {type.FullName}");

		public void RegisterSingleton (Type type, Func<object> factory)
		{
			var entry = new Lazy<object> (factory, true);
			List<Action<object>> waiters;
			lock (m_singletons) {
				m_singletons[type] = entry;
				if (m_waiters.TryGetValue (type, out waiters))
					m_waiters.Remove (type);
			}
			if (waiters != null)
				foreach (var waiter in waiters)
					waiter (entry.Value);
		}

		public void CallbackWhenRegistered (Type type, Action<object> action)
		{
			lock (m_singletons) {
				if (!m_singletons.ContainsKey (type)) {
					if (!m_waiters.TryGetValue (type, out var waiters))
						m_waiters.Add (type, waiters = new List<Action<object>> ());
					waiters.Add (action);
					return;
				}
			}
			action (Resolve (type));
		}

		/// <summary>Constructs the type through its public constructor with the most parameters, each resolved from the container.</summary>
		public object IoCConstruct (Type type)
		{
			var constructor = type.GetConstructors ().OrderByDescending (c => c.GetParameters ().Length).FirstOrDefault ()
				?? throw new InvalidOperationException ($"{type.FullName} has no public constructor");
			var arguments = constructor.GetParameters ().Select (p => TryResolve (p.ParameterType, out object value) ? value
				: p.HasDefaultValue ? p.DefaultValue
				: throw new InvalidOperationException ($"Failed to resolve parameter {p.Name} of type {p.ParameterType.FullName} when creating {type.FullName}")).ToArray ();
			return constructor.Invoke (arguments);
		}
	}

	public static class Mvx
	{
		public static T Resolve<T> () where T : class => (T) MvxSimpleIoCContainer.Instance.Resolve (typeof (T));

		public static bool TryResolve<T> (out T resolved) where T : class
		{
			bool found = MvxSimpleIoCContainer.Instance.TryResolve (typeof (T), out object value);
			resolved = value as T;
			return found;
		}

		public static void RegisterSingleton<TInterface> (TInterface instance) where TInterface : class => MvxSimpleIoCContainer.Instance.RegisterSingleton (typeof (TInterface), () => instance);
		public static void RegisterSingleton<TInterface> (Func<TInterface> constructor) where TInterface : class => MvxSimpleIoCContainer.Instance.RegisterSingleton (typeof (TInterface), constructor);

		public static void LazyConstructAndRegisterSingleton<TInterface, TType> () where TInterface : class where TType : class, TInterface
			=> MvxSimpleIoCContainer.Instance.RegisterSingleton (typeof (TInterface), () => MvxSimpleIoCContainer.Instance.IoCConstruct (typeof (TType)));

		public static void LazyConstructAndRegisterSingleton<TInterface> (Func<TInterface> constructor) where TInterface : class
			=> RegisterSingleton (constructor);

		public static void CallbackWhenRegistered<T> (Action<T> action) where T : class
			=> MvxSimpleIoCContainer.Instance.CallbackWhenRegistered (typeof (T), value => action ((T) value));

		public static T IocConstruct<T> () where T : class => (T) MvxSimpleIoCContainer.Instance.IoCConstruct (typeof (T));

		public static void Trace (string message, params object[] args) => MvvmCross.Platform.Platform.MvxTrace.Trace (message, args);
	}
}

namespace MvvmCross.Platform.Platform
{
	public enum MvxTraceLevel
	{
		Diagnostic,
		Warning,
		Error,
	}

	public interface IMvxTrace
	{
		void Trace (MvxTraceLevel level, string tag, Func<string> message);
		void Trace (MvxTraceLevel level, string tag, string message);
		void Trace (MvxTraceLevel level, string tag, string message, params object[] args);
	}

	/// <summary>Traces through the registered <see cref="IMvxTrace"/>, if any.</summary>
	public static class MvxTrace
	{
		public static void Trace (string message, params object[] args) => Trace (MvxTraceLevel.Diagnostic, message, args);

		public static void Trace (MvxTraceLevel level, string message, params object[] args)
		{
			if (MvvmCross.Platform.Mvx.TryResolve (out IMvxTrace trace))
				trace.Trace (level, "mvx", message, args);
		}
	}

	public interface IMvxNamedInstanceRegistry<T>
	{
		T Find (string name);
		void AddOrOverwrite (string name, T instance);
		void AddOrOverwriteType (string name, Type type);
		void AddOrOverwriteFrom (Assembly assembly);
	}
}

namespace MvvmCross.Platform.Core
{
	public interface IMvxMainThreadDispatcher
	{
		bool RequestMainThreadAction (Action action);
	}

	public class MvxValueEventArgs<T> : EventArgs
	{
		public MvxValueEventArgs (T value) { Value = value; }
		public T Value { get; }
	}
}

namespace MvvmCross.Platform.Converters
{
	public interface IMvxValueConverter
	{
		object Convert (object value, Type targetType, object parameter, CultureInfo culture);
		object ConvertBack (object value, Type targetType, object parameter, CultureInfo culture);
	}

	public static class MvxBindingConstant
	{
		/// <summary>Tells the binding engine that a conversion gave no value.</summary>
		public static readonly object UnsetValue = new object ();
	}

	/// <summary>Casts the value to TFrom and hands it to the typed Convert; ConvertBack is not supported unless overridden.</summary>
	public abstract class MvxValueConverter<TFrom, TTo> : IMvxValueConverter
	{
		public object Convert (object value, Type targetType, object parameter, CultureInfo culture) => Convert ((TFrom) value, targetType, parameter, culture);
		public object ConvertBack (object value, Type targetType, object parameter, CultureInfo culture) => ConvertBack ((TTo) value, targetType, parameter, culture);
		protected virtual TTo Convert (TFrom value, Type targetType, object parameter, CultureInfo culture) => throw new NotImplementedException ();
		protected virtual TFrom ConvertBack (TTo value, Type targetType, object parameter, CultureInfo culture) => throw new NotImplementedException ();
	}

	public abstract class MvxValueConverter<T> : IMvxValueConverter
	{
		public object Convert (object value, Type targetType, object parameter, CultureInfo culture) => Convert ((T) value, targetType, parameter, culture);
		public virtual object ConvertBack (object value, Type targetType, object parameter, CultureInfo culture) => throw new NotImplementedException ();
		protected virtual object Convert (T value, Type targetType, object parameter, CultureInfo culture) => throw new NotImplementedException ();
	}
}

namespace MvvmCross.Platform.Plugins
{
	public interface IMvxPluginLoader
	{
		void EnsureLoaded ();
	}

	/// <summary>Loads the plugin whose loader is TLoader.</summary>
	public class MvxPluginBootstrapAction<TLoader> where TLoader : IMvxPluginLoader, new()
	{
		public virtual void Run () => new TLoader ().EnsureLoaded ();
	}
}

namespace MvvmCross.Plugins.Messenger
{
	public sealed class PluginLoader : MvvmCross.Platform.Plugins.IMvxPluginLoader
	{
		public void EnsureLoaded () { }
	}
}

namespace MvvmCross.Plugins.WebBrowser
{
	public interface IMvxWebBrowserTask
	{
		void ShowWebPage (string url);
	}
}
