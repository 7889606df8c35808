using System;
using System.Diagnostics;
using System.IO;
using System.Net.Http;
using System.Security.Cryptography;
using System.Threading.Tasks;
using DataProvider.Models;

namespace DataProvider.Services;

/// <summary>
/// Downloads the new installer, verifies SHA-256, then hands off to the bundled updater.
/// The updater runs from a copy of itself in a per-run folder under the common application data
/// folder — never as a child of this process and never from inside the install directory — and is
/// started through a one-off scheduled task.
/// </summary>
public class UpdateInstallService
{
  private readonly HttpClient _httpClient;

  public event Action<double>? ProgressChanged;

  public UpdateInstallService(HttpClient httpClient)
  {
    _httpClient = httpClient;
  }

  /// <summary>
  /// Streams the installer to the temp folder and returns its path only if its SHA-256 matches the
  /// manifest; on a mismatch the file is deleted and this throws.
  /// </summary>
  public async Task<string> DownloadAndVerifyAsync(UpdateInfo info)
  {
    if (string.IsNullOrEmpty(info.DownloadUrl))
    {
      throw new InvalidOperationException("Manifest did not provide a download URL.");
    }

    // FileMode.Create below overwrites an earlier download of the same version at this path.
    var installerPath = Path.Combine(Path.GetTempPath(), $"NORBERELCalcs-Setup_{info.Version}.exe");

    // ResponseHeadersRead lets the body be streamed to disk instead of being buffered in memory.
    using (var response = await _httpClient.GetAsync(
               info.DownloadUrl, HttpCompletionOption.ResponseHeadersRead))
    {
      response.EnsureSuccessStatusCode();

      // The manifest size is used before Content-Length; with neither, no progress is raised.
      var totalBytes = info.FileSizeBytes > 0
          ? info.FileSizeBytes
          : response.Content.Headers.ContentLength ?? 0;

      await using var httpStream = await response.Content.ReadAsStreamAsync();
      await using var fileStream = new FileStream(
        installerPath, FileMode.Create, FileAccess.Write, FileShare.None);

      var buffer = new byte[81920];
      long readBytes = 0;
      int bytesRead;

      while ((bytesRead = await httpStream.ReadAsync(buffer)) > 0)
      {
        await fileStream.WriteAsync(buffer.AsMemory(0, bytesRead));
        readBytes += bytesRead;

        if (totalBytes > 0)
        {
          // Progress is a fraction, e.g. 40 MB of 80 MB gives 0.5; it passes 1 if the body is
          // larger than totalBytes.
          ProgressChanged?.Invoke(readBytes / (double)totalBytes);
        }
      }
    }

    // The hash runs after the using block has closed the file, so the file is complete and not
    // held open.
    var checksum = await ComputeSha256Async(installerPath);
    // Convert.ToHexString gives uppercase hex, so the comparison ignores case.
    if (!checksum.Equals(info.Sha256, StringComparison.OrdinalIgnoreCase))
    {
      File.Delete(installerPath);
      throw new InvalidOperationException("Downloaded installer failed checksum verification.");
    }

    return installerPath;
  }

  /// <summary>
  /// Copies the updater out, writes its arguments, starts it through a scheduled task, then ends
  /// this process; this call does not return normally.
  /// </summary>
  public void LaunchUpdaterAndExit(string installerPath, string expectedVersion)
  {
    var appPath = Environment.ProcessPath
        ?? throw new InvalidOperationException("Could not determine the running executable's path.");

    // Copy the whole Updater folder (exe + its dependencies) to a fresh, unique run directory.
    var bundledUpdaterDir = Path.Combine(AppContext.BaseDirectory, "Updater");
    var updaterRunRoot = GetUpdaterRunRoot();
    // A fresh GUID folder per run keeps this copy apart from older ones that could not be deleted.
    var updaterRunDir = Path.Combine(updaterRunRoot, Guid.NewGuid().ToString("N"));

    CopyDirectory(bundledUpdaterDir, updaterRunDir);

    // Best-effort sweep of run dirs left by past updates; the one just created is kept.
    CleanUpUpdaterRunDirs(updaterRunDir);

    var workerPath = Path.Combine(updaterRunDir, "DALRIRA.Updater.exe");
    var callerPid = Environment.ProcessId;

    // Arguments go in a file next to the updater, not in the /TR action string,
    // which schtasks parses again.
    var argsFilePath = Path.Combine(updaterRunDir, "update.args");
    // One value per line, in this order: installer path, app path, caller process id, expected
    // version.
    File.WriteAllLines(argsFilePath, new[]
    {
      installerPath,
      appPath,
      callerPid.ToString(),
      expectedVersion,
    });

    // An eight-character random suffix keeps the name from clashing with a task left by an earlier
    // run.
    var taskName = $"NORBERELCalcsUpdater_{Guid.NewGuid().ToString("N")[..8]}";

    // Quotes are removed so a path cannot close the escaped quoting built below.
    var quotedWorker = workerPath.Replace("\"", "");
    var quotedArgsFile = argsFilePath.Replace("\"", "");
    // Each path is wrapped in backslash-escaped quotes inside the quoted /TR value, so paths with
    // spaces stay one token.
    var action = $"\\\"{quotedWorker}\\\" \\\"{quotedArgsFile}\\\"";

    // /F replaces any task with the same name. /SC ONCE requires a start time, but the task is
    // started by /Run below. /IT runs it only in the interactive user session.
    RunSchtasks(
      $"/Create /F /TN \"{taskName}\" /TR \"{action}\" /SC ONCE /ST 00:00 /IT",
      "create the update task");

    // Start the task right away, then remove it; this process exits while the updater runs.
    RunSchtasks($"/Run /TN \"{taskName}\"", "launch the update task");

    // A failed delete is not fatal, so the exit below still happens.
    RunSchtasks($"/Delete /TN \"{taskName}\" /F", "clean up the update task", throwOnFailure: false);

    // Ends the process at once; nothing after this call runs.
    Environment.Exit(0);
  }

