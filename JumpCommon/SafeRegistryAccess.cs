using System;
using System.IO;
using System.Security;
using Microsoft.Win32;

namespace JumpCommon
{
    /// <summary>
    /// Registry reads that give a default instead of failing.
    /// </summary>
    public static class SafeRegistryAccess
    {
        /// <summary>
        /// Reads <paramref name="valueName"/> from <paramref name="subKey"/> under HKLM. Returns
        /// <paramref name="defaultValue"/> when the key or the value is missing, when it may not be
        /// read, or when the value is not of <paramref name="type"/>.
        /// </summary>
        public static object GetValueFromLocalMachine(string subKey, string valueName, Type type, object defaultValue)
        {
            try
            {
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey(subKey))
                {
                    if (key == null)
                    {
                        return defaultValue;
                    }

                    object value = key.GetValue(valueName);
                    if (value == null || value.GetType() != type)
                    {
                        return defaultValue;
                    }

                    return value;
                }
            }
            catch (Exception x)
            {
                if (x is SecurityException || x is UnauthorizedAccessException || x is IOException)
                    return defaultValue;

                throw;
            }
        }
    }
}
