/*
 * Sorts knowledgebase identifier strings into kinds by their leading marker character or word
 * prefix. Only identifiers that have a kind and pass a validity check become
 * BibleKnowledgebaseReference objects. TryCreateReferenceCore runs GetKind and then IsValidValue.
 * Preaching themes are also looked up in a word graph that is built from an embedded table only
 * when first needed and is shared by all instances. ReadSpecializedAliasInfo overrides a
 * base-class hook and fills two dictionaries: one maps alias labels to kinds, the other maps kinds
 * to per-language alias labels.
 */
namespace Sytato.DataTypes.Specific
{
	using Sytato.Utility;
	using Sytato.Globalization;
	using Sytato.DataTypes.Core;
	using System;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.Linq;
	using Enumerable = System.Linq.Enumerable;

	public sealed class BibleKnowledgebaseDataType : StringDataTypeBase
	{
		/// <summary>
		/// The constructor is private, so this is the only way to get an instance, and Initialize
		/// has run before the type is handed out. The manager argument is not used here.
		/// </summary>
		public static DataType Create(DataTypeManager dtm, string strName)
		{
			BibleKnowledgebaseDataType dt = new BibleKnowledgebaseDataType(strName);
			dt.Initialize();
			return dt;
		}

		/// <summary>
		/// Returns null for null or empty input and for strings that match no known prefix.
		/// Matching is ordinal and case-sensitive, so "PT:abc" yields null while "pt:abc" yields
		/// PreachingTheme.
		/// </summary>
		public static BibleKnowledgebaseKind? GetKind(string strId)
		{
			if (String.IsNullOrEmpty(strId))
				return null;

			// The input is non-empty here, so taking the first character cannot throw.
			// One-character markers are tested first: "#abc" gives Person and "%abc" gives
			// Concept.
			switch (strId.Substring(0, 1))
			{
				case "#":
					return BibleKnowledgebaseKind.Person;

				case "@":
					return BibleKnowledgebaseKind.Place;

				case "$":
					return BibleKnowledgebaseKind.Thing;

				case "%":
					return BibleKnowledgebaseKind.Concept;

				case "*":
					return BibleKnowledgebaseKind.Event;

				default:
					// Any other first character falls through to the word prefixes. "tle:" is
					// tested in the default branch and the others after the switch, with the same
					// effect, because no word prefix starts with a marker character.
					if (strId.StartsWith("tle:", StringComparison.Ordinal))
						return BibleKnowledgebaseKind.UniversalTimelineEvent;
					else
						break;
			}

			if (strId.StartsWith("pt:", StringComparison.Ordinal))
				return BibleKnowledgebaseKind.PreachingTheme;

			if (strId.StartsWith("to:", StringComparison.Ordinal))
				return BibleKnowledgebaseKind.ThematicOutline;

			if (strId.StartsWith("list:", StringComparison.Ordinal))
				return BibleKnowledgebaseKind.List;

			if (strId.StartsWith("era:", StringComparison.Ordinal))
				return BibleKnowledgebaseKind.Era;

			// Strings such as "abc", or "pt" without its colon, reach this point and have no kind.
			return null;
		}

