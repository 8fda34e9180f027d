using System.Collections.Generic;
using System.Xml.Linq;
using Sytato.RichText;
using Sytato.Utility;
using Sytato.Utility.Logging;
using System;
using System.Linq;

namespace Sytato.DigitalLibrary.VisualMarkup
{
	/// <summary>
	/// Represents a style from LDLS3 that has to be converted to Lorvinix 4.
	/// </summary>
	public sealed class Ldls3VisualMarkupStyle
	{
		private static readonly Logger Log = LogManager.GetLogger("Ldls3VisualMarkupStyle");

		/// <summary>
		/// Constructs an LDLS3 style object.
		/// </summary>
		public Ldls3VisualMarkupStyle(string strPaletteName, string strTitle, DateTime dtImportVersion,
			XElement elemSource)
		{
			if (strPaletteName == null) throw new ArgumentNullException("strPaletteName");
			if (strPaletteName.Length == 0) throw new ArgumentException("Argument strPaletteName cannot be empty.");
			if (strTitle == null) throw new ArgumentNullException("strTitle");
			if (strTitle.Length == 0) throw new ArgumentException("Argument strTitle cannot be empty.");

			// The id is built only from palette name and title, so two styles with the same pair
			// get the same id regardless of their source XML or import version.
			m_strId = new ParametersDictionary(new[] { "PaletteName", strPaletteName, "Title", strTitle }).ToString();

			m_strPaletteName = strPaletteName;
			m_strTitle = strTitle;
			m_dtImportVersion = dtImportVersion;
			// The source element is not checked for null here; a null element only fails later,
			// when CreateMarkup reads its children.
			m_elemSource = elemSource;
		}

		/// <summary>
		/// Gets the style identifier.
		/// </summary>
		public string Id
		{
			get { return m_strId; }
		}

		/// <summary>
		/// Gets the palette name.
		/// </summary>
		public string PaletteName
		{
			get { return m_strPaletteName; }
		}

		/// <summary>
		/// Gets the syle title.
		/// </summary>
		public string Title
		{
			get { return m_strTitle; }
		}

		/// <summary>
		/// Gets the Ldls3 plist version from which this style was imported.
		/// </summary>
		public DateTime ImportVersion
		{
			get { return m_dtImportVersion; }
		}

		/// <summary>
		/// Creates a resource markup object from the style source.
		/// </summary>
		/// <returns>The highlight resource markup.</returns>
		public ResourceMarkup CreateMarkup()
		{
			// Children are added in a fixed order: line, font, text effect, background, text
			// insertions, then image. Keep this order if consumers depend on it.
			List<ResourceMarkup> lstChildren = new List<ResourceMarkup>();

			// Each reader returns null when its child element is missing, and a null result is
			// simply left out of the group.
			var objLineMarkup = ReadLineMarkup(m_elemSource);
			if (objLineMarkup != null)
				lstChildren.Add(objLineMarkup);

			var objFontMarkup = ReadFontMarkup(m_elemSource);
			if (objFontMarkup != null)
				lstChildren.Add(objFontMarkup);

			var objEffectMarkup = ReadEffectMarkup(m_elemSource);
			if (objEffectMarkup != null)
				lstChildren.Add(objEffectMarkup);

			var objBgMarkup = ReadBgMarkup(m_elemSource);
			if (objBgMarkup != null)
				lstChildren.Add(objBgMarkup);

			// Text insertions are wrapped with a resource markup group
			lstChildren.AddRange(ReadTextInsertMarkup(m_elemSource));

			var objImageMarkup = ReadImageMarkup(m_elemSource);
			if (objImageMarkup != null)
				lstChildren.Add(objImageMarkup);

			// An element with none of the known children still yields a group, just an empty one.
			return new ResourceMarkupGroup() { Items = lstChildren.AsReadOnly() };
		}

