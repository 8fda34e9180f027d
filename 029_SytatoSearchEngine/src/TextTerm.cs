using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;
using Sytato.Utility;

namespace Sytato.SearchEngine
{
    /// <summary>
    /// Represents a term in a <see cref="ITextIndex3" />.
    /// </summary>
    [StructLayout(LayoutKind.Auto)]
    [DebuggerDisplay("T={" + nameof(Text) + "} L={" + nameof(InternalLanguage) + "} F={" + nameof(Frequency) + "}")]
    public readonly struct TextTerm : IComparable<TextTerm>, IEquatable<TextTerm>
    {
        /// <summary>
        /// Constructs a term that represents the term in the specified language.
        /// </summary>
        /// <param name="strText">Specifies the term text.</param>
        /// <param name="strLanguage">Specifies lOX-code of the language of the term. Specify "zxx" if the language is unknown or doesn't apply.</param>
        public TextTerm(string strText, string strLanguage)
        {
            // Only the public constructor checks for null, and it always sets Frequency to 0.
            if (strText is null)
                throw new ArgumentNullException(nameof(strText));
            if (strLanguage is null)
                throw new ArgumentNullException(nameof(strLanguage));

            Text = strText;
            InternalLanguage = strLanguage;
            Frequency = 0;
        }

        /// <summary>
        /// Compares this term to a second term.
        /// </summary>
        /// <param name="other">Specifies the term to compare.</param>
        public int CompareTo(TextTerm other)
        {
            // Ordinal order by text, then language, then frequency. This matches Equals and
            // GetHashCode, which include all three.
            int i = string.CompareOrdinal(Text, other.Text);
            if (i == 0)
                i = string.CompareOrdinal(InternalLanguage, other.InternalLanguage);
            if (i == 0)
                i = Frequency - other.Frequency;
            return i;
        }

        /// <summary>
        /// Returns true if left term is less than the right term, or false otherwise.
        /// </summary>
        /// <param name="left">Specifies the term to compare.</param>
        /// <param name="right">Specifies the term to compare.</param>
        public static bool operator <(TextTerm left, TextTerm right)
        {
            return left.CompareTo(right) < 0;
        }

        /// <summary>
        /// Returns true if left term is less than or equal to the right term, or false otherwise.
        /// </summary>
        /// <param name="left">Specifies the term to compare.</param>
        /// <param name="right">Specifies the term to compare.</param>
        public static bool operator <=(TextTerm left, TextTerm right)
        {
            return left.CompareTo(right) <= 0;
        }

        /// <summary>
        /// Returns true if left term is greater than the right term, or false otherwise.
        /// </summary>
        /// <param name="left">Specifies the term to compare.</param>
        /// <param name="right">Specifies the term to compare.</param>
        public static bool operator >(TextTerm left, TextTerm right)
        {
            return left.CompareTo(right) > 0;
        }

        /// <summary>
        /// Returns true if left term is greater than or equal to the right term, or false otherwise.
        /// </summary>
        /// <param name="left">Specifies the term to compare.</param>
        /// <param name="right">Specifies the term to compare.</param>
        public static bool operator >=(TextTerm left, TextTerm right)
        {
            return left.CompareTo(right) >= 0;
        }

        /// <summary>
        /// Returns whether or not the index contains the specified term for some number of documents.
        /// </summary>
        /// <param name="other">Specifies the term to compare.</param>
        public bool Equals(TextTerm other)
        {
            // Frequency takes part, so the same text and language with different frequencies are
            // unequal. TextLanguageEqualityComparer ignores frequency.
            return Text == other.Text && InternalLanguage == other.InternalLanguage && Frequency == other.Frequency;
        }

        /// <inheritdoc/>
        public override bool Equals(object obj)
        {
            if (!(obj is TextTerm))
                return false;

            return Equals((TextTerm)obj);
        }

        /// <inheritdoc/>
        public override int GetHashCode()
        {
            return HashCodeUtility.CombineHashCodes(Text.GetHashCode(), InternalLanguage.GetHashCode(), Frequency);
        }

        /// <summary>
        /// Returns whether or not the index contains the specified term for some number of documents.
        /// </summary>
        /// <param name="left">Specifies the term to compare.</param>
        /// <param name="right">Specifies the term to compare.</param>
        public static bool operator ==(TextTerm left, TextTerm right)
        {
            return left.Equals(right);
        }

        /// <summary>
        /// Returns whether or not the index contains the specified term for some number of documents.
        /// </summary>
        /// <param name="left">Specifies the term to compare.</param>
        /// <param name="right">Specifies the term to compare.</param>
        public static bool operator !=(TextTerm left, TextTerm right)
        {
            return !left.Equals(right);
        }

        /// <summary>
        /// Gets the text of the term.
        /// </summary>
        public string Text { get; }

        /// <summary>
        /// Gets the language in which the term appears.
        /// </summary>
        public LanguageName Language => new LanguageName(InternalLanguage);
        /// <summary>
        /// Language wraps this raw string in a new LanguageName on each access.
        /// </summary>
        internal string InternalLanguage { get; }

        /// <summary>
        /// Gets the frequency of the term in the index.
        /// </summary>
        public int Frequency { get; }

        /// <summary>
        /// No null checks here. Callers supply text, language and frequency as they are.
        /// </summary>
        internal TextTerm(string strText, string strLanguage, int nFrequency)
        {
            Text = strText;
            InternalLanguage = strLanguage;
            Frequency = nFrequency;
        }

        public static IEqualityComparer<TextTerm> TextLanguageEqualityComparer = new TextLanguageEqualityComparerImpl();

        /// <summary>
        /// Compares text and language ordinally. Frequency is left out of both Equals and the hash.
        /// </summary>
        private class TextLanguageEqualityComparerImpl : IEqualityComparer<TextTerm>
        {
            public bool Equals(TextTerm x, TextTerm y)
            {
                return x.Text == y.Text && x.InternalLanguage == y.InternalLanguage;
            }

            public int GetHashCode(TextTerm term)
            {
                return HashCodeUtility.CombineHashCodes(term.Text.GetHashCode(), term.InternalLanguage.GetHashCode());
            }
        }
    }
}
