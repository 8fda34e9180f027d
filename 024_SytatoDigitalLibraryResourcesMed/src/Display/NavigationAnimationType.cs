/*
 * Internal choice of slide or fade animation for navigation.
 */
namespace Sytato.DigitalLibrary.Resources.Media.Display
{
	internal enum NavigationAnimationType
	{
		Slide,
		Fade,
	}
}
