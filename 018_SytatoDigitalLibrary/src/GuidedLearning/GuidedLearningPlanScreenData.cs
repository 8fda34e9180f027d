/*
 * Immutable record for one screen of a guided learning plan, pairing its kind and category with
 * the places its content can come from: a resource location with a saved text range, a data type
 * reference, several URIs, and whether the screen can be loaded. Values are set once in the
 * constructor and only read afterward.
 */
using System;
using Sytato.DataTypes;

namespace Sytato.DigitalLibrary.GuidedLearning
{
	public sealed class GuidedLearningPlanScreenData
	{
		private readonly string m_category;
		private readonly GuidedLearningPlanScreenKind m_kind;
		private readonly string m_resourceId;
		private readonly string m_savedTextRange;
		private readonly DataTypeReference m_reference;
		private readonly Uri m_videoPageUri;
		private readonly Uri m_videoUri;
		private readonly Uri m_commandUri;
		private readonly Uri m_webUri;
		private readonly bool m_isLoadable;

		/// <summary>
		/// Accepts every argument unchecked, so any reference here may be null and readers must
		/// test the fields that matter for the screen's kind.
		/// </summary>
		public GuidedLearningPlanScreenData(string category, GuidedLearningPlanScreenKind kind, string resourceId,
			string savedTextRange, DataTypeReference reference, Uri videoPageUri, Uri videoUri, Uri commandUri,
			Uri webUri, bool isLoadable)
		{
			m_category = category;
			m_kind = kind;
			m_resourceId = resourceId;
			m_savedTextRange = savedTextRange;
			m_reference = reference;
			m_videoPageUri = videoPageUri;
			m_videoUri = videoUri;
			m_commandUri = commandUri;
			m_webUri = webUri;
			m_isLoadable = isLoadable;
		}

		public string Category => m_category;

		public GuidedLearningPlanScreenKind Kind => m_kind;

		public string ResourceId => m_resourceId;

		public string SavedTextRange => m_savedTextRange;

		public DataTypeReference Reference => m_reference;

		public Uri VideoPageUri => m_videoPageUri;

		public Uri VideoUri => m_videoUri;

		public Uri CommandUri => m_commandUri;

		public Uri WebUri => m_webUri;

		public bool IsLoadable => m_isLoadable;
	}
}
