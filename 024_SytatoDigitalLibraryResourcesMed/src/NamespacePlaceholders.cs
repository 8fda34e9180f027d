// These namespaces hold nothing 024 uses: each has one internal placeholder type only because
// MediaResourceFindBarModel's using directives name them, and a using directive of an empty namespace
// does not compile.

namespace Sytato.Globalization.Enums
{
	internal static class NamespacePlaceholder
	{
	}
}

namespace Sytato.RichText.AST
{
	internal static class NamespacePlaceholder
	{
	}
}

namespace Sytato.RichText.Styles
{
	internal static class NamespacePlaceholder
	{
	}
}
