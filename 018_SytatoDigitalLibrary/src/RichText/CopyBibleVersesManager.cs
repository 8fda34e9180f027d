/*
 * Serves Copy Bible Verses requests by combining a style manager, a stored preferred-style id, key
 * link lookup and the library catalog. GetRichText resolves the reference to a destination
 * resource, picks a style through GetPreferredStyle and has that style render the text.
 * SetPreferredStyle writes the id that GetPreferredStyle later reads back. The static properties
 * only forward the built-in system styles from CopyBibleVersesStyleManager.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;

using Sytato.DataTypes.Bible;
using Sytato.RichText;
using Sytato.Utility;
using Sytato.Utility.Preferences;
using Sytato.Utility.Threading;

namespace Sytato.DigitalLibrary.RichText
{
	/// <summary>
	/// Handles managing Copy Bible Verses concepts, such as styles, etc.
	/// </summary>
	public sealed class CopyBibleVersesManager
	{
		private readonly CopyBibleVersesStyleManager m_styleManager;
		private readonly CopyBibleVersesPreferences m_preferences;
		private readonly KeyLinkManager m_keylinkManager;
		private readonly LibraryCatalog m_libraryCatalog;

		/// <summary>
		/// A CopyBibleVersesPreferences wrapper is built over the given source; the store is only
		/// read or written when PreferredStyleId is used.
		/// </summary>
		public CopyBibleVersesManager(CopyBibleVersesStyleManager styleManager, PreferencesSource preferencesSource, KeyLinkManager keylinkManager, LibraryCatalog libraryCatalog)
		{
			m_styleManager = styleManager;
			m_keylinkManager = keylinkManager;
			m_libraryCatalog = libraryCatalog;
			m_preferences = new CopyBibleVersesPreferences(preferencesSource);
		}

		public ReadOnlyCollection<RichTextElement> GetRichText(BibleReference reference, string strCitationFormat, ResourceRichTextFontMappings fontMappings, IWorkState state)
		{
			// Need to grab the KeyLink here and convert the KeyLink to the destination resource.
			ResourceMilestoneRange kld = m_keylinkManager.GetPrimaryKeyLinkDestination(state, new KeyLinkQuery(reference));
			// With no key link destination for the reference there is nothing to render, so an
			// empty read-only collection is returned rather than null.
			if (kld == null)
				return ListUtility.CreateReadOnlyCollection<RichTextElement>();

			CopyBibleVersesStyle style = GetPreferredStyle();
			// Rendering runs against the destination's resource, with the single reference wrapped
			// in a one-element array.
			return style.RenderRichText(state, m_libraryCatalog, kld.Resource, new[] { reference }, strCitationFormat, fontMappings);
		}

		public CopyBibleVersesStyle GetPreferredStyle()
		{
			ReadOnlyCollection<CopyBibleVersesStyle> seqStyles = m_styleManager.GetStyles();
			
			// Lookup the selected style id.
			Guid? selectedStyleId = m_preferences.PreferredStyleId.GetValue();
			// Falls through to the first style when no id is stored, or when the stored id matches
			// none of the styles GetStyles currently returns.
			if (selectedStyleId != null)
			{
				// If the selected style is found within the user styles, return it, otherwise use the first style.
				CopyBibleVersesStyle preferredStyle = seqStyles.FirstOrDefault(s => s.Id == selectedStyleId.Value);
				if (preferredStyle != null)
					return preferredStyle;
			}
			// First throws if the style manager returns no styles, so this path needs at least one
			// style to exist.
			return seqStyles.First();
		}

		public void SetPreferredStyle(CopyBibleVersesStyle style)
		{
			// The id is stored without checking that the style is among GetStyles;
			// GetPreferredStyle copes with a stale id by falling back to the first style.
			m_preferences.PreferredStyleId.SetValue(style.Id);
		}

		public static CopyBibleVersesStyle FullyFormattedSystemStyle
		{
			get { return CopyBibleVersesStyleManager.FullyFormattedSystemStyle; }
		}

		public static CopyBibleVersesStyle OneVersePerLineSystemStyle
		{
			get { return CopyBibleVersesStyleManager.OneVersePerLineSystemStyle; }
		}
		
		public static CopyBibleVersesStyle OneVersePerLineFullReferenceSystemStyle
		{
			get { return CopyBibleVersesStyleManager.OneVersePerLineFullReferenceSystemStyle; }
		}

		public static CopyBibleVersesStyle QuotationSystemStyle
		{
			get { return CopyBibleVersesStyleManager.QuotationSystemStyle; }
		}

		public static CopyBibleVersesStyle SimpleParagraphsSystemStyle
		{
			get { return CopyBibleVersesStyleManager.SimpleParagraphsSystemStyle; }
		}

		public static CopyBibleVersesStyle BibleTextOnlySystemStyle
		{
			get { return CopyBibleVersesStyleManager.BibleTextOnlySystemStyle; }
		}

		public static CopyBibleVersesStyle OrationOneParagraphSystemStyle
		{
			get { return CopyBibleVersesStyleManager.OrationOneParagraphSystemStyle; }
		}

		public static CopyBibleVersesStyle OrationOneVersePerLineSystemStyle
		{
			get { return CopyBibleVersesStyleManager.OrationOneVersePerLineSystemStyle; }
		}

		public static CopyBibleVersesStyle OrationBibleParagraphsSystemStyle
		{
			get { return CopyBibleVersesStyleManager.OrationBibleParagraphsSystemStyle; }
		}

		public static CopyBibleVersesStyle FullyFormattedWithFootnotesSystemStyle
		{
			get { return CopyBibleVersesStyleManager.FullyFormattedWithFootnotesSystemStyle; }
		}
	}
}
