using System;
using System.Management;
using System.Runtime.Versioning;

namespace DataProvider.Helpers
{
    internal static partial class MachineIdentityHelper
    {
        /// <summary>
        /// The named property of the query's first result as a string; "" when there is no
        /// result or the query can't run (WMI is missing on this system or refuses the query).
        /// </summary>
        [SupportedOSPlatform("windows")]
        private static string GetWmiValue(string query, string property)
        {
            try
            {
                using var searcher = new ManagementObjectSearcher(query);
                using var results = searcher.Get();
                foreach (var result in results)
                {
                    using (result)
                    {
                        return result[property]?.ToString() ?? "";
                    }
                }
            }
            catch (Exception)
            {
                // No WMI here, or the query failed.
            }
            return "";
        }
    }
}
