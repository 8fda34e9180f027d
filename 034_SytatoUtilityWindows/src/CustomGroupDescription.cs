/*
 * Turns a caller-supplied delegate into a WPF GroupDescription, so a collection view can group
 * items by any computed key. Each constructor accepts a delegate with fewer parameters and wraps
 * it into one three-argument form kept in a single field. GroupNameFromItem then calls that stored
 * delegate for every item.
 */
using System;
using System.ComponentModel;

namespace Sytato.Utility.Windows
{
    public sealed class CustomGroupDescription : GroupDescription
    {
        /// <summary>
        /// Holds the only conversion used by GroupNameFromItem. The constructors that take shorter
        /// delegates wrap them here, ignoring the arguments those delegates do not accept.
        /// </summary>
        private readonly Func<object, int, System.Globalization.CultureInfo, object> m_fnConvert;

        public CustomGroupDescription(Func<object, int, System.Globalization.CultureInfo, object> fnConvert)
        {
            // A null delegate is rejected at construction, so GroupNameFromItem never has to check
            // for it.
            if (fnConvert == null)
                throw new ArgumentNullException("fnConvert");
            m_fnConvert = fnConvert;
        }

        public CustomGroupDescription(Func<object, int, object> fnConvert)
        {
            if (fnConvert == null)
                throw new ArgumentNullException("fnConvert");
            m_fnConvert = (item, level, culture) => fnConvert(item, level);
        }

        public CustomGroupDescription(Func<object, object> fnConvert)
        {
            if (fnConvert == null)
                throw new ArgumentNullException("fnConvert");
            m_fnConvert = (item, level, culture) => fnConvert(item);
        }

        public override object GroupNameFromItem(object item, int level, System.Globalization.CultureInfo culture)
        {
            // Whatever object the delegate returns becomes the group key; items whose keys are
            // equal are placed in the same group at this level.
            return m_fnConvert(item, level, culture);
        }
    }
}
