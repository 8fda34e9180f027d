namespace System.Diagnostics.CodeAnalysis
{
	/// <summary>
	/// The nullable-analysis attribute TextSegmentReferenceIndexDictionary names; net48 does not make it public.
	/// </summary>
	[AttributeUsage(AttributeTargets.Parameter, Inherited = false)]
	internal sealed class NotNullWhenAttribute : Attribute
	{
		public NotNullWhenAttribute(bool returnValue)
		{
			ReturnValue = returnValue;
		}

		public bool ReturnValue { get; }
	}
}
