// Stands in for MvvmCross.Core (4.x): view models, commands, bundles, view-model requests, the app start,
// the view dispatcher, the simple-property dictionary and the string-dictionary parser/writer, with only
// the members the mobile parts use. Property changes are raised on the calling thread.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Text;
using System.Windows.Input;
using MvvmCross.Core.Platform;
using MvvmCross.Core.Views;
using MvvmCross.Platform;

namespace MvvmCross.Core.ViewModels
{
	public interface IMvxBundle
	{
		IDictionary<string, string> Data { get; }
	}

	public class MvxBundle : IMvxBundle
	{
		public MvxBundle () : this (null) { }
		public MvxBundle (IDictionary<string, string> data) { Data = data ?? new Dictionary<string, string> (); }
		public IDictionary<string, string> Data { get; }
	}

	public class MvxRequestedBy
	{
		public static readonly MvxRequestedBy Unknown = new MvxRequestedBy ();
		public static readonly MvxRequestedBy UserAction = new MvxRequestedBy ();
	}

	public class MvxViewModelRequest
	{
		public MvxViewModelRequest () { }

		public MvxViewModelRequest (Type viewModelType, IMvxBundle parameterBundle, IMvxBundle presentationBundle, MvxRequestedBy requestedBy)
		{
			ViewModelType = viewModelType;
			ParameterValues = parameterBundle?.Data;
			PresentationValues = presentationBundle?.Data;
			RequestedBy = requestedBy;
		}

		public Type ViewModelType { get; set; }
		public IDictionary<string, string> ParameterValues { get; set; }
		public IDictionary<string, string> PresentationValues { get; set; }
		public MvxRequestedBy RequestedBy { get; set; }
	}

	public class MvxViewModelRequest<TViewModel> : MvxViewModelRequest where TViewModel : IMvxViewModel
	{
		public MvxViewModelRequest () { ViewModelType = typeof (TViewModel); }
		public MvxViewModelRequest (IMvxBundle parameterBundle, IMvxBundle presentationBundle, MvxRequestedBy requestedBy)
			: base (typeof (TViewModel), parameterBundle, presentationBundle, requestedBy) { }
	}

	public interface IMvxViewModel
	{
		MvxRequestedBy RequestedBy { get; set; }
		void Init (IMvxBundle parameters);
		void ReloadState (IMvxBundle state);
		void Start ();
		void SaveState (IMvxBundle state);
	}

	public static class MvxViewModelExtensions
	{
		/// <summary>
		/// Calls each public method of that name with the bundle's values for its parameters, by parameter name,
		/// converted from their string form; a missing value gives the parameter's default.
		/// </summary>
		public static void CallBundleMethods (this IMvxViewModel viewModel, string methodName, IMvxBundle bundle)
		{
			var data = bundle?.Data ?? new Dictionary<string, string> ();
			foreach (var method in viewModel.GetType ().GetMethods (BindingFlags.Instance | BindingFlags.Public).Where (m => m.Name == methodName)) {
				var parameters = method.GetParameters ();
				if (parameters.Length == 1 && parameters[0].ParameterType == typeof (IMvxBundle))
					continue;
				// A method whose one parameter is a type the string parsing cannot handle gets
				// that parameter's default in this stub, while MvvmCross builds an object of that
				// type from the bundle by matching its property names.
				method.Invoke (viewModel, parameters.Select (p => data.TryGetValue (p.Name, out string text)
					? TypeDescriptor.GetConverter (p.ParameterType).ConvertFromInvariantString (text)
					: p.HasDefaultValue ? p.DefaultValue
					: p.ParameterType.IsValueType ? Activator.CreateInstance (p.ParameterType) : null).ToArray ());
			}
		}

		/// <summary>The view model's state in a new bundle.</summary>
		public static IMvxBundle SaveStateBundle (this IMvxViewModel viewModel)
		{
			var bundle = new MvxBundle ();
			viewModel.SaveState (bundle);
			return bundle;
		}
	}

	public abstract class MvxNotifyPropertyChanged : INotifyPropertyChanged
	{
		public event PropertyChangedEventHandler PropertyChanged;

