/*
 * Abstract AsyncAction subtype with an empty protected constructor, which ResultAsyncAction
 * extends.
 */
namespace Sytato.Utility.Threading
{
    abstract class ResultAsyncActionBase : AsyncAction
    {
        protected ResultAsyncActionBase()
        {
        }
    }
}
