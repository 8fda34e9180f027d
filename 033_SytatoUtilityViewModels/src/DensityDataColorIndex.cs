/*
 * Immutable pair of two integer color indexes, fixed at construction and exposed only through
 * read-only properties.
 */
namespace Sytato.Utility.ViewModels
{
  public class DensityDataColorIndex
  {
    private readonly int m_nColorIndex1;
    private readonly int m_nColorIndex2;

    public DensityDataColorIndex(int nColorIndex1, int nColorIndex2)
    {
      m_nColorIndex1 = nColorIndex1;
      m_nColorIndex2 = nColorIndex2;
    }

    public int ColorIndex1 { get { return m_nColorIndex1; } }
    public int ColorIndex2 { get { return m_nColorIndex2; } }
  }
}
