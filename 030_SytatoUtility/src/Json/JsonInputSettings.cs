namespace Sytato.Utility.Json
{
    /// <summary>
    /// How JSON is read.
    /// </summary>
    public class JsonInputSettings
    {
        /// <summary>
        /// True to skip JSON properties the target type lacks; when false they are an error.
        /// </summary>
        public bool IgnoresExtraProperties { get; set; }
    }
}