		/// <summary>
		/// Converts serialized alias records into local lookups. Records with no kind, or with a
		/// kind value not mapped below, are skipped. The continue inside the switch moves on to the
		/// next alias rather than only leaving the switch.
		/// </summary>
		protected override void ReadSpecializedAliasInfo(IEnumerable<Sytato.DataTypes.ProtoBuf.Alias> aliases)
		{
			foreach (Sytato.DataTypes.ProtoBuf.Alias alias in aliases)
			{
				if (!alias.BibleKnowledgebaseKindSpecified)
					continue;

				BibleKnowledgebaseKind kind;
				switch (alias.BibleKnowledgebaseKind)
				{
					case Sytato.DataTypes.ProtoBuf.BibleKnowledgebaseKind.Concept:
						kind = BibleKnowledgebaseKind.Concept;
						break;

					case Sytato.DataTypes.ProtoBuf.BibleKnowledgebaseKind.Event:
						kind = BibleKnowledgebaseKind.Event;
						break;

					case Sytato.DataTypes.ProtoBuf.BibleKnowledgebaseKind.Person:
						kind = BibleKnowledgebaseKind.Person;
						break;

					case Sytato.DataTypes.ProtoBuf.BibleKnowledgebaseKind.Place:
						kind = BibleKnowledgebaseKind.Place;
						break;

					// The serialized PreachingThemes value maps to the singular local
					// PreachingTheme.
					case Sytato.DataTypes.ProtoBuf.BibleKnowledgebaseKind.PreachingThemes:
						kind = BibleKnowledgebaseKind.PreachingTheme;
						break;

					case Sytato.DataTypes.ProtoBuf.BibleKnowledgebaseKind.ThematicOutline:
						kind = BibleKnowledgebaseKind.ThematicOutline;
						break;

					case Sytato.DataTypes.ProtoBuf.BibleKnowledgebaseKind.Thing:
						kind = BibleKnowledgebaseKind.Thing;
						break;

					case Sytato.DataTypes.ProtoBuf.BibleKnowledgebaseKind.UniversalTimelineEvent:
						kind = BibleKnowledgebaseKind.UniversalTimelineEvent;
						break;

					case Sytato.DataTypes.ProtoBuf.BibleKnowledgebaseKind.List:
						kind = BibleKnowledgebaseKind.List;
						break;

					case Sytato.DataTypes.ProtoBuf.BibleKnowledgebaseKind.Era:
						kind = BibleKnowledgebaseKind.Era;
						break;

					// Unrecognized serialized kinds are dropped without an error.
					default:
						continue;
				}

				// An alias with no cultures is registered for the invariant language only.
				// Otherwise it gets one language per listed culture, so three cultures produce
				// three Alias entries that share the same label.
				ReadOnlyCollection<LanguageName> languages = alias.Cultures.Count == 0 ? ListUtility.CreateReadOnlyCollection<LanguageName>(new LanguageName[] { Culture.Invariant.LanguageName }) : alias.Cultures.Select(x => new LanguageName(x)).ToReadOnlyCollection();
				string aliasValue = alias.Value;

				// Labels compare case-insensitively, so the first alias with a given label wins. A
				// later "ABC" after "abc" is ignored entirely, including its languages, even when
				// its kind differs.
				if (!m_aliasToKind.ContainsKey(aliasValue))
				{
					m_aliasToKind.Add(aliasValue, kind);
					// The per-kind list is created on the first alias of that kind and appended to
					// afterwards, one entry per language.
					m_kindToAliases.GetOrAddValue(kind, () => new List<Alias>()).AddRange(Enumerable.Select(languages, x => new Alias { Label = aliasValue, Language = x }));
				}
			}
		}

		private BibleKnowledgebaseDataType(string strName)
			: base(strName)
		{
			// OrdinalIgnoreCase makes alias labels case-insensitive, unlike the case-sensitive
			// prefix matching in GetKind.
			m_aliasToKind = new Dictionary<string, BibleKnowledgebaseKind?>(StringComparer.OrdinalIgnoreCase);
			m_kindToAliases = new Dictionary<BibleKnowledgebaseKind, List<Alias>>();
		}

		/// <summary>
		/// Returns null instead of throwing when the value has no kind or fails IsValidValue, and
		/// null or empty input also yields null through GetKind. For example, "%23abc" gets kind
		/// Concept from its leading '%', but IsValidValue then rejects it, so no reference is made.
		/// </summary>
		protected override StringReference TryCreateReferenceCore(string strValue)
		{
			BibleKnowledgebaseKind? kind = GetKind(strValue);
			if (!kind.HasValue || !IsValidValue(kind.Value, strValue))
				return null;

			BibleKnowledgebaseReference dtr = new BibleKnowledgebaseReference(this, strValue, kind.Value);
			return dtr;
		}

