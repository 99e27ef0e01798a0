// the label fields the static constructor (client/UpdateClient/ConfigValueMapper.cs) sets
public static partial class ConfigValueMapper
{
    private static readonly string FirstLabel;
    private static readonly string ResourceKeyB;
    private static readonly string ResourceKeyC;
    private static readonly string FourthLabel;
    private static readonly string FifthLabel;
    private static readonly string FtpsOnlyLabel;
    private static readonly string EighthLabel;
    private static readonly string FallbackKey;
}
