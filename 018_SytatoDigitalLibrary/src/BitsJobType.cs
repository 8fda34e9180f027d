/*
 * Job types; only Download, with value zero, is declared.
 */
namespace Sytato.DigitalLibrary
{
	enum BitsJobType
	{
		Download = 0
	}
}
