using System.Runtime.CompilerServices;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TowersOfHanoi.Tests;

internal static class TestSetup
{
    /// <summary>Keeps the saved settings of these tests apart from the user's.</summary>
    [ModuleInitializer]
    internal static void UseScratchSettings()
    {
        var dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "towersofhanoi-tests-" + Environment.ProcessId));
        Environment.SetEnvironmentVariable("XDG_DATA_HOME", dir.FullName);
    }

    /// <summary>A fresh start: no settings file.</summary>
    internal static void ClearSettings()
    {
        string dir = Game.Settings.GameSettings.DefaultDirectory();
        if (Directory.Exists(dir))
            Directory.Delete(dir, recursive: true);
    }
}
