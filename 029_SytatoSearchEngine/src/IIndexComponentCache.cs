using System;

namespace Sytato.SearchEngine
{
	/// <summary>
	/// Holds one value of an index component, built by the factory when it is first asked for.
	/// </summary>
	internal interface IIndexComponentCache<T> where T : class
	{
		T GetOrAdd(Func<T> dataFactory);
	}

	/// <summary>
	/// Holds values of an index component by key, each built by the factory when first asked for.
	/// </summary>
	internal interface IIndexComponentKeyedCache<T> where T : class
	{
		T GetOrAdd(string key, Func<string, T> dataFactory);
	}

	/// <summary>
	/// Caches nothing: every GetOrAdd runs the factory.
	/// </summary>
	internal sealed class NonCachingIndexComponentCache<T>
		: IIndexComponentCache<T>
		, IIndexComponentKeyedCache<T>
		where T : class
	{
		public static readonly IIndexComponentCache<T> Instance = new NonCachingIndexComponentCache<T>();
		public static readonly IIndexComponentKeyedCache<T> KeyedInstance = (IIndexComponentKeyedCache<T>) Instance;

		public T GetOrAdd(Func<T> dataFactory)
		{
			return dataFactory();
		}

		public T GetOrAdd(string key, Func<string, T> dataFactory)
		{
			return dataFactory(key);
		}
	}
}
