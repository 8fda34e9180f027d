/*
 * Identifies a sermon theme for a guide either by a preaching-theme knowledgebase reference or by
 * a Bible reference, the latter optionally carrying a pericope title. The Create overloads
 * validate their input and hand it to the private constructor, which is the only place the fields
 * are set. Render prefers a preaching theme's title for display, Equals compares both reference
 * and title, and IsEquivalentTo compares only the reference. OnSave writes a "ref" entry and an
 * optional "pericopeTitle" entry, and LoadFromDictionary reads them back into the matching Create
 * overload.
 */
using System;
using System.Collections.Generic;
using Sytato.DataTypes;
using Sytato.DataTypes.Bible;
using Sytato.DataTypes.Specific;
using Sytato.DigitalLibrary.Resources;
using Sytato.DigitalLibrary.Resources.PreachingThemes;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Guides {
	public sealed class SermonThemeGuideKey : GuideKey, IEquatable<SermonThemeGuideKey> {
		/// <summary>
		/// Holds either a BibleKnowledgebaseReference or a BibleReference; IsPreachingTheme and
		/// IsBibleReferenceTheme tell them apart by type.
		/// </summary>
		private readonly DataTypeReference m_reference;
		/// <summary>
		/// Null unless the key was created from a Bible reference with a title; it takes part in
		/// equality and saved data but is dropped by NormalizedKey.
		/// </summary>
		private readonly string m_pericopeTitle;
		
		public static SermonThemeGuideKey Create(BibleKnowledgebaseReference reference) {
			if (reference == null) throw new ArgumentNullException("reference");
			// Only knowledgebase references of the PreachingTheme kind are accepted, so Render can
			// treat any knowledgebase reference held here as a theme.
			if (reference.Kind != BibleKnowledgebaseKind.PreachingTheme) throw new ArgumentException("Reference must be a preaching theme.", "reference");
			return new SermonThemeGuideKey(reference, null);
		}

		public static SermonThemeGuideKey Create(BibleReference reference) {
			if (reference == null) throw new ArgumentNullException("reference");
			return new SermonThemeGuideKey(reference, null);
		}

		public static SermonThemeGuideKey Create(BibleReference reference, string pericopeTitle) {
			if (reference == null) throw new ArgumentNullException("reference");
			if (pericopeTitle == null) throw new ArgumentNullException("pericopeTitle");
			return new SermonThemeGuideKey(reference, pericopeTitle);
		}

		public static SermonThemeGuideKey CreateWithPericopeTitle(BibleReference reference, string pericopeTitle) {
			return Create(reference, pericopeTitle);
		}
		
		public string PericopeTitle {
		    get { return m_pericopeTitle; }
		}

		public bool IsPreachingTheme {
			get { return m_reference is BibleKnowledgebaseReference; }
		}
		
		public bool IsBibleReferenceTheme {
			get { return m_reference is BibleReference; }
		}
		
		public override GuideKeyKind Kind {
			get { return GuideKeyKind.SermonTheme; }
		}
		
		public override string DataType {
			get { return m_reference.DataType.Name; }
		}

		public override byte[] StartSortKey {
			get { return m_reference.GetStartSortKey(); }
		}

		public override byte[] PastEndSortKey {
			get { return m_reference.GetPastEndSortKey(); }
		}

		public override GuideKey NormalizedKey() {
			// Keeps the reference and discards the pericope title, so a titled key and its
			// untitled counterpart normalize to equal keys.
			return new SermonThemeGuideKey(m_reference, null);
		}

		public override string Render(ResourceLists resourceLists) {
			if (resourceLists == null) throw new ArgumentNullException("resourceLists");

			PreachingThemesResource resourcePreachingThemes = resourceLists.OpenPreachingThemes();
			// Falls back to rendering the reference itself when it is a Bible reference, when no
			// preaching-themes resource is available, or when no theme matches.
			if (IsPreachingTheme && resourcePreachingThemes != null) {
				PreachingTheme theme = resourcePreachingThemes.GetThemeByReference((BibleKnowledgebaseReference)m_reference);
				if (theme != null) return theme.Title;
			}
			return DataTypeUtility.RenderCurrentCulture(m_reference, DataTypeRenderStyle.Long);
		}

		public override bool Equals(GuideKey other) {
			return Equals(other as SermonThemeGuideKey);
		}

		public bool Equals(SermonThemeGuideKey other) {
			return other != null && m_reference.Equals(other.m_reference) && m_pericopeTitle == other.m_pericopeTitle;
		}

		public override bool Equals(object other) {
			return Equals(other as SermonThemeGuideKey);
		}

		public override int GetHashCode() {
			// Hashes the same two fields Equals compares, so equal keys share a hash code.
			return HashCodeUtility.CombineHashCodes(ObjectUtility.GetHashCode(m_reference), ObjectUtility.GetHashCode(m_pericopeTitle));
		}

		public override bool IsEquivalentTo(GuideKey other, ResourceLists resourceLists) {
			return IsEquivalentTo(other as SermonThemeGuideKey);
		}

		public bool IsEquivalentTo(SermonThemeGuideKey other) {
			// Unlike Equals, this ignores the pericope title.
			return other != null && m_reference == other.m_reference;
		}
		
		protected override void OnSave(ParametersDictionaryBuilder dictionary) {
			dictionary.Add("ref", m_reference.SaveToString());
			if (m_pericopeTitle != null) dictionary.Add("pericopeTitle", m_pericopeTitle);
		}

		protected override DataTypeReference ReferenceCore {
			get { return m_reference; }
		}

		public static GuideKey LoadFromDictionary(ParametersDictionary keyData) {
			string refText = keyData.GetValueOrDefault("ref");
			if (refText == null) throw new ArgumentException("Key does not contain required ref data.", "keyData");
			
			DataTypeReference refValue = DataTypeManager.Instance.LoadReference(refText);
			BibleKnowledgebaseReference knowledgebaseRef = refValue as BibleKnowledgebaseReference;
			// A knowledgebase reference ignores any saved pericope title, and Create rejects it
			// with ArgumentException if it is not a preaching theme.
			if (knowledgebaseRef != null) {
				return Create(knowledgebaseRef);
			} else {
				string pericopeTitle;
				keyData.TryGetValue("pericopeTitle", out pericopeTitle);
				if (pericopeTitle != null) {
					// If the loaded reference is neither a knowledgebase nor a Bible reference,
					// the as-cast yields null and Create throws ArgumentNullException.
					return Create(refValue as BibleReference, pericopeTitle);
				} else {
					return Create(refValue as BibleReference);
				}
			}
		}

		private SermonThemeGuideKey(DataTypeReference reference, string pericopeTitle) {
			m_reference = reference;
			m_pericopeTitle = pericopeTitle;
		}
	}
}
