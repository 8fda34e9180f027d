using System;
using System.Collections;
using System.Collections.Generic;
using Sytato.Utility;

namespace Sytato.SearchEngine
{
	/// <summary>
	/// A generic array that is lazily allocated.
	/// </summary>
	/// <typeparam name="T">The type of objects or values stored in the array.</typeparam>
	internal class SparseArray<T> : IEnumerable<KeyValuePair<int, T>> where T : class, new()
	{
		private T[] m_aData;

		#region Constructors
		/// <summary>
		/// Initializes a new instance.
		/// </summary>
		public SparseArray()
		{
		}

		/// <summary>
		/// Initializes a new instance with the specified size.
		/// </summary>
		/// <param name="nSize">The size.</param>
		public SparseArray(int nSize)
		{
			this.EnsureSize(nSize);
		}
		#endregion


		/// <summary>
		/// Gets and sets the value at the specified index.
		/// </summary>
		/// <param name="nIndex">The index.</param>
		public T this[int nIndex]
		{
			get
			{
				// Reading also grows the array, so reading past the end allocates. Unset slots
				// return null.
				this.EnsureSize(nIndex + 1);
				return m_aData[nIndex];
			}

			set
			{
				this.EnsureSize(nIndex + 1);
				m_aData[nIndex] = value;
			}
		}


		/// <summary>
		/// Gets the value at the specified index.
		/// </summary>
		/// <param name="nIndex">The maximum index that needs to be supported.</param>
		/// <returns>The value at the specified index.</returns>
		public T GetOrAddAt(int nIndex)
		{
			this.EnsureSize(nIndex + 1);
			// Creates the slot's value on first use, so repeated calls return the same instance.
			if (null == m_aData[nIndex])
				m_aData[nIndex] = new T();
			return m_aData[nIndex];
		}

		/// <summary>
		/// Returns the number of non-null values in the array.
		/// </summary>
		/// <returns>The number of non-null values in the array.</returns>
		public int GetInitializedCount()
		{
			int nCount = 0;
			// Before any access m_aData is null, which counts as zero.
			if (m_aData != null)
			{
				for (int nIndex = 0; nIndex < m_aData.Length; ++nIndex)
				{
					if (null != m_aData[nIndex])
						nCount += 1;
				}
			}

			return nCount;
		}

		#region IEnumerable<KeyValuePair<int,T>> Implementation

		/// <summary>
		/// Returns an enumerator that allows for foreach iteration over the items in this array.
		/// </summary>
		/// <returns>The enumerator.</returns>
		public IEnumerator<KeyValuePair<int, T>> GetEnumerator()
		{
			// Only non-null slots are yielded, in index order, each paired with its index.
			if (m_aData != null)
			{
				for (int nIndex = 0; nIndex < m_aData.Length; ++nIndex)
				{
					if (null != m_aData[nIndex])
						yield return new KeyValuePair<int, T>(nIndex, m_aData[nIndex]);
				}
			}
		}

		/// <summary>
		/// Returns an enumerator that allows for foreach iteration over the items in this array.
		/// </summary>
		/// <returns>The enumerator.</returns>
		IEnumerator IEnumerable.GetEnumerator()
		{
			return this.GetEnumerator();
		}
		#endregion

		/// <summary>
		/// Returns the internal data store for this sparse array.
		/// </summary>
		/// <returns>
		/// The internal data store for this sparse array.
		/// </returns>
		/// <remarks>
		/// <para>This method should only be called by highly optimized internal components.</para>
		/// </remarks>
		internal T[] UnsafeGetData()
		{
			// May be null before the first access, and any slot may be null.
			return m_aData;
		}



		private void EnsureSize(int nSize)
		{
			// Grows to exactly nSize rather than doubling, so each growth copies the whole array.
			// A size at or below the current length leaves the array unchanged.
			if (null == m_aData)
				m_aData = new T[nSize];
			else if (m_aData.Length < nSize)
			{
				T[] aData = new T[nSize];
				Array.Copy(m_aData, aData, m_aData.Length);
				m_aData = aData;
			}
		}
	}
}
