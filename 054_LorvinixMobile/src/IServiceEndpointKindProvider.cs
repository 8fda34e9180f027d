namespace Lorvinix.Mobile
{
	/// <summary>
	/// The kind of service endpoints the app talks to (such as "Beta"); null means the default ones.
	/// </summary>
	public interface IServiceEndpointKindProvider
	{
		string GetKind();

		void SetKind(string kind);
	}
}
