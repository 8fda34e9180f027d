// Placeholders: 025's files name these namespaces in using directives (IDigitalLibraryServices.cs: Sytato.Utility.File,
// Sytato.DigitalLibrary.PrintableLayout, Sytato.DigitalLibrary.Resources.HighlightsAndNotes; ReadingPlan: Sytato.DigitalLibrary.BookStore,
// Sytato.DigitalLibrary.Misc, Sytato.DataTypes.Keys; ResourceTextRangeUtility.cs and RichTextBibleKnowledgebaseLink.cs:
// Sytato.DigitalLibrary.Views; RichTextContentExtractor.cs: Sytato.DigitalLibrary.Resources.Bible and .Monograph), but nothing
// in the tree declares them, and a using directive of an empty namespace does not compile.

namespace Sytato.Utility.File
{
	internal static class NamespacePlaceholder
	{
	}
}

namespace Sytato.DataTypes.Keys
{
	internal static class NamespacePlaceholder
	{
	}
}

namespace Sytato.DigitalLibrary.BookStore
{
	internal static class NamespacePlaceholder
	{
	}
}

namespace Sytato.DigitalLibrary.Misc
{
	internal static class NamespacePlaceholder
	{
	}
}

namespace Sytato.DigitalLibrary.PrintableLayout
{
	internal static class NamespacePlaceholder
	{
	}
}

namespace Sytato.DigitalLibrary.Views
{
	internal static class NamespacePlaceholder
	{
	}
}

namespace Sytato.DigitalLibrary.Resources.HighlightsAndNotes
{
	internal static class NamespacePlaceholder
	{
	}
}

namespace Sytato.DigitalLibrary.Resources.Bible
{
	internal static class NamespacePlaceholder
	{
	}
}

namespace Sytato.DigitalLibrary.Resources.Monograph
{
	internal static class NamespacePlaceholder
	{
	}
}