		/// <summary>
		/// Reads all image settings from an element containing them.
		/// </summary>
		/// 
		/// <remarks>
		/// This function always succeeds.
		/// 
		/// Unrecognized data is simply skipped.  Mitigations for missing image settings are hard-coded.
		/// </remarks>
		/// 
		/// <param name="element">The element with child elements describing the style appearance.</param>
		/// 
		/// <returns>An image resource markup read from the element.</returns>
		private static ResourceMarkup ReadImageMarkup(XElement element)
		{
			var elemImage = element.Element("image");
			if (elemImage == null)
				return null;

			var markup = new ImageResourceMarkup();

			// Position
			var strPos = (string)elemImage.Attribute("pos");
			switch (strPos)
			{
				case "margin-start":
					markup.Position = ImagePosition.MarginStart;
					break;
				case "before":
					markup.Position = ImagePosition.Before;
					break;
				case "start":
					markup.Position = ImagePosition.Start;
					break;
				case "center":
					markup.Position = ImagePosition.Center;
					break;
				case "end":
					markup.Position = ImagePosition.End;
					break;
				case "after":
					markup.Position = ImagePosition.After;
					break;
				case "margin-end":
					markup.Position = ImagePosition.MarginEnd;
					break;
				default:
					Log.Warn("Unknown image pos value {0} in markup {1}", strPos ?? "<null>", element);
					markup.Position = ImagePosition.None;
					break;
			}

			// Offset
			var strOffset = (string)elemImage.Attribute("offset");
			switch (strOffset)
			{
				case "above":
					markup.Offset = ImageOffset.Above;
					break;
				case "superscript":
					markup.Offset = ImageOffset.Superscript;
					break;
				case "normal":
					markup.Offset = ImageOffset.None;
					break;
				case "sub":
					markup.Offset = ImageOffset.Subscript;
					break;
				case "below":
					markup.Offset = ImageOffset.Below;
					break;
				default:
					Log.Warn("Unknown image offset value {0} in markup {1}", strOffset ?? "<null>", element);
					markup.Offset = ImageOffset.None;
					break;
			}

			// Opacity
			int iOpacity = (int?)elemImage.Attribute("opacity") ?? 100;
			markup.Opacity = iOpacity / 100.0;

			// Image data
			markup.ImageBytes = Convert.FromBase64String((string)elemImage);

			return markup;
		}

		/// <summary>
		/// Reads all text insertion markup from elements containing them.
		/// </summary>
		/// 
		/// <remarks>
		/// This function always succeeds.
		/// 
		/// Unrecognized data is simply skipped.  Missing text is ignored.
		/// </remarks>
		/// 
		/// <param name="elemSource">The element with child elements describing the style appearance.</param>
		/// 
		/// <returns>An collection of text insertion resource markup each wrapped in a group.</returns>
		private static ResourceMarkup[] ReadTextInsertMarkup(XElement elemSource)
		{
			var lstRuns = new List<ResourceMarkup>();

			// Every text child is handled, so a style can carry several insertions, including more
			// than one at the same position.
			foreach (var elem in elemSource.Elements("text"))
			{
				// Position
				TextInsertResourceMarkupPlacement placement;
				var strPos = (string)elem.Attribute("pos");
				switch (strPos)
				{
					case "before":
						placement = TextInsertResourceMarkupPlacement.Before;
						break;
					case "after":
						placement = TextInsertResourceMarkupPlacement.After;
						break;
					default:
						Log.Warn("Unknown text pos value {0} in markup {1}", strPos ?? "<null>", elemSource);
						// An insertion with a missing or unknown position is dropped entirely
						// instead of getting a default placement.
						continue;
				}

				// Text
				var strValue = (string)elem;
				if (string.IsNullOrEmpty(strValue))
				{
					Log.Warn("Skipping null or empty text insertion in markup {0}", elemSource);
					continue;
				}

				// Add the run
				lstRuns.Add(new TextInsertResourceMarkup(
					RichTextUtility.CreateRichTextFromPlainText(strValue), placement));
			}

			// Each insertion is wrapped in its own single-item group; CreateMarkup adds these
			// groups directly to its own child list.
			return
				(from lstRun in lstRuns
					select new ResourceMarkupGroup() { Items = ListUtility.CreateReadOnlyCollection(lstRun) })
					.ToArray();
		}

