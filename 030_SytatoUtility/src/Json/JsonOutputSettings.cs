namespace Sytato.Utility.Json
{
    /// <summary>
    /// How JSON is written.
    /// </summary>
    public class JsonOutputSettings
    {
        /// <summary>
        /// True to write indented JSON.
        /// </summary>
        public bool IsIndented { get; set; }
    }
}
