// These namespaces hold nothing the tree uses: each has one internal placeholder type only because a using directive of
// 021's SeptuagintTranslationSection (Phrases, Translation) or UsageSummarySection (WordLexicon) names the namespace
// (their resource families are not in the repository), and a using directive of an empty namespace does not compile.

namespace Sytato.DigitalLibrary.Resources.Phrases
{
	internal static class WordStudyNamespacePlaceholder
	{
	}
}

namespace Sytato.DigitalLibrary.Resources.Translation
{
	internal static class WordStudyNamespacePlaceholder
	{
	}
}

namespace Sytato.DigitalLibrary.Resources.WordLexicon
{
	internal static class WordStudyNamespacePlaceholder
	{
	}
}
