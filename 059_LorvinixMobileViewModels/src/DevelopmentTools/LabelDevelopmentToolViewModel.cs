/*
 * Abstract development-tool view model that adds a read-only string Value for subclasses to
 * supply.
 */
namespace Lorvinix.Mobile.ViewModels.DevelopmentTools
{
    public abstract class LabelDevelopmentToolViewModel : DevelopmentToolViewModel
    {
        public abstract string Value { get; }

        protected LabelDevelopmentToolViewModel(string title) : base(title)
        {
        }
    }
}
