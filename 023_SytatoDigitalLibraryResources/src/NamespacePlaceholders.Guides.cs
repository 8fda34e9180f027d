// These namespaces hold nothing the tree uses: each has one internal placeholder type only because a using directive of
// 021's TranslationSectionUtility names the namespace (their resource families are not in the repository), and a using
// directive of an empty namespace does not compile.

namespace Sytato.DigitalLibrary.Resources.AdvancedSong
{
	internal static class GuidesNamespacePlaceholder
	{
	}
}

namespace Sytato.DigitalLibrary.Resources.StrongsLexicon
{
	internal static class GuidesNamespacePlaceholder
	{
	}
}
