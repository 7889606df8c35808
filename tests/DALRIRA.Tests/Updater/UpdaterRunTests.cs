using System.Diagnostics;

namespace DALRIRA.Tests.Updater;

/// <summary>
/// The updater run as its own process, as the scheduled task starts it, with an args file written
/// the way UpdateInstallService writes it.
/// </summary>
public class UpdaterRunTests
{
    private static readonly string Log = Path.Combine(Path.GetTempPath(), "dvicalcs-update.log");

    private static string RunUpdater(string argsFile, params string[] lines)
    {
        File.WriteAllLines(argsFile, lines);
        File.Delete(Log);
        File.AppendAllText(Log, "");
        using var updater = Process.Start("dotnet", [typeof(global::Program).Assembly.Location, argsFile])!;
        Assert.True(updater.WaitForExit(60_000));
        return File.ReadAllText(Log);
    }

    /// <summary>
    /// A stand-in installer that puts the new build in place (or leaves the old one) over a managed
    /// "app" file whose file version the updater reads back.
    /// </summary>
    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void The_install_is_checked_by_the_app_file_version(bool installs)
    {
        var dir = Directory.CreateTempSubdirectory().FullName;
        string app = Path.Combine(dir, "DALRIRA.dll"), installer = Path.Combine(dir, "Setup.exe"), args = Path.Combine(dir, "update.args");
        var newBuild = typeof(object).Assembly.Location;
        File.Copy(typeof(Assert).Assembly.Location, app);
        var oldVersion = FileVersionInfo.GetVersionInfo(app).FileVersion;
        File.WriteAllText(installer, installs ? $"#!/bin/sh\ncp '{newBuild}' '{app}'\n" : "#!/bin/sh\n");
        File.SetUnixFileMode(installer, (UnixFileMode)0b111_101_101);
        using var exited = Process.Start("true")!;
        exited.WaitForExit();
        var expected = FileVersionInfo.GetVersionInfo(newBuild).FileVersion;

        var log = RunUpdater(args, installer, app, exited.Id.ToString(), "v" + expected);

        Assert.DoesNotContain("failed unexpectedly", log);
        // Success deletes installer and args file; a failed install is retried once and keeps them.
        Assert.Equal(installs ? 0 : 2, log.Split("Install did not take effect").Length - 1);
        Assert.Equal(!installs, File.Exists(installer) && File.Exists(args));
        Assert.Equal(installs ? expected : oldVersion, FileVersionInfo.GetVersionInfo(app).FileVersion);
    }

    [Fact]
    public void An_args_file_of_fewer_than_three_lines_is_logged()
    {
        var args = Path.Combine(Directory.CreateTempSubdirectory().FullName, "update.args");

        var log = RunUpdater(args, "Setup.exe", "DALRIRA.exe");

        Assert.Contains("Updater failed unexpectedly: System.InvalidOperationException: Args file has 2 line(s), expected at least 3.", log);
        Assert.True(File.Exists(args));
    }

    /// <summary>
    /// The run folders live under the common application data folder, which .NET fixes at
    /// /usr/share on Linux, so this test needs write access there (CI runs as root).
    /// </summary>
    [Fact]
    public void CleanUpUpdaterRunDirs_keeps_the_excluded_folder_and_removes_the_rest()
    {
        var root = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "DorsabexHub", "updater-run");
        string keep = Path.Combine(root, Guid.NewGuid().ToString("N")), old = Path.Combine(root, Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(keep);
        File.WriteAllText(Path.Combine(Directory.CreateDirectory(old).FullName, "DALRIRA.Updater.dll"), "");

        global::DataProvider.Services.UpdateInstallService.CleanUpUpdaterRunDirs(keep);

        Assert.True(Directory.Exists(keep));
        Assert.False(Directory.Exists(old));
        Directory.Delete(keep);
    }
}
