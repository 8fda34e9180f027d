/*
 * Reads a StandardResourceDisplay aloud with a SpeechSynthesizer, one chunk of text at a time.
 * Reading starts at the display's active reading range, whose end becomes the stop point. Each
 * chunk is clipped to the first intersecting milestone and spoken asynchronously, and progress
 * events advance the tracked range. When a chunk finishes, SpeakCompleted moves the display to the
 * range end and reads the next chunk, until that end reaches the stop point or the text runs out.
 * Rate changes and skipping back cancel speech and restart from a recomputed range, and IsPlaying
 * changes are announced after each transition.
 */
using System;
using System.Linq;
using System.Speech.Synthesis;
using Sytato.DigitalLibrary.Audio;
using Sytato.Utility;
using Sytato.Utility.Logging;

namespace Sytato.DigitalLibrary
{
    public sealed class StandardResourceDisplayReadAloudViewModel : ReadAloudViewModel
    {
        public StandardResourceDisplayReadAloudViewModel( StandardResourceDisplay display )
        {
            if( display == null ) 
                throw new ArgumentNullException( "display" );

            m_display = display;
        }

        public void DetachDisplay()
        {
            Dispose();
        }

        private void StartReadingFromCurrentPosition()
        {
            // The active range's End is kept as the stop point and its Start as the collapsed
            // range to read from, and the display moves there before any speech starts.
            var activeReadingRange = AudioUtility.GetActiveReadingRange( m_display );
            m_endingTextRange = activeReadingRange.End;
            m_currentTextRange = activeReadingRange.Start;
            m_display.NavigateToReadAloudPosition( m_currentTextRange.Start.Position );
            
            ReadCurrentTextRange();
        }

        void SpeechSynth_SpeakProgress( object sender, SpeakProgressEventArgs e )
        {
            // Progress arriving after a stop, when the range has been cleared to null, is ignored.
            if( m_currentTextRange != null )
            {
                // CharacterPosition is counted from the start of the spoken text, so the offset is
                // measured from the start of the range being spoken.
                var tmpTextRangeMove = m_spokenRangeStart.Move( ResourceTextUnit.Character, e.CharacterPosition );
                // For example, with CharacterPosition 12 the moved range lies 12 characters past
                // the start of the spoken chunk. While that is still before the tracked end, the
                // tracked range is rebuilt from that end and the new position.
                if( tmpTextRangeMove.Start.CompareTo( m_currentTextRange.End ) < 0 )
                {
                    m_currentTextRange = m_currentTextRange.End.Union( tmpTextRangeMove );
                }
                else
                {
                    // The speech synthesizer thinks it has read farther than our end.
                    m_currentTextRange = m_currentTextRange.End.Union( m_currentTextRange.End ); // End.End is intentional, it creates a collapsed range where Start equals End so we know we have hit the end.
                }
            }
        }

        private void ReadCurrentTextRange()
        {
            // A range whose end cannot advance by even one character has reached the end of the
            // text, and a null range means there is nothing to read; both end narration.
            if( m_currentTextRange == null || m_currentTextRange.End.IndexedOffset == m_currentTextRange.End.Move( ResourceTextUnit.Character, 1 ).IndexedOffset )
            {
                if( m_currentTextRange == null )
                {
                    Log.Info( "There is no text range to read. Canceling narration." );
                }
                EndNarration();
                return;
            }

            // The next chunk spans from the current end to the stop point.
            var textRange = m_endingTextRange.Union( m_currentTextRange.End );
            if( m_display.CurrentMilestones != null && m_display.CurrentMilestones.Count > 0 )
            {
                var firstMilestoneRange = m_display.CurrentMilestones.First();
                // Only the first milestone group is consulted. The first of its entries that
                // intersects the chunk cuts the chunk to end where that entry ends; with no
                // intersecting entry the chunk is left as is.
                textRange = firstMilestoneRange.Where( x => x.TextRange.Intersects( textRange ) ).Select( x => textRange.Start.Union( x.TextRange.End ) ).FirstOrDefault() ?? textRange;
            }

            // The out argument replaces m_currentTextRange, so the range tracked from here on is
            // the one GetTextToSpeechText reports.
            var strText = GetTextToSpeechText( textRange, out m_currentTextRange );

            ReferenceString = AudioUtility.GetRenderedNameOfTextRange( m_currentTextRange );

            if( !StringUtility.IsNullOrEmpty( strText ) )
            {
                // Kept as the origin that SpeakProgress character offsets are counted from.
                m_spokenRangeStart = m_currentTextRange.Start;
                m_speechSynth.SpeakAsync( strText );
                IsPlaying = true;
            }
            else
            {
                // IsPlaying is set before ContinueReadingOrStop because that method continues only
                // while IsPlaying is true, so an empty chunk is skipped rather than ending
                // narration.
                IsPlaying = true;
                ContinueReadingOrStop();
            }

            EventHandlerUtility.Raise( m_fnIsPlayingChanged, this, IsPlaying );
        }

