using System;
using System.IO;
using System.Reflection;
using Xunit;

// The tests share one temp registry and app-data folder: they run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PCFresh.Tests
{
    /// <summary>
    ///     Points Mono's registry (HKCU under HOME/.mono/registry, HKLM and HKCR under MONO_REGISTRY_PATH)
    ///     and the local app-data folder at a fresh temp folder before the first registry access.
    /// </summary>
    public static class TestEnvironment
    {
        public static readonly string Root = Path.Combine(Path.GetTempPath(), "pcfresh-tests-" + Guid.NewGuid().ToString("N"));

        static TestEnvironment()
        {
            Directory.CreateDirectory(Root);
            Environment.SetEnvironmentVariable("HOME", Root);
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(Root, "machine-registry"));
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(Root, "local"));
            // Mono reads HOME once at start; its registry keeps the user store's path in a static field.
            var handler = typeof(Microsoft.Win32.Registry).Assembly.GetType("Microsoft.Win32.KeyHandler");
            handler?.GetField("user_store", BindingFlags.NonPublic | BindingFlags.Static)
                ?.SetValue(null, Path.Combine(Root, ".mono", "registry"));
        }

        public static void Init() { }
    }
}
