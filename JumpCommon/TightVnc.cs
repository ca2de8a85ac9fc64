// Facts about the bundled VNC server and its updates.
//
// Installed: the key HKLM\Software\TightVNC\Server exists. Installed version: the string value
// "Version" in that key, e.g. "2.8.79".
//
// Download meta: plain UTF-8 text of one line "version=<latest version>", e.g. "version=2.8.81"
// (surrounding whitespace and a final line break are allowed). It is fetched from
// DefaultDownloadMetaUrl, or from the address in the environment variable DRADAVIO_VNC_META_URL
// when that is set.

using System;
using System.IO;
using System.Security;
using System.Text;
using Microsoft.Win32;

namespace JumpCommon
{
    /// <summary>
    /// What the vendor's download meta says about the latest VNC server.
    /// </summary>
    public interface IVncServerDownloadMeta
    {
        Version LatestVersion { get; }
    }

    /// <summary>
    /// The bundled VNC server: whether it is installed and whether a newer one is out.
    /// </summary>
    public class TightVnc
    {
        public const string RegistryKeyPath = @"Software\TightVNC\Server";
        public const string VersionValueName = "Version";
        public const string DefaultDownloadMetaUrl = "http://vendor.example/vnc/server-latest.txt";
        public const string DownloadMetaUrlVariable = "DRADAVIO_VNC_META_URL";

        private const string MetaPrefix = "version=";

        private class DownloadMeta : IVncServerDownloadMeta
        {
            public Version LatestVersion { get; set; }
        }

        /// <summary>
        /// True when the server's registry key exists.
        /// </summary>
        public bool IsInstalled()
        {
            try
            {
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey(RegistryKeyPath))
                {
                    return key != null;
                }
            }
            catch (Exception x)
            {
                if (x is SecurityException || x is UnauthorizedAccessException || x is IOException)
                    return false;

                throw;
            }
        }

        /// <summary>
        /// Where the download meta is fetched from: DRADAVIO_VNC_META_URL when set, else the
        /// vendor's address.
        /// </summary>
        public string DownloadMetaUrl
        {
            get
            {
                string url = Environment.GetEnvironmentVariable(DownloadMetaUrlVariable);
                return String.IsNullOrEmpty(url) ? DefaultDownloadMetaUrl : url;
            }
        }

        /// <summary>
        /// Reads the download meta. Returns null when the data is not one "version=x.y[.z[.w]]" line.
        /// </summary>
        public IVncServerDownloadMeta ParseDownloadMeta(byte[] data)
        {
            if (data == null)
            {
                return null;
            }

            string text = Encoding.UTF8.GetString(data).Trim();
            if (!text.StartsWith(MetaPrefix, StringComparison.Ordinal) || text.IndexOf('\n') >= 0)
            {
                return null;
            }

            Version latest;
            if (!Version.TryParse(text.Substring(MetaPrefix.Length), out latest))
            {
                return null;
            }

            return new DownloadMeta { LatestVersion = latest };
        }

        /// <summary>
        /// True when the meta's version is newer than the installed one. False when the installed
        /// version is missing or unreadable, so the user is not asked to update on a guess.
        /// </summary>
        public bool RequiresUpdate(IVncServerDownloadMeta meta)
        {
            string installedText = SafeRegistryAccess.GetValueFromLocalMachine(
                RegistryKeyPath, VersionValueName, typeof(string), null) as string;

            Version installed;
            if (installedText == null || !Version.TryParse(installedText.Trim(), out installed))
            {
                return false;
            }

            return Normalize(meta.LatestVersion) > Normalize(installed);
        }

        /// <summary>
        /// Missing parts count as 0, so that 2.8 and 2.8.0.0 compare equal.
        /// </summary>
        private static Version Normalize(Version v)
        {
            return new Version(v.Major, v.Minor, Math.Max(v.Build, 0), Math.Max(v.Revision, 0));
        }
    }
}
