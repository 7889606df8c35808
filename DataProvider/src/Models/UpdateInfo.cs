namespace DataProvider.Models;

/// <summary>
/// The update manifest: the newest version, its release notes and the installer to download.
/// </summary>
public class UpdateInfo
{
    public string Version { get; set; } = "";
    public string[] Notes { get; set; } = [];
    public string DownloadUrl { get; set; } = "";
    public long FileSizeBytes { get; set; }
    public string Sha256 { get; set; } = "";
}
