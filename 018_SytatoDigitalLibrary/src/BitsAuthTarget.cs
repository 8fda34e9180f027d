/*
 * Says whether credentials apply to the server or the proxy.
 */
namespace Sytato.DigitalLibrary
{
	enum BitsAuthTarget
	{
		None = 0x0,
		Server = 0x1,
		Proxy = 0x2,
	}
}
