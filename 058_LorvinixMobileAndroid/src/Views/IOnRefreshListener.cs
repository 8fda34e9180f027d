/*
 * Contract for an object that reacts to a refresh request through OnRefresh.
 */
namespace Lorvinix.Mobile.Android.Views {
	public interface IOnRefreshListener {
		void OnRefresh();
	}
}