  private static void CopyDirectory(string sourceDir, string destDir)
  {
    Directory.CreateDirectory(destDir);

    foreach (var file in Directory.GetFiles(sourceDir))
    {
      // overwrite: true keeps a copy into an existing folder from failing.
      File.Copy(file, Path.Combine(destDir, Path.GetFileName(file)), overwrite: true);
    }

    foreach (var subDir in Directory.GetDirectories(sourceDir))
    {
      CopyDirectory(subDir, Path.Combine(destDir, Path.GetFileName(subDir)));
    }
  }

  private static string GetUpdaterRunRoot()
  {
    var commonAppData = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
    return Path.Combine(commonAppData, "DorsabexHub", "updater-run");
  }

  /// <summary>
  /// Best-effort sweep: deletes every per-run updater copy under the updater run root except
  /// <paramref name="excludeDir"/>. Undeletable subdirs are skipped and picked up by a later
  /// sweep, so this never throws.
  /// </summary>
  public static void CleanUpUpdaterRunDirs(string? excludeDir = null)
  {
    var updaterRunRoot = GetUpdaterRunRoot();
    if (!Directory.Exists(updaterRunRoot)) return;

    foreach (var dir in Directory.GetDirectories(updaterRunRoot))
    {
      // Paths are compared ignoring case but not normalized, so excludeDir must be spelled the way
      // Path.Combine built it.
      if (excludeDir is null || !string.Equals(dir, excludeDir, StringComparison.OrdinalIgnoreCase))
      {
        TryDeleteDirectoryWithRetry(dir);
      }
    }
  }

  /// <summary>
  /// Makes up to five attempts 200 ms apart, about 1 s in all; if all fail, the folder is left for
  /// a later sweep.
  /// </summary>
  private static void TryDeleteDirectoryWithRetry(string dir)
  {
    // Files may be briefly held by the previous process exiting — retry a few times.
    for (var attempt = 0; attempt < 5; attempt++)
    {
      try
      {
        Directory.Delete(dir, recursive: true);
        return;
      }
      catch (Exception)
      {
        System.Threading.Thread.Sleep(200);
      }
    }
  }

  private static void RunSchtasks(string arguments, string actionDescription, bool throwOnFailure = true)
  {
    var startInfo = new ProcessStartInfo("schtasks.exe")
    {
      Arguments = arguments,
      UseShellExecute = false,
      CreateNoWindow = true,
      RedirectStandardError = true,
    };

    using var process = Process.Start(startInfo);
    if (process is null)
    {
      if (throwOnFailure)
        throw new InvalidOperationException($"Failed to {actionDescription}: schtasks.exe did not start.");
      return;
    }

    // Stderr is read to the end before WaitForExit, so a full pipe cannot block schtasks.
    var stderr = process.StandardError.ReadToEnd();
    process.WaitForExit();

    // With throwOnFailure false, a nonzero exit code is ignored.
    if (throwOnFailure && process.ExitCode != 0)
    {
      throw new InvalidOperationException(
        $"Failed to {actionDescription} (schtasks exit code {process.ExitCode}): {stderr.Trim()}");
    }
  }

  private static async Task<string> ComputeSha256Async(string filePath)
  {
    await using var stream = File.OpenRead(filePath);
    var hash = await SHA256.HashDataAsync(stream);
    return Convert.ToHexString(hash);
  }
}
