namespace Sytato.DigitalLibrary.Synchronization
{
	/// <summary>
	/// Container object representing UserInput metadata.
	/// </summary>
	public sealed class UserInputMetadata : SyncItemMetadata
	{
		#region Private member data
		/// <summary>
		/// No GetUpgrade override, so content written in an older schema than 5 depends entirely on
		/// the base class for an upgrade.
		/// </summary>
		private const int c_nSchemaVersion = 5;
		private const string c_strItemType = "UserInputs";
		#endregion

		#region Properties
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
		/// Gets the component conflict resolution strategy.
		/// </summary>
		/// <remarks>
		/// This value should never change once the component is published.
		/// </remarks>
		public override ConflictResolutionStrategy ConflictResolutionStrategy
		{
			// Conflicting user inputs are resolved by overwriting.
			get { return ConflictResolutionStrategy.Overwrite; }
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
	}
}
