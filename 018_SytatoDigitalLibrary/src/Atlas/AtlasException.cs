using System;

namespace Sytato.DigitalLibrary.Atlas
{
	/// <summary>
	/// Thrown when the atlas service or cache cannot answer a request; Reason says why.
	/// </summary>
	[Serializable]
	public sealed class AtlasException : Exception
	{
		#region constructors

		public AtlasException(AtlasExceptionReason reason)
			: this(reason, null, null)
		{
		}

		public AtlasException(AtlasExceptionReason reason, string message)
			: this(reason, message, null)
		{
		}

		public AtlasException(AtlasExceptionReason reason, string message, Exception innerException)
			: base(message ?? reason.ToString(), innerException)
		{
			m_reason = reason;
		}

		#endregion

		#region public properties

		public AtlasExceptionReason Reason
		{
			get { return m_reason; }
		}

		#endregion

		#region private fields

		private readonly AtlasExceptionReason m_reason;

		#endregion
	}
}
