/*
 * Produces rich text for a Bible reference. It asks the key link manager for the primary
 * destination, then renders that destination's resource in the style chosen from stored
 * preferences. The preferred style is stored only as a style id. GetPreferredStyle resolves that
 * id against the style manager's current list, and SetPreferredStyle writes a new id.
 */
using System.Collections.ObjectModel;
using System.Linq;
using Sytato.DataTypes;
using Sytato.DataTypes.Bible;
using Sytato.RichText;
using Sytato.Utility;
using Sytato.Utility.Preferences;
using Sytato.Utility.Threading;

namespace Sytato.DigitalLibrary.Utility.BibleVerseText
{
    public sealed class CopyBibleVersesManager
    {
        private readonly CopyBibleVersesStyleManager m_styleManager;
        private readonly CopyBibleVersesPreferences m_preferences;
        private readonly KeyLinkManager m_keylinkManager;
        private readonly LibraryCatalog m_libraryCatalog;

        public CopyBibleVersesManager(CopyBibleVersesStyleManager styleManager, PreferencesSource preferencesSource, KeyLinkManager keylinkManager, LibraryCatalog libraryCatalog)
        {
            m_styleManager = styleManager;
            m_keylinkManager = keylinkManager;
            m_libraryCatalog = libraryCatalog;
            m_preferences = new CopyBibleVersesPreferences(preferencesSource);
        }
        
        public ReadOnlyCollection<RichTextElement> GetRichText(BibleReference reference,
                                                                string strCitationFormat,
                                                                ResourceRichTextFontMappings fontMappings,
                                                                IWorkState state)
        {
            ResourceMilestoneRange milestoneRange = m_keylinkManager.GetPrimaryKeyLinkDestination(state, new KeyLinkQuery(reference));
            // A null destination means no resource holds the reference, so an empty collection is
            // returned rather than null.
            if (milestoneRange == null)
            {
                return ListUtility.CreateReadOnlyCollection<RichTextElement>();
            }
            CopyBibleVersesStyle style = GetPreferredStyle();
            // Only the single requested reference is rendered, wrapped as a one-item sequence,
            // against the destination's resource.
            return style.RenderRichText(state, m_libraryCatalog, milestoneRange.Resource, EnumerableUtility.Enumerate<DataTypeReference>(reference), strCitationFormat, fontMappings);
        }

        public CopyBibleVersesStyle GetPreferredStyle()
        {
            ReadOnlyCollection<CopyBibleVersesStyle> styles = m_styleManager.GetStyles();
            var selectedStyleId = m_preferences.PreferredStyleId.GetValue();
            // Both a missing stored id and an id that matches no current style fall back to the
            // first style; First throws if the style list is empty.
            return selectedStyleId != null ?
                (styles.FirstOrDefault(s => s.Id == selectedStyleId.Value) ?? styles.First()) :
                styles.First();
        }

        public void SetPreferredStyle(CopyBibleVersesStyle style)
        {
            m_preferences.PreferredStyleId.SetValue(style.Id);
        }
    }
}
