/*
 * Describes one prerequisite of a template as an immutable value of one of four kinds: command,
 * internet, reference or resource. Each static factory checks the fields its kind needs, passes
 * null for the rest, and calls the private constructor, so a requirement only comes from these
 * factories and its filled fields match its Kind.
 */
using System;
using System.Collections.ObjectModel;
using Torbevex.GuidedLearningApi.v1;
using Sytato.DataTypes;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.GuidedLearning
{
	public sealed class GuidedLearningTemplateRequirement
	{
		/// <summary>
		/// Requires a title and a command URI; language, supersets and resource id stay null.
		/// </summary>
		public static GuidedLearningTemplateRequirement CreateForCommand(bool isLocked, string title, Uri commandUri)
		{
			if (title == null)
				throw new ArgumentNullException(nameof(title));
			if (commandUri == null)
				throw new ArgumentNullException(nameof(commandUri));
			return new GuidedLearningTemplateRequirement(
				GuidedLearningTemplateRequirementKind.Command,
				isLocked,
				title,
				commandUri,
				null,
				null,
				null);
		}

		/// <summary>
		/// Locked exactly when offline; the title is a localized string chosen by the same flag, so
		/// the caller supplies no text.
		/// </summary>
		public static GuidedLearningTemplateRequirement CreateForInternet(bool isWorkingOnline)
		{
			var isLocked = !isWorkingOnline;
			var title = isWorkingOnline
				? OurResources.GuidedLearningTemplateRequirementInternetConnectionOnline
				: OurResources.GuidedLearningTemplateRequirementInternetConnectionOffline;
			return new GuidedLearningTemplateRequirement(
				GuidedLearningTemplateRequirementKind.Internet,
				isLocked,
				title,
				null,
				null,
				null,
				null);
		}

		/// <summary>
		/// The language may be null, but the supersets collection must not be.
		/// </summary>
		public static GuidedLearningTemplateRequirement CreateForReference(bool isLocked, string title,
			LanguageName? language, ReadOnlyCollection<DataTypeReference> referenceSupersets)
		{
			if (title == null)
				throw new ArgumentNullException(nameof(title));
			if (referenceSupersets == null)
				throw new ArgumentNullException(nameof(referenceSupersets));
			return new GuidedLearningTemplateRequirement(
				GuidedLearningTemplateRequirementKind.Reference,
				isLocked,
				title,
				null,
				language,
				referenceSupersets,
				null);
		}

		/// <summary>
		/// Requires a title and a resource id; the command URI, language and supersets stay null.
		/// </summary>
		public static GuidedLearningTemplateRequirement CreateForResource(bool isLocked, string title, string resourceId)
		{
			if (title == null)
				throw new ArgumentNullException(nameof(title));
			if (resourceId == null)
				throw new ArgumentNullException(nameof(resourceId));
			return new GuidedLearningTemplateRequirement(
				GuidedLearningTemplateRequirementKind.Resource,
				isLocked,
				title,
				null,
				null,
				null,
				resourceId);
		}

		public GuidedLearningTemplateRequirementKind Kind => m_kind;

		public bool IsLocked => m_isLocked;

		public string Title => m_title;

		public Uri CommandUri => m_commandUri;

		public LanguageName? Language => m_language;

		public ReadOnlyCollection<DataTypeReference> ReferenceSupersets => m_referenceSupersets;

		public string ResourceId => m_resourceId;

		/// <summary>
		/// Does no checks of its own, leaving validation to the factories, which always pass all
		/// seven arguments explicitly.
		/// </summary>
		private GuidedLearningTemplateRequirement(GuidedLearningTemplateRequirementKind kind, bool isLocked,
			string title, Uri commandUri = null, LanguageName? language = null,
			ReadOnlyCollection<DataTypeReference> referenceSupersets = null, string resourceId = null)
		{
			m_kind = kind;
			m_isLocked = isLocked;
			m_title = title;
			m_commandUri = commandUri;
			m_language = language;
			m_referenceSupersets = referenceSupersets;
			m_resourceId = resourceId;
		}

		private readonly GuidedLearningTemplateRequirementKind m_kind;
		private readonly bool m_isLocked;
		private readonly string m_title;
		private readonly Uri m_commandUri;
		private readonly LanguageName? m_language;
		private readonly ReadOnlyCollection<DataTypeReference> m_referenceSupersets;
		private readonly string m_resourceId;
	}
}
