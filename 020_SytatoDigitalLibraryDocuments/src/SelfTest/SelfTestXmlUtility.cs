using Sytato.Utility.Windows;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Xml;
using System.Xml.Linq;
using Sytato.Utility;
using Sytato.RichText;
using Sytato.DigitalLibrary.RichText;

namespace Sytato.DigitalLibrary.Documents.SelfTest
{
    /// <summary>
    /// Static methods for reading values from XML elements.
    /// </summary>
    static class SelfTestXmlUtility
    {
        private static readonly Regex s_reLineBreaks = new Regex(@"<br\s*/>", RegexOptions.IgnoreCase);
        private static readonly Regex s_reSmall = new Regex("<small>(?'small'.+?)</small>");

        private const string c_strSc = "<sc>{0}</sc>";  // Small caps.

        private static MatchEvaluator ks_fnReverseTag;

        public static int? GetInt32AttributeValue(XElement element, string strAttributeName)
        {
            int? result = null;

            if (element != null)
            {
                var attribute = element.Attribute(strAttributeName);
                // A missing attribute and a blank one both leave the result null.
                string strValue = (attribute == null) ? null : attribute.Value.Trim();
                if (!strValue.IsNullOrEmpty())
                {
                    try
                    {
                        // XmlConvert parses with XML Schema rules, so the text must be a plain
                        // integer within Int32 range. Malformed text is swallowed and gives null.
                        // Text outside the Int32 range throws OverflowException, which is not
                        // caught here.
                        result = XmlConvert.ToInt32(strValue);
                    }
                    catch (FormatException)
                    {
                        // Ignore.
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Returns false for a null element, a missing attribute, a blank value or an unparsable
        /// value, so false and "absent" cannot be told apart.
        /// </summary>
        public static bool GetBooleanAttributeValue(XElement element, string strAttributeName)
        {
            bool result = false;

            if (element != null)
            {
                var attribute = element.Attribute(strAttributeName);
                string s = (attribute == null) ? null : attribute.Value.Trim();
                if (!s.IsNullOrEmpty())
                {
                    try
                    {
                        // XmlConvert accepts only "true", "false", "1" and "0".
                        result = XmlConvert.ToBoolean(s);
                    }
                    catch (FormatException)
                    {
                        // Ignore.
                    }
                }
            }

            return result;
        }

        /// <summary> Convert String Value </summary>
        /// <param name="element">Target Element.</param>
        /// <returns>Converted rich text with new legacy tags.</returns>
        public static ReadOnlyCollection<RichTextElement> GetValueAsRichText(XElement element)
        {
            return GetValueAsRichText(element, null);
        }

        public static ReadOnlyCollection<RichTextElement> GetValueAsRichText(XElement element, Func<string, string> fnProcessXml)
        {
            if (element == null)
                return null;

            // The hook receives markup that has already had its line breaks doubled and its small
            // spans rewritten.
            string strXml = GetInnerXml(element);
            if (fnProcessXml != null)
                strXml = fnProcessXml.Invoke(strXml);

            // The result is materialized here so the lazy link conversion runs exactly once.
            return ConvertUriLinksToExternalUriLinks(RichText.Ldls3XhtmlToRichText.Convert(strXml)).ToList().AsReadOnly();
        }

        public static string GetChildValue(XElement elemParent, string strChildName)
        {
            if (elemParent == null)
                return null;

            XElement elemChild = elemParent.Element(strChildName);
            if (elemChild != null) return elemChild.Value.Trim();
            return null;
        }

        public static ReadOnlyCollection<RichTextElement> GetChildValueAsRichText(XElement elemParent, string strChildName)
        {
            if (elemParent != null)
                return GetValueAsRichText(elemParent.Element(strChildName));
            return null;
        }

        /// <summary>Return a string containing the inner xml of the element provided.</summary>
        /// <param name="element">element whose inner xml is read</param>
        /// <returns>string containing the inner xml.  empty if the element is null.</returns>
        private static string GetInnerXml(XElement element)
        {
            if (element == null)
                return string.Empty;

            using (XmlReader reader = element.CreateReader())
            {
                // Moves past the XML declaration and whitespace so that ReadInnerXml returns the
                // element's own content.
                reader.MoveToContent();

                // Replace line breaks by two, in order to match SourcePro.
                string strXml = s_reLineBreaks.Replace(reader.ReadInnerXml().Trim(), "<br /><br />");

                // Change all small caps spans to "sc"; we will transform them to real CSS classes later.  But keeping
                // them "small" here would break their text ranges.
                strXml = s_reSmall.Replace(strXml, x => c_strSc.FormatInvariant(x.Groups["small"].Value.ToLowerInvariant()));

                return strXml;
            }
        }

        /// <summary>
        /// Converts URI links to the self-test external uri links, since self-test links are not really links.
        /// </summary>
        private static IEnumerable<RichTextElement> ConvertUriLinksToExternalUriLinks(IEnumerable<RichTextElement> seqText)
        {
            // Rewrites a link whose only content is one plain run followed by its end element into
            // a single external link that takes the run's text. Any other shape passes through
            // unchanged. Elements are yielded lazily, in input order.
            using (IEnumerator<RichTextElement> enumerator = seqText.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    RichTextElement e = enumerator.Current;
                    if (e is RichTextUriLink)
                    {
                        var eLink = (RichTextUriLink)e;
                        // If the sequence ends right after a link start, that link start is
                        // dropped and nothing more is yielded.
                        if (!enumerator.MoveNext())
                            continue;

                        var eRun = enumerator.Current as RichTextRun;
                        // If the element after the link is not a run, both the link and that
                        // element pass through unchanged and scanning resumes after them.
                        if (eRun == null)
                        {
                            yield return eLink;
                            yield return enumerator.Current;
                            continue;
                        }

                        // The external link stands in for the link start, the run and the end
                        // element, so all three are consumed here.
                        if (enumerator.MoveNext() && enumerator.Current is RichTextEndElement)
                        {
                            RichTextExternalUriLink elink1 = new RichTextExternalUriLink
                            {
                                Text = eRun.Text
                            };
                            elink1.InheritFrom(eLink);
                            yield return elink1;
                        }
                        else
                        {
                            yield return eLink;
                            yield return eRun;
                        }

                        // After a merge this yields the end element that closes the external link.
                        // Otherwise it yields whatever followed the run. If the sequence ran out,
                        // it yields the run a second time, because Current was never advanced.
                        yield return enumerator.Current;
                    }
                    else
                    {
                        yield return e;
                    }
                }
            }
        }
    }
}
