/*
 * Describes grouped referent mentions: a ReferentMentionGroup shares one kind, display text and
 * language across a list of ReferentMentionGroupReference entries, each pairing a Bible reference
 * with a count.
 */
#region Using Directives

using System.Collections.ObjectModel;
using JetBrains.Annotations;
using Sytato.DataTypes.Bible;
using Sytato.RichText;
using Sytato.Utility;

#endregion

namespace Sytato.DigitalLibrary.Resources.ReferentDatabase
{
	public sealed class ReferentMentionGroupReference
	{
		[NotNull]
		public BibleReference Reference { get; internal set; }

		/// <summary>
		/// The setter is internal, so code in this assembly can change the count after
		/// construction, while outside callers can only read it.
		/// </summary>
		public int Count { get; internal set; }

		internal ReferentMentionGroupReference(BibleReference reference, int count)
		{
			Reference = reference;
			Count = count;
		}
	}

	public sealed class ReferentMentionGroup
	{
		public ReferentMentionKind Kind { get; private set; }

		[CanBeNull]
		public ReadOnlyCollection<RichTextElement> DisplayText { get; private set; }

	    public LanguageName? Language { get; private set; }

		[NotNull]
		public ReadOnlyCollection<ReferentMentionGroupReference> References { get; private set; }

		internal ReferentMentionGroup(ReferentMentionKind kind, ReadOnlyCollection<RichTextElement> displayText, LanguageName? language, ReadOnlyCollection<ReferentMentionGroupReference> references)
		{
			Kind = kind;
			DisplayText = displayText;
		    Language = language;
			References = references;
		}
	}
}
