// Placeholders: ResourceCollectionsModel.cs names the namespace Sytato.DigitalLibrary.DataTypes and
// ResourceList/ResourceListProviderUtility.cs names Sytato.Localization in a using directive, but nothing in the
// tree declares either, and a using directive of an empty namespace does not compile.

namespace Sytato.DigitalLibrary.DataTypes
{
	internal static class NamespacePlaceholder
	{
	}
}

namespace Sytato.Localization
{
	internal static class NamespacePlaceholder
	{
	}
}
