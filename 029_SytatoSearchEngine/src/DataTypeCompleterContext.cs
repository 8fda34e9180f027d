/*
 * Marks a completion request for a data type, adding nothing to the base context.
 */
using Sytato.Utility;

namespace Sytato.SearchEngine
{
  public class DataTypeCompleterContext : CompleterContext
  {
    public DataTypeCompleterContext(string completionText, StringSegment queryContext) : base(completionText, queryContext)
    {
    }
  }
}
