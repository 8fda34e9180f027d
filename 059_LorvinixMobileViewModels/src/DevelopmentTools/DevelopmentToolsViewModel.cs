/*
 * Lists the tools from the provider and handles a selection: choice tools are handed to listeners
 * through the ChoiceRequested event, and action tools run at once.
 */
using System;
using System.Collections.ObjectModel;
using Sytato.Utility;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform.Core;

namespace Lorvinix.Mobile.ViewModels.DevelopmentTools
{
	public sealed class DevelopmentToolsViewModel
		: ViewModelBase
	{
		readonly ReadOnlyCollection<DevelopmentToolViewModel> m_tools;
		MvxCommand<DevelopmentToolViewModel> m_selectToolCommand;

		public DevelopmentToolsViewModel(DevelopmentToolViewModelProvider provider)
		{
			// Tools are created once here, so the list stays fixed for this view model's lifetime.
			m_tools = provider.CreateTools();
		}

		public ReadOnlyCollection<DevelopmentToolViewModel> Tools
		{
			get { return m_tools; }
		}

		public MvxCommand<DevelopmentToolViewModel> SelectToolCommand
		{
			get
			{
				// Command created lazily on first access and reused afterwards.
				return m_selectToolCommand ?? (m_selectToolCommand = new MvxCommand<DevelopmentToolViewModel>(DoSelectTool));
			}
		}

		void DoSelectTool(DevelopmentToolViewModel viewModel)
		{
			var choiceViewModel = viewModel as ChoiceDevelopmentToolViewModel;
			if (choiceViewModel != null)
				EventHandlerUtility.Raise(ChoiceRequested, this, new MvxValueEventArgs<ChoiceDevelopmentToolViewModel>(choiceViewModel));

			// A tool of neither kind, or null, does nothing.
			var actionViewModel = viewModel as ActionDevelopmentToolViewModel;
			if (actionViewModel != null)
				actionViewModel.Execute();
		}

		public event EventHandler<MvxValueEventArgs<ChoiceDevelopmentToolViewModel>> ChoiceRequested;
	}
}