		protected void RaisePropertyChanged (string whichProperty) => RaisePropertyChanged (new PropertyChangedEventArgs (whichProperty));

		protected void RaisePropertyChanged<T> (Expression<Func<T>> property)
			=> RaisePropertyChanged (((MemberExpression) property.Body).Member.Name);

		protected virtual void RaisePropertyChanged (PropertyChangedEventArgs changedArgs) => PropertyChanged?.Invoke (this, changedArgs);
	}

	/// <summary>Shows view models through the registered <see cref="IMvxViewDispatcher"/>.</summary>
	public abstract class MvxNavigatingObject : MvxNotifyPropertyChanged
	{
		protected bool ShowViewModel<TViewModel> (object parameterValuesObject = null, IMvxBundle presentationBundle = null, MvxRequestedBy requestedBy = null)
			where TViewModel : IMvxViewModel
			=> ShowViewModel (typeof (TViewModel), parameterValuesObject, presentationBundle, requestedBy);

		protected bool ShowViewModel (Type viewModelType, object parameterValuesObject = null, IMvxBundle presentationBundle = null, MvxRequestedBy requestedBy = null)
		{
			var request = new MvxViewModelRequest (viewModelType, new MvxBundle (parameterValuesObject.ToSimplePropertyDictionary ()), presentationBundle, requestedBy ?? MvxRequestedBy.UserAction);
			return Mvx.Resolve<IMvxViewDispatcher> ().ShowViewModel (request);
		}
	}

	/// <summary>A view model: Init hands its parameters to InitFromBundle, ReloadState to ReloadFromBundle, SaveState to SaveStateToBundle.</summary>
	public abstract class MvxViewModel : MvxNavigatingObject, IMvxViewModel
	{
		public MvxRequestedBy RequestedBy { get; set; }

		public void Init (IMvxBundle parameters) => InitFromBundle (parameters);
		public void ReloadState (IMvxBundle state) => ReloadFromBundle (state);
		public virtual void Start () { }
		public void SaveState (IMvxBundle state) => SaveStateToBundle (state);

		protected virtual void InitFromBundle (IMvxBundle parameters) { }
		protected virtual void ReloadFromBundle (IMvxBundle state) { }
		protected virtual void SaveStateToBundle (IMvxBundle bundle) { }
	}

	public interface IMvxApplication
	{
		void Initialize ();
	}

	public abstract class MvxApplication : IMvxApplication
	{
		public virtual void Initialize () { }
	}

	public interface IMvxAppStart
	{
		void Start (object hint = null);
	}

	public interface IMvxCommand : ICommand
	{
		void RaiseCanExecuteChanged ();
	}

	public class MvxCommand : IMvxCommand
	{
		readonly Action m_execute;
		readonly Func<bool> m_canExecute;

		public MvxCommand (Action execute, Func<bool> canExecute = null)
		{
			m_execute = execute;
			m_canExecute = canExecute;
		}

		public event EventHandler CanExecuteChanged;

		public bool CanExecute () => m_canExecute == null || m_canExecute ();
		public bool CanExecute (object parameter) => CanExecute ();

		public void Execute ()
		{
			if (CanExecute ())
				m_execute ();
		}

		public void Execute (object parameter) => Execute ();
		public void RaiseCanExecuteChanged () => CanExecuteChanged?.Invoke (this, EventArgs.Empty);
	}

	public class MvxCommand<T> : IMvxCommand
	{
		readonly Action<T> m_execute;
		readonly Func<T, bool> m_canExecute;

		public MvxCommand (Action<T> execute, Func<T, bool> canExecute = null)
		{
			m_execute = execute;
			m_canExecute = canExecute;
		}

		public event EventHandler CanExecuteChanged;

		public bool CanExecute (object parameter) => m_canExecute == null || m_canExecute ((T) parameter);

		public void Execute (object parameter)
		{
			if (CanExecute (parameter))
				m_execute ((T) parameter);
		}

		public void RaiseCanExecuteChanged () => CanExecuteChanged?.Invoke (this, EventArgs.Empty);
	}
}

namespace MvvmCross.Core.Views
{
	public interface IMvxViewDispatcher
	{
		bool ShowViewModel (MvvmCross.Core.ViewModels.MvxViewModelRequest request);
	}
}

