/*
 * Static helpers that turn installer enum values into fixed strings, plus one method that maps a
 * text setting back to a Kind value. Each method stands alone: it shares no state with the others
 * and needs no call order. Every mapping is a fixed chain of comparisons or a switch, with a
 * catch-all result for values it does not list.
 */
using System;

public static partial class EnumTextExtensions {
    /// <summary>
    /// Not an extension method, so callers write EnumTextExtensions.ToName(text, fallback). The
    /// match ignores case, so "max", "MAX" and "Max" all give Kind.First.
    /// </summary>
    public static Kind ToName(string value, Kind fallback) {
        Kind defaultValue;
        // The IsNullOrEmpty guard in each branch sends null and "" to the final else, so they
        // return the fallback.
        if ((!String.IsNullOrEmpty(value)) && (String.Compare(value, "Min", true) == 0)) {
            defaultValue = Kind.Third;
        } else if ((!String.IsNullOrEmpty(value)) && (String.Compare(value, "Max", true) == 0)) {
            defaultValue = Kind.First;
        } else if ((!String.IsNullOrEmpty(value)) && (String.Compare(value, "Hide", true) == 0)) {
            defaultValue = Kind.Second;
        } else {
            // Any other text, such as "Normal" or " Min" with a leading space, returns the
            // caller's fallback unchanged.
            defaultValue = fallback;
        }
        return defaultValue;
    }

    /// <summary>
    /// Overloads ToName for the shortcut enums; C# picks the overload from the argument's type.
    /// </summary>
    public static String ToName(this ShortcutEntry.ShortcutScope value) {
        // Only Personal is tested, so every other value, including one cast from an unlisted
        // integer, gives "AllUsers".
        return (value == ShortcutEntry.ShortcutScope.Personal) ? "Personal" : "AllUsers";
    }

    public static String ToName(this ShortcutEntry.ShortcutLocation value) {
        String result;
        if (value == ShortcutEntry.ShortcutLocation.StartMenu) {
            result = "StartMenu";
        } else if (value == ShortcutEntry.ShortcutLocation.Desktop) {
            result = "Desktop";
        } else {
            // "All" is the catch-all result, so an unexpected location reads as "All" rather than
            // raising an error.
            result = "All";
        }
        return result;
    }

    public static String ToName(this ShortcutEntry.WindowState2 value) {
        String result;
        if (value == ShortcutEntry.WindowState2.Minimized) {
            result = "Minimized";
        } else if (value == ShortcutEntry.WindowState2.Maximized) {
            result = "Maximized";
        } else {
            result = "Normal";
        }
        return result;
    }

    /// <summary>
    /// Returns one of 24 fixed strings, one per listed FeatureKind member.
    /// </summary>
    public static string ToName(this FeatureKind value) {
        switch (value) {
            case FeatureKind.a: return "AIP_WELCOME_WELCOMETEXTOFF_ISVSCROLL";
            case FeatureKind.b: return "ChangeDlg_PanelAIP_CHANGEDLG_ZinzaiHEXTMLKEY_ISVSCROLL";
            case FeatureKind.c: return "Customize2Dlg_Treeview_TREEVIEW_ISVSCROLL";
            case FeatureKind.d: return "ErrorDlg_PanelAIP_ERRORDLG_ERRORTEXT_ISVSCROLL";
            case FeatureKind.e: return "ErrorDlg_CANCELBUTTON_BUTTON";
            case FeatureKind.f: return "ErrorDlg_IGNOREBUTTON_BUTTON";
            case FeatureKind.g: return "ExitDlg_YesRadioButtonAIP_EXITDLG_RESTORENO_BUTTON";
            case FeatureKind.h: return "FatalError_PanelAIP_EXITDLGTEXT_ISVSCROLL";
            case FeatureKind.i: return "FinishDlg_PanelAIP_EXITDLGTEXT_ISVSCROLL";
            case FeatureKind.j: return "GateWayCfgDlg_CheckBox0_RadioButton0_ISVSCROLL";
            case FeatureKind.k: return "GateWayCfgDlg_CheckBox0_RadioButton1_ISVSCROLL";
            case FeatureKind.l: return "GateWayCfgDlg_Next_BUTTON";
            case FeatureKind.m: return "GateWayCfgDlg_Back_BUTTON";
            case FeatureKind.n: return "MaintenanceType_YesRadioButtonAIP_EXITDLG_RESTORENO_BUTTON";
            case FeatureKind.o: return "MaintenanceWelcomeB_PanelAIP_MAINTENANCEWELCOMEBTEXTOFF_ISVSCROLL";
            case FeatureKind.p: return "MaintenanceWelcomeF_PanelAIP_MAINTENANCEWELCOMEBTEXTOFF_ISVSCROLL";
            case FeatureKind.q: return "MscfDownloadDlg_Next_BUTTON";
            case FeatureKind.r: return "ResumeDlg_PanelAIP_RESUMEDLGTEXT_ISVSCROLL";
            case FeatureKind.s: return "UserExit_PanelAIP_EXITDLGTEXT_ISVSCROLL";
            case FeatureKind.t: return "UserExit_YesRadioButtonAIP_EXITDLG_RESTORENO_BUTTON";
            case FeatureKind.u: return "WaitForSqlServerDlg_CANCELBUTTON_BUTTON";
            case FeatureKind.v: return "WaitForSqlServerDlg_PanelAIP_WaitForSQLServerDlgTEXT_ISVSCROLL";
            case FeatureKind.w: return "WelcomeDlg_PanelAIP_WELCOME_WELCOMETEXTON_ISVSCROLL";
            case FeatureKind.x: return "WelcomeDlg_Install_BUTTON";
        }
        // A FeatureKind value without a case, for example one cast from an out-of-range integer,
        // gives an empty string.
        return "";
    }

