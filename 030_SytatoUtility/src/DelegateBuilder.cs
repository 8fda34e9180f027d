using System;
using System.Reflection;

namespace Sytato.Utility
{
	/// <summary>
	/// Builds typed delegates to methods found by name, returning <typeparamref name="TResult"/>.
	/// </summary>
	public static class DelegateBuilder<TResult>
	{
		/// <summary>
		/// A delegate to the type's static method of that name taking (T1, T2).
		/// </summary>
		public static Func<T1, T2, TResult> FromMethod<T1, T2>(Type type, string methodName)
		{
			MethodInfo method = type.GetMethod(methodName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static, null, new[] { typeof(T1), typeof(T2) }, null);
			if (method == null)
				throw new MissingMethodException(type.FullName, methodName);
			return (Func<T1, T2, TResult>) Delegate.CreateDelegate(typeof(Func<T1, T2, TResult>), method);
		}

		/// <summary>
		/// A delegate to the object's instance method of that name taking (T1, T2).
		/// </summary>
		public static Func<T1, T2, TResult> FromMethod<T1, T2>(object target, string methodName)
		{
			MethodInfo method = target.GetType().GetMethod(methodName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { typeof(T1), typeof(T2) }, null);
			if (method == null)
				throw new MissingMethodException(target.GetType().FullName, methodName);
			return (Func<T1, T2, TResult>) Delegate.CreateDelegate(typeof(Func<T1, T2, TResult>), target, method);
		}

		/// <summary>
		/// A delegate to the object's instance method of that name taking (T1, T2, T3).
		/// </summary>
		public static Func<T1, T2, T3, TResult> FromMethod<T1, T2, T3>(object target, string methodName)
		{
			MethodInfo method = target.GetType().GetMethod(methodName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { typeof(T1), typeof(T2), typeof(T3) }, null);
			if (method == null)
				throw new MissingMethodException(target.GetType().FullName, methodName);
			return (Func<T1, T2, T3, TResult>) Delegate.CreateDelegate(typeof(Func<T1, T2, T3, TResult>), target, method);
		}
	}
}
