public static class LookupKeys2
{
    public static readonly string Key01 = "";
    public static readonly string Key02 = "";
    public static readonly string Key03 = "" + LookupKeys2.Key02;

    public static readonly string Key04 = "";
    public static readonly string Key05 = "" + LookupKeys2.Key04;

    public static readonly string Key06 = "";
    public static readonly string Key07 = "" + LookupKeys2.Key06;

    public static readonly string Key08 = "";
    public static readonly string Key09 = "" + LookupKeys2.Key08;

    public static readonly string Key10 = "";
    public static readonly string Key11 = "" + LookupKeys2.Key10;

    public static readonly string Key12 = "";
    public static readonly string Key13 = "" + LookupKeys2.Key12;

    public static readonly string Key14 = "";
    public static readonly string Key15 = "" + LookupKeys2.Key14;

    public static readonly string Key16 = "";

    public static readonly string Key17 = "";
    public static readonly string Key18 = "" + LookupKeys2.Key17;

    public static readonly string Key19 = "";
    public static readonly string Key20 = "" + LookupKeys2.Key19;

    public static readonly string Key21 = "";

    public static readonly string Key22 = "";
    public static readonly string Key23 = "";

    public static readonly string Key24 = "";
    public static readonly string Key25 = "";

    public static readonly string Key26 = "";
    public static readonly string Key27 = "";

    public static readonly string Key28 = "";
    public static readonly string Key29 = "";

    public static readonly string Key30 = "";
    public static readonly string Key31 = "";

    public static readonly string Key32 = "";
    public static readonly string Key33 = "";

    public static readonly string Key34 = "";
    public static readonly string Key35 = "";

    public static readonly string Key36 = "";
    public static readonly string Key37 = "";

    public static readonly string Key38 = "";
    public static readonly string Key39 = "";

    public static readonly string Key40 = "";
    public static readonly string Key41 = "";

    public static readonly string Key42 = "";
    public static readonly string Key43 = "";

    public static readonly string Key44 = "";
    public static readonly string Key45 = "";

    public static readonly string Key46 = "";

    public static readonly string Key47 = "" +
                     LookupKeys2.Key02 +
                     "" +
                     LookupKeys2.Key04 +
                     "" +
                     LookupKeys2.Key06 +
                     "" +
                     LookupKeys2.Key08 +
                     "" +
                     LookupKeys2.Key10 +
                     "" +
                     LookupKeys2.Key12 +
                     "" +
                     LookupKeys2.Key14 +
                     "" +
                     LookupKeys2.Key16 +
                     "" +
                     LookupKeys2.Key17 +
                     "" +
                     LookupKeys2.Key04 +
                     "" +
                     LookupKeys2.Key19 +
                     "";
}
