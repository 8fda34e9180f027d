namespace Sytato.Utility
{
	/// <summary>
	/// How <see cref="DictionaryUtility.MergeWith"/> treats a key that both dictionaries have.
	/// </summary>
	public enum MergeWithStrategy
	{
		/// <summary>
		/// The value of the dictionary merged in replaces the existing value.
		/// </summary>
		RightOverwritesLeft,
		AddOrOverwrite = RightOverwritesLeft,
		Replace = RightOverwritesLeft,
		RightPreference = RightOverwritesLeft,
	}
}
