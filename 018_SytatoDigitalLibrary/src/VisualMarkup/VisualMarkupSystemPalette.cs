/*
 * Groups named styles under one category as a palette. The palette's name is the category's
 * display title, which VisualMarkupSystemStyle.GetVisualMarkupDisplayCategory resolves once at
 * construction. The style list is also fixed at construction.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.VisualMarkup
{
    public sealed class VisualMarkupSystemPalette : IVisualMarkupPalette
    {
        readonly String m_strCategoryTitle;
        readonly ReadOnlyCollection<VisualMarkupNamedStyle> m_collStyles;
        readonly VisualMarkupNamedStyleCategory m_categoryNamedStyle;

        public VisualMarkupSystemPalette(VisualMarkupNamedStyleCategory category,
                                         IEnumerable<VisualMarkupNamedStyle> seqStyles)
        {
            m_categoryNamedStyle = category;

            // Resolved with the current UI culture at construction, so PaletteName does not follow
            // later culture changes.
            m_strCategoryTitle = VisualMarkupSystemStyle.GetVisualMarkupDisplayCategory(category);
            // ToList copies the sequence, so later changes to the caller's source do not show up
            // in Styles.
            m_collStyles = EnumerableUtility
                .EmptyIfNull(seqStyles)
                .ToList()
                .AsReadOnly();
        }

        public VisualMarkupNamedStyleCategory Category
        {
            get { return m_categoryNamedStyle; }
        }

        #region IVisualMarkupPalette Members

        public string PaletteName
        {
            get { return m_strCategoryTitle; }
        }

        public ReadOnlyCollection<VisualMarkupNamedStyle> Styles
        {
            get { return m_collStyles; }
        }

        #endregion
    }
}
