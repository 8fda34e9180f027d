using System;
using System.Diagnostics.CodeAnalysis;

using Sytato.Globalization;
using Sytato.Utility;

namespace Sytato.DataTypes.Specific
{
	/// <summary>
	/// A data type for 'Bible Knowledgebase'.
	/// </summary>
	public sealed class BibleKnowledgebaseDataType : StringDataTypeBase
	{
		#region Constructors, fields, settings

		// Bible Hub ID prefix of a Person.
		public const string PersonIdPrefix = "#";

		// Bible Hub ID prefix of a Place.
		public const string PlaceIdPrefix = "@";

		// Bible Hub ID prefix of a Thing.
		public const string ThingIdPrefix = "$";

		// Bible Hub ID prefix of a Concept.
		public const string ConceptIdPrefix = "%";

		// Bible Hub ID prefix of an Event.
		public const string EventIdPrefix = "*";

		// Bible Hub ID prefix of a Universal Timeline Event.
		public const string UniversalTimelineIdPrefix = "tle:";

		// Bible Hub ID prefix of a Preaching Theme.
		public const string PreachingThemePrefix = "pt:";

		// Bible Hub ID prefix of a Thematic Outline.
		public const string ThematicOutlinePrefix = "to:";

		/// <summary>
		/// The graph is built on first use through Value, so loading the type does not pay for it.
		/// Only preaching-theme validation reads it.
		/// </summary>
		private static readonly LazyObject<DirectedAcyclicWordGraph> s_preachingThemeDawg
			= new LazyObject<DirectedAcyclicWordGraph>(CreatePreachingThemeDawg);

