/*
 * Immutable description of a view model to show: its type, title, whether it pushes, an optional
 * image and string parameters. The generic Create overloads require the type to be an
 * IMvxViewModel. One overload accepts any object and turns its properties into the parameter
 * dictionary.
 */
using System;
using System.Collections.ObjectModel;
using Sytato.Utility;
using MvvmCross.Core.Platform;
using MvvmCross.Core.ViewModels;

namespace Lorvinix.Mobile.ViewModels
{
	public sealed class ViewModelInfo
	{
		ViewModelInfo(Type viewModelType, string title, bool willPush, Uri imageUrl, ReadOnlyDictionary<string, string> parameters)
		{
			ViewModelType = viewModelType;
			Title = title;
			WillPush = willPush;
			ImageUrl = imageUrl;
			Parameters = parameters;
		}

		/// <summary>
		/// No image; parameters are stored as given, including null.
		/// </summary>
		public static ViewModelInfo Create<TViewModel>(string title, bool willPush, ReadOnlyDictionary<string, string> parameters)
			where TViewModel : IMvxViewModel
		{
			return new ViewModelInfo(typeof(TViewModel), title, willPush, null, parameters);
		}

		public static ViewModelInfo Create<TViewModel>(string title, bool willPush, Uri imageUrl, ReadOnlyDictionary<string, string> parameters)
			where TViewModel : IMvxViewModel
		{
			return new ViewModelInfo(typeof(TViewModel), title, willPush, imageUrl, parameters);
		}

		public static ViewModelInfo Create<TViewModel>(string title, bool willPush = false, Uri imageUrl = null, object parameters = null)
			where TViewModel : IMvxViewModel
		{
			// ToSimplePropertyDictionary is an extension method, so it is called even when
			// parameters is null; a null result is kept as null Parameters rather than an empty
			// dictionary.
			var parametersDictionary = parameters.ToSimplePropertyDictionary();
			return new ViewModelInfo(typeof(TViewModel), title, willPush, imageUrl, parametersDictionary != null ? parametersDictionary.AsReadOnly() : null);
		}

		public Type ViewModelType { get; private set; }
		public string Title { get; private set; }

		public Uri ImageUrl { get; private set; }

		public bool WillPush { get; private set; }
		public ReadOnlyDictionary<string, string> Parameters { get; private set; }
	}
}
