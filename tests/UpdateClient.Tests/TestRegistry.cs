using System;
using System.IO;

// Mono's registry is file-backed: the tests' hives go to one temporary folder, set before the first registry use
// (only the first setting in a test run counts, so every registry test class asks here).
internal static class TestRegistry
{
    static TestRegistry()
    {
        string folder = Path.Combine(Path.GetTempPath(), "updateclient-tests-registry-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(folder);
        Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", folder);
    }

    public static void Use()
    {
    }
}
