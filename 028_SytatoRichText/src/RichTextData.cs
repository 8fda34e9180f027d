using System.CodeDom.Compiler;
using Sytato.Utility;

namespace Sytato.RichText
{
	/// <summary>
	/// RichTextData contains data to be processed by the RichText processing engine.
	/// </summary>
	/// <seealso cref="RichTextField" />
	/// <seealso cref="IsLink" />
	[GeneratedCode("Torbevex.RichTextCodeGen", "")]
	[ObjectiveCVisible]
	public class RichTextData : RichTextInline
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="RichTextData"/> class.
		/// </summary>
		public RichTextData()
		{
		}

		#region IsLink

		/// <summary>
		/// Gets or sets a value that indicates whether the data should be treated as a
		/// link.
		/// </summary>
		/// <value>
		/// A value indicating whether the data should be treated as a link.  Default value
		/// is platform-specific.
		/// </value>
		public bool? IsLink
		{
			get { return GetValue(IsLinkProperty); }
			set { SetValue(IsLinkProperty, value); }
		}

		/// <summary>
		/// Gets a default value of the <see cref="IsLink"/> property.
		/// </summary>
		public virtual bool IsLinkByDefault
		{
			get { return false; }
		}

		static readonly RichTextProperty<bool?, bool> IsLinkProperty =
			RichTextPropertyElement.RegisterValueProperty<bool>();

		#endregion

		/// <summary>
		/// Gets a value indicating whether this element is a start element.
		/// </summary>
		/// <value>
		/// Always returns <b>true</b>.
		/// </value>
		public sealed override bool IsStart
		{
			get { return true; }
		}

		/// <summary>
		/// Calls the <see cref="IRichTextVisitor.Visit(RichTextData)"/> method with this object.
		/// </summary>
		/// <param name="visitor">The visitor.</param>
		/// <returns>Returns the value of calling the <see
		/// cref="IRichTextVisitor.Visit(RichTextData)"/> method with this object.</returns>
		public sealed override bool Accept(IRichTextVisitor visitor)
		{
			return visitor.Visit(this);
		}

		/// <summary>
		/// Returns a copy of this element.
		/// </summary>
		public new RichTextData Clone()
		{
			return (RichTextData) CloneCore();
		}

		#region Cloning and Inheritance

		/// <summary>
		/// Initializes this instance with properties that are set in the specified element.
		/// </summary>
		/// <param name="elem">The data element.</param>
		public override void InheritFrom(RichTextElement elem)
		{
			RichTextData data = elem as RichTextData;
			if (data != null)
				InheritDataProperties(data, this);
			base.InheritFrom(elem);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="RichTextData"/> class using the
		/// specified element, which is cloned from the element used to do so.
		/// </summary>
		/// <param name="elem">The element.</param>
		protected RichTextData(RichTextData elem)
			: base(elem)
		{
			InheritDataProperties(elem, this);
		}

		/// <summary>
		/// Returns a new element that is a deep copy of this instance.
		/// </summary>
		/// <returns>A new object that is a copy of the elemen.</returns>
		protected override RichTextElement CloneCore()
		{
			return new RichTextData(this);
		}

		static void InheritDataProperties(RichTextData from, RichTextData to)
		{
			RichTextPropertyElement.InheritProperty(IsLinkProperty, from, to);
		}

		#endregion

		#region Serialization

		/// <summary>
		/// Gets the XML name used during serialization.
		/// </summary>
		protected override string XmlName
		{
			get { return "Data"; }
		}

		/// <summary>
		/// Writes the element's attributes to XML.
		/// </summary>
		/// <param name="writer">The writer.</param>
		/// <param name="serializer">The serializer.</param>
		protected override void WriteXmlAttributes(RichTextAttributeWriter writer, RichTextSerializer serializer)
		{
			base.WriteXmlAttributes(writer, serializer);

			writer.WriteAttribute(RichTextAttributeName.IsLink, RichTextSerializer.ToString(IsLink));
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

			IsLink = RichTextSerializer.ToBoolean(reader.GetAttribute(RichTextAttributeName.IsLink));
		}

		#endregion
	}
}
