using Sytato.Utility;

namespace Sytato.SearchEngine
{
  public class ExtensionNameCompleterContext : CompleterContext
  {
    public ExtensionNameCompleterContext(string completionText, StringSegment queryContext) : base(completionText, queryContext)
    {
    }
  }
}
