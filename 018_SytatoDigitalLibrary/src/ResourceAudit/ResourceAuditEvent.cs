/*
 * Lists eight audit events: three additions, one setting of initial state and four removals.
 */
namespace Sytato.DigitalLibrary.ResourceAudit
{
	public enum ResourceAuditEvent
	{
		AddedInitialState,
		AddedMetadataDownload,
		AddedResourceFile,
		SettingInitialState,
		RemovedResourceFile,
		RemovedHidden,
		RemovedMetadata,
		RemovedObsolete
	}
}
