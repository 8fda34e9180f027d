/*
 * A rich-text message tied to an inclusive score band within 0 to 100. The constructor rejects a
 * null or empty text and any band that is out of range or reversed. ScoreIsInRange then lets a
 * caller choose the message that matches a result.
 */
using System;
using System.Collections.ObjectModel;
using Sytato.RichText;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Documents.SelfTest
{
    /// <summary>
    /// Represents a message with a min and max score range
    /// </summary>
    [ObjectiveCVisible]
    public sealed class SelfTestMessage
    {
        readonly ReadOnlyCollection<RichTextElement> m_listMessageText;
        readonly int m_nMinScore;
        readonly int m_nMaxScore;

        /// <summary>
        /// Constructor
        /// </summary>
        public SelfTestMessage(ReadOnlyCollection<RichTextElement> listMessageText, int nMinScore, int nMaxScore)
        {
            if (listMessageText == null)
                throw new ArgumentNullException("listMessageText");

            if (listMessageText.Count == 0)
                throw new ArgumentException("The message text cannot be empty.", "listMessageText");

            // Both bounds are checked against 0 to 100 on their own before they are compared with
            // each other. This means a reversed pair such as 80 and 40 gets past these two checks
            // and is caught only by the next one.
            if (nMinScore < 0 || nMinScore > 100)
                throw new ArgumentOutOfRangeException("nMinScore", nMinScore, "The minimum score must be between 0-100.");

            if (nMaxScore < 0 || nMaxScore > 100)
                throw new ArgumentOutOfRangeException("nMaxScore", nMaxScore, "The maximum score must be between 0-100.");

            // Equal bounds are allowed, giving a message that covers a single score.
            if (nMaxScore < nMinScore)
                throw new ArgumentOutOfRangeException("nMaxScore", nMaxScore, StringUtility.FormatInvariant("The maximum score must be greater than or equal to the minimum score ({0} was specified)", nMinScore));

            // Keeps the caller's collection object itself, not a copy.
            m_listMessageText = listMessageText;
            m_nMinScore = nMinScore;
            m_nMaxScore = nMaxScore;
        }

        /// <summary>
        /// The messages text
        /// </summary>
        public ReadOnlyCollection<RichTextElement> MessageText => m_listMessageText;

        /// <summary>
        /// Returns whether the score specified is between the messages defined minimum and maximum
        /// </summary>
        public bool ScoreIsInRange(int nScore)
        {
            // Both ends are inclusive. For a 70 to 100 message, 70 and 100 return true while 69
            // returns false. A score outside 0 to 100 never matches, because the bounds cannot go
            // past that range.
            return nScore >= m_nMinScore && nScore <= m_nMaxScore;
        }
    }
}