		/// <summary>
		/// Keyed by alias label, case-insensitively. In this type it is filled only by
		/// ReadSpecializedAliasInfo.
		/// </summary>
		private readonly Dictionary<string, BibleKnowledgebaseKind?> m_aliasToKind;
		/// <summary>
		/// For each kind, holds one entry per label and language pair, in the order the aliases
		/// were read.
		/// </summary>
		private readonly Dictionary<BibleKnowledgebaseKind, List<Alias>> m_kindToAliases;
		/// <summary>
		/// Pairs an alias label with one language it applies to.
		/// </summary>
		private sealed class Alias
		{
			public Alias()
			{
			}
			public string Label;
			public LanguageName Language;
		}

		/// <summary>
		/// Determines whether a value is valid.
		/// Some values do not translate properly into their UI equivalents and thus need to be filtered out from results (eg. search) in their general form.
		/// </summary>
		private static bool IsValidValue(BibleKnowledgebaseKind kind, string strValue)
		{
			// Preaching theme values are valid only if the part after the prefix is a known preaching theme.
			if (kind == BibleKnowledgebaseKind.PreachingTheme)
			{
				// The "pt:" prefix is three characters long, so the remainder is the theme name. A
				// bare "pt:" fails the length test, and "pt:xyz" is valid only if "xyz" is in the
				// word graph. The first such call causes the graph to be built.
				return strValue.Length > 3 && s_preachingThemeDawg.Value.Contains(strValue.Substring(3));
			}

			// URL encoded versions of '#', '$', '%', '*' and '@' followed by data are invalid.
			if (strValue.Length > 3 && strValue[0] == '%' && (strValue.StartsWithOrdinal("%23") || strValue.StartsWithOrdinal("%24") || strValue.StartsWithOrdinal("%25") || strValue.StartsWithOrdinal("%2A") || strValue.StartsWithOrdinal("%2a") || strValue.StartsWithOrdinal("%40")))
			{
				// Only strings longer than three characters are rejected: "%23" alone remains a
				// valid Concept identifier, while "%23abc" does not. The hex digit A is checked in
				// both cases because the other escapes contain only digits.
				return false;
			}

			// Every other kind, and any string that escapes none of the marker characters, needs
			// no further check.
			return true;
		}

		/// <summary>
		/// Static and lazy, so the graph is built when first requested instead of at type load, and
		/// every instance shares it.
		/// </summary>
		private static readonly LazyObject<DirectedAcyclicWordGraph> s_preachingThemeDawg = new LazyObject<DirectedAcyclicWordGraph>(CreatePreachingThemeDawg);

