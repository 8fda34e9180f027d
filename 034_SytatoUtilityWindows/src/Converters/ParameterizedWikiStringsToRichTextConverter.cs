using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Data;

using Sytato.RichText.Conversions;
using Sytato.Utility.WikiParser;

namespace Sytato.Utility.Windows.Converters
{
    /// <summary>
    /// ParameterizedWikiStringsToRichTextConverter converts a series of wiki-formatted resource strings into rich text.
    /// Set the ResourcesType property to the generated resources class and pass the resource name as the parameter.
    /// The strings are looked up as:
    /// 
    /// Name, Name2, Name3, etc.
    /// 
    /// and joined by line breaks until no further string is found.
    /// </summary>
    /// <remarks>
    /// The values are read as pairs of a key and its replacement. Each key is replaced by its value in the resource
    /// name and in every string found. If no string is found for the resource name, any text surrounded by percent
    /// signs is removed from the parameter and the result is used as the resource name instead.
    /// </remarks>
    public class ParameterizedWikiStringsToRichTextConverter : IMultiValueConverter
    {
        #region Public Properties
        /// <summary>
        /// Gets or sets the type of the resources.
        /// </summary>
        /// <value>The type of the resources.</value>
        public Type ResourcesType { get; set; }
        #endregion

        #region IMultiValueConverter Members
        /// <summary>
        /// Converts the specified values.
        /// </summary>
        /// <param name="values">The values.</param>
        /// <param name="targetType">Type of the target.</param>
        /// <param name="parameter">The parameter.</param>
        /// <param name="culture">The culture.</param>
        /// <returns></returns>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (ResourcesType == null)
                throw new InvalidOperationException("ResourcesType must be set to the ResourceManager.");

            Dictionary<string, string> minorSubs = null;
            // Values are read in key, replacement pairs. An odd count reads past the end of the
            // array, and a non-string item throws on the cast.
            if (values != null && values.Length > 1)
            {
                minorSubs = new Dictionary<string, string>();
                for (int j = 0; j < values.Length; j += 2)
                    minorSubs[(string)values[j]] = (string)values[j + 1];
            }

            // If parameter is null, this throws before the empty-name check below.
            string strResourceName = parameter.ToString();
            if (strResourceName != null && minorSubs != null)
                foreach (string key in minorSubs.Keys)
                    strResourceName = strResourceName.Replace(key, minorSubs[key]);
            if (StringUtility.IsNullOrEmpty(strResourceName))
                throw new ArgumentException("The resource name prefix must be passed in as a parameter");

            var resourceManager = ResourcesType.InvokeMember("ResourceManager", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.GetProperty, null, null, new object[] { }) as ResourceManager;
            if (resourceManager == null)
                throw new Exception("Unable to get an instance of the resource manager.");

            StringBuilder strings = new StringBuilder();
            int i = 1;
            string paragraphString = resourceManager.GetString(strResourceName);
            if (paragraphString == null)
            {
                // The fallback name strips every %...% run, which is greedy, from the original
                // parameter. For example, "Tip%x%Text%y%" becomes "Tip".
                strResourceName = new Regex("%.+%").Replace(parameter.ToString(), "");
                paragraphString = resourceManager.GetString(strResourceName);
            }
            // Lookup continues with Name2, Name3 and so on, and stops at the first missing number,
            // so a gap hides any later strings.
            while (paragraphString != null)
            {
                if (i > 1)
                    strings.Append("\n");
                if (minorSubs != null)
                    foreach (string key in minorSubs.Keys)
                        paragraphString = paragraphString.Replace(key, minorSubs[key]);
                strings.Append(paragraphString);
                i++;
                paragraphString = resourceManager.GetString(strResourceName + i);
            }

            using(TextReader reader = new StringReader(strings.ToString()))
		    using (RichTextWikiPageWriter writer = new RichTextWikiPageWriter())
		    {
			    WikiStandardTypes.CreatePageParser().ParsePage(reader, writer);
				// The elements are returned after the writer is disposed; they must stay usable
				// after disposal.
				return writer.Elements;
			}
        }

        /// <summary>
        /// Converting rich text back to a set of strings is not supported.
        /// </summary>
        /// <param name="value">Not used.</param>
        /// <param name="targetTypes">Not used.</param>
        /// <param name="parameter">Not used.</param>
        /// <param name="culture">Not used.</param>
        /// <returns>Never returns.</returns>
        /// <exception cref="NotSupportedException">Always thrown.</exception>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new System.NotSupportedException();
        }
        #endregion
    }
}
