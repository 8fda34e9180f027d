using System;
using Sytato.Utility;

namespace Sytato.RichText
{
	/// <summary>
	/// A RichTextEndElement marks the end of a series of nested scopes.
	/// </summary>
	/// <remarks>For a <see cref="RichTextTag"/>, the original object provides the start of
	/// the scope and the end-element provides the end.  For a <see
	/// cref="RichTextData"/>,both roles are provided by the same object.</remarks>
	[ObjectiveCVisible]
	public class RichTextEndElement : RichTextElement
	{
		/// <summary>
		/// An instance of <see cref="RichTextEndElement"/>.
		/// </summary>
		/// <remarks>As <see cref="RichTextEndElement"/> carries no additional data, it is
		/// rarely necessary to create nor to retain a reference to a <see
		/// cref="RichTextEndElement"/>.</remarks>
		public static readonly RichTextEndElement Instance = new RichTextEndElement();

		/// <summary>
		/// Initializes a new instance of the <see cref="RichTextEndElement"/> class.
		/// </summary>
		/// <remarks>Due to the singleton nature of this class, it is rare to need to use
		/// explicit instances.</remarks>
		/// <seealso cref="RichTextEndElement.Instance"/>
		public RichTextEndElement()
		{
		}

		/// <summary>
		/// Gets a value indicating whether this instance is a start element.
		/// </summary>
		/// <value>
		/// Always returns <b>false</b>.
		/// </value>
		public sealed override bool IsStart
		{
			// An end element only closes a scope and never opens one.
			get { return false; }
		}

		/// <summary>
		/// Gets a value indicating whether this instance is an end element.
		/// </summary>
		/// <value>
		/// Always returns <b>true</b>.
		/// </value>
		public sealed override bool IsEnd
		{
			get { return true; }
		}

		/// <summary>
		/// Gets a value indicating whether this element is an inline element.
		/// </summary>
		/// <value>
		/// Always returns <b>false</b>.
		/// </value>
		public sealed override bool IsInline
		{
			// End elements are scope markers, not inline content.
			get { return false; }
		}

		/// <summary>
		/// Calls <see cref="IRichTextVisitor.Visit(RichTextEndElement)"/> on the <see
		/// cref="IRichTextVisitor"/> object and returns the result.
		/// </summary>
		/// <param name="visitor">An <see cref="IRichTextVisitor"/> object.</param>
		/// <returns>The result of calling <see
		/// cref="IRichTextVisitor.Visit(RichTextEndElement)"/> on <paramref
		/// name="visitor"/>.</returns>
		public sealed override bool Accept(IRichTextVisitor visitor)
		{
			return visitor.Visit(this);
		}

		/// <summary>
		/// Returns a string representing of the XML block preceded by a `/'.
		/// </summary>
		/// <returns>String containing a `/', representing the XML for this element.</returns>
		public sealed override string ToString()
		{
			// This override does not use the XML writer path in the base class, because XmlName is
			// null and WriteStartElement cannot take a null name.
			return "</>";
		}

		/// <summary>
		/// Returns the name of the XML tag used when serializing this instance.
		/// </summary>
		protected override string XmlName
		{
			// Null, because an end element has no tag of its own and the serializer must close the
			// scope rather than write a named element.
			get { return null; }
		}

		/// <summary>
		/// Returns a copy of the current instance.
		/// </summary>
		/// <returns>Returns the current instance; there is no need for a copy because of
		/// the singleton nature of this class.</returns>
		protected override RichTextElement CloneCore()
		{
			// Returning this keeps Instance as the only end element after cloning. This works
			// because the class holds no state.
			return this;
		}
	}
}
