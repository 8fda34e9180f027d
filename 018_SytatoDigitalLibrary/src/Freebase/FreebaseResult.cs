/*
 * Holds one Freebase topic as built by FreebaseClient: its reference, name and relevance score,
 * plus an optional notable name, description, image reference, and Wikipedia article title and
 * language. Every value is set once in the constructor and exposed only through getters, so an
 * instance never changes after it is built.
 */
using System;
using JetBrains.Annotations;
using Sytato.DataTypes;

namespace Sytato.DigitalLibrary.Freebase
{
        public class FreebaseResult {
                readonly StringReference m_reference;
                readonly string m_name;
                readonly double m_relevanceScore;
                readonly string m_notable;
                readonly string m_description;
                readonly StringReference m_imageReference;
                readonly string m_wikipediaArticleTitle;
                readonly string m_wikipediaArticleLanguage;

                /// <summary>
                /// Only reference and name are checked for null; every other argument may be null.
                /// relevanceScore is stored as given, and FreebaseClient passes 0 when the score is
                /// missing.
                /// </summary>
                public FreebaseResult([NotNull] StringReference reference, [NotNull] string name, double relevanceScore, [CanBeNull] string notable, [CanBeNull] string description, [CanBeNull] StringReference imageReference, [CanBeNull] string wikipediaArticleTitle, [CanBeNull] string wikipediaArticleLanguage) {
                        if (reference == null) throw new ArgumentNullException("reference");
                        if (name == null) throw new ArgumentNullException("name");
                        m_reference = reference;
                        m_name = name;
                        m_relevanceScore = relevanceScore;
                        m_notable = notable;
                        m_description = description;
                        m_imageReference = imageReference;
                        m_wikipediaArticleTitle = wikipediaArticleTitle;
                        m_wikipediaArticleLanguage = wikipediaArticleLanguage;
                }

                public StringReference Reference {
                        get { return m_reference; }
                }

                public string Name {
                        get { return m_name; }
                }

                public string Description {
                        get { return m_description; }
                }

                public string Notable {
                        get { return m_notable; }
                }

                public StringReference ImageReference {
                        get { return m_imageReference; }
                }

                public string WikipediaArticleTitle {
                        get { return m_wikipediaArticleTitle; }
                }

                /// <summary>
                /// Can be non-null even when WikipediaArticleTitle is null, because FreebaseClient
                /// records the last language whose key it tried.
                /// </summary>
                public string WikipediaArticleLanguage {
                        get { return m_wikipediaArticleLanguage; }
                }

                /// <summary>
                /// FreebaseClient's filtering uses this as its second sort key, highest first.
                /// </summary>
                public double RelevanceScore {
                        get { return m_relevanceScore; }
                }
        }
}
