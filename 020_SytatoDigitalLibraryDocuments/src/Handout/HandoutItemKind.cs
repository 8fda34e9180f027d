using System.Xml;

namespace Sytato.DigitalLibrary.Documents.Handout
{
	/// <summary>
	/// Represents the kind of <see cref="HandoutItem"/>.
	/// </summary>
	public abstract class HandoutItemKind
	{
		/// <summary>
		/// Creates a <see cref="HandoutItem"/> of this kind.
		/// </summary>
		/// <param name="reader">An <see cref="XmlReader"/> for reading the item.</param>
		protected abstract HandoutItem CreateCore(XmlReader reader);

		/// <summary>
		/// Internal entry point, so only code in this assembly can create items from XML while
		/// subclasses supply CreateCore.
		/// </summary>
		internal HandoutItem Create(XmlReader reader) => CreateCore(reader);

		/// <summary>
		/// Gets the user-readable name for this kind of <see cref="HandoutItem"/>.
		/// </summary>
		public abstract string Name { get; }
	}
}
