namespace Sytato.Utility.Threading.WorkGroups
{
	/// <summary>
	/// Placeholder so that "using Sytato.Utility.Threading.WorkGroups" (021's BiblicalThingsSection)
	/// binds; no type of the namespace is used.
	/// </summary>
	internal static class WorkGroupsNamespace
	{
	}
}
