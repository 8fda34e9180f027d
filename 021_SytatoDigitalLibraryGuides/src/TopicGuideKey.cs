/*
 * Identifies a topic for a guide by a knowledgebase reference of the Concept kind. Create is the
 * only way to build a key and rejects other reference kinds. Render shows the concept's primary
 * label from the controlled vocabulary when it can. OnSave and LoadFromDictionary round-trip the
 * reference through a single "ref" entry.
 */
using System;
using System.Collections.Generic;
using Sytato.DataTypes;
using Sytato.DataTypes.Specific;
using Sytato.DigitalLibrary.Resources;
using Sytato.DigitalLibrary.Resources.LorvinixControlledVocabulary;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Guides {
	[ObjectiveCVisible]
	public sealed class TopicGuideKey : GuideKey, IEquatable<TopicGuideKey> {
		#region Creation

		private readonly BibleKnowledgebaseReference m_reference;

		public static TopicGuideKey Create(BibleKnowledgebaseReference reference) {
			if (reference == null) throw new ArgumentNullException("reference");
			// Restricting keys to concepts lets Render look the value up as a concept without
			// checking the kind again.
			if (reference.Kind != BibleKnowledgebaseKind.Concept) throw new ArgumentException("Reference must be a concept.", "reference");
			return new TopicGuideKey(reference);
		}

		#endregion

		#region Properties

		public override GuideKeyKind Kind {
			get { return GuideKeyKind.Topic; }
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

		#endregion

		#region Operations
		#region Public

		public override GuideKey NormalizedKey() {
			// Rebuilds a key from the same reference, so the result equals this key.
			return Create(m_reference);
		}

		public override string Render(ResourceLists resourceLists) {
			if (resourceLists == null) throw new ArgumentNullException("resourceLists");

			LorvinixControlledVocabularyResource controlledVocabularyResource = resourceLists.OpenControlledVocabulary();
			// With no vocabulary resource, or no concept for the reference value, the reference
			// itself is rendered in long style.
			if (controlledVocabularyResource != null) {
				Concept concept = controlledVocabularyResource.GetConcept(m_reference.Value);
				if (concept != null) return concept.PrimaryLabel;
			}
			return DataTypeUtility.RenderCurrentCulture(m_reference, DataTypeRenderStyle.Long);
		}

		#endregion

		#region Comparison

		public override bool Equals(GuideKey other) {
			return Equals(other as TopicGuideKey);
		}

		public bool Equals(TopicGuideKey other) {
			return other != null && m_reference.Equals(other.m_reference);
		}

		public override bool Equals(object other) {
			return Equals(other as TopicGuideKey);
		}

		public override int GetHashCode() {
			// Delegates to the reference, matching Equals, which compares nothing else.
			return m_reference.GetHashCode();
		}

		public override bool IsEquivalentTo(GuideKey other, ResourceLists resourceLists) {
			return IsEquivalentTo(other as TopicGuideKey);
		}

		public bool IsEquivalentTo(TopicGuideKey other) {
			return other != null && m_reference == other.m_reference;
		}

		#endregion

		#region Keys

		#region Saving

		protected override void OnSave(ParametersDictionaryBuilder dictionary) {
			dictionary.Add("ref", m_reference.SaveToString());
		}

		#endregion

		#region Loading

		protected override DataTypeReference ReferenceCore {
			get { return m_reference; }
		}

		public static GuideKey LoadFromDictionary(ParametersDictionary keyData) {
			string refText = keyData.GetValueOrDefault("ref");
			if (refText == null) throw new ArgumentException("Key does not contain required ref data.", "keyData");
			// A reference that is not a knowledgebase reference becomes null through the as-cast,
			// and Create throws ArgumentNullException; a knowledgebase reference that is not a
			// concept throws ArgumentException.
			return Create(DataTypeManager.Instance.LoadReference(refText) as BibleKnowledgebaseReference);
		}

		private TopicGuideKey(BibleKnowledgebaseReference reference) {
			m_reference = reference;
		}

		#endregion
		#endregion
		#endregion
	}
}
