namespace Lorvinix.Mobile.Android.Views {
	/// <summary>
	/// Hosts a stack of fragments that the fragments themselves push onto and pop off.
	/// </summary>
	public interface IFragmentFlipperHost {
		void PushFragment( string key, global::Android.Support.V4.App.Fragment fragment );

		void PopFragment();

		global::Android.Support.V4.App.Fragment GetFragment( string key );

		void SetTitle( string title );
	}

	/// <summary>
	/// Implemented by a hosted fragment that handles the back key itself.
	/// </summary>
	public interface IOnBackPressedListener {
		void OnBackPressed();
	}
}
