using System;

namespace JetBrains.Annotations
{
	/// <summary>
	/// Marks publicly available API which should not be removed and so is treated as used.
	/// </summary>
	[AttributeUsage(AttributeTargets.All, Inherited = false)]
	public sealed class PublicAPIAttribute : Attribute
	{
		public PublicAPIAttribute()
		{
		}

		public PublicAPIAttribute(string comment)
		{
			Comment = comment;
		}

		public string Comment { get; private set; }
	}
}
