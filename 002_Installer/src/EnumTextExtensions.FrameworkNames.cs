public static partial class EnumTextExtensions
{
    /// <summary>
    /// Extension method that turns a DotNetVersion value into its text label. Each enum member
    /// listed below has its own branch, and each branch gets its string by calling
    /// global::Logger.Decode with 2 as the second argument, not from a literal. The label text
    /// therefore comes from Decode, and this method neither builds nor checks it.
    /// </summary>
    public static string ToDisplayName(this DotNetVersion version)

    {
        string
            name;
        
        // The fallback label is decoded once, before the switch. The Unknown case returns it, and
        // so does the end of the method for any value that no case names, such as an integer cast
        // to DotNetVersion that matches no member. This Decode call runs on every call to the
        // method, even when a case below replaces the result.
        name = global::Logger.
                  Decode
                  ( "", 2)
            ;
        // Each case assigns name and returns at once, so control never passes from one case into
        // the next. C# would reject a case section that tried to. Because of this, the order of
        // the cases does not change any result.
        switch( version )
        {
        // Unknown reuses the value decoded before the switch instead of making its own Decode
        // call, so its label always matches the fallback at the end.
        case DotNetVersion.Unknown:

            return name
            ;

        // From here on, each member makes its own Decode call with the same argument pattern. To
        // change the label for one version, edit only the call inside that version's case.
        case DotNetVersion.NET_2_0:

            name = global::Logger.
                      Decode
                      ( "", 2)
                ;
            return name
                ;

        case DotNetVersion.NET_3_0:

            name = global::Logger.
                      Decode
                      ( "", 2)
                ;
            return name
                ;

        case DotNetVersion.NET_3_5:

            name = global::Logger.
                      Decode
                      ( "", 2)
                ;
            return name
                ;

        case DotNetVersion.NET_3_5_SP1:

            name = global::Logger.
                      Decode
                      ( "", 2)
                ;
            return name
                ;

        case DotNetVersion.NET_4_0:

            name = global::Logger.
                      Decode
                      ( "", 2)
                ;
            return name
                ;

        // The Client and Full variants of a release are separate enum members with separate
        // branches. A label set for one does not apply to the other.
        case DotNetVersion.NET_4_0_Client:

            name = global::Logger.
                      Decode
                      ( "", 2)
                ;
            return name
                ;

        case DotNetVersion.NET_4_0_Full:

            name = global::Logger.
                      Decode
                      ( "", 2)
                ;
            return name
                ;

        // Beta members also have their own branches. C# does not require a switch statement to
        // cover every enum member. A member added to DotNetVersion without a case here still
        // compiles, and it gets the fallback label from before the switch.
        case DotNetVersion.NET_4_5_Client_Beta:

            name = global::Logger.
                      Decode
                      ( "", 2)
                ;
            return name
                ;

        case DotNetVersion.NET_4_5_Full_Beta:

            name = global::Logger.
                      Decode
                      ( "", 2)
                ;
            return name
                ;

        case DotNetVersion.NET_4_5_Client:

            name = global::Logger.
                      Decode
                      ( "", 2)
                ;
            return name
                ;

        case DotNetVersion.NET_4_5_Full:

            name = global::Logger.
                      Decode
                      ( "", 2)
                ;
            return name
                ;

        case DotNetVersion.NET_4_5_1_Client:

            name = global::Logger.
                      Decode
                      ( "", 2)
                ;
            return name
                ;

        case DotNetVersion.NET_4_5_1_Full:

            name = global::Logger.
                      Decode
                      ( "", 2)
                ;
            return name
                ;

        case DotNetVersion.NET_4_5_2_Client:

            name = global::Logger.
                      Decode
                      ( "", 2)
                ;
            return name
                ;

        case DotNetVersion.NET_4_5_2_Full:

            name = global::Logger.
                      Decode
                      ( "", 2)
                ;
            return name
                ;

        case DotNetVersion.NET_4_6_Client_Beta:

            name = global::Logger.
                      Decode
                      ( "", 2)
                ;
            return name
                ;

        case DotNetVersion.NET_4_6_Full_Beta:

            name = global::Logger.
                      Decode
                      ( "", 2)
                ;
            return name
                ;

        case DotNetVersion.NET_4_6_Client:

            name = global::Logger.
                      Decode
                      ( "", 2)
                ;
            return name
                ;

        case DotNetVersion.NET_4_6_Full:

            name = global::Logger.
                      Decode
                      ( "", 2)
                ;
            return name
                ;

        case DotNetVersion.NET_4_6_1_Client:

            name = global::Logger.
                      Decode
                      ( "", 2)
                ;
            return name
                ;

        case DotNetVersion.NET_4_6_1_Full:

            name = global::Logger.
                      Decode
                      ( "", 2)
                ;
            return name
                ;

        case DotNetVersion.NET_4_6_2_Client:

            name = global::Logger.
                      Decode
                      ( "", 2)
                ;
            return name
                ;

        case DotNetVersion.NET_4_6_2_Full:

            name = global::Logger.
                      Decode
                      ( "", 2)
                ;
            return name
                ;

        case DotNetVersion.NET_4_7_Client:

            name = global::Logger.
                      Decode
                      ( "", 2)
                ;
            return name
                ;

        case DotNetVersion.NET_4_7_Full:

            name = global::Logger.
                      Decode
                      ( "", 2)
                ;
            return name
                ;

        case DotNetVersion.NET_4_7_1_Client:

            name = global::Logger.
                      Decode
                      ( "", 2)
                ;
            return name
                ;

        case DotNetVersion.NET_4_7_1_Full:

            name = global::Logger.
                      Decode
                      ( "", 2)
                ;
            return name
                ;

        case DotNetVersion.NET_4_7_2_Client:

            name = global::Logger.
                      Decode
                      ( "", 2)
                ;
            return name
                ;

        case DotNetVersion.NET_4_7_2_Full:

            name = global::Logger.
                      Decode
                      ( "", 2)
                ;
            return name
                ;

        case DotNetVersion.NET_4_8_Client:

            name = global::Logger.
                      Decode
                      ( "", 2)
                ;
            return name
                ;

        case DotNetVersion.NET_4_8_Full:

            name = global::Logger.
                      Decode
                      ( "", 2)
                ;
            return name
                ;

        // NetFuture is the last named member handled here. It is an ordinary case, and values
        // beyond the listed members do not reach it; they go to the return after the switch.
        case DotNetVersion.NetFuture:

            name = global::Logger.
                      Decode
                      ( "", 2)
                ;
            return name
                ;

        }

        // Control gets here only for values that no case label matches, because every case,
        // including Unknown, returns directly. It returns the fallback decoded before the switch.
        return name
            ;
    }
}
