/*
 * Loads a stack's card counts off the UI thread. Init stores the stack id, Start runs Load on a
 * pool thread, and ResetStatistics clears the store's statistics and then reloads on the caller's
 * thread. Cancelling stops only a load that has not yet passed the check after reading the stack;
 * past that check, the load finishes and sets IsLoaded.
 */
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Lorvinix.Mobile.ViewModels;

namespace Lorvinix.Flashcards.Core
{
	/// <summary>
	/// A stack's statistics: its cards, those seen and those memorized; reset forgets them.
	/// </summary>
	public sealed class StackStatisticsViewModel : ViewModelBase
	{
		public const string IsLoadedProperty = "IsLoaded";

		public StackStatisticsViewModel(FlashcardsStore store)
		{
			m_store = store;
		}

		public void Init(string stackId)
		{
			m_stackId = stackId;
		}

		public override void Start()
		{
			// LoadTask is replaced on each Start; it begins as a completed task, so awaiting it
			// before Start returns at once.
			LoadTask = Task.Run(() => Load(m_cancellation.Token));
		}

		/// <summary>
		/// The running (or last) load.
		/// </summary>
		public Task LoadTask { get; private set; } = Task.CompletedTask;

		public bool IsLoaded
		{
			get { return m_isLoaded; }
			private set { SetPropertyField(IsLoadedProperty, value, ref m_isLoaded); }
		}

		public string StackTitle { get; private set; }

		public int CardCount { get; private set; }

		public int SeenCount { get; private set; }

		public int MemorizedCount { get; private set; }

		public bool HasEntriesMemorized => MemorizedCount != 0;

		public void ResetStatistics()
		{
			m_store.ResetStatistics(m_stackId);
			Load(CancellationToken.None);
		}

		public void CancelStackStatisticsLoad()
		{
			m_cancellation.Cancel();
		}

		private void Load(CancellationToken cancellationToken)
		{
			// A missing stack gives null, which leaves StackTitle null and all three counts at
			// zero.
			Stack stack = m_store.GetStack(m_stackId);
			if (cancellationToken.IsCancellationRequested)
				return;
			StackTitle = stack?.Title;
			CardCount = stack?.Cards.Count ?? 0;
			// Example: cards seen 0, 3 and 1 times give SeenCount 2.
			SeenCount = stack?.Cards.Count(x => x.TimesSeen != 0) ?? 0;
			MemorizedCount = stack?.Cards.Count(x => x.IsMemorized) ?? 0;
			RaisePropertyChanged(nameof(CardCount));
			RaisePropertyChanged(nameof(SeenCount));
			RaisePropertyChanged(nameof(MemorizedCount));
			RaisePropertyChanged(nameof(HasEntriesMemorized));
			IsLoaded = true;
		}

		private readonly FlashcardsStore m_store;
		private readonly CancellationTokenSource m_cancellation = new CancellationTokenSource();
		private string m_stackId;
		private bool m_isLoaded;
	}
}
