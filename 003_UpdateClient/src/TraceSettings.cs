using System.IO;

public class TraceSettings : HostListSource {
    private SocketTools.HttpClient.TraceOptions options;
    public SocketTools.HttpClient.TraceOptions Options {
        get { return this.options; }
        private set { this.options = value; }
    }
    public TraceSettings() {
    }
    protected override void OnStart() {
        this.EnableFullTrace();
    }
    protected override void OnStop() {
    }
    protected override void ApplyPendingOptions() {
        if (bcn) {
            this.Options = (SocketTools.HttpClient.TraceOptions)4;
        }
    }
    public override void EnableFullTrace() {
        this.Options = (SocketTools.HttpClient.TraceOptions)4;
        this.ApplyPendingOptions();
    }
    public override void EnableBasicTrace() {
        this.Options = (SocketTools.HttpClient.TraceOptions)2;
        this.ApplyPendingOptions();
    }
    public override void DisableTrace() {
        this.Options = (SocketTools.HttpClient.TraceOptions)0;
        this.ApplyPendingOptions();
    }
    public void LoadConfigFile(string path) {
        try {
            if (string.IsNullOrEmpty(path)) {
                return;
            }
            if (!System.IO.File.Exists(path)) {
                this.ApplyTraceLevel();
                base.AddTraceLine(global::Localizer.b("", 13));
                return;
            }
            string[] lines = System.IO.File.ReadAllLines(path);
            if (StringArrayOps.IsEmptyArray(lines)) {
                this.ApplyTraceLevel();
                base.AddTraceLine(global::Localizer.b("", 13));
                return;
            }
            this.ApplyTraceLevel();
            foreach (string line in lines) {
                if (!string.IsNullOrEmpty(line)) {
                    base.AddTraceLine(line);
                }
            }
        } catch {
        }
    }
}
public static class LookupKeys {
    public static readonly string LookupKey1;
    public static readonly string LookupKey2;
    public static readonly string LookupKey3;
    public static readonly string LookupKey4;
    public static readonly string LookupKey5;
    public static readonly string LookupKey6;
    public static readonly string LookupKey7;
    static LookupKeys() {
        int num = 9;
        LookupKey1 = global::Localizer.b("\u1ff1\ufea2\uac17\u5efe\u1f16\ufe51\uac55\u5e96\u1f95\ufebd\uac34\u5eb1\u1f7f\ufec1\uac1a\u5ebc\u1f7a\ufed9\uac19\u5ea0\u1fe4\ufeaf\uac3b\u5e67\u1f30\ufe92\uac0b\u5ec6\u1f0a\ufe95\uac38\u5ea2\u1ff7\ufeae\uac2c\u5ebe\u1fe1\ufeb8\uac3a\u5e67\u1ffd\ufe9d\uac49\u5e76\u1fb1\ufe97\uac52\u5e91\u1f9b\ufe8f\uac94\u5e60\u1ff1\ufe92\uac40\u5e72\u1fe3\ufeb9\uac3b\u5ea8\u1ff3\ufebb\uac5c\u5e62\u1f48\ufeb5\uac3d\u5e62\u1fe8\ufec3\uac10\u5eb9\u1f13\ufeaf\uac38\u5ec6\u1ff9\ufea0\uac54\u5e8b\u1fc5\ufec4\uac40\u5ec2\u1f45\ufeb8\uac06\u5e67\u1fcb\ufebc\uac52\u5eef\u1f1a\ufeb9\uac4c\u5ebc\u1fe2\ufec6\uac00\u5e77\u1f52\ufebe\uac42\u5ec3\u1fca\ufeb2\uac45\u5e90the|main|produ|ct|engin|eleme|nt\u6dc0", num);
        LookupKey2 = global::Localizer.b("\u1f3c\ufed1\uac43\u5e50\u1fb3\uac06\u5ee6\u1fcf\ufeed\uac3f\u5e03expiresdat|escachesc|ontrolho|sting|userage|ntlocat|ionusern|amepasswo|rdversio|nbuilddI|SVTypepC|hassis|appTitle|appId\u5ed0", num);
        LookupKey3 = global::Localizer.b("\u1fb8\ufea9\uac07\u5eec\u1fb2\ufeb0\uac49\u5ecd\u1f03\ufeb1\uac61\u5eff\u1f5a\ufea7\uac49\u5e74\u1fad\ufebb\uac45\u5ec1\u1f58\ufe9b\uac51\u5eff\u1fe0\u20fap|luginma|nagerpkg|Name\u5ea2", num);
        LookupKey4 = global::Localizer.b("\u1fe8\ufeca\uac67\u5e42\u1fb1\ufed8\uac30\u5e4d\u1fbf\ufeac\uac08\u5e67\u1ffe\ufea7\uac2d\u5ebb\u1f04\ufe9b\uac4f\u5e77\u1fe7\ufec6\uac35\u5e61\u1ff7\ufeb7\uac32\u5eb0\u1ffa\ufe9d\uac4b\u5e4d\u1fa7\ufebc\uac35\u5e4d\u1fa5\ufec3\uac19\u5e03usertou|serstatu|sauthTimeSpanuserCredsfilenameextensionXslot|snameprope|rtiesvaluetypeprop|ertyname\u20abq|strin|gpath|appinip|expos|equestLoggingEnablereq|uestLoggingFilelogPathgzip\u5ed9", num);
        LookupKey5 = global::Localizer.b("\u2681p|widthalpha|resolution|date|lengthbitrateaudio|vcodecvideocodec|titlesubtitlesub|titleformatdownload|linkoutputdatabase", num);
        LookupKey6 = global::Localizer.b("\u35dd\u3014\u3080attempepoch|numbertypevalueserviceprovider|passworddescriptionlastuser|versionbuildhost|chassisassettag|timemachinemonitormsgkyslotdatedetailschecksum|idlooporderexecutionplitwis|etimezoneostut|urlamefuncti|ondeschashsinferterminatecancelcallbackcreateraiseerrordownload|finishscriptpulspolldeltasoftware|detaildetectloggingloggingfile|prfchangelogmindetail|checkstategig|igubyteerrorhist|oryprogresss|nipeerfouelinstanc\u2e2b~", num);
        LookupKey7 = global::Localizer.b("", num);
    }
}
