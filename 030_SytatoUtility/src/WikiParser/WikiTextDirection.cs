namespace Sytato.Utility.WikiParser
{
	/// <summary>
	/// Text direction set by a "&gt;" or "&lt;" attribute (doubled for an embedding); Inherit is the
	/// default, meaning no direction was given.
	/// </summary>
	public enum WikiTextDirection
	{
		Inherit,
		Ltr,
		Rtl,
		LtrEmbed,
		RtlEmbed,
	}
}
