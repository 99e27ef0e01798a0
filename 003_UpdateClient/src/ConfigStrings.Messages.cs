public partial class ConfigStrings
{
	public static string ResolveMessage(ErrorCode2 code)
	{
		// Passed unchanged to every Localizer.b call below, so editing it changes every branch
		// that uses Localizer.b at once; a branch that needs a different key must use its own
		// local.
		int decoderKey = 8;
		// Starts as null, so a section that assigns nothing returns null. Every label except d
		// assigns a value, and the default section assigns on each of its paths.
		string text = null;
		// Each non-empty section ends in break, since C# allows no fall-through from one. Labels
		// stacked without a body share the next body; for example, b and c both get the separator.
		switch (code)
		{
		// The constant 0 converts implicitly to the enum, so this matches whichever member has
		// value zero and returns the literal without reading any field.
		case 0:
			text = "";
			break;
		case ErrorCode2.b:
		case ErrorCode2.c:
			text = BuildSeparator();
			break;
		// d is the only labelled code whose section assigns nothing. ResolveMessage, and
		// GetMessage through it, return null for d, while every other code gives a string.
		case ErrorCode2.d:
			break;
		case ErrorCode2.e:
			// Returns Text13 alone with no prefix, unlike the many Text13 branches that add
			// BuildPrefix(). The codes e, am, gc, ge to gh and hj use this form.
			text = Text13;
			break;
		// Parts are joined left to right with +, so the field named first always leads the text. A
		// null part adds nothing rather than throwing.
		case ErrorCode2.f:
			text = Text1 + BuildPrefix();
			break;
		// g and h have identical bodies but separate labels, so either can be changed alone.
		// Editing a stacked section such as j to n changes all five codes at once.
		case ErrorCode2.g:
			text = Text13 + BuildPrefix();
			break;
		case ErrorCode2.h:
			text = Text13 + BuildPrefix();
			break;
		case ErrorCode2.i:
			text = Text3 + BuildPrefix();
			break;
		case ErrorCode2.j:
		case ErrorCode2.k:
		case ErrorCode2.l:
		case ErrorCode2.m:
		case ErrorCode2.n:
			text = Text13 + BuildPrefix();
			break;
		case ErrorCode2.o:
			text = Text13 + BuildPrefix();
			break;
		case ErrorCode2.p:
		case ErrorCode2.q:
		case ErrorCode2.r:
		case ErrorCode2.s:
		case ErrorCode2.t:
		case ErrorCode2.u:
		case ErrorCode2.v:
		case ErrorCode2.w:
		case ErrorCode2.x:
			text = Text13 + BuildPrefix();
			break;
		// y, af and cw return StringDecoder on its own, with no prefix or other part appended.
		case ErrorCode2.y:
			text = StringDecoder;
			break;
		case ErrorCode2.z:
		case ErrorCode2.aa:
		case ErrorCode2.ab:
		case ErrorCode2.ac:
			text = Text13 + BuildPrefix();
			break;
		case ErrorCode2.ad:
			text = Text3 + BuildPrefix();
			break;
		// Text19 takes the place of BuildPrefix() here. The trailing part varies from code to
		// code, so changing one helper affects only the branches that call it.
		case ErrorCode2.ae:
			text = Text13 + Text19;
			break;
		case ErrorCode2.af:
			text = StringDecoder;
			break;
		case ErrorCode2.ag:
			text = Text13 + BuildPrefix();
			break;
		// The Localizer.b result comes first, ahead of Text14 and the prefix; ah, ai and aj all
		// build this same three-part text.
		case ErrorCode2.ah:
			text = Localizer.b("", decoderKey) + Text14 + BuildPrefix();
			break;
		case ErrorCode2.ai:
			text = Localizer.b("", decoderKey) + Text14 + BuildPrefix();
			break;
		case ErrorCode2.aj:
			text = Localizer.b("", decoderKey) + Text14 + BuildPrefix();
			break;
		case ErrorCode2.ak:
			text = Text13 + Text19;
			break;
		case ErrorCode2.al:
			text = Localizer.b("", decoderKey) + Text19;
			break;
		case ErrorCode2.am:
			text = Text13;
			break;
		case ErrorCode2.an:
			text = Localizer.b("", decoderKey) + BuildPrefix();
			break;
		case ErrorCode2.ao:
			text = Localizer.b("", decoderKey) + Text19;
			break;
		case ErrorCode2.ap:
			text = Text14 + Text19;
			break;
		case ErrorCode2.aq:
			text = Text15 + Text19;
			break;
		case ErrorCode2.ar:
			text = Text13 + BuildPrefix();
			break;
		case ErrorCode2.@as:
			text = Text13 + Text19;
			break;
		case ErrorCode2.at:
			text = Text16 + Text19;
			break;
		case ErrorCode2.au:
			text = Text13 + Text19;
			break;
		case ErrorCode2.av:
			text = Localizer.b("", decoderKey) + Text12;
			break;
		case ErrorCode2.aw:
			text = Localizer.b("", decoderKey) + Text12;
			break;
		// ax, ay, a1 to a3, a8, dm and dn return Text20 alone, while az, a0, a9 and bb to be add
		// the prefix.
		case ErrorCode2.ax:
			text = Text20;
			break;
		case ErrorCode2.ay:
			text = Text20;
			break;
		case ErrorCode2.az:
			text = Text20 + BuildPrefix();
			break;
		case ErrorCode2.a0:
			text = Text20 + BuildPrefix();
			break;
		case ErrorCode2.a1:
			text = Text20;
			break;
		case ErrorCode2.a2:
			text = Text20;
			break;
		case ErrorCode2.a3:
			text = Text20;
			break;
		case ErrorCode2.a4:
			text = Text14;
			break;
		case ErrorCode2.a5:
			text = Text13 + BuildPrefix();
			break;
		case ErrorCode2.a6:
			text = Text13 + Text19;
			break;
		case ErrorCode2.a7:
			text = BuildSeparator();
			break;
		case ErrorCode2.a8:
			text = Text20;
			break;
		case ErrorCode2.a9:
			text = Text20 + BuildPrefix();
			break;
		case ErrorCode2.ba:
			text = BuildSeparator();
			break;
		case ErrorCode2.bb:
			text = Text20 + BuildPrefix();
			break;
		case ErrorCode2.bc:
			text = Text20 + BuildPrefix();
			break;
		case ErrorCode2.bd:
			text = Text20 + BuildPrefix();
			break;
		case ErrorCode2.be:
			text = Text20 + BuildPrefix();
			break;
		// GetExtraText() reads the static ExtraText at call time, so the result depends on
		// whatever was last assigned to it, and a null ExtraText yields no leading part. bf, ck
		// and g3 are the only codes that use it.
		case ErrorCode2.bf:
			text = GetExtraText() + Text14 + BuildPrefix();
			break;
		case ErrorCode2.bh:
			text = Text1 + Text19;
			break;
		case ErrorCode2.bi:
			text = Text4 + BuildPrefix();
			break;
		case ErrorCode2.bj:
			text = Text4 + BuildPrefix();
			break;
		case ErrorCode2.bk:
			text = Text16 + BuildPrefix();
			break;
		case ErrorCode2.bl:
			text = BuildSeparator();
			break;
		// bm to bp, dj, ee, ef, e3, f2, f3, f5, hz, h4, jb and jg all return Text22 unchanged.
		case ErrorCode2.bm:
		case ErrorCode2.bn:
		case ErrorCode2.bo:
		case ErrorCode2.bp:
			text = Text22;
			break;
		case ErrorCode2.bq:
			text = Localizer.b("", decoderKey) + BuildPrefix();
			break;
		case ErrorCode2.br:
			text = BuildSeparator();
			break;
		case ErrorCode2.bs:
			text = Text14 + BuildPrefix();
			break;
		case ErrorCode2.bt:
			text = BuildSeparator();
			break;
		case ErrorCode2.bu:
			text = Text1 + Text19;
			break;
		case ErrorCode2.bv:
			text = Text14 + BuildPrefix();
			break;
		case ErrorCode2.bw:
			text = Text13 + BuildPrefix();
			break;
		case ErrorCode2.bx:
			text = Text13 + BuildPrefix();
			break;
		case ErrorCode2.by:
			text = Text13 + BuildPrefix();
			break;
		case ErrorCode2.bz:
			text = Text13 + BuildPrefix();
			break;
		case ErrorCode2.b0:
			text = Text13 + BuildPrefix();
			break;
		case ErrorCode2.b1:
			text = Text1 + BuildPrefix();
			break;
		case ErrorCode2.b2:
			text = Text1 + BuildPrefix();
			break;
		case ErrorCode2.b3:
			text = Text14;
			break;
		// The Localizer.b result is returned alone. Each code of this form makes its own call with
		// the same arguments.
		case ErrorCode2.b4:
			text = Localizer.b("", decoderKey);
			break;
		case ErrorCode2.b5:
			text = Text14 + BuildPrefix();
			break;
		case ErrorCode2.b6:
			text = Text14;
			break;
		case ErrorCode2.b7:
		case ErrorCode2.b8:
		case ErrorCode2.b9:
		case ErrorCode2.ca:
		case ErrorCode2.cb:
			text = BuildSeparator();
			break;
		case ErrorCode2.cc:
			text = Localizer.b("", decoderKey);
			break;
		case ErrorCode2.cd:
			text = BuildSeparator();
			break;
		case ErrorCode2.ce:
			text = Localizer.b("", decoderKey);
			break;
		case ErrorCode2.cf:
			text = Localizer.b("", decoderKey);
			break;
		case ErrorCode2.cg:
		case ErrorCode2.ch:
			text = Localizer.b("", decoderKey) + Text19;
			break;
		case ErrorCode2.ci:
			text = Localizer.b("", decoderKey);
			break;
		case ErrorCode2.cj:
			text = BuildSeparator();
			break;
		case ErrorCode2.ck:
			text = GetExtraText() + Text14 + BuildPrefix();
			break;
		case ErrorCode2.cl:
			text = Localizer.b("", decoderKey) + BuildPrefix();
			break;
		case ErrorCode2.cm:
			text = Localizer.b("", decoderKey);
			break;
		case ErrorCode2.cn:
			text = Localizer.b("", decoderKey) + Text21;
			break;
		case ErrorCode2.co:
			text = BuildSeparator();
			break;
		case ErrorCode2.cp:
			text = BuildSeparator();
			break;
		case ErrorCode2.cq:
			text = Text13 + BuildPrefix();
			break;
		case ErrorCode2.cr:
			text = BuildSeparator();
			break;
		case ErrorCode2.cs:
			text = BuildSeparator();
			break;
		case ErrorCode2.ct:
			text = BuildSeparator();
			break;
		case ErrorCode2.cu:
			text = Localizer.b("", decoderKey);
			break;
		case ErrorCode2.cv:
			text = BuildSeparator();
			break;
		case ErrorCode2.cw:
			text = StringDecoder;
			break;
		case ErrorCode2.cx:
			text = BuildSeparator();
			break;
		case ErrorCode2.cy:
			text = Text14;
			break;
		case ErrorCode2.cz:
		case ErrorCode2.c0:
		case ErrorCode2.c3:
			text = Text13 + BuildPrefix();
			break;
		case ErrorCode2.c1:
			text = Text1 + Text19;
			break;
		case ErrorCode2.c2:
			text = Text1 + BuildPrefix();
			break;
		case ErrorCode2.c4:
		case ErrorCode2.c5:
		case ErrorCode2.c6:
		case ErrorCode2.c7:
			text = BuildSeparator();
			break;
		case ErrorCode2.c8:
			text = Localizer.b("", decoderKey);
			break;
		case ErrorCode2.c9:
			text = Localizer.b("", decoderKey);
			break;
		case ErrorCode2.da:
			text = Localizer.b("", decoderKey);
			break;
		case ErrorCode2.db:
			text = Localizer.b("", decoderKey);
			break;
		case ErrorCode2.dc:
			text = Localizer.b("", decoderKey);
			break;
		// dd and fd are the only codes that append BuildSuffix().
		case ErrorCode2.dd:
			text = Localizer.b("", decoderKey) + BuildSuffix();
			break;
		case ErrorCode2.de:
		case ErrorCode2.df:
			text = Localizer.b("", decoderKey);
			break;
		case ErrorCode2.dg:
			text = Localizer.b("", decoderKey);
			break;
		case ErrorCode2.dh:
			text = Localizer.b("", decoderKey);
			break;
		case ErrorCode2.di:
			text = Localizer.b("", decoderKey);
			break;
		case ErrorCode2.dj:
			text = Text22;
			break;
		case ErrorCode2.dk:
		case ErrorCode2.dl:
			text = BuildSeparator();
			break;
		case ErrorCode2.dm:
		case ErrorCode2.dn:
			text = Text20;
			break;
		case ErrorCode2.dp:
			text = Localizer.b("", decoderKey);
			break;
		// dq and dr join four parts in a fixed order: Text17, Text21, the Localizer.b result, then
		// the prefix. This is the longest text any single code builds.
		case ErrorCode2.dq:
		case ErrorCode2.dr:
			text = Text17 + Text21 + Localizer.b("", decoderKey) + BuildPrefix();
			break;
		case ErrorCode2.ds:
		case ErrorCode2.dt:
		case ErrorCode2.du:
		case ErrorCode2.dv:
			text = BuildSeparator();
			break;
		case ErrorCode2.dw:
		case ErrorCode2.dx:
			text = Text13 + BuildPrefix();
			break;
		case ErrorCode2.dy:
		case ErrorCode2.dz:
			text = BuildSeparator();
			break;
		case ErrorCode2.d0:
			text = Localizer.b("", decoderKey);
			break;
		case ErrorCode2.d1:
			text = Localizer.b("", decoderKey);
			break;
		case ErrorCode2.d2:
			text = Localizer.b("", decoderKey);
			break;
		case ErrorCode2.d3:
		case ErrorCode2.d4:
		case ErrorCode2.d5:
			text = BuildSeparator();
			break;
		case ErrorCode2.d6:
		case ErrorCode2.d7:
			text = BuildSeparator();
			break;
		case ErrorCode2.d8:
			text = Text10;
			break;
		case ErrorCode2.d9:
			text = Localizer.b("", decoderKey) + Text10;
			break;
		case ErrorCode2.ea:
			text = Text9 + BuildPrefix();
			break;
		case ErrorCode2.eb:
			text = Localizer.b("", decoderKey);
			break;
		case ErrorCode2.ec:
			text = Localizer.b("", decoderKey);
			break;
		case ErrorCode2.ed:
			text = BuildSeparator();
			break;
		case ErrorCode2.ee:
		case ErrorCode2.ef:
			text = Text22;
			break;
		case ErrorCode2.eg:
			text = Localizer.b("", decoderKey);
			break;
		case ErrorCode2.eh:
			text = Localizer.b("", decoderKey);
			break;
		case ErrorCode2.ei:
			text = Localizer.b("", decoderKey);
			break;
		case ErrorCode2.ej:
			text = Localizer.b("", decoderKey);
			break;
		case ErrorCode2.ek:
			text = BuildSeparator();
			break;
		case ErrorCode2.el:
			text = Localizer.b("", decoderKey);
			break;
		case ErrorCode2.em:
			text = Localizer.b("", decoderKey);
			break;
		case ErrorCode2.en:
			text = BuildSeparator();
			break;
		case ErrorCode2.eo:
			text = Localizer.b("", decoderKey);
			break;
		case ErrorCode2.ep:
			text = BuildSeparator();
			break;
		case ErrorCode2.eq:
			text = Localizer.b("", decoderKey);
			break;
		case ErrorCode2.er:
		case ErrorCode2.ey:
			text = Text8 + Text12;
			break;
		case ErrorCode2.es:
			text = Text13 + BuildPrefix();
			break;
		case ErrorCode2.et:
			text = Text9;
			break;
		case ErrorCode2.eu:
		// string.Format puts AppConstants.PrimaryKey into the format returned by Localizer.b, so
		// that result must be a valid format string. A stray brace or a placeholder index above 0
		// makes string.Format throw FormatException instead of returning a message.
		case ErrorCode2.ex:
			text = string.Format(Localizer.b("", decoderKey), AppConstants.PrimaryKey);
			break;
		case ErrorCode2.ev:
			text = Text13 + BuildPrefix();
			break;
		case ErrorCode2.ew:
			text = Text9;
			break;
		case ErrorCode2.ez:
			text = Text13 + BuildPrefix();
			break;
		case ErrorCode2.e0:
			text = BuildSeparator();
			break;
		case ErrorCode2.e1:
			text = BuildSeparator();
			break;
		case ErrorCode2.e2:
			text = Text14;
			break;
		case ErrorCode2.e3:
			text = Text22;
			break;
		case ErrorCode2.e4:
		case ErrorCode2.e5:
		case ErrorCode2.e6:
		case ErrorCode2.e7:
		case ErrorCode2.e8:
			text = BuildSeparator();
			break;
		// e9 puts the Localizer.b result before the separator, rather than returning the separator
		// alone as the nearby cases do.
		case ErrorCode2.e9:
			text = Localizer.b("", decoderKey) + BuildSeparator();
			break;
		case ErrorCode2.fa:
			text = BuildSeparator();
			break;
		case ErrorCode2.fb:
			text = Localizer.b("", decoderKey);
			break;
		case ErrorCode2.fc:
			text = BuildSeparator();
			break;
		case ErrorCode2.fd:
			text = Text11 + BuildSuffix();
			break;
		case ErrorCode2.fe:
			text = Localizer.b("", decoderKey);
			break;
		case ErrorCode2.ff:
			text = Localizer.b("", decoderKey);
			break;
		case ErrorCode2.fg:
			text = Localizer.b("", decoderKey);
			break;
		case ErrorCode2.fh:
			text = Localizer.b("", decoderKey);
			break;
		case ErrorCode2.fi:
			text = Localizer.b("", decoderKey);
			break;
		case ErrorCode2.fj:
			text = Localizer.b("", decoderKey);
			break;
		case ErrorCode2.fk:
			text = BuildSeparator();
			break;
		case ErrorCode2.fl:
			text = BuildSeparator();
			break;
		case ErrorCode2.fm:
			text = BuildSeparator();
			break;
		case ErrorCode2.fn:
			text = BuildSeparator();
			break;
		case ErrorCode2.fo:
			text = Text21;
			break;
		case ErrorCode2.fp:
			text = BuildSeparator();
			break;
		case ErrorCode2.fq:
			text = Localizer.b("", decoderKey);
			break;
		case ErrorCode2.fr:
			text = BuildSeparator();
			break;
		case ErrorCode2.fs:
			text = Localizer.b("", decoderKey);
			break;
		case ErrorCode2.ft:
			text = BuildSeparator();
			break;
		case ErrorCode2.fu:
			text = Localizer.b("", decoderKey);
			break;
		// fv, fw and f6 use Text5, fx, fy and f8 use Text6, and f1 uses Text7, each followed by
		// Text12.
		case ErrorCode2.fv:
			text = Text5 + Text12;
			break;
		case ErrorCode2.fw:
			text = Text5 + Text12;
			break;
		case ErrorCode2.fx:
			text = Text6 + Text12;
			break;
		case ErrorCode2.fy:
			text = Text6 + Text12;
			break;
		case ErrorCode2.fz:
			text = Localizer.b("", decoderKey);
			break;
		case ErrorCode2.f0:
			text = Localizer.b("", decoderKey);
			break;
		case ErrorCode2.f1:
			text = Text7 + Text12;
			break;
		case ErrorCode2.f2:
		case ErrorCode2.f3:
			text = Text22;
			break;
		case ErrorCode2.f4:
			text = Localizer.b("", decoderKey) + Text12;
			break;
		case ErrorCode2.f5:
			text = Text22;
			break;
		case ErrorCode2.f6:
			text = Text5 + Text12;
			break;
		case ErrorCode2.f7:
			text = Localizer.b("", decoderKey) + Text12;
			break;
		case ErrorCode2.f8:
			text = Text6 + Text12;
			break;
		case ErrorCode2.f9:
			text = Localizer.b("", decoderKey) + Text12;
			break;
		case ErrorCode2.ga:
			text = Localizer.b("", decoderKey);
			break;
		case ErrorCode2.gb:
			text = Localizer.b("", decoderKey);
			break;
		case ErrorCode2.gc:
		case ErrorCode2.ge:
		case ErrorCode2.gf:
		case ErrorCode2.gg:
		case ErrorCode2.gh:
			text = Text13;
			break;
		case ErrorCode2.gd:
		case ErrorCode2.gi:
		case ErrorCode2.gj:
		case ErrorCode2.gk:
			text = BuildSeparator();
			break;
		case ErrorCode2.gl:
			text = Text13 + BuildPrefix();
			break;
		case ErrorCode2.gm:
		case ErrorCode2.gn:
			text = Text13 + Text19;
			break;
		// go is the only code that puts a Localizer.b result before Text13.
		case ErrorCode2.go:
			text = Localizer.b("", decoderKey) + Text13 + BuildPrefix();
			break;
		case ErrorCode2.gp:
			text = Text10 + BuildPrefix();
			break;
		case ErrorCode2.gq:
			text = Text13 + BuildPrefix();
			break;
		case ErrorCode2.gr:
			text = Text10 + BuildPrefix();
			break;
		case ErrorCode2.gs:
			text = Text10 + BuildPrefix();
			break;
		case ErrorCode2.gt:
		case ErrorCode2.gu:
			text = Text13 + BuildPrefix();
			break;
		case ErrorCode2.gv:
			text = Text10 + Text19;
			break;
		case ErrorCode2.gw:
			text = Text13 + BuildPrefix();
			break;
		case ErrorCode2.gx:
			text = Text10 + Text19;
			break;
		case ErrorCode2.gy:
			text = Text20 + Text19;
			break;
		case ErrorCode2.gz:
			text = Text20 + BuildPrefix();
			break;
		case ErrorCode2.g0:
			text = Text13 + BuildPrefix();
			break;
		case ErrorCode2.g3:
			text = GetExtraText() + Text14 + BuildPrefix();
			break;
		case ErrorCode2.g6:
		case ErrorCode2.g7:
		case ErrorCode2.g8:
			text = BuildSeparator();
			break;
		case ErrorCode2.hb:
			text = BuildSeparator();
			break;
		case ErrorCode2.hc:
			// hc and hd are the only codes that return Text23.
			text = Text23;
			break;
		case ErrorCode2.hd:
			text = Text23;
			break;
		case ErrorCode2.he:
			text = Text14;
			break;
		case ErrorCode2.hf:
			text = Localizer.b("", decoderKey);
			break;
		case ErrorCode2.hg:
		case ErrorCode2.hh:
		case ErrorCode2.hi:
			text = BuildSeparator();
			break;
		case ErrorCode2.hj:
			text = Text13;
			break;
		case ErrorCode2.hk:
			text = Text14;
			break;
		case ErrorCode2.hl:
		case ErrorCode2.hm:
			text = BuildSeparator();
			break;
		case ErrorCode2.hn:
			text = Text15;
			break;
		case ErrorCode2.ho:
		case ErrorCode2.hp:
		case ErrorCode2.hq:
		case ErrorCode2.hr:
		case ErrorCode2.hs:
		case ErrorCode2.ht:
		case ErrorCode2.hu:
		case ErrorCode2.hv:
		case ErrorCode2.hw:
			text = Localizer.b("", decoderKey);
			break;
		// Same formatting rule as eu and ex, but the value put into the format is
		// AppConstants.SecondaryKey.
		case ErrorCode2.hx:
			text = string.Format(Localizer.b("", decoderKey), AppConstants.SecondaryKey);
			break;
		case ErrorCode2.hy:
			text = Text14;
			break;
		case ErrorCode2.hz:
			text = Text22;
			break;
		case ErrorCode2.h0:
			text = Localizer.b("", decoderKey);
			break;
		case ErrorCode2.h1:
		case ErrorCode2.h2:
			text = Localizer.b("", decoderKey);
			break;
		case ErrorCode2.h3:
			text = Localizer.b("", decoderKey);
			break;
		case ErrorCode2.h4:
			text = Text22;
			break;
		case ErrorCode2.h5:
			text = Localizer.b("", decoderKey);
			break;
		case ErrorCode2.h6:
			text = Localizer.b("", decoderKey);
			break;
		case ErrorCode2.h7:
			text = Localizer.b("", decoderKey);
			break;
		case ErrorCode2.h8:
			text = Localizer.b("", decoderKey);
			break;
		case ErrorCode2.h9:
			text = Localizer.b("", decoderKey);
			break;
		case ErrorCode2.ia:
			text = Localizer.b("", decoderKey);
			break;
		case ErrorCode2.ib:
			text = Localizer.b("", decoderKey);
			break;
		case ErrorCode2.id:
			text = Localizer.b("", decoderKey);
			break;
		case ErrorCode2.iu:
		case ErrorCode2.iv:
		case ErrorCode2.iw:
			text = Localizer.b("", decoderKey);
			break;
		case ErrorCode2.ix:
		case ErrorCode2.iy:
		case ErrorCode2.iz:
			// ix, iy and iz are the only codes that return Text25.
			text = Text25;
			break;
		case ErrorCode2.i0:
			text = Localizer.b("", decoderKey);
			break;
		case ErrorCode2.i1:
		case ErrorCode2.i2:
		case ErrorCode2.i3:
		case ErrorCode2.i4:
		case ErrorCode2.i5:
		case ErrorCode2.i6:
		case ErrorCode2.i7:
			text = Localizer.b("", decoderKey);
			break;
		case ErrorCode2.i8:
			text = Localizer.b("", decoderKey);
			break;
		case ErrorCode2.i9:
		case ErrorCode2.ja:
			text = Localizer.b("", decoderKey) + Text12;
			break;
		case ErrorCode2.jb:
			text = Text22;
			break;
		case ErrorCode2.jc:
			text = Localizer.b("", decoderKey);
			break;
		case ErrorCode2.jd:
			text = BuildSeparator();
			break;
		case ErrorCode2.je:
			text = BuildSeparator();
			break;
		case ErrorCode2.jf:
			text = BuildSeparator();
			break;
		case ErrorCode2.jg:
			text = Text22;
			break;
		case ErrorCode2.jh:
			text = BuildSeparator();
			break;
		case ErrorCode2.j2:
			text = Text1;
			break;
		case ErrorCode2.j3:
			// j3 returns the literal without reading any field, the same as the zero-valued code.
			text = "";
			break;
		case ErrorCode2.j9:
		case ErrorCode2.ka:
			text = Localizer.b("", decoderKey);
			break;
		case ErrorCode2.kb:
		case ErrorCode2.kc:
			text = Localizer.b("", decoderKey);
			break;
		case ErrorCode2.kd:
			text = Localizer.b("", decoderKey);
			break;
		case ErrorCode2.ke:
			text = Text21;
			break;
		// ic has its own label but shares the default section, so it goes through the same range
		// checks as any code without a label.
		case ErrorCode2.ic:
		default:
			{
				// The cast exposes the underlying number, so codes without their own label can be
				// grouped by numeric range. A value with its own case label above is matched there
				// and never reaches these checks.
				int value = (int)code;
				// Bounds are inclusive and no two ranges overlap, so the order of the checks does
				// not decide the result. For example, 26599 falls in this range and yields Text13
				// plus Text19, while 26600 falls through to the last else.
				if (value >= 26598 && value <= 26599)
				{
					text = Text13 + Text19;
				}
				else if ((value >= 28501 && value <= 28502) || (value >= 28552 && value <= 28553))
				{
					text = BuildSeparator();
				}
				else if (value >= 31100 && value <= 31114)
				{
					text = BuildSeparator();
				}
				else if (value >= 32508 && value <= 32511)
				{
					text = BuildSeparator();
				}
				else if (value >= 32512 && value <= 32517)
				{
					text = Localizer.b("", decoderKey);
				}
				else if (value >= 32600 && value <= 32601)
				{
					text = BuildSeparator();
				}
				else if (value >= 35000 && value <= 35017)
				{
					text = Text21 + BuildPrefix();
				}
				else
				{
					text = Text13 + BuildPrefix();
				}
			}
			break;
		}
		// Returns the text of the one section that ran, with no trimming or extra fallback
		// applied.
		return text;
	}
}
