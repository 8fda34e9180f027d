/*
 * Offers navigation from one stack: Init stores the stack's id and title, and the study and
 * statistics commands pass that id as stackId to the screen they open.
 */
using System.Windows.Input;
using Lorvinix.Mobile.ViewModels;
using MvvmCross.Core.ViewModels;

namespace Lorvinix.Flashcards.Core
{
	/// <summary>
	/// What can be done with a stack: study it, see its statistics, or take the tutorial.
	/// </summary>
	public sealed class SectionsViewModel : ViewModelBase
	{
		public SectionsViewModel(FlashcardsStore store)
		{
			m_store = store;
			// The lambda reads m_stackId when it runs, so it gets the id that Init stores after
			// construction.
			StudyCommand = new MvxCommand(() => ShowViewModel<FlashcardViewModel>(new { stackId = m_stackId }));
			StatisticsCommand = new MvxCommand(() => ShowViewModel<StackStatisticsViewModel>(new { stackId = m_stackId }));
			TutorialCommand = new MvxCommand(() => ShowViewModel<TutorialViewModel>());
		}

		public void Init(string stackId)
		{
			m_stackId = stackId;
			// StackTitle stays null when the store has no such stack.
			StackTitle = m_store.GetStack(stackId)?.Title;
		}

		public string StackTitle { get; private set; }

		public ICommand StudyCommand { get; }

		public ICommand StatisticsCommand { get; }

		public ICommand TutorialCommand { get; }

		private readonly FlashcardsStore m_store;
		private string m_stackId;
	}
}
