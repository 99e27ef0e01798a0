public partial class PathSettings
{
    public static string DecodeString(ErrorCode2 code)
    {
        int key = 5;

        switch (code)
        {
            case ErrorCode2.Code0:
                return "";

            case ErrorCode2.Code2:
            case ErrorCode2.Code5:
                return ComposeTrailingSegment();

            case ErrorCode2.Code259:
                return null;

            case ErrorCode2.Code10004:
                return ToolTipKey;
            case ErrorCode2.Code10013:
                return NameKey + ComposeLeadingSegment();
            case ErrorCode2.Code10014:
                return ToolTipKey + ComposeLeadingSegment();
            case ErrorCode2.Code10022:
                return ToolTipKey + ComposeLeadingSegment();
            case ErrorCode2.Code10024:
                return ValueKey + ComposeLeadingSegment();
            case ErrorCode2.Code10035:
            case ErrorCode2.Code10036:
            case ErrorCode2.Code10037:
            case ErrorCode2.Code10038:
            case ErrorCode2.Code10039:
                return ToolTipKey + ComposeLeadingSegment();
            case ErrorCode2.Code10040:
                return ToolTipKey + ComposeLeadingSegment();
            case ErrorCode2.Code10041:
            case ErrorCode2.Code10042:
            case ErrorCode2.Code10043:
            case ErrorCode2.Code10044:
            case ErrorCode2.Code10045:
            case ErrorCode2.Code10046:
            case ErrorCode2.Code10047:
            case ErrorCode2.Code10048:
            case ErrorCode2.Code10049:
                return ToolTipKey + ComposeLeadingSegment();
            case ErrorCode2.Code10050:
                return PathKey;
            case ErrorCode2.Code10051:
            case ErrorCode2.Code10052:
            case ErrorCode2.Code10053:
            case ErrorCode2.Code10054:
                return ToolTipKey + ComposeLeadingSegment();
            case ErrorCode2.Code10055:
                return ValueKey + ComposeLeadingSegment();
            case ErrorCode2.Code10056:
                return ToolTipKey + EmailKey;
            case ErrorCode2.Code10057:
                return PathKey;
            case ErrorCode2.Code10058:
                return ToolTipKey + ComposeLeadingSegment();
            case ErrorCode2.Code10060:
                return Logger.Decode("", key) + PrefixKey + ComposeLeadingSegment();
            case ErrorCode2.Code10061:
                return Logger.Decode("", key) + PrefixKey + ComposeLeadingSegment();
            case ErrorCode2.Code10064:
                return Logger.Decode("", key) + PrefixKey + ComposeLeadingSegment();
            case ErrorCode2.Code10065:
                return ToolTipKey + EmailKey;
            case ErrorCode2.Code10067:
                return Logger.Decode("", key) + EmailKey;
            case ErrorCode2.Code10091:
                return ToolTipKey;
            case ErrorCode2.Code10092:
                return Logger.Decode("", key) + ComposeLeadingSegment();
            case ErrorCode2.Code10093:
                return Logger.Decode("", key) + EmailKey;
            case ErrorCode2.Code10101:
                return PrefixKey + EmailKey;
            case ErrorCode2.Code10109:
                return SuffixKey + EmailKey;

            case ErrorCode2.Code11001:
                return ToolTipKey + ComposeLeadingSegment();
            case ErrorCode2.Code11002:
                return ToolTipKey + EmailKey;
            case ErrorCode2.Code11003:
                return FormatKey + EmailKey;
            case ErrorCode2.Code11004:
                return ToolTipKey + EmailKey;

            case ErrorCode2.Code12000:
                return Logger.Decode("", key) + StatusKey;
            case ErrorCode2.Code12001:
                return Logger.Decode("", key) + StatusKey;
            case ErrorCode2.Code12002:
                return UserKey;
            case ErrorCode2.Code12003:
                return UserKey;
            case ErrorCode2.Code12004:
                return UserKey + ComposeLeadingSegment();
            case ErrorCode2.Code12005:
                return UserKey + ComposeLeadingSegment();
            case ErrorCode2.Code12006:
                return UserKey;
            case ErrorCode2.Code12007:
                return UserKey;
            case ErrorCode2.Code12008:
                return UserKey;
            case ErrorCode2.Code12009:
                return PrefixKey;
            case ErrorCode2.Code12010:
                return ToolTipKey + ComposeLeadingSegment();
            case ErrorCode2.Code12011:
                return ToolTipKey + EmailKey;
            case ErrorCode2.Code12012:
                return ComposeTrailingSegment();
            case ErrorCode2.Code12013:
                return UserKey;
            case ErrorCode2.Code12014:
                return UserKey + ComposeLeadingSegment();
            case ErrorCode2.Code12015:
                return ComposeTrailingSegment();
            case ErrorCode2.Code12016:
                return UserKey + ComposeLeadingSegment();
            case ErrorCode2.Code12017:
                return UserKey + ComposeLeadingSegment();
            case ErrorCode2.Code12018:
                return UserKey + ComposeLeadingSegment();
            case ErrorCode2.Code12019:
                return UserKey + ComposeLeadingSegment();
            case ErrorCode2.Code12800:
                return ComposeResult() + PrefixKey + ComposeLeadingSegment();

            case ErrorCode2.Code20000:
                return NameKey + EmailKey;
            case ErrorCode2.Code20001:
                return TitleKey + ComposeLeadingSegment();
            case ErrorCode2.Code20002:
                return TitleKey + ComposeLeadingSegment();
            case ErrorCode2.Code20003:
                return FormatKey + ComposeLeadingSegment();
            case ErrorCode2.Code20004:
                return ComposeTrailingSegment();
            case ErrorCode2.Code20005:
            case ErrorCode2.Code20006:
            case ErrorCode2.Code20007:
            case ErrorCode2.Code20008:
                return TokenKey;
            case ErrorCode2.Code20009:
                return Logger.Decode("", key) + ComposeLeadingSegment();
            case ErrorCode2.Code20010:
                return ComposeTrailingSegment();

            case ErrorCode2.Code21000:
                return PrefixKey + ComposeLeadingSegment();
            case ErrorCode2.Code21001:
                return ComposeTrailingSegment();
            case ErrorCode2.Code21002:
                return NameKey + EmailKey;
            case ErrorCode2.Code21003:
                return PrefixKey + ComposeLeadingSegment();
            case ErrorCode2.Code21004:
                return ToolTipKey + ComposeLeadingSegment();
            case ErrorCode2.Code21005:
                return ToolTipKey + ComposeLeadingSegment();
            case ErrorCode2.Code21006:
                return ToolTipKey + ComposeLeadingSegment();
            case ErrorCode2.Code21007:
                return ToolTipKey + ComposeLeadingSegment();
            case ErrorCode2.Code21008:
                return ToolTipKey + ComposeLeadingSegment();
            case ErrorCode2.Code21009:
                return NameKey + ComposeLeadingSegment();
            case ErrorCode2.Code21010:
                return NameKey + ComposeLeadingSegment();
            case ErrorCode2.Code21011:
                return PrefixKey;
            case ErrorCode2.Code21012:
                return Logger.Decode("", key);
            case ErrorCode2.Code21013:
                return PrefixKey + ComposeLeadingSegment();
            case ErrorCode2.Code21014:
                return PrefixKey;
            case ErrorCode2.Code21015:
            case ErrorCode2.Code21016:
            case ErrorCode2.Code21017:
            case ErrorCode2.Code21018:
            case ErrorCode2.Code21019:
                return ComposeTrailingSegment();
            case ErrorCode2.Code21020:
                return Logger.Decode("", key);
            case ErrorCode2.Code21021:
                return ComposeTrailingSegment();
            case ErrorCode2.Code21022:
                return Logger.Decode("", key);
            case ErrorCode2.Code21023:
                return Logger.Decode("", key);
            case ErrorCode2.Code21024:
            case ErrorCode2.Code21025:
                return Logger.Decode("", key) + EmailKey;
            case ErrorCode2.Code21026:
                return Logger.Decode("", key);
            case ErrorCode2.Code21027:
                return ComposeTrailingSegment();
            case ErrorCode2.Code21028:
                return ComposeResult() + PrefixKey + ComposeLeadingSegment();
            case ErrorCode2.Code21029:
                return Logger.Decode("", key) + ComposeLeadingSegment();
            case ErrorCode2.Code21030:
                return Logger.Decode("", key);
            case ErrorCode2.Code21800:
                return Logger.Decode("", key) + PasswordKey;
            case ErrorCode2.Code21801:
                return ComposeTrailingSegment();
            case ErrorCode2.Code21802:
                return ComposeTrailingSegment();

            case ErrorCode2.Code23000:
                return ToolTipKey + ComposeLeadingSegment();
            case ErrorCode2.Code23001:
                return ComposeTrailingSegment();
            case ErrorCode2.Code23002:
                return ComposeTrailingSegment();
            case ErrorCode2.Code23003:
                return ComposeTrailingSegment();
            case ErrorCode2.Code23004:
                return Logger.Decode("", key);
            case ErrorCode2.Code23005:
                return ComposeTrailingSegment();
            case ErrorCode2.Code23006:
                return PathKey;
            case ErrorCode2.Code23007:
                return ComposeTrailingSegment();
            case ErrorCode2.Code23008:
                return PrefixKey;
            case ErrorCode2.Code23009:
            case ErrorCode2.Code23010:
            case ErrorCode2.Code23014:
                return ToolTipKey + ComposeLeadingSegment();
            case ErrorCode2.Code23011:
                return NameKey + EmailKey;
            case ErrorCode2.Code23012:
                return NameKey + ComposeLeadingSegment();
            case ErrorCode2.Code23015:
            case ErrorCode2.Code23016:
            case ErrorCode2.Code23017:
            case ErrorCode2.Code23018:
                return ComposeTrailingSegment();
            case ErrorCode2.Code23019:
                return Logger.Decode("", key);
            case ErrorCode2.Code23020:
                return Logger.Decode("", key);
            case ErrorCode2.Code23021:
                return Logger.Decode("", key);
            case ErrorCode2.Code23022:
                return Logger.Decode("", key);
            case ErrorCode2.Code23023:
                return Logger.Decode("", key);
            case ErrorCode2.Code23024:
                return Logger.Decode("", key) + ComposeMiddleSegment();
            case ErrorCode2.Code23025:
            case ErrorCode2.Code23026:
                return Logger.Decode("", key);
            case ErrorCode2.Code23027:
                return Logger.Decode("", key);
            case ErrorCode2.Code23028:
                return Logger.Decode("", key);
            case ErrorCode2.Code23029:
                return Logger.Decode("", key);
            case ErrorCode2.Code23030:
                return TokenKey;
            case ErrorCode2.Code23031:
            case ErrorCode2.Code23032:
                return ComposeTrailingSegment();
            case ErrorCode2.Code23033:
            case ErrorCode2.Code23034:
                return UserKey;
            case ErrorCode2.Code23035:
                return Logger.Decode("", key);
            case ErrorCode2.Code23036:
            case ErrorCode2.Code23037:
                return TemplateKey + PasswordKey + Logger.Decode("", key) + ComposeLeadingSegment();
            case ErrorCode2.Code23038:
            case ErrorCode2.Code23039:
            case ErrorCode2.Code23040:
            case ErrorCode2.Code23041:
                return ComposeTrailingSegment();
            case ErrorCode2.Code23042:
            case ErrorCode2.Code23043:
                return ToolTipKey + ComposeLeadingSegment();
            case ErrorCode2.Code23044:
            case ErrorCode2.Code23045:
                return ComposeTrailingSegment();
            case ErrorCode2.Code23046:
                return Logger.Decode("", key);
            case ErrorCode2.Code23047:
                return Logger.Decode("", key);
            case ErrorCode2.Code23048:
                return Logger.Decode("", key);

            case ErrorCode2.Code23500:
            case ErrorCode2.Code23501:
            case ErrorCode2.Code23502:
                return ComposeTrailingSegment();
            case ErrorCode2.Code23503:
            case ErrorCode2.Code23504:
                return ComposeTrailingSegment();
            case ErrorCode2.Code23505:
                return WarningKey;
            case ErrorCode2.Code23506:
                return Logger.Decode("", key) + WarningKey;
            case ErrorCode2.Code23507:
                return ErrorKey + ComposeLeadingSegment();
            case ErrorCode2.Code23508:
                return Logger.Decode("", key);
            case ErrorCode2.Code23509:
                return Logger.Decode("", key);
            case ErrorCode2.Code23510:
                return ComposeTrailingSegment();
            case ErrorCode2.Code23511:
            case ErrorCode2.Code23512:
                return TokenKey;
            case ErrorCode2.Code23513:
                return Logger.Decode("", key);
            case ErrorCode2.Code23514:
                return Logger.Decode("", key);
            case ErrorCode2.Code23515:
                return Logger.Decode("", key);
            case ErrorCode2.Code23516:
                return Logger.Decode("", key);

            case ErrorCode2.Code24000:
                return ComposeTrailingSegment();
            case ErrorCode2.Code24001:
                return Logger.Decode("", key);
            case ErrorCode2.Code24002:
                return Logger.Decode("", key);
            case ErrorCode2.Code24003:
                return ComposeTrailingSegment();
            case ErrorCode2.Code24004:
                return Logger.Decode("", key);
            case ErrorCode2.Code24005:
                return ComposeTrailingSegment();
            case ErrorCode2.Code24006:
                return Logger.Decode("", key);
            case ErrorCode2.Code24007:
            case ErrorCode2.Code24014:
                return MessageKey + StatusKey;
            case ErrorCode2.Code24008:
                return ToolTipKey + ComposeLeadingSegment();
            case ErrorCode2.Code24009:
                return ErrorKey;
            case ErrorCode2.Code24010:
            case ErrorCode2.Code24013:
                return string.Format(Logger.Decode("", key), StateFlags.PrimaryLabel);
            case ErrorCode2.Code24011:
                return ToolTipKey + ComposeLeadingSegment();
            case ErrorCode2.Code24012:
                return ErrorKey;
            case ErrorCode2.Code24015:
                return ToolTipKey + ComposeLeadingSegment();
            case ErrorCode2.Code24016:
                return ComposeTrailingSegment();
            case ErrorCode2.Code24017:
                return ComposeTrailingSegment();
            case ErrorCode2.Code24018:
                return PrefixKey;
            case ErrorCode2.Code24019:
                return TokenKey;
            case ErrorCode2.Code24020:
            case ErrorCode2.Code24021:
            case ErrorCode2.Code24022:
            case ErrorCode2.Code24023:
            case ErrorCode2.Code24024:
                return ComposeTrailingSegment();
            case ErrorCode2.Code24025:
                return Logger.Decode("", key) + ComposeTrailingSegment();
            case ErrorCode2.Code24026:
                return ComposeTrailingSegment();
            case ErrorCode2.Code24027:
                return Logger.Decode("", key);
            case ErrorCode2.Code24028:
                return ComposeTrailingSegment();
            case ErrorCode2.Code24029:
                return ContentKey + ComposeMiddleSegment();
            case ErrorCode2.Code24030:
                return Logger.Decode("", key);
            case ErrorCode2.Code24031:
                return Logger.Decode("", key);
            case ErrorCode2.Code24032:
                return Logger.Decode("", key);
            case ErrorCode2.Code24033:
                return Logger.Decode("", key);
            case ErrorCode2.Code24034:
                return Logger.Decode("", key);
            case ErrorCode2.Code24035:
                return Logger.Decode("", key);
            case ErrorCode2.Code24036:
                return ComposeTrailingSegment();
            case ErrorCode2.Code24037:
                return ComposeTrailingSegment();
            case ErrorCode2.Code24038:
                return ComposeTrailingSegment();
            case ErrorCode2.Code24039:
                return ComposeTrailingSegment();
            case ErrorCode2.Code24040:
                return PasswordKey;
            case ErrorCode2.Code24041:
                return ComposeTrailingSegment();
            case ErrorCode2.Code24042:
                return Logger.Decode("", key);
            case ErrorCode2.Code24043:
                return ComposeTrailingSegment();
            case ErrorCode2.Code24044:
                return Logger.Decode("", key);
            case ErrorCode2.Code24045:
                return ComposeTrailingSegment();

            case ErrorCode2.Code25000:
                return CaptionKey + StatusKey;
            case ErrorCode2.Code25001:
                return CaptionKey + StatusKey;
            case ErrorCode2.Code25002:
                return HeaderKey + StatusKey;
            case ErrorCode2.Code25003:
                return HeaderKey + StatusKey;
            case ErrorCode2.Code25004:
                return Logger.Decode("", key);
            case ErrorCode2.Code25005:
                return Logger.Decode("", key);
            case ErrorCode2.Code25006:
                return FooterKey + StatusKey;
            case ErrorCode2.Code25007:
            case ErrorCode2.Code25008:
                return TokenKey;
            case ErrorCode2.Code25009:
                return Logger.Decode("", key) + StatusKey;
            case ErrorCode2.Code25010:
                return TokenKey;
            case ErrorCode2.Code25011:
                return CaptionKey + StatusKey;
            case ErrorCode2.Code25012:
                return Logger.Decode("", key) + StatusKey;
            case ErrorCode2.Code25013:
                return HeaderKey + StatusKey;
            case ErrorCode2.Code25014:
                return Logger.Decode("", key) + StatusKey;
            case ErrorCode2.Code25015:
                return Logger.Decode("", key);
            case ErrorCode2.Code25016:
                return Logger.Decode("", key);

            case ErrorCode2.Code25502:
            case ErrorCode2.Code25505:
            case ErrorCode2.Code25506:
            case ErrorCode2.Code25507:
            case ErrorCode2.Code25508:
                return ToolTipKey;
            case ErrorCode2.Code25504:
            case ErrorCode2.Code25509:
            case ErrorCode2.Code25510:
            case ErrorCode2.Code25511:
                return ComposeTrailingSegment();

            case ErrorCode2.Code26400:
                return ToolTipKey + ComposeLeadingSegment();
            case ErrorCode2.Code26401:
            case ErrorCode2.Code26403:
                return ToolTipKey + EmailKey;
            case ErrorCode2.Code26404:
                return Logger.Decode("", key) + ToolTipKey + ComposeLeadingSegment();
            case ErrorCode2.Code26407:
                return WarningKey + ComposeLeadingSegment();
            case ErrorCode2.Code26408:
                return ToolTipKey + ComposeLeadingSegment();
            case ErrorCode2.Code26417:
                return WarningKey + ComposeLeadingSegment();
            case ErrorCode2.Code26419:
                return WarningKey + ComposeLeadingSegment();

            case ErrorCode2.Code26500:
            case ErrorCode2.Code26501:
                return ToolTipKey + ComposeLeadingSegment();
            case ErrorCode2.Code26502:
                return WarningKey + EmailKey;
            case ErrorCode2.Code26503:
                return ToolTipKey + ComposeLeadingSegment();
            case ErrorCode2.Code26504:
                return WarningKey + EmailKey;
            case ErrorCode2.Code26505:
                return UserKey + EmailKey;
            case ErrorCode2.Code26511:
                return UserKey + ComposeLeadingSegment();
            case ErrorCode2.Code26550:
                return ToolTipKey + ComposeLeadingSegment();
            case ErrorCode2.Code26598:
            case ErrorCode2.Code26599:
                return ToolTipKey + EmailKey;

            case ErrorCode2.Code27404:
                return ComposeResult() + PrefixKey + ComposeLeadingSegment();

            case ErrorCode2.Code28501:
            case ErrorCode2.Code28502:
            case ErrorCode2.Code28530:
            case ErrorCode2.Code28534:
            case ErrorCode2.Code28550:
            case ErrorCode2.Code28552:
            case ErrorCode2.Code28553:
                return ComposeTrailingSegment();

            case ErrorCode2.Code30000:
                return ComposeTrailingSegment();
            case ErrorCode2.Code30001:
                return SecretKey;
            case ErrorCode2.Code30002:
                return SecretKey;
            case ErrorCode2.Code30003:
                return PrefixKey;
            case ErrorCode2.Code30004:
                return Logger.Decode("", key);
            case ErrorCode2.Code30005:
            case ErrorCode2.Code30006:
            case ErrorCode2.Code30007:
                return ComposeTrailingSegment();
            case ErrorCode2.Code30008:
                return ToolTipKey;
            case ErrorCode2.Code30009:
                return PrefixKey;
            case ErrorCode2.Code30010:
            case ErrorCode2.Code30011:
                return ComposeTrailingSegment();
            case ErrorCode2.Code30012:
                return SuffixKey;

            case ErrorCode2.Code31000:
            case ErrorCode2.Code31001:
            case ErrorCode2.Code31002:
            case ErrorCode2.Code31003:
            case ErrorCode2.Code31004:
            case ErrorCode2.Code31005:
            case ErrorCode2.Code31006:
            case ErrorCode2.Code31007:
            case ErrorCode2.Code31008:
                return Logger.Decode("", key);
            case ErrorCode2.Code31009:
                return string.Format(Logger.Decode("", key), StateFlags.SecondaryLabel);
            case ErrorCode2.Code31010:
                return PrefixKey;
            case ErrorCode2.Code31011:
                return TokenKey;
            case ErrorCode2.Code31012:
                return Logger.Decode("", key);
            case ErrorCode2.Code31013:
            case ErrorCode2.Code31014:
                return Logger.Decode("", key);
            case ErrorCode2.Code31015:
                return Logger.Decode("", key);
            case ErrorCode2.Code31016:
                return TokenKey;
            case ErrorCode2.Code31017:
                return Logger.Decode("", key);
            case ErrorCode2.Code31018:
                return Logger.Decode("", key);
            case ErrorCode2.Code31019:
                return Logger.Decode("", key);
            case ErrorCode2.Code31020:
                return Logger.Decode("", key);
            case ErrorCode2.Code31021:
                return Logger.Decode("", key);
            case ErrorCode2.Code31022:
                return Logger.Decode("", key);
            case ErrorCode2.Code31023:
                return Logger.Decode("", key);

            case ErrorCode2.Code31100:
            case ErrorCode2.Code31101:
            case ErrorCode2.Code31102:
            case ErrorCode2.Code31103:
            case ErrorCode2.Code31104:
            case ErrorCode2.Code31105:
            case ErrorCode2.Code31106:
            case ErrorCode2.Code31107:
            case ErrorCode2.Code31108:
            case ErrorCode2.Code31109:
            case ErrorCode2.Code31110:
            case ErrorCode2.Code31111:
            case ErrorCode2.Code31112:
            case ErrorCode2.Code31113:
            case ErrorCode2.Code31114:
                return ComposeTrailingSegment();

            case ErrorCode2.Code31500:
            case ErrorCode2.Code31501:
            case ErrorCode2.Code31502:
                return Logger.Decode("", key);
            case ErrorCode2.Code31503:
            case ErrorCode2.Code31504:
            case ErrorCode2.Code31505:
                return VersionKey;
            case ErrorCode2.Code31506:
                return Logger.Decode("", key);

            case ErrorCode2.Code32000:
            case ErrorCode2.Code32001:
            case ErrorCode2.Code32002:
            case ErrorCode2.Code32003:
            case ErrorCode2.Code32004:
            case ErrorCode2.Code32005:
            case ErrorCode2.Code32006:
                return Logger.Decode("", key);
            case ErrorCode2.Code32007:
                return Logger.Decode("", key);
            case ErrorCode2.Code32008:
            case ErrorCode2.Code32009:
                return Logger.Decode("", key) + StatusKey;
            case ErrorCode2.Code32010:
                return TokenKey;
            case ErrorCode2.Code32011:
                return Logger.Decode("", key);
            case ErrorCode2.Code32012:
                return ComposeTrailingSegment();
            case ErrorCode2.Code32013:
                return ComposeTrailingSegment();
            case ErrorCode2.Code32014:
                return ComposeTrailingSegment();
            case ErrorCode2.Code32015:
                return TokenKey;
            case ErrorCode2.Code32016:
            case ErrorCode2.Code32508:
            case ErrorCode2.Code32509:
            case ErrorCode2.Code32510:
            case ErrorCode2.Code32511:
                return ComposeTrailingSegment();
            case ErrorCode2.Code32512:
            case ErrorCode2.Code32513:
            case ErrorCode2.Code32514:
            case ErrorCode2.Code32515:
            case ErrorCode2.Code32516:
            case ErrorCode2.Code32517:
                return Logger.Decode("", key);
            case ErrorCode2.Code32600:
            case ErrorCode2.Code32601:
                return ComposeTrailingSegment();

            case ErrorCode2.Code33000:
                return NameKey;
            case ErrorCode2.Code34000:
                return "";
            case ErrorCode2.Code34505:
            case ErrorCode2.Code34506:
                return Logger.Decode("", key);
            case ErrorCode2.Code34507:
            case ErrorCode2.Code34508:
                return Logger.Decode("", key);

            case ErrorCode2.Code35000:
            case ErrorCode2.Code35001:
            case ErrorCode2.Code35002:
            case ErrorCode2.Code35003:
            case ErrorCode2.Code35004:
            case ErrorCode2.Code35005:
            case ErrorCode2.Code35006:
            case ErrorCode2.Code35007:
            case ErrorCode2.Code35008:
            case ErrorCode2.Code35009:
            case ErrorCode2.Code35010:
            case ErrorCode2.Code35011:
            case ErrorCode2.Code35012:
            case ErrorCode2.Code35013:
            case ErrorCode2.Code35014:
            case ErrorCode2.Code35015:
            case ErrorCode2.Code35016:
            case ErrorCode2.Code35017:
                return PasswordKey + ComposeLeadingSegment();

            default:
                return ToolTipKey + ComposeLeadingSegment();
        }
    }
}
