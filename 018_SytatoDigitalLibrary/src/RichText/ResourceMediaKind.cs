using Sytato.RichText;
using Sytato.Utility;

#pragma warning restore 618

namespace Sytato.DigitalLibrary.RichText
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Torbevex.RichTextCodeGen", "")]
    [ObjectiveCVisible]
    public enum ResourceMediaKind
    {
        Image,
        Audio,
        Video
    }
}
