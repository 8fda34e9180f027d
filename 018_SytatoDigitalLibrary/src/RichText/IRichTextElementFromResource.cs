/*
 * Lets a rich text element carry a source resource id that can be read and set.
 */
namespace Sytato.DigitalLibrary.RichText
{
	public interface IRichTextElementFromResource
	{
		string SourceResourceId { get;  set; }
	}
}