		/// <summary>
		/// The graph holds preaching-theme IDs without the "pt:" prefix, because IsValidValue looks
		/// them up after stripping it.
		/// </summary>
		private static DirectedAcyclicWordGraph CreatePreachingThemeDawg()
		{
			return DirectedAcyclicWordGraph.Load(new uint[]{ 22849,28994,33091,40260,43333,50502,54599,59720,64841,67914,70987,72012,76109,81230,82255,83280,89426,91475,99668,104789,105814,106583,110948,114028,115054,116080,117107,117876,120161,122213,123244,125039,126305,127336,129385,130412,131439,135538,136309,137573,140649,142447,143715,144740,145772,146798,148851,149876,150646,152929,157029,158063,159858,162153,163180,165231,169330,172149,173409,174437,176495,181621,182393,183652,184685,185454,186725,188783,189557,191593,193889,195941,197999,200821,202081,203109,205161,207215,207989,208997,210018,211297,213349,215400,216431,218482,222325,223589,228457,229729,234851,235877,237929,239980,241008,243060,244853,249185,250213,251240,252271,253042,254062,255081,258401,260453,261481,262255,264548,265583,266357,267363,268391,269423,270451,271720,272495,273762,274544,275553,276833,277605,278642,279660,280929,281717,282738,283759,285037,288110,291189,292982,293989,295020,296289,297314,298096,299379,301174,302197,303215,304245,305253,306531,188534,307299,308325,309601,310377,296297,311660,312685,313459,314465,315759,316530,317797,318569,319606,320879,321653,323428,323951,324979,325750,327009,328037,328809,329833,331888,333153,310380,335212,337261,338286,340336,341107,342125,343152,344175,345185,346218,347489,348275,633,349540,350323,279916,351342,353143,353402,354657,355431,356718,357746,340086,297075,358514,878,359538,360818,361587,362606,363635,364649,365669,366962,367732,368993,369778,370793,372086,372855,374113,375141,376169,376943,380018,381283,382308,383344,384371,386166,388199,389474,390499,391532,392558,393332,394354,395634,396920,397667,398958,399457,401765,402537,403813,405618,406882,408934,409961,410736,411746,412781,413793,414830,296053,415849,417123,418159,418931,882,419956,420961,423027,424301,425074,305257,427120,428140,429167,430181,432243,433269,434277,435310,436345,434292,437365,438387,439411,440434,319596,441458,442482,443491,444532,445798,446829,447600,449894,451956,452726,453998,454770,456805,457825,458868,459892,628,460914,462177,462947,465007,297058,466030,467043,427107,468079,469096,470130,471150,620,472179,473193,319604,626,474220,475239,423013,476261,477289,188530,478324,479327,488548,489584,490597,491620,492645,493669,494948,297068,353392,319852,424054,495977,497785,498799,500069,314479,613,500848,501865,502895,503916,504935,505973,506988,508021,509031,510068,511079,512095,513129,514148,515169,516197,517220,518258,188515,519265,418931,188517,520297,521319,367716,522337,523369,340067,524403,525420,526437,314469,527481,528490,340068,529766,530797,531568,437353,532591,533605,534629,535920,536692,537957,540777,541800,542818,543858,467062,544867,545889,546921,547958,548981,513131,549991,551278,552054,553061,554098,279905,555127,556133,557421,558195,559206,560227,561253,562277,563312,564334,565351,566383,567412,523372,568425,569443,513387,296044,570468,545893,875,571507,418932,552052,572520,459116,626,573556,494706,574569,509029,575556,188532,576624,319603,577647,578657,579683,580725,319592,581743,582761,584044,584818,586085,586860,587877,588901,589939,591201,591988,593006,594036,627,616,585829,342114,595305,468079,368754,596079,427105,597109,598113,380014,599143,600165,601196,602217,603241,604270,605294,606324,607558,608583,609611,610636,611661,612688,614739,615764,616535,617559,310373,618610,467061,612,614,619617,620900,405614,621651,622707,437363,623721,380012,624739,625761,626789,627827,628847,630387,630893,631913,633956,634964,405614,636005,434284,353388,637043,638057,639075,611,640104,639074,619621,641125,643183,437362,644197,645237,470113,646249,647272,648302,265325,649326,650351,651375,467308,591214,523378,652406,653428,296033,654441,655476,622,656496,368745,657505,658540,372836,320613,459875,659561,660577,458867,585833,661620,662629,375913,663666,664690,467060,665707,666741,667758,320623,545903,665704,668783,669800,310383,670817,668787,671845,672872,319607,673891,675432,675949,297074,509044,676961,677999,361587,679017,582766,361586,279653,340071,571507,680033,681065,683120,684141,685170,686196,515173,687188,688761,689267,658550,591972,615,690287,691297,693362,694382,695407,696421,697711,698482,700527,701554,542834,702575,509038,368750,703585,704624,705637,706676,707698,320628,708719,547956,670837,709727,680037,340323,716902,717935,718949,591986,719955,590945,666732,720994,722275,723062,724083,725618,547940,666739,726117,727139,494708,728174,467058,310369,729189,547942,730217,731252,732268,513125,733300,604274,734313,319602,735347,736366,737382,458853,738423,621,739433,188531,716900,740453,372852,741471,744547,745577,746605,297059,297070,747887,380022,748652,750697,751713,752751,753765,754783,513128,188526,761193,761972,368737,762991,340086,359538,372855,764261,765039,766070,470121,767090,768121,769129,770168,501857,670825,771174,772418,773444,775493,776520,777549,778576,779346,304233,626797,780398,781429,782447,427125,433253,783471,784479,786531,787561,788595,789615,790644,791669,792649,793717,722036,794740,795745,796789,797801,624,188525,799046,800076,800846,361577,319598,801897,803438,592229,803945,458851,435303,804972,805985,807235,808262,809288,810317,811344,812119,569460,372840,813175,523379,814198,815205,458859,816755,817266,706677,818247,819305,543077,820329,821360,822389,823401,585825,824421,825411,826480,458866,827504,828745,829520,831097,831596,461929,832629,833657,340082,834669,835681,427113,836707,513132,837748,838757,839781,656481,340083,840799,340078,841839,444515,842856,843873,844917,843887,845921,846953,847980,849001,850034,851039,855145,492655,296050,701558,856169,529517,360562,857203,858223,372848,188520,859246,735333,860255,467049,513139,862319,863341,864364,340076,865384,866412,354401,867410,868455,869481,870516,871539,872562,666742,873573,523364,874597,808262,875853,877902,878676,880244,880752,881781,882797,883828,885062,885834,886886,887919,888919,889923,890988,892005,893561,894060,895080,896098,897125,590948,898153,899429,843887,900197,901224,902239,904296,905330,906349,907365,908405,909413,910412,706674,911457,912488,913519,914542,915551,920676,782437,921697,295022,922727,923757,924791,925793,927046,927815,690273,145522,928865,929906,930924,931955,932969,934002,935026,591991,936037,937281,938316,939341,779602,940115,424050,941166,437358,942191,943193,944238,945266,946281,947310,460899,948326,458869,340070,949350,200809,652407,950382,951393,952425,953445,458852,954482,955493,956523,957557,295014,958564,959593,791649,960628,961651,962668,963683,652393,782433,964723,297065,872557,965740,966761,967796,968812,969839,970855,327788,889955,971850,972901,973934,161897,974965,975982,976996,349284,978030,979011,980073,981103,668789,319597 });
		}
		#endregion

