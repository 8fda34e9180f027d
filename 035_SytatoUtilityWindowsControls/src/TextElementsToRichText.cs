/*
 * Flattens a WPF flow-content tree (a Block or Inline and everything under it) into a linear
 * sequence of RichText elements. Each container is emitted as an opening content element, then its
 * converted children, then a RichTextEndElement. The Convert overloads pass each element to
 * ConvertElement, which may wrap the output in a section or span that carries the language, and
 * then dispatches through ConvertBlock and ConvertInline; those recurse down the tree as lazy
 * iterators. A ConverterSettings instance made for each top-level element carries the caller's
 * settings and a scoped flag that limits inherited font size and family to that element.
 * PrepareRichTextResult applies the optional filter and turns the whole sequence into a read-only
 * array.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Markup;
using System.Windows.Media;
using Sytato.RichText;
using Sytato.Utility;

namespace Sytato.Utility.Windows.Controls
{
	#region TextElementsToRichText

	/// <summary>
	/// Provides methods for converting between <see cref="TextElement"/> objects (FlowDocument) and
	/// RichText elements.
	/// </summary>
	public static class TextElementsToRichText
	{
		#region Fields

		/// <summary>
		/// Specifies whether an element represents a <see cref="RichTextInterlinearRun"/> instead
		/// of a <see cref="RichTextSection"/>. For internal use only for tagging RichText
		/// specific elements within a TextElement document.
		/// </summary>
		public static readonly DependencyProperty IsInterlinearRunElementProperty =
			DependencyPropertyUtility.RegisterAttached<bool, UIElement>(
				typeof(TextElementsToRichText), "IsInterlinearRunElement", false);

		#endregion

		#region Methods
		#region Public Methods

		/// <summary>
		/// ConvertInlineUIContainer reads this flag on the child Panel of an InlineUIContainer. A
		/// panel marked true is turned into an interlinear run; an unmarked panel produces no
		/// output.
		/// </summary>
		public static bool GetIsInterlinearRunElement(DependencyObject dependencyObject)
		{
			return (bool)dependencyObject.GetValue(TextElementsToRichText.IsInterlinearRunElementProperty);
		}

		public static void SetIsInterlinearRunElement(DependencyObject dependencyObject, bool value)
		{
			dependencyObject.SetValue(TextElementsToRichText.IsInterlinearRunElementProperty, value);
		}

		/// <summary>
		/// Converts a <see cref="TextElement"/> into a sequence of <see cref="RichTextElement"/>
		/// objects.
		/// </summary>
		public static ReadOnlyCollection<RichTextElement> Convert(TextElement element)
		{
			// Delegates with the default settings, so the language wrapper, inherited fonts and
			// the filter all follow TextElementsToRichTextSettings.Default.
			return Convert(element, TextElementsToRichTextSettings.Default);
		}

		/// <summary>
		/// Converts a <see cref="TextElement"/> into a sequence of <see cref="RichTextElement"/>
		/// objects.
		/// </summary>
		/// <param name="settings">The settings used for the conversion. These settings can be used
		/// to include some properties that are normally not included in the conversion.</param>
		/// <exception cref="ArgumentException">'element' is not a Block or Inline.</exception>
		public static ReadOnlyCollection<RichTextElement> Convert(TextElement element, TextElementsToRichTextSettings settings)
		{
			// ConvertElement is an iterator, so the Block/Inline argument check and every nested
			// type check run only when PrepareRichTextResult enumerates the result. Their
			// ArgumentExceptions therefore surface from this call rather than from ConvertElement
			// itself.
			return PrepareRichTextResult(settings, ConvertElement(element, settings));
		}

		/// <summary>
		/// Converts a sequence of <see cref="TextElement"/> objects into a sequence of
		/// <see cref="RichTextElement"/> objects.
		/// </summary>
		public static ReadOnlyCollection<RichTextElement> Convert(IEnumerable elements)
		{
			return Convert(elements, TextElementsToRichTextSettings.Default);
		}

		/// <summary>
		/// Converts a sequence of <see cref="TextElement"/> objects into a sequence of
		/// <see cref="RichTextElement"/> objects.
		/// </summary>
		/// <param name="settings">The settings used for the conversion. These settings can be used
		/// to include some properties that are normally not included in the conversion.</param>
		/// <exception cref="ArgumentException">An item in the sequence 'elements' is not a Block or
		/// Inline.</exception>
		public static ReadOnlyCollection<RichTextElement> Convert(IEnumerable elements, TextElementsToRichTextSettings settings)
		{
			// Cast<TextElement> is lazy: a null 'elements' throws at once, but an item that is not
			// a TextElement throws InvalidCastException only while the sequence is enumerated.
			// Each item is converted separately, so every item counts as top level and can get its
			// own language wrapper.
			return PrepareRichTextResult(settings, ConvertElements(elements.Cast<TextElement>(), settings));
		}

		private static ReadOnlyCollection<RichTextElement> PrepareRichTextResult(
			TextElementsToRichTextSettings settings, IEnumerable<RichTextElement> richText)
		{
			// The filter receives the still-lazy sequence, so it can drop, add or reorder elements
			// before anything is materialized.
			if (settings.Filter != null)
			{
				richText = settings.Filter.Execute(richText);
			}

			// ToArray forces the whole recursive conversion at this point. The caller therefore
			// gets a finished snapshot, and later changes to the source tree do not affect it.
			return ListUtility.AsReadOnly<RichTextElement>(richText.ToArray());
		}
		#endregion

		#region Private Methods

		#region ConvertElements

		/// <summary>
		/// Concatenates the per-element outputs in input order. Because each element goes through
		/// ConvertElement on its own, the top-level flag and the language lookup start afresh for
		/// each one.
		/// </summary>
		private static IEnumerable<RichTextElement> ConvertElements(IEnumerable<TextElement> elements, TextElementsToRichTextSettings settings)
		{
			foreach (TextElement element in elements)
			{
				foreach (RichTextElement item in ConvertElement(element, settings))
				{
					yield return item;
				}
			}
		}
		#endregion

		#region ConvertElement

		private static IEnumerable<RichTextElement> ConvertElement(TextElement element, TextElementsToRichTextSettings settings)
		{
			// A new ConverterSettings is made for each call, and its scoped flag starts as true.
			// All recursive calls for this element share this one instance, so the flag switched
			// off by a parent is also seen by its descendants.
			ConverterSettings converterSettings = new ConverterSettings(settings);

			bool isExplicitLanguageDefinition = false;
			LanguageName? explicitLanguage = null;
			// Language resolution: a non-neutral value from
			// RichTextToTextElements.GetRichTextLanguage wins. Otherwise the element's XmlLanguage
			// is used whenever it is not null. Without InheritLanguage, no wrapper is produced,
			// and only languages that ConvertContentProperties reads via CastLocalValue reach the
			// output.
			if (settings.InheritLanguage)
			{
				LanguageName language = RichTextToTextElements.GetRichTextLanguage(element);
				if (language != LanguageName.Neutral)
				{
					explicitLanguage = language;
					isExplicitLanguageDefinition = true;
				}

				if (!isExplicitLanguageDefinition)
				{
					XmlLanguage xmlLanguage = element.Language;
					if (xmlLanguage != null)
					{
						explicitLanguage = new LanguageName(xmlLanguage.IetfLanguageTag);
						isExplicitLanguageDefinition = true;
					}
				}
			}

			// This check runs after the language lookup. Being inside an iterator, it throws only
			// on enumeration, before anything has been yielded.
			if (!(element is Block) && !(element is Inline))
			{
				throw new ArgumentException("Element is not a Block or Inline.", "element");
			}

			// The wrapper matches the element kind: a Block is wrapped in a RichTextSection and an
			// Inline in a RichTextSpan. For example, a Paragraph whose resolved language is
			// "de-DE" gives [Section(de-DE), Paragraph, ...children..., End, End].
			RichTextContent containerContent = null;
			if (isExplicitLanguageDefinition)
			{
				if (element is Block)
				{
					containerContent = new RichTextSection();
				}
				else
				{
					containerContent = new RichTextSpan();
				}

				if (isExplicitLanguageDefinition)
				{
					containerContent.Language = explicitLanguage;
				}
			}

			if (containerContent != null)
			{
				yield return containerContent;
			}

			if (element is Block)
			{
				foreach (RichTextElement item in ConvertBlock((Block)element, converterSettings))
				{
					yield return item;
				}
			}
			else
			{
				foreach (RichTextElement item in ConvertInline((Inline)element, converterSettings))
				{
					yield return item;
				}
			}

			// Closes the wrapper opened above so that open and end elements stay balanced; the
			// consumers of this flat sequence depend on that pairing.
			if (containerContent != null)
			{
				yield return new RichTextEndElement();
			}
		}
		#endregion

		#region ConvertBlock

		/// <summary>
		/// Dispatches on the runtime Block type in a fixed order. Any Block subclass not listed
		/// here ends the enumeration with an ArgumentException, after earlier siblings have already
		/// been yielded.
		/// </summary>
		private static IEnumerable<RichTextElement> ConvertBlock(Block block, ConverterSettings converterSettings)
		{
			if (block is Paragraph)
			{
				foreach (RichTextElement item in ConvertParagraph((Paragraph)block, converterSettings))
				{
					yield return item;
				}
				yield break;
			}

			if (block is Section)
			{
				foreach (RichTextElement item in ConvertSection((Section)block, converterSettings))
				{
					yield return item;
				}
				yield break;
			}

			if (block is List)
			{
				foreach (RichTextElement item in ConvertList((List)block, converterSettings))
				{
					yield return item;
				}
				yield break;
			}

			if (block is Table)
			{
				foreach (RichTextElement item in ConvertTable((Table)block, converterSettings))
				{
					yield return item;
				}
				yield break;
			}

			if (block is BlockUIContainer)
			{
				foreach (RichTextElement item in ConvertBlockUIContainer((BlockUIContainer)block, converterSettings))
				{
					yield return item;
				}
				yield break;
			}
			
			throw new ArgumentException("Element is not a recognized Block.", "block");
		}
		#endregion

		#region ConvertParagraph

		private static IEnumerable<RichTextElement> ConvertParagraph(Paragraph paragraph, ConverterSettings converterSettings)
		{
			// The paragraph's own element is built before the flag is switched off. If this
			// paragraph is the element passed to Convert, it alone gets the inherited font size
			// and family.
			yield return ConvertParagraphProperties(paragraph, new RichTextParagraph(), converterSettings);

			// Inside this using block, all descendants are converted with IsTopLevelTextElement
			// false. Because this is an iterator, the scope lasts across the yields until the
			// inner loop ends.
			using (converterSettings.IsTopLevelTextElement.SetValue(false))
			{
				foreach (Inline inline in paragraph.Inlines)
				{
					foreach (RichTextElement item in ConvertInline(inline, converterSettings))
					{
						yield return item;
					}
				}
			}

			yield return new RichTextEndElement();
		}
		#endregion

		#region ConvertSection

		private static IEnumerable<RichTextElement> ConvertSection(Section section, ConverterSettings converterSettings)
		{
			// The Section properties pass through the bordered-block chain, which adds margin,
			// padding, border thickness, alignment and the content properties.
			yield return ConvertBorderedBlockProperties(section, new RichTextSection(), converterSettings);

			using (converterSettings.IsTopLevelTextElement.SetValue(false))
			{
				foreach (Block block in section.Blocks)
				{
					foreach (RichTextElement item in ConvertBlock(block, converterSettings))
					{
						yield return item;
					}
				}
			}

			yield return new RichTextEndElement();
		}
		#endregion

		#region ConvertList

		private static IEnumerable<RichTextElement> ConvertList(List list, ConverterSettings converterSettings)
		{
			// The list element (its kind plus the bordered-block properties) is yielded first.
			// Each ListItem then follows as its own open/end pair.
			yield return ConvertListProperties(list, new RichTextList(), converterSettings);

			using (converterSettings.IsTopLevelTextElement.SetValue(false))
			{
				foreach (ListItem item in list.ListItems)
				{
					foreach (RichTextElement convertedItem in ConvertListItem(item, converterSettings))
					{
						yield return convertedItem;
					}
				}
			}

			yield return new RichTextEndElement();
		}
		#endregion

		#region ConvertTable

		private static IEnumerable<RichTextElement> ConvertTable(Table table, ConverterSettings converterSettings)
		{
			// Row groups are not emitted; the rows of every group are flattened directly under the
			// table in group order. For example, a header group with 1 row and a body group with 3
			// rows give 4 RichTextTableRow children.
			yield return ConvertBorderedBlockProperties(table, new RichTextTable(), converterSettings);

			using (converterSettings.IsTopLevelTextElement.SetValue(false))
			{
				foreach (TableRowGroup group in table.RowGroups)
				{
					foreach (TableRow row in group.Rows)
					{
						foreach (RichTextElement item in ConvertTableRow(row, converterSettings))
						{
							yield return item;
						}
					}
				}
			}

			yield return new RichTextEndElement();
		}
		#endregion

		#region ConvertBlockUIContainer

		private static IEnumerable<RichTextElement> ConvertBlockUIContainer(BlockUIContainer container, ConverterSettings converterSettings)
		{
			yield break;
		}
		#endregion

		#region ConvertInline

		/// <summary>
		/// Dispatches on the runtime Inline type. Run and Span are checked before the rest, and an
		/// unrecognized Inline throws ArgumentException while the sequence is enumerated.
		/// </summary>
		private static IEnumerable<RichTextElement> ConvertInline(Inline inline, ConverterSettings converterSettings)
		{
			if (inline is Run)
			{
				foreach (RichTextElement item in ConvertRun((Run)inline, converterSettings))
				{
					yield return item;
				}
				yield break;
			}

			if (inline is Span)
			{
				foreach (RichTextElement item in ConvertSpan((Span)inline, converterSettings))
				{
					yield return item;
				}
				yield break;
			}

			if (inline is LineBreak)
			{
				foreach (RichTextElement item in ConvertLineBreak((LineBreak)inline, converterSettings))
				{
					yield return item;
				}
				yield break;
			}

			if (inline is AnchoredBlock)
			{
				foreach (RichTextElement item in ConvertAnchoredBlock((AnchoredBlock)inline, converterSettings))
				{
					yield return item;
				}
				yield break;
			}

			if (inline is InlineUIContainer)
			{
				foreach (RichTextElement item in ConvertInlineUIContainer((InlineUIContainer)inline, converterSettings))
				{
					yield return item;
				}
				yield break;
			}

			throw new ArgumentException("Element is not a recognized Inline.", "inline");
		}
		#endregion

		#region ConvertRun

		private static IEnumerable<RichTextElement> ConvertRun(Run run, ConverterSettings converterSettings)
		{
			// A Run is a leaf, so it yields exactly one element and no RichTextEndElement. The
			// text is copied before the content properties are applied.
			RichTextRun richTextRun = new RichTextRun();
			richTextRun.Text = run.Text;
			yield return ConvertContentProperties(run, richTextRun, converterSettings);
		}
		#endregion

		#region ConvertSpan

		private static IEnumerable<RichTextElement> ConvertSpan(Span span, ConverterSettings converterSettings)
		{
			// A configured SpanToRichTextInlineConverter chooses which RichTextContent a Span
			// becomes. Without one, TextElementsToRichTextSettings.CreateDefaultHyperlinkData
			// builds it from the span. Either way, the content properties are applied on top of
			// the result.
			TextElementsToRichTextSpanToRichTextInlineConverter converter = converterSettings.Settings.SpanToRichTextInlineConverter;
			RichTextContent content = converter != null ? converter(converterSettings.Settings, span) : TextElementsToRichTextSettings.CreateDefaultHyperlinkData(span);

			yield return ConvertContentProperties(span, content, converterSettings);

			using (converterSettings.IsTopLevelTextElement.SetValue(false))
			{
				foreach (Inline inline in span.Inlines)
				{
					foreach (RichTextElement item in ConvertInline(inline, converterSettings))
					{
						yield return item;
					}
				}
			}

			yield return new RichTextEndElement();
		}
		#endregion

		#region ConvertLineBreak

		private static IEnumerable<RichTextElement> ConvertLineBreak(LineBreak linebreak, ConverterSettings converterSettings)
		{
			// A LineBreak becomes a plain text run holding Environment.NewLine. It has no end
			// element and no formatting, because ConvertContentProperties is not applied to it.
			yield return new RichTextRun { Text = Environment.NewLine };
		}
		#endregion

		#region ConvertAnchoredBlock

		private static IEnumerable<RichTextElement> ConvertAnchoredBlock(AnchoredBlock block, ConverterSettings converterSettings)
		{
			yield break;
		}
		#endregion

		#region ConvertInlineUIContainer

		private static IEnumerable<RichTextElement> ConvertInlineUIContainer(InlineUIContainer container, ConverterSettings converterSettings)
		{
			// Only a Panel child that carries the attached flag is converted. Inside it, each
			// TextBlock child becomes an interlinear line of converted inlines, and any other
			// child is skipped. Output shape: [InterlinearRun, Line, ...inlines..., End, ...,
			// End].
			if (container.Child is Panel && TextElementsToRichText.GetIsInterlinearRunElement((Panel)container.Child))
			{
				yield return new RichTextInterlinearRun();

				using (converterSettings.IsTopLevelTextElement.SetValue(false))
				{
					foreach (object child in ((Panel)container.Child).Children)
					{
						TextBlock textBlock = child as TextBlock;
						if (textBlock != null)
						{
							yield return new RichTextInterlinearLine();

							foreach (Inline inline in textBlock.Inlines)
							{
								foreach (RichTextElement item in ConvertInline(inline, converterSettings))
								{
									yield return item;
								}
							}

							yield return new RichTextEndElement();
						}
					}
				}

				yield return new RichTextEndElement();

				yield break;
			}

			yield break;
		}
		#endregion

		#region ConvertListItem

		private static IEnumerable<RichTextElement> ConvertListItem(ListItem item, ConverterSettings converterSettings)
		{
			// Content properties come first. After that, the item's own margin, padding and border
			// thickness are read from the ListItem properties, because RichTextListItem does not
			// go through the bordered-block chain.
			RichTextListItem listItem = ConvertContentProperties(item, new RichTextListItem(), converterSettings);

			var margin = DependencyObjectUtility.CastLocalValue<Thickness?>(item, ListItem.MarginProperty);
			if (margin != null)
			{
				listItem.Margin = ConvertThickness(margin.Value);
			}

			var padding = DependencyObjectUtility.CastLocalValue<Thickness?>(item, ListItem.PaddingProperty);
			if (padding != null)
			{
				listItem.Padding = ConvertThickness(padding.Value);
			}

			var borderThickness = DependencyObjectUtility.CastLocalValue<Thickness?>(item, ListItem.BorderThicknessProperty);
			if (borderThickness != null)
			{
				listItem.BorderThickness = ConvertThickness(borderThickness.Value);
			}

			yield return (listItem);

			using (converterSettings.IsTopLevelTextElement.SetValue(false))
			{
				foreach (Block block in item.Blocks)
				{
					foreach (RichTextElement convertedItem in ConvertBlock(block, converterSettings))
					{
						yield return convertedItem;
					}
				}
			}

			yield return new RichTextEndElement();
		}
		#endregion

		#region ConvertTableCell

		private static IEnumerable<RichTextElement> ConvertTableCell(TableCell cell, ConverterSettings converterSettings)
		{
			// A cell gets only the content properties; its blocks are converted recursively, so
			// nested tables and lists inside cells are supported.
			yield return ConvertContentProperties(cell, new RichTextTableCell(), converterSettings);

			using (converterSettings.IsTopLevelTextElement.SetValue(false))
			{
				foreach (Block block in cell.Blocks)
				{
					foreach (RichTextElement item in ConvertBlock(block, converterSettings))
					{
						yield return item;
					}
				}
			}

			yield return new RichTextEndElement();
		}
		#endregion

		#region ConvertTableRow

		private static IEnumerable<RichTextElement> ConvertTableRow(TableRow row, ConverterSettings converterSettings)
		{
			// A row likewise gets only the content properties. Its cells are then emitted in
			// order, each as its own open/end pair.
			yield return ConvertContentProperties(row, new RichTextTableRow(), converterSettings);

			using (converterSettings.IsTopLevelTextElement.SetValue(false))
			{
				foreach (TableCell cell in row.Cells)
				{
					foreach (RichTextElement item in ConvertTableCell(cell, converterSettings))
					{
						yield return item;
					}
				}
			}

			yield return new RichTextEndElement();
		}
		#endregion

		#region ConvertContentProperties

		/// <summary>
		/// Copies formatting onto 'content' one property at a time. A property is written only when
		/// CastLocalValue returns a non-null value, so anything left unset keeps the default of the
		/// RichText element. It returns the same instance, which lets the *Properties methods
		/// chain.
		/// </summary>
		private static T ConvertContentProperties<T>(TextElement element, T content, ConverterSettings converterSettings) where T : RichTextContent
		{
			// The RichText language attached property takes priority over the XmlLanguage. The
			// XmlLanguage is used only when no RichText language is found.
			LanguageName? language = DependencyObjectUtility.CastLocalValue<LanguageName?>(element, RichTextToTextElements.RichTextLanguageProperty);
			if (language != null)
			{
				content.Language = language;
			}
			else
			{
				XmlLanguage xmlLanguage = DependencyObjectUtility.CastLocalValue<XmlLanguage>(element, FrameworkElement.LanguageProperty);
				if (xmlLanguage != null)
				{
					content.Language = new LanguageName(xmlLanguage.IetfLanguageTag);
				}
			}

			FontFamily fontFamily = DependencyObjectUtility.CastLocalValue<FontFamily>(element, TextElement.FontFamilyProperty);
			if (fontFamily != null)
			{
				content.FontFamily = fontFamily.Source;
			}

			double? fontSize = DependencyObjectUtility.CastLocalValue<double?>(element, TextElement.FontSizeProperty);
			if (fontSize != null)
			{
				// WPF font sizes are in device-independent units; LengthUtility.PixelsToPoints
				// converts them so that the RichText size is stored in points.
				content.FontSize = LengthUtility.PixelsToPoints(fontSize.Value);
			}

			FontWeight? fontWeight = DependencyObjectUtility.CastLocalValue<FontWeight?>(element, TextElement.FontWeightProperty);
			if (fontWeight != null)
			{
				// Bold is a threshold test on the weight: SemiBold (600) gives false, while Bold
				// (700) and heavier, such as Black (900), give true.
				content.FontBold = fontWeight.Value >= FontWeights.Bold;
			}

			FontStyle? fontStyle = DependencyObjectUtility.CastLocalValue<FontStyle?>(element, TextElement.FontStyleProperty);
			if (fontStyle != null)
			{
				// Any style other than Normal counts as italic, so both Italic and Oblique set
				// FontItalic.
				content.FontItalic = fontStyle.Value != FontStyles.Normal;
			}

			SolidColorBrush foreground = DependencyObjectUtility.CastLocalValue<SolidColorBrush>(element, TextElement.ForegroundProperty);
			if (foreground != null)
			{
				// The ARGB channels are copied one to one. For example, a brush color of A=128,
				// R=255, G=0, B=0 becomes Color32.FromArgb(128, 255, 0, 0).
				content.FontColor = Color32.FromArgb(foreground.Color.A, foreground.Color.R, foreground.Color.G, foreground.Color.B);
			}

			SolidColorBrush background = DependencyObjectUtility.CastLocalValue<SolidColorBrush>(element, TextElement.BackgroundProperty);
			if (background != null)
			{
				content.BackgroundColor = Color32.FromArgb(background.Color.A, background.Color.R, background.Color.G, background.Color.B);
			}

			FontVariants? fontVariants = DependencyObjectUtility.CastLocalValue<FontVariants?>(element, Typography.VariantsProperty);
			if (fontVariants != null)
			{
				// Only Subscript and Superscript carry over; every other variant that is set is
				// stored as Normal.
				content.FontVariant = fontVariants == FontVariants.Subscript || fontVariants == FontVariants.Superscript
					? fontVariants == FontVariants.Subscript
						? RichTextFontVariant.Subscript
						: RichTextFontVariant.Superscript
					: RichTextFontVariant.Normal;
			}

			FontCapitals? fontCapitals = DependencyObjectUtility.CastLocalValue<FontCapitals?>(element, Typography.CapitalsProperty);
			if (fontCapitals != null)
			{
				// Titling, AllSmallCaps and SmallCaps map to their RichText counterparts. Any
				// other capitals value that is set, such as PetiteCaps, is stored as Normal.
				content.FontCapitals = fontCapitals == FontCapitals.Titling || fontCapitals == FontCapitals.AllSmallCaps || fontCapitals == FontCapitals.SmallCaps
					? fontCapitals == FontCapitals.Titling
						? RichTextFontCapitals.Titling
						: fontCapitals == FontCapitals.AllSmallCaps || fontCapitals == FontCapitals.SmallCaps
						? fontCapitals == FontCapitals.AllSmallCaps
							? RichTextFontCapitals.AllSmallCaps
							: RichTextFontCapitals.SmallCaps
						: RichTextFontCapitals.Normal
					: RichTextFontCapitals.Normal;
			}

			FlowDirection? flowDirection = DependencyObjectUtility.CastLocalValue<FlowDirection?>(element, FrameworkElement.FlowDirectionProperty);
			if (flowDirection != null)
			{
				// A set value other than RightToLeft is stored as LeftToRight.
				RichTextFlowDirection direction = flowDirection == FlowDirection.RightToLeft
					? RichTextFlowDirection.RightToLeft
					: RichTextFlowDirection.LeftToRight;

				content.FlowDirection = direction;
			}

			FontNumeralStyle? fontNumeralStyle = DependencyObjectUtility.CastLocalValue<FontNumeralStyle?>(element, Typography.NumeralStyleProperty);
			if (fontNumeralStyle != null)
			{
				// Lining and OldStyle are kept, and every other numeral style is stored as Normal.
				content.FontNumeralStyle = fontNumeralStyle == FontNumeralStyle.Lining || fontNumeralStyle == FontNumeralStyle.OldStyle
					? (fontNumeralStyle == FontNumeralStyle.Lining
						? RichTextFontNumeralStyle.Lining
						: RichTextFontNumeralStyle.OldStyle)
					: RichTextFontNumeralStyle.Normal;
			}

			// Decorations are reduced to two flags. Any underline entry sets HasUnderline and any
			// strikethrough entry sets HasStrikethrough; overline and baseline entries are
			// ignored.
			TextDecorationCollection decorations = GetTextDecorations(element);
			if (decorations != null)
			{
				foreach (TextDecoration decoration in decorations)
				{
					if (decoration.Location == TextDecorationLocation.Underline)
					{
						content.HasUnderline = true;
					}
					else if (decoration.Location == TextDecorationLocation.Strikethrough)
					{
						content.HasStrikethrough = true;
					}
				}
			}

			// Inherited values are added only for the element passed to Convert; descendants run
			// with the flag false. Values already taken from the element's own settings above are
			// never overwritten.
			if (converterSettings.IsTopLevelTextElement.Value)
			{
				if (converterSettings.Settings.IncludeInheritedFontSize)
				{
					if (content.FontSize == null)
					{
						// element.FontSize is the effective value, which can come from an
						// ancestor. It goes through the same pixel-to-point conversion as a size
						// set on the element itself.
						content.FontSize = LengthUtility.PixelsToPoints(element.FontSize);
					}
				}

				if (converterSettings.Settings.IncludeInheritedFontFamily && content.FontFamily == null)
				{
					content.FontFamily = element.FontFamily.Source;
				}
			}

			return content;
		}
		#endregion

		#region ConvertBlockProperties

		private static T ConvertBlockProperties<T>(Block element, T content, ConverterSettings converterSettings) where T : RichTextBlock
		{
			// Center, Right and Justify map one to one. Any other alignment that is set is stored
			// as Left.
			TextAlignment? textAlignment = DependencyObjectUtility.CastLocalValue<TextAlignment?>(element, Block.TextAlignmentProperty);
			if (textAlignment != null)
			{
				content.TextAlignment = textAlignment == TextAlignment.Center || textAlignment == TextAlignment.Right || textAlignment == TextAlignment.Justify
					? textAlignment == TextAlignment.Center
						? RichTextAlignment.Center
						: textAlignment == TextAlignment.Right || textAlignment == TextAlignment.Justify
						? textAlignment == TextAlignment.Right
							? RichTextAlignment.Right
							: RichTextAlignment.Justify
						: RichTextAlignment.Left
					: RichTextAlignment.Left;
			}

			// Alignment is written before the content properties; the two touch different members,
			// so this order loses nothing.
			return ConvertContentProperties(element, content, converterSettings);
		}
		#endregion

		#region ConvertBorderedBlockProperties

		private static T ConvertBorderedBlockProperties<T>(Block element, T content, ConverterSettings converterSettings) where T : RichTextBorderedBlock
		{
			// Thicknesses are read through the Block properties and converted side by side. The
			// chain then continues to alignment and content properties.
			var margin = DependencyObjectUtility.CastLocalValue<Thickness?>(element, Block.MarginProperty);
			if (margin != null)
			{
				content.Margin = ConvertThickness(margin.Value);
			}

			var padding = DependencyObjectUtility.CastLocalValue<Thickness?>(element, Block.PaddingProperty);
			if (padding != null)
			{
				content.Padding = ConvertThickness(padding.Value);
			}

			var borderThickness = DependencyObjectUtility.CastLocalValue<Thickness?>(element, Block.BorderThicknessProperty);
			if (borderThickness != null)
			{
				content.BorderThickness = ConvertThickness(borderThickness.Value);
			}


			return ConvertBlockProperties(element, content, converterSettings);
		}
		#endregion

		#region ConvertParagraphProperties

		private static RichTextParagraph ConvertParagraphProperties(Paragraph element, RichTextParagraph content, ConverterSettings converterSettings)
		{
			// KeepWithNext and TextIndent are copied unchanged. The paragraph then goes through
			// the bordered-block, block and content chain.
			bool? keepWithNext = DependencyObjectUtility.CastLocalValue<bool?>(element, Paragraph.KeepWithNextProperty);
			if (keepWithNext != null)
			{
				content.KeepWithNext = keepWithNext.Value;
			}

			double? textIndent = DependencyObjectUtility.CastLocalValue<double?>(element, Paragraph.TextIndentProperty);
			if (textIndent != null)
			{
				content.TextIndent = textIndent.Value;
			}

			return ConvertBorderedBlockProperties(element, content, converterSettings);
		}
		#endregion

		#region ConvertListProperties

		private static RichTextList ConvertListProperties(List element, RichTextList content, ConverterSettings converterSettings)
		{
			TextMarkerStyle? textMarkerStyle = DependencyObjectUtility.CastLocalValue<TextMarkerStyle?>(element, List.MarkerStyleProperty);
			// An unset marker style or None leaves Kind at its RichTextList default. Decimal,
			// Roman and Latin markers give Numbered, and every other marker, such as Disc or
			// Square, gives Bulleted.
			if (textMarkerStyle != null && textMarkerStyle.Value != TextMarkerStyle.None)
			{
				content.Kind = textMarkerStyle == TextMarkerStyle.Decimal ||
					textMarkerStyle == TextMarkerStyle.LowerRoman ||
					textMarkerStyle == TextMarkerStyle.UpperRoman ||
					textMarkerStyle == TextMarkerStyle.LowerLatin ||
					textMarkerStyle == TextMarkerStyle.UpperLatin
					? RichTextListKind.Numbered
					: RichTextListKind.Bulleted;
			}

			return ConvertBorderedBlockProperties(element, content, converterSettings);
		}
		#endregion

		#region GetTextDecorations

		/// <summary>
		/// Only Inline and Paragraph expose TextDecorations. Every other TextElement returns null,
		/// so the decoration flags are never set for it.
		/// </summary>
		private static TextDecorationCollection GetTextDecorations(TextElement te)
		{
			Inline inline = te as Inline;
			if (inline != null)
			{
				return inline.TextDecorations;
			}

			Paragraph paragraph = te as Paragraph;
			if (paragraph != null)
			{
				return paragraph.TextDecorations;
			}

			return null;
		}
		#endregion

		#region ConvertThickness

		private static RichTextFrameThickness ConvertThickness(Thickness thickness)
		{
			// The values are passed in Left, Top, Right, Bottom order without any unit conversion.
			return new RichTextFrameThickness(thickness.Left, thickness.Top, thickness.Right, thickness.Bottom);
		}
		#endregion
		#endregion
		#endregion

		#region Nested Types

		#region ConverterSettings

		/// <summary>
		/// Holds the state shared while one top-level element is converted: the caller's settings,
		/// and a scoped flag that starts as true. Each container switches the flag off through
		/// SetValue(false) in a using block before converting its children.
		/// </summary>
		private sealed class ConverterSettings
		{
			private readonly Scoped<bool> m_isTopLevelTextElement;
			private readonly TextElementsToRichTextSettings m_settings;

			public ConverterSettings(TextElementsToRichTextSettings settings)
			{
				m_settings = settings;

				m_isTopLevelTextElement = new Scoped<bool>(true);
			}

			public Scoped<bool> IsTopLevelTextElement
			{
				get { return m_isTopLevelTextElement; }
			}

			public TextElementsToRichTextSettings Settings
			{
				get { return m_settings; }
			}
		}
		#endregion
		#endregion
	}
	#endregion
}
