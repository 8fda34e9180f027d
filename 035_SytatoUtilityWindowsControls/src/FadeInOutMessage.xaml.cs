/*
 * Shows a rich-text message with a fade-in, wait and fade-out storyboard, and when a new message
 * arrives while one is shown, cuts the old one short with a quick fade-out before showing the new
 * one. Setting RichText only requests a message; DisplayedRichText is what is shown, and its
 * change callback starts the full storyboard. m_messageState records which storyboard is running,
 * so the RichText change callback and the two completion handlers know whether to start, restart
 * or hand over. Both storyboards are looked up as resources by the key strings below, so they must
 * exist under those keys.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Collections.Generic;
using Sytato.Utility.ViewModels;
using Sytato.Utility;

namespace Sytato.Utility.Windows.Controls
{
    /// <summary>
    /// Interaction logic for FadeInOutMessage.xaml
    /// </summary>
    public partial class FadeInOutMessage : UserControl
    {
        /// <summary>
        /// NoMessage means nothing is shown; FadeInWaitPlaying means the full storyboard runs on
        /// the displayed message; QuickFadeOutPlaying means the old message is fading out and the
        /// latest RichText is waiting to be shown.
        /// </summary>
        private enum MessageState { NoMessage, FadeInWaitPlaying, QuickFadeOutPlaying };
        private MessageState m_messageState;

        public static readonly DependencyProperty RichTextProperty = DependencyPropertyUtility.Register<IEnumerable<Sytato.RichText.RichTextElement>, FadeInOutMessage>("RichText", null, x => x.RichTextPropertyChanged);
        /// <summary>
        /// Read-only to outside code; only TransferNewMessageToCurrent and the full-storyboard
        /// completion set it, and its change callback starts the full storyboard.
        /// </summary>
        private static readonly DependencyPropertyKey DisplayedRichTextPropertyKey = DependencyPropertyUtility.RegisterReadOnly<IEnumerable<Sytato.RichText.RichTextElement>, FadeInOutMessage>("DisplayedRichText", null, x => x.DisplayedRichTextPropertyChanged);
        public static readonly DependencyProperty DisplayedRichTextProperty = DisplayedRichTextPropertyKey.DependencyProperty;
        public static readonly DependencyProperty RichTextSettingsProperty = DependencyPropertyUtility.Register<RichTextToTextElementsSettings, FadeInOutMessage>("RichTextSettings", null);
        public static readonly string FadeInWaitFadeOutStoryboardKey = "FadeInWaitFadeOutStoryboard";
        public static readonly string QuickFadeOutStoryboardKey = "QuickFadeOutStoryboard";

        public IEnumerable<Sytato.RichText.RichTextElement> RichText
        {
            get { return (IEnumerable<Sytato.RichText.RichTextElement>)GetValue(RichTextProperty); }
            set { SetValue(RichTextProperty, value); }
        }

        public IEnumerable<Sytato.RichText.RichTextElement> DisplayedRichText
        {
            get { return (IEnumerable<Sytato.RichText.RichTextElement>)GetValue(DisplayedRichTextProperty); }
            private set { this.SetValue(DisplayedRichTextPropertyKey, value); }
        }

        public RichTextToTextElementsSettings RichTextSettings
        {
            get { return (RichTextToTextElementsSettings)GetValue(RichTextSettingsProperty); }
            set { SetValue(RichTextSettingsProperty, value); }
        }

        public FadeInOutMessage()
        {
            m_messageState = MessageState.NoMessage;

            this.InitializeComponent();
        }

        /// <summary>
        /// Picks an action from the current state: a shown message is faded out quickly first, a
        /// quick fade already running is restarted from zero, and with nothing shown the message
        /// goes straight to DisplayedRichText. The new value is not stored here; it is read from
        /// RichText when the quick fade-out ends, so several changes during one fade show only the
        /// latest.
        /// </summary>
        private void RichTextPropertyChanged(IEnumerable<Sytato.RichText.RichTextElement> oldMessage, IEnumerable<Sytato.RichText.RichTextElement> newMessage)
        {
            Storyboard storyboard = (Storyboard)FindResource(FadeInOutMessage.FadeInWaitFadeOutStoryboardKey);
            Storyboard quickFadeOutStoryboard = (Storyboard)FindResource(FadeInOutMessage.QuickFadeOutStoryboardKey);

            switch (m_messageState)
            {
                case MessageState.FadeInWaitPlaying:
                    m_messageState = MessageState.QuickFadeOutPlaying;

                    // The state is switched first, so if the removed full storyboard still reports
                    // completion, its handler returns early.
                    storyboard.Remove(this);

                    // Begun as controllable (second argument true) so it can later be sought and
                    // removed.
                    quickFadeOutStoryboard.Begin(this, true);
                    break;
                case MessageState.QuickFadeOutPlaying:
                    quickFadeOutStoryboard.Seek(TimeSpan.Zero);
                    break;
                case MessageState.NoMessage:
                    TransferNewMessageToCurrent();
                    break;
            }
        }

        private void DisplayedRichTextPropertyChanged(IEnumerable<Sytato.RichText.RichTextElement> oldMessage, IEnumerable<Sytato.RichText.RichTextElement> newMessage)
        {
            m_messageState = MessageState.FadeInWaitPlaying;

            // Begun as controllable so the completion handler can remove it from this control.
            Storyboard storyboard = (Storyboard)FindResource(FadeInOutMessage.FadeInWaitFadeOutStoryboardKey);
            storyboard.Begin(this, true);
        }

        /// <summary>
        /// Ends the quick fade-out by removing its storyboard and showing whatever RichText holds
        /// now; returns early unless a quick fade-out is the current state.
        /// </summary>
        private void QuickFadeOutCompleted(object sender, EventArgs e)
        {
            if (m_messageState != MessageState.QuickFadeOutPlaying)
                return;

            Storyboard fadeOutStoryboard = (Storyboard)FindResource(FadeInOutMessage.QuickFadeOutStoryboardKey);
            fadeOutStoryboard.Remove(this);

            TransferNewMessageToCurrent();

            // Setting the same message raises no change, so the full animation is started here.
            if (m_messageState == MessageState.QuickFadeOutPlaying)
                DisplayedRichTextPropertyChanged(null, DisplayedRichText);
        }

        /// <summary>
        /// Ends a full display by returning to NoMessage and clearing DisplayedRichText, so the
        /// next RichText change is shown at once; returns early if a quick fade-out has taken over.
        /// </summary>
        private void FadeInWaitFadeOutCompleted(object sender, EventArgs e)
        {
            if (m_messageState != MessageState.FadeInWaitPlaying)
                return;

            m_messageState = MessageState.NoMessage;

            DisplayedRichText = null;

            Storyboard fadeInWaitFadeOutStoryboard = (Storyboard)FindResource(FadeInOutMessage.FadeInWaitFadeOutStoryboardKey);
            fadeInWaitFadeOutStoryboard.Remove(this);
        }

        /// <summary>
        /// The one place a requested message becomes the displayed one.
        /// </summary>
        private void TransferNewMessageToCurrent()
        {
            DisplayedRichText = this.RichText;
        }
    }
}
