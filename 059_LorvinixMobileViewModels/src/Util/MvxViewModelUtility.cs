using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;

namespace Lorvinix.Mobile.ViewModels.Util
{
	public static class MvxViewModelUtility
	{
		/// <summary>
		/// Creates the view model as MvvmCross does: constructed with its dependencies from the container, its Init
		/// methods given the parameters, its saved state (if any) reloaded, then started.
		/// </summary>
		public static T LoadViewModel<T>(IMvxBundle parameters, IMvxBundle savedState)
			where T : class, IMvxViewModel
		{
			var viewModel = Mvx.IocConstruct<T>();
			parameters = parameters ?? new MvxBundle();
			viewModel.CallBundleMethods("Init", parameters);
			viewModel.Init(parameters);
			if (savedState != null)
			{
				viewModel.CallBundleMethods("ReloadState", savedState);
				viewModel.ReloadState(savedState);
			}
			viewModel.Start();
			return viewModel;
		}
	}
}
