/*
 * Where a transfer error arose; filled by IBackgroundCopyError.GetError's out parameter.
 */
namespace Sytato.DigitalLibrary 
{
	enum BitsErrorContext
	{
		None = 0,
		Unknown = 1,
		GeneralQueueManager = 2,
		QueueManagerNotification = 3,
		LocalFile = 4,
		RemoteFile = 5,
		GeneralTransport = 6
	}
}
