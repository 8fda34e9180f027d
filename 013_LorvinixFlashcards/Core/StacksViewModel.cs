using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using Sytato.Utility.Net;
using Lorvinix.Mobile.Accounts;
using Lorvinix.Mobile.ViewModels;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;
using MvvmCross.Platform.Core;

namespace Lorvinix.Flashcards.Core
{
	/// <summary>
	/// The start screen: the stacks, which can be opened, added, selected (long press) and deleted, and synced
	/// with the service while the user is signed in.
	/// </summary>
	public sealed class StacksViewModel : ViewModelBase
	{
		public const string ShouldToastItemProperty = "ShouldToastItem";
		public const string SelectedItemProperty = "SelectedItem";

		public StacksViewModel(FlashcardsStore store, AuthenticationManager authenticationManager, FlashcardsSync sync)
		{
			m_store = store;
			m_authenticationManager = authenticationManager;
			m_sync = sync;
			Items = new ObservableCollection<Stack>(store.GetStacks());
			AddCommand = new MvxCommand(Add);
			OpenCommand = new MvxCommand<Stack>(stack => ShowViewModel<SectionsViewModel>(new { stackId = stack.Id }));
			SelectCommand = new MvxCommand<Stack>(stack => SelectedItem = Items.IndexOf(stack));
			StatisticsCommand = new MvxCommand<Stack>(ShowStatistics);
		}

		/// <summary>
		/// Raised when a sync has finished or failed (on the sync's thread).
		/// </summary>
		public event EventHandler SyncFinished;
		public event EventHandler SyncFailed;

		public ObservableCollection<Stack> Items { get; }

		/// <summary>
		/// The row under which the view shows a "Stack Statistics" toast; -1 when none (the view sets it back).
		/// </summary>
		public int ShouldToastItem
		{
			get { return m_shouldToastItem; }
			set { SetPropertyField(ShouldToastItemProperty, value, ref m_shouldToastItem); }
		}

		/// <summary>
		/// The row last selected; each selection is raised, even of the same row.
		/// </summary>
		public int SelectedItem
		{
			get { return m_selectedItem; }
			private set
			{
				m_selectedItem = value;
				RaisePropertyChanged(SelectedItemProperty);
			}
		}

		public bool IsSignedIn => m_authenticationManager.IsSignedIn;

		public ICommand AddCommand { get; }

		public ICommand OpenCommand { get; }

		public ICommand SelectCommand { get; }

		public ICommand StatisticsCommand { get; }

		/// <summary>
		/// Deletes the stack of that row; a row no longer in the list is passed over.
		/// </summary>
		public void DeleteItemAt(int index)
		{
			if (index < 0 || index >= Items.Count)
				return;
			m_store.DeleteStack(Items[index].Id);
			Items.RemoveAt(index);
		}

		/// <summary>
		/// Syncs the stacks when the user is signed in (nothing otherwise), then shows the merged stacks.
		/// </summary>
		public Task StartSync()
		{
			if (!IsSignedIn)
				return Task.CompletedTask;

			return Task.Run(() =>
			{
				try
				{
					m_sync.Sync();
				}
				catch (WebServiceException x)
				{
					AuthenticationLostUtility.ValidateAuthentication(x);
					SyncFailed?.Invoke(this, EventArgs.Empty);
					return;
				}
				OnMainThread(() =>
				{
					Items.Clear();
					foreach (Stack stack in m_store.GetStacks())
						Items.Add(stack);
				});
				SyncFinished?.Invoke(this, EventArgs.Empty);
			});
		}

		private void Add()
		{
			Items.Add(m_store.AddStack("New Stack"));
		}

		private void ShowStatistics(Stack stack)
		{
			ShouldToastItem = Items.IndexOf(stack);
			ShowViewModel<StackStatisticsViewModel>(new { stackId = stack.Id });
		}

		private static void OnMainThread(Action action)
		{
			IMvxMainThreadDispatcher dispatcher;
			if (Mvx.TryResolve(out dispatcher))
				dispatcher.RequestMainThreadAction(action);
			else
				action();
		}

		private readonly FlashcardsStore m_store;
		private readonly AuthenticationManager m_authenticationManager;
		private readonly FlashcardsSync m_sync;
		private int m_shouldToastItem = -1;
		private int m_selectedItem = -1;
	}
}