		#region Factory Methods

		/// <summary>
		/// Creates a new instance of this type given a reference to the associated manager and the name of this data type.
		/// </summary>
		/// <param name="dtm">The manager asking for the instance.</param>
		/// <param name="strName">The name of this data type.</param>
		/// <returns>
		/// A newly created instance of this data type.
		/// </returns>
		/// <remarks>
		/// The factory (<see cref="Factory.DataType.CreateDelegate" />) will be called in an uninitialized instance.
		/// <para>Do not call any properties or methods that require a fully initialized instance.</para>
		/// <para>This includes <see cref="DataTypeManager.GetString(DataTypeReference)" /> and other related methods,
		/// along with all methods on <see cref="StandardDataType{T}" /> and derived classes.</para>
		/// </remarks>
		public static DataType Create(DataTypeManager dtm, string strName)
		{
			// Initialize runs before the instance is handed to the manager, so callers never
			// receive an uninitialized data type.
			BibleKnowledgebaseDataType dt = new BibleKnowledgebaseDataType(strName);
			dt.Initialize();
			return dt;
		}

		/// <summary>
		/// Forcefully creates a reference of this type.
		/// </summary>
		/// <param name="bkId">A Bible Knowledgebase ID.</param>
		/// <returns>
		/// A new instance of this reference.
		/// </returns>
		public BibleKnowledgebaseReference CreateReference(string bkId)
		{
			// The cast holds because TryCreateReferenceCore here only ever builds
			// BibleKnowledgebaseReference instances.
			return (BibleKnowledgebaseReference) base.CreateReference(bkId);
		}

		/// <summary>
		/// Attempts to create a reference of this type using the given string, and returns null if it fails.
		/// </summary>
		/// <param name="bkId">A Bible Knowledgebase ID.</param>
		/// <returns>
		/// A new instance of this reference.
		/// </returns>
		public BibleKnowledgebaseReference TryCreateReference(string bkId)
		{
			// A null result for an invalid ID passes through the cast unchanged.
			return (BibleKnowledgebaseReference) base.TryCreateReference(bkId);
		}

		/// <summary>
		/// Converts the given string into a reference to this data type.
		/// </summary>
		/// <param name="str">The string to convert.</param>
		/// <returns>
		/// A reference to this data type constructed from the given string.
		/// </returns>
		/// <exception cref="System.FormatException">Thrown if the string could not be converted.</exception>
		public new BibleKnowledgebaseReference LoadReference(string str)
		{
			// Like the overloads below, this relies on every reference this type creates being a
			// BibleKnowledgebaseReference.
			return (BibleKnowledgebaseReference) base.LoadReference(str);
		}
		/// <summary>
		/// Converts the given byte buffer into a reference to this data type.
		/// </summary>
		/// <param name="aby">The buffer to convert.</param>
		/// <returns>
		/// A new instance of this type constructed from the given byte buffer.
		/// </returns>
		public new BibleKnowledgebaseReference LoadReference(byte[] aby)
		{
			return (BibleKnowledgebaseReference) base.LoadReference(aby);
		}
		/// <summary>
		/// Converts a <see cref="byte" /> array into an equivalent reference using the given offset in the <paramref name="aby" /> array.
		/// </summary>
		/// <param name="aby">A byte array of data.</param>
		/// <param name="nOffset">The offset in <paramref name="aby" /> to read, and updated to where the method left off.</param>
		/// <param name="nBytesRead">The amount of bytes read from the buffer.</param>
		/// <returns>
		/// A reference constructed from the given data array.
		/// </returns>
		/// <exception cref="System.FormatException"><paramref name="aby" /> did not contain a valid encoding of this data type.</exception>
		public new BibleKnowledgebaseReference LoadReference(byte[] aby, int nOffset, out int nBytesRead)
		{
			return (BibleKnowledgebaseReference) base.LoadReference(aby, nOffset, out nBytesRead);
		}
		#endregion

