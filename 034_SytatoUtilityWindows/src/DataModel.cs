/*
 * Abstract, member-free base for data models built on ActivatableViewModel.
 */
namespace Sytato.Utility.Windows
{
    [ObjectiveCVisible]
    public abstract class DataModel : ActivatableViewModel
    {
        protected DataModel()
        {
        }
    }
}
