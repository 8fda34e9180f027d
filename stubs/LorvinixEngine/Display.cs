// Stand-in for the Sinai renderer's display state that 022's book display (LorvinixDisplayElement) drives: the
// messages the renderer sends its parent, the display state of a title with its position, the loaded region of a
// selection, and the LorvinixDisplayStateExtension functions. The renderer is not rebuilt: it lays nothing out, so a
// display state holds the position set, has no scroll range and no snapshot under the mouse.
using System;
using System.Runtime.InteropServices;

/// <summary>The messages the renderer sends the display element (HandleSinaiMessage).</summary>
public enum MessageForParent
{
	MESSAGE_DISPLAY_POSITION_CHANGED,
	MESSAGE_SPECIAL,
	MESSAGE_DRAG_DROP,
	MESSAGE_GET_ARTICLE_TIPLABEL,
	MESSAGE_ARTICLE_LOADED,
	MESSAGE_ARTICLES_CHANGED,
	MESSAGE_GETARTICLEMACRO,
	MESSAGE_NEED_RUNTIME_INTERLINEAR_DATA,
	MESSAGE_GET_REVERSE_INTERLINEAR_LINE_DATA,
}

/// <summary>The display state of a title: a paragraph-list display state (its first member) and the position set.</summary>
[StructLayout(LayoutKind.Sequential)]
public struct LorvinixDisplayState
{
	public ParaListDisplayState ParaListState;
	public uint nArticle;
	public uint nOffset;

	/// <summary>The stand-in builds no sentence selection index.</summary>
	public bool IsSentenceSelectionIndexAvailable(int nIndex)
	{
		return false;
	}
}

/// <summary>The loaded part of a selection (articles and offsets of its two ends).</summary>
[StructLayout(LayoutKind.Sequential)]
public struct LorvinixDisplayLoadedRegion
{
	public uint nStartArticle;
	public uint nStartOffset;
	public uint nEndArticle;
	public uint nEndOffset;
}

public static unsafe class LorvinixDisplayStateExtension
{
	/// <summary>Allocates a display state (freed with Module1.delete).</summary>
	public static LorvinixDisplayState* Create()
	{
		return (LorvinixDisplayState*) Module1.@new(sizeof(LorvinixDisplayState));
	}

	/// <summary>The point under the mouse: the stand-in lays nothing out, so there is none.</summary>
	public static PointSnapshot* GetSnapshot(ParaListDisplayState* pState)
	{
		return null;
	}

	/// <summary>Without a layout there is no scroll range.</summary>
	public static bool IsNoScrollLayout(LorvinixDisplayState* pState)
	{
		return true;
	}

	public static bool CanScrollLeft(ParaListDisplayState* pState)
	{
		return false;
	}

	public static bool CanScrollRight(ParaListDisplayState* pState)
	{
		return false;
	}

	/// <summary>Nothing is ever laid out, so the state is never ready.</summary>
	public static bool HasReady(ParaListDisplayState* pState)
	{
		return false;
	}

	public static void OnReloadContent(LorvinixDisplayState* pState)
	{
	}

	public static void EnsureSelectionAvailability(ParaListDisplayState* pState)
	{
	}

	/// <summary>Holds the position set; the mark (force to top) only steers scrolling.</summary>
	public static bool SetPosition(LorvinixDisplayState* pState, uint nArticle, uint nOffset, char* pszExtraMark)
	{
		if (pState == null)
			return false;
		pState->nArticle = nArticle;
		pState->nOffset = nOffset;
		return true;
	}
}
