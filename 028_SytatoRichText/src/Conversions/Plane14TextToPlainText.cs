using System;

namespace Sytato.RichText.Conversions
{
    /// <summary>
    /// Removes the plane 14 language tagging markup from text.
    /// </summary>
    public static class Plane14TextToPlainText
    {
        /// <summary>
        /// Removes the plane 14 language tagging markup from text.
        /// </summary>
        /// <param name="strText">The text to convert to plain text.</param>
        /// <returns>A text string free of markup from plane 14 language tagging.</returns>
        public static string Convert(string strText)
        {
            return Plane14TextToRichText.Plane14Tags.Replace(strText, "");
        }
    }
}
