using System.Xml;

namespace Sytato.DigitalLibrary.Synchronization
{
	/// <summary>
	/// Container object representing <see cref="Sytato.DigitalLibrary.UserCreatedResource"/> metadata.
	/// </summary>
	public sealed class UserCreatedResourceContentMetadata : SyncItemMetadata
	{
		#region Private member data
		private const int c_nSchemaVersion = 2;
		private const string c_strItemType = "UserCreatedResourceContent";
		#endregion

		#region Public properties
		/// <summary>
		/// Gets the component conflict resolution strategy.
		/// </summary>
		/// <remarks>
		/// This value should never change once the component is published.
		/// </remarks>
		public override ConflictResolutionStrategy ConflictResolutionStrategy
		{
			// Conflicts on these resources are resolved by overwriting, so only one copy survives.
			get { return ConflictResolutionStrategy.Overwrite; }
		}

		/// <summary>
		/// Gets the component item type.
		/// </summary>
		/// <remarks>
		/// This value should never change once the component is published.
		/// </remarks>
		public override string ItemType
		{
			get { return c_strItemType; }
		}

		/// <summary>
		/// Gets the component schema version.
		/// </summary>
		/// <remarks>
		/// This value should never change once the component is published.
		/// </remarks>
		public override int SchemaVersion
		{
			get { return c_nSchemaVersion; }
		}
		#endregion

		#region Public methods
		//For now, we only support upgrading from v1 to v2
		public override SyncItemUpgrade GetUpgrade(XmlReader reader, int nContentSchemaVersion)
		{
			// Only schema 1 upgrades, straight to schema 2, keeping the same reader. Any other
			// older version returns null, which TryUpgrade reports as an upgrade failure.
			switch (nContentSchemaVersion)
			{
				case 1:
					return new SyncItemUpgrade(SchemaVersion, reader);

				default:
					return null;
			}
		}
		#endregion
	}
}
