// These namespaces hold nothing the tree uses: each has one internal placeholder type only because a using
// directive of a section (HandoutSection, HandoutImageUtility, TopicIllustrationsSection) names it, and a using directive of an empty namespace does
// not compile. Sytato.DigitalLibrary.Resources.Resources is declared here rather than in 023, where it would take
// the name Resources from 023's own code (Resources.Core and the like).

namespace Sytato.DigitalLibrary.Guides.ViewModels
{
	internal static class SectionsNamespacePlaceholder
	{
	}
}

namespace Sytato.DigitalLibrary.Resources.Resources
{
	internal static class SectionsNamespacePlaceholder
	{
	}
}

namespace Sytato.DigitalLibrary.Resources.Indexes
{
	internal static class SectionsNamespacePlaceholder
	{
	}
}
