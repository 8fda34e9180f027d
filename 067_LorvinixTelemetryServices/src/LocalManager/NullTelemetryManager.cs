using Sytato.Utility;
using Sytato.Utility.Logging;
using Lorvinix.TelemetryServices.Data;

namespace Lorvinix.TelemetryServices.LocalManager
{
	/// <summary>
	/// Does nothing.
	/// </summary>
	internal class NullTelemetryManager : ITelemetryManager
	{
		/// <summary>
		/// One shared instance is enough because NullSession keeps no state.
		/// </summary>
		public static readonly NullSession NullSession = new NullSession();

		/// <summary>
		/// Method stub.
		/// </summary>
		public void EndCurrentSession()
		{
			// Meant to be doing nothing.
		}

		/// <summary>
		/// Method stub.
		/// </summary>
		public void DiscardCurrentSession()
		{
			// Meant to be doing nothing.
		}

		/// <summary>
		/// Method stub.
		/// </summary>
		public void AddOperation(object operation)
		{
			// Meant to be doing nothing.
		}

		/// <summary>
		/// Method stub.
		/// </summary>
		public Scope StartTimedOperation(object operation)
		{
			return Scope.Empty;
		}

		/// <summary>
		/// Method stub.
		/// </summary>
		public void Dispose()
		{
			// Meant to be doing nothing.
		}
	}
}