		/// <summary>
		/// Gets the kind of a value.
		/// </summary>
		/// <param name="strId">The id to parse.</param>
		/// <returns>The kind, or null if parsing failed.</returns>
		public static BibleKnowledgebaseKind? GetKind(string strId)
		{
			// Null or empty has no kind. This check also protects the Substring(0, 1) below from
			// throwing.
			if (String.IsNullOrEmpty(strId))
			{
				return null;
			}

			// Single-character prefixes are matched on the first character before the
			// multi-character ones are tried. A new multi-character prefix must not begin with #,
			// @, $, % or *, or this switch would claim it first.
			switch (strId.Substring(0, 1))
			{
			case PersonIdPrefix:
				return BibleKnowledgebaseKind.Person;

			case PlaceIdPrefix:
				return BibleKnowledgebaseKind.Place;

			case ThingIdPrefix:
				return BibleKnowledgebaseKind.Thing;

			case ConceptIdPrefix:
				return BibleKnowledgebaseKind.Concept;

			case EventIdPrefix:
				return BibleKnowledgebaseKind.Event;
			}

			// Ordinal comparison makes these prefixes case-sensitive and culture-independent, so
			// "TLE:" is not recognized.
			if (strId.StartsWith(UniversalTimelineIdPrefix, StringComparison.Ordinal))
			{
				return BibleKnowledgebaseKind.UniversalTimelineEvent;
			}
			if (strId.StartsWith(PreachingThemePrefix, StringComparison.Ordinal))
			{
				return BibleKnowledgebaseKind.PreachingTheme;
			}
			if (strId.StartsWith(ThematicOutlinePrefix, StringComparison.Ordinal))
			{
				return BibleKnowledgebaseKind.ThematicOutline;
			}

			// An unrecognized prefix yields null, and TryCreateReferenceCore then rejects the
			// value.
			return null;
		}

		/// <summary>
		/// Gets the ID prefix for a given kind.
		/// </summary>
		/// <param name="kind">The kind.</param>
		/// <returns>The prefix.</returns>
		public static string GetIdPrefix(BibleKnowledgebaseKind kind)
		{
			// This is the inverse of GetKind, so both must be extended together when a kind is
			// added.
			switch (kind)
			{
			case BibleKnowledgebaseKind.Person:
				return PersonIdPrefix;

			case BibleKnowledgebaseKind.Place:
				return PlaceIdPrefix;

			case BibleKnowledgebaseKind.Thing:
				return ThingIdPrefix;

			case BibleKnowledgebaseKind.Concept:
				return ConceptIdPrefix;

			case BibleKnowledgebaseKind.Event:
				return EventIdPrefix;

			case BibleKnowledgebaseKind.UniversalTimelineEvent:
				return UniversalTimelineIdPrefix;
			case BibleKnowledgebaseKind.PreachingTheme:
				return PreachingThemePrefix;
			case BibleKnowledgebaseKind.ThematicOutline:
				return ThematicOutlinePrefix;

			default:
				// Any kind not listed above, including undefined enum values cast from integers,
				// is rejected.
				throw new ArgumentOutOfRangeException("kind");
			}
		}

		/// <summary>
		/// Gets the alias that search syntax shows for references of a given kind in the current culture.
		/// </summary>
		/// <param name="kind">The kind.</param>
		/// <returns>The alias; the data type's primary alias, as the data type info names no alias per kind.</returns>
		public string GetPrimaryAliasForKind(BibleKnowledgebaseKind kind)
		{
			return CurrentCultureFormatInfo.PrimaryAlias;
		}

		/// <summary>
		/// Returns a reference constructed from given string data.
		/// </summary>
		/// <param name="strValue">The string to convert from.</param>
		/// <returns>
		/// A new instance of a reference to this data type created from an instance of the appropriate type.
		/// </returns>
		/// <exception cref="FormatException">Thrown if the value is not of a valid format.</exception>
		protected override StringReference TryCreateReferenceCore(string strValue)
		{
			// A value without a known prefix has no kind and is refused before any content check.
			BibleKnowledgebaseKind? kind = GetKind(strValue);
			if (kind == null || !IsValidValue(kind.Value, strValue))
			{
				return null;
			}

			return new BibleKnowledgebaseReference(this, strValue, kind.Value);
		}

		/// <summary>
		/// The constructor is private so instances only come from Create, which initializes them.
		/// </summary>
		private BibleKnowledgebaseDataType(string strName)
			: base(strName)
		{
		}

		/// <summary>
		/// Only preaching themes are checked against a list. Other kinds are accepted on their
		/// prefix alone, so "#" or "tle:" by themselves are valid unless a configured regex rejects
		/// them.
		/// </summary>
		private static bool IsValidValue(BibleKnowledgebaseKind kind, string strValue)
		{
			// Not currently specific to anything other than Theme, so check here.
			if (kind == BibleKnowledgebaseKind.PreachingTheme)
			{
				// Substring(3) strips the three-character "pt:" prefix, so "pt:abc" looks up "abc"
				// and "pt:" alone looks up an empty string. This offset must change if
				// PreachingThemePrefix changes length.
				return s_preachingThemeDawg.Value.Contains(strValue.Substring(3));
			}

			return true;
		}
	}
}
