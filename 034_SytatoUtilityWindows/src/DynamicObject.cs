using System;
using System.Linq;
using System.Reflection;

namespace Sytato.Utility
{
	/// <summary>
	/// Wraps a late-bound (COM automation) object, so that its properties and methods are reached by name through
	/// Type.InvokeMember; results that are objects come back wrapped, and wrapped arguments are handed on unwrapped.
	/// </summary>
	public sealed class DynamicObject
	{
		/// <summary>
		/// Wraps the object, or returns null for null.
		/// </summary>
		public static DynamicObject Create(object obj)
		{
			return obj == null ? null : new DynamicObject(obj);
		}

		/// <summary>
		/// Gets the wrapped object.
		/// </summary>
		public object Object
		{
			get { return m_obj; }
		}

		/// <summary>
		/// Gets a property (an indexed one when arguments are given), wrapped.
		/// </summary>
		public DynamicObject GetProperty(string name, params object[] args)
		{
			return Create(Invoke(name, BindingFlags.GetProperty, args));
		}

		/// <summary>
		/// Gets a property as a value of type T.
		/// </summary>
		public T GetProperty<T>(string name)
		{
			return (T) Convert.ChangeType(Invoke(name, BindingFlags.GetProperty, new object[0]), typeof(T));
		}

		/// <summary>
		/// Sets a property.
		/// </summary>
		public void SetProperty(string name, object value)
		{
			Invoke(name, BindingFlags.SetProperty, new[] { value });
		}

		/// <summary>
		/// Calls a method; its result, if any, comes back wrapped.
		/// </summary>
		public DynamicObject InvokeMethod(string name, params object[] args)
		{
			return Create(Invoke(name, BindingFlags.InvokeMethod, args));
		}

		/// <summary>
		/// Calls a method and returns its result as a value of type T.
		/// </summary>
		public T InvokeMethod<T>(string name, params object[] args)
		{
			object result = Invoke(name, BindingFlags.InvokeMethod, args);
			return typeof(T) == typeof(object) ? (T) result : (T) Convert.ChangeType(result, typeof(T));
		}

		private DynamicObject(object obj)
		{
			m_obj = obj;
		}

		private object Invoke(string name, BindingFlags flags, object[] args)
		{
			object[] unwrapped = (args ?? new object[0]).Select(arg => arg is DynamicObject ? ((DynamicObject) arg).m_obj : arg).ToArray();
			return m_obj.GetType().InvokeMember(name, flags, null, m_obj, unwrapped);
		}

		readonly object m_obj;
	}
}
