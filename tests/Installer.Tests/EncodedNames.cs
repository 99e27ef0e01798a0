using System;
using System.Reflection;

// The node classes keep their XML attribute names encoded, and those decode to "" (no attribute can carry that
// name). A test names the attributes it needs here, in the static field that holds the decoded name.
internal static class EncodedNames
{
    public static void Set(Type type, string field, string name)
    {
        type.GetField(field, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Static).SetValue(null, name);
    }
}