        protected override void StartReadAloudCore()
        {
            try
            {
                // The synthesizer is created on first use and then reused, with the current
                // PlaybackRate and all three event handlers attached.
                if( m_speechSynth == null )
                {
                    m_speechSynth = new SpeechSynthesizer();
                    m_speechSynth.Rate = this.PlaybackRate;
                    m_speechSynth.SpeakCompleted += SpeechSynth_SpeakCompleted;
                    m_speechSynth.BookmarkReached += SpeechSynth_BookmarkReached;
                    m_speechSynth.SpeakProgress += SpeechSynth_SpeakProgress;
                }
            }
            catch( PlatformNotSupportedException exPlatformNotSupported )
            {
                Log.Error( "Speech not supported: {0}", exPlatformNotSupported.Message );
            }
            catch( NullReferenceException exNullRef )
            {
                Log.Error( "Unrecoverable error creating speech synthesizer: {0}", exNullRef.Message );
            }
            catch( InvalidCastException exInvalidCast )
            {
                // This happens when the *wrong* TTS engine is installed *after* the application is installed. It is recoverable.
                Log.Error( "Bad TTS engine is installed: {0}", exInvalidCast.Message );
                DisposableUtility.Dispose( ref m_speechSynth );
            }
            catch (UnauthorizedAccessException uae)
            {
                Log.Error("Unrecoverable UnauthorizedAccessException creating speech synthesizer: {0}", uae.Message);
                DisposableUtility.Dispose( ref m_speechSynth );
            }

            // When no synthesizer is left after the catches, the call returns after the logged
            // error without reading.
            if( m_speechSynth == null )
            {
                return;
            }

            // Ready starts a fresh reading from the display position, and Paused resumes the
            // current prompt. A synthesizer that is already Speaking is left alone.
            if( m_speechSynth.State == SynthesizerState.Ready ) 
            {
                StartReadingFromCurrentPosition();
            }
            else if( m_speechSynth.State == SynthesizerState.Paused )
            {
                m_speechSynth.Resume();
                IsPlaying = true;
                EventHandlerUtility.Raise( m_fnIsPlayingChanged, this, true );
            }
        }

        protected override void StopReadAloudCore()
        {
            IsPlaying = false;
            EventHandlerUtility.Raise( m_fnIsPlayingChanged, this, false );

            // Clearing the range makes CanChangeSpeed false and makes SpeakProgress and
            // ContinueReadingOrStop ignore later events.
            m_currentTextRange = null;

            if( m_speechSynth != null )
            {
                m_speechSynth.SpeakAsyncCancelAll();
                // A paused synthesizer is resumed and cancelled again, so it leaves the Paused
                // state and ReadAloudIsPaused reports false afterwards.
                if( m_speechSynth.State == SynthesizerState.Paused )
                {
                    m_speechSynth.Resume();
                    m_speechSynth.SpeakAsyncCancelAll();
                }
            }
        }

        protected override void PauseReadAloudCore()
        {
            // Only a speaking synthesizer is paused, but IsPlaying is cleared and announced in
            // every case.
            if( m_speechSynth != null && m_speechSynth.State == SynthesizerState.Speaking )
            {
                m_speechSynth.Pause();
            }
            IsPlaying = false;
            EventHandlerUtility.Raise( m_fnIsPlayingChanged, this, false );
        }

        protected override bool ReadAloudIsPaused()
        {
            return m_speechSynth != null && m_speechSynth.State == SynthesizerState.Paused;
        }

        /// <summary>
        /// Speed can change only while a synthesizer exists and a range is being read.
        /// </summary>
        public override bool CanChangeSpeed { get { return m_speechSynth != null && m_currentTextRange != null; } }

        protected override void SetPlaybackRateCore( int newRate )
        {
            if( CanChangeSpeed )
            {
                m_speechSynth.Rate = newRate; // This statement doesn't crash when in the wrong state, but also ignores the call.
                // A new rate needs the chunk restarted. Speech is cancelled and the range is
                // collapsed to its start, so reading resumes from that start toward the stop
                // point.
                if( m_speechSynth.State == SynthesizerState.Speaking )
                {
                    // cancel current range
                    m_speechSynth.SpeakAsyncCancelAll();

                    // start current text range at the beginning, which, when done should move to ending text range.
                    m_currentTextRange = m_currentTextRange.Start;
                    ContinueReadingOrStop();
                }
            }
        }

