/*
 * Combines a CSS property collection with a list of class names and turns them into "style" and
 * "class" XML attributes. The property collection is stored by reference, so changes made through
 * Properties show up in later renders.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using JetBrains.Annotations;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.RichText.Dynamic
{
    public class CssStyles
    {
        private readonly CssPropertyCollection m_properties;
        private readonly List<string> m_classes;

        public CssStyles()
            : this(new CssPropertyCollection(), null)
        {
        }

        public CssStyles([NotNull] CssPropertyCollection properties, IEnumerable<string> classes = null)
        {
            if (properties == null)
                throw new System.ArgumentNullException("properties");
            m_properties = properties;
            // The class sequence is copied into a new list, so later changes to the caller's
            // sequence have no effect here.
            m_classes = classes.EmptyIfNull().ToList();
        }

        public CssPropertyCollection Properties
        {
            get { return m_properties; }
        }

        public List<string> Classes
        {
            get { return m_classes; }
        }

        /// <summary>
        /// This is an iterator, so it reads the current properties and classes only when it is
        /// enumerated, and it skips any attribute that would be empty.
        /// </summary>
        public IEnumerable<XAttribute> RenderAttributes()
        {
            var properties = m_properties.Render();
            if (!properties.IsNullOrEmpty())
                yield return new XAttribute("style", properties);
            if (m_classes.Count > 0)
                yield return new XAttribute("class", m_classes.Join(" "));
        }

        public bool IsEmpty()
        {
            return m_properties.Count == 0 && m_classes.Count == 0;
        }
    }
}
