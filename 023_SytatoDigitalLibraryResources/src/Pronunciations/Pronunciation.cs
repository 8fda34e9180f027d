/*
 * Describes one pronunciation audio file by title, file name and owning resource id, and provides
 * helpers to play or find such entries. PlayPronunciation opens the owning PronunciationsResource.
 * For MP3 it tries converting to WAV and falls back to streaming the MP3 directly; other files are
 * read whole as WAV and played asynchronously. GetPronunciation ranks pronunciation resources from
 * the catalog by the user's preferred resource list and returns the first pronunciation any of
 * them holds for a lemma.
 */
using System;
using Sytato.Utility;
using Sytato.Utility.Logging;
using Sytato.Utility.Preferences;
using Sytato.Utility.Windows;
using Sytato.Utility.ViewModels;
using System.Linq;
using Sytato.DataTypes.Specific;

namespace Sytato.DigitalLibrary.Resources.Pronunciations {
    [ObjectiveCVisible]
    public sealed class Pronunciation {
        /// <summary>
        /// Each access builds a new instance with three empty strings. This initializer is the only
        /// place IsEmpty becomes true, because its setter is private.
        /// </summary>
        public static Pronunciation Empty
        {
            get { return new Pronunciation(string.Empty, string.Empty, string.Empty) { IsEmpty = true }; }
        }

        public Pronunciation(string strTitle, string strFileName, string strResourceId) 
        {
            m_strTitle = strTitle;
            m_strFileName = strFileName;
            m_strResourceId = strResourceId;
        }

        public string Title 
        {
            get { return m_strTitle; }
        }

        public string FileName 
        {
            get { return m_strFileName; }
        }

        public string ResourceId {
            get { return m_strResourceId; }
        }

        public bool IsEmpty { get; private set; }

        /// <summary>
        /// Identity is the resource id plus the file name; Title plays no part in equality.
        /// </summary>
        public override bool Equals(object obj) {
            var other = obj as Pronunciation;
            return other != null && m_strResourceId == other.m_strResourceId && m_strFileName == other.m_strFileName;
        }

        /// <summary>
        /// Hashes the same two fields that Equals compares, so equal pronunciations hash alike.
        /// </summary>
        public override int GetHashCode() {
            return
                HashCodeUtility.CombineHashCodes(
                ObjectUtility.GetHashCode(m_strResourceId),
                ObjectUtility.GetHashCode(m_strFileName));
        }

        private readonly string m_strTitle;
        private readonly string m_strFileName;
        private readonly string m_strResourceId;
    }

    public static class PronunciationUtility {
        private static readonly Logger Log = LogManager.GetLogger("PronunciationUtility");

        /// <summary>
        /// Plays the audio of the specified pronunciation.
        /// </summary>
        /// <param name="pronunciation">The pronunciation to play.</param>
        /// <param name="resourceManager">The resource manager.</param>
        /// <returns>True if playback started; false otherwise.</returns>
        public static bool PlayPronunciation(Pronunciation pronunciation, ResourceManager resourceManager) {
            if (pronunciation == null)
                throw new ArgumentNullException("pronunciation");

            if (resourceManager == null)
                throw new ArgumentNullException("resourceManager");

            var pronunciationsResource = ResourceManagerUtility.OpenResource<PronunciationsResource>(
                resourceManager,
                pronunciation.ResourceId);

            // A resource that cannot be opened is logged and reported as false rather than thrown.
            if (pronunciationsResource == null) {
                Log.Warn(
                    "Could not open resource '{0}' to play '{1}'.",
                    pronunciation.ResourceId,
                    pronunciation.Title);
                return false;
            }

            using (var stream = pronunciationsResource.GetPronunciationStream(pronunciation)) {
                // Saved so the stream can be rewound if MP3 conversion reads data and then fails;
                // a non-seekable stream records 0 and is never rewound.
                var startingPosition = stream.CanSeek ? stream.Position : 0L;
                byte[] wavData;
                if (pronunciation.FileName.EndsWith(".mp3", StringComparison.OrdinalIgnoreCase)) {
                    Log.Info("Playing MP3 pronunciation of '{0}' from '{1}'.", pronunciation.Title, pronunciation.ResourceId);
                    wavData = SoundUtility.ConvertMp3ToWav(stream);

                    // A null result means conversion failed. The MP3 then plays directly from the
                    // same stream, and this branch returns its own result without reaching
                    // PlayWaveAsync.
                    if (wavData == null) {
                        if (stream.CanSeek) {
                            stream.Position = startingPosition;
                        } else {
                            Log.Warn("Couldn't convert audio to WAV and stream wasn't seekable. May not play from beginning.");
                        }
                        var success = SimpleAudioPlayer.PlayStream(stream, StreamingMediaFormat.Mp3);

                        if (!success)
                            Log.Warn("Could not convert MP3 of '{0}' from '{1}' to WAV and couldn't play MP3 directly.", pronunciation.Title, pronunciation.ResourceId);
                        return success;
                    }
                } else {
                        Log.Info("Playing WAV pronunciation of '{0}' from '{1}'.", pronunciation.Title, pronunciation.ResourceId);
                        // Any file name not ending in .mp3 (ignoring case) is treated as WAV and
                        // read fully into memory.
                        wavData = stream.ReadAllBytes();
                }
                // The WAV bytes are already in memory, so disposing the stream when the using
                // block ends does not cut off playback.
                return SoundUtility.PlayWaveAsync(wavData);
            }
        }

        /// <summary>
        /// Gets the first <see cref="Pronunciation"/> of a lemma found within pronunciation resources, looking in preferred resources first.
        /// </summary>
        /// <param name="libraryCatalog">The library catalog to look in.</param>
        /// <param name="resourceManager">The resource manager of the current library.</param>
        /// <param name="preferencesSource">The preferences source.</param>
        /// <param name="dtrLemma">The data type reference.</param>
        /// <returns>The first (preferred) pronunciation.</returns>
        public static Pronunciation GetPronunciation(PreferencesSource preferencesSource, LibraryCatalog libraryCatalog, ResourceManager resourceManager, LemmaReference dtrLemma) {
            var preferences = new PronunciationPreferences(preferencesSource);
            // The sort key is a resource's index in the preferred id list, or int.MaxValue when it
            // is not listed. For example, preferred [B, A] sorts B first, then A, then the rest.
            // OrderBy is stable, so unlisted resources keep catalog order. ToList opens every
            // resource before any is searched. WhereNotNull drops resources that fail to open, and
            // OfType drops those that are not PronunciationsResource. The result is null when no
            // resource has a pronunciation for the lemma.
            return libraryCatalog.GetResourcesByResourceType("zenmevio.pronunciations", ResourceFieldSet.ResourceId)
                .OrderBy(info => preferences.PreferredResourceIds.GetValue().EmptyIfNull().IndexOf(info.ResourceId) is int index && index != -1 ? index : int.MaxValue) // put preferred resources first
                .Select(info => resourceManager.OpenResource(info.ResourceId))
                .WhereNotNull()
                .ToList()
                .OfType<PronunciationsResource>()
                .SelectMany(resource => resource.GetPronunciations(dtrLemma))
                .FirstOrDefault();
        }
    }
}
