/*
 * Names the outcome codes for a custom dictionary document response, with zero as Unknown.
 */
namespace Lorvinix.CustomDictionaryServices.Client
{
	internal enum CustomDictionaryDocumentResponseCode
	{
		Unknown = 0,
		Maintenance = 1,
		Busy = 2,
		WrongServer = 3,
		Other = 4
	}
}
