namespace Sytato.DigitalLibrary.Resources.Timelines
{
    using Sytato.Utility;

    /// <summary>
    /// The find bar of a timeline display. A timeline is browsed by date, not searched as text: the bar's text finds
    /// nothing (it has no previous/next).
    /// </summary>
    internal sealed class TimelineFindBarModel : FindBarModel
    {
        public override bool HasFindPreviousNext
        {
            get { return false; }
        }

        protected override void FindCore(string strText, TextDirection direction)
        {
        }
    }
}
