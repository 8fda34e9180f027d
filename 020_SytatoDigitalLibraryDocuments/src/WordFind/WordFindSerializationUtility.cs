/*
 * Converts word-find puzzle data between the in-memory WordFindData model and two stored forms: a
 * sync item built from contract types, and an XML element tree. Saving flattens the character
 * grid, and for the sync item it also merges available and removed words into one keyed collection
 * flagged by IsRemoved. Loading splits the words back into two collections and rebuilds
 * WordFindData through its constructor, then calls SetRandomCharacters and
 * SetAvailableSizesAndSize on the result. Display and size enums cross between the two type
 * families by name, through ToString and EnumUtility.Parse, so their member names have to match.
 */
using System;
using Sytato.DataTypes;
using Sytato.Globalization;
using Sytato.Utility;
using Lorvinix.Documents.Contracts.WordFinds;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml;
using Sytato.Utility.IfNotNull;
using Sytato.Utility.Invariant;
using LorvinixWordFinds = Lorvinix.Documents.Contracts.WordFinds;

namespace Sytato.DigitalLibrary.Documents.WordFind
{
    public static class WordFindSerializationUtility
    {
        /// <summary>
        /// Starts from the available words and then writes each removed word under its own key, so
        /// a key present in both collections ends up flagged as removed.
        /// </summary>
        public static void SaveToSyncItem(out WordFindSyncItem wordFindSyncItem, WordFindData data)
        {
            var syncWords = data.AvailableWords.ToDictionary(item => item.Key, item => SaveToSyncWord(item.Value, false));

            foreach (var pair in data.RemovedWords)
            {
                syncWords[pair.Key] = SaveToSyncWord(pair.Value, true);
            }

            List<string> rows = new List<string>();
            // Concatenates every row in order, so a grid of rows "ABC" and "DEF" becomes "ABCDEF"
            // before being cut back into equal rows below.
            string characters = new string((from x in data.GridCharacters.EmptyIfNull() from y in x select y).ToArray());
            int rowCount = data.GridCharacters.IfNotNull(x => x.Count, 0);

            if (rowCount > 0)
            {
                // Row width is the total length divided by the row count, which treats all rows as
                // equal length; with 10 characters over 3 rows the width is 3, so only the first 9
                // characters reach the output.
                int rowLength = rowCount == 0 ? 0 : characters.Length / rowCount;

                for (int row = 0; row < rowCount; row++)
                {
                    rows.Add(characters.Substring(row * rowLength, rowLength));
                }
            }

            // A null culture is stored as an empty string and a null passage as an empty string,
            // so the sync item carries no nulls for these two fields.
            wordFindSyncItem = new WordFindSyncItem
            {
                Title = data.Title,
                Culture = data.Culture.IfNotNull(x => x.LanguageName.ToString(), string.Empty),
                Display = EnumUtility.Parse<LorvinixWordFinds.WordFindDisplay>(data.Display.ToString()),
                Size = EnumUtility.Parse<LorvinixWordFinds.WordFindSize>(data.Size.ToString()),
                AllowUp = data.AllowUp,
                AllowLeft = data.AllowLeft,
                AllowDiagonals = data.AllowDiagonals,
                AllowBackwards = data.AllowBackwards,
                Words = new ReadOnlyDictionary<string, LorvinixWordFinds.Word>(syncWords),
                Grid = new ReadOnlyCollection<string>(rows),
                Passage = data.Passage.IfNotNull(x => x, string.Empty),
                References = new ReadOnlyCollection<string>(data.References.EmptyIfNull().Select(x => x.SaveToString()).ToList())
            };
        }

