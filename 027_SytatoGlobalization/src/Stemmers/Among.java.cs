/*
 * Holds one immutable table entry: a string with its length cached at construction, a substring
 * index, a result value and a bool-returning callback.
 */
namespace Sytato.Globalization.Stemmers
{
	internal sealed class Among
	{
		public delegate bool AmongCallback();

		public Among(string s, int substring_i, int result, AmongCallback callback)
		{
			Length = s.Length;
			String = s;
			SubstringIndex = substring_i;
			Result = result;
			Callback = callback;
		}

		public int Length { get; }
		public string String { get; }
		public int SubstringIndex { get; }
		public int Result { get; }
		public AmongCallback Callback { get; }
	}
}
