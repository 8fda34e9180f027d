using System;

namespace Sytato.DigitalLibrary.Citations
{
	/// <summary>
	/// One JavaScript context of the native engine (JavaScriptContext in Sytato.DigitalLibrary.Native.dll) that runs the
	/// cite processor; ScriptEnginePoolFactory loads the scripts into it and pools it. The native engine is Windows-only.
	/// </summary>
	internal sealed class ScriptEngine : IDisposable
	{
		#region constructor

		public ScriptEngine()
		{
			m_context = SafeJavaScriptContextHandle.Create();
		}

		#endregion

		#region public properties

		/// <summary>
		/// The locale loaded into this engine, which scripts pass to createCslEngine.
		/// </summary>
		public string LocaleName { get; set; }

		#endregion

		#region public methods

		/// <summary>
		/// Runs the script for its effects; error is null unless it failed.
		/// </summary>
		public void Execute(string source, string name, out string error)
		{
			Evaluate(source, name, out error);
		}

		/// <summary>
		/// Runs the script and returns the value of its last statement as a string; error is null unless it failed.
		/// </summary>
		public string Evaluate(string source, string name, out string error)
		{
			if (m_context == null)
				throw new ObjectDisposedException("ScriptEngine");
			return m_context.ExecuteReturnString(source, name, out error);
		}

		public void Dispose()
		{
			if (m_context != null)
			{
				m_context.Dispose();
				m_context = null;
			}
		}

		#endregion

		#region private fields

		private SafeJavaScriptContextHandle m_context;

		#endregion
	}
}
