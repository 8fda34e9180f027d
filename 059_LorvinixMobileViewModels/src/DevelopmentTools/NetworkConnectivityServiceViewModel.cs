namespace Lorvinix.Mobile.ViewModels.DevelopmentTools
{
	/// <summary>
	/// Shows whether the registered network connectivity service reports a connection.
	/// </summary>
	public sealed class NetworkConnectivityServiceViewModel : LabelDevelopmentToolViewModel
	{
		readonly INetworkConnectivityService m_service;

		public NetworkConnectivityServiceViewModel(INetworkConnectivityService service)
			: base("Network connectivity")
		{
			m_service = service;
		}

		public override string Value
		{
			get { return m_service.IsConnected ? "Connected" : "Not connected"; }
		}
	}
}
