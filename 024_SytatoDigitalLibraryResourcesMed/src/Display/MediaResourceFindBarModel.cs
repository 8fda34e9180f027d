/*
 * Relays each find-bar hook from the FindBarModel base (opening, closing, text change, and the up,
 * down and enter keys) to a matching public event, and holds a failed-find flag that outside code
 * sets through SetIsFailedFind.
 */
using System.Windows;
using Sytato.DigitalLibrary;
using Sytato.DigitalLibrary.Resources;
using System;
using Sytato.Globalization.Enums;
using Sytato.RichText.AST;
using Sytato.RichText.Styles;
using Sytato.SearchEngine;
using Sytato.DataTypes;
using Sytato.DigitalLibrary.Lorvinix;
using Sytato.Utility.Collections;

namespace Sytato.DigitalLibrary.Resources.Media.Display
{
    internal sealed class MediaResourceFindBarModel : FindBarModel
    {
        bool m_bIsFailedFind = false;

        /// <summary>
        /// Each event starts with an empty delegate, so the hooks below can raise it without a null
        /// check.
        /// </summary>
        public event EventHandler OpeningHandler = delegate { };
        public event EventHandler ClosingHandler = delegate { };
        public event EventHandler TextChangedHandler = delegate { };
        public event EventHandler UpKeyHandler = delegate { };
        public event EventHandler DownKeyHandler = delegate { };
        public event EventHandler EnterKeyHandler = delegate { };

        public override bool IsFailedFind
        {
            get { return m_bIsFailedFind; }
        }

        /// <summary>
        /// Writes the flag through the base's SetPropertyField with IsFailedFindProperty, which
        /// gets the backing field by reference.
        /// </summary>
        internal void SetIsFailedFind(bool bIsFailedFind)
        {
            base.SetPropertyField<bool>(FindBarModel.IsFailedFindProperty, bIsFailedFind, ref m_bIsFailedFind);
        }

        protected override void OnOpening()
        {
            OpeningHandler(this, EventArgs.Empty);
        }

        protected override void OnClosing()
        {
            // Text is cleared before ClosingHandler runs, so handlers that read Text then find it
            // empty.
            base.Text = "";
            ClosingHandler(this, EventArgs.Empty);
        }

        protected override void OnTextChanged(string strText)
        {
            // The new text in strText is not passed on, and handlers get only EventArgs.Empty.
            TextChangedHandler(this, EventArgs.Empty);
        }

        protected override void OnUpKey()
        {
            UpKeyHandler(this, EventArgs.Empty);
        }

        protected override void OnDownKey()
        {
            DownKeyHandler(this, EventArgs.Empty);
        }

        protected override void OnEnterKey()
        {
            EnterKeyHandler(this, EventArgs.Empty);
        }
    }
}
