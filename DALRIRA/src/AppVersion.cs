/*
 * Holds the application version string as one compile-time constant.
 */
namespace DALRIRA;

internal static class AppVersion
{
    public const string Current = "0.11.5";
}
