// Stand-in for the maker's custom-dictionary sync service, as Lorvinix.CustomDictionaryServices.Client (042)
// calls it: the V3 sync calls of SyncServiceHandler under sync, reading one word at sync/words/{id}.

namespace ServiceStandIns
{
	/// <summary>
	/// The sync service of the words of each user; its errors are {"code", "msg"}.
	/// </summary>
	public sealed class CustomDictionaryHandler : SyncServiceHandler
	{
		public CustomDictionaryHandler()
			: base("words", "code", "msg")
		{
		}
	}
}
