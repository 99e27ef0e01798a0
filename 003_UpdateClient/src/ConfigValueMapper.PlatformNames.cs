public static partial class ConfigValueMapper
{
    /// <summary>
    /// Extension method, called as value.GetPlatformName(). Each listed Paths case returns the
    /// result of Localizer.b with the arguments ("", 5), and the method does no further work on
    /// that string before handing it back.
    /// </summary>
    public static string GetPlatformName(this Paths A_0)
    {
        // The order of the cases has no effect on which branch runs, because C# matches an enum
        // switch by constant value. Duplicate labels would not compile, so each member can appear
        // at most once.
        switch (A_0)
        {
            case Paths.a:
                return Localizer.b("", 5);

            case Paths.b:
                return Localizer.b("", 5);

            case Paths.c:
                return Localizer.b("", 5);

            case Paths.d:
                return Localizer.b("", 5);

            case Paths.e:
                return Localizer.b("", 5);

            case Paths.f:
                return Localizer.b("", 5);

            case Paths.g:
                return Localizer.b("", 5);

            case Paths.h:
                return Localizer.b("", 5);

            case Paths.i:
                return Localizer.b("", 5);

            case Paths.j:
                return Localizer.b("", 5);

            case Paths.k:
                return Localizer.b("", 5);

            case Paths.l:
                return Localizer.b("", 5);

            case Paths.m:
                return Localizer.b("", 5);

            case Paths.n:
                return Localizer.b("", 5);

            case Paths.o:
                return Localizer.b("", 5);

            case Paths.p:
                return Localizer.b("", 5);

            case Paths.q:
                return Localizer.b("", 5);

            case Paths.r:
                return Localizer.b("", 5);

            case Paths.s:
                return Localizer.b("", 5);

            case Paths.t:
                return Localizer.b("", 5);

            case Paths.u:
                return Localizer.b("", 5);

            case Paths.v:
                return Localizer.b("", 5);

            case Paths.w:
                return Localizer.b("", 5);

            case Paths.x:
                return Localizer.b("", 5);
        }

        // Runs for any Paths value without a case above, such as a member added to the enum later
        // or an integer cast like (Paths)100. Such values return here instead of throwing, so
        // callers always get whatever Localizer.b yields.
        return Localizer.b("", 5);
    }

    /// <summary>
    /// Extension method with the same structure as GetPlatformName, but over
    /// UtilityCommon.eNetVersion. Each branch passes 2 instead of 5 as the second argument to
    /// Localizer.b.
    /// </summary>
    public static string GetNetVersionName(this UtilityCommon.eNetVersion A_0)
    {
        switch (A_0)
        {
            // Unknown has its own case, so it takes this branch and not the fallback after the
            // switch.
            case UtilityCommon.eNetVersion.Unknown:
                return Localizer.b("", 2);

            case UtilityCommon.eNetVersion.NET_2_0:
                return Localizer.b("", 2);

            case UtilityCommon.eNetVersion.NET_3_0:
                return Localizer.b("", 2);

            case UtilityCommon.eNetVersion.NET_3_5:
                return Localizer.b("", 2);

            case UtilityCommon.eNetVersion.NET_3_5_SP1:
                return Localizer.b("", 2);

            case UtilityCommon.eNetVersion.NET_4_0:
                return Localizer.b("", 2);

            case UtilityCommon.eNetVersion.NET_4_0_Client:
                return Localizer.b("", 2);

            case UtilityCommon.eNetVersion.NET_4_0_Full:
                return Localizer.b("", 2);

            case UtilityCommon.eNetVersion.NET_4_5_Client_Beta:
                return Localizer.b("", 2);

            case UtilityCommon.eNetVersion.NET_4_5_Full_Beta:
                return Localizer.b("", 2);

            case UtilityCommon.eNetVersion.NET_4_5_Client:
                return Localizer.b("", 2);

            case UtilityCommon.eNetVersion.NET_4_5_Full:
                return Localizer.b("", 2);

            case UtilityCommon.eNetVersion.NET_4_5_1_Client:
                return Localizer.b("", 2);

            case UtilityCommon.eNetVersion.NET_4_5_1_Full:
                return Localizer.b("", 2);

            case UtilityCommon.eNetVersion.NET_4_5_2_Client:
                return Localizer.b("", 2);

            case UtilityCommon.eNetVersion.NET_4_5_2_Full:
                return Localizer.b("", 2);

            case UtilityCommon.eNetVersion.NET_4_6_Client_Beta:
                return Localizer.b("", 2);

            case UtilityCommon.eNetVersion.NET_4_6_Full_Beta:
                return Localizer.b("", 2);

            case UtilityCommon.eNetVersion.NET_4_6_Client:
                return Localizer.b("", 2);

            case UtilityCommon.eNetVersion.NET_4_6_Full:
                return Localizer.b("", 2);

            case UtilityCommon.eNetVersion.NET_4_6_1_Client:
                return Localizer.b("", 2);

            case UtilityCommon.eNetVersion.NET_4_6_1_Full:
                return Localizer.b("", 2);

            case UtilityCommon.eNetVersion.NET_4_6_2_Client:
                return Localizer.b("", 2);

            case UtilityCommon.eNetVersion.NET_4_6_2_Full:
                return Localizer.b("", 2);

            case UtilityCommon.eNetVersion.NET_4_7_Client:
                return Localizer.b("", 2);

            case UtilityCommon.eNetVersion.NET_4_7_Full:
                return Localizer.b("", 2);

            case UtilityCommon.eNetVersion.NET_4_7_1_Client:
                return Localizer.b("", 2);

            case UtilityCommon.eNetVersion.NET_4_7_1_Full:
                return Localizer.b("", 2);

            case UtilityCommon.eNetVersion.NET_4_7_2_Client:
                return Localizer.b("", 2);

            case UtilityCommon.eNetVersion.NET_4_7_2_Full:
                return Localizer.b("", 2);

            case UtilityCommon.eNetVersion.NET_4_8_Client:
                return Localizer.b("", 2);

            case UtilityCommon.eNetVersion.NET_4_8_Full:
                return Localizer.b("", 2);

            // The last listed member. Any value beyond the listed ones, or a member added to the
            // enum without a case here, falls through to the final return.
            case UtilityCommon.eNetVersion.NET_4_8_1:
                return Localizer.b("", 2);
        }

        // Catches unmatched values, for example (UtilityCommon.eNetVersion)999. As in the Paths
        // fallback, it returns instead of throwing, so the method never fails for an unexpected
        // enum value.
        return Localizer.b("", 2);
    }
}
