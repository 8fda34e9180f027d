using System.Collections.Generic;
using System.Windows;

namespace Sytato.DigitalLibrary.ViewModels {
	/// <summary>
	/// The behavior for the selection state in the view when the view mode is switched.
	/// </summary>
	[Sytato.Utility.ObjectiveCVisibleAttribute()]
	public enum LibraryCatalogViewSelectionBehavior {
		/// <summary>
		/// The selection persists without regard to the mode.
		/// </summary>
		Persist,
		
		/// <summary>
		/// If a single item selected, that item is persisted as the selection.
		/// </summary>
		PersistSingle,
		
		/// <summary>
		/// The selection is reset.
		/// </summary>
		Reset,
	}
    /// <summary>
    /// The way items are represented in the catalog view.
    /// </summary>
    [Sytato.Utility.ObjectiveCVisibleAttribute()]
	public enum LibraryCatalogViewMode {
		/// <summary>
		/// Items are represented with tiles.
		/// </summary>
		Tile,
		
		/// <summary>
		/// Items are represented with details.
		/// </summary>
		Details,

		/// <summary>
		/// Items that happen to have covers are represented only with covers.
		/// </summary>
		Cover,
	}
	[Sytato.Utility.ObjectiveCVisibleAttribute()]
	public enum TagCloudLayout {
		/// <summary>
		/// Oval is pinned to 0, so it is the value a default or uninitialized TagCloudLayout takes.
		/// </summary>
		Oval = 0,
		Rectangle,
		Capsule,
		Diamond,

		/// <summary>
		/// The first and last layouts: TagCloudSettings.Validate accepts the layouts from Compact through Sparse.
		/// </summary>
		Compact = Oval,
		Sparse = Diamond,

		/// <summary>
		/// The layout 019's tag cloud control asks for: the default (oval) one.
		/// </summary>
		Flow = Oval,
	}

	[Sytato.Utility.ObjectiveCVisibleAttribute()]
	public enum TagCloudQuality {
		/// <summary>
		/// Values run from 1 to 5, so a zero or uninitialized TagCloudQuality matches no named
		/// member; reordering or inserting here shifts the stored numbers.
		/// </summary>
		Fastest = 1,
		Fast,
		Normal,
		Better,
		Best,

		/// <summary>
		/// The lowest and highest qualities: TagCloudSettings.Validate accepts the qualities from Low through VeryHigh.
		/// </summary>
		Low = Fastest,
		VeryHigh = Best,

		/// <summary>
		/// The quality the tag cloud control and 021's word section ask for: the one below VeryHigh.
		/// </summary>
		High = Better,
	}
}

namespace Sytato.DigitalLibrary.ViewModels.PasteTarget {
	public enum CopyRichTextSettingsPreset {
		All,
		Html,
		PlainText,
	}
}
namespace Sytato.DigitalLibrary.ViewModels {
	[Sytato.Utility.ObjectiveCVisibleAttribute()]
	public interface ITagCloudMeasurer {
		/// <summary>
		/// The grid is filled as a sequence of asynchronous steps, so the caller must enumerate the
		/// result for the work to proceed.
		/// </summary>
		IEnumerable<Sytato.Utility.Threading.AsyncAction> BuildBitGridFromWordRender(Sytato.Utility.BitGrid grid, string strText, string strFontFamily, int nSampleDensity, int nRenderWidth, int nRenderHeight, int nPadding);
	}
}
