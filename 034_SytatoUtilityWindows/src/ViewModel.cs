/*
 * Tracks outstanding work with a thread-safe counter, so StartWorking may run on any thread. Only
 * the 0→1 and 1→0 transitions schedule IsWorking to be recomputed on the dispatcher.
 */
using System.Linq.Expressions;
using System.Threading;

namespace Sytato.Utility.Windows
{
	public abstract class ViewModel : NotifyPropertyChangedDispatcherBase
	{
		public static readonly string IsWorkingProperty = ExpressionUtility.GetPropertyName((ViewModel x) => x.IsWorking);

		int m_workingCount;
		bool m_isWorking;

		public bool IsWorking
		{
			get
			{
				VerifyAccess();
				return m_isWorking;
			}

			private set { SetPropertyField(IsWorkingProperty, value, ref m_isWorking); }
		}

		protected Scope StartWorking()
		{
			if(Interlocked.Increment(ref m_workingCount) == 1)
			{
				SafeUpdateIsWorking();
			}

			return Scope.Create(delegate
			{
				if(Interlocked.Decrement(ref m_workingCount) == 0)
				{
					SafeUpdateIsWorking();
				}
			});
		}

		void SafeUpdateIsWorking()
		{
			// Reads the count when the update actually runs, so transitions queued out of order
			// still settle on the latest state.
			Dispatcher.BeginInvokeIfNecessary(delegate { IsWorking = Thread.VolatileRead(ref m_workingCount) > 0; });
		}
	}
}
