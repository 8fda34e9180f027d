/*
 * Abstract resource object for an input box, requiring subclasses to supply its id, position and
 * text range.
 */
namespace Sytato.DigitalLibrary
{
	public abstract class ResourceInputBoxInfo : ResourceObject
	{
        protected ResourceInputBoxInfo(Resource resource) : base(resource)
		{
		}

		public abstract string Id { get; }
		public abstract ResourcePosition Position { get; }
		public abstract ResourceTextRange TextRange { get; }
	}
}
