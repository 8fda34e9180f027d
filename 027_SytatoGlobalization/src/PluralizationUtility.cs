/*
 * Picks a pluralized resource string for a count and formats it with the given arguments. The
 * culture's language selects a rule that maps the count to a plural category. The category's name
 * is appended to the prefix to form a resource key, and the bare prefix is used when that key has
 * no string. Languages without an entry use the one/other rule.
 */
using System;
using System.Collections.Generic;
using System.Resources;
using Sytato.Utility;

namespace Sytato.Globalization
{
	[ObjectiveCVisible]
	public static class PluralizationUtility
	{
		public static string GetPluralizedDisplayText(this ResourceManager resourceManager, string namePrefix, int value, params object[] args)
		{
			return GetPluralizedDisplayText(resourceManager, Culture.Current, namePrefix, value, args);
		}

		public static string GetPluralizedDisplayText(this ResourceManager resourceManager, Culture culture, string namePrefix, int value, params object[] args)
		{
			// The lookup uses only the language part of the culture's name. For example, 1 in
			// English reads prefix_One and 0 reads prefix_Other.
			var ruleKind = s_rules.GetValueOrDefault(culture.LanguageName.Language, s_defaultRules)(value);
			string message = resourceManager.GetString(namePrefix + "_" + ruleKind, culture.ResourceCultureInfo) ?? resourceManager.GetString(namePrefix, culture.ResourceCultureInfo);
			return culture.Format(message, args);
		}

		private enum PluralizationRuleKind
		{
			Other,
			One,
		}

		private static PluralizationRuleKind CalculateRuleOneOther(int value)
		{
			return value == 1 ? PluralizationRuleKind.One : PluralizationRuleKind.Other;
		}

		private static PluralizationRuleKind CalculateRuleFr(int value)
		{
			// Zero and one both count as One, so 0 in French reads prefix_One. Negative values
			// fall to Other.
			return value >= 0 && value < 2 ? PluralizationRuleKind.One : PluralizationRuleKind.Other;
		}

		private static PluralizationRuleKind CalculateRuleOther(int value)
		{
			return PluralizationRuleKind.Other;
		}

		private static readonly Dictionary<string, Func<int, PluralizationRuleKind>> s_rules = new Dictionary<string, Func<int, PluralizationRuleKind>>
		{
			{ "af", CalculateRuleOneOther },
			{ "de", CalculateRuleOneOther },
			{ "en", CalculateRuleOneOther },
			{ "es", CalculateRuleOneOther },
			{ "fr", CalculateRuleFr },
			{ "it", CalculateRuleOneOther },
			{ "ko", CalculateRuleOther },
			{ "nl", CalculateRuleOneOther },
			{ "pt", CalculateRuleOneOther },
			{ "sv", CalculateRuleOneOther },
			{ "zh-Hans", CalculateRuleOther },
			{ "zh-Hant", CalculateRuleOther },
		};

		private static readonly Func<int, PluralizationRuleKind> s_defaultRules = CalculateRuleOneOther;
	}
}
