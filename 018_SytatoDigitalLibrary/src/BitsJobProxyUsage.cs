/*
 * Proxy choice for a job, from preconfigured settings to auto-detection.
 */
namespace Sytato.DigitalLibrary
{
	enum BitsJobProxyUsage
	{
		Preconfig = 0,
		NoProxy = 1,
		Override = 2,
		AutoDetect = 3,
	}
}
