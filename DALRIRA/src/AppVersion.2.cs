namespace DALRIRA;

/// <summary>
/// Central application version — single source of truth.
/// </summary>
internal static class AppVersion
{
    /// <summary>
    /// Single place the version string lives; update this when releasing.
    /// </summary>
    public const string Current = "0.11.5";
}
