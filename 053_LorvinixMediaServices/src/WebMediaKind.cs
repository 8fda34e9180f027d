/*
 * String codes for the two web media kinds, image and video.
 */
namespace Lorvinix.MediaServices
{
    public static class WebMediaKind
    {
        public static readonly string Image = "image";
        public static readonly string Video = "video";
    }
}
