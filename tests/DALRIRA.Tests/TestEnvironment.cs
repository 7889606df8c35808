using System.Runtime.CompilerServices;

// The services keep their files in the same folders for every test, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DALRIRA.Tests;

/// <summary>
/// Points the app-data, local-data and temp folders at a fresh folder before any test runs, so
/// the services' files land there and not in the user's profile.
/// </summary>
internal static class TestEnvironment
{
    public static readonly string Root = Path.Combine(Path.GetTempPath(), "dalrira-tests-" + Guid.NewGuid().ToString("N")[..8]);

    [ModuleInitializer]
    internal static void Init()
    {
        foreach (var (name, sub) in new[] { ("HOME", "home"), ("XDG_CONFIG_HOME", "config"), ("XDG_DATA_HOME", "data"), ("TMPDIR", "tmp") })
        {
            var dir = Path.Combine(Root, sub);
            Directory.CreateDirectory(dir);
            Environment.SetEnvironmentVariable(name, dir);
        }
    }
}
