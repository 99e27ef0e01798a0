/*
 * Maps numeric suite identifiers to names and back through a static table of Record entries, and
 * checks names and ids against three fixed name lists and two fixed id sets. The static
 * constructor fills every table before any member can run, so callers need no setup call. NameOf
 * relies on the table being sorted by ascending id, while FindCode walks the whole table; both
 * skip null slots. Every name comparison here ignores case.
 */
using System;

public static partial class CipherSuiteRegistry
{
	/// <summary>
	/// Entries are kept in ascending id order with a trailing null slot; NameOf stops early on that
	/// order, so any new entry must go in at its id position. This field is assigned only in the
	/// static constructor but is not readonly.
	/// </summary>
	private static Record[] Records;

	/// <summary>
	/// The field is readonly but public, so outside code can still replace elements of the array,
	/// which changes what IsPrimaryName accepts.
	/// </summary>
	public static readonly string[] PrimaryNames;

	private static readonly string[] SecondaryNames;

	private static readonly string[] TertiaryNames;

	/// <summary>
	/// Returns the name of the record whose id equals the argument, or null when there is no such
	/// record.
	/// </summary>
	public static string NameOf(int id)
	{
		string name = null;
		// Negative ids return null without scanning the table.
		if (id < 0)
		{
			return name;
		}
		Record[] records = Records;
		for (int i = 0; i < records.Length; i++)
		{
			Record record = records[i];
			// Null slots, such as the one closing the table, are skipped rather than ending the
			// search.
			if (record == null)
			{
				continue;
			}
			if (record.get_Id() == id)
			{
				name = record.get_Name();
				return name;
			}
			// Because ids ascend, passing the target means it is absent; for id 7 the scan checks
			// 0 through 6, reaches 9 and returns null.
			if (record.get_Id() > id)
			{
				return name;
			}
		}
		return name;
	}

	/// <summary>
	/// Returns the id of the first record whose name matches, or -1 when the input is null, empty,
	/// unmatched or an exception occurs.
	/// </summary>
	public static int FindCode(string name)
	{
		int code = -1;
		// The empty catch turns any exception during the scan into the default result of -1, since
		// code is only set right before the loop ends.
		try
		{
			if (string.IsNullOrEmpty(name))
			{
				return code;
			}
			// Trimming lets padded input such as "  name " match; the upper-casing adds nothing to
			// the result because the compare below already ignores case.
			name = name.Trim();
			name = name.ToUpperInvariant();
			Record[] records = Records;
			for (int i = 0; i < records.Length; i++)
			{
				Record record = records[i];
				if (record == null)
				{
					continue;
				}
				// The first match wins, so if two records shared a name, the one with the lower id
				// would be returned, given the ascending order.
				if (string.Compare(record.get_Name(), name, true) == 0)
				{
					code = record.get_Id();
					break;
				}
			}
		}
		catch
		{
		}
		return code;
	}