        /// <summary>
        /// Rebuilds WordFindData from a sync item, sending each word to the removed or available
        /// collection according to its IsRemoved flag.
        /// </summary>
        public static WordFindData LoadFromSyncItem(WordFindSyncItem wordFindSyncItem)
        {
            // Available words are kept sorted by ordinal string comparison, the same ordering
            // DeserializeWordFindData uses.
            var availableWords = new SortedList<string, Word>(System.StringComparer.Ordinal);
            var removedWords = new Dictionary<string, Word>();

            // Each stored row string becomes its own list of characters, one list per grid row.
            var grid = wordFindSyncItem.Grid.Select(row => new List<char>(row)).ToList();

            foreach (var pair in wordFindSyncItem.Words)
            {
                Word word = LoadFromSyncWord(pair);

                // Both collections are keyed by the word's Root and filled with Add, so two words
                // with the same Root make this throw, whereas the XML loader skips such
                // duplicates.
                if (pair.Value.IsRemoved)
                    removedWords.Add(word.Root, word);
                else
                    availableWords.Add(word.Root, word);
            }

            // Each stored reference string is turned back into a reference through the shared
            // DataTypeManager instance.
            var refs = wordFindSyncItem.References.Select(item => DataTypeManager.Instance.LoadReference(item)).ToList();
            
            // Unlike DeserializeWordFindData, this path also calls SetPassage with the stored
            // passage after the two setup calls.
            return new WordFindData(
                wordFindSyncItem.Title,
                new ReadOnlyCollection<DataTypeReference>(refs),
                Culture.Create(new LanguageName(wordFindSyncItem.Culture)),
                availableWords,
                removedWords,
                wordFindSyncItem.Passage,
                grid,
                null,
                null,
                EnumUtility.Parse<WordFindSize>(wordFindSyncItem.Size.ToString()),
                EnumUtility.Parse<WordListDisplay>(wordFindSyncItem.Display.ToString()),
                wordFindSyncItem.AllowUp,
                wordFindSyncItem.AllowLeft,
                wordFindSyncItem.AllowDiagonals,
                wordFindSyncItem.AllowBackwards
            ).SetRandomCharacters()
             .SetAvailableSizesAndSize()
             .SetPassage(wordFindSyncItem.Passage);
        }

        /// <summary>
        /// The dictionary key is passed in the position that DeserializeWord fills from the "root"
        /// attribute, and the contract angle enum is cast to int before being passed on.
        /// </summary>
        public static Word LoadFromSyncWord(KeyValuePair<string, LorvinixWordFinds.Word> wordItem)
        {
            return Word.Create(
                Culture.Create(new LanguageName(wordItem.Value.Culture)),
                wordItem.Value.Content,
                wordItem.Key,
                wordItem.Value.Weight,
                wordItem.Value.Direction,
                (int)wordItem.Value.Angle,
                wordItem.Value.RowStart,
                wordItem.Value.RowEnd,
                wordItem.Value.ColumnStart,
                wordItem.Value.ColumnEnd,
                wordItem.Value.IsFound,
                wordItem.Value.IsPlaced
            );
        }
        /// <summary>
        /// The angle goes through int into the contract enum, so the numeric values of the two
        /// angle types must line up; the removed flag comes from the caller because the word itself
        /// does not hold it.
        /// </summary>
        static LorvinixWordFinds.Word SaveToSyncWord(Word sourceWord, bool isRemoved)
        {
            var wordSyncItem = new LorvinixWordFinds.Word
            {
                Culture = sourceWord.Culture.LanguageName.ToString(),
                Angle = (LorvinixWordFinds.WordAngle)(int)sourceWord.Angle,
                Direction = sourceWord.Direction,
                Content = sourceWord.Content,
                Weight = sourceWord.Weight,
                RowStart = sourceWord.RowStart,
                RowEnd = sourceWord.RowEnd,
                ColumnStart = sourceWord.ColumnStart,
                ColumnEnd = sourceWord.ColumnEnd,
                IsFound = sourceWord.IsFound,
                IsPlaced = sourceWord.IsPlaced,
                IsRemoved = isRemoved
            };
            return wordSyncItem;
        }
        /// <summary>
        /// Writes one word-find-data element holding settings, word-grid, available-words,
        /// removed-words and passage children in that order; booleans and enums are written with
        /// ToString and read back by name.
        /// </summary>
        public static void SerializeWordFindData(XmlWriter writer, WordFindData data)
        {
            using (writer.WriteScopedElement("word-find-data"))
            {
                writer.WriteElement("settings", "culture", data.Culture.IfNotNull(x => x.LanguageName.ToString(), ""), "display", data.Display.ToString(), "size", data.Size.ToString(), 
                    "allow-up", data.AllowUp.ToString(), "allow-left", data.AllowLeft.ToString(), "allow-diagonals", data.AllowDiagonals.ToString(), "allow-backwards", data.AllowBackwards.ToString());
                
                // The grid is stored as a row count plus every character in one string; with
                // rows="2" and value="ABCDEF" the reader rebuilds "ABC" and "DEF".
                writer.WriteElement("word-grid", "rows", data.GridCharacters.IfNotNull(x => x.Count, 0).ToInvariantString(),
                    "value", new string((from x in data.GridCharacters.EmptyIfNull() from y in x select y).ToArray()));
                
                using (writer.WriteScopedElement("available-words"))
                    data.AvailableWords.Values.ForEach(x => SerializeWord(writer, x));
                
                using (writer.WriteScopedElement("removed-words"))
                    data.RemovedWords.Values.ForEach(x => SerializeWord(writer, x));

                writer.WriteElement("passage", "value", data.Passage);
            }
        }

