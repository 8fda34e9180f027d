namespace Sytato.DigitalLibrary
{
	public enum WatermarkRestriction
	{
		CopyrightWatermark,
		NoWatermark,
		CopyrightAndUserIdWatermark
	}
}