		/// <summary>
		/// Reads the background color markup from LDLS3.
		/// </summary>
		/// 
		/// <remarks>
		/// This function always succeeds.
		/// 
		/// Unrecognized data is simply skipped.  Mitigations for missing background
		/// settings are hard-coded.
		/// </remarks>
		/// 
		/// <param name="elemSource">The element with child elements describing the style appearance.</param>
		/// 
		/// <returns>A text effect resource markup read from the element.</returns>
		private static ResourceMarkup ReadBgMarkup(XElement elemSource)
		{
			var elemBg = elemSource.Element("bg");
			if (elemBg == null)
				return null;

			// Create the result
			TextEffectResourceMarkup markup = new TextEffectResourceMarkup();

			// Effect: scribble | natural | solid
			string strElemStyle = (string)elemBg.Attribute("style");
			if (strElemStyle != null)
			{
				switch (strElemStyle)
				{
					case "solid":
						markup.TextEffect = TextEffect.Highlight;
						break;
					case "scribble":
					case "natural":
						markup.TextEffect = TextEffect.HighlightNatural;
						break;
					default:
						Log.Warn("Unrecognized bg style value {0} in markup {1}", strElemStyle, elemSource);
						break;
				}
			}

			// Alpha
			// The markup color's alpha component must take into account the
			// style color's alpha component.
			int iAlpha = 255; // 100% opacity

			string strElemOpacity = (string)elemBg.Attribute("opacity");
			if (strElemOpacity != null)
			{
				int iOpacity;
				if (int.TryParse(strElemOpacity, out iOpacity))
				{
					// The base alpha is 255, so this reduces to opacity percent scaled to 0..255,
					// truncated: 50 gives 127, 100 gives 255. Values outside 0..100 are not
					// clamped.
					iAlpha = (int)((iOpacity / 100.0) * (iAlpha / 255.0) * 255f);
				}
				else
				{
					Log.Warn("Unrecognized opacity value {0} in markup {1}", strElemOpacity, elemSource);
				}
			}

			// Color
			string strElemColor = (string)elemBg.Attribute("color");
			// Default highlight color, used when the color is missing, "auto", or fails to parse.
			// Its alpha is replaced by iAlpha below.
			var clrColor = Color32.FromArgb(255, 255, 237, 111); // #FF FF ED 6F
			if (!(strElemColor == null || strElemColor == "auto"))
			{
				// Parse the display color
				clrColor = ReadColor(strElemColor, elemSource) ?? clrColor;
			}

			markup.Color = Color32.FromArgb(iAlpha, clrColor.R, clrColor.G, clrColor.B);

			return markup;
		}

		/// <summary>
		/// Reads the text effect markup from LDLS3.
		/// </summary>
		/// 
		/// <remarks>
		/// This function always succeeds.
		/// 
		/// Unrecognized data is simply skipped.  Mitigations for missing font
		/// settings are hard-coded.
		/// </remarks>
		/// 
		/// <param name="elemSource">The element with child elements describing the style appearance.</param>
		/// 
		/// <returns>A text effect resource markup read from the element.</returns>
		private static ResourceMarkup ReadEffectMarkup(XElement elemSource)
		{
			// Reads the same font element as ReadFontMarkup, so one font element yields both a
			// font properties markup and a text effect markup.
			var elemFont = elemSource.Element("font");
			if (elemFont == null)
				return null;

			// Create the result
			TextEffectResourceMarkup markup = new TextEffectResourceMarkup();

			// Effect: shadow | outline | emboss | glow | embed
			string strElemEffect = (string)elemFont.Attribute("effect");
			if (strElemEffect != null)
			{
				switch (strElemEffect)
				{
					case "glow":
						markup.TextEffect = TextEffect.Glow;
						break;
					case "outline":
						markup.TextEffect = TextEffect.Outline;
						break;
					case "shadow":
						markup.TextEffect = TextEffect.Shadow;
						break;
					case "emboss":
						markup.TextEffect = TextEffect.Emboss;
						break;
					case "embed":
						markup.TextEffect = TextEffect.Embed;
						break;
					default:
						Log.Warn("Unrecognized effect value {0} in markup {1}", strElemEffect, elemSource);
						break;
				}
			}

			// Color
			markup.Color = Color32.FromArgb(255, 0, 0, 0); // black
			// ReadColor always returns alpha 255, so the effect color stays opaque.
			string strElemEffectColor = (string)elemFont.Attribute("effect-color");
			if (strElemEffectColor != null && strElemEffectColor != "auto")
			{
				// Note text effect markup always uses opaque colors because the
				// text effect color can't be guaranteed to be completely obscured
				// by anything else on the page.
				markup.Color = ReadColor(strElemEffectColor, elemSource) ?? markup.Color;
			}

			return markup;
		}

