using System;

namespace JetBrains.Annotations
{
	/// <summary>
	/// Indicates that the items of the marked collection, task or lazy value can never be <c>null</c>.
	/// </summary>
	[AttributeUsage(AttributeTargets.Method | AttributeTargets.Parameter | AttributeTargets.Property | AttributeTargets.Delegate | AttributeTargets.Field)]
	public sealed class ItemNotNullAttribute : Attribute
	{
	}
}
