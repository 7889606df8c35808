/*
 * Derives a machine fingerprint from the processor ID and baseboard serial read through WMI
 * queries. The two strings are joined with a pipe, then lowercased and trimmed. The result is
 * SHA-256 hashed into 64 lowercase hex characters. GetFormattedMachineCode then splits such a
 * string into uppercase groups of eight joined by hyphens, for display.
 */
using System;
using System.Linq;
using System.Management;
using System.Security.Cryptography;
using System.Text;
using System.Runtime.Versioning;

namespace DataProvider.Helpers
{
    internal static partial class MachineIdentityHelper
    {
        /// <summary>
        /// Marked Windows-only because the WMI classes it queries exist only there.
        /// </summary>
        [SupportedOSPlatform("windows")]
        public static string GetFingerprint()
        {
            string cpuId = GetWmiValue("SELECT ProcessorId FROM Win32_Processor", "ProcessorId");
            string boardId = GetWmiValue("SELECT SerialNumber FROM Win32_BaseBoard", "SerialNumber");

            // Combine hardware strings to create a unique signature
            string data = $"{cpuId}|{boardId}".ToLowerInvariant().Trim();
            using SHA256 sha256 = SHA256.Create();
            byte[] hash = sha256.ComputeHash(Encoding.UTF8.GetBytes(data));
            // The 32-byte hash becomes 64 hex characters.
            return Convert.ToHexString(hash).ToLowerInvariant();
        }

        public static string GetFormattedMachineCode(string fingerprint)
        {
            // A 64-character fingerprint yields eight groups and seven hyphens. If the length is
            // not a multiple of 8, Chunk leaves a shorter final group.
            return string.Join("-", fingerprint
                .Chunk(8)
                .Select(c => new string(c).ToUpperInvariant()));
        }
    }
}
