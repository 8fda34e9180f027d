/*
 * Shows a message in a dialog with an OK button, resizing the window to fit the text, and raises
 * Dismissed whenever the form closes.
 */
using System;
using System.Windows.Forms;
using Sytato.Utility;

namespace BRIVIVEX.Indexer
{
	internal partial class MessageForm : Form
	{
		public MessageForm ()
		{
			InitializeComponent ();
			Text = Sytato.Globalization.Culture.Current.Format (OurResources.ApplicationCaption,
				OurResources.ResourceManager.GetString (Sytato.DigitalLibrary.CommonPaths.LongApplicationTitleKey));
		}

		public string MessageText
		{
			get { return lblMessage.Text; }
			set
			{
				lblMessage.Text = value;
				// Measures the text at the label's width. The gap g below the button is kept, the
				// button is placed 2g under the label, and the height is set to the button's
				// bottom plus g. At designer sizes (g = 84 - 71 = 13) with text 40 high, the
				// button moves to y = 79 and the height becomes 120.
				var szPreferred = lblMessage.GetPreferredSize (new System.Drawing.Size (lblMessage.Width, 300));
				var n_button_to_edge = ClientSize.Height - (btnOK.Location.Y + btnOK.Height);
				int nHeight = lblMessage.Location.Y + szPreferred.Height + n_button_to_edge * 2;
				ClientSize = new System.Drawing.Size (ClientSize.Width, nHeight + btnOK.Height + n_button_to_edge);
				lblMessage.Height = szPreferred.Height;
				btnOK.Location = new System.Drawing.Point (btnOK.Location.X, nHeight);
			}
		}

		private void btnOK_Click (object sender, EventArgs e)
		{
			Close ();
		}

		/// <summary>
		/// Starting with an empty delegate means the event is never null when raised.
		/// </summary>
		public event EventHandler Dismissed = delegate { };

		protected override void OnClosed (EventArgs e)
		{
			Dismissed.Raise (this);
			base.OnClosed (e);
		}
	}
}
