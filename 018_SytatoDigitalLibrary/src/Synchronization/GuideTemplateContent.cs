namespace Sytato.DigitalLibrary.Synchronization
{
	/// <summary>
	/// Content for Guide Templates.
	/// </summary>
	public sealed class GuideTemplateContent : SyncItemContentBase<GuideTemplateContent>
	{
		/// <summary>
		/// Gets or sets the serialized Guide Template.
		/// </summary>
		public string Xml { get; set; }
	}
}
