/*
 * In-memory user input store backed by a dictionary: unknown ids read back as an empty string, and
 * each write replaces any earlier value.
 */
using System.Collections.Generic;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.UserInputData
{
	class UserInputDictionaryDataSource : UserInputDataSource
	{
		public override string GetInputValue(string  strId)
		{
			return m_dictionary.GetValueOrDefault(strId) ?? string.Empty;
		}

		public override void SetInputValue(string strId, string strValue)
		{
			m_dictionary[strId] = strValue;
		}

		readonly Dictionary<string, string>  m_dictionary = new Dictionary<string, string>();
	}
}
