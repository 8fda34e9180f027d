/*
 * Saves and restores a child view model's state inside a parent's bundle, storing the child's data
 * as one string under a key.
 */
using System.Collections.Generic;
using Sytato.Utility;
using MvvmCross.Core.Parse.StringDictionary;
using MvvmCross.Core.ViewModels;

namespace Lorvinix.Mobile.ViewModels
{
	public static class MvxViewModelStateUtility
	{
		public static IMvxBundle ReloadChildStateFromBundle(IMvxBundle state, string key)
		{
			var stateString = state.Data.GetValueOrDefault(key);
			if (stateString != null)
			{
				IDictionary<string, string> stateDictionary = new MvxStringDictionaryParser().Parse(stateString);
				return new MvxBundle(stateDictionary);
			}
			// When there is no saved entry under the key, the result is null, not an empty bundle.
			return null;
		}

		public static void SaveChildStateToBundle(IMvxViewModel viewModel, IMvxBundle bundle, string key)
		{
			IMvxBundle modeState = viewModel.SaveStateBundle();
			bundle.Data[key] = new MvxStringDictionaryWriter().Write(modeState.Data);
		}
	}
}
