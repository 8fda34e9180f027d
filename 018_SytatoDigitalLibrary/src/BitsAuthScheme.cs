/*
 * Authentication scheme codes, kept as explicit integers for marshaling.
 */
namespace Sytato.DigitalLibrary
{
	enum BitsAuthScheme
	{
		None = 0x0,
		Basic = 0x1,
		Digest = 0x2,
		Ntlm = 0x3,
		Negotiate = 0x4,
		Passport = 0x5,
	}
}
