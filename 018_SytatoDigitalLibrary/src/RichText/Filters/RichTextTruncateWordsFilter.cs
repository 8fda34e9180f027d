namespace Sytato.DigitalLibrary.RichText.Filters {
  using System;
  using System.Collections.Generic;
  using System.Collections.ObjectModel;
  using System.Linq;
  using Sytato.Globalization;
  using Sytato.RichText;
  using Sytato.RichText.Filters;
  using Sytato.Utility;

  /// <summary>
  ///   truncates text from rich text after X characters and optionally adds an ellipses.
  /// </summary>

  public class RichTextTruncateWordsFilter : RichTextFilter {
    /// <summary>
    ///   Gets or sets the maximum number of characters in the filtered result.
    /// </summary>
    public int MaximumCharacterCount { get; set; }

    /// <summary>
    ///   Gets or sets whether to append an ellipsis character at the truncation point.
    /// </summary>
    public bool AppendEllipsis { get; set; }

    /// <summary>
    ///   Gets or sets whether the cut should happen at the start instead of the end (i.e. show final X characters).
    /// </summary>
    public bool CutAtStart { get; set; }

    /// <summary>
    ///   Gets or sets whether the are rich text elements to append when truncated.
    /// </summary>
    public ReadOnlyCollection<RichTextElement> AppendedInlineTextWhenTruncated { get; set; }

    /// <summary>
    ///   Occurs when the rich text filtered is truncated.
    /// </summary>
    public event EventHandler Truncated;

    /// <summary>
    ///   Filters the specified rich text sequence.
    /// </summary>
    /// <param name="seqRichText">the rich text to filter</param>
    /// <returns>the filtered rich text</returns>

    protected override IEnumerable<RichTextElement> ExecuteCore(IEnumerable<RichTextElement> seqRichText) {
      // Neither path raises Truncated more than once, since at most one run is ever cut.
      return CutAtStart ? TruncateAtStart(seqRichText) : TruncateAtEnd(seqRichText);
    }

    /// <summary>
    /// Walks runs from the last one backwards, keeping the final MaximumCharacterCount characters.
    /// Runs before the cut point are dropped, but non-run elements before it are kept so markup
    /// still encloses the text.
    /// </summary>
    private IEnumerable<RichTextElement> TruncateAtStart(IEnumerable<RichTextElement> seqRichText) {
      var result = seqRichText.ToList();
      var nLength = 0;

      var cut = result.Count - 1;
      for (; cut >= 0; cut--) {
        RichTextRun run = result[cut] as RichTextRun;

        if (run != null) {
          int nNextLength = nLength + run.Text.Length;

          // When the total is reached exactly, the run at cut is kept whole and the loop stops
          // without raising Truncated.
          if (nNextLength >= MaximumCharacterCount) {
            if (nNextLength > MaximumCharacterCount) {
              // Only the overflowing run is replaced. For example, with a maximum of 100 and 90
              // characters already counted, a 30-character run is cut to about its last 10
              // characters, ending at a whitespace boundary.
              result[cut] = new RichTextRun {
                Text = TextUtility.Truncate(run.Text, MaximumCharacterCount - nLength, run.Language ?? Culture.Current.LanguageName, TruncateOptions.TruncateAtFirstOrLastWhitespaceCharacters | TruncateOptions.StartAtEnd),
                Language = run.Language
              };
              EventHandlerUtility.Raise(Truncated, this);
            }
            break;
          }
          nLength = nNextLength;
        }
      }

      // If no run reaches the limit, cut ends at -1, so Take yields nothing and Skip returns the
      // whole list.
      return result.Take(cut).Where(e => !(e is RichTextRun)).Concat(result.Skip(cut));
    }

    /// <summary>
    /// Streams elements forward and counts characters in runs only. When the limit is reached,
    /// later runs are dropped and the open start and end elements are kept balanced.
    /// </summary>
    private IEnumerable<RichTextElement> TruncateAtEnd(IEnumerable<RichTextElement> seqRichText) {
      int nStartElements = 0;
      int nSkippedStartElements = 0;
      int nLength = 0;

      foreach (RichTextElement element in seqRichText) {
        if (element as RichTextRun == null) {
          // Once the limit is reached, only end elements that close an element already opened are
          // yielded, so no start element opens after the cut.
          if (nLength >= MaximumCharacterCount) {
            if (element.IsStart) {
              nSkippedStartElements++;
            }
            else if (element.IsEnd) {
              if (nSkippedStartElements > 0) {
                nSkippedStartElements--;
              }
              else if (nStartElements > 0) {
                nStartElements--;
                yield return element;
              }
            }
            continue;
          }

          if (element.IsStart) {
            nStartElements++;
          }
          else if (element.IsEnd) {
            nStartElements--;
          }

          yield return element;
        }
        else {
          RichTextRun run = (RichTextRun)element;

          if (nLength < MaximumCharacterCount) {
            int nNextLength = nLength + run.Text.Length;
            // Truncated is raised only when the run goes past the maximum; exactly reaching it
            // leaves the run whole and adds no ellipsis.
            bool bTruncated = (nNextLength > MaximumCharacterCount);

            if (bTruncated) {
              run = new RichTextRun {
                Text = TextUtility.Truncate(run.Text, MaximumCharacterCount - nLength, run.Language ?? Culture.Current.LanguageName, TruncateOptions.TruncateAtFirstOrLastWhitespaceCharacters | TruncateOptions.StopAtEnd) + (AppendEllipsis ? "…" : ""),
                Language = run.Language
              };
              EventHandlerUtility.Raise(Truncated, this);
            }

            yield return run;

            if (bTruncated) {
              // A null collection of appended elements is treated as empty.
              foreach (var inline in AppendedInlineTextWhenTruncated.EmptyIfNull()) {
                yield return inline;
              }
            }

            // After a cut, nLength exceeds the maximum, so every later run fails the check above
            // and is skipped.
            nLength = nNextLength;
          }
        }
      }
    }
  }
}