        protected override void SkipBackwardCore()
        {
            if( m_speechSynth != null && ( m_speechSynth.State == SynthesizerState.Speaking && m_currentTextRange != null ) )
            {
                m_speechSynth.SpeakAsyncCancelAll();
                // Moving the range by -20 word units and taking its Start gives the collapsed
                // point that reading restarts from.
                m_currentTextRange = ( m_currentTextRange.Move( ResourceTextUnit.Word, -20 ) ).Start;
                ContinueReadingOrStop();
            }
        }

        protected override void ResumeReadAloudCore()
        {
            // Without partial audio, the paused prompt is not continued. The synthesizer is
            // resumed so the cancel clears it, both ranges are reset, and reading restarts from
            // the display's current position. The resume event is raised either way.
            if( m_speechSynth != null && !ResourceHasPartialAudio )
            {
                m_speechSynth.Resume();
                m_speechSynth.SpeakAsyncCancelAll();
                m_currentTextRange = null;
                m_endingTextRange = null;
                StartReadingFromCurrentPosition();
            }
            EventHandlerUtility.Raise( m_fnResumePlayback, this );
        }

        protected override void InitializeBookNarratorItemsCore( LibraryCatalog libraryCatalog, bool allowBuiltInNarration, DataTypes.DataTypeReference reference, bool workingOnline )
        {
            // The narrator list is filled only while it is empty, so repeated calls don't add
            // duplicates.
            if( ResourceNarrators.Count == 0 )
            {
                var associatedAudioResources = LibraryCatalogUtility.GetAssociatedAudioResources( libraryCatalog, m_display.Resource.ResourceId );
                // Adds one narrator per associated audio resource, and drops those for which
                // TryCreate returns null.
                ResourceNarrators.AddRange( associatedAudioResources.Select( x => ResourceNarratorInfo.TryCreate( x, libraryCatalog, reference, workingOnline ) ).WhereNotNull() );

                if( allowBuiltInNarration )
                {
                    // The built-in speech narrator is created with a null resource and, when
                    // allowed and available, is added after the audio narrators.
                    var tts = ResourceNarratorInfo.TryCreate( null, libraryCatalog, reference, workingOnline );
                    if( tts != null )
                    {
                        ResourceNarrators.Add( tts );
                    }
                }
            }
        }

        void SpeechSynth_BookmarkReached( object sender, EventArgs e )
        {
        }

        void SpeechSynth_SpeakCompleted( object sender, EventArgs e )
        {
            ContinueReadingOrStop();
        }

        void ContinueReadingOrStop()
        {
            bool readingFinished = true;
            // Reading continues only while playing, with a range, and while its end offset is
            // before the stop point's end offset. For example, an end at offset 480 against a stop
            // end of 500 reads on, and an end at 500 finishes.
            if( this.IsPlaying && m_currentTextRange != null && m_currentTextRange.End.IndexedOffset < m_endingTextRange.End.IndexedOffset )
            {
                readingFinished = false;
                // While the synthesizer is still speaking, nothing new starts and narration is not
                // ended either.
                if( m_speechSynth != null && m_speechSynth.State != SynthesizerState.Speaking )
                {
                    m_display.NavigateToReadAloudPosition( m_currentTextRange.End.Position ); //note: can't use Start here since Position is a full description of one's position that takes relationship into consideration
                    ReadCurrentTextRange();
                }
            }
            if( readingFinished )
            {
                EndNarration();
            }
        }

        void EndNarration()
        {
            // Stops through the base StopReadAloud before raising the ending event for listeners.
            StopReadAloud();
            EventHandlerUtility.Raise( m_fnEndingPlayback, this );
        }

        public override void Dispose()
        {
            // Listeners get the ending event before playback stops and the display is released.
            // Handlers are removed before the synthesizer is disposed.
            EventHandlerUtility.Raise( m_fnEndingPlayback, this );
            StopReadAloud();
            m_display = null;

            if( m_speechSynth != null )
            {
                m_speechSynth.SpeakProgress -= SpeechSynth_SpeakProgress;
                m_speechSynth.BookmarkReached -= SpeechSynth_BookmarkReached;
                m_speechSynth.SpeakCompleted -= SpeechSynth_SpeakCompleted;
                DisposableUtility.Dispose( ref m_speechSynth );
            }
        }

        private static readonly Logger Log = LogManager.GetLogger( "ReadAloud" );
        private StandardResourceDisplay m_display;
        SpeechSynthesizer m_speechSynth;
        /// <summary>
        /// The stop point: reading ends once the current range's end offset reaches this range's
        /// end offset.
        /// </summary>
        ResourceTextRange m_endingTextRange;
        /// <summary>
        /// The range being read, or null when stopped, which disables speed changes and progress
        /// tracking.
        /// </summary>
        ResourceTextRange m_currentTextRange;
        /// <summary>
        /// The start of the chunk last handed to the synthesizer, used as the base for
        /// SpeakProgress offsets.
        /// </summary>
        ResourceTextRange m_spokenRangeStart;
    }
}
