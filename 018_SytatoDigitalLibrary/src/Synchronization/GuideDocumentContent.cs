using System;

namespace Sytato.DigitalLibrary.Synchronization
{
	/// <summary>
	/// Content for Guide Documents
	/// </summary>
	public sealed class GuideDocumentContent : SyncItemContentBase<GuideDocumentContent>
	{
		/// <summary>
		/// Gets or sets the name of the template that this Guide Document was based on. Will be String.Empty if this document
		/// was not based on a template.
		/// </summary>
		public string TemplateName { get; set; }


		/// <summary>
		/// Gets or sets the key that the Guide Document was stored as.
		/// </summary>
		public string Key { get; set; }


		/// <summary>
		/// Gets or sets the serialized Guide Document.
		/// </summary>
		public string Xml { get; set; }
	}
}
