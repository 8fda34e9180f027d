namespace Lorvinix.Mobile.ViewModels
{
    /// <summary>
    /// Tells the caller whether a navigation request was dealt with.
    /// </summary>
    public enum NavigationRequestStatus
    {
        NotHandled,
        Handled
    }
}
