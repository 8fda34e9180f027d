/*
 * Pool factory for disposable items. Creating an object calls the supplied function, activation
 * and deactivation do nothing, and destroying an object disposes it.
 */
using System;

namespace Sytato.Utility
{
	public sealed class DisposablePoolableObjectFactory<T> : IPoolableObjectFactory<T> where T : IDisposable
	{
		public DisposablePoolableObjectFactory(Func<T> funcMakeObject)
		{
			m_funcMakeObject = funcMakeObject;
		}

		public T MakeObject(ObjectPool<T> pool)
		{
			return m_funcMakeObject();
		}

		public void ActivateObject(T obj)
		{
		}

		public void DeactivateObject(T obj)
		{
		}

		public bool ValidateObject(T obj)
		{
			// Validation is not supported, so any pool that asks this factory to validate gets a
			// NotSupportedException.
			throw new NotSupportedException();
		}

		public void DestroyObject(T obj)
		{
			obj.Dispose();
		}

		readonly Func<T> m_funcMakeObject;
	}
}
