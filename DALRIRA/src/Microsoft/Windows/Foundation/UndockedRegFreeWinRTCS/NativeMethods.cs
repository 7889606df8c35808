/*
 * Imports WindowsAppRuntime_EnsureIsLoaded from Microsoft.WindowsAppRuntime.dll by its exact
 * entry-point name, returning the native int result.
 */
using System.Runtime.InteropServices;

namespace Microsoft.Windows.Foundation.UndockedRegFreeWinRTCS
{
    internal static class NativeMethods
    {
        [DllImport("Microsoft.WindowsAppRuntime.dll", CharSet = CharSet.Unicode, ExactSpelling = true)]
        internal static extern int WindowsAppRuntime_EnsureIsLoaded();
    }
}
