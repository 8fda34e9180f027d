using System.CodeDom.Compiler;
using System.Collections.ObjectModel;
using System.Linq;
using Sytato.Utility;

namespace Sytato.RichText
{
	/// <summary>
	/// A field is a data item that is not static, such at the current page number, title
	/// of the document, or the date.
	/// </summary>
	[GeneratedCode("Torbevex.RichTextCodeGen", "")]
	[ObjectiveCVisible]
	public class RichTextField : RichTextData
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="RichTextField"/> class.
		/// </summary>
		public RichTextField()
		{
		}

		#region Fields

		/// <summary>
		/// An ordered immutable set of field names to match on.
		/// </summary>
		/// <remarks>The fields serve as a heirarchical field id.  For example
		/// <c>{ "Page", "Current" }</c> corresponds to "TheBook, Page {0} of {1}".</remarks>
		public ReadOnlyCollection<string> Fields { get; set; }

		#endregion

		#region Cloning and Inheritance

		/// <summary>
		/// Initializes this instance with properties that are set in the specified element.
		/// </summary>
		/// <param name="elem">The other element.</param>
		public override void InheritFrom(RichTextElement elem)
		{
			RichTextField field = elem as RichTextField;
			if (field != null)
				InheritFieldProperties(field, this);
			base.InheritFrom(elem);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="RichTextField"/> class using the
		/// specified field, which is cloned from the field used to do so.
		/// </summary>
		/// <param name="elem">The element.</param>
		protected RichTextField(RichTextField elem)
			: base(elem)
		{
			InheritFieldProperties(elem, this);
		}

		/// <summary>
		/// Returns a new element that is a deep copy of this instance.
		/// </summary>
		/// <returns>A new object that is a copy of the elemen.</returns>
		protected override RichTextElement CloneCore()
		{
			return new RichTextField(this);
		}

		static void InheritFieldProperties(RichTextField from, RichTextField to)
		{
			if (to.Fields == null)
				to.Fields = from.Fields;
		}

		#endregion

		#region Serialization

		/// <summary>
		/// Gets the XML name used during serialization.
		/// </summary>
		protected override string XmlName
		{
			get { return "Field"; }
		}

		/// <summary>
		/// Writes the element's attributes to XML.
		/// </summary>
		/// <param name="writer">The writer.</param>
		/// <param name="serializer">The serializer.</param>
		protected override void WriteXmlAttributes(RichTextAttributeWriter writer, RichTextSerializer serializer)
		{
			base.WriteXmlAttributes(writer, serializer);

			if (Fields != null && Fields.Count != 0)
				writer.WriteAttribute(RichTextAttributeName.Fields, StringUtility.Join(Fields, ";"));
		}

		/// <summary>
		/// Reads the element's attributes from XML.
		/// </summary>
		/// <param name="reader">The reader.</param>
		/// <param name="serializer">The serializer.</param>
		/// <param name="cache">The cache.</param>
		protected override void ReadXmlAttributes(RichTextAttributeReader reader, RichTextSerializer serializer, RichTextSerializationCache cache)
		{
			base.ReadXmlAttributes(reader, serializer, cache);

			Fields = cache.GetStrings(reader.GetAttribute(RichTextAttributeName.Fields));
		}

		#endregion
	}
}
