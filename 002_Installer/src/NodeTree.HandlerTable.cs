/*
 * Builds, in the NodeTree constructor, a fixed table of ItemHandler entries, one per
 * VcRedistVersion value, each holding registry checks against the LocalMachine or ClassesRoot
 * hives, then sets up an empty sorted collection and passes the finished instance to SetCurrent.
 * Every registry path and value name in the table goes through Logger.Decode with a second
 * argument of 1 before RegistryCheck receives it, so the table holds only the results of that
 * call. Some checks name a RegistryView of 32 or 64 bits and others use an overload with no view.
 * The order of steps matters: handlers first, then entries, then SetCurrent, so the instance is
 * fully populated before it is handed on.
 */
using System.Collections;
using Microsoft.Win32;

public partial class NodeTree : IStateMachine
{
	/// <summary>
	/// Takes no arguments and does all its work in a fixed order: fill handlers, create entries,
	/// then call SetCurrent. Nothing here reads the registry; the RegistryCheck objects only hold a
	/// hive, an optional view, and the strings returned by Logger.Decode. Any registry access
	/// happens later, in code that walks handlers. Because the whole table is built on each call,
	/// every new NodeTree gets its own handlers array and its own entries list.
	/// </summary>
	public NodeTree()
	{
		// Each ItemHandler gets a version value and two RegistryCheck arrays. For the first two
		// entries the first array is null and only the second is given, so code that reads the
		// first array must allow for null. Checks in the second array, and a few in the first,
		// start with an integer such as 1, 2, 4, 8, 3, 12 or 15. Several version values appear in
		// more than one entry, so a lookup by version can match several entries. The fields passed
		// in some checks, such as defaultKey or lookupE, are read while the array is built; C#
		// runs field initializers before the constructor body. The last element is null.
		handlers = new ItemHandler[]
		{
			new ItemHandler(VcRedistVersion.eVCR2005x86sp1, null, new RegistryCheck[]
			{
				new RegistryCheck(12, Registry.LocalMachine, Logger.Decode(@"ňԀׂځۄކ߈⠊㤌䨎卐園ਔ᜖᠘\", 1), null),
				new RegistryCheck(12, Registry.LocalMachine, RegistryView.Registry32, Logger.Decode(@"ޖ߈⠊㤌䨎卐園ਔ᜖᠘摚愜ݞަߠ⢢㠤䈦萨ʪ", 1), Logger.Decode(@"愑摓", 1)),
				new RegistryCheck(12, Registry.LocalMachine, RegistryView.Registry32, Logger.Decode(@"ޖ߈⠊㤌䨎卐園ਔ᜖᠘摚愜ݞަߠ⢢㠤䈦萨ʪ萬怮ΠѲӂ֤؆", 1), Logger.Decode(@"愑摓", 1))
			}),
			new ItemHandler(VcRedistVersion.eVCR2005x64sp1, null, new RegistryCheck[]
			{
				new RegistryCheck(12, Registry.LocalMachine, Logger.Decode(@"ňԀׂځۄކ߈⠊㤌䨎卐園ਔ᜖᠘\", 1), null),
				new RegistryCheck(12, Registry.LocalMachine, RegistryView.Registry64, Logger.Decode(@"ޖ߈⠊㤌䨎卐園ਔ᜖᠘摚愜ݞަߠ⢢㠤䈦萨ʪ", 1), Logger.Decode(@"愑摓", 1)),
				new RegistryCheck(12, Registry.LocalMachine, RegistryView.Registry64, Logger.Decode(@"ޖ߈⠊㤌䨎卐園ਔ᜖᠘摚愜ݞަߠ⢢㠤䈦萨ʪ萬怮ΠѲӂ֤؆", 1), Logger.Decode(@"愑摓", 1))
			}),
			new ItemHandler(VcRedistVersion.eVCR2008x86, new RegistryCheck[]
			{
				new RegistryCheck(0, Registry.LocalMachine, Logger.Decode(@"⼸ℾⴸℾ㜸㖾㴸\u3490㶾⤸」", 1), Logger.Decode(@"珱⹻㙺㱽㵿㥽㕺」㌰㐲⸰ㇲⰲ㈶乸㙺㱽㵿㥽㕺", 1))
			}, new RegistryCheck[]
			{
				new RegistryCheck(1, Registry.ClassesRoot, Logger.Decode(@"儰偲倰儲偸偺傰僲偸偺傰僲儸價傸", 1), null),
				new RegistryCheck(2, Registry.LocalMachine, Logger.Decode(@"潰㙲㜴㌶㑸㤺㈼㔾␰㈲ㇴㄶ㑸㤺　㼲㍴㄰㜲㐴㕶㌸㔺␰㼲㍴㄰㜲㐴㕶㌸㔺", 1), null),
				new RegistryCheck(4, Registry.LocalMachine, Logger.Decode(@"㬰㸲㴴ㄴ㰲㬶㔸㈺昰㈵ㄷ㬹㠻ㄴ㰲㬶㔸㈺㨰㬲㨴㘶㼸㰺㬼", 1), null),
				new RegistryCheck(8, Registry.LocalMachine, Logger.Decode(@"㼰㌲㴴", 1), null)
			}),
			new ItemHandler(VcRedistVersion.eVCR2008x64, new RegistryCheck[]
			{
				new RegistryCheck(0, Registry.LocalMachine, RegistryView.Registry64, Logger.Decode(@"", 1), Logger.Decode(@"", 1)),
				new RegistryCheck(0, Registry.LocalMachine, RegistryView.Registry64, Logger.Decode(@"", 1), Logger.Decode(@"", 1))
			}, new RegistryCheck[]
			{
				new RegistryCheck(1, Registry.ClassesRoot, Logger.Decode(@"儰偲倰儲偸偺傰僲偸偺傰僲儸價傸", 1), null),
				new RegistryCheck(2, Registry.LocalMachine, RegistryView.Registry64, Logger.Decode(@"鐰䜲䜴䌶䑸䐺䄼䬾簰钲鬴䥿鬴鬱鬶鬸鬰", 1), null),
				new RegistryCheck(4, Registry.LocalMachine, RegistryView.Registry64, Logger.Decode(@"㬰㸲㴴ㄴ㰲㬶㔸㈺昰㈵ㄷ㬹㠻ㄴ㰲㬶㔸㈺㨰㬲㨴㘶㼸㰺㬼", 1), null),
				new RegistryCheck(8, Registry.LocalMachine, RegistryView.Registry64, Logger.Decode(@"㼰㌲㴴", 1), null)
			}),
			new ItemHandler(VcRedistVersion.eVCR2008x86, new RegistryCheck[]
			{
				new RegistryCheck(0, Registry.LocalMachine, Logger.Decode(@"⼸ℾⴸℾ㜸㖾㴸\u3490㶾⤸」", 1), Logger.Decode(@"珱⹻㙺㱽㵿㥽㕺」㌰㐲⸰ㇲⰲ㈶乸㙺㱽㵿㥽㕺", 1))
			}, new RegistryCheck[]
			{
				new RegistryCheck(1, Registry.ClassesRoot, Logger.Decode(@"儰偲倰儲偸偺傰僲偸偺傰僲儸價傸", 1), null),
				new RegistryCheck(2, Registry.LocalMachine, Logger.Decode(@"潰㙲㜴㌶㑸㤺㈼㔾␰㈲ㇴㄶ㑸㤺　㼲㍴㄰㜲㐴㕶㌸㔺␰㼲㍴㄰㜲㐴㕶㌸㔺", 1), null),
				new RegistryCheck(4, Registry.LocalMachine, Logger.Decode(@"㬰㸲㴴ㄴ㰲㬶㔸㈺昰㈵ㄷ㬹㠻ㄴ㰲㬶㔸㈺㨰㬲㨴㘶㼸㰺㬼", 1), null),
				new RegistryCheck(8, Registry.LocalMachine, Logger.Decode(@"㼰㌲㴴", 1), null)
			}),
			new ItemHandler(VcRedistVersion.eVCR2008x86sp1, new RegistryCheck[]
			{
				new RegistryCheck(Registry.LocalMachine, Logger.Decode(@"\", 1), Logger.Decode(@"\", 1))
			}, new RegistryCheck[]
			{
				new RegistryCheck(4, Registry.ClassesRoot, Logger.Decode(@"ڀԂӄц肈莊Ќࡎࠐ੒ഔ̖置띙", 1), null),
				new RegistryCheck(8, Registry.LocalMachine, Logger.Decode(@"\", 1), Logger.Decode(@"\", 1))
			}),
			new ItemHandler(VcRedistVersion.eVCR2008x86sp1, new RegistryCheck[]
			{
				new RegistryCheck(Registry.LocalMachine, Logger.Decode(@"ک䛫љ痭₯猱叵怹噻", 1), Logger.Decode(@"Ͻݾ", 1))
			}, new RegistryCheck[]
			{
				new RegistryCheck(1, Registry.ClassesRoot, Logger.Decode(@"儰偲倰儲偸偺傰僲偸偺傰僲儸價傸", 1), null),
				new RegistryCheck(2, Registry.LocalMachine, Logger.Decode(@"潰㙲㜴㌶㑸㤺㈼㔾␰㈲ㇴㄶ㑸㤺　㼲㍴㄰㜲㐴㕶㌸㔺␰㼲㍴㄰㜲㐴㕶㌸㔺", 1), null),
				new RegistryCheck(4, Registry.LocalMachine, Logger.Decode(@"㬰㸲㴴ㄴ㰲㬶㔸㈺昰㈵ㄷ㬹㠻ㄴ㰲㬶㔸㈺㨰㬲㨴㘶㼸㰺㬼", 1), null),
				new RegistryCheck(8, Registry.LocalMachine, Logger.Decode(@"㼰㌲㴴", 1), null)
			}),
			new ItemHandler(VcRedistVersion.eVCR2008x86sp1, new RegistryCheck[]
			{
				new RegistryCheck(Registry.LocalMachine, Logger.Decode(@"\", 1), Logger.Decode(@"\", 1))
			}, new RegistryCheck[]
			{
				new RegistryCheck(1, Registry.ClassesRoot, Logger.Decode(@"儰偲倰儲偸偺傰僲偸偺傰僲儸價傸", 1), null),
				new RegistryCheck(2, Registry.LocalMachine, Logger.Decode(@"潰㙲㜴㌶㑸㤺㈼㔾␰㈲ㇴㄶ㑸㤺　㼲㍴㄰㜲㐴㕶㌸㔺␰㼲㍴㄰㜲㐴㕶㌸㔺", 1), null),
				new RegistryCheck(4, Registry.LocalMachine, Logger.Decode(@"㬰㸲㴴ㄴ㰲㬶㔸㈺昰㈵ㄷ㬹㠻ㄴ㰲㬶㔸㈺㨰㬲㨴㘶㼸㰺㬼", 1), null),
				new RegistryCheck(8, Registry.LocalMachine, Logger.Decode(@"㼰㌲㴴", 1), null)
			}),
			new ItemHandler(VcRedistVersion.eVCR2008x86sp1, new RegistryCheck[]
			{
				new RegistryCheck(Registry.LocalMachine, Logger.Decode(@"\", 1), Logger.Decode(@"\", 1))
			}, new RegistryCheck[]
			{
				new RegistryCheck(1, Registry.ClassesRoot, Logger.Decode(@"儰偲倰儲偸偺傰僲偸偺傰僲儸價傸", 1), null),
				new RegistryCheck(2, Registry.LocalMachine, Logger.Decode(@"潰㙲㜴㌶㑸㤺㈼㔾␰㈲ㇴㄶ㑸㤺　㼲㍴㄰㜲㐴㕶㌸㔺␰㼲㍴㄰㜲㐴㕶㌸㔺", 1), null),
				new RegistryCheck(4, Registry.LocalMachine, Logger.Decode(@"㬰㸲㴴ㄴ㰲㬶㔸㈺昰㈵ㄷ㬹㠻ㄴ㰲㬶㔸㈺㨰㬲㨴㘶㼸㰺㬼", 1), null),
				new RegistryCheck(8, Registry.LocalMachine, Logger.Decode(@"㼰㌲㴴", 1), null)
			}),
			new ItemHandler(VcRedistVersion.eVCR2008x86sp1, new RegistryCheck[]
			{
				new RegistryCheck(Registry.LocalMachine, Logger.Decode(@"\", 1), Logger.Decode(@"\", 1))
			}, new RegistryCheck[]
			{
				new RegistryCheck(1, Registry.ClassesRoot, Logger.Decode(@"儰偲倰儲偸偺傰僲偸偺傰僲儸價傸", 1), null),
				new RegistryCheck(2, Registry.LocalMachine, Logger.Decode(@"潰㙲㜴㌶㑸㤺㈼㔾␰㈲ㇴㄶ㑸㤺　㼲㍴㄰㜲㐴㕶㌸㔺␰㼲㍴㄰㜲㐴㕶㌸㔺", 1), null),
				new RegistryCheck(4, Registry.LocalMachine, Logger.Decode(@"㬰㸲㴴ㄴ㰲㬶㔸㈺昰㈵ㄷ㬹㠻ㄴ㰲㬶㔸㈺㨰㬲㨴㘶㼸㰺㬼", 1), null),
				new RegistryCheck(8, Registry.LocalMachine, Logger.Decode(@"㼰㌲㴴", 1), null)
			}),
			new ItemHandler(VcRedistVersion.eVCR2008x86sp1, new RegistryCheck[]
			{
				new RegistryCheck(Registry.LocalMachine, Logger.Decode(@"\", 1), Logger.Decode(@"\", 1))
			}, new RegistryCheck[]
			{
				new RegistryCheck(1, Registry.ClassesRoot, Logger.Decode(@"儰偲倰儲偸偺傰僲偸偺傰僲儸價傸", 1), null),
				new RegistryCheck(2, Registry.LocalMachine, Logger.Decode(@"潰㙲㜴㌶㑸㤺㈼㔾␰㈲ㇴㄶ㑸㤺　㼲㍴㄰㜲㐴㕶㌸㔺␰㼲㍴㄰㜲㐴㕶㌸㔺", 1), null),
				new RegistryCheck(4, Registry.LocalMachine, Logger.Decode(@"㬰㸲㴴ㄴ㰲㬶㔸㈺昰㈵ㄷ㬹㠻ㄴ㰲㬶㔸㈺㨰㬲㨴㘶㼸㰺㬼", 1), null),
				new RegistryCheck(8, Registry.LocalMachine, Logger.Decode(@"㼰㌲㴴", 1), null)
			}),
			new ItemHandler(VcRedistVersion.eVCR2008x86sp1, new RegistryCheck[]
			{
				new RegistryCheck(Registry.LocalMachine, Logger.Decode(@"\", 1), Logger.Decode(@"\", 1))
			}, new RegistryCheck[]
			{
				new RegistryCheck(1, Registry.ClassesRoot, Logger.Decode(@"儰偲倰儲偸偺傰僲偸偺傰僲儸價傸", 1), null),
				new RegistryCheck(2, Registry.LocalMachine, Logger.Decode(@"潰㙲㜴㌶㑸㤺㈼㔾␰㈲ㇴㄶ㑸㤺　㼲㍴㄰㜲㐴㕶㌸㔺␰㼲㍴㄰㜲㐴㕶㌸㔺", 1), null),
				new RegistryCheck(4, Registry.LocalMachine, Logger.Decode(@"㬰㸲㴴ㄴ㰲㬶㔸㈺昰㈵ㄷ㬹㠻ㄴ㰲㬶㔸㈺㨰㬲㨴㘶㼸㰺㬼", 1), null),
				new RegistryCheck(8, Registry.LocalMachine, Logger.Decode(@"㼰㌲㴴", 1), null)
			}),
			new ItemHandler(VcRedistVersion.eVCR2008x64sp1, new RegistryCheck[]
			{
				new RegistryCheck(Registry.LocalMachine, RegistryView.Registry64, Logger.Decode(@"\", 1), Logger.Decode(@"\", 1)),
				new RegistryCheck(Registry.LocalMachine, RegistryView.Registry64, Logger.Decode(@"", 1), Logger.Decode(@"", 1)),
				new RegistryCheck(Registry.LocalMachine, RegistryView.Registry32, Logger.Decode(@"\", 1), Logger.Decode(@"\", 1)),
				new RegistryCheck(Registry.LocalMachine, RegistryView.Registry32, Logger.Decode(@"\", 1), Logger.Decode(@"\", 1)),
				new RegistryCheck(Registry.ClassesRoot, Logger.Decode(@"儰偲倰儲偸偺傰僲偸偺傰僲儸價傸", 1), Logger.Decode(@"㬰㸲㴴ㄴ㰲㬶㔸㈺昰㈵ㄷ㬹㠻ㄴ㰲㬶㔸㈺㨰㬲㨴㘶㼸㰺㬼", 1)),
				new RegistryCheck(Registry.LocalMachine, Logger.Decode(@"砰䨲匴䐶搸䔺洼儾瑲唽䍿洳媳儽瑲䵿嘲䙽", 1), Logger.Decode(@"⌰⼲ℴ␶ⰸ④⨼⼾⸰⌲ℴ␶⸸⸺⸼⸾", 1))
			}, new RegistryCheck[]
			{
				new RegistryCheck(1, Registry.ClassesRoot, RegistryView.Registry32, Logger.Decode(@"儰偲倰儲偸偺傰僲偸偺傰僲儸價傸", 1), null),
				new RegistryCheck(1, Registry.ClassesRoot, RegistryView.Registry64, Logger.Decode(@"儰偲倰儲偸偺傰僲偸偺傰僲儸價傸", 1), null),
				new RegistryCheck(2, Registry.LocalMachine, RegistryView.Registry32, Logger.Decode(@"潰㙲㜴㌶㑸㤺㈼㔾␰㈲ㇴㄶ㑸㤺　㼲㍴㄰㜲㐴㕶㌸㔺␰㼲㍴㄰㜲㐴㕶㌸㔺", 1), null),
				new RegistryCheck(2, Registry.LocalMachine, RegistryView.Registry64, Logger.Decode(@"潰㙲㜴㌶㑸㤺㈼㔾␰㈲ㇴㄶ㑸㤺　㼲㍴㄰㜲㐴㕶㌸㔺␰㼲㍴㄰㜲㐴㕶㌸㔺", 1), null),
				new RegistryCheck(4, Registry.LocalMachine, RegistryView.Registry32, Logger.Decode(@"㬰㸲㴴ㄴ㰲㬶㔸㈺昰㈵ㄷ㬹㠻ㄴ㰲㬶㔸㈺㨰㬲㨴㘶㼸㰺㬼", 1), null),
				new RegistryCheck(4, Registry.LocalMachine, RegistryView.Registry64, Logger.Decode(@"㬰㸲㴴ㄴ㰲㬶㔸㈺昰㈵ㄷ㬹㠻ㄴ㰲㬶㔸㈺㨰㬲㨴㘶㼸㰺㬼", 1), null),
				new RegistryCheck(8, Registry.LocalMachine, RegistryView.Registry32, Logger.Decode(@"㼰㌲㴴", 1), null),
				new RegistryCheck(8, Registry.LocalMachine, RegistryView.Registry64, Logger.Decode(@"㼰㌲㴴", 1), null)
			}),
			new ItemHandler(VcRedistVersion.eVCR2008x64sp1, new RegistryCheck[]
			{
				new RegistryCheck(Registry.ClassesRoot, Logger.Decode(@"儰偲倰儲偸偺傰僲偸偺傰僲儸價傸", 1), Logger.Decode(@"㬰㸲㴴ㄴ㰲㬶㔸㈺昰㈵ㄷ㬹㠻ㄴ㰲㬶㔸㈺㨰㬲㨴㘶㼸㰺㬼", 1)),
				new RegistryCheck(Registry.LocalMachine, Logger.Decode(@"砰䨲匴䐶搸䔺洼儾瑲唽䍿洳媳儽瑲䵿嘲䙽", 1), Logger.Decode(@"⌰⼲ℴ␶ⰸ④⨼⼾", 1)),
				new RegistryCheck(Registry.LocalMachine, Logger.Decode(@"砰䨲匴䐶搸䔺洼儾瑲唽䍿洳媳儽瑲䵿嘲䙽", 1), Logger.Decode(@"⌰⼲ℴ␶ⰸ④⨼⼾", 1)),
				new RegistryCheck(Registry.LocalMachine, Logger.Decode(@"砰䨲匴䐶搸䔺洼儾瑲唽䍿洳媳儽瑲䵿嘲䙽", 1), Logger.Decode(@"⌰⼲ℴ␶ⰸ④⨼⼾", 1))
			}, new RegistryCheck[]
			{
				new RegistryCheck(1, Registry.ClassesRoot, RegistryView.Registry32, Logger.Decode(@"儰偲倰儲偸偺傰僲偸偺傰僲儸價傸", 1), null),
				new RegistryCheck(1, Registry.ClassesRoot, RegistryView.Registry64, Logger.Decode(@"儰偲倰儲偸偺傰僲偸偺傰僲儸價傸", 1), null),
				new RegistryCheck(2, Registry.LocalMachine, RegistryView.Registry32, Logger.Decode(@"潰㙲㜴㌶㑸㤺㈼㔾␰㈲ㇴㄶ㑸㤺　㼲㍴㄰㜲㐴㕶㌸㔺␰㼲㍴㄰㜲㐴㕶㌸㔺", 1), null),
				new RegistryCheck(2, Registry.LocalMachine, RegistryView.Registry64, Logger.Decode(@"潰㙲㜴㌶㑸㤺㈼㔾␰㈲ㇴㄶ㑸㤺　㼲㍴㄰㜲㐴㕶㌸㔺␰㼲㍴㄰㜲㐴㕶㌸㔺", 1), null),
				new RegistryCheck(4, Registry.LocalMachine, RegistryView.Registry32, Logger.Decode(@"㬰㸲㴴ㄴ㰲㬶㔸㈺昰㈵ㄷ㬹㠻ㄴ㰲㬶㔸㈺㨰㬲㨴㘶㼸㰺㬼", 1), null),
				new RegistryCheck(4, Registry.LocalMachine, RegistryView.Registry64, Logger.Decode(@"㬰㸲㴴ㄴ㰲㬶㔸㈺昰㈵ㄷ㬹㠻ㄴ㰲㬶㔸㈺㨰㬲㨴㘶㼸㰺㬼", 1), null),
				new RegistryCheck(8, Registry.LocalMachine, RegistryView.Registry32, Logger.Decode(@"㼰㌲㴴", 1), null),
				new RegistryCheck(8, Registry.LocalMachine, RegistryView.Registry64, Logger.Decode(@"㼰㌲㴴", 1), null)
			}),
			new ItemHandler(VcRedistVersion.eVCR2008x64sp1, new RegistryCheck[]
			{
				new RegistryCheck(Registry.LocalMachine, RegistryView.Registry64, Logger.Decode(@"\", 1), Logger.Decode(@"\", 1)),
				new RegistryCheck(Registry.LocalMachine, RegistryView.Registry64, Logger.Decode(@"", 1), Logger.Decode(@"", 1)),
				new RegistryCheck(Registry.LocalMachine, RegistryView.Registry32, Logger.Decode(@"\", 1), Logger.Decode(@"\", 1)),
				new RegistryCheck(Registry.LocalMachine, RegistryView.Registry32, Logger.Decode(@"\", 1), Logger.Decode(@"\", 1)),
				new RegistryCheck(Registry.ClassesRoot, Logger.Decode(@"儰偲倰儲偸偺傰僲偸偺傰僲儸價傸", 1), Logger.Decode(@"㬰㸲㴴ㄴ㰲㬶㔸㈺昰㈵ㄷ㬹㠻ㄴ㰲㬶㔸㈺㨰㬲㨴㘶㼸㰺㬼", 1)),
				new RegistryCheck(Registry.LocalMachine, RegistryView.Registry64, Logger.Decode(@"\", 1), Logger.Decode(@"\", 1)),
				new RegistryCheck(Registry.LocalMachine, RegistryView.Registry32, Logger.Decode(@"\", 1), Logger.Decode(@"\", 1))
			}, new RegistryCheck[]
			{
				new RegistryCheck(1, Registry.ClassesRoot, RegistryView.Registry32, Logger.Decode(@"儰偲倰儲偸偺傰僲偸偺傰僲儸價傸", 1), null),
				new RegistryCheck(1, Registry.ClassesRoot, RegistryView.Registry64, Logger.Decode(@"儰偲倰儲偸偺傰僲偸偺傰僲儸價傸", 1), null),
				new RegistryCheck(2, Registry.LocalMachine, RegistryView.Registry32, Logger.Decode(@"潰㙲㜴㌶㑸㤺㈼㔾␰㈲ㇴㄶ㑸㤺　㼲㍴㄰㜲㐴㕶㌸㔺␰㼲㍴㄰㜲㐴㕶㌸㔺", 1), null),
				new RegistryCheck(2, Registry.LocalMachine, RegistryView.Registry64, Logger.Decode(@"潰㙲㜴㌶㑸㤺㈼㔾␰㈲ㇴㄶ㑸㤺　㼲㍴㄰㜲㐴㕶㌸㔺␰㼲㍴㄰㜲㐴㕶㌸㔺", 1), null),
				new RegistryCheck(4, Registry.LocalMachine, RegistryView.Registry32, Logger.Decode(@"㬰㸲㴴ㄴ㰲㬶㔸㈺昰㈵ㄷ㬹㠻ㄴ㰲㬶㔸㈺㨰㬲㨴㘶㼸㰺㬼", 1), null),
				new RegistryCheck(4, Registry.LocalMachine, RegistryView.Registry64, Logger.Decode(@"㬰㸲㴴ㄴ㰲㬶㔸㈺昰㈵ㄷ㬹㠻ㄴ㰲㬶㔸㈺㨰㬲㨴㘶㼸㰺㬼", 1), null),
				new RegistryCheck(8, Registry.LocalMachine, RegistryView.Registry32, Logger.Decode(@"㼰㌲㴴", 1), null),
				new RegistryCheck(8, Registry.LocalMachine, RegistryView.Registry64, Logger.Decode(@"㼰㌲㴴", 1), null)
			}),
			new ItemHandler(VcRedistVersion.eVCR2010x86, new RegistryCheck[]
			{
				new RegistryCheck(Registry.LocalMachine, Logger.Decode(@"\", 1), Logger.Decode(@"\", 1))
			}, new RegistryCheck[]
			{
				new RegistryCheck(1, Registry.ClassesRoot, Logger.Decode(@"儰偲倰儲偸偺傰僲偸偺傰僲儸價傸", 1), null),
				new RegistryCheck(2, Registry.LocalMachine, Logger.Decode(@"潰㙲㜴㌶㑸㤺㈼㔾␰㈲ㇴㄶ㑸㤺　㼲㍴㄰㜲㐴㕶㌸㔺␰㼲㍴㄰㜲㐴㕶㌸㔺", 1), null),
				new RegistryCheck(4, Registry.LocalMachine, Logger.Decode(@"㬰㸲㴴ㄴ㰲㬶㔸㈺昰㈵ㄷ㬹㠻ㄴ㰲㬶㔸㈺㨰㬲㨴㘶㼸㰺㬼", 1), null),
				new RegistryCheck(8, Registry.LocalMachine, Logger.Decode(@"㼰㌲㴴", 1), null)
			}),
			new ItemHandler(VcRedistVersion.eVCR2010x64, new RegistryCheck[]
			{
				new RegistryCheck(Registry.ClassesRoot, RegistryView.Registry32, Logger.Decode(@"\", 1), Logger.Decode(@"\", 1)),
				new RegistryCheck(Registry.ClassesRoot, RegistryView.Registry64, Logger.Decode(@"\", 1), Logger.Decode(@"\", 1)),
				new RegistryCheck(Registry.LocalMachine, RegistryView.Registry64, Logger.Decode(@"\", 1), Logger.Decode(@"\", 1)),
				new RegistryCheck(Registry.LocalMachine, RegistryView.Registry64, Logger.Decode(@"\", 1), Logger.Decode(@"\", 1)),
				new RegistryCheck(Registry.LocalMachine, RegistryView.Registry64, Logger.Decode(@"\", 1), Logger.Decode(@"\", 1))
			}, new RegistryCheck[]
			{
				new RegistryCheck(1, Registry.ClassesRoot, RegistryView.Registry32, Logger.Decode(@"儰偲倰儲偸偺傰僲偸偺傰僲儸價傸", 1), null),
				new RegistryCheck(1, Registry.ClassesRoot, RegistryView.Registry64, Logger.Decode(@"儰偲倰儲偸偺傰僲偸偺傰僲儸價傸", 1), null),
				new RegistryCheck(2, Registry.LocalMachine, RegistryView.Registry32, Logger.Decode(@"潰㙲㜴㌶㑸㤺㈼㔾␰㈲ㇴㄶ㑸㤺　㼲㍴㄰㜲㐴㕶㌸㔺␰㼲㍴㄰㜲㐴㕶㌸㔺", 1), null),
				new RegistryCheck(2, Registry.LocalMachine, RegistryView.Registry64, Logger.Decode(@"潰㙲㜴㌶㑸㤺㈼㔾␰㈲ㇴㄶ㑸㤺　㼲㍴㄰㜲㐴㕶㌸㔺␰㼲㍴㄰㜲㐴㕶㌸㔺", 1), null),
				new RegistryCheck(4, Registry.LocalMachine, RegistryView.Registry32, Logger.Decode(@"㬰㸲㴴ㄴ㰲㬶㔸㈺昰㈵ㄷ㬹㠻ㄴ㰲㬶㔸㈺㨰㬲㨴㘶㼸㰺㬼", 1), null),
				new RegistryCheck(4, Registry.LocalMachine, RegistryView.Registry64, Logger.Decode(@"㬰㸲㴴ㄴ㰲㬶㔸㈺昰㈵ㄷ㬹㠻ㄴ㰲㬶㔸㈺㨰㬲㨴㘶㼸㰺㬼", 1), null),
				new RegistryCheck(8, Registry.LocalMachine, RegistryView.Registry64, Logger.Decode(@"㼰㌲㴴", 1), null)
			}),
			new ItemHandler(VcRedistVersion.eVCR2010x86SP1Beta, new RegistryCheck[]
			{
				new RegistryCheck(Registry.LocalMachine, Logger.Decode(@"\", 1), Logger.Decode(@"\", 1))
			}, new RegistryCheck[]
			{
				new RegistryCheck(1, Registry.ClassesRoot, Logger.Decode(@"儰偲倰儲偸偺傰僲偸偺傰僲儸價傸", 1), null),
				new RegistryCheck(2, Registry.LocalMachine, Logger.Decode(@"潰㙲㜴㌶㑸㤺㈼㔾␰㈲ㇴㄶ㑸㤺　㼲㍴㄰㜲㐴㕶㌸㔺␰㼲㍴㄰㜲㐴㕶㌸㔺", 1), null),
				new RegistryCheck(4, Registry.LocalMachine, Logger.Decode(@"㬰㸲㴴ㄴ㰲㬶㔸㈺昰㈵ㄷ㬹㠻ㄴ㰲㬶㔸㈺㨰㬲㨴㘶㼸㰺㬼", 1), null),
				new RegistryCheck(8, Registry.LocalMachine, Logger.Decode(@"㼰㌲㴴", 1), null)
			}),
			new ItemHandler(VcRedistVersion.eVCR2010x86sp1, new RegistryCheck[]
			{
				new RegistryCheck(Registry.LocalMachine, RegistryView.Registry32, Logger.Decode(@"\", 1), Logger.Decode(@"\", 1)),
				new RegistryCheck(Registry.LocalMachine, RegistryView.Registry32, Logger.Decode(@"\", 1), Logger.Decode(@"\", 1))
			}, new RegistryCheck[]
			{
				new RegistryCheck(1, Registry.ClassesRoot, RegistryView.Registry32, Logger.Decode(@"儰偲倰儲偸偺傰僲偸偺傰僲儸價傸", 1), null),
				new RegistryCheck(1, Registry.ClassesRoot, RegistryView.Registry64, Logger.Decode(@"儰偲倰儲偸偺傰僲偸偺傰僲儸價傸", 1), null),
				new RegistryCheck(2, Registry.LocalMachine, RegistryView.Registry32, Logger.Decode(@"潰㙲㜴㌶㑸㤺㈼㔾␰㈲ㇴㄶ㑸㤺　㼲㍴㄰㜲㐴㕶㌸㔺␰㼲㍴㄰㜲㐴㕶㌸㔺", 1), null),
				new RegistryCheck(2, Registry.LocalMachine, RegistryView.Registry64, Logger.Decode(@"潰㙲㜴㌶㑸㤺㈼㔾␰㈲ㇴㄶ㑸㤺　㼲㍴㄰㜲㐴㕶㌸㔺␰㼲㍴㄰㜲㐴㕶㌸㔺", 1), null),
				new RegistryCheck(4, Registry.LocalMachine, RegistryView.Registry32, Logger.Decode(@"㬰㸲㴴ㄴ㰲㬶㔸㈺昰㈵ㄷ㬹㠻ㄴ㰲㬶㔸㈺㨰㬲㨴㘶㼸㰺㬼", 1), null),
				new RegistryCheck(4, Registry.LocalMachine, RegistryView.Registry64, Logger.Decode(@"㬰㸲㴴ㄴ㰲㬶㔸㈺昰㈵㬶㘸㸺", 1), null),
				new RegistryCheck(8, Registry.LocalMachine, RegistryView.Registry32, Logger.Decode(@"㼰㌲㴴", 1), null),
				new RegistryCheck(8, Registry.LocalMachine, RegistryView.Registry64, Logger.Decode(@"㼰㌲㴴", 1), null)
			}),
			new ItemHandler(VcRedistVersion.eVCR2010x64sp1, new RegistryCheck[]
			{
				new RegistryCheck(Registry.LocalMachine, RegistryView.Registry64, Logger.Decode(@"\", 1), Logger.Decode(@"\", 1)),
				new RegistryCheck(Registry.LocalMachine, RegistryView.Registry64, Logger.Decode(@"\", 1), Logger.Decode(@"\", 1)),
				new RegistryCheck(Registry.LocalMachine, RegistryView.Registry32, Logger.Decode(@"\", 1), Logger.Decode(@"\", 1)),
				new RegistryCheck(Registry.LocalMachine, RegistryView.Registry32, Logger.Decode(@"\", 1), Logger.Decode(@"\", 1)),
				new RegistryCheck(Registry.LocalMachine, RegistryView.Registry64, Logger.Decode(@"\", 1), Logger.Decode(@"\", 1)),
				new RegistryCheck(Registry.LocalMachine, RegistryView.Registry32, Logger.Decode(@"\", 1), Logger.Decode(@"\", 1))
			}, new RegistryCheck[]
			{
				new RegistryCheck(1, Registry.ClassesRoot, RegistryView.Registry32, Logger.Decode(@"儰偲倰儲偸偺傰僲偸偺傰僲儸價傸", 1), null),
				new RegistryCheck(1, Registry.ClassesRoot, RegistryView.Registry64, Logger.Decode(@"儰偲倰儲偸偺傰僲偸偺傰僲儸價傸", 1), null),
				new RegistryCheck(2, Registry.LocalMachine, RegistryView.Registry32, Logger.Decode(@"潰㙲㜴㌶㑸㤺㈼㔾␰㈲ㇴㄶ㑸㤺　㼲㍴㄰㜲㐴㕶㌸㔺␰㼲㍴㄰㜲㐴㕶㌸㔺", 1), null),
				new RegistryCheck(2, Registry.LocalMachine, RegistryView.Registry64, Logger.Decode(@"潰㙲㜴㌶㑸㤺㈼㔾␰㈲ㇴㄶ㑸㤺　㼲㍴㄰㜲㐴㕶㌸㔺␰㼲㍴㄰㜲㐴㕶㌸㔺", 1), null),
				new RegistryCheck(4, Registry.LocalMachine, RegistryView.Registry32, Logger.Decode(@"㬰㸲㴴ㄴ㰲㬶㔸㈺昰㈵ㄷ㬹㠻ㄴ㰲㬶㔸㈺㨰㬲㨴㘶㼸㰺㬼", 1), null),
				new RegistryCheck(4, Registry.LocalMachine, RegistryView.Registry64, Logger.Decode(@"㬰㸲㴴ㄴ㰲㬶㔸㈺昰㈵㬶㘸㸺", 1), null),
				new RegistryCheck(8, Registry.LocalMachine, RegistryView.Registry32, Logger.Decode(@"㼰㌲㴴", 1), null),
				new RegistryCheck(8, Registry.LocalMachine, RegistryView.Registry64, Logger.Decode(@"㼰㌲㴴", 1), null)
			}),
			new ItemHandler(VcRedistVersion.eVCR2012x86, new RegistryCheck[]
			{
				new RegistryCheck(Registry.ClassesRoot, Logger.Decode(@"儰偲倰儲偸偺傰僲偸偺傰僲儸價傸", 1), Logger.Decode(@"㬰㸲㴴ㄴ㰲㬶㔸㈺昰㈵ㄷ㬹㠻ㄴ㰲㬶㔸㈺㨰㬲㨴㘶㼸㰺㬼", 1)),
				new RegistryCheck(Registry.LocalMachine, Logger.Decode(@"砰䨲匴䐶搸䔺洼儾瑲唽䍿洳媳儽瑲䵿嘲䙽", 1), Logger.Decode(@"⌰⼲ℴ␶ⰸ④⨼⼾", 1))
			}, new RegistryCheck[]
			{
				new RegistryCheck(1, Registry.ClassesRoot, Logger.Decode(@"儰偲倰儲偸偺傰僲偸偺傰僲儸價傸", 1), null),
				new RegistryCheck(6, Registry.LocalMachine, Logger.Decode(@"爠猲猴狶猸狺猼猾獠ሰԲԴ", 1), null),
				new RegistryCheck(8, Registry.LocalMachine, Logger.Decode(@"猠狲狴獶獸猺猼", 1), null)
			}),
			new ItemHandler(VcRedistVersion.eVCR2012x64, new RegistryCheck[]
			{
				new RegistryCheck(Registry.ClassesRoot, RegistryView.Registry32, Logger.Decode(@"儰偲倰儲偸偺傰僲偸偺傰僲儸價傸", 1), Logger.Decode(@"㬰㸲㴴ㄴ㰲㬶㔸㈺昰㈵ㄷ㬹㠻ㄴ㰲㬶㔸㈺㨰㬲㨴㘶㼸㰺㬼", 1)),
				new RegistryCheck(Registry.LocalMachine, RegistryView.Registry32, Logger.Decode(@"砰䨲匴䐶搸䔺洼儾瑲唽䍿洳媳儽瑲䵿嘲䙽", 1), Logger.Decode(@"⌰⼲ℴ␶ⰸ④⨼⼾", 1))
			}, new RegistryCheck[]
			{
				new RegistryCheck(1, Registry.ClassesRoot, RegistryView.Registry32, Logger.Decode(@"儰偲倰儲偸偺傰僲偸偺傰僲儸價傸", 1), null),
				new RegistryCheck(6, Registry.LocalMachine, RegistryView.Registry32, Logger.Decode(@"爠猲猴狶猸狺猼猾獠ሰԲԴ", 1), null),
				new RegistryCheck(8, Registry.LocalMachine, RegistryView.Registry32, Logger.Decode(@"猠狲狴獶獸猺猼", 1), null)
			}),
			new ItemHandler(VcRedistVersion.eVCR2012x86up1, new RegistryCheck[]
			{
				new RegistryCheck(Registry.LocalMachine, Logger.Decode("", 1), Logger.Decode("", 1))
			}, new RegistryCheck[]
			{
				new RegistryCheck(1, Registry.ClassesRoot, Logger.Decode("", 1), null),
				new RegistryCheck(2, Registry.LocalMachine, Logger.Decode("", 1), null),
				new RegistryCheck(4, Registry.LocalMachine, Logger.Decode("", 1), null),
				new RegistryCheck(8, Registry.LocalMachine, Logger.Decode("", 1), null)
			}),
			new ItemHandler(VcRedistVersion.eVCR2012x86up1, new RegistryCheck[]
			{
				new RegistryCheck(Registry.LocalMachine, Logger.Decode("", 1), Logger.Decode("", 1))
			}, new RegistryCheck[]
			{
				new RegistryCheck(1, Registry.ClassesRoot, Logger.Decode("", 1), null),
				new RegistryCheck(2, Registry.LocalMachine, Logger.Decode("", 1), null),
				new RegistryCheck(4, Registry.LocalMachine, Logger.Decode("", 1), null),
				new RegistryCheck(8, Registry.LocalMachine, Logger.Decode("", 1), null)
			}),
			new ItemHandler(VcRedistVersion.eVCR2012x64up1, new RegistryCheck[]
			{
				new RegistryCheck(Registry.LocalMachine, RegistryView.Registry64, Logger.Decode(@"", 1), Logger.Decode(@"", 1))
			}, new RegistryCheck[]
			{
				new RegistryCheck(4, Registry.ClassesRoot, RegistryView.Registry32, Logger.Decode(@"儰偲倰儲偸偺傰僲偸偺傰僲儸價傸", 1), null),
				new RegistryCheck(8, Registry.LocalMachine, RegistryView.Registry64, Logger.Decode(@"潰㙲㜴㌶㑸㤺㈼㔾␰㈲ㇴㄶ㑸㤺　㼲㍴㄰㜲㐴㕶㌸㔺␰㼲㍴㄰㜲㐴㕶㌸㔺", 1), null),
				new RegistryCheck(16, Registry.LocalMachine, RegistryView.Registry64, Logger.Decode(@"㜰㠲㔴ㄶ㸸㜺㐼", 1), null),
				new RegistryCheck(32, Registry.LocalMachine, RegistryView.Registry64, Logger.Decode(@"漰瀲眴", 1), null)
			}),
			new ItemHandler(VcRedistVersion.eVCR2012x64up1, new RegistryCheck[]
			{
				new RegistryCheck(Registry.LocalMachine, RegistryView.Registry64, Logger.Decode(@"", 1), Logger.Decode(@"", 1))
			}, new RegistryCheck[]
			{
				new RegistryCheck(4, Registry.ClassesRoot, RegistryView.Registry32, Logger.Decode(@"儰偲倰儲偸偺傰僲偸偺傰僲儸價傸", 1), null),
				new RegistryCheck(8, Registry.LocalMachine, RegistryView.Registry64, Logger.Decode(@"潰㙲㜴㌶㑸㤺㈼㔾␰㈲ㇴㄶ㑸㤺　㼲㍴㄰㜲㐴㕶㌸㔺␰㼲㍴㄰㜲㐴㕶㌸㔺", 1), null),
				new RegistryCheck(16, Registry.LocalMachine, RegistryView.Registry64, Logger.Decode(@"㜰㠲㔴ㄶ㸸㜺㐼", 1), null),
				new RegistryCheck(32, Registry.LocalMachine, RegistryView.Registry64, Logger.Decode(@"漰瀲眴", 1), null)
			}),
			new ItemHandler(VcRedistVersion.eVCR2012x86up3, new RegistryCheck[]
			{
				new RegistryCheck(Registry.LocalMachine, RegistryView.Registry32, defaultKey, Logger.Decode(@"\", 1)),
				new RegistryCheck(Registry.LocalMachine, RegistryView.Registry64, defaultKey, Logger.Decode(@"\", 1))
			}, new RegistryCheck[]
			{
				new RegistryCheck(1, Registry.ClassesRoot, Logger.Decode(@"儰偲倰儲偸偺傰僲偸偺傰僲儸價傸", 1), null),
				new RegistryCheck(2, Registry.LocalMachine, RegistryView.Registry32, Logger.Decode(@"潰㙲㜴㌶㑸㤺㈼㔾␰㈲ㇴㄶ㑸㤺　㼲㍴㄰㜲㐴㕶㌸㔺␰㼲㍴㄰㜲㐴㕶㌸㔺", 1), null),
				new RegistryCheck(2, Registry.LocalMachine, RegistryView.Registry64, Logger.Decode(@"潰㙲㜴㌶㑸㤺㈼㔾␰㈲ㇴㄶ㑸㤺　㼲㍴㄰㜲㐴㕶㌸㔺␰㼲㍴㄰㜲㐴㕶㌸㔺", 1), null),
				new RegistryCheck(8, Registry.LocalMachine, RegistryView.Registry32, defaultKey, null),
				new RegistryCheck(8, Registry.LocalMachine, RegistryView.Registry64, defaultKey, null)
			}),
			new ItemHandler(VcRedistVersion.eVCR2012x64up3, new RegistryCheck[]
			{
				new RegistryCheck(Registry.LocalMachine, RegistryView.Registry32, keyPathPrimary, Logger.Decode(@"\", 1)),
				new RegistryCheck(Registry.LocalMachine, RegistryView.Registry64, keyPathPrimary, Logger.Decode(@"\", 1))
			}, new RegistryCheck[]
			{
				new RegistryCheck(1, Registry.ClassesRoot, Logger.Decode(@"儰偲倰儲偸偺傰僲偸偺傰僲儸價傸", 1), null),
				new RegistryCheck(2, Registry.LocalMachine, RegistryView.Registry32, Logger.Decode(@"潰㙲㜴㌶㑸㤺㈼㔾␰㈲ㇴㄶ㑸㤺　㼲㍴㄰㜲㐴㕶㌸㔺␰㼲㍴㄰㜲㐴㕶㌸㔺", 1), null),
				new RegistryCheck(2, Registry.LocalMachine, RegistryView.Registry64, Logger.Decode(@"潰㙲㜴㌶㑸㤺㈼㔾␰㈲ㇴㄶ㑸㤺　㼲㍴㄰㜲㐴㕶㌸㔺␰㼲㍴㄰㜲㐴㕶㌸㔺", 1), null),
				new RegistryCheck(8, Registry.LocalMachine, RegistryView.Registry32, keyPathPrimary, null),
				new RegistryCheck(8, Registry.LocalMachine, RegistryView.Registry64, keyPathPrimary, null)
			}),
			new ItemHandler(VcRedistVersion.eVCR2012x86up4, new RegistryCheck[]
			{
				new RegistryCheck(Registry.LocalMachine, RegistryView.Registry32, lookupE, Logger.Decode(@"\", 1)),
				new RegistryCheck(Registry.LocalMachine, RegistryView.Registry32, lookupE, Logger.Decode(@"\", 1))
			}, new RegistryCheck[]
			{
				new RegistryCheck(15, Registry.LocalMachine, RegistryView.Registry32, lookupE, Logger.Decode(@"\", 1)),
				new RegistryCheck(15, Registry.LocalMachine, RegistryView.Registry32, lookupE, Logger.Decode(@"\", 1))
			}),
			new ItemHandler(VcRedistVersion.eVCR2012x64up4, new RegistryCheck[]
			{
				new RegistryCheck(Registry.LocalMachine, RegistryView.Registry32, lookupF, Logger.Decode(@"\", 1)),
				new RegistryCheck(Registry.LocalMachine, RegistryView.Registry32, lookupF, Logger.Decode(@"\", 1))
			}, new RegistryCheck[]
			{
				new RegistryCheck(15, Registry.LocalMachine, RegistryView.Registry32, lookupF, Logger.Decode(@"\", 1)),
				new RegistryCheck(15, Registry.LocalMachine, RegistryView.Registry32, lookupF, Logger.Decode(@"\", 1))
			}),
			new ItemHandler(VcRedistVersion.eVCR2013x86, new RegistryCheck[]
			{
				new RegistryCheck(Registry.LocalMachine, RegistryView.Registry32, Logger.Decode(@"\", 1), Logger.Decode(@"\", 1)),
				new RegistryCheck(Registry.LocalMachine, RegistryView.Registry32, Logger.Decode(@"\", 1), Logger.Decode(@"\", 1))
			}, new RegistryCheck[]
			{
				new RegistryCheck(3, Registry.LocalMachine, RegistryView.Registry32, Logger.Decode(@"\", 1), Logger.Decode(@"\", 1)),
				new RegistryCheck(12, Registry.LocalMachine, RegistryView.Registry32, Logger.Decode(@"\", 1), Logger.Decode(@"\", 1))
			}),
			new ItemHandler(VcRedistVersion.eVCR2013x64, new RegistryCheck[]
			{
				new RegistryCheck(Registry.LocalMachine, RegistryView.Registry32, Logger.Decode(@"\", 1), Logger.Decode(@"\", 1)),
				new RegistryCheck(Registry.LocalMachine, RegistryView.Registry32, Logger.Decode(@"\", 1), Logger.Decode(@"\", 1)),
				new RegistryCheck(Registry.LocalMachine, RegistryView.Registry64, Logger.Decode(@"\", 1), Logger.Decode(@"\", 1)),
				new RegistryCheck(Registry.LocalMachine, RegistryView.Registry64, Logger.Decode(@"\", 1), Logger.Decode(@"\", 1))
			}, new RegistryCheck[]
			{
				new RegistryCheck(3, Registry.LocalMachine, RegistryView.Registry32, Logger.Decode(@"\", 1), Logger.Decode(@"\", 1)),
				new RegistryCheck(12, Registry.LocalMachine, RegistryView.Registry32, Logger.Decode(@"\", 1), Logger.Decode(@"\", 1)),
				new RegistryCheck(3, Registry.LocalMachine, RegistryView.Registry64, Logger.Decode(@"\", 1), Logger.Decode(@"\", 1)),
				new RegistryCheck(12, Registry.LocalMachine, RegistryView.Registry64, Logger.Decode(@"\", 1), Logger.Decode(@"\", 1))
			}),
			new ItemHandler(VcRedistVersion.eVCR2013x86, new RegistryCheck[]
			{
				new RegistryCheck(Registry.LocalMachine, RegistryView.Registry32, Logger.Decode(@"\", 1), Logger.Decode(@"\", 1)),
				new RegistryCheck(Registry.LocalMachine, RegistryView.Registry32, Logger.Decode(@"\", 1), Logger.Decode(@"\", 1))
			}, new RegistryCheck[]
			{
				new RegistryCheck(3, Registry.LocalMachine, RegistryView.Registry32, Logger.Decode(@"\", 1), Logger.Decode(@"\", 1)),
				new RegistryCheck(12, Registry.LocalMachine, RegistryView.Registry32, Logger.Decode(@"\", 1), Logger.Decode(@"\", 1))
			}),
			new ItemHandler(VcRedistVersion.eVCR2013x64, new RegistryCheck[]
			{
				new RegistryCheck(Registry.LocalMachine, RegistryView.Registry32, Logger.Decode(@"\", 1), Logger.Decode(@"\", 1)),
				new RegistryCheck(Registry.LocalMachine, RegistryView.Registry32, Logger.Decode(@"\", 1), Logger.Decode(@"\", 1)),
				new RegistryCheck(Registry.LocalMachine, RegistryView.Registry64, Logger.Decode(@"\", 1), Logger.Decode(@"\", 1)),
				new RegistryCheck(Registry.LocalMachine, RegistryView.Registry64, Logger.Decode(@"\", 1), Logger.Decode(@"\", 1))
			}, new RegistryCheck[]
			{
				new RegistryCheck(3, Registry.LocalMachine, RegistryView.Registry32, Logger.Decode(@"\", 1), Logger.Decode(@"\", 1)),
				new RegistryCheck(12, Registry.LocalMachine, RegistryView.Registry32, Logger.Decode(@"\", 1), Logger.Decode(@"\", 1)),
				new RegistryCheck(3, Registry.LocalMachine, RegistryView.Registry64, Logger.Decode(@"\", 1), Logger.Decode(@"\", 1)),
				new RegistryCheck(12, Registry.LocalMachine, RegistryView.Registry64, Logger.Decode(@"\", 1), Logger.Decode(@"\", 1))
			}),
			new ItemHandler(VcRedistVersion.eVCR2015x86, new RegistryCheck[]
			{
				new RegistryCheck(Registry.LocalMachine, RegistryView.Registry32, Logger.Decode(@"\", 1), Logger.Decode(@"\", 1)),
				new RegistryCheck(Registry.LocalMachine, RegistryView.Registry32, Logger.Decode(@"\", 1), Logger.Decode(@"\", 1))
			}, new RegistryCheck[]
			{
				new RegistryCheck(3, Registry.LocalMachine, RegistryView.Registry32, Logger.Decode(@"\", 1), Logger.Decode(@"\", 1)),
				new RegistryCheck(12, Registry.LocalMachine, RegistryView.Registry32, Logger.Decode(@"\", 1), Logger.Decode(@"\", 1))
			}),
			new ItemHandler(VcRedistVersion.eVCR2015x64, new RegistryCheck[]
			{
				new RegistryCheck(Registry.LocalMachine, RegistryView.Registry32, Logger.Decode(@"\", 1), Logger.Decode(@"\", 1)),
				new RegistryCheck(Registry.LocalMachine, RegistryView.Registry32, Logger.Decode(@"\", 1), Logger.Decode(@"\", 1)),
				new RegistryCheck(Registry.LocalMachine, RegistryView.Registry64, Logger.Decode(@"\", 1), Logger.Decode(@"\", 1)),
				new RegistryCheck(Registry.LocalMachine, RegistryView.Registry64, Logger.Decode(@"\", 1), Logger.Decode(@"\", 1))
			}, new RegistryCheck[]
			{
				new RegistryCheck(3, Registry.LocalMachine, RegistryView.Registry32, Logger.Decode(@"\", 1), Logger.Decode(@"\", 1)),
				new RegistryCheck(12, Registry.LocalMachine, RegistryView.Registry32, Logger.Decode(@"\", 1), Logger.Decode(@"\", 1)),
				new RegistryCheck(3, Registry.LocalMachine, RegistryView.Registry64, Logger.Decode(@"\", 1), Logger.Decode(@"\", 1)),
				new RegistryCheck(12, Registry.LocalMachine, RegistryView.Registry64, Logger.Decode(@"\", 1), Logger.Decode(@"\", 1))
			}),
			new ItemHandler(VcRedistVersion.eVCR2015x86, new RegistryCheck[]
			{
				new RegistryCheck(Registry.LocalMachine, RegistryView.Registry32, Logger.Decode(@"\", 1), Logger.Decode(@"\", 1)),
				new RegistryCheck(Registry.LocalMachine, RegistryView.Registry32, Logger.Decode(@"\", 1), Logger.Decode(@"\", 1))
			}, new RegistryCheck[]
			{
				new RegistryCheck(3, Registry.LocalMachine, RegistryView.Registry32, Logger.Decode(@"\", 1), Logger.Decode(@"\", 1)),
				new RegistryCheck(12, Registry.LocalMachine, RegistryView.Registry32, Logger.Decode(@"\", 1), Logger.Decode(@"\", 1))
			}),
			new ItemHandler(VcRedistVersion.eVCR2015x64, new RegistryCheck[]
			{
				new RegistryCheck(Registry.LocalMachine, RegistryView.Registry32, Logger.Decode(@"\", 1), Logger.Decode(@"\", 1)),
				new RegistryCheck(Registry.LocalMachine, RegistryView.Registry32, Logger.Decode(@"\", 1), Logger.Decode(@"\", 1)),
				new RegistryCheck(Registry.LocalMachine, RegistryView.Registry64, Logger.Decode(@"\", 1), Logger.Decode(@"\", 1)),
				new RegistryCheck(Registry.LocalMachine, RegistryView.Registry64, Logger.Decode(@"\", 1), Logger.Decode(@"\", 1))
			}, new RegistryCheck[]
			{
				new RegistryCheck(3, Registry.LocalMachine, RegistryView.Registry32, Logger.Decode(@"\", 1), Logger.Decode(@"\", 1)),
				new RegistryCheck(12, Registry.LocalMachine, RegistryView.Registry32, Logger.Decode(@"\", 1), Logger.Decode(@"\", 1)),
				new RegistryCheck(3, Registry.LocalMachine, RegistryView.Registry64, Logger.Decode(@"\", 1), Logger.Decode(@"\", 1)),
				new RegistryCheck(12, Registry.LocalMachine, RegistryView.Registry64, Logger.Decode(@"\", 1), Logger.Decode(@"\", 1))
			}),
			new ItemHandler(VcRedistVersion.eVCR2015x86, new RegistryCheck[]
			{
				new RegistryCheck(Registry.LocalMachine, RegistryView.Registry32, Logger.Decode(@"\", 1), Logger.Decode(@"\", 1)),
				new RegistryCheck(Registry.LocalMachine, RegistryView.Registry64, Logger.Decode(@"\", 1), Logger.Decode(@"\", 1))
			}, new RegistryCheck[]
			{
				new RegistryCheck(15, Registry.LocalMachine, RegistryView.Registry32, Logger.Decode(@"\", 1), Logger.Decode(@"\", 1)),
				new RegistryCheck(15, Registry.LocalMachine, RegistryView.Registry64, Logger.Decode(@"\", 1), Logger.Decode(@"\", 1))
			}),
			new ItemHandler(VcRedistVersion.eVCR2015x64, new RegistryCheck[]
			{
				new RegistryCheck(Registry.LocalMachine, RegistryView.Registry32, Logger.Decode(@"\", 1), Logger.Decode(@"\", 1)),
				new RegistryCheck(Registry.LocalMachine, RegistryView.Registry64, Logger.Decode(@"\", 1), Logger.Decode(@"\", 1))
			}, new RegistryCheck[]
			{
				new RegistryCheck(15, Registry.LocalMachine, RegistryView.Registry32, Logger.Decode(@"\", 1), Logger.Decode(@"\", 1)),
				new RegistryCheck(15, Registry.LocalMachine, RegistryView.Registry64, Logger.Decode(@"\", 1), Logger.Decode(@"\", 1))
			}),
			new ItemHandler(VcRedistVersion.eVCR2015x86, new RegistryCheck[]
			{
				new RegistryCheck(Registry.LocalMachine, RegistryView.Registry32, lookupG, Logger.Decode(@"\", 1)),
				new RegistryCheck(Registry.LocalMachine, RegistryView.Registry32, lookupG, Logger.Decode(@"\", 1))
			}, new RegistryCheck[]
			{
				new RegistryCheck(15, Registry.LocalMachine, RegistryView.Registry32, lookupG, Logger.Decode(@"\", 1)),
				new RegistryCheck(15, Registry.LocalMachine, RegistryView.Registry32, lookupG, Logger.Decode(@"\", 1))
			}),
			new ItemHandler(VcRedistVersion.eVCR2015x64, new RegistryCheck[]
			{
				new RegistryCheck(Registry.LocalMachine, RegistryView.Registry32, colorKey, Logger.Decode(@"\", 1)),
				new RegistryCheck(Registry.LocalMachine, RegistryView.Registry64, colorKey, Logger.Decode(@"\", 1))
			}, new RegistryCheck[]
			{
				new RegistryCheck(15, Registry.LocalMachine, RegistryView.Registry32, colorKey, Logger.Decode(@"\", 1)),
				new RegistryCheck(15, Registry.LocalMachine, RegistryView.Registry64, colorKey, Logger.Decode(@"\", 1))
			}),
			new ItemHandler(VcRedistVersion.eVCR2015x64, new RegistryCheck[]
			{
				new RegistryCheck(Registry.LocalMachine, RegistryView.Registry32, fontKey, Logger.Decode(@"\", 1)),
				new RegistryCheck(Registry.LocalMachine, RegistryView.Registry64, fontKey, Logger.Decode(@"\", 1))
			}, new RegistryCheck[]
			{
				new RegistryCheck(15, Registry.LocalMachine, RegistryView.Registry32, fontKey, Logger.Decode(@"\", 1)),
				new RegistryCheck(15, Registry.LocalMachine, RegistryView.Registry64, fontKey, Logger.Decode(@"\", 1))
			}),
			new ItemHandler(VcRedistVersion.eVCR2015x86, new RegistryCheck[]
			{
				new RegistryCheck(Registry.LocalMachine, RegistryView.Registry32, limitKey, Logger.Decode(@"\", 1)),
				new RegistryCheck(Registry.LocalMachine, RegistryView.Registry32, limitKey, Logger.Decode(@"\", 1))
			}, new RegistryCheck[]
			{
				new RegistryCheck(15, Registry.LocalMachine, RegistryView.Registry32, limitKey, Logger.Decode(@"\", 1)),
				new RegistryCheck(15, Registry.LocalMachine, RegistryView.Registry32, limitKey, Logger.Decode(@"\", 1))
			}),
			new ItemHandler(VcRedistVersion.eVCR2015x64, new RegistryCheck[]
			{
				new RegistryCheck(Registry.LocalMachine, RegistryView.Registry32, lookupK, Logger.Decode(@"\", 1)),
				new RegistryCheck(Registry.LocalMachine, RegistryView.Registry64, lookupK, Logger.Decode(@"\", 1))
			}, new RegistryCheck[]
			{
				new RegistryCheck(15, Registry.LocalMachine, RegistryView.Registry32, lookupK, Logger.Decode(@"\", 1)),
				new RegistryCheck(15, Registry.LocalMachine, RegistryView.Registry64, lookupK, Logger.Decode(@"\", 1))
			}),
			new ItemHandler(VcRedistVersion.eVCR2015x86, new RegistryCheck[]
			{
				new RegistryCheck(Registry.LocalMachine, RegistryView.Registry32, Logger.Decode("", 1), Logger.Decode(@"\", 1)),
				new RegistryCheck(Registry.LocalMachine, RegistryView.Registry32, Logger.Decode("", 1), Logger.Decode(@"\", 1))
			}, new RegistryCheck[]
			{
				new RegistryCheck(15, Registry.LocalMachine, RegistryView.Registry32, Logger.Decode("", 1), Logger.Decode(@"\", 1)),
				new RegistryCheck(15, Registry.LocalMachine, RegistryView.Registry32, Logger.Decode("", 1), Logger.Decode(@"\", 1))
			}),
			new ItemHandler(VcRedistVersion.eVCR2015x64, new RegistryCheck[]
			{
				new RegistryCheck(Registry.LocalMachine, RegistryView.Registry32, Logger.Decode("", 1), Logger.Decode(@"\", 1)),
				new RegistryCheck(Registry.LocalMachine, RegistryView.Registry64, Logger.Decode("", 1), Logger.Decode(@"\", 1))
			}, new RegistryCheck[]
			{
				new RegistryCheck(15, Registry.LocalMachine, RegistryView.Registry32, Logger.Decode("", 1), Logger.Decode(@"\", 1)),
				new RegistryCheck(15, Registry.LocalMachine, RegistryView.Registry64, Logger.Decode("", 1), Logger.Decode(@"\", 1))
			}),
			new ItemHandler(VcRedistVersion.eVCR2017x86, new RegistryCheck[]
			{
				new RegistryCheck(Registry.LocalMachine, RegistryView.Registry32, labelKey, Logger.Decode(@"\", 1)),
				new RegistryCheck(Registry.LocalMachine, RegistryView.Registry32, labelKey, Logger.Decode(@"\", 1))
			}, new RegistryCheck[]
			{
				new RegistryCheck(15, Registry.LocalMachine, RegistryView.Registry32, labelKey, Logger.Decode(@"\", 1)),
				new RegistryCheck(15, Registry.LocalMachine, RegistryView.Registry32, labelKey, Logger.Decode(@"\", 1))
			}),
			new ItemHandler(VcRedistVersion.eVCR2017x64, new RegistryCheck[]
			{
				new RegistryCheck(Registry.LocalMachine, RegistryView.Registry32, lookupP, Logger.Decode(@"\", 1)),
				new RegistryCheck(Registry.LocalMachine, RegistryView.Registry64, lookupP, Logger.Decode(@"\", 1))
			}, new RegistryCheck[]
			{
				new RegistryCheck(15, Registry.LocalMachine, RegistryView.Registry32, lookupP, Logger.Decode(@"\", 1)),
				new RegistryCheck(15, Registry.LocalMachine, RegistryView.Registry64, lookupP, Logger.Decode(@"\", 1))
			}),
			new ItemHandler(VcRedistVersion.eVCR2017x86, new RegistryCheck[]
			{
				new RegistryCheck(Registry.LocalMachine, RegistryView.Registry32, lookupQ, Logger.Decode(@"\", 1)),
				new RegistryCheck(Registry.LocalMachine, RegistryView.Registry32, lookupQ, Logger.Decode(@"\", 1))
			}, new RegistryCheck[]
			{
				new RegistryCheck(15, Registry.LocalMachine, RegistryView.Registry32, lookupQ, Logger.Decode(@"\", 1)),
				new RegistryCheck(15, Registry.LocalMachine, RegistryView.Registry32, lookupQ, Logger.Decode(@"\", 1))
			}),
			new ItemHandler(VcRedistVersion.eVCR2017x64, new RegistryCheck[]
			{
				new RegistryCheck(Registry.LocalMachine, RegistryView.Registry32, keyPathTertiary, Logger.Decode(@"\", 1)),
				new RegistryCheck(Registry.LocalMachine, RegistryView.Registry64, keyPathTertiary, Logger.Decode(@"\", 1))
			}, new RegistryCheck[]
			{
				new RegistryCheck(15, Registry.LocalMachine, RegistryView.Registry32, keyPathTertiary, Logger.Decode(@"\", 1)),
				new RegistryCheck(15, Registry.LocalMachine, RegistryView.Registry64, keyPathTertiary, Logger.Decode(@"\", 1))
			}),
			null
		};
		// The non-generic SortedList from System.Collections starts empty here, with room for 20
		// items before it must grow; 20 sets only the starting capacity, not a limit. It keeps its
		// keys sorted, so every key must be comparable with the others. Add throws
		// ArgumentNullException for a null key and ArgumentException for a duplicate key, while
		// the indexer setter replaces the value under an existing key. It must be assigned before
		// SetCurrent below, so any code reached from that call finds a list and not null.
		entries = new SortedList(20);
		// Runs last, after both handlers and entries hold their values, so anything SetCurrent
		// does with this instance sees both fields ready. If this call moved above either
		// assignment, code reached through it could see a null field. Each construction passes its
		// own new instance, so a later NodeTree is what SetCurrent receives last.
		SetCurrent(this);
	}
}
