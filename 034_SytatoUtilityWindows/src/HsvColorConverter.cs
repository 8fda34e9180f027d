/*
 * Converts between 0-255 ARGB channels and HSV, with hue in degrees from 0 to 360 and saturation
 * and value from 0 to 1, and wraps both directions for WPF Color. The forward path takes hue from
 * System.Drawing's GetHue. The reverse path uses the six-sector formula and always returns full
 * alpha, so alpha is lost on a round trip.
 */
using System;
using System.Windows.Media;

namespace Sytato.Utility.Windows
{
	/// <summary>
	/// Converter of Argb to Hsv space and vice versa
	/// </summary>
	public static class HsvColorConverter
	{
		/// <summary>
		/// Converts ARGB color to decimal HSV space. Hue spans 0 to 360 Saturation and Value span 0 to 1.
		/// </summary>
		public static void ConvertArgbToHsv(int alpha, int red, int green, int blue, out double hue, out double saturation, out double value)
		{
			if(alpha < 0 || alpha > 255)
				throw new ArgumentOutOfRangeException("alpha");
			if(red < 0 || red > 255)
				throw new ArgumentOutOfRangeException("red");
			if(green < 0 || green > 255)
				throw new ArgumentOutOfRangeException("green");
			if(blue < 0 || blue > 255)
				throw new ArgumentOutOfRangeException("blue");

			var fromCol = System.Drawing.Color.FromArgb(alpha, red, green, blue);
			// Saturation is 1 - min/max and value is max/255; black (max 0) gets saturation 0 to
			// avoid dividing by zero. Example: RGB 200,100,50 gives value about 0.78 and
			// saturation 1 - 50/200 = 0.75.
			int max = Math.Max(fromCol.R, Math.Max(fromCol.G, fromCol.B));
			int min = Math.Min(fromCol.R, Math.Min(fromCol.G, fromCol.B));
			hue = fromCol.GetHue();
			saturation = max == 0 ? 0 : 1d - (1d*min/max);
			value = max/255d;
		}

		/// <summary>
		/// Converts WPF Color to decimal HSV space. Hue spans 0 to 360 Saturation and Value span 0 to 1.
		/// </summary>
		public static void ConvertColorToHsv(Color color, out double hue, out double saturation, out double value)
		{
			ConvertArgbToHsv(color.A, color.R, color.G, color.B, out hue, out saturation, out value);
		}

		/// <summary>
		/// Converts HSV values to ARGB space.
		/// </summary>
		public static void ConvertHsvToArgb(double hue, double saturation, double value, out int alpha, out int red, out int green, out int blue)
		{
			if (hue < 0 || hue > 360)
				throw new ArgumentOutOfRangeException("hue");
			if(saturation < 0 || saturation > 1)
				throw new ArgumentOutOfRangeException("saturation");
			if (value < 0 || value > 1)
				throw new ArgumentOutOfRangeException("value");

			// Hue falls into one of six 60-degree sectors, and the modulo folds 360 into sector 0.
			// f is the position within the sector; for example, hue 90 gives sector 1 and f 0.5.
			int hueInt = Convert.ToInt32(System.Math.Floor(hue/60d))%6;
			double f = hue/60d - System.Math.Floor(hue/60d);

			double v = value*255;
			int vInt = Convert.ToInt32(v);
			// p, q and t are the lowest, falling and rising channels for the sector;
			// Convert.ToInt32 rounds them to nearest, with ties to even.
			int pInt = Convert.ToInt32(v*(1 - saturation));
			int qInt = Convert.ToInt32(v*(1 - f*saturation));
			int tInt = Convert.ToInt32(v*(1 - (1 - f)*saturation));

			alpha = 255;
			switch(hueInt)
			{
				case 0:
					red = vInt;
					green = tInt;
					blue = pInt;
					break;
				case 1:
					red = qInt;
					green = vInt;
					blue = pInt;
					break;
				case 2:
					red = pInt;
					green = vInt;
					blue = tInt;
					break;
				case 3:
					red = pInt;
					green = qInt;
					blue = vInt;
					break;
				case 4:
					red = tInt;
					green = pInt;
					blue = vInt;
					break;
				case 5:
					red = vInt;
					green = pInt;
					blue = qInt;
					break;
				default:
					red = 0;
					green = 0;
					blue = 0;
					break;
			}
		}
		/// <summary>
		/// The byte casts stay in range because each channel is at most value*255, rounded.
		/// </summary>
		public static Color ConvertHsvToColor(double hue, double saturation, double value)
		{
			int a, r, g, b;
			ConvertHsvToArgb(hue, saturation, value, out a, out r, out g, out b);
			return Color.FromArgb((byte) a, (byte) r, (byte) g, (byte) b);
		}
	}
}