		/// <summary>
		/// Reads the font properties markup from LDLS3.
		/// </summary>
		/// <remarks>
		/// This function always succeeds.
		/// 
		/// Unrecognized data is simply skipped.  Mitigations for missing font
		/// settings are hard-coded.
		/// </remarks>
		/// <param name="elemSource">The element with child elements describing the style appearance.</param>
		/// <returns>A font properties resource markup read from the element.</returns>
		private static ResourceMarkup ReadFontMarkup(XElement elemSource)
		{
			var elemFont = elemSource.Element("font");
			if (elemFont == null)
				return null;

			var markup = new FontPropertiesResourceMarkup();

			// Font family
			string strElemName = (string)elemFont.Attribute("name");
			if (strElemName != null)
			{
				// The name is copied as given, with no check that the font exists.
				markup.FontFamily = strElemName;
			}

			// Font style
			string strElemItalic = (string)elemFont.Attribute("italic");
			if (strElemItalic != null)
			{
				switch (strElemItalic)
				{
					// Only "yes" is recognized; "no" and other values are logged and leave the
					// property unset.
					case "yes":
						markup.FontItalic = true;
						break;

					default:
						Log.Warn("Unrecognized italic value {0} in markup {1}", strElemItalic, elemSource);
						break;
				}
			}

			// Font weight
			string strElemBold = (string)elemFont.Attribute("bold");
			if (strElemBold != null)
			{
				switch (strElemBold)
				{
					case "yes":
						markup.FontWeight = RichTextFontWeight.Bold;
						break;

					default:
						Log.Warn("Unrecognized bold value {0} in markup {1}", strElemBold, elemSource);
						break;
				}
			}

			// Font variant
			string strElemVariant = (string)elemFont.Attribute("offset");
			if (strElemVariant != null)
			{
				switch (strElemVariant)
				{
					case "super":
						markup.FontVariant = RichTextFontVariant.Superscript;
						break;

					case "sub":
						markup.FontVariant = RichTextFontVariant.Subscript;
						break;

					default:
						Log.Warn("Unrecognized offset value {0} in markup {1}", strElemVariant, elemSource);
						break;
				}
			}

			// Font case
			string strElemCase = (string)elemFont.Attribute("case");
			if (strElemCase != null)
			{
				switch (strElemCase)
				{
					case "small-caps":
						markup.FontCapitals = RichTextFontCapitals.SmallCaps;
						break;

					case "upper":
						// Upper is mapped to all small caps rather than to true uppercase.
						markup.FontCapitals = RichTextFontCapitals.AllSmallCaps;
						break;

					default:
						Log.Warn("Unrecognized case value {0} in markup {1}", strElemCase, elemSource);
						break;
				}
			}

			// Color
			string strElemColor = (string)elemFont.Attribute("color");
			if (strElemColor != null)
			{
				// Unlike line and effect colors, "auto" is not special-cased here; it fails to
				// parse, logs, and leaves FontColor null.
				markup.FontColor = ReadColor(strElemColor, elemSource);
			}

			// Size
			string strElemSize = (string)elemFont.Attribute("size");
			if (strElemSize != null)
			{
				// A trailing percent sign makes the size relative: "120%" sets RelativeFontSize to
				// 120; otherwise the value is an absolute integer size.
				if (strElemSize.EndsWith("%"))
				{
					int iRelativePercent;
					if (int.TryParse(strElemSize.Substring(0, strElemSize.Length - 1), out iRelativePercent))
					{
						markup.RelativeFontSize = iRelativePercent;
					}
					else
					{
						Log.Warn("Unrecognized percentage value {0} in markup {1}", strElemSize, elemSource);
					}
				}
				else
				{
					int iFontSize;
					if (int.TryParse(strElemSize, out iFontSize))
					{
						markup.FontSize = iFontSize;
					}
					else
					{
						Log.Warn("Unrecognized size value {0} in markup {1}", strElemSize, elemSource);
					}
				}
			}

			return markup;
		}

