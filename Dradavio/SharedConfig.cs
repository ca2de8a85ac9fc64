using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using DradavioWrapper;
using System.ComponentModel;
using System.IO;

namespace Dradavio
{
    /// <summary>
    /// Holds settings as strings mirroring the string values under HKCU; every access to configDict
    /// locks this. As a MarshalByRefObject, remote callers act on the host's instance.
    /// </summary>
    public class SharedConfig : MarshalByRefObject, INotifyPropertyChanged
    {
        public const string AppName = "Jump Desktop";
        public const string ServiceName = "Jump Desktop Service";
        public const string RegSubPath = "SOFTWARE\\JumpDesktop";

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        protected Dictionary<string, string> configDict;

        /// <summary>
        /// Creates the folder under local app data on each call if it is missing.
        /// </summary>
        public static string LocalAppPath(string filename)
        {
            string folder = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData)+"\\"+AppName;
            if (!Directory.Exists(folder))
                Directory.CreateDirectory(folder);

            return folder+"\\"+filename;
        }

        /// <summary>
        /// A missing key or unparsable text gives the default; any other exception propagates.
        /// Parsing ignores case, matching bool.ToString in the setters.
        /// </summary>
        protected bool ConfigBoolValue(string name, bool defaultValue)
        {
            lock (this)
            {
                try
                {
                    return Boolean.Parse(configDict[name]);
                }
                catch (Exception x)
                {
                    if (x is FormatException || x is KeyNotFoundException)
                        return defaultValue;

                    throw;
                }
            }
        }

        /// <summary>
        /// A missing key or non-numeric text gives the default; a number beyond Int32 throws
        /// OverflowException, which is rethrown.
        /// </summary>
        protected int ConfigIntValue(string name, int defaultValue)
        {
            lock (this)
            {
                try
                {
                    return Int32.Parse(configDict[name]);
                }
                catch (Exception x)
                {
                    if (x is FormatException || x is KeyNotFoundException)
                        return defaultValue;

                    throw;
                }
            }
        }

        /// <summary>
        /// Passing null as default lets callers tell an absent key apart, as CheckUpgradeSettings
        /// does.
        /// </summary>
        protected string ConfigStringValue(string name, string defaultValue)
        {
            lock (this)
            {
                try
                {
                    return configDict[name];
                }
                catch (Exception x)
                {
                    if (x is KeyNotFoundException)
                        return defaultValue;

                    throw;
                }
            }
        }

        /// <summary>
        /// Changes memory only; nothing reaches the registry until Save or SaveOneSetting.
        /// </summary>
        protected void SetConfigValue(string name, string value)
        {
            lock (this)
                configDict[name] = value;
        }

