using System;
using System.Text;

namespace Sytato.DigitalLibrary.Resources.LemmaList
{
    /// <summary>
    /// Represents an analysis group with a particular analysis, language, and corpus.
    /// </summary>
    public sealed class AnalysisGroup
    {
        /// <summary>
        /// Traits are compared and parsed against this prefix; changing it makes existing trait
        /// strings unparsable.
        /// </summary>
        private const string c_analysisGroupTraitPrefix = "analysis-group:";

        /// <summary>
        /// Constructs an <see cref="AnalysisGroup" /> from the specified analysis, language, and corpus.
        /// </summary>
        /// <param name="analysis">The analysis group's analysis.</param>
        /// <param name="language">The analysis group's language.</param>
        /// <param name="corpus">The analysis group's corpus.</param>
        public AnalysisGroup(string analysis, string language, string corpus)
            : this(analysis, language, corpus, null)
        {
        }

        /// <summary>
        /// Constructs an <see cref="AnalysisGroup" /> from the specified analysis, language, corpus, and variant.
        /// </summary>
        /// <param name="analysis">The analysis group's analysis.</param>
        /// <param name="language">The analysis group's language.</param>
        /// <param name="corpus">The analysis group's corpus.</param>
        /// <param name="variant">The analysis group's variant.</param>
        public AnalysisGroup(string analysis, string language, string corpus, string variant)
        {
            if (analysis == null)
                throw new ArgumentNullException("analysis");
            if (language == null)
                throw new ArgumentNullException("language");
            if (corpus == null)
                throw new ArgumentNullException("corpus");

            Analysis = analysis;
            Language = language;
            Corpus = corpus;
            // Variant may be null, meaning the trait has only three components.
            Variant = variant;
        }

        /// <summary>
        /// Constructs an <see cref="AnalysisGroup" /> from the specified trait, which is expected to start with analysis-group:.
        /// </summary>
        /// <param name="analysisGroupTrait">The analysis group trait.</param>
        public AnalysisGroup(string analysisGroupTrait)
        {
            if (analysisGroupTrait == null)
                throw new ArgumentNullException("analysisGroupTrait");

            // This check uses the culture-sensitive overload, unlike IsAnalysisGroupTrait, which
            // compares ordinally.
            if (!analysisGroupTrait.StartsWith(c_analysisGroupTraitPrefix))
                throw new ArgumentException("Expecting trait to start with analysis-group:", "analysisGroupTrait");

            // Components cannot contain '-', since it is the separator. For example
            // "analysis-group:a-b-c-d" yields Analysis "a", Language "b", Corpus "c" and Variant
            // "d".
            string[] components = analysisGroupTrait.Substring(c_analysisGroupTraitPrefix.Length).Split('-');
            // Three components leave Variant null; more than four, such as a component holding a
            // hyphen, are rejected.
            if (components.Length < 3 || components.Length > 4)
                throw new ArgumentException("Analysis group trait must contain analysis, language, corpus, and optional variant components.");

            Analysis = components[0];
            Language = components[1];
            Corpus = components[2];

            if (components.Length == 4)
            {
                Variant = components[3];
            }
        }

        /// <summary>
        /// Gets the analysis group's analysis.
        /// </summary>
        public string Analysis { get; private set; }

        /// <summary>
        /// Gets the analysis group's language.
        /// </summary>
        public string Language { get; private set; }

        /// <summary>
        /// Gets the analysis group's corpus.
        /// </summary>
        public string Corpus { get; private set; }

        /// <summary>
        /// Gets the analysis group's variant.
        /// </summary>
        public string Variant { get; private set; }

        /// <summary>
        /// Gets the trait code corresponding to the analysis group.
        /// </summary>
        /// <returns>The trait code corresponding to the analysis group.</returns>
        public string GetTrait()
        {
            StringBuilder traitBuilder = new StringBuilder(c_analysisGroupTraitPrefix);
            traitBuilder.Append(Analysis);
            traitBuilder.Append("-");
            traitBuilder.Append(Language);
            traitBuilder.Append("-");
            traitBuilder.Append(Corpus);

            // A null Variant adds no trailing separator, so "a", "b", "c" produces
            // "analysis-group:a-b-c", which the trait constructor reads back with a null Variant.
            // An empty Variant instead adds a trailing "-".
            if (Variant != null)
            {
                traitBuilder.Append("-");
                traitBuilder.Append(Variant);
            }

            return traitBuilder.ToString();
        }

        /// <summary>
        /// Returns true if the specified trait is for an analysis group; otherwise, false.
        /// </summary>
        /// <param name="trait">The trait to check.</param>
        public static bool IsAnalysisGroupTrait(string trait)
        {
            // Only the prefix is checked, so a trait that passes here can still fail to parse in
            // the trait constructor.
            return trait != null && trait.StartsWith(c_analysisGroupTraitPrefix, StringComparison.Ordinal);
        }
    }
}
