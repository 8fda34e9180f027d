/*
 * Answers lemma and root lookups against a database held in an encrypted volume: glosses in the
 * current language, lemma–root links, full lemma and root records, prefix searches, and mapping
 * between lemmas and word numbers. Every query method opens its own connector and connection, runs
 * parameterized SQL, and maps reader rows into read-only collections or single records. The
 * constructor loads the analysis string from metadata. Most reference-based methods compare the
 * reference's Analysis with it and return empty or null on a mismatch, without touching the
 * database. Two lazily loaded word graphs over folded lemma and root text find candidate words for
 * the prefix searches, and each candidate is then fetched row by row.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml.Linq;
using Sytato.DataTypes;
using Sytato.DataTypes.Specific;
using Sytato.DigitalLibrary.Resources.Core;
using Sytato.Globalization;
using Sytato.Utility;
using Sytato.Utility.Data;
using Sytato.Utility.Threading;

namespace Sytato.DigitalLibrary.Resources.LemmaList;

/// <summary>
/// Wraps the lemma-list database and is exposed through the LemmaListResource shim created in
/// CreateShim.
/// </summary>
internal sealed class LemmaListResourceCore : EncryptedVolumeResourceCore {
    /// <summary>
    /// Takes the internal Lemma.Id, not the reference key, so it can only run after that Id has
    /// been read from a Lemma row, as in GetLemmas and GetLemmaData.
    /// </summary>
    private const string c_getGlossesByLemmaIdAndLanguage = """

			select Text
			from Gloss
			where LemmaId = @LemmaId and Language = @Language
			""";

    /// <summary>
    /// Same as the lemma gloss query but keyed by the internal Root.Id, and used by both GetRoots
    /// overloads and GetRootData.
    /// </summary>
    private const string c_getGlossesByRootIdAndLanguage = """

			select Text
			from Gloss
			where RootId = @RootId and Language = @Language
			""";

    /// <summary>
    /// Returns the stored reference-key bytes of every root linked to one lemma Id; callers decode
    /// them with CommonDataTypes.Root.LoadReference.
    /// </summary>
    private const string c_getRootsByLemmaId = """

			select RootReferenceKey
			from LemmaRoot
			join Root on LemmaRoot.RootId = Root.Id
			where LemmaRoot.LemmaId = @LemmaId
			""";

    /// <summary>
    /// Mirror of the roots query: reference-key bytes of every lemma linked to one root Id, decoded
    /// with CommonDataTypes.Lemma.LoadReference.
    /// </summary>
    private const string c_getLemmasByRootId = """

			select LemmaReferenceKey
			from LemmaRoot
			join Lemma on LemmaRoot.LemmaId = Lemma.Id
			where LemmaRoot.RootId = @RootId
			""";

    /// <summary>
    /// Passing a loader rather than a built graph defers the full scan of the Lemma table until a
    /// prefix search first reads Value.
    /// </summary>
    private readonly LazyObject<DirectedAcyclicWordGraph> m_lazyFoldedLemmaDawg;
    private readonly LazyObject<DirectedAcyclicWordGraph> m_lazyFoldedRootDawg;
    /// <summary>
    /// Set once in the constructor from the metadata; it is an empty string when the metadata
    /// element is absent.
    /// </summary>
    private readonly string m_analysis;

    protected override Resource CreateShim() => new LemmaListResource(this);

    internal string Analysis => m_analysis;

    internal ReadOnlyCollection<string> GetLemmaGlosses(LemmaReference lemmaReference, IWorkState state) {
        // A reference from another analysis cannot match keys in this database, so an empty list
        // is returned without opening a connection.
        if (lemmaReference.Analysis != m_analysis) return ListUtility.CreateReadOnlyCollection<string>();

        // The disposable returned by OpenConnection is kept in scope so the connection stays open
        // until the reader has been read to the end.
        using (var connector = CreateConnector()) {
            using var _ = connector.OpenConnection();

            // The reference is matched by its serialized bytes from SaveToBytes against the stored
            // key column, and glosses are limited to the current culture's language.
            using var dataReader = connector.ExecuteReader(
                """

				select Gloss.Text
				from Lemma
				join Gloss on Gloss.LemmaId = Lemma.Id
				where LemmaReferenceKey = @LemmaReferenceKey and Gloss.Language = @Language
				""",
                "LemmaReferenceKey", lemmaReference.SaveToBytes(),
                "Language", Culture.Current.LanguageName.Language);

            return dataReader.ReadToEnd(state, x => x.GetString(0));
        }
    }

    internal ReadOnlyCollection<string> GetRootGlosses(RootReference rootReference, IWorkState state) {
        if (rootReference.Analysis != m_analysis) return ListUtility.CreateReadOnlyCollection<string>();

        using (var connector = CreateConnector()) {
            using var _ = connector.OpenConnection();

            using var dataReader = connector.ExecuteReader(
                """

				select Gloss.Text
				from Root
				join Gloss on Gloss.RootId = Root.Id
				where RootReferenceKey = @RootReferenceKey and Gloss.Language = @Language
				""",
                "RootReferenceKey", rootReference.SaveToBytes(),
                "Language", Culture.Current.LanguageName.Language);

            return dataReader.ReadToEnd(state, x => x.GetString(0));
        }
    }

    /// <summary>
    /// Returns only root references, not full Root records; no language filter is applied because
    /// the query reads no glosses.
    /// </summary>
    internal ReadOnlyCollection<RootReference> GetLemmaRoots(LemmaReference lemmaReference, IWorkState state) {
        if (lemmaReference.Analysis != m_analysis) return ListUtility.CreateReadOnlyCollection<RootReference>();

        using (var connector = CreateConnector()) {
            using var _ = connector.OpenConnection();

            using var dataReader = connector.ExecuteReader(
                """

				select RootReferenceKey
				from Lemma
				join LemmaRoot on LemmaRoot.LemmaId = Lemma.Id
				join Root on LemmaRoot.RootId = Root.Id
				where LemmaReferenceKey = @LemmaReferenceKey
				""",
                "LemmaReferenceKey", lemmaReference.SaveToBytes());

            // Each row's key blob is decoded back into a reference, so the result holds one entry
            // per LemmaRoot link.
            return dataReader.ReadToEnd(state,
                x => CommonDataTypes.Root.LoadReference(x.GetValue<byte[]>(0)));
        }
    }

    internal ReadOnlyCollection<LemmaReference> GetRootLemmas(RootReference rootReference, IWorkState state) {
        if (rootReference.Analysis != m_analysis) return ListUtility.CreateReadOnlyCollection<LemmaReference>();

        using (var connector = CreateConnector()) {
            using var _ = connector.OpenConnection();

            using var dataReader = connector.ExecuteReader(
                """

				select LemmaReferenceKey from Lemma
				inner join LemmaRoot on Lemma.Id = LemmaRoot.LemmaId
				inner join Root on LemmaRoot.RootId = Root.Id
				where RootReferenceKey = @RootReferenceKey
				""",
                "RootReferenceKey", rootReference.SaveToBytes());

            return dataReader.ReadToEnd(state,
                x => CommonDataTypes.Lemma.LoadReference(x.GetValue<byte[]>(0)));
        }
    }

    /// <summary>
    /// Materialized once because the prefixes are read twice: first to find candidate words, then
    /// to rank the results.
    /// </summary>
    internal ReadOnlyCollection<Lemma> GetLemmas(IEnumerable<string> prefixes, IWorkState state) {
        var prefixArray = prefixes.ToReadOnlyCollection();

        // Prefixes that fold to an empty string are dropped. The set removes duplicates, so if
        // both "ab" and "abc" match the word "abcd", that word is queried only once.
        var matchingWords = prefixArray
            .Select(x => StringFolder.Index.Fold(x))
            .Where(x => x.Length != 0)
            .SelectMany(x => m_lazyFoldedLemmaDawg.Value.GetWordsMatchingPrefix(x))
            .ToSet();

        var foundLemmas = new List<Lemma>();

        using (var connector = CreateConnector()) {
            using var _ = connector.OpenConnection();

            // Each folded word is looked up by exact FoldedText, and one word can match several
            // Lemma rows.
            foreach (var foldedText in matchingWords.UntilCanceled(state)) {
                using var lemmaTableReader = connector.ExecuteReader(
                    """

					select Id, LemmaReferenceKey, DisplayText
					from Lemma
					where FoldedText = @FoldedText
					""",
                    "FoldedText", foldedText);

                // Cancellation is checked before each row. A canceled search still returns the
                // lemmas gathered so far, ranked as usual.
                while (lemmaTableReader.Read() && ! state.Canceled) {
                    var lemmaId = lemmaTableReader.GetInt64(0);

                    var value = CommonDataTypes.Lemma.LoadReference(lemmaTableReader.GetValue<byte[]>(1));
                    var displayText = lemmaTableReader.GetString(2);

                    // The gloss and root queries run on the same connection while the outer reader
                    // is still open, which costs two extra queries per lemma row.
                    using var glossTableReader = connector.ExecuteReader(
                        c_getGlossesByLemmaIdAndLanguage,
                        "LemmaId", lemmaId,
                        "Language", Culture.Current.LanguageName.Language);

                    var glosses = glossTableReader.ReadToEnd(state, x => x.GetString(0));

                    using var rootTableReader = connector.ExecuteReader(
                        c_getRootsByLemmaId,
                        "LemmaId", lemmaId);

                    var roots = rootTableReader.ReadToEnd(state,
                        x => CommonDataTypes.Root.LoadReference(x.GetValue<byte[]>(0)));

                    // Each Lemma carries its display text, decoded reference, current-language
                    // glosses and linked root references.
                    foundLemmas.Add(new Lemma(displayText, value, glosses, roots));
                }
            }
        }

        // The results are ranked against the original, unfolded prefixes, not the folded words
        // used for lookup.
        return foundLemmas.OrderByBestPrefixMatch(prefixArray).ToReadOnlyCollection();
    }

    /// <summary>
    /// Works like GetLemmas but uses the Root table and the root word graph, and each Root carries
    /// its linked lemma references.
    /// </summary>
    internal ReadOnlyCollection<Root> GetRoots(IEnumerable<string> prefixes, IWorkState state) {
        var prefixArray = prefixes.ToReadOnlyCollection();

        var matchingWords = prefixArray
            .Select(x => StringFolder.Index.Fold(x))
            .Where(x => x.Length != 0)
            .SelectMany(x => m_lazyFoldedRootDawg.Value.GetWordsMatchingPrefix(x))
            .ToSet();

        var foundRoots = new List<Root>();

        using (var connector = CreateConnector()) {
            using var _ = connector.OpenConnection();

            foreach (var foldedText in matchingWords.UntilCanceled(state)) {
                using var rootTableReader = connector.ExecuteReader(
                    """

					select Id, RootReferenceKey, DisplayText
					from Root
					where FoldedText = @FoldedText
					""",
                    "FoldedText", foldedText);

                while (rootTableReader.Read() && ! state.Canceled) {
                    var rootId = rootTableReader.GetInt64(0);

                    var value = CommonDataTypes.Root.LoadReference(rootTableReader.GetValue<byte[]>(1));
                    var displayText = rootTableReader.GetString(2);

                    using var glossTableReader = connector.ExecuteReader(
                        c_getGlossesByRootIdAndLanguage,
                        "RootId", rootId,
                        "Language", Culture.Current.LanguageName.Language);

                    var glosses = glossTableReader.ReadToEnd(state, x => x.GetString(0));

                    using var lemmaTableReader = connector.ExecuteReader(
                        c_getLemmasByRootId,
                        "RootId", rootId);

                    var lemmas = lemmaTableReader.ReadToEnd(state,
                        x => CommonDataTypes.Lemma.LoadReference(x.GetValue<byte[]>(0)));

                    foundRoots.Add(new Root(displayText, value, glosses, lemmas));
                }
            }
        }

        return foundRoots.OrderByBestPrefixMatch(prefixArray).ToReadOnlyCollection();
    }

    /// <summary>
    /// Builds full Root records for every root linked to one lemma. It returns empty when the
    /// analysis differs or the lemma has no links.
    /// </summary>
    internal ReadOnlyCollection<Root> GetRoots(LemmaReference lemmaReference, IWorkState state) {
        if (lemmaReference.Analysis != m_analysis) return ListUtility.CreateReadOnlyCollection<Root>();

        var roots = new List<Root>();

        using (var connector = CreateConnector()) {
            using var _ = connector.OpenConnection();

            // A single join walks from the lemma key through LemmaRoot to the Root rows, so the
            // internal lemma Id is never read.
            using var rootTableReader = connector.ExecuteReader(
                """

				select Root.Id, RootReferenceKey, Root.DisplayText
				from Lemma
				join LemmaRoot on LemmaRoot.LemmaId = Lemma.Id
				join Root on LemmaRoot.RootId = Root.Id
				where LemmaReferenceKey = @LemmaReferenceKey
				""",
                "LemmaReferenceKey", lemmaReference.SaveToBytes());

            while (rootTableReader.Read() && !state.Canceled) {
                var rootId = rootTableReader.GetInt64(0);

                var value = CommonDataTypes.Root.LoadReference(rootTableReader.GetValue<byte[]>(1));
                var displayText = rootTableReader.GetString(2);

                // As in GetRoots by prefix, each root row triggers a gloss query and a
                // linked-lemma query on the same open connection.
                using var glossTableReader = connector.ExecuteReader(
                    c_getGlossesByRootIdAndLanguage,
                    "RootId", rootId,
                    "Language", Culture.Current.LanguageName.Language);

                var glosses = glossTableReader.ReadToEnd(state, x => x.GetString(0));

                using var lemmaTableReader = connector.ExecuteReader(
                    c_getLemmasByRootId,
                    "RootId", rootId);

                var lemmas = lemmaTableReader.ReadToEnd(state,
                    x => CommonDataTypes.Lemma.LoadReference(x.GetValue<byte[]>(0)));

                roots.Add(new Root(displayText, value, glosses, lemmas));
            }
        }

        // No prefixes are involved here, so the roots are sorted by RootText and then by Reference
        // to give a stable order.
        return roots.OrderBy(x => x.RootText).ThenBy(x => x.Reference).ToList().AsReadOnly();
    }

    /// <summary>
    /// Returns null when the analysis differs or no Lemma row has this key; otherwise it returns
    /// one record with glosses and root references.
    /// </summary>
    internal Lemma? GetLemmaData(LemmaReference lemmaReference, IWorkState state) {
        if (lemmaReference.Analysis != m_analysis) return null;

        string displayText;
        ReadOnlyCollection<string> glosses;
        ReadOnlyCollection<RootReference> roots;

        using (var connector = CreateConnector()) {
            using var _ = connector.OpenConnection();

            long lemmaId;

            // This reader sits in its own block so it is disposed before the follow-up queries
            // run, and only the Id and display text survive it.
            using (var tableReader1 = connector.ExecuteReader(
                "select Id, DisplayText from Lemma where LemmaReferenceKey = @LemmaReferenceKey",
                "LemmaReferenceKey", lemmaReference.SaveToBytes())) {

                // Returning here also disposes the reader, the connection scope and the connector
                // through their using statements.
                if (!tableReader1.Read()) return null;

                lemmaId = tableReader1.GetInt64(0);
                displayText = tableReader1.GetString(1);
            }

            using (var glossTableReader = connector.ExecuteReader(
                c_getGlossesByLemmaIdAndLanguage,
                "LemmaId", lemmaId,
                "Language", Culture.Current.LanguageName.Language)) {

                glosses = glossTableReader.ReadToEnd(state, x => x.GetString(0));
            }

            using (var rootTableReader = connector.ExecuteReader(
                c_getRootsByLemmaId,
                "LemmaId", lemmaId)) {

                roots = rootTableReader.ReadToEnd(state,
                    x => CommonDataTypes.Root.LoadReference(x.GetValue<byte[]>(0)));
            }
        }

        // The caller's reference is reused as the record's key instead of being decoded again from
        // the stored bytes.
        return new Lemma(displayText, lemmaReference, glosses, roots);
    }

    /// <summary>
    /// Mirror of GetLemmaData over the Root table. It returns null on an analysis mismatch or an
    /// unknown key, and otherwise returns the root's glosses and linked lemma references.
    /// </summary>
    internal Root? GetRootData(RootReference rootReference, IWorkState state) {
        if (rootReference.Analysis != m_analysis) return null;

        string displayText;
        ReadOnlyCollection<string> glosses;
        ReadOnlyCollection<LemmaReference> lemmas;

        using (var connector = CreateConnector()) {
            using var _ = connector.OpenConnection();

            long rootId;

            using (var tableReader1 = connector.ExecuteReader(
                "select Id, DisplayText from Root where RootReferenceKey = @RootReferenceKey",
                "RootReferenceKey", rootReference.SaveToBytes())) {

                if (!tableReader1.Read()) return null;

                rootId = tableReader1.GetInt64(0);
                displayText = tableReader1.GetString(1);
            }

            using (var glossTableReader = connector.ExecuteReader(
                c_getGlossesByRootIdAndLanguage,
                "RootId", rootId,
                "Language", Culture.Current.LanguageName.Language)) {

                glosses = glossTableReader.ReadToEnd(state, x => x.GetString(0));
            }

            using (var lemmaTableReader = connector.ExecuteReader(
                c_getLemmasByRootId,
                "RootId", rootId)) {

                lemmas = lemmaTableReader.ReadToEnd(state,
                    x => CommonDataTypes.Lemma.LoadReference(x.GetValue<byte[]>(0)));
            }
        }

        return new Root(displayText, rootReference, glosses, lemmas);
    }

    /// <summary>
    /// Unlike the other reference lookups, this one does not compare the analysis. The key bytes
    /// are looked up directly, and "limit 1" takes the first row if several share the key.
    /// </summary>
    internal WordNumberReference? GetWordNumberForLemma(LemmaReference reference) {
        using (var connector = CreateConnector()) {
            using var _ = connector.OpenConnection();

            using var reader = connector.ExecuteReader(
                """

				select WordNumberReferenceKey from Lemma
				where LemmaReferenceKey = @LemmaReferenceKey
				limit 1
				""",
                "LemmaReferenceKey", reference.SaveToBytes());

            if (!reader.Read()) return null;

            // The column is read as nullable: a lemma row with no stored word number gives null,
            // and so does a missing row.
            var bytes = reader.GetValue<byte[]?>(0);
            // LoadReference is cast to WordNumberReference because the method returns that
            // specific reference type.
            return bytes == null ? null : (WordNumberReference)CommonDataTypes.WordNumber.LoadReference(bytes);
        }
    }

    /// <summary>
    /// Takes any DataTypeReference and matches its serialized bytes against WordNumberReferenceKey.
    /// The key is read as non-nullable, so null comes only from a missing row.
    /// </summary>
    internal LemmaReference? GetLemmaForWordNumber(DataTypeReference reference) {
        using (var connector = CreateConnector()) {
            using var _ = connector.OpenConnection();

            using var reader = connector.ExecuteReader(
                """

				select LemmaReferenceKey from Lemma
				where WordNumberReferenceKey = @WordNumberReferenceKey
				limit 1
				""",
                "WordNumberReferenceKey", reference.SaveToBytes());

            if (!reader.Read()) return null;

            var bytes = reader.GetValue<byte[]>(0);
            return CommonDataTypes.Lemma.LoadReference(bytes);
        }
    }

    /// <summary>
    /// The database name is set first and the analysis is loaded eagerly. The two word graphs are
    /// only wrapped in lazy loaders, so construction does not scan the Lemma or Root tables.
    /// </summary>
    internal LemmaListResourceCore(EncryptedVolume volume) : base(volume) {
        SetDatabaseName("lemmalist.db");
        m_analysis = LoadResourceInfo();
        m_lazyFoldedLemmaDawg = new LazyObject<DirectedAcyclicWordGraph>(LoadFoldedLemmaDawg);
        m_lazyFoldedRootDawg = new LazyObject<DirectedAcyclicWordGraph>(LoadFoldedRootDawg);
    }

    /// <summary>
    /// Reads every FoldedText in Lemma into one word graph. This overload of ReadToEnd takes no
    /// work state, so the scan cannot be canceled.
    /// </summary>
    private DirectedAcyclicWordGraph LoadFoldedLemmaDawg() {
        using (var connector = CreateConnector())
        {
            using var _ = connector.OpenConnection();

            using var reader = connector.ExecuteReader("select FoldedText from Lemma");

            return DirectedAcyclicWordGraph.Create(reader.ReadToEnd(x => x.GetString(0)));
        }
    }

    /// <summary>
    /// Same as the lemma graph loader but over every FoldedText in Root, and used only by the
    /// prefix overload of GetRoots.
    /// </summary>
    private DirectedAcyclicWordGraph LoadFoldedRootDawg() {
        using (var connector = CreateConnector()) {
            using var _ = connector.OpenConnection();

            using var reader = connector.ExecuteReader("select FoldedText from Root");

            return DirectedAcyclicWordGraph.Create(reader.ReadToEnd(x => x.GetString(0)));
        }
    }

    /// <summary>
    /// Returns an empty string when the XML has no lemmalist-metadata root element. If the element
    /// lacks an analysis attribute, the explicit string conversion of the missing XAttribute yields
    /// null instead.
    /// </summary>
    private string LoadResourceInfo() {
        XElement? element;

        using (var reader = GetDriverSpecificXml())
            element = XDocument.Load(reader).Element("lemmalist-metadata");

        return element == null ? "" : (string) element.Attribute("analysis");
    }
}
