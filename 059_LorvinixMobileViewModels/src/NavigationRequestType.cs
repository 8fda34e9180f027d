/*
 * Tells navigation requests started by clicking a link apart from all others.
 */
namespace Lorvinix.Mobile.ViewModels
{
    public enum NavigationRequestType
    {
        LinkClicked,
        Other
    }
}
