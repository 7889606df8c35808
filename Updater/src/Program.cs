using System.Diagnostics;
using System.Management;

internal class Program
{
    // args: <args-file-path> — a temp file containing the installer path, main exe path,
    // PID of the running DALRIRA.exe, and optionally the expected release version tag.
    private static void Main(string[] args)
    {
        var logPath = Path.Combine(Path.GetTempPath(), "dvicalcs-update.log");
        string? installerPath = null;
        string? mainExePath = null;
        string? argsFilePath = null;
        var installSucceeded = false;

        try
        {
            Run(args, out installerPath, out mainExePath, out argsFilePath, out installSucceeded);
        }
        catch (Exception ex)
        {
            File.AppendAllText(logPath, $"{DateTime.Now:O} Updater failed unexpectedly: {ex}{Environment.NewLine}");
        }
        finally
        {
            // Always leave DALRIRA running — even if the update failed, the user
            // shouldn't be left with no app and no explanation beyond the log file
            // in %TEMP%.
            if (mainExePath is not null)
            {
                try { Process.Start(new ProcessStartInfo(mainExePath) { UseShellExecute = true }); }
                catch (Exception ex) { File.AppendAllText(logPath, $"{DateTime.Now:O} Failed to relaunch {mainExePath}: {ex.Message}{Environment.NewLine}"); }
            }

            // Clean up the installer + args file. Left behind if the update failed,
            // for diagnosis.
            if (installSucceeded && installerPath is not null && argsFilePath is not null)
            {
                try { File.Delete(installerPath); } catch (IOException) { }
                try { File.Delete(argsFilePath); } catch (IOException) { }
            }
        }
    }

    private static void Run(string[] args, out string? installerPath, out string? mainExePath, out string? argsFilePath, out bool installSucceeded)
    {
        installerPath = null;
        mainExePath = null;
        argsFilePath = null;
        installSucceeded = false;
        var logPath = Path.Combine(Path.GetTempPath(), "dvicalcs-update.log");

        if (args.Length < 1)
        {
            throw new InvalidOperationException("No args file path was passed to the updater.");
        }

        argsFilePath = args[0];
        var fileLines = File.ReadAllLines(argsFilePath);
        if (fileLines.Length < 3)
        {
            throw new InvalidOperationException($"Args file has {fileLines.Length} line(s), expected at least 3.");
        }

        installerPath = fileLines[0];
        mainExePath = fileLines[1];
        var pid = int.Parse(fileLines[2]);
        var expectedVersion = fileLines.Length >= 4 ? fileLines[3] : "";

        try
        {
            Process.GetProcessById(pid).WaitForExit();
        }
        catch (ArgumentException)
        {
            // The PID already exited before we got here — nothing to wait for.
        }

        // WebView2 child processes can keep file locks on the install directory
        // after DALRIRA.exe itself has exited.
        WaitForInstallDirReleased(mainExePath);

        installSucceeded = TryInstall(installerPath, mainExePath, expectedVersion, ref logPath);
        if (!installSucceeded)
        {
            // Kill whatever's still running from DALRIRA.exe's path and retry once.
            KillLingeringDalrira(mainExePath);
            installSucceeded = TryInstall(installerPath, mainExePath, expectedVersion, ref logPath);
        }
    }

    // The install counts as successful only when the installer exits with 0 and the
    // installed DALRIRA.exe's FileVersion matches the expected release version.
    private static bool TryInstall(string installerPath, string mainExePath, string expectedVersion, ref string logPath)
    {
        // Inno Setup's own log goes to a fresh per-attempt file in the temp directory.
        var innoLogPath = Path.Combine(Path.GetTempPath(), $"dvicalcs-inno-{Guid.NewGuid():N}.log");
        try
        {
            var startInfo = new ProcessStartInfo(installerPath);
            startInfo.Arguments = "/VERYSILENT /SUPPRESSMSGBOXES /NORESTART /LOG=\"" + innoLogPath + "\"";
            startInfo.UseShellExecute = true;
            // Elevation is asked for where the system has it; elsewhere shell execute knows no such verb.
            if (OperatingSystem.IsWindows())
                startInfo.Verb = "runas";

            using var installProcess = Process.Start(startInfo);
            installProcess?.WaitForExit();
            var installerExitCode = installProcess?.ExitCode ?? -1;

            var installedVersion = ReadInstalledFileVersion(mainExePath);

            var installSucceeded = installerExitCode == 0
                && NumericPartMatches(expectedVersion, installedVersion);
            if (!installSucceeded)
            {
                File.AppendAllText(logPath, $"{DateTime.Now:O} Install did not take effect: installer exit code {installerExitCode}, expected version {expectedVersion}, installed file reports {installedVersion ?? "(unreadable)"}.{Environment.NewLine}");

                // Copy Inno Setup's log content into this process's own log for diagnosis.
                if (File.Exists(innoLogPath))
                {
                    File.AppendAllText(logPath, $"--- Inno Setup log ({innoLogPath}) ---{Environment.NewLine}{File.ReadAllText(innoLogPath)}{Environment.NewLine}--- end Inno Setup log ---{Environment.NewLine}");
                }
            }

            return installSucceeded;
        }
        catch (System.ComponentModel.Win32Exception ex)
        {
            File.AppendAllText(logPath, $"{DateTime.Now:O} Elevation was declined or failed: {ex.Message}{Environment.NewLine}");
            return false;
        }
    }

