// Placeholder: GrammaticalRelationshipResourceListProviderSelectorViewModel.cs names the namespace
// Sytato.DigitalLibrary.Resources.Images in a using directive, but nothing in the tree declares it, and a using directive of an
// empty namespace does not compile.

namespace Sytato.DigitalLibrary.Resources.Images
{
	internal static class NamespacePlaceholder
	{
	}
}
