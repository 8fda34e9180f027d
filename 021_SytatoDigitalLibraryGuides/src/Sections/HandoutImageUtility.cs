/*
 * Turns handout image items into WPF bitmaps, either at full size or as a thumbnail. Both public
 * entry points test the item's runtime type in the same order (media, people, map, word find),
 * hand it to a private loader, and return null for any other type. Media items are read from a
 * resource opened by id, while people diagrams and maps come from the resource lists. People
 * diagrams and word finds are rendered inside a dispatcher call. Full-size people images use a
 * skin looked up by theme name, while thumbnails use one fixed compressed skin at low quality.
 */
using System.Collections.Generic;
using System.Linq;
using Sytato.DigitalLibrary.Documents.Handout;
using Sytato.DigitalLibrary.Exceptions;
using Sytato.DigitalLibrary.Resources;
using Sytato.DigitalLibrary.Resources.Media;
using Sytato.DigitalLibrary.Resources.People;
using Sytato.DigitalLibrary.Resources.People.Skins;
using Sytato.DigitalLibrary.Resources.Places;
using Sytato.DigitalLibrary.Resources.Resources;
using Sytato.Globalization;
using Sytato.Utility.ICU.Utility;
using Sytato.Utility.IfNotNull;
using Sytato.Utility.Threading;
using Sytato.Utility.ViewModels;
using Sytato.Utility.Windows;
using Sytato.Utility;
using System.Windows.Media.Imaging;
using Sytato.Utility.Windows.DPI;
using System.Windows.Threading;
using Sytato.DigitalLibrary.Controls.WordFind;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;

namespace Sytato.DigitalLibrary.Guides.Sections
{
	public static class HandoutImageUtility
	{
		/// <summary>
		/// Fallback key into the skin table, used both when no theme name is passed and when the
		/// name is not in the table.
		/// </summary>
		private const string c_strDefaultThemeName = "thin";
		/// <summary>
		/// Lookup uses the dictionary's default case-sensitive comparer, so a name such as "Thin"
		/// does not match and falls back to the thin skin.
		/// </summary>
		private static readonly ReadOnlyDictionary<string, IDiagramSkin> s_dictDiagramSkinForTheme = new Dictionary<string, IDiagramSkin>
		{
			{ "thin", new ThinDiagramSkin() },
			{ "minimal", new MinimalDiagramSkin() },
			{ "vibrant", new VibrantDiagramSkin() },
			{ "classic", new ClassicDiagramSkin() },
			{ "informal", new InformalDiagramSkin() },
			{ "cartoon", new CartoonDiagramSkin() },
			{ "comic", new ComicDiagramSkin() },
			{ "graffiti", new GraffitiDiagramSkin() },
		}.AsReadOnly();

		/// <summary>
		/// Shared by every people thumbnail, whatever theme is chosen for full-size images.
		/// </summary>
		private static readonly IDiagramSkin s_thumbnailSkin = new CompressedDiagramSkin();
		/// <summary>
		/// Fixed 86 by 64 box passed to the media thumbnail search; only media thumbnails use it.
		/// </summary>
		private static readonly BitmapSizeConstraint s_constraint = new BitmapSizeConstraint { Width = 86, Height = 64, Kind = BitmapSizeConstraintKind.ExactlyFit };

		/// <summary>
		/// Returns null when the item is none of the four handled types or when the chosen loader
		/// finds nothing; the theme name matters only for people items.
		/// </summary>
		public static BitmapSource LoadImageForItem(ImageHandoutItem item, string strThemeName, ResourceManager resourceManager, ResourceLists resourceLists, BitmapRenderQuality quality, Dispatcher dispatcher, IWorkState state)
		{
			if (item is MediaHandoutItem)
				return LoadImageForResourceImageItem((MediaHandoutItem)item, resourceManager, quality, dispatcher, state);

			if (item is PeopleHandoutItem)
			{
				// A null theme becomes "thin", and an unknown name such as "neon" also yields the
				// thin skin through the default argument.
				var diagramSkin = s_dictDiagramSkinForTheme.GetValueOrDefault(strThemeName ?? c_strDefaultThemeName, s_dictDiagramSkinForTheme[c_strDefaultThemeName]);
				return LoadImageForPeopleImageItem((PeopleHandoutItem)item, diagramSkin, resourceLists, quality, dispatcher, state);
			}

			if (item is MapHandoutItem)
				return LoadImageForMapImageItem((MapHandoutItem)item, resourceLists);

			if (item is WordFindHandoutItem)
				return LoadImageForWordFindImageItem((WordFindHandoutItem)item, dispatcher, state);

			return null;
		}

