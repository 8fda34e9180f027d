// These namespaces hold nothing 022 uses: each has one internal placeholder type only because
// RichTextToSinaiConverter's using directives name them (stdext: the native STL extensions, whose hash map the
// converter's font map was; Licensing: a stray using), and a using directive of an empty namespace does not compile.

namespace stdext
{
	internal static class NamespacePlaceholder
	{
	}
}

namespace Sytato.DigitalLibrary.Licensing
{
	internal static class NamespacePlaceholder
	{
	}
}