	/// <summary>
	/// Unlike FindCode, the input is not trimmed, so surrounding spaces make a name fail to match.
	/// </summary>
	public static bool IsPrimaryName(string name)
	{
		if (string.IsNullOrEmpty(name))
		{
			return false;
		}
		string[] names = PrimaryNames;
		for (int i = 0; i < names.Length; i++)
		{
			string candidate = names[i];
			// The closing null entry of the list compares unequal to any non-empty name, so it
			// never yields true.
			if (string.Compare(name, candidate, true) == 0)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Same test as IsPrimaryName against SecondaryNames: case-insensitive, untrimmed, false for
	/// null or empty input.
	/// </summary>
	public static bool IsSecondaryName(string name)
	{
		if (string.IsNullOrEmpty(name))
		{
			return false;
		}
		string[] names = SecondaryNames;
		for (int i = 0; i < names.Length; i++)
		{
			string candidate = names[i];
			if (string.Compare(name, candidate, true) == 0)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// True only for ids 4865 through 4869 inclusive.
	/// </summary>
	public static bool IsTls13Suite(int id)
	{
		bool result = false;
		// Subtracting 4865 and casting to uint folds both bounds into one compare: 4869 gives 4,
		// which passes, while 4864 gives -1, which becomes 4294967295 and fails.
		if ((uint)(id - 4865) <= 4u)
		{
			result = true;
		}
		return result;
	}

	/// <summary>
	/// Same test as IsPrimaryName against TertiaryNames: case-insensitive, untrimmed, false for
	/// null or empty input.
	/// </summary>
	public static bool IsTertiaryName(string name)
	{
		if (string.IsNullOrEmpty(name))
		{
			return false;
		}
		string[] names = TertiaryNames;
		for (int i = 0; i < names.Length; i++)
		{
			string candidate = names[i];
			if (string.Compare(name, candidate, true) == 0)
			{
				return true;
			}
		}
		return false;
	}

	public static bool IsEcdheSuite(int id)
	{
		bool result = false;
		// Only these two ids count; neighbouring table ids such as 49161 or 49195 return false.
		if (id == 49162 || id == 49196)
		{
			result = true;
		}
		return result;
	}

	/// <summary>
	/// Runs once before first use of the class and builds all four tables, so each lookup sees a
	/// fully filled array.
	/// </summary>
	static CipherSuiteRegistry()
	{
		// The same key value is passed to every Localizer.b call below, for records and for each
		// name list.
		int key = 10;

		Records = new Record[]
		{
			new Record(0, Localizer.b("\0\0\0幂薝붟禡䥣刄涅䱇", key)),
			new Record(1, Localizer.b("\0\u0001\0址䑩㥫포ऍቯ䱱輳垵⹷̹ᚻ", key)),
			new Record(2, Localizer.b("\0\u0002\0坌オ缎Ḑ돒㟔幖", key)),
			new Record(3, Localizer.b("\0\u0003\0䀨술説库塮Ը奰P割䩴젶䙸氺혼", key)),
			new Record(4, Localizer.b("\0\u0004\0僠沢ର늤螦àᜨ曪姬Ԯ错䭲屴", key)),
			new Record(5, Localizer.b("\0\u0005\0ከ墔䣖庘㉚त⑜✞", key)),
			new Record(6, Localizer.b("\0\u0006\0暠侢䉤䨦箨匪癬墮索", key)),
			new Record(9, Localizer.b("\0\t\0꼠㼢", key)),
			new Record(10, Localizer.b("\0\n\0⾠杢љ", key)),
			new Record(12, Localizer.b("\0\f\0洠薢ꔤð쨦紨䜪浬", key)),
			new Record(13, Localizer.b("\0\r\0朠圢ನ朦㸨循Ô", key)),
			new Record(15, Localizer.b("\0\u000f\0ᕠ缢", key)),
			new Record(16, Localizer.b("\0\u0010\0櫠䔢暤䐦", key)),
			new Record(18, Localizer.b("\0\u0012\0彠媢⑤仦샨澪", key)),
			new Record(19, Localizer.b("\0\u0013\0撠撢", key)),
			new Record(21, Localizer.b("\0\u0015\0䅠疢欤䃦霨氪牬", key)),
			new Record(22, Localizer.b("\0\u0016\0ṠƢ䜤娦휨꼪", key)),
			new Record(44, Localizer.b("\0,\0ᶠ瑢蜤楦吨Ѫ䉬", key)),
			new Record(45, Localizer.b("\0-\0⎠曢諤본넨ظ䝬谮츰⑲ﹴ怶䌸밺", key)),
			new Record(46, Localizer.b("\0.\0岠栢䡤䴦㮨䤪ث䞬큮", key)),
			new Record(47, Localizer.b("\0/\0㊠睢褤쎦Ө⠪測", key)),
			new Record(48, Localizer.b("\x00000\0＠䝢걤냦肨ᜪ짬㽮ꀰ禲䗴ힶꄸ", key)),
			new Record(49, Localizer.b("\x00001\0绠㉢荤좦ퟨꄪ瘬ᰮ", key)),
			new Record(50, Localizer.b("\x00002\0怠뢢숤僦ँ꘨씪攬Ὦ怰࠲⵴", key)),
			new Record(51, Localizer.b("\x00003\0蝠薢糤ꂦ눨충炬덮ꐰ耲ᱴ⅖ꬸ", key)),
			new Record(53, Localizer.b("\x00005\0艠㍢䒤", key)),
			new Record(54, Localizer.b("\x00006\0沠옢ᜤ渦ꥨ쬪䚬栮奰猲凴件읈", key)),
			new Record(55, Localizer.b("\x00007\0㘠꘢Ԥ", key)),
			new Record(56, Localizer.b("\x00008\0㧠", key)),
			new Record(57, Localizer.b("\x00009\0Ⱡܢत", key)),
			new Record(59, Localizer.b("\0;\0癠谢蚤普싨珪", key)),
			new Record(60, Localizer.b("\0<\0瀠チ돤", key)),
			new Record(61, Localizer.b("\0=\0琠糢Ǥ츦초冪靬᧮Ͱ", key)),
			new Record(62, Localizer.b("\0>\0䷠ơⴤÐ曦磨䘪圢@", key)),
			new Record(63, Localizer.b("\0?\0瓠諢", key)),
			new Record(64, Localizer.b("\0@\0선맢", key)),
			new Record(103, Localizer.b("\0g\0࣠鬢跤㘦Ԩٌⷪfn梐Ȓ閔ܖ뵘輚ⅿ拧㹩", key)),
			new Record(104, Localizer.b("\0h\0萠嵢鞤峦賨文", key)),
			new Record(105, Localizer.b("\0i\0萠嵢鞤", key)),
			new Record(106, Localizer.b("\0j\0冠拂风YĬj呵F", key)),
			new Record(107, Localizer.b("\0k\0诠貢㴤", key)),
			new Record(156, Localizer.b("\0\u009c\0㪠ᘢ", key)),
			new Record(157, Localizer.b("\0\u009d\0ᗠঢ", key)),
			new Record(158, Localizer.b("\0\u009e\0鰠麢蜤Ẅ୪⼬", key)),
			new Record(159, Localizer.b("\0\u009f\0瀠㖢鳤岦늨⩪塬", key)),
			new Record(160, Localizer.b("\0 \0欠孢Ȥ狦缨撪㹬曮鬰⽲츴ꎶꍸ", key)),
			new Record(161, Localizer.b("\0¡\0諠륢worsⱤmhmΣᩧтue폩ꗫ", key)),
			new Record(162, Localizer.b("\0¢\0諠륢秤찦鬨䏪Ꮬ㼮ቔꡮꭐ", key)),
			new Record(163, Localizer.b("\0£\0ꔠỢ㚤믦奨矪콬媮ꃰ", key)),
			new Record(164, Localizer.b("\0¤\0", key)),
			new Record(165, Localizer.b("\0¥\0蜠勢ª赤", key)),
			new Record(168, Localizer.b("\0¨\0皠붢Ǥ敦౨ꬪ", key)),
			new Record(169, Localizer.b("\0©\0喠ﰢ髤っ횦姨岪Ӭ迮걈※㭎仒魔", key)),
			new Record(170, Localizer.b("\0ª\0Ḡ폢Ⓤꅦ침Ꜫܬ䪮⦰㡲஌ฌ짊", key)),
			new Record(171, Localizer.b("\0«\0", key)),
			new Record(172, Localizer.b("\0¬\0䳠ᜢ", key)),
			new Record(173, Localizer.b("\0\u00ad\0⺠栢", key)),
			new Record(174, Localizer.b("\0®\0㛠包", key)),
			new Record(175, Localizer.b("\0¯\0", key)),
			new Record(176, Localizer.b("\0°\0宠媢", key)),
			new Record(177, Localizer.b("\0±\0홠ᜢ", key)),
			new Record(178, Localizer.b("\0²\0ࠠ࿢", key)),
			new Record(179, Localizer.b("\0³\0堠狢", key)),
			new Record(180, Localizer.b("\0´\0㆝ħᏤ㶦ϰ", key)),
			new Record(181, Localizer.b("\0µ\0", key)),
			new Record(182, Localizer.b("\0¶\0骠羢", key)),
			new Record(183, Localizer.b("\0·\0", key)),
			new Record(184, Localizer.b("\0¸\0", key)),
			new Record(185, Localizer.b("\0¹\0勠媢", key)),
			new Record(4865, Localizer.b("\0䁁\0掠暢ᬤǦຨ緪贬", key)),
			new Record(4866, Localizer.b("\0䁂\0銠Ϣ获䱦苨⸪", key)),
			new Record(4867, Localizer.b("\0䁃\0ᡠά婤裦", key)),
			new Record(4868, Localizer.b("\0䁄\0ᖠᬢꑤ☦즨솪ᅬ", key)),
			new Record(4869, Localizer.b("\0䁅\0Š", key)),
			new Record(49153, Localizer.b("\0쀁\0Ọ", key)),
			new Record(49154, Localizer.b("\0쀂\0樠⤢Ǥ̦뭨", key)),
			new Record(49155, Localizer.b("\0쀃\0泠労侤类ଦ鮨픪", key)),
			new Record(49156, Localizer.b("\0쀄\0柠⸢㾤ದᢨ괪譬", key)),
			new Record(49157, Localizer.b("\0쀅\0蹠ɢ", key)),
			new Record(49158, Localizer.b("\0쀆\0聠蠢ԤೠⰦ", key)),
			new Record(49159, Localizer.b("\0쀇\0뀠愢馤⴦蠨", key)),
			new Record(49160, Localizer.b("\0쀈\0⧠偢㑤⯦", key)),
			new Record(49161, Localizer.b("\0쀉\0䑠偢㑤⯦", key)),
			new Record(49162, Localizer.b("\0쀊\0粠偢㑤⯦", key)),
			new Record(49163, Localizer.b("\0쀋\0奠偢㑤⯦部", key)),
			new Record(49164, Localizer.b("\0쀌\0㤠偢㑤⯦", key)),
			new Record(49165, Localizer.b("\0쀍\0涠偢㑤⯦館", key)),
			new Record(49166, Localizer.b("\0쀎\0癠偢㑤⯦唨侪", key)),
			new Record(49167, Localizer.b("\0쀏\0々偢㑤⯦刨", key)),
			new Record(49168, Localizer.b("\0쀐\0傠䜢", key)),
			new Record(49169, Localizer.b("\0쀑\0ⷠ䜢", key)),
			new Record(49170, Localizer.b("\0쀒\0恠誢", key)),
			new Record(49171, Localizer.b("\0쀓\0ⵠ誢", key)),
			new Record(49172, Localizer.b("\0쀔\0傠粢", key)),
			new Record(49187, Localizer.b("\0쀣\0አⷢᠤ㕦", key)),
			new Record(49188, Localizer.b("\0쀤\0㿠挢⽤㔦", key)),
			new Record(49189, Localizer.b("\0쀥\0", key)),
			new Record(49190, Localizer.b("\0쀦\0⧠探", key)),
			new Record(49191, Localizer.b("\0쀧\0猠㿢氤祦䒨敪", key)),
			new Record(49192, Localizer.b("\0쀨\0", key)),
			new Record(49193, Localizer.b("\0쀩\0㹠潢䵤", key)),
			new Record(49194, Localizer.b("\0쀪\0㉠潢䵤", key)),
			new Record(49195, Localizer.b("\0쀫\0取㯢姤", key)),
			new Record(49196, Localizer.b("\0쀬\0你㯢姤", key)),
			new Record(49197, Localizer.b("\0쀭\0嬠㞢缤", key)),
			new Record(49198, Localizer.b("\0쀮\0㥠㞢缤", key)),
			new Record(49199, Localizer.b("\0쀯\0ⵠ椢ᴤ㕦樨鈪ݬ⹮", key)),
			new Record(49200, Localizer.b("\0쀰\0ẠᎢ蟤餦Ѩ", key)),
			new Record(49201, Localizer.b("\0쀱\0㧠Ꭲᴤ", key)),
			new Record(49202, Localizer.b("\0쀲\0㹠Ꭲ흤䥦", key)),
			new Record(52392, Localizer.b("\0써\0ਠ鶢", key)),
			new Record(52393, Localizer.b("\0썩\0䤠쏢", key)),
			new Record(52394, Localizer.b("\0썪\0到呢", key)),
			null
		};
		// Each name list ends with a null element, which the loops in the Is…Name methods compare
		// against like any other entry.
		PrimaryNames = new string[]
		{
			Localizer.b("蔀髂摄歆諈䕊㕌⑎䬐扒堔ꉖ᭘ⱚ", key),
			Localizer.b("蔀髂摄歅諈䕊㕌⑎䬐扒堔ꉖᙘ⹚", key),
			Localizer.b("蔀髂摄歇諈䕊㕌⑎䬐扒堔", key),
			Localizer.b("蔀髂摄歃諈䕊㕌⑎䬐扒堔꽖", key),
			Localizer.b("蔀髂摄歁諈䕊㕌⑎䬐扒堔", key),
			Localizer.b("蔀髂摄歉諈䕊㕌⑎䬐", key),
			Localizer.b("蔀髂摄歇諈䕊㕌⑎䬐扒堔잖", key),
			Localizer.b("蔀髂摄款諈䕊㕌⑎䬐扒堔涖た☘㵚", key),
			Localizer.b("蔀髂摄歍諈䕊㕌⑎䬐扒堔籖", key),
			Localizer.b("蔀髂摄歋諈䕊㕌⑎䬐扒堔皖ㅘ", key),
			Localizer.b("蔀髂摄歑諈䕊㕌⑎䬐扒堔ꡖ", key),
			Localizer.b("", key),
			null
		};
		// Read only by IsSecondaryName.
		SecondaryNames = new string[]
		{
			Localizer.b("쌀ꈂ", key),
			Localizer.b("쌁ꈂ", key),
			Localizer.b("쌃ꈂ覆꒎ꢐ麒", key),
			Localizer.b("쌊ꈂ觔롌袎꼐쬒뺔쿖", key),
			Localizer.b("", key),
			null
		};
		// Read only by IsTertiaryName.
		TertiaryNames = new string[]
		{
			Localizer.b("쌈ꈂ刔媖", key),
			Localizer.b("쌉ꈂ便행", key),
			Localizer.b("쌉ꈂ便行", key),
			Localizer.b("쌟◂", key),
			Localizer.b("쌠◂", key),
			Localizer.b("쌡◂涔閖痘䕚僜䝞ᑠ楢㉤⍦", key),
			Localizer.b("쌢◂", key),
			Localizer.b("쌣◂", key),
			Localizer.b("쌤◂猔⍖䥘搚㉜⡞", key),
			Localizer.b("쌦◂ă", key),
			Localizer.b("", key),
			null
		};
	}
}
