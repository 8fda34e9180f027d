/*
 * Connects a find bar to a ResourceDisplay. Typing text starts an incremental forward search. An
 * explicit find next or previous leaves incremental mode and runs an ordinary search in the chosen
 * direction. Each asynchronous search is tagged with a fresh object token that keys a working
 * scope and is matched by reference when the display raises FindCompleted, so only the latest
 * search can set IsFailedFind. Opening the bar fills the text from the display's selection under a
 * flag that keeps that assignment from starting a search. DetachDisplay must run before the
 * display goes away, since every search path dereferences it.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Sytato.RichText;
using Sytato.RichText.Conversions;
using Sytato.Utility;

namespace Sytato.DigitalLibrary
{
    [ObjectiveCVisible]
    public class StandardResourceDisplayFindBarModel : FindBarModel
    {
        public StandardResourceDisplayFindBarModel( ResourceDisplay display )
        {
            m_display = display;
            // The subscription is removed only in DetachDisplay, so the display holds a reference
            // to this model until then.
            m_display.FindCompleted += ResourceDisplay_FindCompleted;
        }

        public override bool HasFindPreviousNext
        {
            get { return true; }
        }

        public override bool CanFindPrevious
        {
            get { return IsOpen && !StringUtility.IsNullOrEmpty( this.Text ); }
        }

        public override bool CanFindNext
        {
            get { return IsOpen && !StringUtility.IsNullOrEmpty( this.Text ); }
        }

        public override bool IsFailedFind
        {
            get { return m_bIsFailedFind; }
        }

        public void DetachDisplay()
        {
            if( m_display != null )
            {
                // Both stops call into the display, so they run before the handler is removed and
                // the reference is cleared.
                StopCurrentFind();
                StopIncrementalFind();

                m_display.FindCompleted -= ResourceDisplay_FindCompleted;
                m_display = null;
            }
        }

        protected override void OnOpening()
        {
            try
            {
                m_bIsInternalSetText = true;

                var defaultText = GetDefaultText();
                // Runs of whitespace collapse to one space and the ends are trimmed, so a
                // selection "in the\n  beginning " becomes "in the beginning".
                this.Text = s_reWhitespace.Replace( defaultText, " " ).Trim();
            }
            finally
            {
                m_bIsInternalSetText = false;
            }
        }

        protected override void OnClosing()
        {
            StopIncrementalFind();
            StopCurrentFind();
        }

        protected override void OnTextChanged( string strText )
        {
            // Any text change clears a previous failure. CanFindNext and CanFindPrevious are
            // announced again because they depend on Text.
            m_bIsFailedFind = false;
            this.RaisePropertyChanged( IsFailedFindProperty, CanFindNextProperty, CanFindPreviousProperty );

            // Text set by OnOpening, or text cleared to empty, starts no search. If the display
            // declines incremental mode, StartIncrementalFind returns false and nothing is
            // searched.
            if( !m_bIsInternalSetText && !StringUtility.IsNullOrEmpty( strText ) )
            {
                if( StartIncrementalFind() )
                {
                    StartCurrentFind( strText, TextDirection.Forward );
                }
            }
        }

        protected override void OnLostFocus()
        {
            StopIncrementalFind();
        }

        protected override void FindCore( string strText, TextDirection direction )
        {
            Verify.IsNotNull( m_display );

            // An explicit find ends incremental mode first, so the display runs an ordinary search
            // from here on.
            StopIncrementalFind();
            StartCurrentFind( strText, direction );
        }

        /// <summary>
        /// Returns the selected region as plain text, or an empty string when detached or when
        /// nothing is selected.
        /// </summary>
        private string GetDefaultText()
        {
            if( m_display != null )
            {
                var region = m_display.GetSelectedRegion();
                if( region != null && !region.IsEmpty )
                {
                    return RichTextToPlainText.Convert( region.GetRichTextContent() );
                }
            }

            return string.Empty;
        }

        private void StartCurrentFind( string strText, TextDirection direction )
        {
            // Stopping first cancels and releases any earlier search, so at most one token is
            // current.
            StopCurrentFind();

            // A new object gives a token that is unique by reference, which the completion handler
            // compares against.
            m_objCurrentFind = new object();
            m_display.FindAsync( strText, direction, m_objCurrentFind );

            StartWorkingOn( m_objCurrentFind );
        }

        private void StopCurrentFind()
        {
            if( m_objCurrentFind != null )
            {
                StopWorkingOn( m_objCurrentFind );

                m_display.CancelAsync( m_objCurrentFind );
                m_objCurrentFind = null;
            }
        }

        private void ResourceDisplay_FindCompleted( object sender, ResourceFindCompletedEventArgs e )
        {
            // Releases the scope for any finished token. If StopCurrentFind already released it,
            // the lookup finds nothing and this does nothing.
            StopWorkingOn( e.UserState );

            // Completions of superseded or stopped searches don't match the current token and
            // leave IsFailedFind alone.
            if( m_objCurrentFind == e.UserState )
            {
                m_objCurrentFind = null;
                // A search counts as failed only when it ran to the end without cancellation or
                // error and reported no match.
                m_bIsFailedFind = ( !e.Cancelled && e.Error == null && e.Result == false );
                this.RaisePropertyChanged( IsFailedFindProperty );
            }
        }

        private void StartWorkingOn( object objWork )
        {
            // The scope from StartWorking is held until this token's search is stopped or
            // completes.
            m_dictWorking[objWork] = StartWorking();
        }

        private void StopWorkingOn( object objWork )
        {
            Scope scopeWorking;
            if( m_dictWorking.TryGetValue( objWork, out scopeWorking ) )
            {
                // The entry is removed before disposal, so a second call for the same token does
                // nothing.
                m_dictWorking.Remove( objWork );
                DisposableUtility.Dispose( ref scopeWorking );
            }
        }

        private bool StartIncrementalFind()
        {
            if( !m_bIsIncrementalFinding )
            {
                // Stays false when the display refuses, so the next text change asks again.
                m_bIsIncrementalFinding = m_display.StartIncrementalFind();
            }

            return m_bIsIncrementalFinding;
        }

        private void StopIncrementalFind()
        {
            if( m_bIsIncrementalFinding )
            {
                m_display.StopIncrementalFind();
                m_bIsIncrementalFinding = false;
            }
        }

        /// <summary>
        /// Maps each search token to its open working scope.
        /// </summary>
        private readonly Dictionary<object,Scope> m_dictWorking = new Dictionary<object,Scope>();
        private ResourceDisplay m_display;
        private object m_objCurrentFind;
        /// <summary>
        /// True only while OnOpening assigns Text, so OnTextChanged can tell that assignment from
        /// user typing.
        /// </summary>
        private bool m_bIsInternalSetText;
        private bool m_bIsIncrementalFinding;
        private bool m_bIsFailedFind;
        private static readonly Regex s_reWhitespace = new Regex( @"\s+", RegexOptions.ExplicitCapture | RegexOptions.CultureInvariant );
    }
}
