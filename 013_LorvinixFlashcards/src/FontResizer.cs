using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Linq;
using Android.Text;
using Java.Lang;
using Exception = Java.Lang.Exception;
using String = System.String;
using Android.Graphics;

namespace Lorvinix.Flashcards
{
    public class FontResizer
    {

        #region Android
        /// <summary>
        /// Returns the longest prefix that fits, cut back to whole words and ending in " ...", or
        /// the whole string when it already fits. A null input returns null.
        /// </summary>
        public static string AdjustStringToFitConstraintAndroid(string stringToFit, TextPaint paint, int lines, SizeF boundingSize, float lineHeight, float spacingMult, float spacingAdd)
        {
            string copy = stringToFit;
            if (stringToFit != null)
            {
                //this formula is janky so we give an extra request on single lines of text to catch some small, but visually apparent edge cases
                float desiredHeight = lines == 0 ? boundingSize.Height - lineHeight : lineHeight * lines;

                // perform a binary search by reducing the size of the text until it fits.
                int currentMax = 0;
                int upperBounds = copy.Length;

                while (true)
                {
                    // Reset each pass; staying 0 means the current prefix already fits.
                    int highestFailurePoint = 0;

                    // Determine the location of the dividing line to split the string into
                    string substring = copy.Substring(0, upperBounds);

                    var textHeight = getTextHeight(substring, paint, (int)boundingSize.Width, spacingMult, spacingAdd);


                    // Halves toward the last length known to fit until the text fits or is empty.
                    while (textHeight > desiredHeight && substring != "")
                    {
                        highestFailurePoint = upperBounds;
                        upperBounds = (currentMax + upperBounds) / 2;

                        substring = substring.Substring(0, upperBounds);

                        textHeight = getTextHeight(substring, paint, (int)boundingSize.Width, spacingMult, spacingAdd);
                    }
                    // A gap of more than one character between fitting and failing lengths means
                    // the search continues inside it. With a failure at 40 and a fit at 20, it
                    // next tries 20 to 40.
                    if (highestFailurePoint > upperBounds + 1)
                    {
                        // Shift the threshold of the binary search for the new element.

                        currentMax = upperBounds;
                        upperBounds = highestFailurePoint;

                    }
                    // We have come to the conclusion that we have reached either an ideal maxsize, or a size that resembles insanity
                    else
                    {
                        break;
                    }
                }

                //copy the string that we successfully sized to the text
                copy = copy.Substring(0, upperBounds);

                // Finds the last whitespace in the trimmed prefix.
                int lastSpace = copy.Trim().LastIndexOfAny(new[] { ' ', '\r', '\t', '\n' });

                string subCopy = null;
                if (lastSpace != -1)
                {
                    subCopy = copy.Substring(0, lastSpace);
                }

                if (copy != stringToFit)
                {
                    // Drops the final, possibly cut word, and multiple spaces collapse to single
                    // ones. "the quick brow" with its last space at 9 becomes "the ...".
                    copy = String.Join(" ", (subCopy ?? copy).Split().Take((subCopy ?? copy).Split().Length - 1)) + " ...";
                }
                else
                {
                    copy = stringToFit;
                }
            }

            return copy;
        }

        static int getTextHeight(string source, TextPaint paint, int width, float spacingMult, float spacingAdd)
        {

            // Height of the text wrapped at the given width, with the same spacing values used for
            // display.
            StaticLayout newLayout = new StaticLayout(source, paint, width, Android.Text.Layout.Alignment.AlignNormal, spacingMult, spacingAdd, true);

            return newLayout.Height;
        }

    }
    #endregion
}