        /// <summary>
        /// Title and references come from the caller rather than the XML; every other field starts
        /// at a default and is replaced only by the child elements that are present.
        /// </summary>
        public static WordFindData DeserializeWordFindData(XmlReader reader, string strTitle, IEnumerable<DataTypeReference> references)
        {
            reader.MoveToContent();

            // load each of the fields.
            Culture culture = null;
            WordListDisplay display = WordListDisplay.WordList;
            WordFindSize size = WordFindSize.Small;
            bool bAllowUp = true, bAllowLeft = true, bAllowDiagonals = true, bAllowBackwards = true;
            List<List<char>> listGridCharacters = new List<List<char>>();
            SortedList<string, Word> listAvailableWords = new SortedList<string, Word>(StringComparer.Ordinal);
            Dictionary<string, Word> dictRemovedWords = new Dictionary<string, Word>();
            string strPassage = null;

            // Children are matched by local name in any order, and names not listed below are
            // ignored.
            reader.ForEachChildNode(readerChild =>
            {
                switch (readerChild.LocalName)
                {
                    case "settings":
                        // The culture attribute is used without a null check, and culture stays
                        // null if no settings element appears.
                        culture = Culture.Create(new LanguageName(readerChild.GetAttribute("culture")));

                        WordListDisplay parsedDisplay;
                        // A display or size value that fails to parse leaves the default in place
                        // instead of failing the load.
                        if (EnumUtility.TryParse<WordListDisplay>(readerChild.GetAttribute("display"), out parsedDisplay))
                            display = parsedDisplay;

                        WordFindSize parsedSize;
                        if (EnumUtility.TryParse<WordFindSize>(readerChild.GetAttribute("size"), out parsedSize))
                            size = parsedSize;

                        string allowUp;
                        // An absent flag keeps its default of true; a present one is parsed as a
                        // boolean.
                        if ((allowUp = readerChild.GetAttribute("allow-up")) != null)
                            bAllowUp = allowUp.ParseBoolean();

                        string allowLeft;
                        if ((allowLeft = readerChild.GetAttribute("allow-left")) != null)
                            bAllowLeft = allowLeft.ParseBoolean();

                        string allowDiagonals;
                        if ((allowDiagonals = readerChild.GetAttribute("allow-diagonals")) != null)
                            bAllowDiagonals = allowDiagonals.ParseBoolean();

                        string allowBackwards;
                        if ((allowBackwards = readerChild.GetAttribute("allow-backwards")) != null)
                            bAllowBackwards = allowBackwards.ParseBoolean();

                        break;
                    case "word-grid":
                        // The number of rows. Each row's width
                        // is derived from it in the next lines.
                        int rowCount = readerChild.GetAttribute("rows").ParseInt32();
                        var characters = readerChild.GetAttribute("value").ToCharArray();
                        // A row count of zero yields no rows and avoids dividing by zero.
                        int rowLength = rowCount == 0 ? 0 : characters.Length / rowCount;

                        for (int row = 0; row < rowCount; row++)
                            listGridCharacters.Add(characters.GetVirtualSlice(row * rowLength, rowLength).ToList());

                        break;
                    case "available-words":
                        readerChild.ForEachChildNode(readerWord =>
                        {
                            var word = DeserializeWord(readerWord);
                            // When two words share a Root, the first one read is kept and later
                            // ones are dropped silently.
                            if (!listAvailableWords.ContainsKey(word.Root))
                                listAvailableWords.Add(word.Root, word);
                        });
                        break;
                    case "removed-words":
                        readerChild.ForEachChildNode(readerWord =>
                        {
                            var word = DeserializeWord(readerWord);
                            if (!dictRemovedWords.ContainsKey(word.Root))
                                dictRemovedWords.Add(word.Root, word);
                        });
                        break;
                    case "passage":
                        // The passage stays null when the document has no passage element.
                        strPassage = readerChild.GetAttribute("value");
                        break;
                }
            });

                // No SetPassage call here, unlike LoadFromSyncItem; the passage reaches the object
                // only through the constructor.
                return new WordFindData(strTitle, references.ToList().AsReadOnly(), culture, listAvailableWords, dictRemovedWords, strPassage, listGridCharacters, null, null, size, display, bAllowUp, bAllowLeft, bAllowDiagonals, bAllowBackwards)
            .SetRandomCharacters().SetAvailableSizesAndSize();
        }

