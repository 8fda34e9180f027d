using System.Threading;
using Lorvinix.SermonWriterApi.Client.Dtos;

namespace Sytato.DigitalLibrary.Documents.Sermon
{
	/// <summary>
	/// A sermon's content that may still be on its way: <see cref="GetContent"/> waits for it.
	/// </summary>
	internal interface ILazySermonContent
	{
		SermonContentDto GetContent(CancellationToken cancellationToken);
	}
}
