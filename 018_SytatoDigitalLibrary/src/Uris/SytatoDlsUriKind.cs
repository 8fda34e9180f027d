/*
 * Lists eight URI kinds; NotSupported is 0, so an unset kind reads as NotSupported.
 */
namespace Sytato.DigitalLibrary.Uris
{
	public enum SytatoDlsUriKind
	{
		NotSupported,
		KeyLink,
		TextKeyLink,
		Jump,
		BasicSearch,
		ExegeticalGuide,
		PassageGuide,
		BibleWordStudy
	}
}