		/// <summary>
		/// Dispatches on type just as LoadImageForItem does, but word find items have no thumbnail
		/// variant and are rendered at full quality, and people items ignore any theme.
		/// </summary>
		public static BitmapSource LoadThumbnailForItem(ImageHandoutItem item, ResourceManager resourceManager, ResourceLists resourceLists, Dispatcher dispatcher, IWorkState state)
		{
			if (item is MediaHandoutItem)
				return LoadThumbnailForResourceImageItem((MediaHandoutItem)item, resourceManager, dispatcher, state);

			if (item is PeopleHandoutItem)
				return LoadImageForPeopleImageItem((PeopleHandoutItem) item, s_thumbnailSkin, resourceLists, BitmapRenderQuality.Low, dispatcher, state);

			if (item is MapHandoutItem)
				return LoadThumbnailForMapImageItem((MapHandoutItem)item, resourceLists);

			if (item is WordFindHandoutItem)
				return LoadImageForWordFindImageItem((WordFindHandoutItem) item, dispatcher, state);

			return null;
		}

		/// <summary>
		/// Asks each open places map list for the item's map id and takes the first list that
		/// returns a map, or null if none does.
		/// </summary>
		private static Map GetMapForItem(MapHandoutItem item, ResourceLists resourceLists)
		{
			var listOpenAllBiblicalPlacesMaps = resourceLists.OpenAllBiblicalPlacesMaps();
			var countMaps = listOpenAllBiblicalPlacesMaps.Count;
			if (countMaps == 0) // no maps available, unlikely but possible
				return null;

			var mapImageData = item.ImageData;
			var map =
				listOpenAllBiblicalPlacesMaps.Select(x => x.GetMap(mapImageData.MapId))
											.WhereNotNull()
											.FirstOrDefault();
			return map;
		}

		private static BitmapSource LoadImageForMapImageItem(MapHandoutItem item, ResourceLists resourceLists)
		{
			var map = GetMapForItem(item, resourceLists);
			if (map == null)
				return null;

			// Static maps use their first layer as the image; dynamic maps, and static maps whose
			// first layer gives no bitmap, fall back to the thumbnail stream.
			BitmapSource bitmapMap = null;

			if (!map.IsDynamic)
			{
				using (var stream = map.Layers[0].GetContentStream())
					bitmapMap = BitmapSourceUtility.CreateFromStream(stream);
			}
			if (bitmapMap == null)
			{
				using (var stream = map.GetThumbnailStream())
					bitmapMap = BitmapSourceUtility.CreateFromStream(stream);
			}

			return bitmapMap;
		}

		private static BitmapSource LoadThumbnailForMapImageItem(MapHandoutItem item, ResourceLists resourceLists)
		{
			var map = GetMapForItem(item, resourceLists);
			if (map == null)
				return null;

			// Unlike the full-size path, map thumbnails always come from the thumbnail stream,
			// whatever the map kind.
			using (var stream = map.GetThumbnailStream())
				return BitmapSourceUtility.CreateFromStream(stream);
		}

		/// <summary>
		/// Returns null when the resource id cannot be opened; otherwise MediaResourceUtility
		/// renders the image with the caller's quality and dispatcher.
		/// </summary>
		private static BitmapSource LoadImageForResourceImageItem(MediaHandoutItem item, ResourceManager resourceManager, BitmapRenderQuality quality, Dispatcher dispatcher, IWorkState state)
		{
			var imageData = item.ImageData;
			var resource = resourceManager.OpenResource(imageData.ResourceId);
			if (resource == null)
				return null;

			return MediaResourceUtility.GetMediaAsBitmap(dispatcher, resource, imageData.ImageName, quality, state);
		}

