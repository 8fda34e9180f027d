namespace Sytato.DigitalLibrary.Metadata
{
	/// <summary>
	/// The fields of a citation record; each is stored under its two-letter lower-case name ("au", "yr", ...).
	/// </summary>
	public enum ZenmevioCitationField
	{
		None,
		FO,
		AU,
		RO,
		YR,
		AT,
		BT,
		DE,
		CT,
		ED,
		TR,
		PL,
		PR,
		PG,
		JR,
		VO,
		IS,
		DM,
		SR,
		LC,
		AB,
		KW,
		AP,
		RF,
		C1,
		C2,
	}
}
