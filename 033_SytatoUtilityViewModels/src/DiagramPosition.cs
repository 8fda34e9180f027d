namespace Sytato.Utility.ViewModels;

/// <summary>
/// Represents grid position in X and Y coordinates
/// </summary>
[ObjectiveCVisible]
public struct DiagramPosition
{
	/// <summary>
	/// Passes X and Y coordinates to construct this grid position
	/// </summary>
	public DiagramPosition(int nX, int nY)
	{
		// An immutable value type. The default value is the position (0, 0).
		m_nX = nX;
		m_nY = nY;
	}

	/// <summary>
	/// The X coordinate for this diagram position
	/// </summary>
	public int X
	{
		get { return m_nX; }
	}

	/// <summary>
	/// The Y coordinate for this diagram position
	/// </summary>
	public int Y
	{
		get { return m_nY; }
	}

	private readonly int m_nX;
	private readonly int m_nY;
}
