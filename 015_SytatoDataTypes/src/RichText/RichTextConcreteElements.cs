/*
 * Registers the rich-text element classes of this namespace with a serializer:
 * AddElementsToSerializer hands it one new, default-constructed instance each of the milestone end
 * and start, reference, reference end, reference milestone start and reference start elements.
 */
namespace Sytato.DataTypes.RichText
{
	using global::System;
	using global::System.Collections.Generic;
	using global::System.ComponentModel;
	using global::System.Globalization;
	using global::System.Xml;
	using global::System.Xml.Serialization;
	using global::Sytato.DataTypes;
	using global::Sytato.RichText;
	using global::System.Text;
	using global::System.Collections.ObjectModel;
	using global::Sytato.Utility;
	using global::System.Linq;
	// ReSharper disable All
	[global::System.CodeDom.Compiler.GeneratedCode("Torbevex.RichTextCodeGen", "")]
	public static class RichTextConcreteElements
	{

		/// <summary>
		/// Each call passes six fresh instances, and nothing here checks what the serializer
		/// already holds, so call it once per serializer.
		/// </summary>
		public static void AddElementsToSerializer(RichTextSerializer serializer)
		{
			serializer.AddElement(new global::Sytato.DataTypes.RichText.RichTextMilestoneEnd());
			serializer.AddElement(new global::Sytato.DataTypes.RichText.RichTextMilestoneStart());
			serializer.AddElement(new global::Sytato.DataTypes.RichText.RichTextReference());
			serializer.AddElement(new global::Sytato.DataTypes.RichText.RichTextReferenceEnd());
			serializer.AddElement(new global::Sytato.DataTypes.RichText.RichTextReferenceMilestoneStart());
			serializer.AddElement(new global::Sytato.DataTypes.RichText.RichTextReferenceStart());
		}

	}
}
