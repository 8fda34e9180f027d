/*
 * Work state for a resource find on a BackgroundWorker, carrying the search text and its
 * direction.
 */
using System;
using Sytato.Utility.Threading;

namespace Sytato.DigitalLibrary
{
	public class ResourceFindWorkState : IWorkState
	{
		public ResourceFindWorkState(string strText, TextDirection direction)
		{
			m_strText = strText;
			m_direction = direction;
		}
		public string Text { get { return m_strText; } }
		public TextDirection Direction { get { return m_direction; } }
		/// <summary>
		/// Worker must be assigned before this is read, or it throws a NullReferenceException.
		/// </summary>
		public bool Canceled { get { return Worker.CancellationPending; } }
		/// <summary>
		/// Cancellation is exposed only through Canceled; asking for a token throws
		/// NotSupportedException.
		/// </summary>
		public System.Threading.CancellationToken CancellationToken { get { throw new NotSupportedException(); } }

		internal System.ComponentModel.BackgroundWorker Worker { get; set; }
		
		private readonly string m_strText;
		private readonly TextDirection m_direction;
	}
}
