namespace Sytato.Utility
{
	/// <summary>
	/// Helpers for resource ids ("LLS:ESV": a prefix of ASCII letters and digits, a colon, then a name).
	/// </summary>
	public static class ResourceIdUtility
	{
		/// <summary>
		/// True if the id is a non-empty prefix of ASCII letters or digits, ':', and a non-empty name
		/// without white space or control characters.
		/// </summary>
		public static bool IsLegalId(string id)
		{
			if (id == null)
				return false;
			int colon = id.IndexOf(':');
			if (colon <= 0 || colon == id.Length - 1)
				return false;
			for (int index = 0; index < id.Length; index++)
			{
				char ch = id[index];
				bool legal = index < colon ? (ch >= 'a' && ch <= 'z') || (ch >= 'A' && ch <= 'Z') || (ch >= '0' && ch <= '9') :
					index == colon || !(char.IsWhiteSpace(ch) || char.IsControl(ch));
				if (!legal)
					return false;
			}
			return true;
		}
	}
}
