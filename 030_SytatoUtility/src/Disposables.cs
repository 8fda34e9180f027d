using System;
using System.Collections.Generic;

namespace Sytato.Utility
{
	/// <summary>
	/// A list of disposables disposed together, the last added first.
	/// </summary>
	public sealed class Disposables : IDisposable
	{
		public void Add(IDisposable disposable)
		{
			m_disposables.Add(disposable);
		}

		public void Dispose()
		{
			for (int index = m_disposables.Count - 1; index >= 0; index--)
				m_disposables[index]?.Dispose();
			m_disposables.Clear();
		}

		readonly List<IDisposable> m_disposables = new List<IDisposable>();
	}
}
