/*
 * Converts between latitude/longitude, whole-map pixel coordinates and tile coordinates on a
 * square Web Mercator map whose side is tileSize times 2^zoomLevel pixels, and derives distances
 * and scales from them. The envelope conversions and the pixel-based distance call the
 * per-coordinate conversions, so the clamping done there applies to their results too. A round
 * trip only lines up when the same zoomLevel and tileSize are passed both ways, since each
 * conversion scales by MapSize.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Atlas
{
	public static class MapCoordinateUtility
	{
		// developer.hdcanada.ca/apiserver_js/GeoMap-javascript/map.js
		// developer.hdcanada.ca/apiserver_js/GeoMap-javascript/example_osmdroid.html
		// help.openstreetmap.org/questions/17024/difference-between-tile-size-and-image-size

		#region constants

		private const double c_earthRadius = 6378137;
		/// <summary>
		/// These limits make the projected map square; clipping to them also keeps sinLatitude away
		/// from ±1, where the logarithm in ToPixelCoordinate would divide by zero.
		/// </summary>
		private const double c_minLatitude = -85.05112878;
		private const double c_maxLatitude = 85.05112878;
		private const double c_minLongitude = -180;
		private const double c_maxLongitude = 180;

		#endregion

		#region public methods

		/// <summary>
		/// Scans once, seeding both minimum and maximum from the first coordinate, which is why
		/// else-if is enough; a single coordinate yields a zero-size envelope. The result's TopLeft
		/// holds the largest latitude and smallest longitude.
		/// </summary>
		public static GeoEnvelope CreateBoundingBoxFromGeoCoordinates(ReadOnlyCollection<GeoCoordinate> coordinates)
		{
			if (coordinates == null)
			{
				throw new ArgumentNullException("coordinates");
			}

			if (coordinates.Count == 0)
			{
				throw new ArgumentOutOfRangeException(@"coordinates", @"At least one coordinate must be provided");
			}

			var maxLatitude = coordinates[0].Latitude;
			var minLatitude = maxLatitude;
			var maxLongitude = coordinates[0].Longitude;
			var minLongitude = maxLongitude;

			foreach (var coordinate in coordinates.Skip(1))
			{
				if (coordinate.Latitude > maxLatitude)
				{
					maxLatitude = coordinate.Latitude;
				}
				else if (coordinate.Latitude < minLatitude)
				{
					minLatitude = coordinate.Latitude;
				}

				if (coordinate.Longitude > maxLongitude)
				{
					maxLongitude = coordinate.Longitude;
				}
				else if (coordinate.Longitude < minLongitude)
				{
					minLongitude = coordinate.Longitude;
				}
			}

			// the default geographic system of computers is lat/long.
			return new GeoEnvelope(new GeoCoordinate(maxLatitude, minLongitude), new GeoCoordinate(minLatitude, maxLongitude));
		}

		/// <summary>
		/// Example at zoom 1 and tile 256 (mapSize 512): latitude 0 and longitude 0 give x = 0.5
		/// and y = 0.5, so both pixels become (Int32)256.5 = 256. Longitude 180 gives 512.5, which
		/// is clipped to 511 so the pixel stays on the map.
		/// </summary>
		public static MapPixelCoordinate ToPixelCoordinate(this GeoCoordinate coordinate, Int32 zoomLevel, Int32 tileSize)
		{
			var latitude = Clip(coordinate.Latitude, c_minLatitude, c_maxLatitude);
			var longitude = Clip(coordinate.Longitude, c_minLongitude, c_maxLongitude);

			var x = (longitude + 180)/360;
			var sinLatitude = Math.Sin(latitude*Math.PI/180);
			var y = 0.5 - Math.Log((1 + sinLatitude)/(1 - sinLatitude))/(4*Math.PI);

			var mapSize = MapSize(zoomLevel, tileSize);
			// the java code says to call int(x+0.5), which is what the "+ 0.5" parts below are doing
			return new MapPixelCoordinate((Int32)Clip(x*mapSize + 0.5, 0, mapSize - 1), (Int32)Clip(y*mapSize + 0.5, 0, mapSize - 1));
		}

		/// <summary>
		/// Reverses the geo-to-pixel conversion after clipping the pixel onto the map; pixel
		/// 256,256 at mapSize 512 gives x = 0 and y = 0, so latitude is 90 - 360·atan(1)/π = 0 and
		/// longitude is 0.
		/// </summary>
		public static GeoCoordinate ToGeoCoordinate(this MapPixelCoordinate pixelCoordinate, Int32 zoomLevel, Int32 tileSize)
		{
			var mapSize = MapSize(zoomLevel, tileSize);

			var x = (Clip(pixelCoordinate.X, 0, mapSize - 1)/mapSize) - 0.5;
			var y = 0.5 - (Clip(pixelCoordinate.Y, 0, mapSize - 1)/mapSize);

			var latitude = 90 - ((360*Math.Atan(Math.Exp(-y*2*Math.PI)))/Math.PI);
			var longitude = 360*x;

			return new GeoCoordinate(latitude, longitude);
		}

		/// <summary>
		/// Integer division: pixel 700 with tile size 256 falls in tile 2.
		/// </summary>
		public static MapTileCoordinate ToTileCoordinate(this MapPixelCoordinate pixelCoordinate, Int32 tileSize)
		{
			return new MapTileCoordinate(pixelCoordinate.X/tileSize, pixelCoordinate.Y/tileSize);
		}

		public static MapPixelCoordinate ToPixelCoordinate(this MapTileCoordinate tileCoordinate, Int32 tileSize)
		{
			return new MapPixelCoordinate(tileCoordinate.X*tileSize, tileCoordinate.Y*tileSize);
		}

		public static MapPixelEnvelope ToPixelEnvelope(this GeoEnvelope envelope, Int32 zoomLevel, Int32 tileSize)
		{
			return new MapPixelEnvelope(ToPixelCoordinate(envelope.TopLeft, zoomLevel, tileSize), ToPixelCoordinate(envelope.BottomRight, zoomLevel, tileSize));
		}

		public static GeoEnvelope ToGeoEnvelope(this MapPixelEnvelope envelope, Int32 zoomLevel, Int32 tileSize)
		{
			return new GeoEnvelope(ToGeoCoordinate(envelope.TopLeft, zoomLevel, tileSize), ToGeoCoordinate(envelope.BottomRight, zoomLevel, tileSize));
		}

		// www.geocachingtoolbox.com/index.php?page=simpleFormulae
		public static Double GetKilometersBetweenCoordinates(GeoCoordinate startCoordinate, GeoCoordinate endCoordinate)
		{
			// c_earthRadius is in meters, hence the division by 1000 for kilometers.
			return MathUtility.GreatCircleDistance(c_earthRadius, startCoordinate.Latitude, startCoordinate.Longitude, endCoordinate.Latitude, endCoordinate.Longitude)/1000.0;
		}

		/// <summary>
		/// Both pixels are turned into geographic coordinates with the same zoom and tile size
		/// before the distance is measured.
		/// </summary>
		public static Double GetKilometersBetweenCoordinates(MapPixelCoordinate startCoordinate, MapPixelCoordinate endCoordinate, Int32 zoomLevel, Int32 tileSize)
		{
			return GetKilometersBetweenCoordinates(ToGeoCoordinate(startCoordinate, zoomLevel, tileSize), ToGeoCoordinate(endCoordinate, zoomLevel, tileSize));
		}

		/// <summary>
		/// Snaps the center to its tile's top-left pixel and returns that origin minus the center,
		/// so each part is zero or negative: center 700,300 with tile 256 gives origin 512,256 and
		/// offset -188,-44.
		/// </summary>
		public static MapPixelCoordinate CenterTilePixelOffset(MapPixelCoordinate centerPixelCoordinate, Int32 tileSize)
		{
			var normalizedTilePixelCoord = ToPixelCoordinate(ToTileCoordinate(centerPixelCoordinate, tileSize), tileSize);
			return new MapPixelCoordinate(normalizedTilePixelCoord.X - centerPixelCoordinate.X, normalizedTilePixelCoord.Y - centerPixelCoordinate.Y);
		}

		/// <summary>
		/// Meters per pixel: at latitude 0, zoom 0 and tile 256 this is 2π·6378137/256, about
		/// 156543.
		/// </summary>
		public static Double GroundResolution(Double latitude, Int32 zoomLevel, Int32 tileSize)
		{
			// the metric scale we'll end up returning depends on the latitude at which we're measuring this scale.
			// the map is more strechted at the poles.
			latitude = Clip(latitude, c_minLatitude, c_maxLatitude);
			return Math.Cos(latitude*Math.PI/180)*2*Math.PI*c_earthRadius/MapSize(zoomLevel, tileSize);
		}

		public static Double MapScale(Double latitude, Int32 zoomLevel, Int32 screenDpi, Int32 tileSize)
		{
			// 0.0254 is meters per inch; at 96 dpi the resolution above becomes a scale
			// denominator of about 591.7 million.
			return GroundResolution(latitude, zoomLevel, tileSize)*screenDpi/0.0254;
		}

		#endregion

		#region private methods

		private static Double Clip(Double n, Double minValue, Double maxValue)
		{
			return Math.Min(Math.Max(n, minValue), maxValue);
		}

		private static Int64 MapSize(Int32 zoomLevel, Int32 tileSize)
		{
			// Cast to Int64 before multiplying so large zoom levels don't overflow Int32; zoom 3
			// with tile 256 gives 2048.
			return tileSize*(Int64)Math.Pow(2, zoomLevel);
		}

		#endregion
	}
}