        /// <summary>
        /// Attribute names here must stay in step with those read by DeserializeWord, since a
        /// renamed attribute would come back as null when loading.
        /// </summary>
        public static void SerializeWord(XmlWriter writer, Word word)
        {
            writer.WriteElement("word", "culture", word.Culture.LanguageName.ToString(), "content", word.Content, "root", word.Root, "weight", word.Weight.ToInvariantString(), "direction", word.Direction.ToString(), 
                "angle", word.Angle.ToInvariantString(), "row-start", word.RowStart.ToInvariantString(), "row-end", word.RowEnd.ToInvariantString(), "column-start", word.ColumnStart.ToInvariantString(), "column-end", 
                word.ColumnEnd.ToInvariantString(), "is-found", word.IsFound.ToString(), "is-placed", word.IsPlaced.ToString());
        }

        public static Word DeserializeWord(XmlReader readerWord)
        {
            // The reader must be positioned on a "word" element, so any other element inside the
            // word lists fails this check.
            Verify.IsTrue(readerWord.LocalName == "word");
            
            return Word.Create(
                Culture.Create(new LanguageName(readerWord.GetAttribute("culture"))),
                readerWord.GetAttribute("content"),
                readerWord.GetAttribute("root"),
                readerWord.GetAttribute("weight").ParseDouble(),
                EnumUtility.Parse<WordDirection>(readerWord.GetAttribute("direction")),
                readerWord.GetAttribute("angle").ParseDouble(),
                readerWord.GetAttribute("row-start").ParseInt32(),
                readerWord.GetAttribute("row-end").ParseInt32(),
                readerWord.GetAttribute("column-start").ParseInt32(),
                readerWord.GetAttribute("column-end").ParseInt32(),
                readerWord.GetAttribute("is-found").ParseBoolean(),
                readerWord.GetAttribute("is-placed").ParseBoolean()
            );
        }
    }
}
