namespace Sytato.SearchEngine
{
    /// <summary>
    /// Indicates the kind of the media.
    /// </summary>
    public enum DocumentMediaKind
    {
        /// <summary>
        /// The media is an image (or illustration, picture, etc.)
        /// </summary>
        Image,

        /// <summary>
        /// The media is an audio recording.
        /// </summary>
        Audio,

        /// <summary>
        /// The media is a video.
        /// </summary>
        Video,

        /// <summary>
        /// The media is a whole page (a title and its content); it shares the image token.
        /// </summary>
        Page,
    }
}
