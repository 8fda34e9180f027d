using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;

namespace Lorvinix.Mobile.ViewModels
{
	/// <summary>
	/// Base of the apps' MvvmCross application: registers the factory of the user data databases (made on first
	/// use) and hears when the app comes to the foreground.
	/// </summary>
	public abstract class AppModelBase
		: MvxApplication
	{
		public override void Initialize()
		{
			Mvx.RegisterSingleton(() => CreateUserDataConnectorProviderFactory());
		}

		/// <summary>
		/// Called by the platform when the app is activated; a new session when it was not running before.
		/// </summary>
		public void OnApplicationActivated(bool isNewSession)
		{
			OnApplicationActivatedCore(isNewSession);
		}

		protected virtual UserDataConnectorProviderFactory CreateUserDataConnectorProviderFactory()
		{
			return new UserDataConnectorProviderFactory();
		}

		protected virtual void OnApplicationActivatedCore(bool isNewSession)
		{
		}
	}
}
