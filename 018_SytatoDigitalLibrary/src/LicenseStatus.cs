namespace Sytato.DigitalLibrary
{
	/// <summary>
	/// How a resource is licensed (its display text is the OurResources entry LicenseStatus_{value}).
	/// </summary>
	public enum LicenseStatus
	{
		Permanent,
		Temporary,
	}
}
