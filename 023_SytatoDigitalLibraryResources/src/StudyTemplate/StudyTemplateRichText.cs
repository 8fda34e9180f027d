/*
 * Creates one shared rich-text serializer for study templates, in the static constructor. It
 * clones the digital library serializer, adds six study-specific elements, and then marks the
 * result read-only.
 */
using Sytato.DigitalLibrary.RichText;
using Sytato.RichText;

namespace Sytato.DigitalLibrary.Resources.StudyTemplate
{
    public static class StudyTemplateRichText
    {
        private static readonly RichTextSerializer s_serializer;

        public static RichTextSerializer Serializer { get { return s_serializer; } }

        static StudyTemplateRichText()
        {
            // Cloning keeps these additions out of the base DigitalLibraryRichText serializer.
            s_serializer = DigitalLibraryRichText.Serializer.Clone();
            s_serializer.AddElement(new RichTextStudyCommandLink());
            s_serializer.AddElement(new RichTextStudyPersonObject());
            s_serializer.AddElement(new RichTextStudyPersonPossessive());
            s_serializer.AddElement(new RichTextStudyPersonRelationships());
            s_serializer.AddElement(new RichTextStudyPersonSubject());
            s_serializer.AddElement(new RichTextStudyReference());
            // Set only after every element is added, so the shared instance is frozen before
            // anyone can use it.
            s_serializer.IsReadOnly = true;
        }
    }
}
