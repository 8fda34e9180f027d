/*
 * String codes naming the two rendering modes, static and smart.
 */
namespace Lorvinix.MediaServices
{
    public static class MediaRendering
    {
        public static readonly string Static = "static";
        public static readonly string Smart = "smart";
    }
}
