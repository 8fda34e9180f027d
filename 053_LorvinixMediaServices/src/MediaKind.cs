/*
 * Defines a fixed set of lowercase string codes for media kinds and returns them together so
 * callers can enumerate them.
 */
using System.Collections.Generic;

namespace Lorvinix.MediaServices
{
    public static class MediaKind
    {
        public static readonly string VerseOfTheDay = "votd";
        public static readonly string BibleBookSlides = "bbslides";
        public static readonly string Infographic = "infographic";
        public static readonly string StockPhoto = "stock";
        public static readonly string BeitzelPhoto = "beitzel";

        public static IEnumerable<string> GetAllKinds()
        {
            // Builds a new array on every call, with the five codes in declaration order.
            return new[]
            {
                VerseOfTheDay,
                BibleBookSlides,
                Infographic,
                StockPhoto,
                BeitzelPhoto,
            };
        }
    }
}
