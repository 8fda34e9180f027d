using System;
using System.Collections.ObjectModel;
using System.Linq;
using Sytato.Utility;

namespace Sytato.DigitalLibrary
{
	/// <summary>
	/// An entry of a resource's table of contents: its title, the position it leads to and its child
	/// entries; saved with <see cref="SaveToString"/> and loaded again through the resource.
	/// </summary>
	[ObjectiveCVisible]
	public abstract class ResourceContentsEntry : ResourceObject, IEquatable<ResourceContentsEntry>
	{
		protected ResourceContentsEntry(Resource resource)
			: base(resource)
		{
		}

		public abstract string Title { get; }

		/// <summary>
		/// The position the entry leads to.
		/// </summary>
		public abstract ResourcePosition Position { get; }

		public abstract ResourceContentsEntry Parent { get; }

		public abstract ReadOnlyCollection<ResourceContentsEntry> Children { get; }

		public bool HasChildren
		{
			get { return Children.Count != 0; }
		}

		public abstract string SaveToString();

		public abstract bool Equals(ResourceContentsEntry other);

		public override bool Equals(object obj)
		{
			return Equals(obj as ResourceContentsEntry);
		}

		public abstract override int GetHashCode();

		public override string ToString()
		{
			return Title;
		}
	}
}
