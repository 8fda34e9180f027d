/*
 * Builds the development tools list: three built-in tool view models loaded through MvvmCross,
 * followed by any extra tools a subclass returns.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Sytato.Utility;
using Lorvinix.Mobile.ViewModels.Util;
using MvvmCross.Core.ViewModels;

namespace Lorvinix.Mobile.ViewModels.DevelopmentTools
{
	public class DevelopmentToolViewModelProvider
	{
		public DevelopmentToolViewModelProvider()
		{
		}

		public ReadOnlyCollection<DevelopmentToolViewModel> CreateTools()
		{
			var tools = new List<DevelopmentToolViewModel>
			{
				MvxViewModelUtility.LoadViewModel<ServiceEndpointViewModel>(null, null),
				MvxViewModelUtility.LoadViewModel<UpdateChannelViewModel>(null, null),
				MvxViewModelUtility.LoadViewModel<NetworkConnectivityServiceViewModel>(null, null),
			};

			// Subclass tools are appended after the built-ins, so the built-ins always come first.
			tools.AddRange(CreateToolsCore());

			return tools.AsReadOnly();
		}

		protected virtual IEnumerable<DevelopmentToolViewModel> CreateToolsCore()
		{
			// No extra tools by default.
			return Enumerable.Empty<DevelopmentToolViewModel>();
		}
	}
}
