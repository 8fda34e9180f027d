namespace Lorvinix.Mobile.ViewModels
{
    /// <summary>
    /// Tells the caller whether a navigation request was dealt with.
    /// </summary>
    public enum NavigationRequestStatus
    {
        NotHandled,
        Handled,

        // The names WebViewModelBase gives the two outcomes: left to the browser's default handling, or canceled
        // because the view model dealt with it.
        Default = NotHandled,
        Cancel = Handled,
    }
}
