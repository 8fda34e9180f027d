/*
 * Abstract base for stores that read and write user input text by string id.
 */
using Sytato.Utility;

namespace Sytato.DigitalLibrary.UserInputData
{
	[ObjectiveCVisible]
	public abstract class UserInputDataSource : DisposableService
	{
		public abstract string GetInputValue(string strId);
		public abstract void SetInputValue(string strId, string strValue);
	}
}