    internal static bool NumericPartMatches(string expected, string? actualFileVersion)
    {
        var expectedTag = expected.TrimStart('v', 'V');
        if (!Version.TryParse(expectedTag, out var expectedVersion))
        {
            // A non-SemVer tag can't be validated this way — fall back to trusting
            // exit code 0 alone rather than refusing an otherwise-working install.
            return true;
        }

        if (actualFileVersion is null || !Version.TryParse(actualFileVersion, out var actualVersion))
        {
            return false;
        }

        return actualVersion.Major == expectedVersion.Major
            && actualVersion.Minor == expectedVersion.Minor
            && actualVersion.Build == expectedVersion.Build;
    }

    // The exe's own embedded FileVersion resource.
    internal static string? ReadInstalledFileVersion(string exePath)
    {
        try
        {
            return FileVersionInfo.GetVersionInfo(exePath).FileVersion;
        }
        catch (Exception)
        {
            return null;
        }
    }

    internal static System.Collections.Generic.List<Process> FindWebView2ProcessesForInstallDir(string installDir)
    {
        // Match by process name first — far cheaper than a WMI command-line query per
        // process, and skips the common case (no WebView2 children at all) without
        // ever touching WMI.
        var candidates = Process.GetProcessesByName("msedgewebview2");
        var matches = new System.Collections.Generic.List<Process>();
        foreach (var candidate in candidates)
        {
            try
            {
                using var searcher = new ManagementObjectSearcher($"SELECT CommandLine FROM Win32_Process WHERE ProcessId = {candidate.Id}");
                using var results = searcher.Get();
                var commandLine = results.Cast<ManagementBaseObject>().FirstOrDefault()?["CommandLine"] as string;
                if (commandLine is not null && commandLine.Contains(installDir, StringComparison.OrdinalIgnoreCase))
                {
                    matches.Add(candidate);
                }
                else
                {
                    candidate.Dispose();
                }
            }
            catch (Exception)
            {
                candidate.Dispose();
            }
        }

        return matches;
    }

    internal static void WaitForInstallDirReleased(string mainExePath)
    {
        var installDir = Path.GetDirectoryName(mainExePath);
        if (installDir is null)
        {
            return;
        }

        // Wait for WebView2 child processes scoped specifically to this install
        // directory rather than every msedgewebview2.exe on the box, and let them
        // wind down on their own first. Capped at 3 seconds for bounded latency,
        // not an open-ended wait.
        var deadline = DateTime.UtcNow.AddSeconds(3);
        while (DateTime.UtcNow < deadline)
        {
            var remaining = FindWebView2ProcessesForInstallDir(installDir);
            if (remaining.Count == 0)
            {
                return;
            }

            foreach (var process in remaining)
            {
                process.Dispose();
            }

            System.Threading.Thread.Sleep(150);
        }

        // Deadline hit with children still alive — force-kill rather than proceed
        // with the install while they still hold locks.
        foreach (var process in FindWebView2ProcessesForInstallDir(installDir))
        {
            try
            {
                process.Kill();
                process.WaitForExit(2000);
            }
            catch (Exception)
            {
                // Genuinely gone is also the goal — nothing to handle on failure.
            }
            finally
            {
                process.Dispose();
            }
        }
    }

    internal static void KillLingeringDalrira(string mainExePath)
    {
        var processName = Path.GetFileNameWithoutExtension(mainExePath);
        // Only kill a straggler that's still running specifically from the path this
        // invocation was launched against, not any other instance with the same name.
        foreach (var process in Process.GetProcessesByName(processName))
        {
            try
            {
                if (string.Equals(process.MainModule?.FileName, mainExePath, StringComparison.OrdinalIgnoreCase))
                {
                    process.Kill();
                    process.WaitForExit(5000);
                }
            }
            catch (Exception)
            {
                // Not accessible (e.g. owned by another user) — can't have caused the
                // file lock anyway if we can't even touch it.
            }
            finally
            {
                process.Dispose();
            }
        }
    }
}
