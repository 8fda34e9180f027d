using System.IO;
using System.Threading.Tasks;
using System.Windows.Input;
using Lorvinix.Mobile.Accounts;
using Lorvinix.Mobile.Accounts.ViewModels;
using Lorvinix.Mobile.ViewModels;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;
using MvvmCross.Plugins.PictureChooser;

namespace Lorvinix.Flashcards.Core
{
	/// <summary>
	/// The settings: a custom background picture (chosen from the gallery or taken with the camera, kept in the
	/// user's data folder) and spaced repetition, both kept in the store; sign-in.
	/// </summary>
	public sealed class SettingsViewModel : ViewModelBase
	{
		public const string UseCustomBackgroundProperty = "UseCustomBackground";

		public SettingsViewModel(FlashcardsStore store, AuthenticationManager authenticationManager)
		{
			m_store = store;
			m_authenticationManager = authenticationManager;
			m_useCustomBackground = m_store.GetSetting(c_useCustomBackground) == "true";
			m_useSpacedRepetition = UsesSpacedRepetition(store);
			ChooseBackgroundCommand = new MvxCommand(async () => await SetBackground(task => task.ChoosePictureFromLibrary(c_maxPixelDimension, c_percentQuality)));
			TakePictureCommand = new MvxCommand(async () => await SetBackground(task => task.TakePicture(c_maxPixelDimension, c_percentQuality)));
			SignInCommand = new MvxCommand(() => ShowViewModel<SignInViewModel>());
		}

		public bool UseCustomBackground
		{
			get { return m_useCustomBackground; }
			set
			{
				if (SetPropertyField(UseCustomBackgroundProperty, value, ref m_useCustomBackground))
					m_store.SetSetting(c_useCustomBackground, value ? "true" : "false");
			}
		}

		public bool UseSpacedRepetition
		{
			get { return m_useSpacedRepetition; }
			set
			{
				if (SetPropertyField(nameof(UseSpacedRepetition), value, ref m_useSpacedRepetition))
					m_store.SetSetting(c_useSpacedRepetition, value ? "true" : "false");
			}
		}

		public bool IsSignedIn => m_authenticationManager.IsSignedIn;

		public bool PictureIsValid => File.Exists(GetBackgroundPath(m_store));

		public ICommand ChooseBackgroundCommand { get; }

		public ICommand TakePictureCommand { get; }

		public ICommand SignInCommand { get; }

		/// <summary>
		/// The file of the custom background picture.
		/// </summary>
		public static string GetBackgroundPath(FlashcardsStore store) => Path.Combine(store.GetUserDataFolder(), "Background.jpg");

		internal static bool HasValidCustomBackground(FlashcardsStore store) => store.GetSetting(c_useCustomBackground) == "true" && File.Exists(GetBackgroundPath(store));

		internal static bool UsesSpacedRepetition(FlashcardsStore store) => store.GetSetting(c_useSpacedRepetition) == "true";

		/// <summary>
		/// A chosen picture becomes the background (and turns it on); a cancelled choice changes nothing. Without
		/// the picture chooser plugin (no gallery or camera) the commands do nothing.
		/// </summary>
		private async Task SetBackground(System.Func<IMvxPictureChooserTask, Task<Stream>> choose)
		{
			IMvxPictureChooserTask task;
			if (!Mvx.TryResolve(out task))
				return;
			using (Stream picture = await choose(task))
			{
				if (picture == null)
					return;
				using (Stream file = File.Create(GetBackgroundPath(m_store)))
					await picture.CopyToAsync(file);
			}
			RaisePropertyChanged(nameof(PictureIsValid));
			UseCustomBackground = true;
		}

		private const string c_useCustomBackground = "UseCustomBackground";
		private const string c_useSpacedRepetition = "UseSpacedRepetition";
		private const int c_maxPixelDimension = 1024;
		private const int c_percentQuality = 90;
		private readonly FlashcardsStore m_store;
		private readonly AuthenticationManager m_authenticationManager;
		private bool m_useCustomBackground;
		private bool m_useSpacedRepetition;
	}
}