namespace MvvmCross.Core.Platform
{
	public static class MvxSimplePropertyDictionaryExtensionMethods
	{
		/// <summary>
		/// A string dictionary is taken as it is; any other object gives its public readable properties, each
		/// value as its invariant string (null stays null). A null object gives null.
		/// </summary>
		public static IDictionary<string, string> ToSimplePropertyDictionary (this object input)
		{
			if (input == null)
				return null;
			if (input is IDictionary<string, string> dictionary)
				return dictionary;
			return input.GetType ().GetProperties (BindingFlags.Instance | BindingFlags.Public)
				.Where (p => p.CanRead && p.GetIndexParameters ().Length == 0)
				.ToDictionary (p => p.Name, p => p.GetValue (input) is object value ? Convert.ToString (value, System.Globalization.CultureInfo.InvariantCulture) : null);
		}
	}
}

namespace MvvmCross.Core.Parse.StringDictionary
{
	/// <summary>
	/// Writes a string dictionary as {'key':'value',…}: keys and values in single quotes with \ and ' escaped by
	/// a backslash, a null value as null without quotes.
	/// </summary>
	public class MvxStringDictionaryWriter
	{
		public string Write (IDictionary<string, string> dictionary)
		{
			var text = new StringBuilder ("{");
			foreach (var pair in dictionary ?? new Dictionary<string, string> ()) {
				if (text.Length > 1)
					text.Append (',');
				AppendQuoted (text, pair.Key);
				text.Append (':');
				if (pair.Value == null)
					text.Append ("null");
				else
					AppendQuoted (text, pair.Value);
			}
			return text.Append ('}').ToString ();
		}

		static void AppendQuoted (StringBuilder text, string value)
		{
			text.Append ('\'');
			foreach (char ch in value) {
				if (ch == '\\' || ch == '\'')
					text.Append ('\\');
				text.Append (ch);
			}
			text.Append ('\'');
		}
	}

	/// <summary>Reads what <see cref="MvxStringDictionaryWriter"/> writes; malformed text throws FormatException.</summary>
	public class MvxStringDictionaryParser
	{
		string m_text;
		int m_position;

		public IDictionary<string, string> Parse (string textToParse)
		{
			m_text = textToParse ?? throw new ArgumentNullException (nameof (textToParse));
			m_position = 0;
			var result = new Dictionary<string, string> ();
			Expect ('{');
			SkipWhitespace ();
			if (Peek () == '}') {
				m_position++;
			} else {
				while (true) {
					SkipWhitespace ();
					string key = ReadQuoted ();
					SkipWhitespace ();
					Expect (':');
					SkipWhitespace ();
					string value;
					if (string.CompareOrdinal (m_text, m_position, "null", 0, 4) == 0) {
						m_position += 4;
						value = null;
					} else {
						value = ReadQuoted ();
					}
					result[key] = value;
					SkipWhitespace ();
					char next = Next ();
					if (next == '}')
						break;
					if (next != ',')
						throw Error ("',' or '}'");
				}
			}
			SkipWhitespace ();
			if (m_position != m_text.Length)
				throw Error ("end of text");
			return result;
		}

		string ReadQuoted ()
		{
			Expect ('\'');
			var value = new StringBuilder ();
			while (true) {
				char ch = Next ();
				if (ch == '\'')
					return value.ToString ();
				value.Append (ch == '\\' ? Next () : ch);
			}
		}

		char Peek () => m_position < m_text.Length ? m_text[m_position] : '\0';

		char Next () => m_position < m_text.Length ? m_text[m_position++] : throw Error ("more text");

		void Expect (char expected)
		{
			if (Next () != expected)
				throw Error ("'" + expected + "'");
		}

		void SkipWhitespace ()
		{
			while (m_position < m_text.Length && char.IsWhiteSpace (m_text[m_position]))
				m_position++;
		}

		FormatException Error (string expected) => new FormatException ($"Expected {expected} at position {m_position} of the string dictionary.");
	}
}

namespace MvvmCross.Binding
{
	public enum MvxBindingMode
	{
		Default,
		TwoWay,
		OneWay,
		OneTime,
		OneWayToSource,
	}
}
