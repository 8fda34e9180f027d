/*
 * Reads a visual filter from its XML form into a VisualFilterSyncItem and tells built-in style
 * names from user-created ones. LoadFromXml returns null unless both search-kind and queries are
 * present. Otherwise it builds the item from required and optional child elements, using the
 * caller's getStylePathFromName to turn style names into paths. The private helpers fetch required
 * elements and attributes and throw FormatException when one is missing. The static constructor
 * fills the style-name set once, before either public method can read it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Sytato.Utility;
using Lorvinix.Documents.Contracts.ResourceLists;

namespace Lorvinix.Documents.Contracts.VisualFilters
{
	public sealed class VisualFiltersUtility
	{
		/// <summary>
		/// Filled only by the static constructor; its default comparer makes lookups ordinal and
		/// case-sensitive.
		/// </summary>
		private static readonly HashSet<string> s_systemStyleNames;
		public static VisualFilterSyncItem LoadFromXml(string xml, Func<string, string> getStylePathFromName)
		{
			VisualFilterSyncItem visualFilter = null;			
			// XElement.Parse throws on malformed XML, so bad input fails here before any field is
			// read.
			var element = XElement.Parse(xml);
			
			var searchKind = element.Element("search-kind");
			var queries = element.Element("queries");
			// Without both search-kind and queries the method returns null instead of throwing,
			// and no later required element is checked.
			if (searchKind != null && queries != null)
			{
				// SearchKind parsing throws on an unknown name; match-case and
				// match-all-word-forms are optional, so a missing one gives null, while a present
				// but non-boolean value makes bool.Parse throw.
				visualFilter = new VisualFilterSyncItem
				{
					SearchKind = EnumUtility.Parse<VisualFilterSearchKind>(searchKind.Value, CaseSensitivity.Normal),
					MatchCase = element.Element("match-case").IfNotNull(x => (bool?) bool.Parse(x.Value)),
					MatchForms = element.Element("match-all-word-forms").IfNotNull(x => (bool?) bool.Parse(x.Value))
				};

				var range = element.Element("reference-range");
				if (range != null)
				{
					var rangeInfo = new VisualFilterRange();

					// The element's text is read as a ParametersDictionary, and Title, References
					// and IsUserDefined must all be present, each checked in turn.
					var parsedRange = new ParametersDictionary(range.Value);

					string value;
					if (!parsedRange.TryGetValue("Title", out value))
					{
						throw CreateMissingAttributeException("Title", "reference-range");
					}
					rangeInfo.Title = value;

					if (!parsedRange.TryGetValue("References", out value))
					{
						throw CreateMissingAttributeException("References", "reference-range");
					}
					// Splitting on single spaces leaves empty entries for repeated spaces, and
					// RemoveWhere drops them: "a  b" becomes a and b, and an all-blank value
					// becomes an empty list.
					var references = new List<string>(value.Split(' '));
					references.RemoveWhere(string.IsNullOrEmpty);
					// NullIfEmpty turns an empty list into null, which VisualFilterRange.Validate
					// requires.
					rangeInfo.References = references.ToReadOnlyCollection().NullIfEmpty();

					if (!parsedRange.TryGetValue("IsUserDefined", out value))
					{
						throw CreateMissingAttributeException("IsUserDefined", "reference-range");
					}
					rangeInfo.IsUserDefined = bool.Parse(value);
					visualFilter.Range = rangeInfo;
				}

				// saved-resource-list-provider is required: when it is missing,
				// GetRequiredElementValue throws even though the range has already been set.
				visualFilter.ResourceList = ResourceList.LoadFromParametersDictionary(new ParametersDictionary(GetRequiredElementValue(element, "saved-resource-list-provider")));

				// Optional; the morphology text is stored as is, or null when the element is
				// absent.
				visualFilter.Morph = element.Element("selected-morphology").IfNotNull(x => x.Value);

				var selectedMarkupAndFields = element.Element("selected-markup-and-fields");
				if (selectedMarkupAndFields != null)
				{
					var selection = new VisualFilterSelection();
					// Tokens before a ";" are style names; tokens after it are field names.
					bool isFieldsSection = false;
					var fields = new List<string>();
					var styles = new List<string>();
					// Example: "BoldText Box ; F1 F2 # x" yields styles from
					// getStylePathFromName("BoldText") and getStylePathFromName("Box"), fields F1
					// and F2, and x is never read because "#" ends the loop.
					foreach (string token in selectedMarkupAndFields.Value.SplitOnWhitespace())
					{
						// Semicolon introduces field section.
						if (token == ";")
							isFieldsSection = true;

						// Pound sign terminates the fields selection.
						else if (token == "#")
							break;

						else if (isFieldsSection)
							fields.Add(token);

						else if (token != "")
							styles.Add(getStylePathFromName(token));
					}
					// Empty lists become null, matching VisualFilterSelection.Validate.
					selection.Styles = styles.AsReadOnly().NullIfEmpty();
					selection.Fields = fields.AsReadOnly().NullIfEmpty();
					// A selection with neither styles nor fields is dropped, so Selection stays
					// null.
					visualFilter.Selection = (selection.Styles == null && selection.Fields == null) ? null : selection;
				}

				// Every child of queries becomes one query, whatever its element name.
				var queriesElements = queries.Elements().Select(delegate(XElement queryElement)
				{
					// formatting-style and text are both required; empty results become null, as
					// VisualFilterQuery.Validate rejects empty strings.
					return new VisualFilterQuery
					{
						Style = getStylePathFromName(GetRequiredAttributeValue(queryElement, "formatting-style")).NullIfEmpty(),
						Text = GetRequiredElementValue(queryElement, "text").NullIfEmpty()
					};
				}).ToList();

				// ToList has already run the delegate for every query, so a missing attribute or
				// element throws inside LoadFromXml, not on later reads.
				visualFilter.Queries = queriesElements.AsReadOnly();
			}

			return visualFilter;
		}

		/// <summary>
		/// Exact, case-sensitive match: "BoldText" is a system style, while "boldtext" or any name
		/// not in the set is not.
		/// </summary>
		public static bool IsSystemStyleName(string styleName)
		{
			return s_systemStyleNames.Contains(styleName);
		}

		/// <summary>
		/// Returns the named child or throws the missing-element FormatException.
		/// </summary>
		private static XElement GetRequiredElement(XElement fatherElement, string elementName)
		{
			var requiredElement = fatherElement.Element(elementName);
			if (requiredElement == null)
			{
				throw CreateMissingElementException(elementName);
			}

			return requiredElement;
		}

		private static string GetRequiredElementValue(XElement fatherElement, string elementName)
		{
			return GetRequiredElementValue(fatherElement, elementName, x => x);
		}

		/// <summary>
		/// transform runs only after the element is found, on its Value, which includes all
		/// descendant text.
		/// </summary>
		private static T GetRequiredElementValue<T>(XElement fatherElement, string elementName, Func<string, T> transform)
		{
			var requiredElement = fatherElement.Element(elementName);
			if (requiredElement == null)
			{
				throw CreateMissingElementException(elementName);
			}

			return transform(requiredElement.Value);
		}

		private static string GetRequiredAttributeValue(XElement element, string attributeName)
		{
			return GetRequiredAttributeValue(element, attributeName, str => str);
		}

		/// <summary>
		/// Throws a FormatException naming both the attribute and the element's local name when the
		/// attribute is missing.
		/// </summary>
		private static T GetRequiredAttributeValue<T>(XElement element, string attributeName, Func<string,T> transform)
		{
			var attribute = element.Attribute(attributeName);
			if (attribute == null || attribute.Value == null)
			{
				throw CreateMissingAttributeException(attributeName, element.Name.LocalName);
			}

			return transform(attribute.Value);
		}

		private static FormatException CreateMissingElementException(string element)
		{
			return new FormatException("Missing element \"" + element + "\" in XML word find source.");
		}

		private static FormatException CreateMissingAttributeException(string attribute, string element)
		{
			return new FormatException("Missing attribute \"" + attribute + "\" in element \"" + element + "\" in XML word find source.");
		}

		/// <summary>
		/// Runs once, before the first use of the class, so IsSystemStyleName always sees the full
		/// set.
		/// </summary>
		static VisualFiltersUtility()
		{
			// These are the "official" style names for system-defined user presentation styles.
			// Any style whose name does not appear in this list is treated as a user-created style.
			s_systemStyleNames = new HashSet<string>();

			// User color - foreground colors
			s_systemStyleNames.Add("BlueForeground");
			s_systemStyleNames.Add("BrownForeground");
			s_systemStyleNames.Add("GrayForeground");
			s_systemStyleNames.Add("GreenForeground");
			s_systemStyleNames.Add("OrangeForeground");
			s_systemStyleNames.Add("PinkForeground");
			s_systemStyleNames.Add("PurpleForeground");
			s_systemStyleNames.Add("RedForeground");
			s_systemStyleNames.Add("YellowForeground");

			// System color - only used in legacy searches
			s_systemStyleNames.Add("Blue");
			s_systemStyleNames.Add("Green");
			s_systemStyleNames.Add("Orange");
			s_systemStyleNames.Add("Purple");
			s_systemStyleNames.Add("Red");
			s_systemStyleNames.Add("Yellow");

			// User formatting
			s_systemStyleNames.Add("AllCaps");
			s_systemStyleNames.Add("BlueUnderline");
			s_systemStyleNames.Add("BoldText");
			s_systemStyleNames.Add("Box");
			s_systemStyleNames.Add("Brackets");
			s_systemStyleNames.Add("ColorBox");
			s_systemStyleNames.Add("DoubleBox");
			s_systemStyleNames.Add("DoubleUnderline");
			s_systemStyleNames.Add("Exclamation");
			s_systemStyleNames.Add("GreenUnderline");
			s_systemStyleNames.Add("InlinePointers");
			s_systemStyleNames.Add("LargeText");
			s_systemStyleNames.Add("LeftMarginBarRed");
			s_systemStyleNames.Add("LeftMarginPointer");
			s_systemStyleNames.Add("NewlineBeforeAndAfter");
			s_systemStyleNames.Add("OnFire");
			s_systemStyleNames.Add("OrangeOutline");
			s_systemStyleNames.Add("OrangeWavyUnderline");
			s_systemStyleNames.Add("Outline");
			s_systemStyleNames.Add("PencilUnderline");
			s_systemStyleNames.Add("Question");
			s_systemStyleNames.Add("RedUnderline");
			s_systemStyleNames.Add("Shadow");
			s_systemStyleNames.Add("Strike");
			s_systemStyleNames.Add("TripleUnderline");
			s_systemStyleNames.Add("YellowGlow");

			// User highlighting
			s_systemStyleNames.Add("BlueHighlighter");
			s_systemStyleNames.Add("BrownHighlighter");
			s_systemStyleNames.Add("GrayHighlighter");
			s_systemStyleNames.Add("GreenHighlighter");
			s_systemStyleNames.Add("OrangeHighlighter");
			s_systemStyleNames.Add("PinkHighlighter");
			s_systemStyleNames.Add("PurpleHighlighter");
			s_systemStyleNames.Add("RedHighlighter");
			s_systemStyleNames.Add("YellowHighlighter");

			// Word study
			s_systemStyleNames.Add("Atonement");
			s_systemStyleNames.Add("Believe");
			s_systemStyleNames.Add("Bless");
			s_systemStyleNames.Add("Blood");
			s_systemStyleNames.Add("ComingOfTheLord");
			s_systemStyleNames.Add("Covenant");
			s_systemStyleNames.Add("Cry");
			s_systemStyleNames.Add("Curse");
			s_systemStyleNames.Add("DayOfTheLord");
			s_systemStyleNames.Add("Death");
			s_systemStyleNames.Add("EternalLife");
			s_systemStyleNames.Add("God");
			s_systemStyleNames.Add("Gospel");
			s_systemStyleNames.Add("Grace");
			s_systemStyleNames.Add("Holy");
			s_systemStyleNames.Add("HolySpirit");
			s_systemStyleNames.Add("Israel");
			s_systemStyleNames.Add("JesusChrist");
			s_systemStyleNames.Add("Kingdom");
			s_systemStyleNames.Add("Land");
			s_systemStyleNames.Add("Law");
			s_systemStyleNames.Add("Listen");
			s_systemStyleNames.Add("Love");
			s_systemStyleNames.Add("Location");
			s_systemStyleNames.Add("Nations");
			s_systemStyleNames.Add("Pray");
			s_systemStyleNames.Add("Redeem");
			s_systemStyleNames.Add("Remnant");
			s_systemStyleNames.Add("Righteous");
			s_systemStyleNames.Add("Sign");
			s_systemStyleNames.Add("Sin");
			s_systemStyleNames.Add("Suffer");
			s_systemStyleNames.Add("Tabernacle");
			s_systemStyleNames.Add("Wrath");
		}
	}
}
