/*
 * Base for an intro screen offering sign in, register, skip and a development tools link, each
 * exposed as a lazily created command. Sign in and register are left to subclasses. Skip first
 * raises ShowingNextViewModel and then calls the subclass's ShowNextViewModelCore, so listeners
 * hear of the move before it happens. The development tools command only logs a warning unless a
 * subclass overrides it.
 */
using System;
using System.Windows.Input;
using Sytato.Utility;
using Sytato.Utility.Logging;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform.Core;

namespace Lorvinix.Mobile.ViewModels
{
	public abstract class IntroViewModelBase
		: ViewModelBase
	{
		static readonly Logger Log = LogManager.GetLogger("IntroViewModelBase");

		bool m_showDevelopmentToolsLink;

		MvxCommand m_showSignInViewCommand;
		MvxCommand m_showRegisterViewCommand;
		MvxCommand m_skipCommand;
		/// <summary>
		/// Each command field stays null until its property is first read, and the same instance is
		/// returned after that.
		/// </summary>
		MvxCommand m_showDevelopmentToolsCommand;

		protected abstract void ShowSignInView();
		protected abstract void ShowRegisterView();

		/// <summary>
		/// Shows the next thing after sign in/register: <see cref="ShowingNextViewModel"/> is raised and then SignInView shows the
		/// next thing.
		/// </summary>
		protected abstract void ShowNextViewModelCore();

		protected IntroViewModelBase()
		{
		}

		public bool ShowDevelopmentToolsLink
		{
			get { return m_showDevelopmentToolsLink; }
			set { this.SetPropertyField(() => ShowDevelopmentToolsLink, value, ref m_showDevelopmentToolsLink); }
		}

		public ICommand ShowSignInViewCommand
		{
			get
			{
				return m_showSignInViewCommand ?? (m_showSignInViewCommand = new MvxCommand(ShowSignInView));
			}
		}

		public ICommand ShowRegisterViewCommand
		{
			get
			{
				return m_showRegisterViewCommand ?? (m_showRegisterViewCommand = new MvxCommand(ShowRegisterView));
			}
		}

		public ICommand SkipCommand
		{
			get
			{
				return m_skipCommand ?? (m_skipCommand = new MvxCommand(ShowNextViewModel));
			}
		}

		public ICommand ShowDevelopmentToolsCommand
		{
			get
			{
				return m_showDevelopmentToolsCommand ?? (m_showDevelopmentToolsCommand = new MvxCommand(ShowDevelopmentToolsViewModel));
			}
		}

		public event EventHandler ShowingNextViewModel;

		protected virtual void ShowDevelopmentToolsViewModel()
		{
			// The default only warns, so the tools link does nothing until this is overridden.
			Log.Warn("Not showing development tools. Override SignInViewModel.ShowDevelopmentToolsViewModel().");
		}

		void ShowNextViewModel()
		{
			EventHandlerUtility.Raise(ShowingNextViewModel, this);
			ShowNextViewModelCore();
		}
	}
}
