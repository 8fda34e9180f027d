using System;
using System.Collections.Generic;
using System.Linq;
using Sytato.DigitalLibrary.GuideTransactions;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Guides
{
	/// <summary>
	/// The calls <see cref="GuideLibrary"/> makes on 018's guide store (GuideTransactions.GuideManager)
	/// with this assembly's keys: each key goes to the store in the store's form (the same saved string).
	/// </summary>
	internal static class GuideManagerUtility
	{
		/// <summary>The store's first guide for the key; none for a key of a kind the store does not hold.</summary>
		public static GuideDocumentData GetFirstGuideByTemplateAndKey(this GuideManager guideManager, string strTemplateName, GuideKey key, Func<IEnumerable<GuideKey>> fnGetAlternateKeys)
		{
			GuideTransactions.GuideKey keyStored = ToStoredKey(key);
			return keyStored == null ? null : guideManager.GetFirstGuideByTemplateAndKey(strTemplateName, keyStored,
				fnGetAlternateKeys == null ? null : () => fnGetAlternateKeys().Select(ToStoredKey).WhereNotNull());
		}

		public static IEnumerable<GuideDocumentData> GetIntersectingGuideLinks(this GuideManager guideManager, IEnumerable<GuideKey> seqKeys)
		{
			return guideManager.GetIntersectingGuideLinks(seqKeys.Select(ToStoredKey).WhereNotNull().ToList());
		}

		/// <summary>A key read back from the store in this assembly's form (null for null).</summary>
		public static GuideKey ToGuideKey(this GuideTransactions.GuideKey key)
		{
			return key == null ? null : GuideKeyUtility.LoadKeyFromString(key.SaveToString());
		}

		static GuideTransactions.GuideKey ToStoredKey(GuideKey key)
		{
			return key;
		}
	}
}
