using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Sytato.Utility;
using Sytato.Utility.Logging;
using MvvmCross.Core.ViewModels;

namespace Lorvinix.Mobile.ViewModels
{
	/// <summary>
	/// Represents a <see cref="ListViewModelBase{ViewModelInfo}"/> that supports receiving new requests and setting
	/// the selected item based on a value in the parameters. Currently, only the view model type name is supported
	/// as a parameter.
	/// </summary>
	public abstract class SubviewViewModelBase
		: ListViewModelBase<ViewModelInfo>
	{
		public const string ParameterViewModelTypeName = "ViewModel";
		static readonly Logger Log = LogManager.GetLogger(typeof(SubviewViewModelBase).Name);

		protected SubviewViewModelBase(ReadOnlyCollection<ViewModelInfo> items)
			: base(items)
		{
		}

		protected override void InitFromBundle(IMvxBundle parameters)
		{
			base.InitFromBundle(parameters);

			Log.Info("InitFromBundle");

			// With no parameters, or no view-model name among them, the current SelectedItem is
			// reselected so its view still appears.
			if (parameters == null || !HandleRequest(parameters.Data))
			{
				SelectItem(SelectedItem);
			}
		}

		public override void OnNewRequest(IDictionary<string, string> parameters)
		{
			Log.Info("OnNewRequest");

			if (parameters != null)
			{
				HandleRequest(parameters);
			}
		}

		bool HandleRequest(IDictionary<string, string> parameters)
		{
			Log.Info("HandleRequest {0}", parameters.ToDebugString());

			// The value is matched against the view model type's short Name, not its full name.
			string viewModelTypeName = parameters.GetValueOrDefault(ParameterViewModelTypeName);
			if (viewModelTypeName != null)
			{
				// First throws when no item has that type name, so a request naming an unknown
				// view model fails here.
				var viewModelInfo = Items.First(x => x.ViewModelType.Name == viewModelTypeName);
				SelectItem(viewModelInfo);
				return true;
			}

			return false;
		}
	}
}