		private static DirectedAcyclicWordGraph CreatePreachingThemeDawg()
		{
			// The word graph is loaded from this packed table by DirectedAcyclicWordGraph.Load.
			// Nothing here checks the values, so any edit must keep the table in the layout Load
			// reads.
			return DirectedAcyclicWordGraph.Load(new uint[] { 22849u, 28994u, 33091u, 40260u, 43333u, 50502u, 54599u, 59720u, 64841u, 67914u, 70987u, 72012u, 76109u, 81230u, 82255u, 83280u, 89426u, 91475u, 99668u, 104789u, 105814u, 106583u, 110948u, 114028u, 115054u, 116080u, 117107u, 117876u, 120161u, 122213u, 123244u, 125039u, 126305u, 127336u, 129385u, 130412u, 131439u, 135538u, 136309u, 137573u, 140649u, 142447u, 143715u, 144740u, 145772u, 146798u, 148851u, 149876u, 150646u, 152929u, 157029u, 158063u, 159858u, 162153u, 163180u, 165231u, 169330u, 172149u, 173409u, 174437u, 176495u, 181621u, 182393u, 183652u, 184685u, 185454u, 186725u, 188783u, 189557u, 191593u, 193889u, 195941u, 197999u, 200821u, 202081u, 203109u, 205161u, 207215u, 207989u, 208997u, 210018u, 211297u, 213349u, 215400u, 216431u, 218482u, 222325u, 223589u, 228457u, 229729u, 234851u, 235877u, 237929u, 239980u, 241008u, 243060u, 244853u, 249185u, 250213u, 251240u, 252271u, 253042u, 254062u, 255081u, 258401u, 260453u, 261481u, 262255u, 264548u, 265583u, 266357u, 267363u, 268391u, 269423u, 270451u, 271720u, 272495u, 273762u, 274544u, 275553u, 276833u, 277605u, 278642u, 279660u, 280929u, 281717u, 282738u, 283759u, 285037u, 288110u, 291189u, 292982u, 293989u, 295020u, 296289u, 297314u, 298096u, 299379u, 301174u, 302197u, 303215u, 304245u, 305253u, 306531u, 188534u, 307299u, 308325u, 309601u, 310377u, 296297u, 311660u, 312685u, 313459u, 314465u, 315759u, 316530u, 317797u, 318569u, 319606u, 320879u, 321653u, 323428u, 323951u, 324979u, 325750u, 327009u, 328037u, 328809u, 329833u, 331888u, 333153u, 310380u, 335212u, 337261u, 338286u, 340336u, 341107u, 342125u, 343152u, 344175u, 345185u, 346218u, 347489u, 348275u, 633u, 349540u, 350323u, 279916u, 351342u, 353143u, 353402u, 354657u, 355431u, 356718u, 357746u, 340086u, 297075u, 358514u, 878u, 359538u, 360818u, 361587u, 362606u, 363635u, 364649u, 365669u, 366962u, 367732u, 368993u, 369778u, 370793u, 372086u, 372855u, 374113u, 375141u, 376169u, 376943u, 380018u, 381283u, 382308u, 383344u, 384371u, 386166u, 388199u, 389474u, 390499u, 391532u, 392558u, 393332u, 394354u, 395634u, 396920u, 397667u, 398958u, 399457u, 401765u, 402537u, 403813u, 405618u, 406882u, 408934u, 409961u, 410736u, 411746u, 412781u, 413793u, 414830u, 296053u, 415849u, 417123u, 418159u, 418931u, 882u, 419956u, 420961u, 423027u, 424301u, 425074u, 305257u, 427120u, 428140u, 429167u, 430181u, 432243u, 433269u, 434277u, 435310u, 436345u, 434292u, 437365u, 438387u, 439411u, 440434u, 319596u, 441458u, 442482u, 443491u, 444532u, 445798u, 446829u, 447600u, 449894u, 451956u, 452726u, 453998u, 454770u, 456805u, 457825u, 458868u, 459892u, 628u, 460914u, 462177u, 462947u, 465007u, 297058u, 466030u, 467043u, 427107u, 468079u, 469096u, 470130u, 471150u, 620u, 472179u, 473193u, 319604u, 626u, 474220u, 475239u, 423013u, 476261u, 477289u, 188530u, 478324u, 479327u, 488548u, 489584u, 490597u, 491620u, 492645u, 493669u, 494948u, 297068u, 353392u, 319852u, 424054u, 495977u, 497785u, 498799u, 500069u, 314479u, 613u, 500848u, 501865u, 502895u, 503916u, 504935u, 505973u, 506988u, 508021u, 509031u, 510068u, 511079u, 512095u, 513129u, 514148u, 515169u, 516197u, 517220u, 518258u, 188515u, 519265u, 418931u, 188517u, 520297u, 521319u, 367716u, 522337u, 523369u, 340067u, 524403u, 525420u, 526437u, 314469u, 527481u, 528490u, 340068u, 529766u, 530797u, 531568u, 437353u, 532591u, 533605u, 534629u, 535920u, 536692u, 537957u, 540777u, 541800u, 542818u, 543858u, 467062u, 544867u, 545889u, 546921u, 547958u, 548981u, 513131u, 549991u, 551278u, 552054u, 553061u, 554098u, 279905u, 555127u, 556133u, 557421u, 558195u, 559206u, 560227u, 561253u, 562277u, 563312u, 564334u, 565351u, 566383u, 567412u, 523372u, 568425u, 569443u, 513387u, 296044u, 570468u, 545893u, 875u, 571507u, 418932u, 552052u, 572520u, 459116u, 626u, 573556u, 494706u, 574569u, 509029u, 575556u, 188532u, 576624u, 319603u, 577647u, 578657u, 579683u, 580725u, 319592u, 581743u, 582761u, 584044u, 584818u, 586085u, 586860u, 587877u, 588901u, 589939u, 591201u, 591988u, 593006u, 594036u, 627u, 616u, 585829u, 342114u, 595305u, 468079u, 368754u, 596079u, 427105u, 597109u, 598113u, 380014u, 599143u, 600165u, 601196u, 602217u, 603241u, 604270u, 605294u, 606324u, 607558u, 608583u, 609611u, 610636u, 611661u, 612688u, 614739u, 615764u, 616535u, 617559u, 310373u, 618610u, 467061u, 612u, 614u, 619617u, 620900u, 405614u, 621651u, 622707u, 437363u, 623721u, 380012u, 624739u, 625761u, 626789u, 627827u, 628847u, 630387u, 630893u, 631913u, 633956u, 634964u, 405614u, 636005u, 434284u, 353388u, 637043u, 638057u, 639075u, 611u, 640104u, 639074u, 619621u, 641125u, 643183u, 437362u, 644197u, 645237u, 470113u, 646249u, 647272u, 648302u, 265325u, 649326u, 650351u, 651375u, 467308u, 591214u, 523378u, 652406u, 653428u, 296033u, 654441u, 655476u, 622u, 656496u, 368745u, 657505u, 658540u, 372836u, 320613u, 459875u, 659561u, 660577u, 458867u, 585833u, 661620u, 662629u, 375913u, 663666u, 664690u, 467060u, 665707u, 666741u, 667758u, 320623u, 545903u, 665704u, 668783u, 669800u, 310383u, 670817u, 668787u, 671845u, 672872u, 319607u, 673891u, 675432u, 675949u, 297074u, 509044u, 676961u, 677999u, 361587u, 679017u, 582766u, 361586u, 279653u, 340071u, 571507u, 680033u, 681065u, 683120u, 684141u, 685170u, 686196u, 515173u, 687188u, 688761u, 689267u, 658550u, 591972u, 615u, 690287u, 691297u, 693362u, 694382u, 695407u, 696421u, 697711u, 698482u, 700527u, 701554u, 542834u, 702575u, 509038u, 368750u, 703585u, 704624u, 705637u, 706676u, 707698u, 320628u, 708719u, 547956u, 670837u, 709727u, 680037u, 340323u, 716902u, 717935u, 718949u, 591986u, 719955u, 590945u, 666732u, 720994u, 722275u, 723062u, 724083u, 725618u, 547940u, 666739u, 726117u, 727139u, 494708u, 728174u, 467058u, 310369u, 729189u, 547942u, 730217u, 731252u, 732268u, 513125u, 733300u, 604274u, 734313u, 319602u, 735347u, 736366u, 737382u, 458853u, 738423u, 621u, 739433u, 188531u, 716900u, 740453u, 372852u, 741471u, 744547u, 745577u, 746605u, 297059u, 297070u, 747887u, 380022u, 748652u, 750697u, 751713u, 752751u, 753765u, 754783u, 513128u, 188526u, 761193u, 761972u, 368737u, 762991u, 340086u, 359538u, 372855u, 764261u, 765039u, 766070u, 470121u, 767090u, 768121u, 769129u, 770168u, 501857u, 670825u, 771174u, 772418u, 773444u, 775493u, 776520u, 777549u, 778576u, 779346u, 304233u, 626797u, 780398u, 781429u, 782447u, 427125u, 433253u, 783471u, 784479u, 786531u, 787561u, 788595u, 789615u, 790644u, 791669u, 792649u, 793717u, 722036u, 794740u, 795745u, 796789u, 797801u, 624u, 188525u, 799046u, 800076u, 800846u, 361577u, 319598u, 801897u, 803438u, 592229u, 803945u, 458851u, 435303u, 804972u, 805985u, 807235u, 808262u, 809288u, 810317u, 811344u, 812119u, 569460u, 372840u, 813175u, 523379u, 814198u, 815205u, 458859u, 816755u, 817266u, 706677u, 818247u, 819305u, 543077u, 820329u, 821360u, 822389u, 823401u, 585825u, 824421u, 825411u, 826480u, 458866u, 827504u, 828745u, 829520u, 831097u, 831596u, 461929u, 832629u, 833657u, 340082u, 834669u, 835681u, 427113u, 836707u, 513132u, 837748u, 838757u, 839781u, 656481u, 340083u, 840799u, 340078u, 841839u, 444515u, 842856u, 843873u, 844917u, 843887u, 845921u, 846953u, 847980u, 849001u, 850034u, 851039u, 855145u, 492655u, 296050u, 701558u, 856169u, 529517u, 360562u, 857203u, 858223u, 372848u, 188520u, 859246u, 735333u, 860255u, 467049u, 513139u, 862319u, 863341u, 864364u, 340076u, 865384u, 866412u, 354401u, 867410u, 868455u, 869481u, 870516u, 871539u, 872562u, 666742u, 873573u, 523364u, 874597u, 808262u, 875853u, 877902u, 878676u, 880244u, 880752u, 881781u, 882797u, 883828u, 885062u, 885834u, 886886u, 887919u, 888919u, 889923u, 890988u, 892005u, 893561u, 894060u, 895080u, 896098u, 897125u, 590948u, 898153u, 899429u, 843887u, 900197u, 901224u, 902239u, 904296u, 905330u, 906349u, 907365u, 908405u, 909413u, 910412u, 706674u, 911457u, 912488u, 913519u, 914542u, 915551u, 920676u, 782437u, 921697u, 295022u, 922727u, 923757u, 924791u, 925793u, 927046u, 927815u, 690273u, 145522u, 928865u, 929906u, 930924u, 931955u, 932969u, 934002u, 935026u, 591991u, 936037u, 937281u, 938316u, 939341u, 779602u, 940115u, 424050u, 941166u, 437358u, 942191u, 943193u, 944238u, 945266u, 946281u, 947310u, 460899u, 948326u, 458869u, 340070u, 949350u, 200809u, 652407u, 950382u, 951393u, 952425u, 953445u, 458852u, 954482u, 955493u, 956523u, 957557u, 295014u, 958564u, 959593u, 791649u, 960628u, 961651u, 962668u, 963683u, 652393u, 782433u, 964723u, 297065u, 872557u, 965740u, 966761u, 967796u, 968812u, 969839u, 970855u, 327788u, 889955u, 971850u, 972901u, 973934u, 161897u, 974965u, 975982u, 976996u, 349284u, 978030u, 979011u, 980073u, 981103u, 668789u, 319597u });
		}

		/// <summary>
		/// Together with the flag below, these base-class flags are fixed for this type: the parse
		/// path is enabled for URIs and the SaveToString path is not.
		/// </summary>
		protected override bool UseParseForUri
		{
			get { return true; }
		}

		protected override bool UseSaveToStringForUri
		{
			get { return false; }
		}
	}
}
