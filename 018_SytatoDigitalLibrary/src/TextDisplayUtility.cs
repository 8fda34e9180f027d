using System;
using System.Collections.Generic;
using System.Text;
using Sytato.Globalization;
using Sytato.RichText;
using Sytato.Utility;

namespace Sytato.DigitalLibrary
{
	/// <summary>
	/// Converts text to a form that's readily displayable.
	/// </summary>
	public static class TextDisplayUtility
	{
		/// <summary>
		/// Prepares text for display. Performs normalization and strips
		/// out prohibited characters.
		/// </summary>
		/// <param name="input">The text to prepare for display.</param>
		/// <returns>Display-ready text.</returns>
		public static string PrepareForDisplay(string input)
		{
			// normalize the string for presentation
			string prepared = input;
			// Skips the Normalize allocation when the text is already in composed form.
			if (!prepared.IsNormalized(NormalizationForm.FormC))
				prepared = input.Normalize(NormalizationForm.FormC);

			// strip out problematic or control chars
			return PrepareForDisplayStripBadChars(prepared);
		}

		/// <summary>
		/// Prepares text for display and inserts Unicode bidirectionality markers
		/// at the start of the text and wherever the direction changes.
		/// </summary>
		/// <param name="input">The text to prepare for display.</param>
		/// <returns>Display-ready text.</returns>
		public static string PrepareForDisplayInsertDirectionalMarkers(string input)
		{
			StringBuilder sb = new StringBuilder();
			bool previousRtl = false;
			for (int i = 0; i < input.Length; )
			{
				var script = TextScriptUtility.GetTextScript(input, i);
				// Neutral characters following right-to-left text inherit its direction, so they
				// don't trigger a switch back to left-to-right.
				bool rtl = TextScriptUtility.IsRightToLeft(script) || (previousRtl && script == TextScript.Other);

				// The first character always gets a marker; later markers are only added at a
				// direction change, and whitespace delays the change to the next non-space
				// character.
				if (i == 0 || (previousRtl != rtl && !Char.IsWhiteSpace(input, i)))
				{
					// Updated only on emission, so a change deferred by whitespace is still
					// detected at the next character.
					previousRtl = rtl;
					// Add directionality marker and save bidirectionality in local previousRtl variable
					sb.Append(previousRtl ? '\u200F' : '\u200E');
				}

				// Copies whole characters, e.g. both halves of a surrogate pair, so a marker never
				// splits one.
				int charLength = UnicodeUtility.GetCharacterLength(input, i);
				for (int j = 0 ; j < charLength ; j++)
					sb.Append(input[i + j]);

				i += charLength;
			}
			return sb.ToString();
		}

		public static string PrepareForDisplayStripBadChars(string strPrepared)
		{
			// It will normally be the case that the input string
			// is clean. In that case we can avoid generating a new
			// string.
			bool bProblemChars = false;

			// First pass only detects; the common clean case returns the original instance without
			// allocating.
			foreach (var ch in strPrepared)
			{
				switch (ch)
				{
				case '\t':
					bProblemChars = true;
					break;
				case '\u200B':
					bProblemChars = true;
					break;
				case '\u2060':
					bProblemChars = true;
					break;
				case '\uFEFF':
					bProblemChars = true;
					break;
				}
				if (bProblemChars)
					break;
			}

			if (bProblemChars)
			{
				StringBuilder sbPrepared = new StringBuilder(strPrepared.Length);

				foreach (var ch in strPrepared)
				{
					switch (ch)
					{
					case '\t': // this is allowed during editing, but should not be shown during display
						continue;
					case '\u200B': // zero width space
						continue;
					case '\u2060': // word joiner
						continue;
					case '\uFEFF': // zero width non-breaking space (also a byte order marker)
						continue;
					}

					sbPrepared.Append(ch);
				}

				strPrepared = sbPrepared.ToString();
			}

			return strPrepared;
		}

		/// <summary>
		/// Prepares a sequence of <see cref="RichTextElement"/>s for display. This invokes <see cref="PrepareForDisplay(string)"/>
		/// for text in the elements.
		/// </summary>
		/// <param name="seq">The sequence of <see cref="RichTextElement"/>s.</param>
		/// <returns>Display-ready <see cref="RichTextElement"/>s.</returns>
		public static IEnumerable<RichTextElement> PrepareForDisplay(IEnumerable<RichTextElement> seq)
		{
			foreach (RichTextElement elt in seq)
			{
				RichTextRun oldRun = elt as RichTextRun;
				if (oldRun != null)
				{
					string oldRunText = oldRun.Text ?? String.Empty;
					string newRunText = PrepareForDisplay(oldRunText);
					// Reference equality relies on the clean path returning the same instance;
					// only changed runs are cloned, so input elements are never mutated.
					if (!Object.ReferenceEquals(oldRunText, newRunText))
					{
						oldRun = oldRun.Clone();
						oldRun.Text = newRunText;
					}
					yield return oldRun;
				}
				else
				{
					yield return elt;
				}
			}
		}
	}
}
