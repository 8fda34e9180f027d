namespace BRIVIVEX.Indexer
{
	partial class MessageForm
	{
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose (bool disposing)
		{
			if (disposing && components != null)
				components.Dispose ();
			base.Dispose (disposing);
		}

		private void InitializeComponent ()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager (typeof (MessageForm));
			this.btnOK = new System.Windows.Forms.Button ();
			this.lblMessage = new System.Windows.Forms.Label ();
			this.SuspendLayout ();
			// 
			// btnOK
			// 
			this.btnOK.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Location = new System.Drawing.Point (177, 43);
			this.btnOK.Margin = new System.Windows.Forms.Padding (4);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size (100, 28);
			this.btnOK.TabIndex = 0;
			this.btnOK.Text = "OK";
			this.btnOK.UseVisualStyleBackColor = true;
			this.btnOK.Click += new System.EventHandler (this.btnOK_Click);
			// 
			// lblMessage
			// 
			this.lblMessage.Location = new System.Drawing.Point (13, 13);
			this.lblMessage.Margin = new System.Windows.Forms.Padding (8);
			this.lblMessage.Name = "lblMessage";
			this.lblMessage.Size = new System.Drawing.Size (429, 10);
			this.lblMessage.TabIndex = 1;
			// 
			// MessageForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF (8F, 16F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size (455, 84);
			this.Controls.Add (this.lblMessage);
			this.Controls.Add (this.btnOK);
			this.Font = new System.Drawing.Font ("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
			this.Icon = ((System.Drawing.Icon) (resources.GetObject ("$this.Icon")));
			this.Margin = new System.Windows.Forms.Padding (4);
			this.Name = "MessageForm";
			this.Text = OurResources.LongApplicationTitle;
			this.ResumeLayout (false);
		}

		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Label lblMessage;
	}
}
