using System.CodeDom.Compiler;
using Sytato.RichText;

namespace Sytato.DataTypes.RichText
{
	/// <summary>
	/// Contains all the specialized types.
	/// </summary>
	[GeneratedCode("RichTextCodeGen", "1.0.0.0")]
	public static class RichTextConcreteElements
	{
		/// <summary>
		/// Called on the serializer after initializing it to add all the specialized element types.
		/// </summary>
		/// <param name="serializer">The serializer to add the data types to.</param>
		public static void AddElementsToSerializer(RichTextSerializer serializer)
		{
			serializer.AddElement(new RichTextMilestoneEnd());
			serializer.AddElement(new RichTextMilestoneStart());
			serializer.AddElement(new RichTextReference());
			serializer.AddElement(new RichTextReferenceEnd());
			serializer.AddElement(new RichTextReferenceMilestoneStart());
			serializer.AddElement(new RichTextReferenceStart());
		}

	}	
}
