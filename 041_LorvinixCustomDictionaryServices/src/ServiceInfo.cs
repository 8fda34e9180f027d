/*
 * Exposes the service name as a single static read-only string.
 */
namespace Lorvinix.CustomDictionaryServices
{
	public static class ServiceInfo
	{
		public static readonly string ServiceName = "CustomDictionaries";
	}
}