    /// <summary>
    /// Gives the version label for each DotNetVersion. The NET_2_0 and NET_4_0 labels include a
    /// build number; the other labels do not.
    /// </summary>
    public static string Strings(this DotNetVersion value) {

        switch (value) {
            // Unknown is mapped to an empty string, not to the word "Unknown" that the fallthrough
            // returns below.
            case DotNetVersion.Unknown: return "";
            case DotNetVersion.NET_2_0: return "v2.0.50727";
            case DotNetVersion.NET_3_0: return "v3.0";
            case DotNetVersion.NET_3_5: return "v3.5";
            case DotNetVersion.NET_3_5_SP1: return "v3.5 SP1";
            case DotNetVersion.NET_4_0: return "v4.0.30319";
            case DotNetVersion.NET_4_0_Client: return "v4.0 Client Profile";
            case DotNetVersion.NET_4_0_Full: return "v4.0 Full";
            case DotNetVersion.NET_4_5_Client_Beta: return "v4.5 Client Profile Beta";
            case DotNetVersion.NET_4_5_Full_Beta: return "v4.5 Full Beta";
            case DotNetVersion.NET_4_5_Client: return "v4.5 Client Profile";
            case DotNetVersion.NET_4_5_Full: return "v4.5 Full";
            case DotNetVersion.NET_4_5_1_Client: return "v4.5.1 Client Profile";
            case DotNetVersion.NET_4_5_1_Full: return "v4.5.1 Full";
            case DotNetVersion.NET_4_5_2_Client: return "v4.5.2 Client Profile";
            case DotNetVersion.NET_4_5_2_Full: return "v4.5.2 Full";
            case DotNetVersion.NET_4_6_Client_Beta: return "v4.6 Client Profile Beta";
            case DotNetVersion.NET_4_6_Full_Beta: return "v4.6 Full Beta";
            case DotNetVersion.NET_4_6_Client: return "v4.6 Client Profile";
            case DotNetVersion.NET_4_6_Full: return "v4.6 Full";
            case DotNetVersion.NET_4_6_1_Client: return "v4.6.1 Client Profile";
            case DotNetVersion.NET_4_6_1_Full: return "v4.6.1 Full";
            case DotNetVersion.NET_4_6_2_Client: return "v4.6.2 Client Profile";
            case DotNetVersion.NET_4_6_2_Full: return "v4.6.2 Full";
            case DotNetVersion.NET_4_7_Client: return "v4.7 Client Profile";
            case DotNetVersion.NET_4_7_Full: return "v4.7 Full";
            case DotNetVersion.NET_4_7_1_Client: return "v4.7.1 Client Profile";
            case DotNetVersion.NET_4_7_1_Full: return "v4.7.1 Full";
            case DotNetVersion.NET_4_7_2_Client: return "v4.7.2 Client Profile";
            case DotNetVersion.NET_4_7_2_Full: return "v4.7.2 Full";
            case DotNetVersion.NET_4_8_Client: return "v4.8 Client Profile";
            case DotNetVersion.NET_4_8_Full: return "v4.8 Full";
            // NetFuture also returns an empty string, so callers cannot tell it apart from Unknown
            // by the text alone.
            case DotNetVersion.NetFuture: return "";
        }
        // Reached only by values that have no case above, such as an integer cast to
        // DotNetVersion. Callers should not treat this "Unknown" as the text for
        // DotNetVersion.Unknown.
        return "Unknown";
    }
}