        /// <summary>
        /// Throws KeyNotFoundException if name is not in configDict.
        /// </summary>
        protected void SaveOneSetting(string name)
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(RegSubPath))
                key.SetValue(name, configDict[name]);
        }

        /// <summary>
        /// Only the step to version 3 exists and to is not read. The proxy password is protected in
        /// memory only; it reaches the registry at the next Save.
        /// </summary>
        protected void UpgradeSettings(int from, int to)
        {
            // From version 3 on, the proxy password is stored protected like the account password
            if (from < 3 && configDict.ContainsKey("proxy.password"))
                configDict["proxy.password"] = DataProtection.Protect(configDict["proxy.password"]);
        }

        /// <summary>
        /// No SettingsVersion but a ResourceId means version 1; neither means a fresh store with
        /// nothing to convert. Either way the version becomes 3 in memory only.
        /// </summary>
        protected void CheckUpgradeSettings()
        {
            int ver = ConfigIntValue("SettingsVersion", -1);

            if (ver == -1)
            {
                string resourceId = ConfigStringValue("ResourceId", null);

                if (resourceId != null)
                {
                    // This is version 1 as there's a ResourceId
                    UpgradeSettings(1, 3);
                }
            }
            else if (ver < 3)
            {
                UpgradeSettings(ver, 3);
            }

            // Must be up to date
            configDict["SettingsVersion"] = 3.ToString();
        }

        public SharedConfig()
        {
            Load();
        }

        public void Load()
        {
            lock (this)
            {
                // A fresh dictionary drops any SetConfigValue changes not yet saved.
                configDict = new Dictionary<string,string>();

                // CreateSubKey gives an empty key on first run instead of null.
                using (RegistryKey key = Registry.CurrentUser.CreateSubKey(RegSubPath))
                {
                    string[] names = key.GetValueNames();

                    // Only string values are loaded; values of other kinds are ignored, and Save
                    // writes back only what was loaded or set.
                    for(int i = 0; i < names.Length; i++)
                        if (key.GetValueKind(names[i]) == RegistryValueKind.String)
                            configDict.Add(names[i], (string)key.GetValue(names[i]));
                }

                // The upgrade runs under the same lock, so no reader sees values from before it.
                CheckUpgradeSettings();
            }
        }

        /// <summary>
        /// In SharedConfigWithNonReadablePassword the password reads as a placeholder when set, so
        /// this still answers correctly there.
        /// </summary>
        public bool IsXmppCredSet()
        {
            lock (this)
                return (XmppLogin.Length != 0 && XmppPassword.Length != 0);
        }

        /// <summary>
        /// Writes every key as a string; nothing is ever deleted from the registry.
        /// </summary>
        public void Save()
        {
            lock (this)
            {
                using (RegistryKey key = Registry.CurrentUser.CreateSubKey(RegSubPath))
                    foreach (string name in configDict.Keys)
                        key.SetValue(name, configDict[name]);
            }
        }

        /// <summary>
        /// Built from five reads and five writes; the nested locks in the Config*Value helpers
        /// reenter the lock held here. The setter raises a change for each field and then for
        /// "proxyInfo".
        /// </summary>
        public ProxyInfo proxyInfo
        {
            get
            {
                lock (this)
                {
                    ProxyInfo info;

                    info.type = proxyInfo_type;
                    info.username = proxyInfo_username;
                    info.password = proxyInfo_password;
                    info.host = proxyInfo_host;
                    info.port = proxyInfo_port;

                    return info;
                }
            }
            set
            {
                lock (this)
                {
                    proxyInfo_type = value.type;
                    proxyInfo_username = value.username;
                    proxyInfo_password = value.password;
                    proxyInfo_host = value.host;
                    proxyInfo_port = value.port;
                }
                OnPropertyChanged("proxyInfo");
            }
        }

        public ProxyType proxyInfo_type
        {
            // Stored as the enum's integer text; Auto when absent or unparsable.
            get { return (ProxyType)(ConfigIntValue("proxy.type", (int)ProxyType.Auto)); }
            set
            {
                SetConfigValue("proxy.type", ((int)value).ToString());
                OnPropertyChanged("proxyInfo_type");
            }
        }

        public string proxyInfo_username
        {
            get { return ConfigStringValue("proxy.username", ""); }
            set
            {
                SetConfigValue("proxy.username", value);
                OnPropertyChanged("proxyInfo_username");
            }
        }

        public string proxyInfo_password
        {
            // "" when absent or when it cannot be decrypted.
            get { return DataProtection.Unprotect(ConfigStringValue("proxy.password", "")); }
            set
            {
                SetConfigValue("proxy.password", DataProtection.Protect(value));
                OnPropertyChanged("proxyInfo_password");
            }
        }

        public string proxyInfo_host
        {
            get { return ConfigStringValue("proxy.host", ""); }
            set
            {
                SetConfigValue("proxy.host", value);
                OnPropertyChanged("proxyInfo_host");
            }
        }

        public int proxyInfo_port
        {
            get { return ConfigIntValue("proxy.port", 0); }
            set
            {
                SetConfigValue("proxy.port", value.ToString());
                OnPropertyChanged("proxyInfo_port");
            }
        }

        /// <summary>
        /// Read on every call, never cached.
        /// </summary>
        public int RdpPort
        {
            get
            {
                lock (this)
                {
                    // Without InternalPort, the system RDP listener port is used if present as a
                    // DWORD, else 3389.
                    if (!configDict.ContainsKey("InternalPort"))
                    {
                        // This is really for portable mode -- use Terminal Services setting if it exists
                        using (RegistryKey terminalServicesSettings = Registry.LocalMachine.OpenSubKey("SYSTEM\\CurrentControlSet\\Control\\Terminal Server\\WinStations\\RDP-Tcp"))
                            if (terminalServicesSettings != null && 
                                terminalServicesSettings.GetValueKind("PortNumber") == RegistryValueKind.DWord)
                                return (int)terminalServicesSettings.GetValue("PortNumber");

                        return 3389;
                    }

                    return ConfigIntValue("InternalPort", 3389);
                }
            }
            set
            {
                SetConfigValue("InternalPort", value.ToString());
                OnPropertyChanged("RdpPort");
            }
        }

        public bool SkipLocalSearch
        {
            get { return ConfigBoolValue("SkipSearch", false); }
            set
            {
                SetConfigValue("SkipSearch", value.ToString());
                OnPropertyChanged("SkipLocalSearch");
            }
        }

        public bool BonjourEnabled
        {
            get { return ConfigBoolValue("BonjourEnabled", true); }
            set
            {
                SetConfigValue("BonjourEnabled", value.ToString());
                OnPropertyChanged("BonjourEnabled");
            }
        }

        public bool OnlyLocalAccess
        {
            get { return ConfigBoolValue("OnlyLocal", false); }
            set
            {
                SetConfigValue("OnlyLocal", value.ToString());
                OnPropertyChanged("OnlyLocalAccess");
            }
        }

        public string XmppLogin
        {
            get
            {
                return ConfigStringValue("Login", "");
            }
            set
            {
                // Remove leading and/or trailing whitespace
                if (value != null)
                    value = value.TrimStart(new char[]{}).TrimEnd(new char[]{});

                // Null is stored as is, so the getter then returns null, not "".
                SetConfigValue("Login", value);
                OnPropertyChanged("XmppLogin");
            }
        }

        /// <summary>
        /// Because the entire SharedConfig object is expected to be remotable and serialized,
        /// we need to make it possible to not serialize the password.  The way we do this
        /// is to make setting the password write down the password and getting it retreive
        /// it, so we might as well set and get a property with a different name.  However,
        /// this then introduces the problem that the setting and getting need to be overridden
        /// and consistent in derived classes, so that's why it's virtual.
        /// </summary>
        public virtual string XmppPassword
        {
            get
            {
                // Decrypted on every read; overridden in SharedConfigWithNonReadablePassword.
                return DataProtection.Unprotect(ConfigStringValue("Password", ""));
            }
            set
            {
                SetConfigValue("Password", DataProtection.Protect(value));
                OnPropertyChanged("XmppPassword");
            }
        }

        /// <summary>
        /// Generated on first read and saved at once, so the value persists even if Save is never
        /// called; the lock stops two readers from generating two values.
        /// </summary>
        public string XmppServerName
        {
            get
            {
                lock (this)
                {
                    string val = ConfigStringValue("ResourceId", "");
                    if (val == "")
                    {
                        val = XmppWrapper.GenerateUniqueServerResource();
                        configDict["ResourceId"] = val;

                        SaveOneSetting("ResourceId");
                    }
                    return val;
                }
            }
        }

        public bool AutoConnectOnStart
        {
            get { return ConfigBoolValue("AutoConnectOnStart", true); }
            set
            {
                SetConfigValue("AutoConnectOnStart", value.ToString());
                OnPropertyChanged("AutoConnectOnStart");
            }
        }

        public bool VncEnabled
        {
            get { return ConfigBoolValue("VncEnabled", false); }
            set
            {
                SetConfigValue("VncEnabled", value.ToString());
                OnPropertyChanged("VncEnabled");
            }
        }

        public int VncPort
        {
            get { return ConfigIntValue("VncPort", 5900); }
            set
            {
                SetConfigValue("VncPort", value.ToString());
                OnPropertyChanged("VncPort");
            }
        }

        public bool RdpEnabled
        {
            get { return ConfigBoolValue("RdpEnabled", false); }
            set
            {
                SetConfigValue("RdpEnabled", value.ToString());
                OnPropertyChanged("RdpEnabled");
            }
        }

        public string InitialUserAccount
        {
            get { return ConfigStringValue("InitialUserAccount", ""); }
            set
            {
                SetConfigValue("InitialUserAccount", value.ToString());
                OnPropertyChanged("InitialUserAccount");
            }
        }
        
        /// <summary>
        /// Read from HKLM on each call with -1 as default; the setter discards the value and raises
        /// no change.
        /// </summary>
        public int TightVncPort
        {
            get
            {
                /* This needs to be here because it gets configured using an MSI
                 * custom action, so it works quite differently from the other settings
                 * and yet we have Configure tightvnc settings that let you set the port
                 */

                return (int)JumpCommon.SafeRegistryAccess.GetValueFromLocalMachine(@"Software\TightVNC\Server", "RfbPort", typeof(int), -1);
            }
            set
            {
                // We won't set this value, it only needs to be readable
            }
        }
    }

    /// <summary>
    /// Because the entire SharedConfig object is expected to be remotable and serialized,
    /// we need to make it possible to not serialize the password.  The way we do this
    /// is to make setting the password write down the password and getting it retreive
    /// it, so we might as well set and get a property with a different name.  However,
    /// this then introduces the problem that the setting and getting need to be overridden
    /// and consistent in derived classes, so that's why SharedConfig has virtual versions
    /// of Get/SetPassword.  Here, we have a Get/SetPassword that isn't serializable and always
    /// gets read as false, so it never gets serialized/passed across a process boundary, but
    /// we do need to let it set the password, hence the Get/SetXmppPassword
    /// </summary>
    public class SharedConfigWithNonReadablePassword : SharedConfig
    {
        public override string XmppPassword
        {
            get
            {
                // A non-empty password reads only as the placeholder, so the real one is never
                // returned; an empty one stays "", keeping IsXmppCredSet correct. Setting still
                // stores the real value.
                return base.XmppPassword.Length == 0 ? "" : "BOGUSPASSWORD";
            }
            set
            {
                base.XmppPassword = value;
            }
        }
    }
}