		/// <summary>
		/// Reads the line markup from LDLS3.
		/// </summary>
		/// <remarks>
		/// This function always succeeds.
		/// 
		/// Unrecognized data is simply skipped.  Mitigations for missing line
		/// settings are hard-coded.
		/// </remarks>
		/// <param name="elemSource">The element with child elements describing the style appearance.</param>
		/// <returns>A border resource markup read from the element.</returns>
		private static ResourceMarkup ReadLineMarkup(XElement elemSource)
		{
			var elemLine = elemSource.Element("line");
			if (elemLine == null)
				return null;

			var markup = new BorderResourceMarkup();

			// Line options
			string strElemPos = (string)elemLine.Attribute("pos");
			if (strElemPos != null)
			{
				// The position may list several words; flags are combined, so "top bottom" sets
				// both, and "box" adds every side.
				var arrWords = StringUtility.SplitOnWhitespace(strElemPos);
				foreach (var strWord in arrWords)
				{
					switch (strWord)
					{
						case "top":
							markup.LineOptions |= LineOptions.Top;
							break;
						case "bottom":
							markup.LineOptions |= LineOptions.Bottom;
							break;
						case "left":
							markup.LineOptions |= LineOptions.Left;
							break;
						case "right":
							markup.LineOptions |= LineOptions.Right;
							break;
						case "box":
							markup.LineOptions |= LineOptions.All;
							break;
						case "strike":
							markup.LineOptions |= LineOptions.Strike;
							break;
						case "underline":
							markup.LineOptions |= LineOptions.Underline;
							break;
						case "margin-start":
							markup.LineOptions |= LineOptions.MarginStart;
							break;
						case "margin-end":
							markup.LineOptions |= LineOptions.MarginEnd;
							break;
						default:
							Log.Warn("Unrecognized position value {0} in markup {1}", strWord, elemSource);
							break;
					}
				}
			}

			// Line style and count
			markup.BorderStyle = BorderStyle.None;
			markup.LineCount = 1;

			string strElemType = (string)elemLine.Attribute("type");
			if (strElemType != null)
			{
				switch (strElemType)
				{
					case "normal":
						markup.BorderStyle = BorderStyle.Normal;
						break;
					case "natural":
						markup.BorderStyle = BorderStyle.Informal;
						break;
					case "dash":
						markup.BorderStyle = BorderStyle.Dash;
						break;
					case "dot":
						markup.BorderStyle = BorderStyle.Dot;
						break;
					case "dash-dot":
						markup.BorderStyle = BorderStyle.DashDot;
						break;
					case "dash-dot-dot":
						markup.BorderStyle = BorderStyle.DashDotDot;
						break;
					case "smooth-wavy":
						markup.BorderStyle = BorderStyle.WavySmooth;
						break;
					case "tight-wavy":
						markup.BorderStyle = BorderStyle.WavyTight;
						break;
					case "loose-wavy":
						markup.BorderStyle = BorderStyle.WavyLoose;
						break;
					// The double and triple variants reuse the base style and only raise LineCount
					// to 2 or 3.
					case "double-normal":
						markup.BorderStyle = BorderStyle.Normal;
						markup.LineCount = 2;
						break;
					case "double-natural":
						markup.BorderStyle = BorderStyle.Informal;
						markup.LineCount = 2;
						break;
					case "double-dash":
						markup.BorderStyle = BorderStyle.Dash;
						markup.LineCount = 2;
						break;
					case "double-dot":
						markup.BorderStyle = BorderStyle.Dot;
						markup.LineCount = 2;
						break;
					case "double-dash-dot":
						markup.BorderStyle = BorderStyle.DashDot;
						markup.LineCount = 2;
						break;
					case "double-dash-dot-dot":
						markup.BorderStyle = BorderStyle.DashDotDot;
						markup.LineCount = 2;
						break;
					case "double-smooth-wavy":
						markup.BorderStyle = BorderStyle.WavySmooth;
						markup.LineCount = 2;
						break;
					case "double-tight-wavy":
						markup.BorderStyle = BorderStyle.WavyTight;
						markup.LineCount = 2;
						break;
					case "double-loose-wavy":
						markup.BorderStyle = BorderStyle.WavyLoose;
						markup.LineCount = 2;
						break;
					case "triple-normal":
						markup.BorderStyle = BorderStyle.Normal;
						markup.LineCount = 3;
						break;
					case "triple-natural":
						markup.BorderStyle = BorderStyle.Informal;
						markup.LineCount = 3;
						break;
					case "triple-dash":
						markup.BorderStyle = BorderStyle.Dash;
						markup.LineCount = 3;
						break;
					case "triple-dot":
						markup.BorderStyle = BorderStyle.Dot;
						markup.LineCount = 3;
						break;
					case "triple-dash-dot":
						markup.BorderStyle = BorderStyle.DashDot;
						markup.LineCount = 3;
						break;
					case "triple-dash-dot-dot":
						markup.BorderStyle = BorderStyle.DashDotDot;
						markup.LineCount = 3;
						break;
					case "triple-smooth-wavy":
						markup.BorderStyle = BorderStyle.WavySmooth;
						markup.LineCount = 3;
						break;
					case "triple-tight-wavy":
						markup.BorderStyle = BorderStyle.WavyTight;
						markup.LineCount = 3;
						break;
					case "triple-loose-wavy":
						markup.BorderStyle = BorderStyle.WavyLoose;
						markup.LineCount = 3;
						break;
					default:
						Log.Warn("Unrecognized type value {0} in markup {1}", strElemType, elemSource);
						break;
				}
			}

			// Color
			markup.Color = Color32.FromArgb(255, 0, 0, 0);
			string strElemColor = (string)elemLine.Attribute("color");
			if (strElemColor != null && strElemColor != "auto")
			{
				markup.Color = ReadColor(strElemColor, elemSource) ?? markup.Color;
			}

			// Width
			markup.BorderWidth = 1;
			string strElemWidth = (string)elemLine.Attribute("width");
			if (strElemWidth != null)
			{
				double dblWidth;
				// Parsed with the current culture, so a value like "1.5" may be read differently
				// on a machine with a different decimal separator.
				if (double.TryParse(strElemWidth, out dblWidth))
				{
					markup.BorderWidth = dblWidth;
				}
				else
				{
					Log.Warn("Unable to parse width value {0} in markup {1}", strElemWidth, elemSource);
				}
			}

			return markup;
		}

		private static Color32? ReadColor(string strColor, XElement elemSource)
		{
			// Only the "#RRGGBB" form is accepted; names, short forms and alpha-bearing forms fall
			// through to the warning and return null.
			if (strColor.StartsWith("#") && strColor.Length == 7)
			{
				string r = strColor.Substring(1, 2);
				string g = strColor.Substring(3, 2);
				string b = strColor.Substring(5, 2);
				try
				{
					// Convert.ToInt32 with base 16 throws FormatException on non-hex digits, which
					// is caught so the method logs and returns null instead of throwing.
					int iRed = Convert.ToInt32(r, 16);
					int iGreen = Convert.ToInt32(g, 16);
					int iBlue = Convert.ToInt32(b, 16);
					return Color32.FromArgb(255, iRed, iGreen, iBlue);
				}
				catch (FormatException)
				{
				}
			}

			Log.Warn("Unable to parse color value {0} in markup {1}", strColor, elemSource);
			return null;
		}

		private readonly string m_strId;
		private readonly string m_strPaletteName;
		private readonly string m_strTitle;
		private readonly DateTime m_dtImportVersion;
		private readonly XElement m_elemSource;
	}
}