		private static BitmapSource LoadThumbnailForResourceImageItem(MediaHandoutItem item, ResourceManager resourceManager, Dispatcher dispatcher, IWorkState state)
		{
			var imageData = item.ImageData;
			var resource = resourceManager.OpenResource(imageData.ResourceId);
			if (resource == null)
				return null;

			// Metadata may be null, in which case IfNotNull gives a default size and thumbnail
			// name, and GetBestThumbnail still receives the image name and the fixed size
			// constraint.
			var metadata = resource.GetMediaMetadataForName(imageData.ImageName, state);
			var responsiveSize = metadata.IfNotNull(x => x.GetSizeOrDefault());
			var thumbnailName = metadata.IfNotNull(x => x.ThumbnailName);

			var bitmapImage =
				MediaResourceUtility.GetBestThumbnail(dispatcher, resource, thumbnailName, imageData.ImageName, responsiveSize, s_constraint, state);
			return bitmapImage;
		}

		private static BitmapSource LoadImageForPeopleImageItem(PeopleHandoutItem item, IDiagramSkin diagramSkin, ResourceLists resourceLists, BitmapRenderQuality quality, Dispatcher dispatcher, IWorkState state)
		{
			var peopleDiagramsResource = resourceLists.OpenBiblicalPeopleDiagrams();
			var peopleResource         = resourceLists.OpenBiblicalPeople();

			// Returns before any diagram work if either resource is missing or the work has
			// already been canceled.
			if (peopleResource == null || peopleDiagramsResource == null || state.Canceled)
				return null;

			var imageData = item.ImageData;

			// GetPreferredName is passed as a delegate, so the diagram resource can call back into
			// the people resource while building the diagram for the current culture.
			var diagram = peopleDiagramsResource.GetDiagram(imageData.DiagramName, Culture.Current, peopleResource.GetPreferredName, state);

			if (diagram == null)
				return null;

			BitmapSource bitmapImage = null;
			// The bitmap is created through the dispatcher and handed out through the captured
			// local, which stays null if the delegate never assigns it.
			dispatcher.Invoke(state, delegate
			{
				bitmapImage = PeopleDiagramsUtility.CreateBitmapSource(diagram, diagramSkin, quality);
			});

			return bitmapImage;
		}

		private static BitmapSource LoadImageForWordFindImageItem(WordFindHandoutItem item, Dispatcher dispatcher, IWorkState state)
		{
			var wordFindImageData = item.ImageData;

			BitmapSource bitmapSourceImage = null;
			// Builds a two-row layout on the dispatcher, with the letter grid in row 0 and the
			// word list in row 1, then renders it at high quality whatever quality other paths
			// use.
			dispatcher.Invoke(state, () =>
			{
				var grid = new Grid();
				grid.RowDefinitions.Add(new RowDefinition());
				grid.RowDefinitions.Add(new RowDefinition());

				var wordGrid = new WordGridForCopy
				{
					VerticalAlignment = VerticalAlignment.Center,
					HorizontalAlignment = HorizontalAlignment.Center,
					GridCharacters = wordFindImageData.WordFindData.GridCharacters,
					Words = wordFindImageData.WordFindData.Words
				};
				
				grid.Children.Add(wordGrid);

				// The word list takes its style from the word grid's own resources and binds to
				// the grid's Words rather than to the raw data.
				var itemsControl = new ItemsControl
				{
					ItemsSource = wordGrid.Words,
					Style = (Style) wordGrid.Resources["WordListItemsControlStyle"],
					Margin = new Thickness(5)
				};

				Grid.SetRow(itemsControl, 1);
				grid.Children.Add(itemsControl);

				// The solution is revealed after the controls are assembled and just before
				// rendering, so answers appear in the bitmap only for revealed items.
				if (wordFindImageData.IsRevealed)
				{
					wordGrid.RevealSolution();
				}

				bitmapSourceImage = BitmapSourceUtility.CreateFromUIElement(grid, BitmapRenderQuality.High);
			});
			return bitmapSourceImage;
		}
	}
}
