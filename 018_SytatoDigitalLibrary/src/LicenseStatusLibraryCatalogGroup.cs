/*
 * Catalog group for one license status: the base gets the license field and the status's display
 * text, and the status itself stays readable.
 */
namespace Sytato.DigitalLibrary;

public class LicenseStatusLibraryCatalogGroup : LibraryCatalogGroupBase
{
    private readonly LicenseStatus m_status;

    public LicenseStatusLibraryCatalogGroup(LicenseStatus status) : base(
        default,
        LibraryCatalogAdditionalField.License,
        LicenseStatusUtility.GetDisplayText(status)
    )
    {
        m_status = status;
    }

    public LicenseStatus Status => m_status;
}
