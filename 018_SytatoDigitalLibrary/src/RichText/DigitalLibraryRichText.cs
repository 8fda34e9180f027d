using Sytato.Utility;
using Sytato.DataTypes;
using Sytato.RichText;
using Sytato.DataTypes.RichText;

namespace Sytato.DigitalLibrary.RichText
{
	[ObjectiveCVisible]
	public static class DigitalLibraryRichText
	{
		public static RichTextSerializer Serializer { get { return s_serializer; } }

		/// <summary>
		/// The clipboard format of rich text written by <see cref="Serializer"/> (the one the rich text editor pastes).
		/// </summary>
		public const string DataFormatName = "Sytato.DigitalLibrary.RichText";

		public static RichTextContainer CreateContainer(string xml)
		{
			return new OurRichTextContainer { Xml = xml };
		}

		/// <summary>
		/// Creates an empty container.
		/// </summary>
		public static RichTextContainer CreateContainer()
		{
			return new OurRichTextContainer { Elements = new global::System.Collections.ObjectModel.ReadOnlyCollection<RichTextElement>(new RichTextElement[0]) };
		}

		/// <summary>
		/// Creates a container holding the elements.
		/// </summary>
		public static RichTextContainer CreateContainer(this global::System.Collections.ObjectModel.ReadOnlyCollection<RichTextElement> elements)
		{
			return new OurRichTextContainer { Elements = elements };
		}

		private sealed class OurRichTextContainer : RichTextContainer
		{
			/// <summary>
			/// Makes containers parse and write their Xml with the element set registered here.
			/// </summary>
			protected override RichTextSerializer GetSerializerCore()
			{
				return s_serializer;
			}
		}

		static DigitalLibraryRichText()
		{
			// Clones the default serializer so adding elements here leaves the shared default
			// unchanged.
			s_serializer = RichTextSerializer.Default.Clone();
			Sytato.DataTypes.RichText.RichTextConcreteElements.AddElementsToSerializer(s_serializer);
			// This name resolves to the element list in this namespace, after the data-type
			// elements from the fully qualified call.
			RichTextConcreteElements.AddElementsToSerializer(s_serializer);

			// Locked only after every element is added; AddElement calls must come before this
			// line.
			s_serializer.IsReadOnly = true;
		}

		private static readonly RichTextSerializer s_serializer;

		/// <summary>
		/// Convert null to string.
		/// </summary>
		public static string ToString(ResourceBaggageLinkAction? action)
		{
			// Null stays null so an unset value produces no attribute.
			if (action == null)
			{
				return null;
			}

			return action.Value.ToString();
		}

		/// <summary>
		/// Convert null to ResourceBaggageLinkAction.
		/// </summary>
		public static ResourceBaggageLinkAction? ToResourceBaggageLinkAction(string strValue)
		{
			// A missing attribute reads back as null; only non-null strings are parsed.
			if (strValue == null)
			{
				return null;
			}

			return EnumUtility.Parse<ResourceBaggageLinkAction>(strValue);
		}

		/// <summary>
		/// Convert null to string.
		/// </summary>
		public static string ToString(ResourceMediaKind? kind)
		{
			if (kind == null)
			{
				return null;
			}

			return kind.Value.ToString();
		}

		/// <summary>
		/// Convert null to ResourceMediaKind.
		/// </summary>
		public static ResourceMediaKind? ToResourceMediaKind(string strValue)
		{
			if (strValue == null)
			{
				return null;
			}

			return EnumUtility.Parse<ResourceMediaKind>(strValue);
		}
	}
}
