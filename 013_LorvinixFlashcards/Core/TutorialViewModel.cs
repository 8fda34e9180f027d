using System.Linq;
using System.Windows.Input;
using MvvmCross.Core.ViewModels;

namespace Lorvinix.Flashcards.Core
{
	/// <summary>
	/// The tutorial's frames, in order.
	/// </summary>
	public enum TutorialFrame
	{
		/// <summary>The "missed it" and "got it" buttons; swipe sideways to flip the card.</summary>
		Frame1,
		/// <summary>Swipe up for the next card.</summary>
		Frame2,
		/// <summary>Swipe down for the previous card.</summary>
		Frame3,
		/// <summary>"Got it" memorizes a card.</summary>
		Frame4,
		/// <summary>The speaker plays a card's pronunciation.</summary>
		Frame5,
	}

	/// <summary>
	/// The tutorial: a card per frame tells what to do, and only that frame's gestures are enabled; each
	/// animation's end sets up the next frame.
	/// </summary>
	public sealed class TutorialViewModel : CardViewModel
	{
		public TutorialViewModel(FlashcardsStore store)
		{
			m_store = store;
			GotItCommand = new MvxCommand(SkipCard);
			ShowFrame();
		}

		public TutorialFrame TutorialFrame { get; private set; }

		public bool RightGestureEnabled => TutorialFrame == TutorialFrame.Frame1;

		public bool LeftGestureEnabled => TutorialFrame == TutorialFrame.Frame1;

		public bool UpGestureEnabled => TutorialFrame == TutorialFrame.Frame2;

		public bool DownGestureEnabled => TutorialFrame == TutorialFrame.Frame3;

		public bool HasPronunciation => TutorialFrame == TutorialFrame.Frame5 && !string.IsNullOrEmpty(AudioUrl);

		public ICommand GotItCommand { get; }

		public void SkipCard()
		{
			RaiseAnimateToNextCard();
		}

		public void PreviousCard()
		{
			FrontIsShowing = true;
		}

		/// <summary>
		/// Moves to the next frame (the last one stays) and shows its card; the last frame fetches the pronunciation
		/// of the first card that has one.
		/// </summary>
		public void SetUpNextTutorialFrame()
		{
			if (TutorialFrame == TutorialFrame.Frame5)
				return;
			TutorialFrame++;
			ShowFrame();
			if (TutorialFrame == TutorialFrame.Frame5)
				LoadAudio().ContinueWith(task => task.Exception);
		}

		private void ShowFrame()
		{
			string[] texts = s_frameTexts[(int) TutorialFrame];
			ShowCard(texts[0], texts[1], TutorialFrame == TutorialFrame.Frame5 ? m_store.GetStacks().SelectMany(x => x.Cards).Select(x => x.AudioUrl).FirstOrDefault(x => !string.IsNullOrEmpty(x)) : null);
			RaisePropertyChanged(nameof(TutorialFrame));
		}

		private readonly FlashcardsStore m_store;

		private static readonly string[][] s_frameTexts =
		{
			new[] { "Swipe left or right to flip the card", "This is the back of the card" },
			new[] { "Swipe up for the next card", "Swipe up for the next card" },
			new[] { "Swipe down to go back a card", "Swipe down to go back a card" },
			new[] { "Tap \"Got it\" when you know a card", "Tap \"Got it\" when you know a card" },
			new[] { "Tap the speaker to hear the word", "Tap the speaker to hear the word" },
		};
	}
}
