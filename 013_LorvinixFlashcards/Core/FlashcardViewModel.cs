/*
 * Init must store the stack id before Start runs Load on a pool thread, and SetViewReady waits on
 * that same task before fetching audio. Skipping wraps round the list, going back stops at the
 * first card, and an answer is written to the store before the view moves on. OnDismiss and
 * CancelFlashcardLoad share one token, which Load checks once.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using MvvmCross.Core.ViewModels;

namespace Lorvinix.Flashcards.Core
{
	/// <summary>
	/// Studies a stack: its cards are loaded (with spaced repetition, the least known first), flipped, skipped
	/// (the last card is followed by the first), gone back to, and marked "got it" (memorized) or "missed it".
	/// </summary>
	public sealed class FlashcardViewModel : CardViewModel
	{
		public const string IsLoadingProperty = "IsLoading";
		public const string HasPronunciationProperty = "HasPronunciation";

		public FlashcardViewModel(FlashcardsStore store)
		{
			m_store = store;
			GotItCommand = new MvxCommand(() => Answer(true));
			MissedItCommand = new MvxCommand(() => Answer(false));
		}

		public void Init(string stackId)
		{
			m_stackId = stackId;
		}

		public override void Start()
		{
			// Load runs off the calling thread, so IsLoaded and the first card show up later,
			// announced through IsLoadingProperty.
			m_loadTask = Task.Run(() => Load(m_cancellation.Token));
		}

		public bool IsLoaded { get; private set; }

		public bool HasItems => m_cards.Count != 0;

		public bool HasPreviousItem => m_index > 0;

		public bool HasPronunciation => !string.IsNullOrEmpty(AudioUrl);

		public bool IsHebrewCardFont => HasItems && m_cards[m_index].IsHebrew;

		public bool HasValidCustomBackgroundSettings => SettingsViewModel.HasValidCustomBackground(m_store);

		public ICommand GotItCommand { get; }

		public ICommand MissedItCommand { get; }

		/// <summary>
		/// The view is showing: once the cards are loaded, the first card's pronunciation is fetched.
		/// </summary>
		public async Task SetViewReady()
		{
			await m_loadTask.ConfigureAwait(false);
			if (IsLoaded && HasPronunciation)
				await LoadAudio().ConfigureAwait(false);
		}

		public void OnDismiss()
		{
			m_cancellation.Cancel();
		}

		public void CancelFlashcardLoad()
		{
			m_cancellation.Cancel();
		}

		public void SkipCard()
		{
			if (!HasItems)
				return;
			// Wraps round: with 3 cards, index 2 becomes (2 + 1) % 3 = 0.
			m_index = (m_index + 1) % m_cards.Count;
			ShowCurrentCard();
			RaiseAnimateToNextCard();
		}

		public void PreviousCard()
		{
			// Going back does not wrap: at index 0 nothing happens.
			if (!HasPreviousItem)
				return;
			m_index--;
			ShowCurrentCard();
		}

		private void Answer(bool gotIt)
		{
			if (!HasItems)
				return;
			Card card = m_cards[m_index];
			card.IsMemorized = gotIt;
			m_store.RecordAnswer(card.Id, gotIt);
			SkipCard();
		}

		private void Load(CancellationToken cancellationToken)
		{
			IEnumerable<Card> cards = m_store.GetStack(m_stackId)?.Cards ?? new List<Card>();
			// false sorts before true, so cards not yet memorized come first, and among them the
			// least seen.
			if (SettingsViewModel.UsesSpacedRepetition(m_store))
				cards = cards.OrderBy(x => x.IsMemorized).ThenBy(x => x.TimesSeen);
			// Once this check passes, the cards are shown even if cancellation comes later.
			if (cancellationToken.IsCancellationRequested)
				return;

			m_cards = cards.ToList();
			m_index = 0;
			ShowCurrentCard();
			IsLoaded = true;
			RaisePropertyChanged(IsLoadingProperty);
		}

		private void ShowCurrentCard()
		{
			bool wasHebrew = m_isHebrew;
			Card card = HasItems ? m_cards[m_index] : null;
			ShowCard(card?.Front, card?.Back, card?.AudioUrl);
			RaisePropertyChanged(HasPronunciationProperty);
			m_isHebrew = IsHebrewCardFont;
			// CardFont is raised only when the Hebrew flag changes between cards, not on every
			// card.
			if (m_isHebrew != wasHebrew)
				RaisePropertyChanged(CardFontProperty);
		}

		private readonly FlashcardsStore m_store;
		private readonly CancellationTokenSource m_cancellation = new CancellationTokenSource();
		private string m_stackId;
		/// <summary>
		/// Starts completed, so SetViewReady called before Start returns at once with IsLoaded
		/// false.
		/// </summary>
		private Task m_loadTask = Task.CompletedTask;
		private List<Card> m_cards = new List<Card>();
		private int m_index;
		private bool m_isHebrew;
	}
}
